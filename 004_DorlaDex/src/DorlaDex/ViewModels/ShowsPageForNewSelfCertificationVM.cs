/*
 * Drives show selection for starting a new self-certification for one horse, using shows from the
 * current-shows service call. Selecting a show first asks the self-certification service whether
 * creation is allowed. It then checks the horse's status in that show through the API, and only a
 * Missing status opens the contact-info form. Refusals and errors end in an alert, and the loader
 * shown on selection is hidden once the selection has been handled.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DalviZo;
using DorlaDex.Interfaces;
using ObdeTix.Extensions;
using DorlaDex.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    public class ShowsPageForNewSelfCertificationVM: ShowsPageVM
    {

        private readonly Horse _horse;

        public ShowsPageForNewSelfCertificationVM(Horse horse)
        {
            _horse = horse;
            // BasePage sets the nav bar marker from this flag after the override below has run.
            NavBarMyHorseIndicatorIsVisible = horse.IsAssociated;

            ShowSelectionLabel = "self_certification_select_show".t();

            OnShowSelected = async showVM =>
            {
                ShowLoaderOnMainThread();

                // A refusal has already shown its alert inside CanCreateNewSelfCertification, so
                // this branch simply falls through to hiding the loader.
                if ( await CanCreateNewSelfCertification(showVM.ShowUid) )
                {
                    var getHorseInfosResult = await API.Instance.GetInfosForHorseInShow(_horse.HorseUid,
                        showVM.ShowUid);

                    if (getHorseInfosResult.Success)
                    {
                        // Ok means a certification already exists and Missing starts a new one.
                        // Unknown, or any other value, is logged and reported as a generic error.
                        switch (getHorseInfosResult.Result!.StatusEnum)
                        {
                            case DalviZo.Enums.HorseSelfCertificationStatus.Ok:
                                MainThread.BeginInvokeOnMainThread(()=> Application.Current.MainPage.DisplayAlert(null, "self_certification_already_existing".t(), "ok".t()));
                                break;
                            case DalviZo.Enums.HorseSelfCertificationStatus.Missing:
                                // create new self certification
                                
                                var certificationContactInfoVM = new SelfCertificationFormContactInfoPageVM(SelfCertificationFormContactInfoPageVM.DisplayType.New, _horse, new SelfCertification(){Show = showVM.Show});
                                // Previous users are loaded before the page is built, so the form
                                // opens with them available.
                                await certificationContactInfoVM.LoadPreviousUsers();
                                var certificationContactInfoPage = new SelfCertificationFormContactInfoPage(certificationContactInfoVM);
                                
                                _nativeNavigationService.PushPage(certificationContactInfoPage, _horse.Name, null, true, false);
                                break;
                            case DalviZo.Enums.HorseSelfCertificationStatus.Unknown:
                            default:
                                System.Console.WriteLine($"Unknown self-certification status for horse {_horse.HorseUid} and show {showVM.ShowUid}");
                                MainThread.BeginInvokeOnMainThread(()=> Application.Current.MainPage.DisplayAlert(null, "error_occurred".t(), "ok".t()));
                                break;
                        }
                    }
                    else
                    {
                        MainThread.BeginInvokeOnMainThread(()=>Application.Current.MainPage.DisplayAlert(null, getHorseInfosResult.Message, "ok".t()));
                    }
                }

                HideLoaderOnMainThread();
            };
        }

        public override void ShowMyHorseIndicatorInTheNavBar()
        {
            _nativeNavigationService.ShowMyHorseIndicatorInTheNavBar(_horse?.IsAssociated ?? false);
        }

        public override async Task<TaskResult<List<Show>>> GetShows()
        {
            return await _temperatureCheckService.GetCurrentShows("selfCertificationShowsPage");
        }


        private async Task<bool> CanCreateNewSelfCertification(int showUid)
        {
            var serviceResult = await _selfCertificationService.GetSelfCertificationStatus(_horse.HorseUid, showUid);
            if (serviceResult.Success)
            {
                // Comparing with true means a null value counts as not allowed.
                if (serviceResult.Result.SelfCertificationAllowed == true)
                    return true;
                else
                {
                    INativeFeaturesService nativeFeaturesService = _nativeFeaturesService;
                    // Each known status code maps to its own message. Any other code, including
                    // null, gets the generic not-allowed text.
                    string message = serviceResult.Result.Status switch
                    {
                        "api_selfCertificationShowIsFinished" => "api_selfCertificationShowIsFinished".t(),
                        "api_horseAlreadyCertifiedOnShow" => "self_certification_already_existing".t(),
                        "api_examOnArrivalTooOld" => "api_examOnArrivalTooOld".t(),
                        _ => "self_certification_creation_not_allowed".t()
                    };
                    nativeFeaturesService.ShowAlertView(null, message);
                    return false;
                }
            }

            // If the status request itself fails, creation is not blocked here and the flow goes
            // on to the horse-info request.
            return true;
        }

    }
}
