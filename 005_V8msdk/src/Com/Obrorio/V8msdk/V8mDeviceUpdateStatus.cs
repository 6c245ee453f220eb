/*
 * Exposes the Java enum com.obrorio.v8msdk.V8mDeviceUpdateStatus to C# as a sealed Java.Lang.Enum
 * wrapper. A static JniPeerMembers instance holds the Java class and is the only path to its
 * static fields and methods. Reading a constant property fetches the Java static field and wraps
 * it. ValueOf turns a name into a constant, and Values returns all constants as a managed array.
 * No result is kept between calls.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Obrorio.V8msdk {
	/// <summary>
	/// Binds an existing Java class, so DoNotGenerateAcw=true stops a Java-side wrapper from being
	/// produced.
	/// </summary>
	[global::Android.Runtime.Register ("com/obrorio/v8msdk/V8mDeviceUpdateStatus", DoNotGenerateAcw=true)]
	public sealed class V8mDeviceUpdateStatus : global::Java.Lang.Enum {
		/// <summary>
		/// Shared by every member; it must name the same Java class as the Register attribute
		/// above.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/obrorio/v8msdk/V8mDeviceUpdateStatus", typeof (V8mDeviceUpdateStatus));

		/// <summary>
		/// Internal access to the JNI class handle, equal to what ThresholdClass returns.
		/// </summary>
		static internal IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers	{
			// Hands the base Java.Lang.Object the member table, so base-class calls resolve
			// against this Java class.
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
			// Managed type paired with the Java class handle above, both read from _members.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference; transfer decides whether the wrapper takes over the
		/// handle.
		/// </summary>
		internal V8mDeviceUpdateStatus (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register ("failed")]
		static public V8mDeviceUpdateStatus Failed {
			get {
				// The id is "failed" plus the field's JNI type signature; a mismatch in either
				// part makes the lookup fail at run time.
				const string __id = "failed.Lcom/obrorio/v8msdk/V8mDeviceUpdateStatus;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				// GetObject takes ownership of the local reference because of TransferLocalRef.
				return global::Java.Lang.Object.GetObject<Com.Obrorio.V8msdk.V8mDeviceUpdateStatus> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("initializationError")]
		static public V8mDeviceUpdateStatus InitializationError {
			get {
				const string __id = "initializationError.Lcom/obrorio/v8msdk/V8mDeviceUpdateStatus;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Obrorio.V8msdk.V8mDeviceUpdateStatus> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("readerLockingFailed")]
		static public V8mDeviceUpdateStatus ReaderLockingFailed {
			get {
				const string __id = "readerLockingFailed.Lcom/obrorio/v8msdk/V8mDeviceUpdateStatus;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Obrorio.V8msdk.V8mDeviceUpdateStatus> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("readerUnlockingFailed")]
		static public V8mDeviceUpdateStatus ReaderUnlockingFailed {
			get {
				const string __id = "readerUnlockingFailed.Lcom/obrorio/v8msdk/V8mDeviceUpdateStatus;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Obrorio.V8msdk.V8mDeviceUpdateStatus> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("sliceUploadFailed")]
		static public V8mDeviceUpdateStatus SliceUploadFailed {
			get {
				const string __id = "sliceUploadFailed.Lcom/obrorio/v8msdk/V8mDeviceUpdateStatus;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Obrorio.V8msdk.V8mDeviceUpdateStatus> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("successful")]
		static public V8mDeviceUpdateStatus Successful {
			get {
				const string __id = "successful.Lcom/obrorio/v8msdk/V8mDeviceUpdateStatus;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Obrorio.V8msdk.V8mDeviceUpdateStatus> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("unableToStart")]
		static public V8mDeviceUpdateStatus UnableToStart {
			get {
				const string __id = "unableToStart.Lcom/obrorio/v8msdk/V8mDeviceUpdateStatus;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Obrorio.V8msdk.V8mDeviceUpdateStatus> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.obrorio.v8msdk']/class[@name='V8mDeviceUpdateStatus']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/obrorio/v8msdk/V8mDeviceUpdateStatus;", "")]
		public static unsafe new Com.Obrorio.V8msdk.V8mDeviceUpdateStatus ValueOf (string name)
		{
			// ValueOf("failed") looks up the Java constant named failed, the one the Failed
			// property reads; ValueOf("Failed") does not match, since Java compares names exactly.
			IntPtr native_name = JNIEnv.NewString (name);
			try {
				// One argument slot on the stack for the name handle, matching the single String
				// parameter.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/obrorio/v8msdk/V8mDeviceUpdateStatus;", __args);
				// The result's local reference passes to GetObject, which owns it from here on.
				return global::Java.Lang.Object.GetObject<Com.Obrorio.V8msdk.V8mDeviceUpdateStatus> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Runs on both return and exception, so the string reference from NewString is
				// always released.
				JNIEnv.DeleteLocalRef (native_name);
			}

		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.obrorio.v8msdk']/class[@name='V8mDeviceUpdateStatus']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/obrorio/v8msdk/V8mDeviceUpdateStatus;", "")]
		public static unsafe Com.Obrorio.V8msdk.V8mDeviceUpdateStatus[] Values ()
		{
			// Calls values() with no arguments and copies the Java array into a managed array of
			// V8mDeviceUpdateStatus wrappers.
			return (Com.Obrorio.V8msdk.V8mDeviceUpdateStatus[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/obrorio/v8msdk/V8mDeviceUpdateStatus;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (Com.Obrorio.V8msdk.V8mDeviceUpdateStatus));
		}
	}
}
