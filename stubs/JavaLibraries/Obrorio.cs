// Stands in for the V8m reader SDK (com.obrorio.v8msdk): the connection to a V8m reader and its scans, told to the registered callbacks.
using System;
using System.Linq;
using Android.Bluetooth;
using Android.Content;
using Java.Interop;

namespace JavaLibraries.Obrorio
{
    [JavaClass("com/obrorio/v8msdk/Xpdr")]
    public sealed class Xpdr
    {
        public Xpdr(string id) { Id = id; }
        public string Id { get; }
    }

    [JavaClass("com/obrorio/v8msdk/ScanData")]
    public sealed class ScanData
    {
        public ScanData(Xpdr xpdr) { Xpdr = xpdr; }
        public Xpdr Xpdr { get; }
    }

    [JavaClass("com/obrorio/v8msdk/ScanResult")]
    public sealed class ScanResult
    {
        public ScanResult(ScanData scan) { Scan = scan; }
        public ScanData Scan { get; }
    }

    [JavaClass("com/obrorio/v8msdk/ReaderInterface")]
    public sealed class ReaderInterface
    {
        const string Sdk = "V8MSDK", Package = "com/obrorio/v8msdk/";
        object callbacks;
        Reader connected;
        Action<string> link;

        void Tell(string method, string sig, params object[] args) => JniDispatch.Invoke(callbacks, method, sig, args);

        void Tell(string method, string enumClass, string constant) => Tell(method, $"(L{Package}{enumClass};)V", JavaEnumConstant.Get(Package + enumClass, constant));

        public void SetCallbacks(object callbacks) => this.callbacks = callbacks;

        public bool IsConnected => connected != null;

        /// <summary>Connects to the first V8m reader in range; each chip it then reads comes as a scan result.</summary>
        public void ConnectToReader(Context context, string title)
        {
            if (!BluetoothAdapter.DefaultAdapter.IsEnabled) {
                Tell("btError", "V8mBluetoothError", "bluetoothDisabled");
                return;
            }
            Tell("connecting", "()V");
            var reader = Readers.Of(Sdk).FirstOrDefault();
            if (reader == null) {
                Tell("connectionError", "V8mConnectionError", "connectionTimeout");
                return;
            }
            DisconnectFromReader();
            connected = reader;
            reader.Link = link = chip => Tell("scan", $"(L{Package}ScanResult;Z)V", new ScanResult(new ScanData(new Xpdr(chip))), false);
            Tell("connected", "()V");
        }

        /// <summary>The reader reads when the user holds it to a chip (Readers.Read); without a connection the scan fails.</summary>
        public void Scan()
        {
            if (connected == null)
                Tell("scanFailure", "()V");
        }

        public void DisconnectFromReader()
        {
            if (connected != null && connected.Link == link)
                connected.Link = null;
            connected = null;
        }
    }
}
