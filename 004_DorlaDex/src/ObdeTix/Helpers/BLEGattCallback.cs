using System;
using System.Text;
using Android.Bluetooth;

namespace ObdeTix.Helpers
{
    /// <summary>
    /// Reads the microchip from a BLE reader once its GATT connection is up: every characteristic
    /// that notifies is listened to, and the first non-blank value it sends is the chip id.
    /// </summary>
    public class BLEGattCallback : BluetoothGattCallback
    {
        /// <summary>
        /// The connection of the reader being scanned with, so it can be closed from BluetoothHelper.
        /// </summary>
        public static BluetoothGatt BluetoothGatt { get; set; }

        /// <summary>
        /// Set once the reader was found by the scan; connection events before that are ignored.
        /// </summary>
        public static bool ListenToBLEConnectedCallback { get; set; }

        readonly Action<string> _chipIdFound;
        readonly Action _noChipId;
        readonly Action _cancelled;
        bool _finished;

        public BLEGattCallback(Action<string> chipIdFound, Action noChipId, Action cancelled)
        {
            _chipIdFound = chipIdFound;
            _noChipId = noChipId;
            _cancelled = cancelled;
        }

        public override void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState)
        {
            base.OnConnectionStateChange(gatt, status, newState);
            if (!ListenToBLEConnectedCallback)
                return;

            if (newState == ProfileState.Connected)
            {
                gatt.DiscoverServices();
            }
            else if (newState == ProfileState.Disconnected)
            {
                // The reader went away without sending a chip id.
                Finish(_noChipId);
            }
        }

        public override void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status)
        {
            base.OnServicesDiscovered(gatt, status);
            foreach (var service in gatt.Services)
            {
                foreach (var characteristic in service.Characteristics)
                {
                    if ((characteristic.Properties & GattProperty.Notify) != 0)
                    {
                        gatt.SetCharacteristicNotification(characteristic, true);
                    }
                }
            }
        }

        public override void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
        {
            base.OnCharacteristicChanged(gatt, characteristic);
            var chipId = Encoding.ASCII.GetString(characteristic.GetValue() ?? new byte[0]).Trim('\0', '\r', '\n', ' ');
            if (!string.IsNullOrWhiteSpace(chipId) && !_finished)
            {
                _finished = true;
                ListenToBLEConnectedCallback = false;
                _chipIdFound?.Invoke(chipId);
            }
        }

        public void OnCancelled()
        {
            Finish(_cancelled);
        }

        void Finish(Action outcome)
        {
            if (_finished)
                return;
            _finished = true;
            ListenToBLEConnectedCallback = false;
            outcome?.Invoke();
        }
    }
}
