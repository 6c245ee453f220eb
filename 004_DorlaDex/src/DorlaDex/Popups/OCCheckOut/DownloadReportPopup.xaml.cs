/*
 * A popup that binds its XAML to the given download-report view model and records its type name in
 * the native navigation breadcrumb while shown.
 */
using DorlaDex.ViewModels.OCCheckOut;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Popups.OCCheckOut
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DownloadReportPopup : BasePopup
    {
        public DownloadReportPopup(DownloadReportPopupVM downloadReportPopupVM) : base(false)
        {
            InitializeComponent();

            BindingContext = downloadReportPopupVM;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The runtime type name is the breadcrumb tag, so this entry is added on appearing and
            // removed in OnDisappearing under the same name.
            _nativeNavigationService.AddViewToBreadcrumbWithTag(GetType().Name);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            _nativeNavigationService.RemoveViewToBreadcrumbWitTag(this.GetType().Name);
        }
    }
}
