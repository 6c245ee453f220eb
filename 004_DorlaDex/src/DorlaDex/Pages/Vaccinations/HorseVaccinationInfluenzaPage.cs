/*
 * Shows an influenza vaccination page for a horse. Each constructor builds the page, creates a
 * view model from its arguments and sets it as the binding context, and that assignment starts the
 * view model's refresh through OnBindingContextChanged.
 */
using System;
using System.Collections.Generic;
using ObdeTix;
using ObdeTix.Extensions;
using DalviZo;
using DorlaDex.Pages.Base;
using DorlaDex.ViewModels.Vaccinations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Pages.Vaccinations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HorseVaccinationInfluenzaPage : BasePage
    {
        #region Field

        private HorseVaccinationInfluenzaPageVM _viewModel;
        #endregion

        #region Constructor
        public HorseVaccinationInfluenzaPage(Horse horse, bool isHistory)
        {
            InitializeComponent();

            // The inner assignment runs first, so _viewModel is set before the BindingContext
            // change calls OnBindingContextChanged, which dereferences it.
            BindingContext = _viewModel = new HorseVaccinationInfluenzaPageVM(horse, isHistory);

            TakeAPhotoButton.Title = "takeAPhoto".t().ToUpper();
            SearchFromLibraryButton.Title = "searchFromAlbum".t().ToUpper();
        }

        public HorseVaccinationInfluenzaPage(Horse horse, List<Vaccination> vaccinations, Vaccination vaccination)
        {
            InitializeComponent();

            BindingContext = _viewModel = new HorseVaccinationInfluenzaPageVM(horse, vaccinations, vaccination);

            TakeAPhotoButton.Title = "takeAPhoto".t().ToUpper();
            SearchFromLibraryButton.Title = "searchFromAlbum".t().ToUpper();
        }
        #endregion

        #region Override methods

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The refresh task is discarded, not awaited, so this override returns before the
            // refresh completes.
            _ = _viewModel.RefreshPageAsync();
        }

        #endregion
    }
}
