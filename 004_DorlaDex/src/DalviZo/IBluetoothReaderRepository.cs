using System.Collections.Generic;

namespace DalviZo
{
    /// <summary>
    /// Reader list source behind BluetoothReaderService.
    /// </summary>
    public interface IBluetoothReaderRepository
    {
        List<BluetoothDevice> GetBluetoothDeviceList();
    }
}
