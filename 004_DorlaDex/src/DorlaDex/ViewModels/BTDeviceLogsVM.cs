/*
 * Loads the saved Bluetooth scan logs through BluetoothHelper when the page refreshes and exposes
 * them, newest first, as a bindable list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ObdeTix.Helpers;
using DalviZo.RENDARIO;

namespace DorlaDex.ViewModels
{
    public class BTDeviceLogsVM : BaseViewModel
    {
        List<BluetoothDeviceLog> _logs = new List<BluetoothDeviceLog>();
        public List<BluetoothDeviceLog> Logs
        {
            get
            {
                return _logs;
            }
            set
            {
                SetProperty(ref _logs, value);
            }
        }
        public override async Task RefreshPageAsync()
        {
            var logs = await BluetoothHelper.GetSavedBTScanLogs();

            // When the helper returns null or an empty list, Logs keeps its previous contents and
            // is not cleared.
            if (logs != null && logs.Any())
                //Order from newest to oldest
                Logs = logs.OrderByDescending(log => log.ScanDate.Ticks).ToList();
        }
    }
}
