/*
 * Connects to a paired reader through the Rendario SDK and turns its callbacks into awaitable
 * results. ConnectToDeviceAsync asks the service for paired devices. PairedDevicesListChanged then
 * connects to the first name match or starts discovery, DiscoveredDevicesListChanged connects to a
 * match found that way, and NewDevicesConnections completes the connection task. ScanAsync sends a
 * scan command, and DidReceivedMessage cleans the reading and either completes ScanTcs or passes
 * the value to the microchip action. ConnectToDeviceAsync must run first, because it creates _scan
 * and sets _bluetoothDevice, which the callbacks read.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using PT.Synozo.Rendario.Sdk;
using PT.Synozo.Rendario.Sdk.Model;
using ObdeTix.Helpers;
using Xamarin.Essentials;
using System.Timers;
using DalviZo;
using System.Text.RegularExpressions;
using DalviZo.RENDARIO;
using System.Linq;

namespace VallaVel
{
	/// <summary>
	/// Drives a paired reader through RenvifenScanService and receives its callbacks. Connect and
	/// scan results come back through task sources that either a callback or a one-shot timeout
	/// completes.
	/// </summary>
	public class RenvifenSdkHelper : Java.Lang.Object, IRenvifenScanServiceDelegate
	{
		#region Singleton

		private static RenvifenSdkHelper _instance;
		public static RenvifenSdkHelper Instance 
		{
			get
			{
				// Created on first access and reused, so every caller shares one set of connection
				// state and task sources.
				return _instance ?? (_instance = new RenvifenSdkHelper());
            }
		}
		#endregion

		public bool IsConnected;
		public Context CurrentContext;
		/// <summary>
		/// Once set, it is never cleared, and DidReceivedMessage prefers it over the microchip
		/// action whenever it is not null.
		/// </summary>
		public TaskCompletionSource<TaskResult<string>> ScanTcs;

		private TaskCompletionSource<TaskResult> _connectionTcs;
		private Action<string> _microchipIDFoundAction;
		private Action _hideConnectionLoader;
		private Timer _connectionTimer;
		private Timer _scanTimer;
		private BluetoothDevice _bluetoothDevice;

		private RenvifenScanService _scan;
		private RendarioSdkBluetoothDevice _connectedRenvifenDevice;

		public RenvifenSdkHelper()
		{ }

		#region Public methods
		public async Task<TaskResult> ConnectToDeviceAsync(BluetoothDevice bluetoothDevice, Context context, Action hideConnectionLoader, Action<string> microchipIDFoundAction)
		{
			// A new service is created for each connect attempt with this object as its delegate,
			// so the callbacks below serve the latest attempt.
			_scan = new RenvifenScanService(ObdeTix_Application.Instance, this);
			// Re-arms the flag, so the first ScanAsync or Disconnect after this connect sends its
			// command a second time.
			_needReSendTheCommand = true;
			CurrentContext = context;
			_microchipIDFoundAction = microchipIDFoundAction;
			_connectionTcs = new TaskCompletionSource<TaskResult>();
			_bluetoothDevice = bluetoothDevice;
			_hideConnectionLoader = hideConnectionLoader;

			// The timer starts before the paired-device search, so the task still completes with
			// failure if no callback ever arrives.
			await MainThread.InvokeOnMainThreadAsync(() =>
			{
				StartConnectionTimer();
				_scan.SearchPairedDevices();
			});

			// Completed through SetConnectionResult: on success from NewDevicesConnections, on
			// failure from the timer or the Bluetooth-off callback.
			return await _connectionTcs.Task;
		}

		public Task<TaskResult<string>> ScanAsync()
		{
			// Started first, so a reply that never comes resolves ScanTcs with Success false after
			// 20 seconds.
			StartScanTimer();
			ScanTcs = new TaskCompletionSource<TaskResult<string>>();

			MainThread.BeginInvokeOnMainThread(() =>
			{
				 _scan.SendScanCommand(_connectedRenvifenDevice);
				// While the flag is set, the nested ScanAsync restarts the timer, creates a fresh
				// ScanTcs and sends again, and clearing the flag first limits this to one extra
				// send.
				if (_needReSendTheCommand)
				{
					_needReSendTheCommand = false;
					ScanAsync();
				}
			});

			return ScanTcs.Task;
		}

		public void Disconnect()
		{
			MainThread.BeginInvokeOnMainThread(() =>
			{
				//Finish the Connection
				if (_connectedRenvifenDevice != null)
				{
					// Skipped when no device was ever stored, since both commands take that
					// device.
					_scan.DisconnectTheDevice(_connectedRenvifenDevice);
					_scan.DisconnectAllCommand();
				}

				// This shares the flag with ScanAsync, so it repeats only if no scan has consumed
				// the flag since the last connect.
				if (_needReSendTheCommand)
				{
					_needReSendTheCommand = false;
					Disconnect();
				}
			});
		}

		#endregion

		#region Connection and Scan Settings

		private void StartConnectionTimer()
		{
			// Stopping first keeps at most one connection timer alive across repeated connects.
			StopConnectionTimer();
			// With AutoReset false it fires once, 60000 ms (60 seconds) after being started.
			_connectionTimer = new Timer()
			{
				Interval = 60000,
				AutoReset = false
			};
			_connectionTimer.Elapsed += ConnectionTimer_Elapsed;
			_connectionTimer.Start();
		}
		private void StopConnectionTimer()
		{
			if (_connectionTimer != null)
			{
				_connectionTimer.Elapsed -= ConnectionTimer_Elapsed;
			}
			_connectionTimer?.Stop();
			_connectionTimer?.Dispose();
			_connectionTimer = null;
		}
		/// <summary>
		/// Runs on a timer thread and fails the connection task with a translated timeout message
		/// after disconnecting and hiding the loader.
		/// </summary>
		private void ConnectionTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			Disconnect();
			_hideConnectionLoader?.Invoke();
			SetConnectionResult(new TaskResult() { Success = false, Message = AndroidUtils.T("bluetooth_connection_elapsed") });
		}

		private void StartScanTimer()
		{
			StopScanTimer();
			_scanTimer = new Timer()
			{
				Interval = 20000,
				AutoReset = false
			};
			_scanTimer.Elapsed += ScanTimer_Elapsed;
			_scanTimer.Start();
		}

		private void StopScanTimer()
		{
			if (_scanTimer != null)
			{
				_scanTimer.Elapsed -= ScanTimer_Elapsed;
				_scanTimer.Stop();
				_scanTimer.Dispose();
				_scanTimer = null;
			}
		}

		private void ScanTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			ScanTcs.TrySetResult(new TaskResult<string>() { Success = false });
		}

		/// <summary>
		/// Only a successful result records the device as last used. TrySetResult lets the first of
		/// success, timeout or Bluetooth-off decide, and later calls change nothing.
		/// </summary>
		public void SetConnectionResult(TaskResult taskResult)
		{
			if (taskResult.Success)
			{
				BluetoothHelper.LastUsedDevice = _bluetoothDevice;
			}
			StopConnectionTimer();
			_connectionTcs?.TrySetResult(taskResult);
		}

		private void SetScanResult(TaskResult<string> taskResult)
		{
			StopScanTimer();
			ScanTcs.TrySetResult(taskResult);
		}
		#endregion

		#region Events

		public void NotifyDeviceDisconnected()
		{
			System.Console.WriteLine("RENVIFEN BLUETOOTH: Device disconnected");
			MainThread.BeginInvokeOnMainThread(() =>
			{
				BluetoothHelper.BluetoothConnected = false;
			});
		}

		private bool _needReSendTheCommand = true;

		public void DidReceivedMessage(RendarioSdkDeviceMessage message)
		{
			System.Console.WriteLine("Renvifen BLUETOOTH: Microchip ID Found => " + message?.Message);

			var value = message?.Message;
			//For Isomax cut off the last characters
			if (message.Component1().Name.ToUpper().Contains("ISOMAX"))
			{
				value = value.Replace("\a", "");
				value = value.Replace("\r\n\0", "");
			}

			// The log entry is built before cleanup and saved in the background in both branches.
			// Only on success does SuccessDataScanned receive the cleaned value.
			var BtDeviceLog = new BluetoothDeviceLog("Renvifen Scan", value, null, DateTime.UtcNow, false, true);
			
			if (string.IsNullOrWhiteSpace(value))
			{
				Task.Run(() => BluetoothHelper.SaveBTScan(BtDeviceLog));
				if (ScanTcs != null)
				{
					SetScanResult(new TaskResult<string>() { Success = false });
				}
			}
			else
			{
				// Each pattern from the device is applied in order and its matches deleted; for
				// example, a pattern ^0+ would turn 000123 into 123.
				foreach (var r in _bluetoothDevice.RegexList)
				{
					value = Regex.Replace(value, r.Pattern, "");
				}

				BtDeviceLog.SuccessDataScanned = value;
				Task.Run(() => BluetoothHelper.SaveBTScan(BtDeviceLog));
				// Once any ScanAsync has run, readings complete ScanTcs. Before that, they go to
				// the action given at connect time.
				if (ScanTcs != null)
				{
					SetScanResult(new TaskResult<string>() { Success = true, Result = value });
				}
				else
				{
					_microchipIDFoundAction?.Invoke(value);
				}
			}
		}

		public void DiscoveredDevicesListChanged(IList<RendarioSdkBluetoothDevice> discoveredDevices)
		{
			Console.WriteLine($"RENDARIO Renvifen SDK {nameof(DiscoveredDevicesListChanged)}: {discoveredDevices.Count}");
			var lastDiscoveredDevice = discoveredDevices?.LastOrDefault();
			if (lastDiscoveredDevice != null)
			{
				Task.Run(() => BluetoothHelper.SaveBTScan(new BluetoothDeviceLog("Check discovered device", lastDiscoveredDevice.Name + " : " + lastDiscoveredDevice.Address, null, DateTime.UtcNow, false, true)));
				// Each name is upper-cased before the Contains check, while DeviceNameOnAndroid is
				// used as stored. The first match is connected, which need not be the last device
				// that was logged.
				var device = discoveredDevices.FirstOrDefault(bt => bt.Name?.ToUpper().Contains(_bluetoothDevice.DeviceNameOnAndroid) == true);
				if (device != null)
				{
					_scan.ConnectToTheDevice(device);
				}
			}
		}

		public void IsBlutoothEnabledStateChanged(bool isEnabled)
		{
			Console.WriteLine($"RENDARIO Renvifen SDK IsBluetoothEnabledStateChanged isEnable: {isEnabled}");
			Task.Run(() => BluetoothHelper.SaveBTScan(new BluetoothDeviceLog("Bluetooth is enabled", isEnabled ? "Yes" : "No", null, DateTime.UtcNow, false, true)));

			if (!isEnabled)
			{
				// Fails a pending connect immediately with a key string instead of waiting for the
				// 60-second timer.
				SetConnectionResult(new TaskResult() { Success = false, Message = "bluetooth_not_initialized"  });
			}
		}

		public void IsScanningStateChanged(bool isScanning)
		{
			Console.WriteLine($"RENDARIO Renvifen SDK {nameof(IsScanningStateChanged)}: {isScanning}");
			Task.Run(() => BluetoothHelper.SaveBTScan(new BluetoothDeviceLog("Bluetooth is scanning", isScanning ? "Yes" : "No", null, DateTime.UtcNow, false, true)));
		}

		public void NewDevicesConnections(IList<RendarioSdkBluetoothDevice> newConnectedDevices)
		{
			var lastConnectedDevice = newConnectedDevices?.LastOrDefault();
			Console.WriteLine($"RENDARIO Renvifen SDK {nameof(NewDevicesConnections)} last connected device: " + lastConnectedDevice?.Name);
			if (lastConnectedDevice != null)
			{
				Task.Run(() => BluetoothHelper.SaveBTScan(new BluetoothDeviceLog("Renvifen Bluetooth last connected device", lastConnectedDevice?.Name, null, DateTime.UtcNow, false, true)));
				// Only a name match counts as the reader. Other new connections are logged and
				// otherwise ignored, leaving the connection task pending.
				if (lastConnectedDevice.Name?.ToUpper().Contains(_bluetoothDevice.DeviceNameOnAndroid) == true)
				{
					_connectedRenvifenDevice = lastConnectedDevice;
					SetConnectionResult(new TaskResult() { Success = true });
				}
			}
			else
			{
				// A null or empty list after a device was stored is treated as the reader
				// dropping.
				if (_connectedRenvifenDevice != null)
				{
					NotifyDeviceDisconnected();
				}
			}
		}

		public void PairedDevicesListChanged(IList<RendarioSdkBluetoothDevice> pairedDevices)
		{
			Console.WriteLine($"RENDARIO Renvifen SDK {nameof(PairedDevicesListChanged)}: {pairedDevices.Count}");
			if (pairedDevices != null && pairedDevices.Any())
			{
				// A name match is stored and connected at once. With no match, the service starts
				// discovery, which leads to DiscoveredDevicesListChanged. An empty list does
				// neither, so the timer ends the attempt.
				var selectedPairedDevice = pairedDevices.FirstOrDefault(pairedBtDevice => pairedBtDevice.Name?.ToUpper().Contains(_bluetoothDevice.DeviceNameOnAndroid) ?? false);
				if (selectedPairedDevice != null)
				{
					Task.Run(() => BluetoothHelper.SaveBTScan(new BluetoothDeviceLog("Paired devices list, last paired", selectedPairedDevice.Name + " : " + selectedPairedDevice.Address, null, DateTime.UtcNow, false, true)));
					_connectedRenvifenDevice = selectedPairedDevice;
					_scan.ConnectToTheDevice(selectedPairedDevice);
				}
				else
				{
					_scan.StartScan();
				}
			}
		}
		#endregion
	}
}
