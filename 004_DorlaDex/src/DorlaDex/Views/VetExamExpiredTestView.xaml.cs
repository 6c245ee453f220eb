/*
 * Code-behind for a view whose XAML is compiled at build time; it only loads that markup.
 */
namespace DorlaDex.Views {
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class VetExamExpiredTestView : global::DorlaDex.Views.Base.BaseContentView {
        
        public VetExamExpiredTestView() {
            // Builds the elements declared in the XAML; without this call the view stays empty.
            this.InitializeComponent();
        }
    }
}
