/*
 * Binds the page to a ShowActionsVM and, on iOS only, listens for Bluetooth microchip IDs while
 * the page is visible. Each ID found starts a horse scan, but only while native navigation reports
 * this page as the current view.
 */
using DorlaDex.Interfaces;
using DorlaDex.Pages.Base;
using DorlaDex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ShowActionsPage : BasePage
	{
		/// <summary>
		/// Resolved through DependencyService on every access rather than cached.
		/// </summary>
		private INativeNavigationService _nativeNavigationService =>
			DependencyService.Get<INativeNavigationService>();
		
		private IScanHorseService _scanHorseService =>
			DependencyService.Get<IScanHorseService>();
		
		public ShowActionsPage (ShowActionsVM showActionsVM)
		{
			InitializeComponent ();
			BindingContext = showActionsVM;
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			if (Device.RuntimePlatform == "iOS")
			{
				// Pairs with the unsubscribe in OnDisappearing, so the static event stops holding
				// this page once it leaves and the handler never runs twice.
				ObdeTix.Helpers.BluetoothHelper.MicrochipIDFoundEvent += OnMicrochipIDFound;
			}
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			if (Device.RuntimePlatform == "iOS")
			{
				ObdeTix.Helpers.BluetoothHelper.MicrochipIDFoundEvent -= OnMicrochipIDFound;
			}
		}

		private void OnMicrochipIDFound(object sender, string chipId)
		{
			if (_nativeNavigationService.IsCurrentView(nameof(ShowActionsPage)))
			{
				// The lambda returns true for any argument.
				_scanHorseService.ScanHorse((_) => true, chipId, null, null, null);
			}
		}
	}
}
