/*
 * Shows a list of temperature check entries bound to the view model. The page gives the view model
 * a command that scrolls to today's entry and scrolls there once when the binding context is set.
 * Tapped items are passed on to the view model.
 */
using System;
using System.Linq;
using DorlaDex.Pages.Base;
using DorlaDex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TemperatureCheckOverviewPage : BasePage
	{
		private readonly TemperatureCheckOverviewVM _viewModel;

		public TemperatureCheckOverviewPage(TemperatureCheckOverviewVM temperatureCheckOverviewVM)
		{
			InitializeComponent();
			// The field is assigned before BindingContext, so the change handler it triggers
			// already sees a non-null view model.
			BindingContext = _viewModel = temperatureCheckOverviewVM;
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			if (_viewModel != null)
			{
				FillViewModelWithPopupFunctions(_viewModel.ShowWithDetailsViewVM);
				_viewModel.ScrollToToday = new Command(ScrollToToday);
				ScrollToToday();
			}
		}

		private void ScrollToToday()
		{
			// Only the calendar date is compared, so the time of day is ignored. If there is no
			// entry for today, the page does not scroll.
			TemperatureCheckOverviewViewVM today = _viewModel.TemperatureCheckOverviewList
				.Where(x => x.Date == DateTime.Now.Date)
				.FirstOrDefault();
			if (today != null)
			{
				scrollView.ScrollTo(today, ScrollToPosition.Start, true);
			}
		}

		private void OnListViewItemTapped(object sender, ItemTappedEventArgs e)
		{
			_viewModel.OnListViewItemTapped(e.Item);
		}
	}
}
