/*
 * Code-behind for a view built from XAML that is compiled at build time; the constructor loads
 * that markup.
 */
using DorlaDex.Views.Base;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VetExamAdditionalInformationView : BaseContentView
    {
        public VetExamAdditionalInformationView()
        {
            // Builds the view's XAML content, so it must run before any later code uses named
            // elements.
            InitializeComponent();
        }
    }
}
