/*
 * Holds one drawer row built by UpdateMenuItems: its texts, settings sub-row and separator flags,
 * and the MenuRow SelectItem dispatches on.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace VallaVel
{
    public class MenuItem
    {
        public string title { get; set; }

        public string description { get; set; }

        public bool isASettingItem { get; set; }
        public bool hideMenuSeparator { get; set; }

        public HorseDetailsAndDocumentListActivity.MenuRow menuRow { get; set; }
    }
}
