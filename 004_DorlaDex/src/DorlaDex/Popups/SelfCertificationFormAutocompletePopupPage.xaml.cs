/*
 * Popup page that takes its view model in the constructor as binding context and forwards tapped
 * list items that are SelfCertificationContact instances to it.
 */
using DalviZo;
using DorlaDex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Popups {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelfCertificationFormAutocompletePopupPage : BasePopup {

        public SelfCertificationFormAutocompletePopupPage(SelfCertificationFormAutocompletePopupPageVM viewModel) : base(false) {
            InitializeComponent();
            BindingContext = viewModel;
        }

        private void PreviousContactsListItemTapped(object sender, ItemTappedEventArgs e) {
            // Taps on items of any other type are ignored; the cast below throws if BindingContext
            // was replaced by another type.
            if (e.Item is SelfCertificationContact item) {
                ((SelfCertificationFormAutocompletePopupPageVM)BindingContext).OnPreviousContactsListItemTapped(item);
            }
        }
    }
}
