/*
 * Java.Lang.Exception subclass with the usual message and cause constructors, plus the handle
 * constructor used to wrap an existing Java object.
 */
using System;
using Android.Runtime;
using Java.Lang;

namespace VallaVel
{
	public class BluetoothDeviceListFromAPIEmptyException : Java.Lang.Exception
	{
		public BluetoothDeviceListFromAPIEmptyException() : base()
		{
		}

		public BluetoothDeviceListFromAPIEmptyException(string message) : base(message)
		{
		}

		public BluetoothDeviceListFromAPIEmptyException(Throwable cause) : base(cause)
		{
		}

		public BluetoothDeviceListFromAPIEmptyException(string message, Throwable cause) : base(message, cause)
		{
		}

		/// <summary>
		/// Takes an existing JNI reference; transfer states who owns that handle.
		/// </summary>
		protected BluetoothDeviceListFromAPIEmptyException(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}
	}
}
