/*
 * Loads one horse's details and its PCR test documents for display, and offers upload and download
 * actions. RefreshPageAsync first refreshes the HorseDetailsVM from the API, then asks the vet
 * examination service for the tests and turns each into a document view model with numbered parts,
 * which the Documents collection exposes. Changes to that collection are posted to the main
 * thread. API errors appear as an alert with the service's localized message.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using DalviZo;
using Xamarin.Forms;
using ObdeTix.Extensions;
using DalviZo.Interfaces;
using ObdeTix.Enums;

namespace DorlaDex.ViewModels {
	public class AutoPCRTestHorseDetailsVM : BaseViewModel {
		Horse _horse;
		string _horseDetailsTitle;
		string _ehv1PcrTitle;

		HorseDetailsVM _horseDetailsVM = new HorseDetailsVM(false);
		ObservableCollection<VetExamDocumentVM> _documents = new ObservableCollection<VetExamDocumentVM>();

		public AutoPCRTestHorseDetailsVM(Horse horse) {
			_horse = horse;
			// The nav bar's my-horse indicator follows the horse's IsAssociated flag as it stands
			// at construction.
			NavBarMyHorseIndicatorIsVisible = horse.IsAssociated;
			HorseDetailsTitle = "horse_details".t();
			Ehv1PcrTitle = "ehv1_pcr_test".t();
		}

		public string UploadNewPcrTestLabel => "upload_new_pcr_test".t();
		public string PCRTestScannedByYouLabel => "pcr_test_scanned_by_you".t();
		public string ExamDateLabel => "exam_date".t();
		public string UploadDateLabel => "upload_date".t();

		public HorseDetailsVM HorseDetailsVM {
			get => _horseDetailsVM;
			set => SetProperty(ref _horseDetailsVM, value);
		}

		public ObservableCollection<VetExamDocumentVM> Documents => _documents;

		public string HorseDetailsTitle {
			get => _horseDetailsTitle;
			set => SetProperty(ref _horseDetailsTitle, value);
		}

		public string Ehv1PcrTitle {
			get => _ehv1PcrTitle;
			set => SetProperty(ref _ehv1PcrTitle, value);
		}

		/// <summary>
		/// Each read of this property builds a new Command bound to GoToUpload.
		/// </summary>
		public Command GoToUploadCommand => new Command(GoToUpload);

		public Command<VetExamDocumentVM> DownloadCommand {
			get {
				return new Command<VetExamDocumentVM>(async (VetExamDocumentVM doc) => {
					// Downloading is left entirely to the shared helper; the command only passes
					// the tapped document along.
					await Helpers.DownloadDocumentHelper.DownloadDocument(doc);
				});
			}
		}

		public override async Task RefreshPageAsync() {
			await HorseDetailsVM.UpdateFromApi(_horse.HorseUid);

			await _vetExaminationService.GetPCRTests(_horse.HorseUid,
			tests => {
				Device.BeginInvokeOnMainThread(() => {
					// The clear is queued on the main thread ahead of the adds posted below, so
					// the old documents are gone before the new ones arrive.
					Documents.Clear();
				});

				if (tests != null && tests.Any()) {
					foreach (var test in tests) {
						var vetExamDoc = new VetExamDocumentVM {
							HorseUid = _horse.HorseUid,
							DocumentUid = test.HorseDocumentUid,
							ExamDate = test.HorseDocumentDate.ToLocalTime(),
							UploadDate = test.UploadDate.ToLocalTime(),
							PCRTestStatus = test.HorseDocumentStatus.GetDocumentStatus()
						};

						// Parts are numbered from 1 in the order the service returns them, so a
						// test with three parts yields Numbers 1, 2 and 3.
						int docPartIndex = 1;
						foreach (var part in test.HorseDocumentParts) {
							// A part without a UID gets 0 as its DocumentPartUid.
							var docPart = new VetExamDocumentPartVM {
								DocumentPart = part,
								HorseUid = _horse.HorseUid,
								DocumentPartUid = part.HorseDocumentPartUid ?? 0,
								DocumentName = part.DocName,
								Number = docPartIndex
							};
							// The part model itself is stamped with this horse's UID, not only the
							// wrapping view model.
							docPart.DocumentPart.HorseUid = _horse.HorseUid;
							vetExamDoc.DocumentParts.Add(docPart);

							docPartIndex++;
						}
						Device.BeginInvokeOnMainThread(() => {
							Documents.Add(vetExamDoc);
						});
					}
				}
			},
			apiError => {
				Device.BeginInvokeOnMainThread(() => {
					Application.Current.MainPage.DisplayAlert(string.Empty, apiError.LocalizedMessage, "ok".t());
				});
			});
		}

		public void GoToUpload() {
			var page = new Pages.AutoPCRTestUploadDocumentsPage(_horse);
			_nativeNavigationService.PushPage(page, _horse.Name, null, true, true);
		}
	}
}
