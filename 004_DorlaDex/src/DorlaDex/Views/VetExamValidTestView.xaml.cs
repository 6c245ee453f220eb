/*
 * Code-behind for a compiled XAML view derived from Base.BaseContentView; it only loads its
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VetExamValidTestView : Base.BaseContentView
    {
        public VetExamValidTestView()
        {
            // Builds the controls declared in the paired XAML; skipping it leaves the view empty.
            InitializeComponent();
        }
    }
}
