/*
 * Screen for managing external readers: on each appearance it sets the native title, adds its
 * breadcrumb tag and reloads data through its view model; on disappearance it removes that tag
 * again.
 */
using ObdeTix.Extensions;
using DorlaDex.Interfaces;
using DorlaDex.Pages.Base;
using DorlaDex.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManageExternalReadersPage : BasePage
    {
        #region Fields     

        /// <summary>
        /// The same instance serves as the binding context, so data loaded by its refresh reaches
        /// the bound XAML.
        /// </summary>
        private ManageExternalReadersVM _viewModel;

        #endregion

        #region Properties

        /// <summary>
        /// Resolved on every access rather than cached.
        /// </summary>
        private INativeNavigationService _nativeNavigationService
        {
            get { return DependencyService.Get<INativeNavigationService>(); }
        }
        #endregion

        #region Constructors

        public ManageExternalReadersPage()
        {
            InitializeComponent();
            BindingContext = _viewModel = new ManageExternalReadersVM();
        }
        #endregion

        #region Overrides

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            _nativeNavigationService.SetNavigationBarTitle("manage_external_readers".t(), null);
            _nativeNavigationService.AddViewToBreadcrumbWithTag(nameof(ManageExternalReadersPage));

            // The refresh runs on a thread-pool thread, so the loader and the load do not block
            // the UI thread.
            await Task.Run(async () => await _viewModel.RefreshPageShowingLoaderAsync());
        }

        protected override void OnDisappearing()
        {
            // Removes the tag that OnAppearing added under the same name, so appear/disappear
            // cycles leave the breadcrumb balanced.
            _nativeNavigationService.RemoveViewToBreadcrumbWitTag(nameof(ManageExternalReadersPage));

            base.OnDisappearing();
        }


        #endregion
    }
}
