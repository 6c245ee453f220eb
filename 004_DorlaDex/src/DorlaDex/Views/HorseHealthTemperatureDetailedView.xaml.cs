/*
 * Connects the view to its view model, which gets a command for scrolling the statements list to a
 * chosen date. Scrolling collapses every row's expander, then finds the row whose AutomationId
 * matches the date's abbreviated text, expands that row's first expander and scrolls it into view,
 * with UI changes queued on the main thread. The Celsius switch is passed on to the view model.
 */
using System;
using System.Linq;
using ObdeTix.Extensions;
using DorlaDex.Views.Base;
using DorlaDex.ViewModels;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HorseHealthTemperatureDetailedView : BaseContentView
    {
        HorseHealthTemperatureDetailedVM _viewModel;

        public HorseHealthTemperatureDetailedView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            _viewModel = BindingContext as HorseHealthTemperatureDetailedVM;

            // Only a HorseHealthTemperatureDetailedVM receives the command; any other context
            // leaves _viewModel null, so the switch handler does nothing.
            if (_viewModel is not null)
                _viewModel.ScrollToDate = new Command<DateTime?>(chosenDate => ScrollToDate(chosenDate));
        }

        void ScrollToDate(DateTime? chosenDate)
        {
            if (chosenDate is null)
            {
                return;
            }

            CloseAllOpenExpanders();

            // Today's date also scrolls to the top, but the row lookup below still runs.
            if (chosenDate.Value.Date == DateTime.Now.Date)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await scrollView.ScrollToAsync(scrollView, ScrollToPosition.Start, true);
                });
            }

            // A row is found only if its AutomationId equals ToAbreviatedDate of the chosen date;
            // with no match the method stops after collapsing the rows.
            var container = StatementsStackLayout.Children.Where(x => x.AutomationId == chosenDate.Value.ToAbreviatedDate()).FirstOrDefault() as StackLayout;

            if (container is null)
            {
                return;
            }

            var expander = container.Children.FirstOrDefault() as Expander;

            // The expander is opened before the scroll starts, within the same main-thread call.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    if (expander is not null)
                    {
                        expander.IsExpanded = true;
                    }

                    await scrollView.ScrollToAsync(container, ScrollToPosition.MakeVisible, true);
                }
                catch (Exception)
                {

                }
            });
        }

        void CloseAllOpenExpanders()
        {
            var stackLayouts = StatementsStackLayout.Children.Select(x => x as StackLayout).ToList();
            // Each collapse is queued separately on the main thread.
            foreach (var view in stackLayouts)
            {
                var expander = view.Children.FirstOrDefault() as Expander;
                Device.BeginInvokeOnMainThread(() =>
                {
                    expander.IsExpanded = false;
                });
            }
        }

        void ShowTempInCelsiusSwitchToggled(object sender, ToggledEventArgs e)
        {
            _viewModel?.OnShowTempInCelsiusSwitchToggled();
        }
    }
}
