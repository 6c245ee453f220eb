/*
 * Shows a horse's count of EHV1 requirement violations with a title whose padding, color, weight
 * and alignment depend on where it appears: the horse profile or a vet exam. The constructor fills
 * in the count from the horse and picks the style for the given mode. The command builds the
 * requirements summary view model, waits for it to load, and then pushes the summary page.
 */
using DalviZo;
using DalviZo.Enums;
using Xamarin.Forms;
using ObdeTix.Extensions;
using DorlaDex.Pages.Sanctions;

namespace DorlaDex.ViewModels
{
	public class RequirementsViolationsCountVM : BaseViewModel
	{
		#region Private variables

		private Thickness _nbEHV1RequirementsViolationPaddingGrid;
		private Color _nbEHV1RequirementsViolationTitleTextColorLabel;
		private FontAttributes _nbEHV1RequirementsViolationTitleFontAttributeLabel;
		private LayoutOptions _nbEHV1RequirementsViolationTitleHorizontalOptionsLabel;
		private string _nbEHV1RequirementsViolationTextLabel;

		/// <summary>
		/// Kept so the navigation command can hand the same horse to the summary page.
		/// </summary>
		private Horse _horse;

		#endregion

		#region Constructors

		public RequirementsViolationsCountVM(Horse horse, RequirementsViolationsMode currentDisplayMode)
		{
			_horse = horse;

			// Reads SanctionNumber directly, so a null horse throws here.
			SetSanctionNumber(horse.SanctionNumber);
			// Only the two listed modes set the styling; any other mode leaves each style value at
			// its type's default.
			switch (currentDisplayMode)
			{
				case RequirementsViolationsMode.HorseProfile:
					NbEHV1RequirementsViolationPaddingGrid = new Thickness(0, 0, 0, 0);
					NbEHV1RequirementsViolationTitleTextColorLabel = CustomColors.HorseAppTextColorGrey;
					NbEHV1RequirementsViolationTitleFontAttributeLabel = FontAttributes.None;
					NbEHV1RequirementsViolationTitleHorizontalOptionsLabel = LayoutOptions.Start;
					break;
				case RequirementsViolationsMode.VetExam:
					NbEHV1RequirementsViolationPaddingGrid = new Thickness(20, 0, 20, 0);
					NbEHV1RequirementsViolationTitleTextColorLabel = CustomColors.HorseAppTextColor;
					NbEHV1RequirementsViolationTitleFontAttributeLabel = FontAttributes.Bold;
					NbEHV1RequirementsViolationTitleHorizontalOptionsLabel = LayoutOptions.FillAndExpand;
					break;

			}
		}
		#endregion

		#region Properties

		public string NbEHV1RequirementsViolationTitleTextLabel => "nb_ehv1_requirements_violations".t();

		public Thickness NbEHV1RequirementsViolationPaddingGrid
		{
			get => _nbEHV1RequirementsViolationPaddingGrid;
			set => SetProperty(ref _nbEHV1RequirementsViolationPaddingGrid, value);
		}

		public Color NbEHV1RequirementsViolationTitleTextColorLabel
		{
			get => _nbEHV1RequirementsViolationTitleTextColorLabel;
			set => SetProperty(ref _nbEHV1RequirementsViolationTitleTextColorLabel, value);
		}

		public FontAttributes NbEHV1RequirementsViolationTitleFontAttributeLabel
		{
			get => _nbEHV1RequirementsViolationTitleFontAttributeLabel;
			set => SetProperty(ref _nbEHV1RequirementsViolationTitleFontAttributeLabel, value);
		}

		public LayoutOptions NbEHV1RequirementsViolationTitleHorizontalOptionsLabel
		{
			get => _nbEHV1RequirementsViolationTitleHorizontalOptionsLabel;
			set => SetProperty(ref _nbEHV1RequirementsViolationTitleHorizontalOptionsLabel, value);
		}

		public string NbEHV1RequirementsViolationTextLabel
		{
			get => _nbEHV1RequirementsViolationTextLabel;
			set => SetProperty(ref _nbEHV1RequirementsViolationTextLabel, value);
		}

		/// <summary>
		/// Because the property is expression-bodied, each read creates a new Command instance.
		/// </summary>
		public Command GoToRequirementViolationPageCommand =>
			new Command(async () =>
			{
				#region Go to Horse Health Requirements Summary page
				var viewModel = new HorseHealthRequirementsSummaryPageVM(_horse);
				// The page is pushed only after loading finishes, so it opens already filled.
				await viewModel.RefreshPageShowingLoaderAsync();
				_nativeNavigationService.PushPage(
					new HorseHealthRequirementsSummaryPage(viewModel),
					"horse_health_requirements_page_title".t(), null);
				#endregion
			});
		#endregion

		#region Public methods

		public void SetSanctionNumber(int? sanctionNumber)
		{
			// A null count is shown as "0"; a count of 3 is shown as "3".
			NbEHV1RequirementsViolationTextLabel = (sanctionNumber?.ToString() ?? "0");
		}
		#endregion
	}
}
