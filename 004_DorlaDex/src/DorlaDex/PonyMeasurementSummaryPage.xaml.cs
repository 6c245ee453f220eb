/*
 * Shows a read-only summary of a pony measurement held in a view holder and lets the user either
 * go back or confirm and send it. The constructor builds one summary row per field through
 * GetViewForItem and wires the Cancel and Yes commands to the navigation callbacks it receives.
 * Confirming runs OnYesButtonTapped, which shows the submit page, sends the measurement through
 * the helper, and then calls either the success callback or the quit callback followed by an
 * alert. While the page is visible, its name is kept in the native breadcrumb.
 */
using System;
using System.Threading.Tasks;
using ObdeTix.Extensions;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PonyMeasurementSummaryPage : Pages.Base.BasePage
    {
        public Command CancelButtonCommand
        {
            get => _cancelButtonCommand;
            set
            {
                _cancelButtonCommand = value;
                OnPropertyChanged(nameof(CancelButtonCommand));
            }
        }

        public AsyncCommand YesButtonCommand
        {
            get => _yesButtonCommand;
            set
            {
                _yesButtonCommand = value;
                OnPropertyChanged(nameof(YesButtonCommand));
            }
        }

        /// <summary>
        /// The setter raises CanExecuteChanged on YesButtonCommand only when the value actually
        /// changes, so a repeated assignment does not make bound buttons requery.
        /// </summary>
        public bool CanExecuteAsyncCommand
        {
            get => _canExecuteAsyncCommand;
            set
            {
                if (_canExecuteAsyncCommand != value)
                {
                    _canExecuteAsyncCommand = value;
                    YesButtonCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Resolved through DependencyService on every access instead of being stored, so each
        /// lifecycle call fetches the global instance again.
        /// </summary>
        private DorlaDex.Interfaces.INativeNavigationService _nativeNavigationService
            => DependencyService.Get<DorlaDex.Interfaces.INativeNavigationService>(Xamarin.Forms.DependencyFetchTarget.GlobalInstance);

        private readonly Action showPonyMeasurementSubmitPage;
        private readonly Action quitPonyMeasurementSubmitPage;
        private readonly Action displaySuccessOnPonyMeasurementSubmitPage;
        private readonly ObdeTix.Helpers.PonyMeasurementHelper ponyMeasurementHelper;
        private readonly PoneyMeasurementViewHolder viewHolder;

        private Command _cancelButtonCommand;
        private AsyncCommand _yesButtonCommand;
        /// <summary>
        /// Starts true so the Yes command can run as soon as the page is built.
        /// </summary>
        private bool _canExecuteAsyncCommand = true;

        public PonyMeasurementSummaryPage(Action goBack, Action showPonyMeasurementSubmitPage, Action quitPonyMeasurementSubmitPage, Action displaySuccessOnPonyMeasurementSubmitPage, ObdeTix.Helpers.PonyMeasurementHelper ponyMeasurementHelper, PoneyMeasurementViewHolder viewHolder)
        {
            InitializeComponent();

            this.showPonyMeasurementSubmitPage = showPonyMeasurementSubmitPage;
            this.quitPonyMeasurementSubmitPage = quitPonyMeasurementSubmitPage;
            this.displaySuccessOnPonyMeasurementSubmitPage = displaySuccessOnPonyMeasurementSubmitPage;
            this.ponyMeasurementHelper = ponyMeasurementHelper;
            this.viewHolder = viewHolder;

            TopMessageLabel.Text = "ponySummaryMessage".t();
            // Computed once at construction from shoeing and height, so later edits to the view
            // holder do not update this row or its colour.
            bool isMeasuredIn = ponyMeasurementHelper.IsMeasuredIn(viewHolder.IsShoed, viewHolder.Height);

            // Clears the layout first so the seven rows below are the only children, in this fixed
            // order.
            SummaryLayout.Children.Clear();
            SummaryLayout.Children.Add(GetViewForItem("horseName".t(), viewHolder.HorseName));
            SummaryLayout.Children.Add(GetViewForItem("shoed".t(), viewHolder.IsShoed.ToLocalizedString()));
            // The unit is appended as a literal and is not passed through the translation lookup,
            // unlike the titles.
            SummaryLayout.Children.Add(GetViewForItem("height".t(), $"{viewHolder.Height} {"cm"}"));
            // The only row with a coloured value: green when the pony is measured in, red
            // otherwise.
            SummaryLayout.Children.Add(GetViewForItem("measured_in".t(), isMeasuredIn.ToLocalizedString(), isMeasuredIn ? CustomColors.HorseAppGreen : CustomColors.HorseAppRed));
            SummaryLayout.Children.Add(GetViewForItem("dnaSampled".t(), viewHolder.DNASampled.ToLocalizedString()));
            SummaryLayout.Children.Add(GetViewForItem("eadcmpTesting".t(), viewHolder.EADCMPTesting.ToLocalizedString()));
            // The last row hides its separator so no divider line appears below the list.
            SummaryLayout.Children.Add(GetViewForItem("xray_requested".t(), viewHolder.XRayRequested.ToLocalizedString(), showSeparator: false));

            CancelButton.Title = "cancel".t().ToUpper();
            CancelButton.TitleColor = Color.White;
            CancelButton.BackgroundColor = CustomColors.HorseAppRed;
            CancelButtonCommand = new Command(goBack);

            YesButton.Title = "yes".t().ToUpper();
            YesButton.TitleColor = Color.White;
            YesButton.BackgroundColor = CustomColors.HorseAppGreen;
            // The can-execute predicate reads CanExecuteAsyncCommand each time it is checked, so
            // changing that property is what enables or disables Yes.
            YesButtonCommand = new AsyncCommand(OnYesButtonTapped, () => CanExecuteAsyncCommand);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Adds the page's own name as the breadcrumb tag; OnDisappearing removes the same tag,
            // so the two overrides must keep using the same string.
            _nativeNavigationService.AddViewToBreadcrumbWithTag(nameof(PonyMeasurementSummaryPage));
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _nativeNavigationService.RemoveViewToBreadcrumbWitTag(nameof(PonyMeasurementSummaryPage));
        }

        private async Task OnYesButtonTapped()
        {
            // The submit page is shown before the network call is awaited, so it stays visible
            // while the send is in progress.
            showPonyMeasurementSubmitPage();

            var result = await ponyMeasurementHelper.SendPonyMeasurementAsync(viewHolder);
            if (result.Success)
            {
                displaySuccessOnPonyMeasurementSubmitPage();
            }
            else
            {
                // On failure the submit page is dismissed first, so the alert appears on this
                // page.
                quitPonyMeasurementSubmitPage();

                // Falls back to a generic translated error when the helper returns a null, empty
                // or whitespace-only message.
                var message = string.IsNullOrWhiteSpace(result.Message) ? "error_occurred".t() : result.Message;
                await DisplayAlert(null, message, "ok".t());
            }
        }

        private View GetViewForItem(string title, string subtitle, Color? subtitleColor = null, bool showSeparator = true)
        {
            PonyMeasurementSummaryItem item = new PonyMeasurementSummaryItem()
            {
                TitleLabelText = title,
                SubtitleLabelText = subtitle,
                TitleLabelFontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                SubtitleLabelFontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                SeparatorIsVisible = showSeparator
            };

            // Text colour is set only when a colour is passed, otherwise the item keeps its
            // default colour.
            if (subtitleColor.HasValue)
            {
                item.SubtitleLabelTextColor = subtitleColor.Value;
            }

            return item;
        }
    }
}
