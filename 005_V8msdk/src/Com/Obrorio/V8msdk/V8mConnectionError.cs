/*
 * Exposes the Java enum com.obrorio.v8msdk.V8mConnectionError to C# as a sealed wrapper over
 * Java.Lang.Enum. Every member goes through the one static JniPeerMembers instance. Each constant
 * property reads the matching Java static field through JNI and wraps the returned reference.
 * ValueOf passes a name to the Java valueOf, and Values calls the Java values() and converts the
 * array it returns. Nothing is cached in this class, so every property read or call crosses into
 * the Java runtime again.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Obrorio.V8msdk {
	/// <summary>
	/// DoNotGenerateAcw=true means this type binds a Java class that already exists, so no Android
	/// callable wrapper is produced for it; the registered name must match the Java class path
	/// exactly or JNI lookups fail.
	/// </summary>
	[global::Android.Runtime.Register ("com/obrorio/v8msdk/V8mConnectionError", DoNotGenerateAcw=true)]
	public sealed class V8mConnectionError : global::Java.Lang.Enum {
		/// <summary>
		/// Lookup table for the Java class and its static fields and methods, keyed by the JNI
		/// class name; every member below depends on it, so it must name the same class as the
		/// Register attribute.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/obrorio/v8msdk/V8mConnectionError", typeof (V8mConnectionError));

		/// <summary>
		/// Raw JNI class handle, the same value ThresholdClass returns; internal so other code in
		/// this assembly can refer to the Java class.
		/// </summary>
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
		/// Activation constructor that GetObject uses to wrap an existing Java reference, with
		/// transfer saying who owns the handle; internal, so code outside this assembly cannot
		/// construct instances directly.
		/// </summary>
		internal V8mConnectionError (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register ("badAnswer")]
		static public V8mConnectionError BadAnswer {
			get {
				// The id is the Java field name, a dot, then the field's JNI type signature; if
				// either part differs from the Java class, the field lookup fails at run time.
				const string __id = "badAnswer.Lcom/obrorio/v8msdk/V8mConnectionError;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				// TransferLocalRef hands the local reference from the field read over to
				// GetObject, so this getter does not delete it itself.
				return global::Java.Lang.Object.GetObject<Com.Obrorio.V8msdk.V8mConnectionError> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("bluetoothCharacteristicUnavailable")]
		static public V8mConnectionError BluetoothCharacteristicUnavailable {
			get {
				const string __id = "bluetoothCharacteristicUnavailable.Lcom/obrorio/v8msdk/V8mConnectionError;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Obrorio.V8msdk.V8mConnectionError> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("bluetoothCharacteristicsDiscoveryFailed")]
		static public V8mConnectionError BluetoothCharacteristicsDiscoveryFailed {
			get {
				const string __id = "bluetoothCharacteristicsDiscoveryFailed.Lcom/obrorio/v8msdk/V8mConnectionError;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Obrorio.V8msdk.V8mConnectionError> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("bluetoothServiceUnavailable")]
		static public V8mConnectionError BluetoothServiceUnavailable {
			get {
				const string __id = "bluetoothServiceUnavailable.Lcom/obrorio/v8msdk/V8mConnectionError;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Obrorio.V8msdk.V8mConnectionError> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("bluetoothServicesDiscoveryFailed")]
		static public V8mConnectionError BluetoothServicesDiscoveryFailed {
			get {
				const string __id = "bluetoothServicesDiscoveryFailed.Lcom/obrorio/v8msdk/V8mConnectionError;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Obrorio.V8msdk.V8mConnectionError> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("connectionOutOfState")]
		static public V8mConnectionError ConnectionOutOfState {
			get {
				const string __id = "connectionOutOfState.Lcom/obrorio/v8msdk/V8mConnectionError;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Obrorio.V8msdk.V8mConnectionError> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("connectionRefused")]
		static public V8mConnectionError ConnectionRefused {
			get {
				const string __id = "connectionRefused.Lcom/obrorio/v8msdk/V8mConnectionError;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Obrorio.V8msdk.V8mConnectionError> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("connectionTimeout")]
		static public V8mConnectionError ConnectionTimeout {
			get {
				const string __id = "connectionTimeout.Lcom/obrorio/v8msdk/V8mConnectionError;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Obrorio.V8msdk.V8mConnectionError> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("invalidContext")]
		static public V8mConnectionError InvalidContext {
			get {
				const string __id = "invalidContext.Lcom/obrorio/v8msdk/V8mConnectionError;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Obrorio.V8msdk.V8mConnectionError> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.obrorio.v8msdk']/class[@name='V8mConnectionError']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/obrorio/v8msdk/V8mConnectionError;", "")]
		public static unsafe new Com.Obrorio.V8msdk.V8mConnectionError ValueOf (string name)
		{
			// The Java string is a JNI local reference owned here; the finally below deletes it
			// whether valueOf returns or throws, as Java does for a name that is not a constant.
			IntPtr native_name = JNIEnv.NewString (name);
			try {
				// A one-slot argument block on the stack holding the name's handle; its size must
				// match the single parameter in the method signature string.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/obrorio/v8msdk/V8mConnectionError;", __args);
				return global::Java.Lang.Object.GetObject<Com.Obrorio.V8msdk.V8mConnectionError> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_name);
			}

		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.obrorio.v8msdk']/class[@name='V8mConnectionError']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/obrorio/v8msdk/V8mConnectionError;", "")]
		public static unsafe Com.Obrorio.V8msdk.V8mConnectionError[] Values ()
		{
			// Calls the Java static values() with no arguments and copies the returned Java array
			// into a managed array of wrappers; with TransferLocalRef, GetArray takes charge of
			// the array's local reference.
			return (Com.Obrorio.V8msdk.V8mConnectionError[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/obrorio/v8msdk/V8mConnectionError;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (Com.Obrorio.V8msdk.V8mConnectionError));
		}
	}
}
