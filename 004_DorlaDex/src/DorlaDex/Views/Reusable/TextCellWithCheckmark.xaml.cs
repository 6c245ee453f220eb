/*
 * A reusable content view whose controls come from XAML that is compiled at build time.
 */
namespace DorlaDex.Views.Reusable {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class TextCellWithCheckmark : global::DorlaDex.Views.Base.BaseContentView {
        public TextCellWithCheckmark() {
            // Builds the controls declared in the XAML; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
