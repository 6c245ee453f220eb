/*
 * Shows a popup whose view model removes one person association from a horse, tags itself in the
 * native breadcrumb while visible, and tells the horse profile page to refresh when it closes.
 */
using DalviZo;
using DorlaDex.Pages;
using DorlaDex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyHorsesPersonsAssociatedRemovePopup : BasePopup
    {
        public MyHorsesPersonsAssociatedRemovePopup(Horse horse, int associationUid, bool closeOnBackgroundClicked = false) : base(closeOnBackgroundClicked)
        {
            InitializeComponent();
            BindingContext = new MyHorsesPersonsAssociatedRemoveVM(horse, associationUid);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The tag is the class name, and the same tag is removed on disappearing.
            _nativeNavigationService.AddViewToBreadcrumbWithTag(nameof(MyHorsesPersonsAssociatedRemovePopup));
        }

        protected override void OnDisappearing()
        {
            _nativeNavigationService.RemoveViewToBreadcrumbWitTag(nameof(MyHorsesPersonsAssociatedRemovePopup));
            // This is sent on every close, whether or not anything was removed.
            MessagingCenter.Send("ObdeTix", HorseProfilePage.RefreshTag);
            base.OnDisappearing();
        }
    }
}
