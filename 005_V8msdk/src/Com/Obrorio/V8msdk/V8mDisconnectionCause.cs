/*
 * Exposes the Java enum com.obrorio.v8msdk.V8mDisconnectionCause to C# as a sealed Java.Lang.Enum
 * wrapper. It has three constant properties, each of which reads its Java static field through the
 * shared JniPeerMembers instance and wraps the result. ValueOf maps a name to a constant through
 * the Java valueOf, and Values copies all constants into a managed array. Each call goes to JNI
 * again.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Obrorio.V8msdk {
	[global::Android.Runtime.Register ("com/obrorio/v8msdk/V8mDisconnectionCause", DoNotGenerateAcw=true)]
	public sealed class V8mDisconnectionCause : global::Java.Lang.Enum {
		/// <summary>
		/// Single lookup table for the Java class; its name must match the Register attribute or
		/// every member below fails.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/obrorio/v8msdk/V8mDisconnectionCause", typeof (V8mDisconnectionCause));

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
		/// Lets GetObject build a wrapper around a reference read from Java; internal, so code
		/// outside this assembly cannot construct instances directly.
		/// </summary>
		internal V8mDisconnectionCause (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register ("bluetoothStatusChanged")]
		static public V8mDisconnectionCause BluetoothStatusChanged {
			get {
				// Java field name, a dot, then the JNI type signature; both must match the Java
				// class exactly.
				const string __id = "bluetoothStatusChanged.Lcom/obrorio/v8msdk/V8mDisconnectionCause;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				// TransferLocalRef passes the field's local reference to GetObject, so this getter
				// does not free it.
				return global::Java.Lang.Object.GetObject<Com.Obrorio.V8msdk.V8mDisconnectionCause> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("communicationError")]
		static public V8mDisconnectionCause CommunicationError {
			get {
				const string __id = "communicationError.Lcom/obrorio/v8msdk/V8mDisconnectionCause;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Obrorio.V8msdk.V8mDisconnectionCause> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("connectionInterrupted")]
		static public V8mDisconnectionCause ConnectionInterrupted {
			get {
				const string __id = "connectionInterrupted.Lcom/obrorio/v8msdk/V8mDisconnectionCause;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Obrorio.V8msdk.V8mDisconnectionCause> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.obrorio.v8msdk']/class[@name='V8mDisconnectionCause']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/obrorio/v8msdk/V8mDisconnectionCause;", "")]
		public static unsafe new Com.Obrorio.V8msdk.V8mDisconnectionCause ValueOf (string name)
		{
			// Creates a JNI local string reference that this method owns until the finally deletes
			// it.
			IntPtr native_name = JNIEnv.NewString (name);
			try {
				// One stack slot for the single String argument of valueOf.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				// The id must match the Java signature: one String in, one V8mDisconnectionCause
				// out; an unknown name makes the Java valueOf throw.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/obrorio/v8msdk/V8mDisconnectionCause;", __args);
				return global::Java.Lang.Object.GetObject<Com.Obrorio.V8msdk.V8mDisconnectionCause> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Runs on success and on exception, so the string reference never outlives the
				// call.
				JNIEnv.DeleteLocalRef (native_name);
			}

		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.obrorio.v8msdk']/class[@name='V8mDisconnectionCause']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/obrorio/v8msdk/V8mDisconnectionCause;", "")]
		public static unsafe Com.Obrorio.V8msdk.V8mDisconnectionCause[] Values ()
		{
			// Calls values() with a null argument block, as it takes none, and copies the Java
			// array into a managed array of wrappers.
			return (Com.Obrorio.V8msdk.V8mDisconnectionCause[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/obrorio/v8msdk/V8mDisconnectionCause;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (Com.Obrorio.V8msdk.V8mDisconnectionCause));
		}
	}
}
