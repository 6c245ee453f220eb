/*
 * Code-behind for a XAML view compiled at build time, adding no logic beyond construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DorlaDex.Views.Base;

namespace DorlaDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HorseHealthTemperatureHalfDay : BaseContentView
    {
        public HorseHealthTemperatureHalfDay()
        {
            // Builds the controls from the paired XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
