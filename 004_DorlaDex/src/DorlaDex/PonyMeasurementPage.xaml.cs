/*
 * Collects one pony's measurement: shoeing state, a height entered on four digit pickers, a
 * sticker serial number, three test flags and a passport sticker photo. Every edit is written into
 * a shared view holder. The constructor builds the bound commands, starts a local measurement
 * session on the helper and paints every view from the holder. OnAppearing starts a 100 ms timer
 * for the elapsed-time label, subscribes to the digit pickers and checks the session is still
 * ongoing; OnDisappearing undoes each of these. Shoeing and height changes pass through helper
 * hooks that may adjust the height, then recompute the measured-in state, which controls the
 * sticker fields and the checks in Confirm.
 */
using System;
using System.Timers;
using System.Threading.Tasks;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.ObjectModel;
using Plugin.Media;
using Plugin.Media.Abstractions;
using ObdeTix.Extensions;
using ObdeTix.Helpers;
using DorlaDex.Pages.Base;
using DorlaDex.Interfaces;

namespace DorlaDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PonyMeasurementPage : BasePage
    {
        #region Commands

        /// <summary>
        /// Like each command property below, the setter raises OnPropertyChanged so a XAML binding
        /// sees the command assigned later in the constructor.
        /// </summary>
        Command _shoedButtonCommand;
        public Command ShoedButtonCommand
        {
            get
            {
                return _shoedButtonCommand;
            }
            set
            {
                _shoedButtonCommand = value;
                OnPropertyChanged(nameof(ShoedButtonCommand));
            }
        }

        Command _NotShoedButtonCommand;
        public Command NotShoedButtonCommand
        {
            get
            {
                return _NotShoedButtonCommand;
            }
            set
            {
                _NotShoedButtonCommand = value;
                OnPropertyChanged(nameof(NotShoedButtonCommand));
            }
        }

        /// <summary>
        /// Despite its name, this field backs PasseportTakePictureButtonCommand.
        /// </summary>
        AsyncCommand _takeASelfieButtonCommand;
        public AsyncCommand PasseportTakePictureButtonCommand
        {
            get
            {
                return _takeASelfieButtonCommand;
            }
            set
            {
                _takeASelfieButtonCommand = value;
                OnPropertyChanged(nameof(PasseportTakePictureButtonCommand));
            }
        }

        AsyncCommand _photoFromAlbumButtonCommand;
        public AsyncCommand PasseportFromAlbumButtonCommand
        {
            get
            {
                return _photoFromAlbumButtonCommand;
            }
            set
            {
                _photoFromAlbumButtonCommand = value;
                OnPropertyChanged(nameof(PasseportFromAlbumButtonCommand));
            }
        }

        Command _cancelButtonCommand;
        public Command CancelButtonCommand
        {
            get
            {
                return _cancelButtonCommand;
            }
            set
            {
                _cancelButtonCommand = value;
                OnPropertyChanged(nameof(CancelButtonCommand));
            }
        }

        AsyncCommand _confirmButtonCommand;
        public AsyncCommand ConfirmButtonCommand
        {
            get
            {
                return _confirmButtonCommand;
            }
            set
            {
                _confirmButtonCommand = value;
                OnPropertyChanged(nameof(ConfirmButtonCommand));
            }
        }

        /// <summary>
        /// Shared can-execute gate for the three AsyncCommands; the setter raises CanExecuteChanged
        /// only on a real change, so bound buttons re-query just when needed.
        /// </summary>
        bool _canExecuteAsyncCommand = true;
        public bool CanExecuteAsyncCommand
        {
            get
            {
                return _canExecuteAsyncCommand;
            }
            set
            {
                if (_canExecuteAsyncCommand != value)
                {
                    _canExecuteAsyncCommand = value;
                    // All three commands are dereferenced here, so a changed value must not be set
                    // before the constructor has created them.
                    PasseportTakePictureButtonCommand.RaiseCanExecuteChanged();
                    PasseportFromAlbumButtonCommand.RaiseCanExecuteChanged();
                    ConfirmButtonCommand.RaiseCanExecuteChanged();
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Expression-bodied, so each access resolves the service again through DependencyService
        /// rather than caching it.
        /// </summary>
        INativeNavigationService _nativeNavigationService => DependencyService.Get<INativeNavigationService>();
        INativeFeaturesService _nativeFeaturesService => DependencyService.Get<INativeFeaturesService>();

        /// <summary>
        /// Navigation is left to these caller-supplied callbacks; the page itself never pushes or
        /// pops pages.
        /// </summary>
        readonly Action goBack;
        readonly Action<PoneyMeasurementViewHolder> goToPonyMeasurementSummaryPage;

        /// <summary>
        /// Mutable record shared with the caller; the page writes every edit into it and hands the
        /// same instance to the summary callback.
        /// </summary>
        readonly PoneyMeasurementViewHolder viewHolder;
        readonly PonyMeasurementHelper ponyMeasurementHelper;
        /// <summary>
        /// Non-null only between StartTimer and StopTimer, that is, while the page is shown.
        /// </summary>
        System.Timers.Timer localMeasurementSessionTimer;

        /// <summary>
        /// Last height accepted by the height hook, seeded from the holder; HookOnHeightChanged
        /// receives it alongside the new height.
        /// </summary>
        double previousPonyHeight;

        #endregion

        #region Lifecycle

        public PonyMeasurementPage(Action goBack, Action<PoneyMeasurementViewHolder> goToPonyMeasurementSummaryPage,
                                   PoneyMeasurementViewHolder viewHolder, PonyMeasurementHelper ponyMeasurementHelper)
        {
            // Must run first, because every following line sets properties on controls declared in
            // XAML.
            InitializeComponent();

            this.goBack = goBack;
            this.goToPonyMeasurementSummaryPage = goToPonyMeasurementSummaryPage;
            this.viewHolder = viewHolder;
            this.ponyMeasurementHelper = ponyMeasurementHelper;

            previousPonyHeight = viewHolder.Height;

            ShoedButton.Title = "shoed".t().ToUpperInvariant();
            ShoedButton.TitleFontAttributes = FontAttributes.Bold;
            ShoedButton.TitleColor = Color.White;
            ShoedButton.RightImageResource = "horseshoe";
            // Both buttons route to OnIsShoedChanged with a fixed value; tapping the
            // already-selected one does nothing there.
            ShoedButtonCommand = new Command(() => OnIsShoedChanged(true));
            
            NotShoedButton.Title = "not_shoed".t().ToUpperInvariant();
            NotShoedButton.TitleFontAttributes = FontAttributes.Bold;
            NotShoedButton.TitleColor = Color.White;
            NotShoedButtonCommand = new Command(() => OnIsShoedChanged(false));

            HeightLabel.Text = "height".t();

            HeightDecimalSeparatorLabel.Text = PonyMeasurementHelper.GetDecimalSeparator();
            HeightUnitLabel.Text = "cm";

            StickerSerialNumberQRButton.IsVisible = true;
            StickerSerialNumberEntry.Placeholder = PonyMeasurementHelper.StickerSerialNumberPlaceholder;

            DNASampledLabel.Text = "dnaSampled".t();
            EADCMPTestingLabel.Text = "eadcmpTesting".t();
            XRayRequestedLabel.Text = "xray_requested".t();

            PasseportStickerPageLabel.Text = "passeportStickerPage".t();

            PasseportStickerPageTakePictureButton.Title = "takeAPhoto".t().ToUpper();
            PasseportStickerPageTakePictureButton.TitleColor = Color.White;
            PasseportStickerPageTakePictureButton.RightImageResource = "camera";
            // The can-execute lambda reads CanExecuteAsyncCommand each time the command is
            // queried, not once here.
            PasseportTakePictureButtonCommand = new AsyncCommand(OnPasseportStickerPageTakePictureTapped, _ => CanExecuteAsyncCommand);

            PasseportStickerPageFromAlbumButton.Title = "searchFromAlbum".t().ToUpper();
            PasseportStickerPageFromAlbumButton.TitleColor = Color.White;
            PasseportStickerPageFromAlbumButton.RightImageResource = "photo_library";
            PasseportFromAlbumButtonCommand = new AsyncCommand(OnPasseportStickerPageFromAlbumTapped, _ => CanExecuteAsyncCommand);

            CancelButton.Title = "cancel".t().ToUpper();
            CancelButton.TitleColor = Color.White;
            CancelButton.BackgroundColor = CustomColors.HorseAppRed;
            // Cancel invokes goBack directly; edits already written into the holder stay there.
            CancelButtonCommand = new Command(goBack);

            ConfirmButton.Title = "confirm".t().ToUpper();
            ConfirmButton.TitleColor = Color.White;
            ConfirmButton.BackgroundColor = CustomColors.HorseAppGreen;
            ConfirmButtonCommand = new AsyncCommand(Confirm, _ => CanExecuteAsyncCommand);

            // The session is started before UpdateAllViews, whose timer label reads the session's
            // elapsed time.
            ponyMeasurementHelper.StartLocalMeasurementSession();

            UpdateAllViews();
        }

        /// <summary>
        /// Declared async void, as a lifecycle override must return void, so exceptions after an
        /// await cannot reach the caller.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // A new timer is created on each appearance and disposed in OnDisappearing.
            StartTimer();
            _nativeNavigationService.AddViewToBreadcrumbWithTag(nameof(PonyMeasurementPage));
            // Each handler is removed with the same method group in OnDisappearing, so repeated
            // appearances do not stack subscriptions.
            HeightHundredsView.OnValueChanged += UpdateHeight;
            HeightTensView.OnValueChanged += UpdateHeight;
            HeightUnitsView.OnValueChanged += UpdateHeight;
            HeightTenthsView.OnValueChanged += UpdateHeight;
            // The loader is shown only around the asynchronous session check and hidden before any
            // alert.
            _nativeFeaturesService.ShowLoaderOnMainThread(null);

            bool ponyMeasurementSessionOngoing = await ponyMeasurementHelper.PonyMeasurementSessionOngoing();

            _nativeFeaturesService.HideLoaderOnMainThread();

            // If by any chance, the session ended while we entered here, return to the list and display a message
            if (!ponyMeasurementSessionOngoing)
            {
                await DisplayAlert(null, "no_ongoing_measurement_session".t(), "ok".t());
                goBack?.Invoke();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            HeightHundredsView.OnValueChanged -= UpdateHeight;
            HeightTensView.OnValueChanged -= UpdateHeight;
            HeightUnitsView.OnValueChanged -= UpdateHeight;
            HeightTenthsView.OnValueChanged -= UpdateHeight;
            // Removes the breadcrumb added in OnAppearing under the same tag.
            _nativeNavigationService.RemoveViewToBreadcrumbWitTag(nameof(PonyMeasurementPage));
            StopTimer();
        }

        void StartTimer()
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread, which is why
            // UpdateMeasurementTimerLabel marshals its work to the main thread.
            localMeasurementSessionTimer = new System.Timers.Timer(100);
            localMeasurementSessionTimer.Elapsed += OnCounterTimerInterval;
            localMeasurementSessionTimer.Start();
        }

        void StopTimer()
        {
            // Assumes StartTimer ran first; with a null timer this line would throw.
            localMeasurementSessionTimer.Elapsed -= OnCounterTimerInterval;
            localMeasurementSessionTimer.Stop();
            localMeasurementSessionTimer.Dispose();
            localMeasurementSessionTimer = null;
        }

        void OnCounterTimerInterval(Object source, ElapsedEventArgs e)
        {
            // The helper is notified before the label refresh reads its elapsed time and
            // max-reached flag.
            ponyMeasurementHelper.OnLocalMeasurementTimerInterval();
            UpdateMeasurementTimerLabel();
        }

        void OnIsShoedChanged(bool newIsShoedValue)
        {
            // Returning early avoids running the shoeing hook and refreshing views when the
            // selected button is tapped again.
            if (newIsShoedValue == viewHolder.IsShoed)
            {
                return;
            }

            viewHolder.IsShoed = newIsShoedValue;

            // The helper may return a different height for the new shoeing state; only a differing
            // value runs OnHeightChanged, which also passes it through the height hook and
            // rewrites the digit pickers.
            double newHeight = ponyMeasurementHelper.HookOnIsShoedChanged(viewHolder.IsShoed, viewHolder.Height);

            if (newHeight != viewHolder.Height)
            {
                viewHolder.Height = newHeight;
                OnHeightChanged();
            }

            // Measured-in depends on both IsShoed and Height, so these views refresh even when the
            // height did not change.
            UpdateShoedViews();
            UpdateMeasuredInView();
            UpdateStickerSerialNumberView();
            UpdatePasseportStickerVisibility();
        }

        void UpdateHeight()
        {
            // Any single digit change recomputes the height from all four pickers' current values.
            viewHolder.Height = PonyMeasurementHelper.GetHeightFromUnits(HeightHundredsView.CurrentValue, HeightTensView.CurrentValue,
                                                                          HeightUnitsView.CurrentValue, HeightTenthsView.CurrentValue);
            OnHeightChanged();
        }

        void OnHeightChanged()
        {
            // The hook receives the shoeing state, the previously accepted height and the new one;
            // its result becomes both the holder's height and the new previous height, then
            // UpdateHeightView writes it back to the pickers.
            double ponyHeight = ponyMeasurementHelper.HookOnHeightChanged(viewHolder.IsShoed, previousPonyHeight, viewHolder.Height);
            viewHolder.Height = ponyHeight;
            previousPonyHeight = ponyHeight;
            UpdateHeightView();
            UpdateMeasuredInView();
            UpdateStickerSerialNumberView();
            UpdatePasseportStickerVisibility();
        }

        void StickerSerialNumberTextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            // Raw text is stored, empty included; Confirm checks for blank text only when the pony
            // is measured in.
            viewHolder.StickerSerialNumber = e.NewTextValue;
        }

        void DNASampledSwitchToggled(System.Object sender, Xamarin.Forms.ToggledEventArgs e)
        {
            viewHolder.DNASampled = e.Value;
            // Refreshing re-applies all three switch states together with the Android thumb
            // colors.
            UpdateDNA_EADCMP_XRayViews();
        }

        void EADCMPTestingSwitchToggled(System.Object sender, Xamarin.Forms.ToggledEventArgs e)
        {
            viewHolder.EADCMPTesting = e.Value;
            UpdateDNA_EADCMP_XRayViews();
        }

        void XRayRequestedSwitchToggled(System.Object sender, Xamarin.Forms.ToggledEventArgs e)
        {
            viewHolder.XRayRequested = e.Value;
            UpdateDNA_EADCMP_XRayViews();
        }

        async Task OnPasseportStickerPageTakePictureTapped()
        {
            // A null result leaves the holder and the displayed image unchanged.
            var imageFromNative = await ponyMeasurementHelper.TakePhotoAsync();

            if (imageFromNative == null)
            {
                return;
            }

            // Only the raw bytes are kept; UpdatePasseportStickerImage builds the image source
            // from them.
            viewHolder.PasseportSticker = imageFromNative.Data;
            UpdatePasseportStickerImage();
        }

        async Task OnPasseportStickerPageFromAlbumTapped()
        {
            var imageFromNative = await ponyMeasurementHelper.PickPhotoAsync();

            if (imageFromNative == null)
            {
                return;
            }

            // Same path as the camera handler, with the picture chosen from the album instead.
            viewHolder.PasseportSticker = imageFromNative.Data;
            UpdatePasseportStickerImage();
        }

        async Task Confirm()
        {
            // Starts true and is ANDed with each check, so any failing check blocks navigation.
            bool mandatoryFieldAreFilled = true;

            // Serial number and passport sticker are mandatory only when measured in; for example,
            // a measured-out pony with an empty serial number and no photo still passes.
            if (ponyMeasurementHelper.IsMeasuredIn(viewHolder.IsShoed, viewHolder.Height))
            {
                mandatoryFieldAreFilled &= !string.IsNullOrWhiteSpace(viewHolder.StickerSerialNumber);
                mandatoryFieldAreFilled &= viewHolder.PasseportSticker != null;
            }

            if (!mandatoryFieldAreFilled)
            {
                await DisplayAlert(null, "vet_account_mandatory_fields".t(), "ok".t());
                return;
            }

            // The same holder instance, with every edit made on this page, goes to the summary
            // callback.
            goToPonyMeasurementSummaryPage?.Invoke(viewHolder);
        }

        private void StickerSerialNumberQRButtonTapped(object sender, EventArgs e)
        {
            // The scanned code goes into the Entry, then the serial-number section's visibility is
            // recomputed; null is passed as the second argument.
            ponyMeasurementHelper.ReadQRCode((qrCode) => {
                StickerSerialNumberEntry.Text = qrCode;
                UpdateStickerSerialNumberView();
            }, null);
        }

        private void PasseportStickerPageRemoveImageTapped(object sender, System.EventArgs e)
        {
            // Clearing the bytes makes UpdatePasseportStickerImage show the capture buttons again,
            // unless the pony is measured out.
            viewHolder.PasseportSticker = null;
            UpdatePasseportStickerImage();
        }

        #endregion

        #region Views

        /// <summary>
        /// Called from the constructor to paint every view from the holder's initial values; the
        /// timer label is drawn once before the timer starts.
        /// </summary>
        void UpdateAllViews()
        {
            UpdateMeasurementTimerLabel();
            UpdateHorseAgeLabel();
            UpdateShoedViews();
            UpdateHeightView();
            UpdateMeasuredInView();
            UpdateStickerSerialNumberView();
            UpdateDNA_EADCMP_XRayViews();
            UpdatePasseportStickerVisibility();
            UpdatePasseportStickerImage();
        }

        void UpdateMeasurementTimerLabel()
        {
            // Runs on the main thread, because the timer calls this from a background thread.
            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
            {
                TimeSpan ts = ponyMeasurementHelper.GetLocalMeasurementSessionElapsedTime();
                string result;

                // Hours are shown only when present; for example, 1 h 2 min 3 s gives "01:02:03",
                // while 2 min 3 s gives "02:03".
                if (ts.Hours > 0)
                {
                    result = ts.ToString(@"hh\:mm\:ss");
                }
                else
                {
                    result = ts.ToString(@"mm\:ss");
                }

                MeasurementAgeLabel.Text = string.Format("measurement_started".t(), result);
                // A fresh Label supplies the default text color, so the label reverts to it
                // whenever the maximum has not been reached.
                Color originalColor = new Label().TextColor;
                MeasurementAgeLabel.TextColor = ponyMeasurementHelper.LocalMeasurementSessionReachedMax ? Color.Red : originalColor;
            });
        }

        void UpdateHorseAgeLabel()
        {
            // The translated format string receives the age as argument 0 and the formatted date
            // of birth as argument 1.
            HorseAgeLabel.Text = string.Format("horse_age".t(), viewHolder.HorseAge, viewHolder.HorseDateOfBirth.ToFormattedDate());
        }

        void UpdateShoedViews()
        {
            // The two buttons use opposite colors, so exactly one of them is highlighted.
            ShoedButton.BackgroundColor = viewHolder.IsShoed ? CustomColors.HorseAppSkyBlue : Color.LightGray;
            NotShoedButton.BackgroundColor = viewHolder.IsShoed ? Color.LightGray : CustomColors.HorseAppSkyBlue;
        }

        void UpdateHeightView()
        {
            (int hundreds, int tens, int units, int tenths) = PonyMeasurementHelper.GetUnitsFromHeight(viewHolder.Height);
               
            // Assigning the pickers' values here keeps them in line with any height adjusted by
            // the helper hooks.
            HeightHundredsView.CurrentValue = hundreds;
            HeightTensView.CurrentValue = tens;
            HeightUnitsView.CurrentValue = units;
            HeightTenthsView.CurrentValue = tenths;
        }

        void UpdateMeasuredInView()
        {
            // The helper decides measured in or out from shoeing state and height; green means
            // measured in and red means measured out.
            bool measureIn = ponyMeasurementHelper.IsMeasuredIn(viewHolder.IsShoed, viewHolder.Height);

            MeasuredInFrame.BackgroundColor = measureIn ? CustomColors.HorseAppGreen : CustomColors.HorseAppRed;
            MeasuredInLabel.Text = (measureIn ? "measured_in" : "measured_out").t().ToUpper();
        }

        void UpdateDNA_EADCMP_XRayViews()
        {
            DNASampledSwitch.IsToggled = viewHolder.DNASampled;
            EADCMPTestingSwitch.IsToggled = viewHolder.EADCMPTesting;
            XRayRequestedSwitch.IsToggled = viewHolder.XRayRequested;

            // It seems that on Android the color applying is done by accessing the "thumbs color", as else the button keep
            // the app default color (SkyBlue).
            if (Device.RuntimePlatform == Device.Android)
            {
                // Off switches get a fixed light thumb color, while on switches use the accent
                // color.
                DNASampledSwitch.OnColor = Color.Accent;
                EADCMPTestingSwitch.OnColor = Color.Accent;
                XRayRequestedSwitch.OnColor = Color.Accent;

                DNASampledSwitch.ThumbColor = viewHolder.DNASampled ? Color.Accent : Color.FromHex("#ececec");
                EADCMPTestingSwitch.ThumbColor = viewHolder.EADCMPTesting ? Color.Accent : Color.FromHex("#ececec");
                XRayRequestedSwitch.ThumbColor= viewHolder.XRayRequested ? Color.Accent : Color.FromHex("#ececec");
            }
        }

        void UpdateStickerSerialNumberView()
        {
            bool measureIn = ponyMeasurementHelper.IsMeasuredIn(viewHolder.IsShoed, viewHolder.Height);
            // The serial-number section is visible only when measured in, matching the condition
            // Confirm uses.
            StickerSerialNumberLayout.IsVisible = measureIn;
        }

        void UpdatePasseportStickerVisibility()
        {
            bool measureIn = ponyMeasurementHelper.IsMeasuredIn(viewHolder.IsShoed, viewHolder.Height);
            // The passport sticker section uses the same measured-in condition as the serial
            // number.
            PasseportStickerPageLayout.IsVisible = measureIn;
        }

        void UpdatePasseportStickerImage()
        {
            // If the pony is measured out, no need to take care of code below
            if (!ponyMeasurementHelper.IsMeasuredIn(viewHolder.IsShoed, viewHolder.Height)) {
                // Returns before touching the inner layouts, so while measured out they keep
                // whatever state they had last.
                return;
            }

            // Passeport is set : we show photo and hide buttons to take one
            if (viewHolder.PasseportSticker != null)
            {
                PasseportStickerPageButtonsLayout.IsVisible = false;
                PasseportStickerPageImageLayout.IsVisible = true;
                // The factory lambda reads viewHolder.PasseportSticker each time the stream is
                // requested and wraps it in a new MemoryStream.
                PasseportStickerPageImage.Source = ImageSource.FromStream(() => new MemoryStream(viewHolder.PasseportSticker));
            }
            // Picture is not set : we show buttons to set one
            else
            {
                PasseportStickerPageButtonsLayout.IsVisible = true;
                PasseportStickerPageImageLayout.IsVisible = false;
                // Clearing the source releases the previous image once the sticker bytes have been
                // removed.
                PasseportStickerPageImage.Source = null;
            }
        }

        #endregion
    }
}
