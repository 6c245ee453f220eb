// Stand-in for Rg.Plugins.Popup's Android entry points: Init and the back button.
using System.Linq;
using Rg.Plugins.Popup.Services;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        static Android.Content.Context _context;

        /// <summary>The activity the popups are shown over.</summary>
        public static void Init(Android.Content.Context context) => _context = context;

        /// <summary>With popups shown, back goes to the top one, which is closed unless it handles back itself; true is returned.
        /// Without popups, false is returned.</summary>
        public static bool SendBackPressed()
        {
            var top = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (top == null)
                return false;
            if (!top.SendBackButtonPressed())
                PopupNavigation.Instance.RemovePageAsync(top);
            return true;
        }
    }
}
