/*
 * Declares the platform navigation contract for pushing and popping pages and popups, for
 * breadcrumb tags, for nav bar indicators and for horse-specific screens. Some members have
 * default bodies built on the abstract ones: PushAMainPage and the horse self-certification screen
 * call PushPage. ClosePopupAndPopPage runs ClosePopup and then PopPage.
 */
using ObdeTix.Helpers;
using DalviZo;
using DalviZo.Enums;
using DorlaDex.Pages;
using Rg.Plugins.Popup.Pages;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DorlaDex.Interfaces
{
    public interface INativeNavigationService
    {
        void PushPage(ContentPage page, string title, string subtitle = null, bool removeBackButtonText = true, bool animated = true);
        void SetNavigationBarTitle(string title, string subtitle = null);

        void PopPage(bool animated = true);
        void PopToPage(Type contentPageType, bool animated = true);
        void PopToRootPage (bool animated);

        void AddViewToBreadcrumbWithTag(string tag);
        void RemoveViewToBreadcrumbWitTag(string tag);

        bool IsCurrentView(string tag);

        Task PushPopup(PopupPage popupPage, Page page = null);

        /// <summary>
        /// By default this is the same as PushPage with the same arguments.
        /// </summary>
        void PushAMainPage(ContentPage page, string title, string subtitle = null, bool removeBackButtonText = true, bool animated = true)
        {
            PushPage(page, title, subtitle, removeBackButtonText, animated);
        }

        /// <summary>
        /// Runs on the main thread and falls back to Application.Current.MainPage. It pops the top
        /// modal without animation only when the modal stack isn't empty; otherwise it does
        /// nothing.
        /// </summary>
        Task ClosePopup(Page currentPage = null)
        {
            return Device.InvokeOnMainThreadAsync(async () =>
            {
                if(currentPage == null)
                    currentPage = Application.Current.MainPage;
                if (currentPage?.Navigation?.ModalStack?.Count > 0)
                    await currentPage.Navigation.PopModalAsync(false);
            });
        }

        Task ClosePopupAndPopPage(Page currentPage = null)
        {
            return Device.InvokeOnMainThreadAsync(async () =>
            {
                // The popup close is awaited first, so the page pop happens after the modal is
                // gone.
                await ClosePopup(currentPage);
                PopPage(true);
            });
        }

        void GoToHorseHealthSelfCertificationListPage(Horse horse)
        {
            // A null horse gives a null title, because of the null-conditional access.
            PushPage(new SelfCertificationListPage(horse), horse?.Name);
        }

        void GoToHorseProfileFormsPage(
            Horse horse, HorseDocumentsOrigin horseDocumentsOrigin, HorseSelectionMethod horseSelectionMethod,
            LocationMethodEnum locationMethodEnum, Action<bool> overrideQuitHorseDetailsAction = null,
            bool showHorseRecordsOnStart = false, bool showVaccinationsOnStart = false);
        void GoToDetailsScreenForConsultHorseRecords(Horse horse, HorseDocumentsOrigin horseDocumentsOrigin);
        void AreYouOnRendarioShow(Horse horse, HorseDocumentsOrigin horseDocumentsOrigin);
        void GoToCheckOutFromEventPage(Horse horse, HorseDocumentsOrigin horseDocumentsOrigin);
        void GoToDetailsScreenForVaccinations(Horse horse, HorseDocumentsOrigin origin, HorseSelectionMethod horseSelectionMethod);
        void ShowHorseDocumentParts(Horse horse, HorseDocumentsOrigin origin, HorseSelectionMethod horseSelectionMethod, HorseDocument horseDocument);
        void ShowPonyMeasurementPage(
            Horse horse, HorseSelectionMethod horseSelectionMethod, Action<bool> overrideQuitHorseDetailsAction);

        /// <summary>
        /// The defaults for these two indicator members do nothing.
        /// </summary>
        void ShowBluetoothIndicatorInTheNavBarIfNeeded(bool forceHideExternalReaderConnectionIcon = false) { }
        void RemoveBluetoothIndicatorEvents() { }

        void ShowMyHorseIndicatorInTheNavBar(bool show);
        bool NavBarMyHorseIndicatorIsVisible();

        void LogoutAndReturnToLogScreen();
    }
}
