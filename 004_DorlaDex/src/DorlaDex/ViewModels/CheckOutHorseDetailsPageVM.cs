/*
 * Backs a page that shows one horse's details and checks it out of the show's venue.
 * RefreshPageAsync loads the details into HorseDetailsVM by the horse's uid. CheckoutAsync sends
 * an OC check-out movement for the horse and show and waits for the result. On success it confirms
 * and closes the page; on failure it shows the error.
 */
using System.Threading.Tasks;
using ObdeTix.Extensions;
using Xamarin.Forms;

using DalviZo;
using static DalviZo.API;
using static DalviZo.Scan;

namespace DorlaDex.ViewModels
{
    public class CheckOutHorseDetailsPageVM:BaseViewModel
    {
        private readonly ShowViewModel _show;
        Horse _horse;

        HorseDetailsVM _horseDetailsVM = new HorseDetailsVM(false);

        public CheckOutHorseDetailsPageVM(Horse horse,ShowViewModel show)
        {
            _horse = horse;
            _show = show;
        }

        public string HorseDetailsTitle => "horse_details".t();
        public string CancelLabel => "cancel".t();
        public string CheckOutFromVenueLabel => string.Format("check_out_from_venue".t(), _show.VenueName);

        public HorseDetailsVM HorseDetailsVM
        {
            get { return _horseDetailsVM; }
            set
            {
                SetProperty(ref _horseDetailsVM, value);
            }
        }

        /// <summary>
        /// Each read builds a new Command instance.
        /// </summary>
        public Command CheckoutCommand
        {
            get
            {
                return new Command(
                     async () => await CheckoutAsync()
                    );
            }
        }

        public Command CancelCommand
        {
            get
            {
                return new Command(
                     () => CancelAsync()
                    );
            }
        }

        public override async Task RefreshPageAsync()
        {
           await HorseDetailsVM.UpdateFromApi(_horse.HorseUid);
        }


        public async Task CheckoutAsync()
        {
            ShowLoaderOnMainThread();

            // The service reports back through this completion source, and a null APIError means
            // success. The await below ends only once the service sets a result.
            var completionSourceScan = new TaskCompletionSource<APIError>();
            _vetExaminationService.ScanUpdateMovementType(completionSourceScan, _horse, _show.ShowUid, MovementTypeEnum.OCCheckOut);
            APIError errorScan = await completionSourceScan.Task;
            // The loader is hidden before either alert, so it never covers the message.
            HideLoaderOnMainThread();

            if (errorScan == null)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(null, "check_out_successful".t(), "ok".t());

                // The page is closed only after the user dismisses the success alert, because
                // DisplayAlert is awaited first.
                _nativeNavigationService.PopPage(true);
            }
            else
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(null, errorScan.LocalizedMessage, "ok".t());
            }
        }

        /// <summary>
        /// Closes the page at once without sending any movement.
        /// </summary>
        public void CancelAsync()
        {
            _nativeNavigationService.PopPage(true);
        }

    }
}
