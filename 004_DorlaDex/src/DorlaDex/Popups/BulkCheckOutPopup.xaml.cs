/*
 * Popup page bound to the supplied view model, which adds its runtime type name to the native
 * breadcrumb while shown and removes it on disappearing.
 */
using DorlaDex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BulkCheckOutPopup : BasePopup
    {
        public BulkCheckOutPopup(BulkCheckOutPopupVM popupVM) : base(false)
        {
            InitializeComponent();
            BindingContext = popupVM;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The tag is the runtime type name, matching the removal call so both use the same
            // key.
            _nativeNavigationService.AddViewToBreadcrumbWithTag(GetType().Name);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _nativeNavigationService.RemoveViewToBreadcrumbWitTag(GetType().Name);
        }
    }
}
