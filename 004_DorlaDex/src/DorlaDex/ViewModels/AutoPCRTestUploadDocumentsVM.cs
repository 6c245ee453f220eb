/*
 * Drives a page that uploads test documents for one horse. The constructor stores the horse and
 * creates the document-picking child view model, RefreshPageAsync loads the horse details from the
 * API, and SubmitAsync checks the picked documents and date before sending them all in one
 * request. After a successful send, or on cancel, the page is popped and a refresh message is sent
 * to AutoPCRTestHorseDetailsPage so it reloads. Validation failures and server errors appear as
 * alerts on the main thread and leave this page open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ObdeTix.Extensions;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using DalviZo;

namespace DorlaDex.ViewModels
{
    public class AutoPCRTestUploadDocumentsVM : BaseViewModel
    {
        #region variables
        /// <summary>
        /// Created with the view model so the page has an object to bind to before RefreshPageAsync
        /// fills it from the API.
        /// </summary>
        HorseDetailsVM _horseDetailsVM = new HorseDetailsVM(
            false);
        VetExamUploadDocumentsTestVM _vetExamUploadDocumentsTestVM;
        string _horseDetailsTitle;
        bool _canExecuteAsyncCommand = true;
        Horse _horse;
        DateTime? _testDate;
        /// <summary>
        /// Rebuilt from the current documents on each submit that passes validation, so it holds
        /// the set from the last send attempt.
        /// </summary>
        List<ImageDataToSend> _imagesToSend = new List<ImageDataToSend>();
        #endregion

        #region properties
        public HorseDetailsVM HorseDetailsVM
        {
            get => _horseDetailsVM;
            set => SetProperty(ref _horseDetailsVM, value);
        }

        public VetExamUploadDocumentsTestVM VetExamUploadDocumentsTestVM
        {
            get => _vetExamUploadDocumentsTestVM;
            set => SetProperty(ref _vetExamUploadDocumentsTestVM, value);
        }

        public string HorseDetailsTitle
        {
            get => _horseDetailsTitle;
            set => SetProperty(ref _horseDetailsTitle, value);
        }


        /// <summary>
        /// The setter asks SubmitCommand to re-check whether it can run, but only when the value
        /// actually changes.
        /// </summary>
        public bool CanExecuteAsyncCommand
        {
            get => _canExecuteAsyncCommand;
            set
            {
                if (_canExecuteAsyncCommand != value)
                {
                    _canExecuteAsyncCommand = value;
                    SubmitCommand.RaiseCanExecuteChanged();
                }
            }
        }
        #endregion

        #region commands
        public AsyncCommand SubmitCommand => new AsyncCommand(SubmitAsync, () => CanExecuteAsyncCommand);

        public Command CancelCommand => new Command(Cancel);
        #endregion

        #region Labels
        public string SubmitPCRTestSuccessLabel => "submit_pcr_test_success".t();

        public string PCRTestTitle => $"pcr_test".t();

        public string SubmitLabel => $"submit".t();

        public string CancelLabel => $"cancel".t();
        #endregion

        #region constructor

        public AutoPCRTestUploadDocumentsVM(Horse horse)
        {
            _horse = horse;
            NavBarMyHorseIndicatorIsVisible = horse.IsAssociated;
            VetExamUploadDocumentsTestVM = new VetExamUploadDocumentsTestVM();
            HorseDetailsTitle = "horse_details".t();
        }
        #endregion

        #region methods

        /// <summary>
        /// Loads details for the horse given to the constructor, using its HorseUid.
        /// </summary>
        public override async Task RefreshPageAsync()
        {
            await HorseDetailsVM.UpdateFromApi(_horse.HorseUid);
        }

        /// <summary>
        /// Checks run in order, documents first and then date, so a submit with neither reports
        /// only the missing documents.
        /// </summary>
        async public Task SubmitAsync()
        {
            if (!VetExamUploadDocumentsTestVM.Documents.Any())
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Application.Current.MainPage.DisplayAlert(string.Empty, "no_documents".t(), "ok".t());
                });

                return;
            }

            if (VetExamUploadDocumentsTestVM.DocDate == null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Application.Current.MainPage.DisplayAlert(string.Empty, "document_date_required".t(), "ok".t());
                });

                return;
            }

            ShowLoaderOnMainThread();
            // Each picked document becomes one ImageDataToSend, with its filename passed for both
            // name arguments.
            _imagesToSend = VetExamUploadDocumentsTestVM.Documents.Select(doc =>
            new ImageDataToSend(doc.ImageData, doc.Filename, doc.Filename)).ToList();

            // The chosen date is sent in UTC: a local 10:00 at UTC+2 goes out as 08:00.
            _testDate = VetExamUploadDocumentsTestVM.DocDate.Value.ToUniversalTime();

            var body = new PCRTestDocumentsBody(_horse.HorseUid, _testDate.Value, _imagesToSend);
            var sendAutoPCRTestDocumentResult = await _vetExaminationService.SendAutoPCRTestDocument(body);
            // The loader is hidden before the result is inspected, so it is gone in both the
            // success and the error branch.
            HideLoaderOnMainThread();

            if (sendAutoPCRTestDocumentResult.Success)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Application.Current.MainPage.DisplayAlert(string.Empty, SubmitPCRTestSuccessLabel, "ok".t());
                    // Pops this page and then tells the horse-details page to reload, so it shows
                    // the new test.
                    _nativeNavigationService.PopPage(true);
                    MessagingCenter.Send("ObdeTix", Pages.AutoPCRTestHorseDetailsPage.RefreshTag);
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Shows the server's message and stays on the page, so the user can fix the
                    // input and submit again.
                    Application.Current.MainPage.DisplayAlert(string.Empty, sendAutoPCRTestDocumentResult.Message, "ok".t());
                });
            }
        }

        /// <summary>
        /// Sends the same refresh message as a successful submit, so the previous page reloads
        /// either way.
        /// </summary>
        public void Cancel()
        {
            _nativeNavigationService.PopPage(true);
            MessagingCenter.Send("ObdeTix", Pages.AutoPCRTestHorseDetailsPage.RefreshTag);
        }
        #endregion
    }
}
