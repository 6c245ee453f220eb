using System.Globalization;
using AndroidHUD;
using DalviZo;
using DalviZo.Interfaces;
using DorlaDex.Interfaces;
using VallaVel.DependencyServices;

namespace VallaVel
{
    /// <summary>
    /// Base of the app's native fragments. While started it is the activity the Forms services
    /// work with, so pages pushed from it land in its activity.
    /// </summary>
    public class BaseFragment : AndroidX.Fragment.App.Fragment
    {
        public delegate void GoToSiblingFragmentDelegate(BaseFragment fragment, bool addToBackStack);

        /// <summary>
        /// Set by the parent that hosts this fragment, so it can swap itself for a sibling.
        /// </summary>
        public GoToSiblingFragmentDelegate GoToSiblingFragment;

        protected INativeNavigationService _nativeNavigationService => Xamarin.Forms.DependencyService.Get<INativeNavigationService>();
        protected IScanHorseService _scanHorseService => Xamarin.Forms.DependencyService.Get<IScanHorseService>();
        protected UserService _userService => ObdeTix_Application.Instance.MyUserService;

        protected bool IsRightToLeft => CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft;

        public override void OnStart()
        {
            base.OnStart();
            if (_nativeNavigationService is NativeNavigationService navigationService)
            {
                navigationService.CurrentActivity = Activity;
            }
            if (Xamarin.Forms.DependencyService.Get<INativeFeaturesService>() is NativeFeaturesService featuresService)
            {
                featuresService.CurrentActivity = Activity;
            }
            if (Xamarin.Forms.DependencyService.Get<IHorseDocumentViewerService>() is HorseDocumentViewerService viewerService)
            {
                viewerService.CurrentActivity = Activity;
            }
            if (_scanHorseService is ScanHorseService scanHorseService)
            {
                scanHorseService.CurrentActivity = Activity;
            }
        }

        protected void ShowModalLoadingIndicator()
        {
            AndHUD.Shared.Show(Activity, "", -1, MaskType.Black);
        }

        protected void DismissModalLoadingIndicator()
        {
            AndHUD.Shared.Dismiss(Activity);
        }
    }
}
