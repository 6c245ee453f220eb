/*
 * Binds the Java enum of reader Bluetooth errors as a sealed Java.Lang.Enum subclass. Its values
 * reach managed code only as instances the runtime wraps through the internal constructor. They
 * can be told apart by the Name and Ordinal members that Java.Lang.Enum provides.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Obrorio.V8msdk {
	/// <summary>
	/// Binds the Java enum of Bluetooth errors the reader reports through the BtError callback.
	/// </summary>
	[global::Android.Runtime.Register ("com/obrorio/v8msdk/V8mBluetoothError", DoNotGenerateAcw=true)]
	public sealed class V8mBluetoothError : global::Java.Lang.Enum {
		/// <summary>
		/// Resolves the Java enum class once; class_ref and the threshold members read its handle
		/// from here.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/obrorio/v8msdk/V8mBluetoothError", typeof (V8mBluetoothError));

		static internal IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers	{
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime when the SDK hands an error value to managed code; user code cannot
		/// create one.
		/// </summary>
		internal V8mBluetoothError (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
