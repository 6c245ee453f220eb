/*
 * Supplies the Bluetooth device list by returning Config.BtDevices itself, so callers get that
 * same list instance, not a copy.
 */
using System.Collections.Generic;

namespace DalviZo
{
    public class BluetoothReaderRepository : IBluetoothReaderRepository
    {
        public BluetoothReaderRepository()
        {

        }

        public List<BluetoothDevice> GetBluetoothDeviceList()
        {
            return Config.BtDevices;
        }
    }
}
