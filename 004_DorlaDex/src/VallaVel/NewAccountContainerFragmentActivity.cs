using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.Widget;
using ObdeTix.Extensions;
using VallaVel.DependencyServices;
using DorlaDex.Interfaces;
using DorlaDex.Pages.AccountCreation;
using DorlaDex.ViewModels.AccountCreation;
using Xamarin.Forms.Platform.Android;

namespace VallaVel
{
    /// <summary>
    /// Hosts the account creation screens, starting at IntermediateWarningPage. Back navigation can
    /// be blocked through DisableBackButtonFunc.
    /// </summary>
    [Activity(Label = "IntermediateWarningPageFragmentActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class NewAccountContainerFragmentActivity : BaseActivity, INewAccountContainer
    {

        // This function can be set automatically from one existing page (e.g. in lates pages of new account creation to disallow navigation to first steps) or from a ViewModel
        public Func<bool> DisableBackButtonFunc;

        NativeNavigationService _nativeNavigationService => Xamarin.Forms.DependencyService.Get<INativeNavigationService>() as NativeNavigationService;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Forms is initialized only when nothing earlier has done it, so this activity can
            // also be the first one started.
            if (!Xamarin.Forms.Forms.IsInitialized)
            {
                Xamarin.Forms.Forms.Init(this, savedInstanceState);
                
                // We need to set the app (new account app) because in normal app flow it is created on the awake of AppDelegate/Plataform Android, then this is being recreated here.
                Xamarin.Forms.Application.Current = new Xamarin.Forms.Application();
            }
            SetContentView(Resource.Layout.base_layout);

            // Allows (custom) way to set the page title in other components - because some pages do not have a title since they're intended to be transparent
            SetToolbarTitle("new_account_title".T(), null);

            if (FindViewById(Resource.Id.main_container) != null)
            {
                // On restore, the fragment manager brings back the pushed pages itself. Pushing
                // the first page again would stack a duplicate.
                if (savedInstanceState != null)
                {
                    return;
                }

                // The container and the activity are set before the first push so the page is
                // placed in this activity.
                _nativeNavigationService.CurrentContainerViewId = Resource.Id.main_container;
                _nativeNavigationService.CurrentActivity = this;
                _nativeNavigationService.PushAMainPage(new IntermediateWarningPage(), "new_account_title".t(), null, true, true);
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
            // The handler is added in OnStart and removed in OnStop, so it is attached once per
            // visible period and not stacked on restart.
            AddToolbarNavigationClickEvent(OnToolbarNavigationClickEvent);
        }

        protected override void OnStop()
        {
            base.OnStop();
            RemoveToolbarNavigationClickEvent(OnToolbarNavigationClickEvent);
        }

        public override void OnBackPressed()
        {
            // With no function set, back is always allowed.
            if (DisableBackButtonFunc?.Invoke() ?? false)
            {
                return;
            }
            base.OnBackPressed();
        }

        public async Task ShowNewAccountFragment()
        {
            AccountCreationPageAthleteVM viewModel = new AccountCreationPageAthleteVM();

            // Loads the needed data to display the page without any errors
            await viewModel.RefreshPageShowingLoaderAsync();

            _nativeNavigationService.PushPage(new AccountCreationPage(viewModel), "new_account_title".t(), null, true, true);
        }

        public void ShowNewVetAccountFragment()
        {
            _nativeNavigationService.PushPage(new VetPreAccountCreationPage(), "new_account_title".t(), null, true, true);
        }

        private void OnToolbarNavigationClickEvent(object sender, Toolbar.NavigationClickEventArgs eventArgs)
        {
            // An empty back stack means the first page is showing, so the toolbar arrow closes the
            // activity.
            if (SupportFragmentManager.BackStackEntryCount == 0)
            {
                Finish();
                return;
            }

            SupportFragmentManager.PopBackStack();
        }
    }
}
