/*
 * Shows a popup bound to the given requirements-violations view model, adding a breadcrumb entry
 * tagged with the page name while visible and removing it on disappearing.
 */
using DorlaDex.ViewModels;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Popups;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class RequirementsViolationsPopupPage : BasePopup
{
    public RequirementsViolationsPopupPage(RequirementsViolationsPopupVM popupViewModel) : base(false)
    {
        InitializeComponent();
        BindingContext = popupViewModel;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        _nativeNavigationService.AddViewToBreadcrumbWithTag(nameof(RequirementsViolationsPopupPage));
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // The tag comes from the same nameof expression used when adding, so removal targets the
        // entry this page added.
        _nativeNavigationService.RemoveViewToBreadcrumbWitTag(nameof(RequirementsViolationsPopupPage));
    }
}
