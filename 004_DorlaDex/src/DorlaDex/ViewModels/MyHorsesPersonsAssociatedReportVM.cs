/*
 * Lets the user report a person-to-horse association with a free-text reason. Setting
 * ReportMessage recomputes FormIsValid, which requires at least 8 characters, and copies it onto
 * the swipe button, whose confirm command posts the report. The constructor loads horse details in
 * the background and formats the header from the associated person's full name and id. A
 * successful post shows a confirmation alert and pops the page.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ObdeTix.Extensions;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    internal class MyHorsesPersonsAssociatedReportVM : BaseViewModel
    {
        MyHorsesAssociationVM _association;
        DalviZo.Horse _horse;
        string _reportMessage;

        #region Labels
        public string HorseDetailsTitle => "horse_details".t();
        public string PersonsAssociatedReportLabel => "persons_associated_report".t();
        public string PersonsAssociatedReportConfirmationLabel => "persons_associated_report_confirmation".t();
        public string PersonsAssociatedReportMessageLabel { get; set; }
        public string SpecifyReportReasonLabel => "specify_report_reason".t();
        #endregion
        public SwipeToConfirmButtonVM SwipeToConfirmButtonVM { get; set; }
        public bool FormIsValid { get; set; }
        public string ReportMessage
        {
            get
            {
                return _reportMessage;
            }
            set
            {
                SetProperty(ref _reportMessage, value);

                // For example, 'too short' (9 characters) passes and 'spam' does not. Whitespace
                // counts toward the length here.
                FormIsValid = _reportMessage.Length >= 8;
                SwipeToConfirmButtonVM.IsEnabled = FormIsValid;

                // FormIsValid is a plain auto-property, so its change is announced by hand.
                OnPropertyChanged(nameof(FormIsValid));
            }
        }
        HorseDetailsVM _horseDetailsVM = new HorseDetailsVM();
        public HorseDetailsVM HorseDetailsVM
        {
            get { return _horseDetailsVM; }
            set { SetProperty(ref _horseDetailsVM, value); }
        }

        public ICommand PostReportCommand => new Command(async () => await PostReportAsync());

        public MyHorsesPersonsAssociatedReportVM(DalviZo.Horse horse, MyHorsesAssociationVM association)
        {
            _horse = horse;
            _association = association;

            Task.Run(async () => await HorseDetailsVM.UpdateFromApi(_horse.HorseUid));
            // FormIsValid is false at this point, so the swipe button starts disabled.
            SwipeToConfirmButtonVM = new SwipeToConfirmButtonVM { IsEnabled = FormIsValid, ConfirmedCommand = PostReportCommand };


            // Format arguments 0 and 1 are the person's full name, family name first, and
            // PersonRendarioId.
            PersonsAssociatedReportMessageLabel = string.Format("persons_associated_report_message".t(), _association.Fullname, _association.PersonRendarioId);
        }

        public async Task PostReportAsync()
        {
            ShowLoaderOnMainThread();

            // The message is trimmed only here, after validation was done on the untrimmed text.
            var payload = new DalviZo.Payloads.PostMyHorsesAssociationReportPayload
            {
                AssociationUid = _association.AssociationUid,
                HorseUid = _horse.HorseUid,
                Message = ReportMessage.Trim()
            };

            await DalviZo.API.Instance.PostMyHorsesAssociationReport(
                payload,
                () =>
                {
                    // The alert is requested before the page is popped, both on the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Xamarin.Forms.Application.Current.MainPage.DisplayAlert(null, PersonsAssociatedReportConfirmationLabel, "ok".t());
                        _nativeNavigationService.PopPage();
                    });
                },
                (apiError) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Xamarin.Forms.Application.Current.MainPage.DisplayAlert(null, apiError.LocalizedMessage, "ok".t());
                    });
                }
            );

            // Runs once the API call returns, whether or not its callback has run on the main
            // thread yet.
            HideLoaderOnMainThread();
        }
    }
}
