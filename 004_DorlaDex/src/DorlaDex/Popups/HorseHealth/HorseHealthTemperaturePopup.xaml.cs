/*
 * Popup view whose compiled XAML layout is bound to a horse health temperature view model supplied
 * by its caller.
 */
using DorlaDex.ViewModels.HorseHealth;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Popups.HorseHealth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HorseHealthTemperaturePopup : BasePopup
    {
        public HorseHealthTemperaturePopup(HorseHealthTemperaturePopupVM popupVM) : base(false)
        {
            InitializeComponent();
            // Bindings declared in the XAML take their data from this injected view model.
            BindingContext = popupVM;
        }
    }
}
