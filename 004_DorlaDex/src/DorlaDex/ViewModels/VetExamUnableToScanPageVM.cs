/*
 * Drives the page used when a horse's chip cannot be scanned at a show. It shows the show's
 * details and searches horses by text through HorseSearchHelper, which reports back through the
 * delegate methods. Horses can also be found by scanning a microchip or a passport QR code. Each
 * path opens either a checkout page or a vet exam details page, depending on UserService.ActAsOC.
 * Search results and the two visibility flags are set on the main thread, so helper callbacks can
 * arrive from other threads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ObdeTix.Extensions;
using DalviZo;
using DalviZo.Enums;
using DalviZo.Interfaces;
using static DalviZo.Scan;
using DalviZo.Services;
using DorlaDex.Interfaces;
using DorlaDex.Pages;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using LocationMethodEnum = DalviZo.Enums.LocationMethodEnum;
using ObdeTix.Helpers;

namespace DorlaDex.ViewModels
{
	public class VetExamUnableToScanPageVM : BaseViewModel, IHorseSearchHelperDelegate
	{
		private ShowWithDetailsViewVM _showWithDetailsViewVM = new ShowWithDetailsViewVM();
		private ILocationService _locationService => DependencyService.Get<ILocationService>();

		public BluetoothStatusVM BluetoothStatusVM { get; set; }
		public ShowWithDetailsViewVM ShowWithDetailsViewVM
		{
			get { return _showWithDetailsViewVM; }
			set { SetProperty(ref _showWithDetailsViewVM, value); }
		}
		public string SearchHorsePlaceholder { get; set; }
		public string NoResultsLabelText { get; set; }
		private bool _noResultsLabelIsVisible;
		public bool NoResultsLabelIsVisible
		{
			get { return _noResultsLabelIsVisible; }
			set { SetProperty(ref _noResultsLabelIsVisible, value); }
		}
		private List<HorseVM> _searchResults = new List<HorseVM>();
		public List<HorseVM> SearchResults
		{
			get { return _searchResults; }
			set { SetProperty(ref _searchResults, value); }
		}
		public bool _searchResultsListIsVisible;
		public bool SearchResultsListIsVisible
		{
			get { return _searchResultsListIsVisible; }
			set { SetProperty(ref _searchResultsListIsVisible, value); }
		}
		public ShowViewModel Show;
		public readonly HorseSearchHelper HorseSearchHelper;
		/// <summary>
		/// Each read creates a new command, and the async ones are enabled through
		/// CanExecuteAsyncCommand.
		/// </summary>
		public AsyncCommand BulkCheckOutButtonCommand => new AsyncCommand(ShowBulkCheckOutPage, () => CanExecuteAsyncCommand);
		public Command ScanMicrochipButtonCommand => new Command(ScanMicrochip);
		public AsyncCommand ScanPassportButtonCommand => new AsyncCommand(ScanPassport, () => CanExecuteAsyncCommand);

		public readonly UnableToScanEnum UnableToScanEnum;
		private readonly bool _displaySuspensionIfAny;
		public VetExaminationService VetExaminationService { get; }

		public VetExamUnableToScanPageVM(ShowViewModel show, UnableToScanEnum unableToScanEnum, bool displaySuspensionIfAny = false)
		{
			Show = show;
			UnableToScanEnum = unableToScanEnum;
			_displaySuspensionIfAny = displaySuspensionIfAny;
			BluetoothStatusVM = new BluetoothStatusVM();
			VetExaminationService = new VetExaminationService();
			HorseSearchHelper = new HorseSearchHelper(new HorseService(new HorseRepository()), this);
			// The show panel's view button opens the full scanned-horses list for the show held by
			// that panel.
			ShowWithDetailsViewVM.ViewButtonClickedAction = ShowFullHorseScannedList;
			ShowWithDetailsViewVM.Show = Show;
			SearchHorsePlaceholder = "placeholder_search_horse".t();
			NoResultsLabelText = "horse_not_found".t();
			// Starts with the result list visible and the no-results label hidden.
			HideNoResultsView();
		}

		public override async Task RefreshPageAsync()
		{
			// Only ShowWithDetailsViewVM.Show is replaced. The Show field used by search, scans
			// and detail pages keeps the instance passed to the constructor.
			var result = await VetExaminationService.GetShow(Show.ShowUid);
			if (result.Success)
			{
				ShowWithDetailsViewVM.Show = new ShowViewModel(result.Result);
				ShowWithDetailsViewVM.ShowDetailsLabelText = VetExaminationService.GetShowDetailsText(result.Result, UserService);
			}
			else
			{
				Device.BeginInvokeOnMainThread(() => {Application.Current.MainPage.DisplayAlert(null, result.Message, "ok".t());});
			}
		}

		public void OnSearchTextChanged(string newText)
		{
			// Blank text clears the results and hides the no-results label at once. The text is
			// still passed on to the helper.
			if (string.IsNullOrWhiteSpace(newText))
			{
				SearchResults = new List<HorseVM>();
				HideNoResultsView();
			}
			HorseSearchHelper.OnSearchTextChanged(newText);
		}

		public void ShowFullHorseScannedList()
		{
			var listPage = new VetExamHorsesListPage(ShowWithDetailsViewVM.Show.ShowUid, ShowWithDetailsViewVM.Show.IsAssigned);
			_nativeNavigationService.PushPage(listPage, "scanned_horses".t());
		}

		#region IHorseSearchHelperDelegate implementation
		public void OnSearchWillBegin()
		{
			ShowLoaderOnMainThread();
		}

		public void OnSearchFinished(List<Horse> searchResult)
		{
			// A null or empty result shows the no-results label. Any other result shows the list,
			// with each horse wrapped in a HorseVM that carries the show and the suspension flag.
			if (searchResult?.Any() == true) HideNoResultsView();
			else ShowNoResultsView();

			HideLoaderOnMainThread();
			Device.BeginInvokeOnMainThread(() => {
				SearchResults = searchResult?.Select(horse => new HorseVM(horse, Show, _displaySuspensionIfAny))?.ToList() ?? new List<HorseVM>();
			});
		}

		public void OnSearchFailed(string errorDetails)
		{
			// A failed search clears the results and shows the no-results label, so no stale
			// results remain.
			SearchResults = new List<HorseVM>();
			ShowNoResultsView();
			HideLoaderOnMainThread();
		}
		#endregion

		public async Task ShowBulkCheckOutPage()
		{
			// The loader stays up while the bulk checkout data loads, and the page is pushed only
			// after that refresh completes.
			ShowLoaderOnMainThread();
			var vm = new BulkCheckOutPageVM(ShowWithDetailsViewVM.Show);
			await vm.RefreshPageAsync();
			HideLoaderOnMainThread();
			_nativeNavigationService.PushPage(new BulkCheckOutPage(vm), "bulk_check_out".t());
		}

		public void ShowHorseDetails(HorseVM selectedHorse)
		{
			ShowLoaderOnMainThread();
			var horseDetailsPage = new VetExamHorseDetailsPage(selectedHorse.Horse, Show);
			HideLoaderOnMainThread();
			_nativeNavigationService.PushPage(horseDetailsPage, "veterinary_examination".t());
		}

		public void ShowCheckoutHorseDetails(HorseVM selectedHorse)
		{
			ShowLoaderOnMainThread();
			CheckOutHorseDetailsPage page = new CheckOutHorseDetailsPage(selectedHorse.Horse, Show);
			HideLoaderOnMainThread();
			_nativeNavigationService.PushPage(page, "horse_checkout_menu_title".t());
		}

		#region privates
		/// <summary>
		/// Both flags always change together, so the label and the list are never visible at the
		/// same time.
		/// </summary>
		private void ShowNoResultsView() => Device.BeginInvokeOnMainThread(() =>
		{
			NoResultsLabelIsVisible = true;
			SearchResultsListIsVisible = false;
		});

		private void HideNoResultsView() => Device.BeginInvokeOnMainThread(() =>
		{
			NoResultsLabelIsVisible = false;
			SearchResultsListIsVisible = true;
		});

		private void ScanMicrochip()
		{
			_scanHorseService.ScanAndRetrieveHorse(Show.ShowUid, (Horse _horse) => {
				// Users acting as OC get the checkout page; everyone else gets the vet exam
				// details page.
				if (UserService.ActAsOC) ShowCheckoutHorseDetails(new HorseVM(_horse));
				else ShowHorseDetails(new HorseVM(_horse));
			});
		}

		private async Task ScanPassport()
		{
			// Scanning a passport needs location access. Without it, a message is shown and no
			// scan starts.
			var hasAccess = await _locationService.HasLocationAccess();
			if (!hasAccess)
			{
				_locationService.ShowLocationRequiredMessage();
				return;
			}

			await _scanHorseService.ScanQRCode(Show.Show.ShowUid, async (Horse scannedHorse) => {
				// If no horse was scanned, uid 0 is sent, with QR as the location method. The last
				// callback shows the localized no-horse alert.
				await _scanHorseService.PostScanWithoutChipID(Show.Show, scannedHorse?.HorseUid ?? 0, UnableToScanEnum, LocationMethodEnum.QR, (Horse mHorse) =>
				{
					Device.BeginInvokeOnMainThread(() => {
						if (UserService.ActAsOC) ShowCheckoutHorseDetails(new HorseVM(mHorse));
						else ShowHorseDetails(new HorseVM(mHorse));
					});
				},
				() => {
					Device.BeginInvokeOnMainThread(() => {Application.Current.MainPage.DisplayAlert(string.Empty, "no_horse_search_barcode".t(), "ok".t());});
				});
			});
			// Waits 500 ms after the scan call before the command completes.
			await Task.Delay(500);
		}
		#endregion
	}
}
