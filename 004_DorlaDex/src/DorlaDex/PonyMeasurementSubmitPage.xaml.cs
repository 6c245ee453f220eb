/*
 * Shows the status of a horse measurement submission: the page opens in a blue "data being
 * submitted, please wait" state with a spinner, and DisplaySuccess switches it to a green success
 * state that shows the two bottom buttons. The constructor wires those buttons to the actions the
 * caller passes in and picks the right button's wording from how the horse was selected. While the
 * page is visible, it is registered in the native navigation breadcrumb under its class name.
 */
using System;
using System.Windows.Input;
using ObdeTix.Extensions;
using ObdeTix.Helpers;
using DorlaDex.Interfaces;
using DorlaDex.Pages.Base;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PonyMeasurementSubmitPage : BasePage
    {
        #region Members

        private ICommand _leftButtonCommand;

        private ICommand _rightButtonCommand;
        #endregion Members

        #region Properties

        /// <summary>
        /// Raising OnPropertyChanged lets a binding to this property see a command that is assigned
        /// after InitializeComponent has already run.
        /// </summary>
        public ICommand LeftButtonCommand
        {
            get => _leftButtonCommand;
            set
            {
                _leftButtonCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand RightButtonCommand
        {
            get => _rightButtonCommand;
            set
            {
                _rightButtonCommand = value;
                OnPropertyChanged();
            }
        }

        #endregion Properties

        #region Interface accesses

        /// <summary>
        /// Resolved from DependencyService on every access instead of being stored in a field.
        /// </summary>
        INativeNavigationService _nativeNavigationService => DependencyService.Get<INativeNavigationService>();

        #endregion Interface Accesses

        #region Constructor

        public PonyMeasurementSubmitPage(
            HorseSelectionMethod horseSelectionMethod,
            Action onBackToHorseProfileButtonClicked,
            Action onMeasureAnotherHorseButtonClicked)
        {
            InitializeComponent();

            // First button - Back to horse profile             
            LeftButton.Title = StringExtensions.t("back_to_horse_profile");
            LeftButton.TitleColor = Color.White;
            LeftButton.BackgroundColor = Color.Gray;
            // Xamarin.Forms Command throws ArgumentNullException if the action is null, so both
            // callbacks must be supplied.
            LeftButtonCommand = new Command(onBackToHorseProfileButtonClicked);

            // Second button - Search / Scan another horse based on the item (recent, chip scan, myhorses)                        
            RightButton.TitleColor = Color.White;
            RightButton.BackgroundColor = CustomColors.HorseAppSkyBlue;
            RightButtonCommand = new Command(onMeasureAnotherHorseButtonClicked);

            // Search, recent and my-horses selections offer "search another horse"; None, chip or
            // barcode scans and notification taps offer "scan another horse". An unlisted value
            // keeps whatever title the XAML set.
            switch (horseSelectionMethod)
            {
                case HorseSelectionMethod.BySearch:
                case HorseSelectionMethod.ByRecent:
                case HorseSelectionMethod.ByMyHorses:
                    RightButton.Title = StringExtensions.t("search_another_horse");
                    break;
                case HorseSelectionMethod.None:
                case HorseSelectionMethod.ByChipScan:
                case HorseSelectionMethod.ByBarcodeScan:
                case HorseSelectionMethod.ByClickOnNotification:
                    RightButton.Title = StringExtensions.t("scan_another_horse");
                    break;
            }

            // The page always starts in the in-progress state, with its buttons hidden.
            DisplayOngoingSubmission();
        }

        #endregion Constructor

        #region Lifecycle

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The tag is the class name, the same one OnDisappearing uses, so every add has a
            // matching remove.
            _nativeNavigationService.AddViewToBreadcrumbWithTag(nameof(PonyMeasurementSubmitPage));
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            _nativeNavigationService.RemoveViewToBreadcrumbWitTag(nameof(PonyMeasurementSubmitPage));
        }

        #endregion Lifecycle

        #region UI Management

        /// <summary>
        /// Hides the buttons and image and shows the spinner, so neither navigation action is
        /// offered while submitting.
        /// </summary>
        public void DisplayOngoingSubmission()
        {
            TopLabel.Text = StringExtensions.t("data_being_submitted").ToUpper();
            BottomLabel.Text = StringExtensions.t("please_wait").ToUpper();

            BackgroundLayout.BackgroundColor = Color.FromHex("#DD1E90FF"); // blue (opacity + dodgerblue)
            ActivityIndicator.IsVisible = true;
            CenterImage.IsVisible = false;
            BottomButtonsLayout.IsVisible = false;
        }

        /// <summary>
        /// Reverses each visibility flag set by DisplayOngoingSubmission and swaps in the success
        /// text and green background.
        /// </summary>
        public void DisplaySuccess()
        {
            TopLabel.Text = StringExtensions.t("success").ToUpper();
            BottomLabel.Text = StringExtensions.t("data_submitted").ToUpper();

            BackgroundLayout.BackgroundColor = Color.FromHex("#DD32CD32"); // green (opacity + limegreen)
            ActivityIndicator.IsVisible = false;
            CenterImage.IsVisible = true;
            BottomButtonsLayout.IsVisible = true;
        }

        #endregion UI Management
    }
}
