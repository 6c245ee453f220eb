/*
 * Exposes the Bluetooth connection state for binding. The flag is read from
 * BluetoothHelper.BluetoothConnected once at construction and again on each Update, which both
 * event handlers call. Setting IsConnected also raises change notices for Status, BackgroundColor
 * and FontColor, so views bound to them redraw together. The command opens the external readers
 * page through a service looked up when it runs.
 */
using ObdeTix.Extensions;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    public class BluetoothStatusVM : BaseViewModel
    {
        bool _isConnected;
        public string ConnectedLabel => "connected".t();
        public string NotConnectedLabel  = "not_connected".t();

        public bool IsConnected
        {
            get { return _isConnected; }
            set
            {
                // The three derived getters raise no notices of their own, so they are raised
                // here, and they are raised even when the value has not changed.
                SetProperty(ref _isConnected, value);
                OnPropertyChanged(nameof(Status));
                OnPropertyChanged(nameof(BackgroundColor));
                OnPropertyChanged(nameof(FontColor));
            }
        }

        public string Status => IsConnected ? ConnectedLabel : NotConnectedLabel;


        public Color BackgroundColor => IsConnected ? HorseAppConnected : HorseAppNotConnected;

        public Color FontColor => IsConnected ? Color.White : Color.FromHex("#333");
        

        public Command OpenExternalReadersPageCommand
        {
            get
            {
                return new Command(
                     () => _scanHorseService.OpenManageExternalReadersPage()
                    );
            }
        }

        /// <summary>
        /// Looked up from DependencyService on each access rather than stored.
        /// </summary>
        private DorlaDex.Interfaces.IScanHorseService _scanHorseService => DependencyService.Get<DorlaDex.Interfaces.IScanHorseService>();

        public BluetoothStatusVM()
        {
            // Sets the field directly, so no change notice is raised while the object is being
            // built.
            _isConnected = ObdeTix.Helpers.BluetoothHelper.BluetoothConnected;
        }

        public void Update()
        {
            IsConnected = ObdeTix.Helpers.BluetoothHelper.BluetoothConnected;
        }

        public void OnConnectedEvent(object sender, System.EventArgs e)
        {
            Update();
        }
        public void OnDisconnectedEvent(object sender, System.EventArgs e)
        {
            Update();
        }
    }

}
