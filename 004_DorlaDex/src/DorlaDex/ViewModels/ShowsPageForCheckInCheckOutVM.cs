/*
 * A view model derived from ShowsPageVM that lets the user pick a show to self-check a horse in or
 * to check it out. The constructor uses the movement type to choose the selection label and the
 * OnShowSelected handler. Each handler asks the user to confirm and posts the movement through
 * _vetExaminationService, with a loader shown around the call. It then reports the error, or shows
 * a success message and runs the callback passed to the constructor.
 */
using ObdeTix.Extensions;
using DalviZo;
using static DalviZo.API;
using System;
using System.Linq;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    public class ShowsPageForCheckInCheckOutVM : ShowsPageVM
    {
        readonly Action GoToHorseMovementsAction;

        readonly Horse Horse;
        readonly Scan CurrentScan;

        public ShowsPageForCheckInCheckOutVM(Horse horse, Scan.MovementTypeEnum movementType, Action goToHorseMovementsAction)
        {
            Horse = horse;
            // Null when the horse or its Scans is null, or when the horse has no scans.
            CurrentScan = Horse?.Scans?.FirstOrDefault();
            GoToHorseMovementsAction = goToHorseMovementsAction;

            PageTitle = null;
            NavBarMyHorseIndicatorIsVisible = true;

            // Only SelfCheckIn selects the check-in path. Every other movement type, not just
            // CheckOut, falls into the else branch.
            if (movementType == Scan.MovementTypeEnum.SelfCheckIn)
            {
                ShowSelectionLabel = "show_selection_for_check_in".t();
                OnShowSelected = AskForCheckIn;
            }
            else
            {
                ShowSelectionLabel = "show_selection_for_check_out".t();
                OnShowSelected = AskForCheckOut;
            }
        }

        /// <summary>
        /// Does nothing when the user answers no. Because the method is async void, the caller of
        /// OnShowSelected does not wait for the alert or the post.
        /// </summary>
        async void AskForCheckIn(ShowViewModel showVM)
        {
            if (await Application.Current.MainPage.DisplayAlert("select_this_show".t(), showVM.FullName, "yes".t(), "no".t()))
            {
                ShowLoaderOnMainThread();

                APIError error = await _vetExaminationService.PostCheckInCheckOut(
                    Horse, 
                    showVM.Show, 
                    Scan.MovementTypeEnum.SelfCheckIn);
                                
                // The loader is hidden before the error check so that it is hidden on both the
                // failure and success paths.
                HideLoaderOnMainThread();

                if (error != null)
                {
                    DisplayErrorMessage(error.LocalizedMessage);
                    return;
                }

                await Application.Current.MainPage.DisplayAlert(null, "check_in_successful".t(), "ok".t());
                // This runs only after the user dismisses the success alert, because that alert is
                // awaited. If no callback was given, the page stays where it is.
                GoToHorseMovementsAction?.Invoke();
            }
        }

        /// <summary>
        /// Mirrors AskForCheckIn but uses a cancel button and posts the CheckOut movement type.
        /// </summary>
        async void AskForCheckOut(ShowViewModel showVM)
        {
            if (await Application.Current.MainPage.DisplayAlert("check_out_from_this_show".t(), showVM.FullName, "yes".t(), "cancel".t()))
            {
                ShowLoaderOnMainThread();

                APIError error = await _vetExaminationService.PostCheckInCheckOut(
                    Horse,
                    showVM.Show,
                    Scan.MovementTypeEnum.CheckOut);
                                
                HideLoaderOnMainThread();

                if (error != null)
                {
                    DisplayErrorMessage(error.LocalizedMessage);
                    return;
                }

                await Application.Current.MainPage.DisplayAlert(null, "check_out_successful".t(), "ok".t());
                GoToHorseMovementsAction?.Invoke();
            }
        }

        /// <summary>
        /// This is fire-and-forget, so callers return before the user dismisses the alert.
        /// </summary>
        async void DisplayErrorMessage(string message)
        {
            await Application.Current.MainPage.DisplayAlert(null, message, "ok".t());
        }

        public override void ShowMyHorseIndicatorInTheNavBar()
        {
            // A null horse is treated as not associated.
            _nativeNavigationService.ShowMyHorseIndicatorInTheNavBar(Horse?.IsAssociated ?? false);
        }
    }
}
