/*
 * Hides the soft keyboard of whichever activity the CurrentActivity plugin reports, registered as
 * the Xamarin.Forms dependency for keyboard dismissal.
 */
using Android.Views.InputMethods;
using DalviZo.Interfaces;
using DorlaDex;
using Plugin.CurrentActivity;

[assembly: Xamarin.Forms.Dependency(typeof(VallaVel.DependencyServices.ForceKeyboardDismissalService))]
namespace VallaVel.DependencyServices
{
    public class ForceKeyboardDismissalService : IForceKeyboardDismissalService
    {
        public void DismissKeyboard()
        {
            InputMethodManager inputMethodManager = InputMethodManager.FromContext(CrossCurrentActivity.Current.Activity.ApplicationContext);
            // The decor view's window token targets the whole window, so no focused view is
            // needed; NotAlways leaves open a keyboard that was shown with the forced flag.
            inputMethodManager.HideSoftInputFromWindow(CrossCurrentActivity.Current.Activity.Window.DecorView.WindowToken, HideSoftInputFlags.NotAlways);
        }
    }
}
