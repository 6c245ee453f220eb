/*
 * View model for the veterinary examination screen of one show: the constructor links the show
 * panel's view button to the scanned-horses list, stores the show and fills the localized labels
 * and unable-to-scan reasons. A scan, started from the button or from a reader event, goes to the
 * scan service with ShowTheHorseDetailsPage as the callback that opens the found horse.
 * RefreshPageAsync reloads the show and falls back to the constructor's show on failure. Every
 * pushed page reads ShowWithDetailsViewVM.Show, so it gets whichever show was set last.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ObdeTix.Extensions;
using DalviZo;
using DalviZo.Enums;
using DalviZo.Services;
using DorlaDex.Pages;
using DorlaDex.ViewModels;
using Xamarin.Forms;

namespace DorlaDex {
	public class VetExamDetailsVM : BaseViewModel {
		public BluetoothStatusVM BluetoothStatusVM { get; set; }
		public VetExaminationService VetExaminationService { get; }

		/// <summary>
		/// Created inline so the constructor can set its button action and show before anything
		/// reads them.
		/// </summary>
		ShowWithDetailsViewVM _showWithDetailsViewVM = new();
		public ShowWithDetailsViewVM ShowWithDetailsViewVM {
			get { return _showWithDetailsViewVM; }
			set { SetProperty(ref _showWithDetailsViewVM, value); }
		}

		/// <summary>
		/// Only FillView fills this, on the main thread.
		/// </summary>
		ObservableCollection<UnableToScanItemVM> _unableToScanReasons = new();
		public ObservableCollection<UnableToScanItemVM> UnableToScanReasons => _unableToScanReasons;

		/// <summary>
		/// Expression-bodied, so each read of the property builds a new Command.
		/// </summary>
		public Command<UnableToScanEnum> SelectUnableToScanReasonCommand => new Command<UnableToScanEnum>(SelectUnableToScanReason);
		public Command ScanMicrochipCommand => new Command(ScanMicrochip);

		/// <summary>
		/// Sends no chip id; the reader path sends the chip it read.
		/// </summary>
		void ScanMicrochip() {
			_scanHorseService.ScanAndRetrieveHorse(ShowWithDetailsViewVM.Show.ShowUid, ShowTheHorseDetailsPage, null);
		}

		/// <summary>
		/// The (sender, chipId) shape fits an event handler; the sender is ignored.
		/// </summary>
		public void ReceivedScanFromReader(object o, string chipId) {
			_scanHorseService.ScanAndRetrieveHorse(ShowWithDetailsViewVM.Show.ShowUid, ShowTheHorseDetailsPage, chipId);
		}

		string _scanMicrochipTextButton;
		public string ScanMicrochipTextButton { get => _scanMicrochipTextButton; set => SetProperty(ref _scanMicrochipTextButton, value); }
		string _scanMicrochipSubtitleLabel;
		public string ScanMicrochipSubtitleLabel { get => _scanMicrochipSubtitleLabel; set => SetProperty(ref _scanMicrochipSubtitleLabel, value); }
		string _notAbleToScanHorseTitleLabel;
		public string NotAbleToScanHorseTitleLabel { get => _notAbleToScanHorseTitleLabel; set => SetProperty(ref _notAbleToScanHorseTitleLabel, value); }
		string _noMicrochipTextLabel;
		public string NoMicrochipTextLabel { get => _noMicrochipTextLabel; set => SetProperty(ref _noMicrochipTextLabel, value); }
		string _unableToFindMicrochipTextLabel;
		public string UnableToFindMicrochipTextLabel { get => _unableToFindMicrochipTextLabel; set => SetProperty(ref _unableToFindMicrochipTextLabel, value); }
		string _chipNotMatchTextLabel;
		public string ChipNotMatchTextLabel { get => _chipNotMatchTextLabel; set => SetProperty(ref _chipNotMatchTextLabel, value); }
		string _chipReaderUnavailableTextLabel;
		public string ChipReaderUnavailableTextLabel { get => _chipReaderUnavailableTextLabel; set => SetProperty(ref _chipReaderUnavailableTextLabel, value); }
		string _otherTextLabel;
		public string OtherTextLabel { get => _otherTextLabel; set => SetProperty(ref _otherTextLabel, value); }


		public ShowViewModel BaseShow { get; }
		/// <summary>
		/// BaseShow is kept as the fallback used when RefreshPageAsync cannot load the show.
		/// </summary>
		public VetExamDetailsVM(ShowViewModel baseShow) {
			BluetoothStatusVM = new BluetoothStatusVM();
			VetExaminationService = new VetExaminationService();
			ShowWithDetailsViewVM.ViewButtonClickedAction = ShowFullHorseScannedList;
			ShowWithDetailsViewVM.Show = baseShow;
			BaseShow = baseShow;
			FillView();
		}

		private void FillView() {
			// Text comes from keys passed through t(); the button text is also upper-cased.
			ScanMicrochipTextButton = "scan_microchip".t().ToUpper();
			ScanMicrochipSubtitleLabel = "vet_exam_scan_microchip_subtitle".t();
			NotAbleToScanHorseTitleLabel = "vet_exam_not_able_scan_horse".t();


			// The bound collection is changed on the main thread, so the five reasons appear after
			// the constructor returns, and clearing first keeps a second run from adding
			// duplicates.
			Device.BeginInvokeOnMainThread(() => {
				UnableToScanReasons.Clear();
				UnableToScanReasons.Add(new UnableToScanItemVM("no_microchip".t(), UnableToScanEnum.NoMicrochip));
				UnableToScanReasons.Add(new UnableToScanItemVM("unable_to_find_microchip".t(), UnableToScanEnum.UnableToFindMicrochip));
				UnableToScanReasons.Add(new UnableToScanItemVM("chip_not_match".t(), UnableToScanEnum.ChipNotMatch));
				UnableToScanReasons.Add(new UnableToScanItemVM("chip_reader_unavailable".t(), UnableToScanEnum.ChipReaderUnavailable));
				UnableToScanReasons.Add(new UnableToScanItemVM("other".t(), UnableToScanEnum.Other));
			});
		}

		public override async Task RefreshPageAsync() {
			var showResult = await VetExaminationService.GetShow(BaseShow.ShowUid);
			if (showResult.Success) {
				// The target-typed new wraps the loaded model in a fresh view model, replacing the
				// one from the constructor.
				ShowWithDetailsViewVM.Show = new(showResult.Result);
				ShowWithDetailsViewVM.ShowDetailsLabelText = VetExaminationService.GetShowDetailsText(showResult.Result, UserService);
			}
			else {
				// On failure the page keeps showing BaseShow and its model, and the service's
				// message is shown in an alert on the main thread.
				ShowWithDetailsViewVM.Show = BaseShow;
				ShowWithDetailsViewVM.ShowDetailsLabelText = VetExaminationService.GetShowDetailsText(BaseShow.Show, UserService);
				Device.BeginInvokeOnMainThread(() => {
					Application.Current.MainPage.DisplayAlert(null, showResult.Message, "ok".t());
				});
			}
		}

		public void ShowTheHorseDetailsPage(Horse horse) {
			// Runs as the scan service's callback once a horse is found, opening its details for
			// the current show.
			_nativeNavigationService.PushPage(new VetExamHorseDetailsPage(horse, ShowWithDetailsViewVM.Show), "veterinary_examination".t(), animated: true);
		}

		public void ShowFullHorseScannedList() {
			// The list page receives the current show's identifier and its IsAssigned flag.
			_nativeNavigationService.PushPage(new VetExamHorsesListPage(ShowWithDetailsViewVM.Show.ShowUid, ShowWithDetailsViewVM.Show.IsAssigned), "scanned_horses".t(), animated: true);
		}

		void SelectUnableToScanReason(UnableToScanEnum unableToScanType) {
			// Opens the unable-to-scan page for the reason chosen from UnableToScanReasons,
			// passing the current show.
			_nativeNavigationService.PushPage(new VetExamUnableToScanPage(ShowWithDetailsViewVM.Show, unableToScanType,true), "veterinary_examination".t(), animated: true);
		}

	}
}
