/*
 * Describes one supported Bluetooth reader as read from JSON by Newtonsoft.Json, each field bound
 * to its snake_case key through JsonProperty: naming and protocol data, the SDK it uses,
 * per-platform show and coming-soon flags, scan display text and a list of regex scans.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalviZo
{
    public class BluetoothDevice
    {
        [JsonProperty("device")]
        public string Name;

        [JsonProperty("protocol_string")]
        public string ProtocolString;

        [JsonProperty("device_name_on_android")]
        public string DeviceNameOnAndroid;

        [JsonProperty("sdk")]
        public string SDK;
        /// <summary>
        /// Derived on each read from the SDK string through ToSdkType; a null string or any
        /// unmatched key yields SdkType.Unknown.
        /// </summary>
        public SdkType SdkType => SDK?.ToSdkType() ?? SdkType.Unknown;

        [JsonProperty("is_ble")]
        public bool IsBLE;

        [JsonProperty("is_mfi")]
        public bool IsMFI;

        [JsonProperty("show_on_ios")]
        public bool ShowOniOS;

        [JsonProperty("show_on_android")]
        public bool ShowOnAndroid;

        [JsonProperty("coming_soon_ios")]
        public bool ComingSoonOniOS;

        [JsonProperty("coming_soon_android")]
        public bool ComingSoonOnAndroid;

        [JsonProperty("display_scan_key")]
        public string DisplayScanKey;

        [JsonProperty("display_scan_text")]
        public string DisplayScanTextByDefault;

        /// <summary>
        /// Initialized so the list is empty rather than null when the JSON has no regex key.
        /// </summary>
        [JsonProperty("regex")]
        public List<RegexScan> RegexList = new List<RegexScan>();

        public BluetoothDevice()
        {
            //Default constructor
        }
    }
}
