/*
 * Code-behind for a partial XAML view whose markup is compiled at build time.
 */
using DorlaDex.Controls;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Views.Reusable.CustomFormViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InlineEntryView
    {
        public InlineEntryView()
        {
            // Builds the view's elements from the XAML; they don't exist until this runs.
            InitializeComponent();

        }
    }
}
