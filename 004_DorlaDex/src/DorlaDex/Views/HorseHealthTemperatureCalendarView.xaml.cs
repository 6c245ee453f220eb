/*
 * Loads the view's XAML markup, then, on each binding context change under iOS with right-to-left
 * flow, mirrors the calendar's two title arrows.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HorseHealthTemperatureCalendarView
    {
        public HorseHealthTemperatureCalendarView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (Device.FlowDirection == FlowDirection.RightToLeft && Device.RuntimePlatform == "iOS")
            {
                // A 180-degree Y rotation flips each arrow horizontally, and the chained
                // assignment sets both arrows to the same angle.
                TemperaturesCalendar.TitleRightArrow.RotationY = TemperaturesCalendar.TitleLeftArrow.RotationY = 180;
            }  
        }
    }
}
