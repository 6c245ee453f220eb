/*
 * Shows one horse's details through a bound view model and reloads them each time the page
 * appears, or whenever a refresh message arrives while it is visible.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DorlaDex.ViewModels;
using DalviZo;

namespace DorlaDex.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutoPCRTestHorseDetailsPage : DorlaDex.Pages.Base.BasePage
    {

			/// <summary>
			/// Message name that other code sends to request a reload.
			/// </summary>
			public static string RefreshTag = "RefreshAutoPCRTestHorseDetailsPage";


			private readonly DorlaDex.ViewModels.AutoPCRTestHorseDetailsVM _viewModel;

			public AutoPCRTestHorseDetailsPage(Horse horse)
			{
				InitializeComponent ();
				this.BindingContext = _viewModel = new ViewModels.AutoPCRTestHorseDetailsVM (horse);
			}

			protected override void OnAppearing()
			{
				base.OnAppearing();
				_viewModel.RefreshPageShowingLoaderAsync();
				MessagingCenter.Subscribe<string>("ObdeTix", RefreshTag, async (sender) => {
					await _viewModel.RefreshPageShowingLoaderAsync();
				});
			}

			protected override void OnDisappearing()
			{
				base.OnDisappearing();
				// Must pass the same subscriber literal and tag as the Subscribe call, or the
				// handler stays registered.
				MessagingCenter.Unsubscribe<string>("ObdeTix", RefreshTag);
			}
    }
}
