/*
 * Gives access to the supported Bluetooth readers and remembers the last one used. The device list
 * is fetched from the injected repository on first read and then cached. The last device is kept
 * in Xamarin.Essentials Preferences as a JSON string under a fixed key and is rebuilt on every
 * read.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace DalviZo
{
    public class BluetoothReaderService
    {
        private IBluetoothReaderRepository BluetoothReaderRepository;

        private List<BluetoothDevice> bluetoothDeviceList;
        public List<BluetoothDevice> BluetoothDeviceList
        {
            get
            {
                // Only a null cache triggers a fetch, so a repository that returns null is asked
                // again on the next read.
                if (bluetoothDeviceList == null)
                    bluetoothDeviceList = BluetoothReaderRepository.GetBluetoothDeviceList();
                return bluetoothDeviceList;
            }
        }

        public BluetoothDevice LastBluetoothDeviceUsed
        {
            get
            {
                try
                {
                    // Each read deserializes a fresh instance, so changes made to the returned
                    // object are not stored unless it is assigned back.
                    string lastBtDeviceString = Preferences.Get("LastBluetoothDeviceKey", null);
                    if (lastBtDeviceString == null)
                        return null;

                    return JsonConvert.DeserializeObject<BluetoothDevice>(lastBtDeviceString); //Might throw an exception, but never mind, we're okay with it
                }
                catch (JsonSerializationException)
                {
                    return null;
                }
            }
            set
            {
                if (value == null)
                    Preferences.Set("LastBluetoothDeviceKey", null);

                Preferences.Set("LastBluetoothDeviceKey", JsonConvert.SerializeObject(value));
            }
        }

        public BluetoothReaderService(IBluetoothReaderRepository bluetoothReaderRepository)
        {
            this.BluetoothReaderRepository = bluetoothReaderRepository;
        }
    }
}
