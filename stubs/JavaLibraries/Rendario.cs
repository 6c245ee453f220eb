// Stands in for the Renvifen/Rendario reader SDK (pt.synozo.rendario.sdk): paired and discovered devices, connections and the reader's messages, told to the delegate.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Bluetooth;
using Java.Interop;

namespace JavaLibraries.Rendario
{
    [JavaClass("pt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice")]
    public sealed class RendarioSdkBluetoothDevice
    {
        public RendarioSdkBluetoothDevice(string address, string name) { Address = address; Name = name; }
        public string Address { get; }
        public string Name { get; }
    }

    [JavaClass("pt/synozo/rendario/sdk/model/RendarioSdkDeviceMessage")]
    public sealed class RendarioSdkDeviceMessage
    {
        public RendarioSdkDeviceMessage(RendarioSdkBluetoothDevice device, string message) { Device = device; Message = message; }
        public RendarioSdkBluetoothDevice Device { get; }
        public string Message { get; }
        public RendarioSdkBluetoothDevice Component1() => Device;
    }

    [JavaClass("pt/synozo/rendario/sdk/RenvifenScanService")]
    public sealed class RenvifenScanService
    {
        const string Sdk = "OMNIMAXSDK", List = "(Ljava/util/List;)V";
        readonly object @delegate;
        readonly Dictionary<string, (RendarioSdkBluetoothDevice device, Action<string> link)> connections = new Dictionary<string, (RendarioSdkBluetoothDevice, Action<string>)>();

        public RenvifenScanService(Application application, object @delegate) { this.@delegate = @delegate; }

        void Tell(string method, string sig, params object[] args) => JniDispatch.Invoke(@delegate, method, sig, args);

        bool Enabled()
        {
            if (BluetoothAdapter.DefaultAdapter.IsEnabled)
                return true;
            Tell("isBlutoothEnabledStateChanged", "(Z)V", false);
            return false;
        }

        static List<RendarioSdkBluetoothDevice> Describe(IEnumerable<BluetoothDevice> devices) => devices.Select(d => new RendarioSdkBluetoothDevice(d.Address, d.Name)).ToList();

        void ConnectionsChanged() => Tell("newDevicesConnections", List, connections.Values.Select(c => c.device).ToList());

        public void SearchPairedDevices()
        {
            if (Enabled())
                Tell("pairedDevicesListChanged", List, Describe(BluetoothAdapter.DefaultAdapter.BondedDevices));
        }

        public void StartScan()
        {
            if (!Enabled())
                return;
            Tell("isScanningStateChanged", "(Z)V", true);
            Tell("discoveredDevicesListChanged", List, Describe(BluetoothAdapter.DefaultAdapter.Devices));
            Tell("isScanningStateChanged", "(Z)V", false);
        }

        /// <summary>Only a reader that speaks this SDK connects; from then on each chip it reads comes as a message.</summary>
        public void ConnectToTheDevice(RendarioSdkBluetoothDevice device)
        {
            var reader = Readers.At(Sdk, device.Address);
            if (reader == null || connections.ContainsKey(device.Address) || !Enabled())
                return;
            Action<string> link = chip => Tell("didReceivedMessage", "(Lpt/synozo/rendario/sdk/model/RendarioSdkDeviceMessage;)V", new RendarioSdkDeviceMessage(device, chip));
            connections [device.Address] = (device, reader.Link = link);
            ConnectionsChanged();
        }

        /// <summary>The reader reads when the user holds it to a chip (Readers.Read); that message answers the command.</summary>
        public void SendScanCommand(RendarioSdkBluetoothDevice device) { }

        public void DisconnectTheDevice(RendarioSdkBluetoothDevice device)
        {
            if (!connections.Remove(device.Address, out var held))
                return;
            var reader = Readers.At(Sdk, device.Address);
            if (reader?.Link == held.link)
                reader.Link = null;
            ConnectionsChanged();
        }

        public void DisconnectAllCommand()
        {
            foreach (var c in connections.Values.ToList())
                DisconnectTheDevice(c.device);
        }
    }
}
