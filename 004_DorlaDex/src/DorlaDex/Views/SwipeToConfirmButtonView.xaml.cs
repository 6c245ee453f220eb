/*
 * Code-behind for a XAML-defined view; its constructor only builds the elements declared in the
 * markup.
 */
using DorlaDex.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.UI.Views;

namespace DorlaDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SwipeToConfirmButtonView : BaseContentView
    {
        public SwipeToConfirmButtonView()
        {
            // Generated from the XAML; skipping it leaves the view empty.
            InitializeComponent();
        }
    }
}
