using System;
using Newtonsoft.Json;

namespace DalviZo.RENDARIO
{
    /// <summary>
    /// One Bluetooth scan record, keeping both the raw and the successfully read data.
    /// </summary>
    public class BluetoothDeviceLog
    {
        [JsonProperty("device_name")]
        public string DeviceName { get; set; }
        [JsonProperty("raw_data_scanned")]
        public string RawDataScanned { get; set; }
        [JsonProperty("success_data_scanned")]
        public string SuccessDataScanned { get; set; }
        [JsonProperty("scan_date")]
        public DateTime ScanDate { get; set; }
        /// <summary>
        /// The two platform flags are set independently; nothing here keeps them exclusive.
        /// </summary>
        [JsonProperty("is_ios")]
        public bool IsiOS { get; set; }
        [JsonProperty("is_android")]
        public bool IsAndroid { get; set; }

        /// <summary>
        /// "F" is the full date and time pattern of the current culture; with no JsonIgnore it is
        /// serialized as well.
        /// </summary>
        public String ScanDateString => ScanDate.ToString("F");

        /// <summary>
        /// The constructor JSON reading uses; Newtonsoft matches its parameters to JSON values by
        /// name.
        /// </summary>
        [JsonConstructor]
        public BluetoothDeviceLog(string deviceName, string rawDataScanned, string successDataScanned, DateTime scanDate, bool isiOS, bool isAndroid)
        {
            DeviceName = deviceName;
            RawDataScanned = rawDataScanned;
            SuccessDataScanned = successDataScanned;
            ScanDate = scanDate;
            IsiOS = isiOS;
            IsAndroid = isAndroid;
        }

        /// <summary>
        /// A log entry written now on Android, with no successful read.
        /// </summary>
        public BluetoothDeviceLog(string deviceName, string rawDataScanned) : this(deviceName, rawDataScanned, null, DateTime.UtcNow, false, true)
        {
        }
    }
}
