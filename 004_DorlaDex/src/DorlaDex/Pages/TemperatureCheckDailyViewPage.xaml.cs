/*
 * Presents a daily temperature-check view and forwards every user event from its filter picker,
 * search bar and item taps to the bound view model. The constructor binds the view model and gives
 * it a callback that scrolls the dates list, so OnAppearing can then ask the view model to scroll
 * to the selected day. Each handler casts BindingContext to the view model type, so any other
 * context throws InvalidCastException.
 */
namespace DorlaDex.Pages {
    
    
    /// <summary>
    /// TemperatureCheckDailyViewPage
    /// </summary>
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("C:\\Dev\\horse-app\\DorlaDex\\Pages\\TemperatureCheck\\TemperatureCheckDailyViewPage.xaml")]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class TemperatureCheckDailyViewPage : global::DorlaDex.Pages.Base.BasePage {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::DorlaDex.Pages.Base.BasePage xTemperatureCheckDailyViewPage;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.CollectionView DatesListCollectionView;
        
        public TemperatureCheckDailyViewPage(DorlaDex.ViewModels.TemperatureCheckDailyViewPageVM vm)
        {
            // Must run first, because it populates DatesListCollectionView, which the scroll
            // callback reads whenever it runs.
            this.InitializeComponent();
            // Assigning a new context triggers OnBindingContextChanged, so the popup functions are
            // wired during construction.
            this.BindingContext = vm;
            // For example, index 5 scrolls the sixth item to the centre of the list with
            // animation.
            vm.ScrollToDateIndexAction = (int index) =>
            {
                DatesListCollectionView.ScrollTo(index, position: Xamarin.Forms.ScrollToPosition.Center, animate: true);
            };
        }
        
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ((DorlaDex.ViewModels.TemperatureCheckDailyViewPageVM)this.BindingContext).AutomaticScrollToTheSelectedDay();
        }
        
        private void OnFilterPickerSelectedIndexChanged(object sender, global::System.EventArgs e)
        {
            ((DorlaDex.ViewModels.TemperatureCheckDailyViewPageVM)this.BindingContext).OnFilterPickerSelectedIndexChanged();
        }
        
        private void OnSearchBarTextChanged(object sender, global::Xamarin.Forms.TextChangedEventArgs e)
        {
            ((DorlaDex.ViewModels.TemperatureCheckDailyViewPageVM)this.BindingContext).OnSearchBarTextChanged();
        }
        
        private void OnListViewItemTapped(object sender, global::Xamarin.Forms.ItemTappedEventArgs e)
        {
            ((DorlaDex.ViewModels.TemperatureCheckDailyViewPageVM)this.BindingContext).OnListViewItemTapped(e.Item);
        }
        
        /// <summary>
        /// Called after the binding context changed
        /// </summary>
        protected override void OnBindingContextChanged() {
            base.OnBindingContextChanged();
            // Passes the view model's detail view model so that it receives this page's popup
            // functions.
            this.FillViewModelWithPopupFunctions(((DorlaDex.ViewModels.TemperatureCheckDailyViewPageVM)this.BindingContext).ShowWithDetailsViewVM);
        }
    }
}
