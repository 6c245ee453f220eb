/*
 * Builds the device lists shown in a Bluetooth reader picker from the list held by a
 * BluetoothReaderService that the constructor creates. Each platform property filters the
 * service's devices by their show flag for that platform, puts devices that are not marked coming
 * soon ahead of those that are, and sorts each group by name. OrderBluetoothDevices then moves the
 * device whose trimmed name matches the last-used device to the front, and stores that entry back
 * on the service as the last-used device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Bluetooth;
using DalviZo;

namespace ObdeTix.Helpers
{
    public class BluetoothReaderHelper
    {
        public BluetoothReaderService bluetoothService;

        public BluetoothReaderHelper()
        {
            bluetoothService = new BluetoothReaderService(new BluetoothReaderRepository());
        }

        public DalviZo.BluetoothDevice LastUsedDevice
        {
            get { return bluetoothService.LastBluetoothDeviceUsed; }
            set { bluetoothService.LastBluetoothDeviceUsed = value; }
        }

        /// <summary>
        /// Sorting by the bool puts false before true. For example, A (coming soon), B and C become
        /// B, C, A, and if C was last used the result is C, B, A.
        /// </summary>
        public List<DalviZo.BluetoothDevice> BluetoothDevicesForAndroid
        {
            get
            {
                return OrderBluetoothDevices(bluetoothService.BluetoothDeviceList
                    .Where(btDevice => btDevice.ShowOnAndroid)
                    .OrderBy(cur => cur.ComingSoonOnAndroid)
                    .ThenBy(cur => cur.Name)
                    .ToList());
            }
        }

        public List<DalviZo.BluetoothDevice> BluetoothDevicesForIOS
        {
            get
            {
                return OrderBluetoothDevices(bluetoothService.BluetoothDeviceList
                    .Where(btDevice => btDevice.ShowOniOS)
                    .OrderBy(cur => cur.ComingSoonOniOS)
                    .ThenBy(cur => cur.Name)
                    .ToList());
            }
        }

        /// <summary>
        /// Will ensure that the last BT device used is displayed on top of the list
        /// </summary>
        /// <param name="bluetoothDevices"></param>
        /// <returns></returns>
        List<DalviZo.BluetoothDevice> OrderBluetoothDevices(List<DalviZo.BluetoothDevice> bluetoothDevices)
        {
            if (!string.IsNullOrEmpty(bluetoothService.LastBluetoothDeviceUsed?.Name))
            {
                // The match is searched in a copy, so the entry survives the RemoveAll below,
                // which changes the caller's list.
                List<DalviZo.BluetoothDevice> bluetoothDevicesCopy = new List<DalviZo.BluetoothDevice>(bluetoothDevices);

                string lastBtDeviceName = bluetoothService.LastBluetoothDeviceUsed?.Name;

                // Every device Name must be non-null here, because it is trimmed before comparing.
                DalviZo.BluetoothDevice firstElementOfTheList = bluetoothDevicesCopy.FirstOrDefault(device => device.Name.Trim() == lastBtDeviceName.Trim());
                if (firstElementOfTheList != null)
                {
                    // Removes every entry with the matching trimmed name, so duplicates collapse
                    // to the single entry put back at index 0.
                    bluetoothDevices.RemoveAll(device => device.Name.Trim() == bluetoothService.LastBluetoothDeviceUsed.Name.Trim());
                    bluetoothDevices.Insert(0, firstElementOfTheList);
                    // Stores the list's own entry, replacing the previous last-used object.
                    bluetoothService.LastBluetoothDeviceUsed = bluetoothDevices.FirstOrDefault();
                }
            }

            return bluetoothDevices;
        }
    }
}
