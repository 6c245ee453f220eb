/*
 * Code-behind whose constructor only loads this view's XAML-declared layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DorlaDex.Views.Base;

namespace DorlaDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowView : BaseContentView
    {
        public ShowView()
        {
            // Creates the controls declared in the paired XAML and assigns any named element
            // fields.
            InitializeComponent();
        }
    }
}
