/*
 * Confirms and removes one person-to-horse association, identified by horse and association uid,
 * using a swipe button that is enabled from the start. On success the popup closes and a
 * confirmation alert is shown. On failure the API's localized message is shown.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ObdeTix.Extensions;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    public class MyHorsesPersonsAssociatedRemoveVM : BaseViewModel
    {
        DalviZo.Horse _horse;
        int _associationUid;

        #region Labels
        public string PersonsAssociatedRemoveConfirmLabel { get; set; }
        public string PersonsAssociatedRemoveConfirmationLabel => "persons_associated_remove_confirmation".t();
        public string CancelLabel => "cancel".t();
        #endregion
        public SwipeToConfirmButtonVM SwipeToConfirmButtonVM { get; set; }

        public ICommand DeleteAssociationCommand => new Command(async () => await DeleteAssociationAsync());
        /// <summary>
        /// Runs only while CanExecuteAsyncCommand allows it, and a new AsyncCommand is built on
        /// each read.
        /// </summary>
        public AsyncCommand CancelCommand => new AsyncCommand(() => ClosePopupFunction(), () => CanExecuteAsyncCommand);

        public MyHorsesPersonsAssociatedRemoveVM(DalviZo.Horse horse, int associationUid)
        {
            _horse = horse;
            _associationUid = associationUid;

            // The nav-bar indicator follows whether the horse is already associated.
            NavBarMyHorseIndicatorIsVisible = horse.IsAssociated;
            PersonsAssociatedRemoveConfirmLabel = string.Format("persons_associated_remove_confirm".t(), _horse.Name, _horse.RendarioId);
            SwipeToConfirmButtonVM = new SwipeToConfirmButtonVM { IsEnabled = true, ConfirmedCommand = DeleteAssociationCommand };
        }

        public async Task DeleteAssociationAsync()
        {
            ShowLoaderOnMainThread();

            await DalviZo.API.Instance.DeleteMyHorsesAssociation(
                _horse.HorseUid,
                _associationUid,
                () => Device.BeginInvokeOnMainThread(() =>
                {
                    // The popup is closed before the confirmation alert, both on the main thread.
                    // The loader is hidden once the API call itself returns.
                    ClosePopupFunction();

                    // Format arguments 0 and 1 are the horse name and RendarioId.
                    var message = string.Format(PersonsAssociatedRemoveConfirmationLabel, _horse.Name, _horse.RendarioId);

                    Xamarin.Forms.Application.Current.MainPage.DisplayAlert(null, message, "ok".t());
                }),
                (apiError) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Xamarin.Forms.Application.Current.MainPage.DisplayAlert(null, apiError.LocalizedMessage, "ok".t());
                    });
                }
            );

            HideLoaderOnMainThread();
        }
    }
}
