/*
 * Lists the Bluetooth readers configured for the running platform and connects to or disconnects
 * from one at a time. RefreshPageAsync rebuilds _devices from BluetoothHelper, marking a reader
 * connected when BluetoothHelper.BluetoothConnected is set and its name matches LastUsedDevice.
 * UpdateReadersList then copies _devices into the bound Readers collection on the main thread,
 * with the connected reader first. ConnectAsync first disconnects the reader already marked
 * connected, with that alert suppressed, and then asks the scan service to connect, so a failure
 * yields one alert. The commands wrap both operations in the shared loader.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ObdeTix.Extensions;
using ObdeTix.Helpers;
using DalviZo;
using DorlaDex.Interfaces;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    public class ManageExternalReadersVM : BaseViewModel
    {
        #region Services
        /// <summary>
        /// Both services are looked up through DependencyService on every access instead of being
        /// stored.
        /// </summary>
        private DalviZo.Interfaces.ILocationService _locationService => DependencyService.Get<DalviZo.Interfaces.ILocationService>();
        private IScanHorseService _scanHorseService => DependencyService.Get<IScanHorseService>();
        #endregion

        /// <summary>
        /// Readers is the bound collection and is changed only on the main thread. _devices is the
        /// working list that RefreshPageAsync fills. Both hold the same ReaderVM objects, so
        /// setting IsConnected on one shows in the other.
        /// </summary>
        private ObservableCollection<ReaderVM> _readers = new ObservableCollection<ReaderVM>();
        private List<ReaderVM> _devices = new List<ReaderVM>();

        #region ViewModel Properties
        /// <summary>
        /// The loader's cancel button calls CancelConnection for the same reader name. ConnectAsync
        /// also passes HideLoaderOnMainThread to the scan service, and the loader is hidden again
        /// once ConnectAsync returns.
        /// </summary>
        public Command<string> ConnectCommand =>
            new Command<string>(async (readerName) =>
            {
                ShowLoaderOnMainThread(cancelActionTitle: "loader_cancel_button_title".t(),
                    cancelAction: () => CancelConnection(readerName));

                await ConnectAsync(readerName);

                HideLoaderOnMainThread();
            });

        public Command<string> DisconnectCommand =>
            new Command<string>(async (readerName) =>
            {
                ShowLoaderOnMainThread();
                await DisconnectAsync(readerName);
                HideLoaderOnMainThread();
            });

        public Command OpenHelpCommand => new Command(
            async () =>
            {
                try
                {
                    await Xamarin.Essentials.Launcher.OpenAsync(ScannersHelpLink);
                }
                catch (Exception) { } // Failing to open the help link must not display an error popup
            });
        #endregion

        #region Labels
        public string CouldntConnectReaderLabel => "couldnt_connect_reader".t();
        public string CouldntDisconnectReaderLabel => "couldnt_disconnect_reader".t();
        public string SuccessConnectReaderLabel => "connect_reader_success".t();
        public string SuccessDisconnectReaderLabel => "disconnect_reader_success".t();
        public string OkLabel => "ok".t();
        public string NeedHelpLabel => "login_need_help".t();
        public string ScannersHelpLink => "scanners_help_link".t();
        #endregion

        public ObservableCollection<ReaderVM> Readers => _readers;
        /// <summary>
        /// True only when the link text is non-empty and not equal to the key name
        /// 'scanners_help_link' itself.
        /// </summary>
        public bool ShowHelpButton => !string.IsNullOrEmpty(ScannersHelpLink) && ScannersHelpLink != "scanners_help_link" ? true : false;

        #region Methods

        /// <summary>
        /// Clears and refills Readers with one main-thread call per item, then moves the first
        /// connected reader to index 0. For example, with A, B, C where only C is connected, the
        /// list ends as C, A, B.
        /// </summary>
        async Task UpdateReadersList()
        {
            await Device.InvokeOnMainThreadAsync(Readers.Clear);
            foreach (var device in _devices)
                await Device.InvokeOnMainThreadAsync(() => Readers.Add(device));

            var connectedReaderVM = Readers.FirstOrDefault(device => device.IsConnected);

            if (connectedReaderVM != null)
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    int oldIndex = Readers.IndexOf(connectedReaderVM);

                    Readers.Move(oldIndex, 0);
                });
        }

        public override async Task RefreshPageAsync()
        {
            _devices.Clear();
            var bluetoothDevicesForCurrentPlatform = new List<BluetoothDevice>();

            // On a platform other than Android or iOS the list stays empty, so Readers ends up
            // empty.
            if (Device.RuntimePlatform == Device.Android)
                bluetoothDevicesForCurrentPlatform = BluetoothHelper.BluetoothReaderHelper.BluetoothDevicesForAndroid;
            else if (Device.RuntimePlatform == Device.iOS)
                bluetoothDevicesForCurrentPlatform = BluetoothHelper.BluetoothReaderHelper.BluetoothDevicesForIOS;

            bluetoothDevicesForCurrentPlatform?.ForEach(device =>
            {
                var comingSoon = Device.RuntimePlatform == Device.Android ? device.ComingSoonOnAndroid : device.ComingSoonOniOS;

                // IsConnected comes from BluetoothHelper's static state, not from earlier ReaderVM
                // objects, since _devices was cleared above.
                var readerVM = new ReaderVM()
                {
                    Name = device?.Name,
                    BluetoothDevice = device,
                    IsConnected = BluetoothHelper.BluetoothConnected
                                  && BluetoothHelper.LastUsedDevice != null
                                  && BluetoothHelper.LastUsedDevice.Name == device?.Name,
                    ComingSoonLabelIsVisible = comingSoon
                };

                _devices.Add(readerVM);
            });

            await UpdateReadersList();
        }
        #endregion
        /// <summary>
        /// Finds the reader by name in _devices and asks the scan service to cancel connecting to
        /// its device.
        /// </summary>
        void CancelConnection(string readerName)
        {
            var deviceVM = _devices
                .Where(readerVM => readerVM.Name == readerName)
                .FirstOrDefault();

            _scanHorseService.CancelConnection(deviceVM.BluetoothDevice);
        }

        public async Task ConnectAsync(string readerName)
        {
            // Without location access, the location message is shown and the method returns before
            // any connection attempt or failure alert.
            var hasLocationAccess = await _locationService.HasLocationAccess();

            if(!hasLocationAccess)
            {
                _locationService.ShowLocationRequiredMessage();
                return;
            }

            bool connectionSuccess = false;
            try
            {
                var connectedDeviceVM = _devices.Where(readerVM => readerVM.IsConnected).FirstOrDefault();

                // With no connected reader the name is null, so DisconnectAsync finds no match and
                // returns true, and connecting goes ahead. A failed disconnect skips connecting
                // and ends in the connect-failure alert below.
                var disconectionSuccesful = await DisconnectAsync(connectedDeviceVM?.Name, dontDisplayErrorAlert: true);

                if(disconectionSuccesful)
                {
                    var reader = _devices.Where(readerVM => readerVM.Name == readerName).FirstOrDefault();

                    if (reader != null)
                    {
                        var result = await _scanHorseService.ConnectToBluetoothOrBleDevice(reader.BluetoothDevice, HideLoaderOnMainThread);

                        // On failure, a non-empty service message is shown in its own alert. Since
                        // connectionSuccess stays false, the connect-failure alert below is shown
                        // as well.
                        if (result.Success)
                        {
                            connectionSuccess = true;
                            reader.IsConnected = true;

                            // Setting the BluetoothHelper flag lets a later RefreshPageAsync
                            // restore this state, together with the LastUsedDevice name check.
                            BluetoothHelper.BluetoothConnected = true;
                        }
                        else if (!string.IsNullOrWhiteSpace(result.Message))
                            Device.BeginInvokeOnMainThread(
                                () => _nativeFeaturesService.ShowAlertView(string.Empty, result.Message));
                    }

                    await UpdateReadersList();
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            // Every path that reaches here without success, including a caught exception, shows
            // one alert with the reader name as format argument 0.
            if (!connectionSuccess)
            {
                string alertMessage = string.Format(CouldntConnectReaderLabel, readerName);
                Device.BeginInvokeOnMainThread(
                    () => Xamarin.Forms.Application.Current.MainPage.DisplayAlert(string.Empty, alertMessage, OkLabel));
            }

        }

        /// <summary>
        /// This allows the connect function to get a result and not display anything
        /// So the alert results is displayed once
        /// </summary>
        /// <param name="readerName"></param>
        /// <returns></returns>
        public async Task<bool> DisconnectAsync(string readerName, bool dontDisplayErrorAlert = false)
        {
            bool disconnectionSuccessful = false;

            string alertMessage = string.Format(CouldntDisconnectReaderLabel, readerName);

            try
            {
                var reader = Readers.Where(readerVM => readerVM.Name == readerName).FirstOrDefault();

                // A reader that is not found, or is not marked connected, counts as already
                // disconnected.
                if (reader != null && reader.IsConnected)
                {
                    // Only a successful service result clears IsConnected. A failed one leaves the
                    // reader marked connected and triggers the alert unless the caller suppressed
                    // it.
                    var result = await _scanHorseService.DisconnectFromBluetoothOrBleDevice(reader.BluetoothDevice);

                    if (result.Success)
                    {
                        disconnectionSuccessful = true;
                        reader.IsConnected = false;
                    }

                }
                else
                    disconnectionSuccessful = true;

                await UpdateReadersList();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            if (!disconnectionSuccessful   // Display alert error only if the user failed to disconnect from a BT device
                && !dontDisplayErrorAlert) // and if the caller didn't ask to hide it
                Device.BeginInvokeOnMainThread(
                    () => Xamarin.Forms.Application.Current.MainPage.DisplayAlert(string.Empty, alertMessage, OkLabel));

            return disconnectionSuccessful;
        }

    }

}
