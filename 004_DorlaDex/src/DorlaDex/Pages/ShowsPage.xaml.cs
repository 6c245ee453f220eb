/*
 * Code-behind that binds the page to its view model, tags the page in a native breadcrumb while it
 * is visible, sets the native navigation bar title, forwards list taps and search text to the view
 * model, and reloads data in the background each time the page appears.
 */
using ObdeTix.Extensions;
using DorlaDex.Interfaces;
using DorlaDex.Pages.Base;
using DorlaDex.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ShowsPage : BasePage
	{
		private readonly ShowsPageVM _viewModel;

		/// <summary>
		/// Each access calls DependencyService.Get again, since no instance is stored.
		/// </summary>
		private INativeNavigationService _nativeNavigationService
		{
			get { return DependencyService.Get<INativeNavigationService>(); }
		}

		public ShowsPage(ShowsPageVM vm)
		{
			InitializeComponent();
			BindingContext = _viewModel = vm;
		}

		protected override async void OnAppearing()
		{
			//Navbar item control
			_viewModel.ShowMyHorseIndicatorInTheNavBar();

			//Breadrumb item control
			_nativeNavigationService.AddViewToBreadcrumbWithTag(nameof(ShowsPage));

			//Navigationbar control
			base.OnAppearing();

			// The title call is made only when at least one part has text, and only the title goes
			// through the t extension.
			if (!string.IsNullOrWhiteSpace(_viewModel.PageTitle) || !string.IsNullOrWhiteSpace(_viewModel.PageSubtitle))
			{
				_nativeNavigationService.SetNavigationBarTitle(_viewModel.PageTitle?.t(), _viewModel.PageSubtitle);
			}

			//Viewmodel control
			await Task.Run(_viewModel.RefreshPageShowingLoaderAsync);
		}

		private void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			// Tapped items that are not a ShowViewModel are ignored.
			if (e.Item is ShowViewModel show)
			{
				_viewModel.OnShowListItemTapped(show);
			}
		}

		private void SearchBarTextChanged(object sender, EventArgs e)
		{
			// The cast throws InvalidCastException if the sender is not a SearchBar.
			SearchBar s = (SearchBar)sender;
			_viewModel.SearchBarTextChanged(s.Text);
		}

		/// <summary>
		/// Removes the same nameof tag that OnAppearing added.
		/// </summary>
		protected override void OnDisappearing()
		{
			//Breadrumb item control
			_nativeNavigationService.RemoveViewToBreadcrumbWitTag(nameof(ShowsPage));

			base.OnDisappearing();
		}

	}
}
