/*
 * Xamarin.Forms view whose XAML layout is compiled ahead of time and loaded on construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TemperatureCheckOverviewView : Base.BaseContentView
    {
        public TemperatureCheckOverviewView()
        {
            // Builds the controls declared in the paired XAML; named elements stay null until this
            // runs.
            InitializeComponent();
        }
    }
}
