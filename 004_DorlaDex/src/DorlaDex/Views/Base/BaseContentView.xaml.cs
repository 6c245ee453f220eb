/*
 * Base content view, compiled from XAML, that exposes two shared text colors as read-only
 * properties.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.UI.Views;

namespace DorlaDex.Views.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseContentView : ContentView
    {
        /// <summary>
        /// Expression-bodied, so each read returns the current CustomColors value.
        /// </summary>
        public Color HorseAppTextColor => CustomColors.HorseAppTextColor;
        public Color HorseAppTextColorGrey => CustomColors.HorseAppTextColorGrey;

        public BaseContentView()
        {
            // Builds the XAML-defined content; it must run first.
            InitializeComponent();
        }
    }
}
