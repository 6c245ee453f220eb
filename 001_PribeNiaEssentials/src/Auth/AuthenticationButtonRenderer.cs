/*
 * Android renderer that restyles the native button once an element is attached. Text keeps its
 * case, starts at 18 dip with uniform autosizing, and sits vertically centered at the start edge.
 */
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using PribeNia.Essentials.Auth;
using AndroidApp = Android.App.Application;
using Android.Graphics;
using Android;
using Android.Util;
using Android.Runtime;
using Android.Annotation;
using Android.Views;

namespace PribeNia.Essentials.Auth
{
    public class AuthenticationButtonRenderer : ButtonRenderer
    {
        public AuthenticationButtonRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);

            var newElement = e.NewElement;

            if (newElement != null)
            {
                // The native control may not exist yet, in which case styling is skipped for this
                // change.
                if (Control == null) return;
                Control.SetAllCaps(false);
                Control.SetTextSize(Android.Util.ComplexUnitType.Dip, 18);
                Control.SetAutoSizeTextTypeWithDefaults(Android.Widget.AutoSizeTextType.Uniform);
                Control.Gravity = GravityFlags.CenterVertical | GravityFlags.Start;
            }
        }
    }
}
