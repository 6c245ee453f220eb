using Xamarin.Forms.Xaml;

namespace DorlaDex.Views
{
    /// <summary>
    /// External reader badge: "connected" or "not connected" in its colour; a tap opens the page
    /// that manages the readers. Its BindingContext is a BluetoothStatusVM.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BluetoothStatusView : Base.BaseContentView
    {
        public BluetoothStatusView()
        {
            InitializeComponent();
        }
    }
}
