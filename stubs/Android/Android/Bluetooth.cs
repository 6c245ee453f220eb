// Stand-in for Android.Bluetooth(.LE): the phone's adapter with the readers the host pairs; a reader's data reaches the app through its RFCOMM socket or its BLE notifications.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Android.Bluetooth.LE;
using Android.Content;
using Android.Runtime;

namespace Android.Bluetooth
{
    public enum GattStatus { Success = 0, Failure = 257 }
    public enum ProfileState { Disconnected = 0, Connecting = 1, Connected = 2, Disconnecting = 3 }
    [Flags] public enum GattProperty { Read = 2, Write = 8, Notify = 16 }

    [Register("android/bluetooth/BluetoothAdapter", DoNotGenerateAcw = true)]
    public sealed class BluetoothAdapter : Java.Lang.Object
    {
        readonly List<BluetoothDevice> devices = new List<BluetoothDevice>();

        public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter();
        public bool IsEnabled { get; set; } = true;
        public BluetoothLeScanner BluetoothLeScanner { get; } = new BluetoothLeScanner();
        public ICollection<BluetoothDevice> BondedDevices { get { lock (devices) return devices.Where(d => !d.IsBle).ToList(); } }
        /// <summary>Every reader the host set up: paired classic ones and advertising BLE ones.</summary>
        public IReadOnlyList<BluetoothDevice> Devices { get { lock (devices) return devices.ToList(); } }

        /// <summary>The host sets up a reader: a paired classic device, or a BLE device that advertises its name.</summary>
        public BluetoothDevice AddDevice(string name, string address, bool ble)
        {
            var device = new BluetoothDevice(name, address, ble);
            lock (devices) devices.Add(device);
            return device;
        }

        /// <summary>The host unpairs a reader: the phone no longer sees it.</summary>
        public void RemoveDevice(BluetoothDevice device) { lock (devices) devices.Remove(device); }
    }

    [Register("android/bluetooth/BluetoothDevice", DoNotGenerateAcw = true)]
    public sealed class BluetoothDevice : Java.Lang.Object
    {
        readonly List<BluetoothSocket> sockets = new List<BluetoothSocket>();
        readonly List<BluetoothGatt> gatts = new List<BluetoothGatt>();

        internal BluetoothDevice(string name, string address, bool ble) { Name = name; Address = address; IsBle = ble; }
        public string Name { get; }
        public string Address { get; }
        public bool IsBle { get; }
        public BluetoothClass BluetoothClass { get; } = new BluetoothClass();

        /// <summary>What the reader sends (a read chip): to its open sockets and its subscribed BLE characteristics. False when none takes it.</summary>
        public bool Transmit(byte[] data)
        {
            List<BluetoothSocket> s; List<BluetoothGatt> g;
            lock (sockets) s = sockets.Where(x => x.IsConnected).ToList();
            lock (gatts) g = gatts.ToList();
            foreach (var socket in s) socket.Receive(data);
            return g.Count(gatt => gatt.Notify(data)) + s.Count > 0;
        }

        /// <summary>The hidden createRfcommSocket(int) the app reaches through Java reflection.</summary>
        public BluetoothSocket CreateRfcommSocket(int channel)
        {
            // The channel is ignored.
            var socket = new BluetoothSocket(this);
            lock (sockets) sockets.Add(socket);
            return socket;
        }

        public BluetoothGatt ConnectGatt(Context context, bool autoConnect, BluetoothGattCallback callback)
        {
            // Context and autoConnect are ignored, and nothing connects until Connect is called.
            // Android's connectGatt starts connecting at once.
            var gatt = new BluetoothGatt(this, callback);
            lock (gatts) gatts.Add(gatt);
            return gatt;
        }

        internal void Forget(BluetoothGatt gatt) { lock (gatts) gatts.Remove(gatt); }
        public override string ToString() => Address;
    }

    [Register("android/bluetooth/BluetoothClass", DoNotGenerateAcw = true)]
    public sealed class BluetoothClass : Java.Lang.Object { }

    [Register("android/bluetooth/BluetoothSocket", DoNotGenerateAcw = true)]
    public sealed class BluetoothSocket : Java.Lang.Object
    {
        readonly Channel<byte[]> incoming = Channel.CreateUnbounded<byte[]>();
        internal BluetoothSocket(BluetoothDevice device) { RemoteDevice = device; InputStream = new SocketStream(this); }

        public BluetoothDevice RemoteDevice { get; }
        public bool IsConnected { get; private set; }
        public Stream InputStream { get; }

        public Task ConnectAsync()
        {
            // Connecting succeeds whenever the adapter is enabled, even if the device has since
            // been removed. Android throws IOException when no connection can be made.
            if (!BluetoothAdapter.DefaultAdapter.IsEnabled) throw new Java.IO.IOException("read failed, socket might closed or timeout");
            IsConnected = true;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Data already queued is still returned by later reads. IOException comes only once the
        /// queue is empty.
        /// </summary>
        public void Close() { IsConnected = false; incoming.Writer.TryComplete(); }
        internal void Receive(byte[] data) => incoming.Writer.TryWrite(data);
        protected override void Dispose(bool disposing) { Close(); base.Dispose(disposing); }

        sealed class SocketStream : Stream
        {
            readonly BluetoothSocket socket;
            byte[] pending;
            int offset;
            public SocketStream(BluetoothSocket socket) { this.socket = socket; }

            public override async ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken cancellationToken = default)
            {
                if (pending == null || offset == pending.Length)
                {
                    try { pending = await socket.incoming.Reader.ReadAsync(cancellationToken); offset = 0; }
                    catch (ChannelClosedException) { throw new Java.IO.IOException("socket closed"); }
                }
                int n = Math.Min(buffer.Length, pending.Length - offset);
                pending.AsMemory(offset, n).CopyTo(buffer);
                offset += n;
                return n;
            }

            public override int Read(byte[] buffer, int offset, int count) => ReadAsync(buffer.AsMemory(offset, count)).AsTask().GetAwaiter().GetResult();
            public override bool CanRead => true;
            public override bool CanSeek => false;
            public override bool CanWrite => false;
            public override long Length => throw new NotSupportedException();
            public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
            public override void Flush() { }
            public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
            public override void SetLength(long value) => throw new NotSupportedException();
            public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();
        }
    }

    public abstract class BluetoothGattCallback : Java.Lang.Object
    {
        public virtual void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState) { }
        public virtual void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status) { }
        public virtual void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic) { }
    }

    /// <summary>A GATT connection to a BLE reader: one service with one notifying characteristic that carries what the reader sends.</summary>
    public sealed class BluetoothGatt : Java.Lang.Object
    {
        readonly BluetoothDevice device;
        readonly BluetoothGattCallback callback;
        readonly BluetoothGattCharacteristic characteristic = new BluetoothGattCharacteristic(GattProperty.Read | GattProperty.Notify);
        bool connected;

        internal BluetoothGatt(BluetoothDevice device, BluetoothGattCallback callback)
        {
            this.device = device;
            this.callback = callback;
            Services = new List<BluetoothGattService> { new BluetoothGattService(characteristic) };
        }

        public IList<BluetoothGattService> Services { get; }

        public bool Connect()
        {
            if (!BluetoothAdapter.DefaultAdapter.IsEnabled) return false;
            connected = true;
            Task.Run(() => callback.OnConnectionStateChange(this, GattStatus.Success, ProfileState.Connected));
            return true;
        }

        public bool DiscoverServices()
        {
            // OnServicesDiscovered reports success even when the connection is not open; only the
            // return value shows it. On Android, a discovery that is not started gives no
            // callback.
            Task.Run(() => callback.OnServicesDiscovered(this, GattStatus.Success));
            return connected;
        }

        /// <summary>
        /// Enabling here is enough for notifications to arrive. Android also needs the client
        /// configuration descriptor written on the remote side.
        /// </summary>
        public bool SetCharacteristicNotification(BluetoothGattCharacteristic c, bool enable) { c.Notifying = enable; return true; }

        public void Disconnect()
        {
            if (!connected) return;
            connected = false;
            Task.Run(() => callback.OnConnectionStateChange(this, GattStatus.Success, ProfileState.Disconnected));
        }

        public void Close() { connected = false; device.Forget(this); }

        internal bool Notify(byte[] data)
        {
            if (!connected || !characteristic.Notifying) return false;
            characteristic.Value = data;
            callback.OnCharacteristicChanged(this, characteristic);
            return true;
        }
    }

    public sealed class BluetoothGattService : Java.Lang.Object
    {
        internal BluetoothGattService(params BluetoothGattCharacteristic[] characteristics) { Characteristics = characteristics; }
        public IList<BluetoothGattCharacteristic> Characteristics { get; }
    }

    [Register("android/bluetooth/BluetoothGattCharacteristic", DoNotGenerateAcw = true)]
    public sealed class BluetoothGattCharacteristic : Java.Lang.Object
    {
        internal BluetoothGattCharacteristic(GattProperty properties) { Properties = properties; }
        public GattProperty Properties { get; }
        internal bool Notifying;
        internal byte[] Value;
        public byte[] GetValue() => Value;
    }

}

namespace Android.Bluetooth.LE
{
    public enum ScanMode { LowPower = 0, Balanced = 1, LowLatency = 2 }
    [Flags] public enum ScanCallbackType { AllMatches = 1, FirstMatch = 2 }
    public enum ScanFailure { AlreadyStarted = 1, InternalError = 3 }

    /// <summary>Finds the host's BLE readers whose advertised name a filter names.</summary>
    public sealed class BluetoothLeScanner : Java.Lang.Object
    {
        readonly HashSet<ScanCallback> running = new HashSet<ScanCallback>();

        public void StartScan(IList<ScanFilter> filters, ScanSettings settings, ScanCallback callback)
        {
            lock (running) if (!running.Add(callback)) { Task.Run(() => callback.OnScanFailed(ScanFailure.AlreadyStarted)); return; }
            // The matching devices are taken once, when the scan starts, and each is reported
            // once. Devices added later are never reported, and ScanMode and FirstMatch change
            // nothing. Android keeps scanning until StopScan.
            var found = BluetoothAdapter.DefaultAdapter.Devices.Where(d => d.IsBle && (filters == null || filters.Count == 0 || filters.Any(f => f.DeviceName == null || f.DeviceName == d.Name))).ToList();
            Task.Run(() =>
            {
                foreach (var d in found)
                {
                    lock (running) if (!running.Contains(callback)) return;
                    callback.OnScanResult(settings?.CallbackType ?? ScanCallbackType.AllMatches, new ScanResult(d));
                }
            });
        }

        public void StopScan(ScanCallback callback) { lock (running) running.Remove(callback); }
    }

    public abstract class ScanCallback : Java.Lang.Object
    {
        public virtual void OnScanResult(ScanCallbackType callbackType, ScanResult result) { }
        public virtual void OnScanFailed(ScanFailure errorCode) { }
    }

    public sealed class ScanResult : Java.Lang.Object
    {
        internal ScanResult(BluetoothDevice device) { Device = device; }
        public BluetoothDevice Device { get; }
    }

    public sealed class ScanFilter : Java.Lang.Object
    {
        public string DeviceName { get; private set; }
        public sealed class Builder : Java.Lang.Object
        {
            readonly ScanFilter filter = new ScanFilter();
            public Builder SetDeviceName(string deviceName) { filter.DeviceName = deviceName; return this; }
            public ScanFilter Build() => filter;
        }
    }

    public sealed class ScanSettings : Java.Lang.Object
    {
        public ScanMode ScanMode { get; private set; }
        public ScanCallbackType CallbackType { get; private set; } = ScanCallbackType.AllMatches;
        public sealed class Builder : Java.Lang.Object
        {
            readonly ScanSettings settings = new ScanSettings();
            public Builder SetScanMode(ScanMode scanMode) { settings.ScanMode = scanMode; return this; }
            public Builder SetCallbackType(ScanCallbackType callbackType) { settings.CallbackType = callbackType; return this; }
            public ScanSettings Build() => settings;
        }
    }
}
