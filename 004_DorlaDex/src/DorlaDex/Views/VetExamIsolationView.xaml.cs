/*
 * A content view whose layout comes from its compiled XAML; the constructor only loads that
 * markup.
 */
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace DorlaDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VetExamIsolationView : Base.BaseContentView
    {
        public VetExamIsolationView()
        {
            // Builds the XAML-defined controls; elements named in the markup are unset until this
            // runs.
            InitializeComponent();
        }
    }
}
