/*
 * A content view whose layout comes from XAML compiled at build time.
 */
using DorlaDex.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DorlaDex.Views.Base;
using DorlaDex.Controls;
using DorlaDex.Helpers;

namespace DorlaDex.Views
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class VetExamUploadDocumentsTestView : BaseContentView
    {
        public VetExamUploadDocumentsTestView()
        {
            // Builds the XAML-declared children; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
