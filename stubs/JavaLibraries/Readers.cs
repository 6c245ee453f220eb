// Stands in for the microchip readers behind the reader SDKs: which paired device speaks which SDK, and the chip the user reads.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Bluetooth;

namespace JavaLibraries
{
    /// <summary>A reader the host set up: its Bluetooth device, the SDK it speaks (V8MSDK, VALBELIOSDK, OMNIMAXSDK; any other name: plain text over
    /// its socket or BLE notifications) and the scanner type that SDK reports.</summary>
    public sealed class Reader
    {
        internal Reader(BluetoothDevice device, string sdk, string protocol) { Device = device; Sdk = sdk; Protocol = protocol; }
        public BluetoothDevice Device { get; }
        public string Sdk { get; }
        public string Protocol { get; }
        /// <summary>Where a read goes while an SDK holds a connection to this reader.</summary>
        internal Action<string> Link;
    }

    public static class Readers
    {
        static readonly List<Reader> all = new List<Reader>();

        /// <summary>The host pairs a reader: it joins the phone's Bluetooth adapter and answers the SDK named.</summary>
        public static Reader Add(string name, string address, string sdk, bool ble = false, string protocol = null)
        {
            var reader = new Reader(BluetoothAdapter.DefaultAdapter.AddDevice(name, address, ble), sdk, protocol);
            lock (all) all.Add(reader);
            return reader;
        }

        /// <summary>The host unpairs every reader: none is in range any more, and what an SDK held of them reads nothing.</summary>
        public static void Clear()
        {
            lock (all)
            {
                foreach (var r in all) { BluetoothAdapter.DefaultAdapter.RemoveDevice(r.Device); r.Link = null; }
                all.Clear();
            }
        }

        internal static List<Reader> Of(string sdk) { lock (all) return all.Where(r => r.Sdk == sdk).ToList(); }

        internal static Reader At(string sdk, string address) => Of(sdk).FirstOrDefault(r => r.Device.Address == address);

        /// <summary>The user reads a microchip: every reader an SDK is connected to sends it to the app, each other reader as a line of text to
        /// the app's open socket or BLE connection. False when none is connected.</summary>
        public static bool Read(string chip)
        {
            List<Action<string>> links;
            List<Reader> plain;
            lock (all)
            {
                links = all.Select(r => r.Link).Where(l => l != null).ToList();
                plain = all.Where(r => r.Link == null).ToList();
            }
            foreach (var deliver in links) deliver(chip);
            var line = System.Text.Encoding.ASCII.GetBytes(chip + "\r\n");
            return plain.Count(r => r.Device.Transmit(line)) + links.Count > 0;
        }
    }
}
