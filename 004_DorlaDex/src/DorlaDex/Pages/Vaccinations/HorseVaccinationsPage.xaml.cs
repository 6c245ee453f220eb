/*
 * Shows a horse's vaccinations through a view model built from the horse and origin, and reloads
 * that data when the page appears and whenever a RefreshTag message with sender name ObdeTix
 * arrives while the page is visible.
 */
using ObdeTix.Extensions;
using DalviZo;
using DorlaDex.Pages.Base;
using DorlaDex.ViewModels.Vaccinations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Pages.Vaccinations;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class HorseVaccinationsPage : BasePage
{
    public static string RefreshTag = nameof(HorseVaccinationsPage);
    private HorseVaccinationsPageVM _viewModel;

    public HorseVaccinationsPage(Horse horse, HorseDocumentsOrigin origin = HorseDocumentsOrigin.Unknown)
    {
        InitializeComponent();

        // The chained assignment sets _viewModel before BindingContext, so
        // OnBindingContextChanged, which this triggers, finds it already set.
        BindingContext = _viewModel = new HorseVaccinationsPageVM(horse, origin);

        AddNewButton.Title = "add_new".t().ToUpperInvariant();
        UpdateHistoryButton.Title = "update_history".t().ToUpperInvariant();
        UpdateHistoryButton.BackgroundColor = CustomColors.HorseAppGrey;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // The reload is started without being awaited.
        _viewModel.RefreshPageShowingLoaderAsync();

        // Paired with the unsubscribe in OnDisappearing, so repeated appearances do not stack
        // handlers.
        MessagingCenter.Subscribe<string>(nameof(ObdeTix), RefreshTag, async (sender) =>
        {
            await _viewModel.RefreshPageAsync();
        });
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        MessagingCenter.Unsubscribe<string>(nameof(ObdeTix), RefreshTag);
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        _viewModel.RefreshPageAsync();
    }
}
