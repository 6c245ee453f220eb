/*
 * Loads a horse's details and sanctions, then groups the sanctions under translated offense-period
 * headers for display. RefreshPageAsync first refreshes the HorseDetailsVM and then asks the
 * sanctions service for grouped sanctions. On success it rebuilds SanctionGroupObservable on the
 * main thread and sets ListHasSanctions, which also signals a change in its inverse. On failure it
 * shows an alert and leaves the groups as they were.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using ObdeTix.Extensions;
using DalviZo;
using DalviZo.Services;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
	public class HorseHealthRequirementsSummaryPageVM : BaseViewModel
	{
		#region Private variables
		private readonly Horse _horse;
		private HorseDetailsVM _horseDetailsVM = new HorseDetailsVM(true);
		private bool _listHasSanctions;
		#endregion

		#region Constructor
		public HorseHealthRequirementsSummaryPageVM(Horse horse)
		{
			_horse = horse;
			SanctionGroupObservable = new ObservableCollection<GroupedHorseHealthIrregularitiesModel>();
		}
		#endregion

		#region Properties

		public string HorseDetailsTitle => "horse_details".t();
		public string NoSanctionsLabelText => "no_sanctions".t();

		public HorseDetailsVM HorseDetailsVM
		{
			get => _horseDetailsVM;
			set => SetProperty(ref _horseDetailsVM, value);
		}

		public bool ListHasSanctions
		{
			get => _listHasSanctions;
			set
			{
				// ListHasNoSanctions is computed, so its change is raised here by hand; otherwise
				// views bound to the empty-list message would not update.
				SetProperty(ref _listHasSanctions, value);
				OnPropertyChanged(nameof(ListHasNoSanctions));
			}
		}
		public bool ListHasNoSanctions => !ListHasSanctions;

		public ObservableCollection<GroupedHorseHealthIrregularitiesModel> SanctionGroupObservable { get; set; }

		#endregion

		public override async Task RefreshPageAsync()
		{
			// Without a horse identifier nothing is fetched and the collection keeps its previous
			// content.
			if (_horse is null || _horse.HorseUid == null) return;

			await HorseDetailsVM.UpdateFromApi(_horse.HorseUid);

			var service = new SanctionsService();
			var sanctionsTaskResult = await service.GetSanctions(_horse.HorseUid);

			if (sanctionsTaskResult?.Success ?? false)
			{
				// The grouped collection is bound to the view, so it is cleared and refilled on
				// the main thread.
				await Device.InvokeOnMainThreadAsync(() =>
				{
					SanctionGroupObservable.Clear();
					var sanctionsGrouped = sanctionsTaskResult.Result;

					sanctionsGrouped?
						.ToList()
						.ForEach(sanctionsGroup =>
						{
							var offensePeriod = string.Format("offense_period".t(), sanctionsGroup.Key);
							// Two source groups whose keys format to the same header text are
							// merged into one group instead of producing duplicate headers.
							var headerInSanctionGroupObservable = SanctionGroupObservable
								.FirstOrDefault(sgo => sgo?.HeaderTitle?.Equals(offensePeriod) == true);
							if (headerInSanctionGroupObservable != null)
							{
								sanctionsGroup.Value
									.ForEach(sanction => headerInSanctionGroupObservable.Add(new SanctionVM((sanction))));
							}
							else
							{
								headerInSanctionGroupObservable = new GroupedHorseHealthIrregularitiesModel(offensePeriod);

								sanctionsGroup.Value
									.ForEach(sanction => headerInSanctionGroupObservable.Add(new SanctionVM((sanction))));
								SanctionGroupObservable.Add(headerInSanctionGroupObservable);
							}
						});

					ListHasSanctions = SanctionGroupObservable is not null
						? SanctionGroupObservable.Any()
						: false;
				});
			}
			else
			{
				// A null result or a false Success shows the service's message, or a generic
				// translated error when the message is null.
				Device.BeginInvokeOnMainThread(() => Application.Current.MainPage.DisplayAlert(null,
					sanctionsTaskResult?.Message ?? "error_occurred".t(), "ok".t()));
			}
		}
	}
}
