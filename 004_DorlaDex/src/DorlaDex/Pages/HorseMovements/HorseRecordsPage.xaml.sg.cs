/*
 * Page tied to one horse's scans: the constructor binds a view model built from the horse, the
 * resulting binding change refreshes its data, and tapped list items toggle scans.
 */
using System;
using Xamarin.Forms.Xaml;
namespace DorlaDex.Pages.HorseMovements {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute (global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class HorseRecordsPage : global::DorlaDex.Pages.Base.BasePage {
        private readonly global::DorlaDex.ViewModels.HorseMovements.HorseRecordsPageVM _viewModel;

        bool _hasAlreadyAppearedOnce = false;

        public HorseRecordsPage (global::DalviZo.Horse horse)  
        {
            InitializeComponent ();
            // _viewModel is set before BindingContext, so the OnBindingContextChanged this raises
            // finds it non-null.
            BindingContext = _viewModel = new global::DorlaDex.ViewModels.HorseMovements.HorseRecordsPageVM (horse);
        }

        void ListView_ItemTapped (object sender, global::Xamarin.Forms.ItemTappedEventArgs e)
        {
        	// The cast assumes every tapped item is a ScanVM.
        	_viewModel.CheckUncheckScan((global::DorlaDex.ViewModels.HorseMovements.ScanVM)e.Item);
        }

        protected override void OnAppearing ()
        {
        	base.OnAppearing();
        	if (_hasAlreadyAppearedOnce == false)
        	{
        		_hasAlreadyAppearedOnce = true;
        		// Runs on first appearance only; later appearances leave focus alone.
        		_viewModel.ForceFocusOnFirstScan();
        	}
        }

        protected async override void OnBindingContextChanged ()
        {
        	base.OnBindingContextChanged ();
        	await _viewModel.RefreshPageAsync ();
        	// Hidden only once the refresh completes.
        	_viewModel.EnablePlaceholderView = false;
        }
        }
}
