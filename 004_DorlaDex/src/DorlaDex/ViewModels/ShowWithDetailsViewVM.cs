/*
 * Backs a show row that has a details label, a view button and a download button. The view button
 * passes its tap to whatever ViewButtonClickedAction the owner assigns. The download button builds
 * a report popup view model for the current show, loads it behind a loader, then pushes the popup.
 * Download visibility depends on the user's authorization and the show's OC or assignment flags,
 * and is announced again whenever Show is replaced.
 */
using System;
using System.Threading.Tasks;
using DalviZo;
using DorlaDex.Popups.OCCheckOut;
using DorlaDex.ViewModels.OCCheckOut;
using Rg.Plugins.Popup.Pages;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    public class ShowWithDetailsViewVM : BaseViewModel
    {
        #region Constructor
        public ShowWithDetailsViewVM()
        {

        }
        #endregion

        #region PublicProperties

        #region DetailsLabel

        private string _showDetailsLabelText;
        /// <summary>
        /// Used on bottom horse line
        /// </summary>
        public string ShowDetailsLabelText
        {
            get { return _showDetailsLabelText; }
            set
            {
                SetProperty(ref _showDetailsLabelText, value);
                // Visibility follows the text, so null, empty or whitespace-only text hides the
                // label.
                ShowDetailsLabelIsVisible = !String.IsNullOrWhiteSpace(value);
            }
        }
        #endregion

        #region DetailsLabelIsVisible
        private bool _showDetailsLabelIsVisible;
        public bool ShowDetailsLabelIsVisible
        {
            get { return _showDetailsLabelIsVisible; }
            set { SetProperty(ref _showDetailsLabelIsVisible, value); }
        }
        #endregion

        #region ViewButtonIsVisible

        private bool _viewButtonIsVisible = true;

        public bool ViewButtonIsVisible
        {
            get { return _viewButtonIsVisible; }
            set { SetProperty(ref _viewButtonIsVisible, value); }
        }
        #endregion

        #region Show
        private ShowViewModel _show;
        public ShowViewModel Show
        {
            get { return _show; }
            set
            {
                SetProperty(ref _show, value);
                // DownloadButtonIsVisible reads Show, so it is renotified whenever Show changes.
                OnPropertyChanged(nameof(DownloadButtonIsVisible));
            }
        }
        #endregion
        #endregion

        #region Commands
        /// <summary>
        /// Expression-bodied, so each read creates a new command; with no action assigned, a tap
        /// does nothing.
        /// </summary>
        public Command ViewButtonCommand => new Command(() => ViewButtonClickedAction?.Invoke());
        /// <summary>
        /// Can execute only while CanExecuteAsyncCommand is true.
        /// </summary>
        public AsyncCommand DownloadButtonCommand => new AsyncCommand(async () => await DownloadButtonClickedFunc(), () => CanExecuteAsyncCommand);
        #endregion

        #region Actions

        public Action ViewButtonClickedAction { get; set; }

        #endregion

        #region Functions

        /// <summary>
        /// The popup view model is refreshed before the popup is pushed, so the popup opens with
        /// its data already loaded.
        /// </summary>
        private async Task DownloadButtonClickedFunc()
        {
            var vm = new DownloadReportPopupVM(Show);

            await vm.RefreshPageShowingLoaderAsync();

            await PushPopupFunction(new DownloadReportPopup(vm));
        }



        #endregion

        /// <summary>
        /// Requires the show-document download authorization plus either the user being OC on the
        /// show or the show being assigned; Show must be set before this is read.
        /// </summary>
        public bool DownloadButtonIsVisible => UserService.HasAuthorization(UserAuthorization.CanDownloadShowDocument) && (Show.IsOCOnShow || Show.IsAssigned);
    }
}
