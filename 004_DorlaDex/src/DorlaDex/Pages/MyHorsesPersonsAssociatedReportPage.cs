/*
 * A compiled-XAML page that shows a report built from one horse and one association, with
 * missing-XML-comment warnings (1591) suppressed around it.
 */
#pragma warning disable 1591

namespace DorlaDex.Pages {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class MyHorsesPersonsAssociatedReportPage : global::DorlaDex.Pages.Base.BasePage {
        
        public MyHorsesPersonsAssociatedReportPage(global::DalviZo.Horse horse, global::DorlaDex.ViewModels.MyHorsesAssociationVM association) {
            this.InitializeComponent();
            // Each page instance gets its own view model from the constructor arguments, and its
            // child elements bind against it.
            this.BindingContext = new global::DorlaDex.ViewModels.MyHorsesPersonsAssociatedReportVM(horse, association);
        }
    }
}

#pragma warning restore 1591
