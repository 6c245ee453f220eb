using System;
using Android.Text.Style;
using Android.Views;

namespace VallaVel.Usefull_Class
{
    /// <summary>
    /// A clickable span that runs Click when its text is tapped.
    /// </summary>
    public class MyClickableSpan : ClickableSpan
    {
        public Action Click { get; set; }

        public override void OnClick(View widget)
        {
            Click?.Invoke();
        }
    }
}
