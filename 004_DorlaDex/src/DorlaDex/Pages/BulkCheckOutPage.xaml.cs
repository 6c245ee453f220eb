/*
 * A Xamarin.Forms page that hands its search, tap, switch and checkbox events to a
 * BulkCheckOutPageVM, which holds the logic; the page itself only relays them.
 */
using DorlaDex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BulkCheckOutPage : Base.BasePage
    {
        public BulkCheckOutPage(BulkCheckOutPageVM vm)
        {
            InitializeComponent();
            // Assigning BindingContext here raises OnBindingContextChanged, so the popup hookup
            // below runs during construction.
            BindingContext = vm;
        }

        private void OnSearchBarTextChanged(object sender, TextChangedEventArgs e)
        {
            ((BulkCheckOutPageVM)BindingContext).OnSearchBarTextChanged();
        }

        /// <summary>
        /// e.Item is the bound data object of the tapped row, passed untyped.
        /// </summary>
        private void OnListViewItemTapped(object sender, ItemTappedEventArgs e)
        {
            ((BulkCheckOutPageVM)BindingContext).OnListViewItemTapped(e.Item);
        }

        private void ShowCheckedOutHorsesSwitchToggled(object sender, ToggledEventArgs e)
        {
            ((BulkCheckOutPageVM)BindingContext).OnShowCheckedOutHorsesSwitchToggled();
        }

        private void OnCheckBoxCheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            ((BulkCheckOutPageVM)BindingContext).OnCheckBoxCheckedChanged();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The cast requires the binding context to be a BulkCheckOutPageVM each time it
            // changes; any other value would throw.
            FillViewModelWithPopupFunctions(((BulkCheckOutPageVM)BindingContext).ShowWithDetailsViewVM);
        }
    }
}
