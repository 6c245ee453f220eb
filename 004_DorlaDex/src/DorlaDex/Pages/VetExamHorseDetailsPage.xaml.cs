/*
 * Code-behind for a horse's veterinary exam page: it binds a view model built from the horse and
 * show, starts loading it in the background, and keeps the native title and breadcrumb in step
 * with the page's visibility.
 */
using System.Threading.Tasks;
using ObdeTix;
using DalviZo;
using Xamarin.Forms;
using ObdeTix.Extensions;
using DorlaDex.Interfaces;
using DorlaDex.ViewModels;

namespace DorlaDex.Pages
{
    public partial class VetExamHorseDetailsPage
    {
        readonly VetExamHorseDetailsVM _viewModel;
        private bool _hasAlreadyAppearedOnce = false;

        /// <summary>
        /// Resolved from DependencyService on every access rather than stored.
        /// </summary>
        INativeNavigationService _nativeNavigationService => DependencyService.Get<INativeNavigationService>();
        public VetExamHorseDetailsPage(Horse horse, ShowViewModel show)
        {
            InitializeComponent();
            BindingContext = _viewModel = new VetExamHorseDetailsVM(horse, show);
            // Not awaited, so the constructor returns before the refresh finishes.
            Task.Run(_viewModel.RefreshPageShowingLoaderAsync);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            
            Device.BeginInvokeOnMainThread(() => _nativeNavigationService.SetNavigationBarTitle("veterinary_examination".t()));
            _nativeNavigationService.AddViewToBreadcrumbWithTag(nameof(VetExamHorseDetailsPage));

            // The flag limits the suspension alert to the first appearance, not to each return to
            // this page.
            if (!_hasAlreadyAppearedOnce)
            {
                _hasAlreadyAppearedOnce = true;
                _viewModel.ShowHorseSuspensionAlertIfNeeded();
            }
        }

        protected override void OnDisappearing()
        {
            // Uses the same tag as the add in OnAppearing, so each appear and disappear pair
            // balances.
            _nativeNavigationService.RemoveViewToBreadcrumbWitTag(nameof(VetExamHorseDetailsPage));
            base.OnDisappearing();
        }
    }
}
