/*
 * Android implementation of the shared navigation service: it turns Xamarin.Forms pages into
 * support fragments and hands them to the current BaseActivity, which runs the fragment
 * transactions. A static breadcrumb list of page tags sits beside that back stack; PopPage removes
 * one back-stack entry and one breadcrumb together, so the pop-to methods loop on the breadcrumb
 * count. CurrentActivity has to be set by the host before pushes, pops and alerts, since fragment
 * creation, dialogs and toolbar changes go through it. Horse flows such as check-in, check-out,
 * vaccinations and pony measurement first check location access or build helpers, then push their
 * pages through PushPage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using AndroidX.Fragment.App;
using Android.Views;
using Android.Widget;
using ObdeTix;
using ObdeTix.Enums;
using ObdeTix.Extensions;
using ObdeTix.Helpers;
using VallaVel;
using VallaVel.DependencyServices;
using VallaVel.Helpers;
using DalviZo;
using static DalviZo.API;
using DalviZo.Enums;
using DalviZo.Services;
using DorlaDex;
using DorlaDex.Interfaces;
using DorlaDex.Pages;
using DorlaDex.Pages.HorseMovements;
using DorlaDex.Pages.Vaccinations;
using Rg.Plugins.Popup.Pages;
using PageExtensions = Xamarin.Forms.Platform.Android.PageExtensions;

[assembly: Xamarin.Forms.Dependency(typeof(VallaVel.DependencyServices.NativeNavigationService))]
namespace VallaVel.DependencyServices
{
    public partial class NativeNavigationService : INativeNavigationService
    {
        /// <summary>
        /// Set from outside, as ScanHorseService does; fragment, dialog and toolbar calls in this
        /// class go through it.
        /// </summary>
        public FragmentActivity CurrentActivity;
        /// <summary>
        /// Passed to PonyMeasurementHelper when a measurement page is opened.
        /// </summary>
        public Android.Views.View CurrentView;
        public int CurrentContainerViewId;


        /// <summary>
        /// Static, so the tag history is shared by every instance of the service; it never holds
        /// duplicates because a re-added tag is moved to the end.
        /// </summary>
        static List<String> _breadcrumbs = new List<String>();

		PonyMeasurementSubmitPage _ponyMeasurementSubmitPage;
		Fragment _ponyMeasurementSubmitPageFragment;

		PonyMeasurementHelper _ponyMeasurementHelper;

		protected INativeFeaturesService _nativeFeaturesService => Xamarin.Forms.DependencyService.Get<INativeFeaturesService>();
		protected IHorseDocumentViewerService _horseDocumentViewerService => Xamarin.Forms.DependencyService.Get<IHorseDocumentViewerService>();

		/// <summary>
		/// Moves a tag to the end instead of adding a second copy: with [A, B], adding A gives [B,
		/// A]. Blank tags are ignored.
		/// </summary>
		public void AddViewToBreadcrumbWithTag(string tag)
		{
			if (!String.IsNullOrWhiteSpace(tag))
			{
				if (_breadcrumbs.Contains(tag))
				{
					_breadcrumbs.Remove(tag);
				}
				_breadcrumbs.Add(tag);
			}
		}

		/// <summary>
		/// Removes the tag only when it is the newest entry, so a call for a page deeper in the
		/// history leaves the list unchanged; Remove finds that last entry because tags are unique.
		/// </summary>
		public void RemoveViewToBreadcrumbWitTag(string tag)
		{
			if (!String.IsNullOrWhiteSpace(tag) &&
				_breadcrumbs.Any() && _breadcrumbs.LastOrDefault().Equals(tag))
			{
				_breadcrumbs.Remove(tag);
			}
		}

		/// <summary>
		/// True only when the newest breadcrumb equals the tag; a blank tag or an empty list gives
		/// false.
		/// </summary>
		public bool IsCurrentView(string tag)
		{
			return !String.IsNullOrWhiteSpace(tag) ? _breadcrumbs.LastOrDefault()?.Equals(tag) ?? false : false;
		}

		public void PushPage(Xamarin.Forms.ContentPage page, string title, string subtitle = null,
			bool removeBackButtonText = true, bool animated = true)
		{
			// Title and subtitle travel as fragment arguments under PageTitle and PageSubtitle;
			// the page's type name becomes the fragment tag, the same form of name PopToPage looks
			// for in the breadcrumbs.
			var _fragment = PageExtensions.CreateSupportFragment(page, CurrentActivity);
			_fragment.Arguments ??= new Bundle();
			_fragment.Arguments.PutString("PageTitle", title);
			_fragment.Arguments.PutString("PageSubtitle", subtitle);

			GoToFragment(Resource.Id.main_fragment_container, _fragment, page.GetType().Name);
		}

		public void PushAMainPage(Xamarin.Forms.ContentPage page, string title, string subtitle = null,
			bool removeBackButtonText = true, bool animated = true)
		{
			var _fragment = PageExtensions.CreateSupportFragment(page, CurrentActivity);
			_fragment.Arguments ??= new Bundle();
			_fragment.Arguments.PutString("PageTitle", title);
			_fragment.Arguments.PutString("PageSubtitle", subtitle);

			// Same as PushPage except that false is passed for addToBackStack, so this transaction
			// is not recorded for back navigation.
			GoToFragment(Resource.Id.main_fragment_container, _fragment, page.GetType().Name, false);
		}

		public void SetNavigationBarTitle(string title, string subtitle = null)
		{
			// Does nothing when the activity is not a BaseActivity.
			if (CurrentActivity is BaseActivity baseActivity)
			{
				baseActivity.SetToolbarTitle(title, subtitle);
			}
		}

		public void PopPage(bool animated)
		{
			// Each call pops one fragment back-stack entry and drops the newest breadcrumb,
			// keeping the two counts in step.
			CurrentActivity.SupportFragmentManager.PopBackStack();
			if (_breadcrumbs.Count > 0)
			{
				_breadcrumbs.Remove(_breadcrumbs.Last());
			}
		}

		public void PopToPage(Type contentPageType, bool animated)
		{
			// Only SelfCertificationListPage is handled; other types just log. It pops one page at
			// a time until that page's name is the newest breadcrumb, and if the name is not in
			// the list at all, it pops until the list is empty.
			if (contentPageType == typeof(SelfCertificationListPage))
            {
				while (_breadcrumbs.Count > 0 && !_breadcrumbs.Last().Equals(typeof(SelfCertificationListPage).Name))
                {
					PopPage(false);
                }
            }
            else
            {
				Console.WriteLine("Try popping to a page that is not supported");
            }
		}

		public void PopToRootPage(bool animated)
		{
            // The loop ends because PopPage removes one breadcrumb per call; with three
            // breadcrumbs the back stack is popped three times.
            while (_breadcrumbs.Count > 0)
            {
				PopPage(false);
			}
		}

		public Task PushPopup(PopupPage popupPage, Xamarin.Forms.Page page = null)
		{
			// Runs on the main thread and falls back to the application's MainPage; if neither a
			// page nor its Navigation is available, the task completes without showing the popup.
			// The modal push is not animated.
			return Xamarin.Forms.Device.InvokeOnMainThreadAsync(async () => {
				if (page == null)
					page = Xamarin.Forms.Application.Current?.MainPage;

				var pushTask = page?.Navigation?.PushModalAsync(popupPage, false);
				if (pushTask != null)
					await pushTask;
			});
		}

		public void GoToFragment(int containerViewId, Fragment fragment, string tag, bool addToBackStack = true)
		{
			(CurrentActivity as BaseActivity)?.GoToFragment(containerViewId, fragment, addToBackStack, tag);
		}

		protected void PopAllIncludingFragment(string fragmentTag)
		{
			(CurrentActivity as BaseActivity)?.PopAllIncludingFragment(fragmentTag);
		}

		public void GoToHorseProfileFormsPage(Horse horse, HorseDocumentsOrigin horseDocumentsOrigin, HorseSelectionMethod horseSelectionMethod, LocationMethodEnum locationMethodEnum, Action<bool> overrideQuitHorseDetailsAction = null, bool showHorseRecordsOnStart = false, bool showVaccinationsOnStart = false)
		{
			HorseProfilePage page = new HorseProfilePage(horse, horseDocumentsOrigin, horseSelectionMethod, locationMethodEnum, overrideQuitHorseDetailsAction, showHorseRecordsOnStart, showVaccinationsOnStart);

			PushPage(page, horse?.Name, null, true, true);

			// Stored after the push, so the live profile page can be reached through the
			// application instance.
			ObdeTix_Application.Instance.HorseProfilePage = page;
		}

		public void GoToDetailsScreenForConsultHorseRecords(Horse horse, HorseDocumentsOrigin horseDocumentsOrigin)
		{
			// The consultation is recorded before the records page is pushed; horse is
			// dereferenced here, so it cannot be null, unlike in GoToHorseProfileFormsPage.
			ObdeTix_Application.Instance.HorseService.HorseConsultation(horse);

			PushPage(new HorseRecordsPage(horse), horse.Name, null, true, true);
		}

		public async void AreYouOnRendarioShow(Horse horse, HorseDocumentsOrigin horseDocumentsOrigin)
		{
			// Without location access only the explanatory message is shown and no alert follows.
			bool hasLocationAccess = await LocationHelper.HasLocationAccess();
			if (!hasLocationAccess)
			{
				LocationHelper.ShowLocationRequiredMessage();
				return;
			}

			// Three-button alert: being on a show leads to picking the show, not being on one
			// posts a check-in directly, and cancel does nothing.
			Config_And.ShowAlertViewWithButtons(CurrentActivity, null, "are_you_on_rendario_show".t(), "i_am_on_rendario_show".t(),
				() => { ShowHorseCheckInPage(horse, horseDocumentsOrigin); },
				"i_am_not_on_rendario_show".t(), () => { HorseCheckInWithoutShow(horse, horseDocumentsOrigin); },
				"cancel".t());
		}

		private void ShowHorseCheckInPage(Horse horse, HorseDocumentsOrigin horseDocumentsOrigin)
        {
			// Once a show is chosen, the shows page is popped and the horse's records page is
			// pushed in its place.
			ShowsPage showsPage = new ShowsPage(new DorlaDex.ViewModels.ShowsPageForCheckInCheckOutVM(horse, DalviZo.Scan.MovementTypeEnum.SelfCheckIn, () =>
			{
				PopPage(false);
				GoToDetailsScreenForConsultHorseRecords(horse, horseDocumentsOrigin);
			}));

            PushPage(showsPage, horse.Name, null, true, true);
		}

		private async void HorseCheckInWithoutShow(Horse horse, HorseDocumentsOrigin horseDocumentsOrigin)
        {
			// The loader is hidden before either outcome is shown; on success the records page
			// follows the confirmation alert.
			_nativeFeaturesService.ShowLoaderOnMainThread();
			APIError errorResult = await new VetExaminationService().PostCheckInCheckOut(horse, null, DalviZo.Scan.MovementTypeEnum.SelfCheckIn);
			_nativeFeaturesService.HideLoaderOnMainThread();
			if (errorResult != null)
			{
				Config_And.ShowAlertView(null, errorResult.LocalizedMessage, CurrentActivity, null, true);
			}
			else
			{
				Config_And.ShowAlertView(null, "check_in_successful".t(), CurrentActivity, null, true);
				GoToDetailsScreenForConsultHorseRecords(horse, horseDocumentsOrigin);
			}
		}

		public async void GoToCheckOutFromEventPage(Horse horse, HorseDocumentsOrigin horseDocumentsOrigin)
		{
			bool hasLocationAccess = await LocationHelper.HasLocationAccess();
			if (!hasLocationAccess)
			{
				LocationHelper.ShowLocationRequiredMessage();
				return;
			}

            // Same flow as the check-in shows page but with the CheckOut movement type.
            ShowsPage showsPage = new ShowsPage(new DorlaDex.ViewModels.ShowsPageForCheckInCheckOutVM(horse, DalviZo.Scan.MovementTypeEnum.CheckOut, () =>
			{
				PopPage(false);
				GoToDetailsScreenForConsultHorseRecords(horse, horseDocumentsOrigin);
			}));

			PushPage(showsPage, horse.Name, null, true, true);
		}

		public async void GoToDetailsScreenForVaccinations(Horse horse, HorseDocumentsOrigin origin, HorseSelectionMethod horseSelectionMethod)
		{
			bool hasLocationAccess = await LocationHelper.HasLocationAccess();
			if (!hasLocationAccess)
			{
				LocationHelper.ShowLocationRequiredMessage();
				return;
			}

			// Saved as shared static state before the page is pushed, because the selection method
			// is not passed to HorseVaccinationsPage.
			HorseDetailsHelper.LastHorseSelectionMethod = horseSelectionMethod;

			PushPage(new HorseVaccinationsPage(horse, origin), horse.Name, null, true, true);
		}

		public void ShowPonyMeasurementPage(Horse horse, HorseSelectionMethod horseSelectionMethod, Action<bool> overrideQuitHorseDetailsAction)
		{
			// A new helper is created on each call and kept in a field; it receives the current
			// view plus sound and vibration helpers.
			_ponyMeasurementHelper = new PonyMeasurementHelper(CurrentActivity, CurrentView, new SoundHelper(CurrentActivity), new VibrationHelper());

			// The first callback leaves the measurement page; the second passes the viewHolder it
			// receives to the summary step, along with the original selection method and quit
			// override.
			var ponyMeasurementPage = new PonyMeasurementPage(() =>
			{
				PopPage(true);
			},
			viewHolder => {
				ShowPonyMeasurementSummaryPage(horseSelectionMethod, viewHolder, overrideQuitHorseDetailsAction);
			},
			PonyMeasurementHelper.GetDefaultViewHolder(horse), _ponyMeasurementHelper);

			PushPage(ponyMeasurementPage, horse.Name, null, true, true);
		}

		/// <summary>
		/// Hides the toolbar and blocks back presses while the submit page is shown; both buttons
		/// undo those two changes and remove every fragment up to and including the
		/// PonyMeasurementPage one.
		/// </summary>
		private void ShowPonyMeasurementSubmitPage(HorseSelectionMethod horseSelectionMethod, Action<bool> overrideQuitHorseDetailsAction)
		{
			(CurrentActivity as BaseActivity).HideToolbar();
			//Prevent from going back to the MeasurementSummaryPage if the user clicks the back button a few times before this page is loaded
			(CurrentActivity as BaseActivity).ShouldOnBackPressedProceed += () => false;

			_ponyMeasurementSubmitPage = new PonyMeasurementSubmitPage(horseSelectionMethod, onBackToHorseProfileButtonClicked: () =>
			{
                (CurrentActivity as BaseActivity).ShowToolbar();
                (CurrentActivity as BaseActivity).ShouldOnBackPressedProceed = null;
				PopAllIncludingFragment(nameof(PonyMeasurementPage));
			}, onMeasureAnotherHorseButtonClicked: () =>
			{
                (CurrentActivity as BaseActivity).ShowToolbar();
                (CurrentActivity as BaseActivity).ShouldOnBackPressedProceed = null;
                PopAllIncludingFragment(nameof(PonyMeasurementPage));
				// A caller's override, invoked with true, decides where to go after measuring
				// another horse; without one the whole breadcrumb history is popped.
				if (overrideQuitHorseDetailsAction != null)
				{
					overrideQuitHorseDetailsAction.Invoke(true);
				}
				else
				{
					PopToRootPage(true);
				}
			});
			// The fragment is kept so QuitPonyMeasurementSubmitPage can check that it is still on
			// top before popping.
			_ponyMeasurementSubmitPageFragment = PageExtensions.CreateSupportFragment(_ponyMeasurementSubmitPage, CurrentActivity);

            MainActivity.Instance.ReplaceFragment(CurrentActivity, _ponyMeasurementSubmitPageFragment, true, nameof(PonyMeasurementSubmitPage));
		}

		private void QuitPonyMeasurementSubmitPage()
		{
			var topFragment = (CurrentActivity as BaseActivity)?.GetBackStackTopFragment();
			// Pops only when the submit fragment is the top of the back stack, so a repeated call
			// or a call after navigating away does nothing.
			if (topFragment is { } && topFragment == _ponyMeasurementSubmitPageFragment)
			{
                (CurrentActivity as BaseActivity).ShowToolbar();
                (CurrentActivity as BaseActivity).ShouldOnBackPressedProceed = null;
				PopPage(true);
			}
		}

		public void ShowMyHorseIndicatorInTheNavBar(bool show)
		{
			// The visibility change is posted to the UI thread, and the view lookup happens inside
			// the callback against whatever activity is current then.
			CurrentActivity?.RunOnUiThread(() =>
			{
				(CurrentActivity?.FindViewById(Resource.Id.myHorsesIndicatorImageView) as ImageView).Visibility = show ? ViewStates.Visible : ViewStates.Gone;
			});
		}

		public bool NavBarMyHorseIndicatorIsVisible()
		{
			return (CurrentActivity?.FindViewById(Resource.Id.myHorsesIndicatorImageView) as ImageView).Visibility == ViewStates.Visible;
		}

		public void ShowHorseDocumentParts(Horse horse, HorseDocumentsOrigin origin, HorseSelectionMethod horseSelectionMethod, HorseDocument horseDocument)
		{
			// Shows a document's parts in a HorseDetailsFragment that replaces the current
			// fragment, tagged with the HorseDetailsFilesForFragment name.
			HorseDetailsFragment horseDetailsFragment = new HorseDetailsFragment(horse, origin, horseSelectionMethod, new HorseDetailsFilesForFragment(horseDocument), false);
			MainActivity.Instance.ReplaceFragment(CurrentActivity, horseDetailsFragment, true, nameof(HorseDetailsFilesForFragment));
		}

		public void LogoutAndReturnToLogScreen()
		{
			// The device token is deleted and the user logged out before the activity is finished
			// and the login activity is started from it.
			ObdeTix_Application.Instance.MyUserService.DeleteDeviceTokenFromDB();
			User.Instance.Logout();
			CurrentActivity.Finish();
			CurrentActivity.StartActivity(typeof(LoginActivity));
		}
	}
}
