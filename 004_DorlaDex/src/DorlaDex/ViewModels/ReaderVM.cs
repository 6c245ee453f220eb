/*
 * Holds one Bluetooth reader's display state. The IsConnected and ComingSoonLabelIsVisible setters
 * also raise change notifications for the computed Status, BackgroundColor and
 * ConnectButtonIsVisible, so bound views refresh together.
 */
using ObdeTix.Extensions;
using DalviZo;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    public class ReaderVM : BaseViewModel
    {
        /// <summary>
        /// This is a public field, not a property, so it takes no part in change notification.
        /// </summary>
        public BluetoothDevice BluetoothDevice;
        public string ConnectLabel => "connect".t();
        public string ConnectedLabel => "connected".t();
        public string Name { get; set; }
        public string Status => IsConnected ? ConnectedLabel : ConnectLabel;
        public Color BackgroundColor => IsConnected ? HorseAppConnected : HorseAppNotConnectedButton;
        /// <summary>
        /// A reader marked coming soon never shows its connect button.
        /// </summary>
        public bool ConnectButtonIsVisible => !ComingSoonLabelIsVisible;

        bool _comingSoonLabelIsVisible;
        public bool ComingSoonLabelIsVisible
        {
            get { return _comingSoonLabelIsVisible; }
            set
            {
                SetProperty(ref _comingSoonLabelIsVisible, value);
                OnPropertyChanged(nameof(ConnectButtonIsVisible));
            }
        }

        public string ComingSoon => "bt_device_coming_soon".t();

        bool _isConnected;
        public bool IsConnected
        {
            get
            {
                return _isConnected;
            }
            set
            {
                SetProperty(ref _isConnected, value);
                OnPropertyChanged(nameof(Status));
                OnPropertyChanged(nameof(BackgroundColor));
            }
        }
    }
}
