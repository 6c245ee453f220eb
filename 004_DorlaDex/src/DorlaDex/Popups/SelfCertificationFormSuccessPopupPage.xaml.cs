/*
 * Popup page whose XAML bindings read from a view model built from the given show and horse.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DorlaDex.Popups;
using DalviZo;
using DorlaDex.ViewModels;

namespace DorlaDex.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelfCertificationFormSuccessPopupPage : BasePopup
    {
        public SelfCertificationFormSuccessPopupPage(Show show, Horse horse) : base(false)
        {
            InitializeComponent();
            // Each new page gets its own view model, so nothing is shared between popups.
            BindingContext = new SelfCertificationFormSuccessPopupPageVM(show, horse);
        }
    }
}
