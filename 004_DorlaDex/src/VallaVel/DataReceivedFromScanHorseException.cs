/*
 * Java.Lang.Exception subclass offering message and cause constructors and the handle constructor
 * for wrapping an existing Java instance.
 */
using System;
using Android.Runtime;
using Java.Lang;

namespace VallaVel
{
	public class DataReceivedFromScanHorseException : Java.Lang.Exception
	{
        public DataReceivedFromScanHorseException() : base()
		{
		}

		public DataReceivedFromScanHorseException(string message) : base(message)
		{
		}

		public DataReceivedFromScanHorseException(Throwable cause) : base(cause)
		{
		}

		public DataReceivedFromScanHorseException(string message, Throwable cause) : base(message, cause)
		{
		}

		/// <summary>
		/// Wraps an existing Java object; transfer decides ownership of the JNI reference.
		/// </summary>
		protected DataReceivedFromScanHorseException(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}
	}
}
