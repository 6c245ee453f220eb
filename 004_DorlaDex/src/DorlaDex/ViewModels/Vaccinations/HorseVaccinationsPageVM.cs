/*
 * Backs the page that lists the current horse's vaccinations. Each refresh shows a loading state,
 * fetches the vaccination aggregates from the service and flattens every aggregate's vaccinations
 * into row view models, then switches to the list or the empty state. The add, update-history and
 * row-selection commands push pages for the horse that the service holds as CurrentHorse.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ObdeTix.Extensions;
using DalviZo;
using DalviZo.Enums;
using DorlaDex.Pages.Vaccinations;
using DorlaDex.ViewModels.Vaccinations;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace DorlaDex.ViewModels.Vaccinations
{
		public class HorseVaccinationsPageVM : BaseHorseVaccinationDetailsVM {

			LayoutState _vaccinationsListViewState;
			public LayoutState VaccinationsListViewState {
				get => _vaccinationsListViewState;
				set => SetProperty(ref _vaccinationsListViewState, value);
			}

			private HorseDocumentsOrigin _origin;

			private ObservableCollection<VaccinationVM> _vaccinations = new ObservableCollection<VaccinationVM>();
			public ObservableCollection<VaccinationVM> Vaccinations {
				get => _vaccinations;
				set => SetProperty(ref _vaccinations, value);
			}

			public string NoVaccinationLabelText => "no_vaccination".t();
			/// <summary>
			/// Reads the service's CurrentHorse on every access, not the horse passed to the
			/// constructor.
			/// </summary>
			private Horse Horse => HorseVaccinationService.CurrentHorse;

			public Command AddNewButtonCommand =>
				new Command(AddNewVaccination);

			public Command UpdateHistoryButtonCommand =>
				new Command(UpdateHistory);

			public Command<VaccinationVM> VaccineSelectedCommand =>
				new Command<VaccinationVM>(ShowVaccinationDetails);

			/// <summary>
			/// The horse argument goes to the base class. Only its IsAssociated flag is read here,
			/// and it decides whether the "my horse" indicator in the navigation bar is shown.
			/// </summary>
			public HorseVaccinationsPageVM(Horse horse, HorseDocumentsOrigin origin) : base(horse) {
				this._origin = origin;

				NavBarMyHorseIndicatorIsVisible = horse.IsAssociated;
			}

			/// <summary>
			/// Waits for the base refresh before loading, so the base work is finished when the
			/// list state is set.
			/// </summary>
			public override async Task RefreshPageAsync() {
				await base.RefreshPageAsync();

				VaccinationsListViewState = LayoutState.Loading;
				await LoadHorseVaccinations();
				// An empty or null collection gives Empty. After a failed load the old rows
				// remain, so the state follows whatever count they leave.
				VaccinationsListViewState = Vaccinations?.Count > 0
					? LayoutState.None
					: LayoutState.Empty;
			}

			/// <summary>
			/// Add and UpdateHistory open the same type page and differ only in the operation type
			/// they pass.
			/// </summary>
			void AddNewVaccination() => this._nativeNavigationService.PushPage(new HorseVaccinationTypePage(this.Horse,
				HorseVaccinationOperationType.AddNew), this.Horse.Name);

			void UpdateHistory() => this._nativeNavigationService.PushPage(new HorseVaccinationTypePage(this.Horse,
				HorseVaccinationOperationType.Update), this.Horse.Name);

			private void ShowVaccinationDetails(VaccinationVM vaccinationVM) {
				// The detail page receives every listed vaccination in display order, together
				// with the one that was tapped.
				this._nativeNavigationService.PushPage(new HorseVaccinationInfluenzaPage(this.Horse,
						Vaccinations.ToList().Select(vac => vac.Vaccination).ToList(), vaccinationVM.Vaccination),
					Horse.Name);
			}

			private async Task LoadHorseVaccinations() {
				var vaccinationsTaskResult = await HorseVaccinationService.GetHorseVaccinationAggregatesAsync(Horse);
				if (vaccinationsTaskResult.Success) {
					var vaccinationAggregateList = vaccinationsTaskResult.Result;
					// The fetched aggregates are also stored on the horse, so other code reading
					// the horse sees the latest list.
					Horse.VaccinationAggregates = vaccinationAggregateList;

					// Clearing happens only on success, so repeated refreshes do not duplicate
					// rows and a failure keeps the previous list.
					Vaccinations.Clear();

					vaccinationAggregateList.ForEach(vaccinationAggregate => {
						// Null aggregates and null vaccination lists are skipped. For example,
						// aggregates holding 2, null and 3 vaccinations produce 5 rows.
						vaccinationAggregate?.Vaccinations?.ForEach(vaccination => {
							Vaccinations.Add(new VaccinationVM(vaccination));
						});
					});

				} else {
					// The alert is posted to the main thread. It shows the service's message, or a
					// localized generic error when that message is null.
					Device.BeginInvokeOnMainThread(() => {
						Application.Current.MainPage.DisplayAlert(string.Empty,
							vaccinationsTaskResult?.Message ?? "error_occurred".t(), "ok".t());
					});
				}
			}
	}
}
