/*
 * Shows a horse's profile page. Construction records a consultation for the horse through a new
 * HorseService, then binds a view model built from all the navigation arguments. Two bindable
 * expander states scroll their section into view when it expands. While the page is visible it
 * reloads on appearing and whenever the RefreshTag message arrives, and it drops that subscription
 * on disappearing.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ObdeTix.Helpers;
using DalviZo;
using DalviZo.Enums;
using DorlaDex.Pages.Base;
using DorlaDex.ViewModels;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HorseProfilePage : BasePage 
	{
		/// <summary>
		/// Message name that reloads the page when any string sender publishes it while the page is
		/// shown.
		/// </summary>
		public static string RefreshTag = "RefreshHorseProfilePage";

		private ExpandState _horseMovementExpanderState;
		private ExpandState _horseHealthExpanderState;

		private readonly HorseProfilePageVM _viewModel;

		private readonly Horse _horse;

		private HorseService _horseService;

		#region Constructor

		public HorseProfilePage(Horse horse, HorseDocumentsOrigin horseDocumentsOrigin, HorseSelectionMethod horseSelectionMethod, LocationMethodEnum locationMethodEnum, Action<bool> overrideQuitHorseDetailsAction, bool showHorseRecordsOnStart, bool showVaccinationsOnStart)
		{
			_horseService = new HorseService(new HorseRepository());

			InitializeComponent();
			_horseService.HorseConsultation(horse);

			_horse = horse;
			// The view model becomes the binding context for the XAML, while _horse is kept for
			// the navigation bar title.
			BindingContext = _viewModel = new HorseProfilePageVM(horse, horseDocumentsOrigin, horseSelectionMethod, locationMethodEnum, overrideQuitHorseDetailsAction, showHorseRecordsOnStart, showVaccinationsOnStart);
		}

		#endregion

		#region Expander Properties

		public ExpandState HorseMovementExpanderState
		{
			get => _horseMovementExpanderState;
			set
			{
				_horseMovementExpanderState = value;

				OnPropertyChanged(nameof(HorseMovementExpanderState));
				// Scrolls only on expanding and only if the scroll view has content. The scroll
				// waits 100 ms on a pool thread and then runs on the main thread.
				if (value == ExpandState.Expanded && ScrollView.Children.Any())
				{
					Task.Run(async () =>
					{
						await Task.Delay(100);
						await Device.InvokeOnMainThreadAsync(() => ScrollView.ScrollToAsync(HorseMovementExpander, ScrollToPosition.MakeVisible, true));
					});
				}
			}
		}

		public ExpandState HorseHealthExpanderState
		{
			get => _horseHealthExpanderState;
			set
			{
				_horseHealthExpanderState = value;

				OnPropertyChanged(nameof(HorseHealthExpanderState));
				// Same delayed, main-thread scroll as the movement expander, targeting the health
				// section.
				if (value == ExpandState.Expanded && ScrollView.Children.Any())
				{
					Task.Run(async () =>
					{
						await Task.Delay(100);
						await Device.InvokeOnMainThreadAsync(() => ScrollView.ScrollToAsync(HorseHealthExpander, ScrollToPosition.MakeVisible, true));
					});
				}
			}
		}

		#endregion

		#region Binding Overriden Methods

		protected override void OnAppearing()
		{
			base.OnAppearing();

			// Not awaited, so OnAppearing goes on while the refresh runs.
			_viewModel.RefreshPageShowingLoaderAsync();

			NativeNavigationService.SetNavigationBarTitle(_horse.Name);

			// A new subscription is added on each appearing, so the matching unsubscribe in
			// OnDisappearing keeps it to one handler.
			MessagingCenter.Subscribe<string>("ObdeTix", RefreshTag, async (sender) => await _viewModel.RefreshPageShowingLoaderAsync());
		}

		/// <summary>
		/// Mandatory to unregister the messaging center events
		/// </summary>
		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			MessagingCenter.Unsubscribe<string>("ObdeTix", RefreshTag);
		}

		/// <summary>
		/// Updates the Horse Details in the ViewModel
		/// </summary>
		/// <param name="horse"></param>
		public void RefreshHorseDetails(Horse horse)
		{
			// Marks the details section as loading before the view model refreshes it with the new
			// horse.
			_viewModel.HorseDetailsVM.LoadingState = LayoutState.Loading;
			_viewModel.RefreshHorseDetails(horse);
		}

		#endregion
	}
}
