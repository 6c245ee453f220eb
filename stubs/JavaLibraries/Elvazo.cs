// Stands in for the Valbelio scanner SDK (com.elvazo.scannersdk): the compatible paired scanners, the connection and the reads pushed to the listener.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Bluetooth;
using Android.Content;
using Java.Interop;

namespace JavaLibraries.Elvazo
{
    [JavaClass("com/elvazo/scannersdk/BluetoothScanner")]
    public sealed class BluetoothScanner
    {
        public BluetoothScanner(BluetoothDevice device, string type) { Device = device; Type = type; }
        public BluetoothDevice Device { get; }
        public string Name => Device.Name;
        public string Type { get; }
    }

    [JavaClass("com/elvazo/scannersdk/MicrochipScan")]
    public sealed class MicrochipScan
    {
        readonly string temperature;
        public MicrochipScan(string microchip, string temperature, long timestamp) { Microchip = microchip; this.temperature = temperature; Timestamp = timestamp; }
        public string Microchip { get; }
        public long Timestamp { get; }
        public override string ToString() => $"{Microchip} ({temperature ?? "no temperature"}) at {Timestamp}";
    }

    [JavaClass("com/elvazo/scannersdk/ScanService")]
    public sealed class ScanService
    {
        const string Sdk = "VALBELIOSDK";
        static ScanService instance;
        object listener;
        Reader connected;
        Action<string> link;
        public bool SecureSocket;

        public ScanService(object listener) { this.listener = listener; }

        public static ScanService GetInstance(object listener)
        {
            instance ??= new ScanService(listener);
            instance.listener = listener;
            return instance;
        }

        void Tell(string method, string sig, params object[] args) => JniDispatch.Invoke(listener, method, sig, args);

        void Status(string name) => Tell("updateStatus", "(Lcom/elvazo/scannersdk/ScanServiceListener$ConnectionStatus;)V", JavaEnumConstant.Get("com/elvazo/scannersdk/ScanServiceListener$ConnectionStatus", name));

        public bool InitializeBluetooth(Context context) => BluetoothAdapter.DefaultAdapter.IsEnabled;

        /// <summary>The paired (classic) readers that speak this SDK, each with the scanner type it reports.</summary>
        public List<BluetoothScanner> CompatiblePairedDevices => Readers.Of(Sdk).Where(r => !r.Device.IsBle).Select(r => new BluetoothScanner(r.Device, r.Protocol)).ToList();

        public bool IsConnected => connected != null;

        public void Connect(BluetoothScanner scanner, bool secure)
        {
            Disconnect();
            Status("CONNECTING");
            var reader = scanner?.Device == null ? null : Readers.At(Sdk, scanner.Device.Address);
            if (reader == null) {
                Tell("notifyDeviceNotFound", "()V");
                return;
            }
            if (!BluetoothAdapter.DefaultAdapter.IsEnabled) {
                Tell("notifyConnectFailure", "()V");
                return;
            }
            connected = reader;
            reader.Link = link = chip => Tell("didReceiveScan", "(Lcom/elvazo/scannersdk/MicrochipScan;)V", new MicrochipScan(chip, null, Java.Lang.JavaSystem.CurrentTimeMillis()));
            Status("CONNECTED");
        }

        public void Disconnect()
        {
            if (connected != null && connected.Link == link)
                connected.Link = null;
            connected = null;
        }
    }
}
