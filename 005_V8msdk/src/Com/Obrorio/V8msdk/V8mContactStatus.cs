/*
 * Exposes the Java enum com.obrorio.v8msdk.V8mContactStatus to C# as a sealed Java.Lang.Enum
 * wrapper. The static JniPeerMembers instance resolves the Java class once. Each constant property
 * then fetches its static field through it, and ValueOf and Values call the Java static methods of
 * the same names. Each access goes to JNI afresh.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Obrorio.V8msdk {
	[global::Android.Runtime.Register ("com/obrorio/v8msdk/V8mContactStatus", DoNotGenerateAcw=true)]
	public sealed class V8mContactStatus : global::Java.Lang.Enum {
		/// <summary>
		/// Every property and method below resolves its field or method through this one instance,
		/// so the class name here must match the Register attribute.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/obrorio/v8msdk/V8mContactStatus", typeof (V8mContactStatus));

		/// <summary>
		/// Same handle as ThresholdClass, for use elsewhere in this assembly.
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
			// ThresholdClass and ThresholdType tell the Java.Lang.Object base which Java class and
			// managed type this binding stands for; both come from _members, so they always agree.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// GetObject uses this constructor when it wraps a reference read from Java.
		/// </summary>
		internal V8mContactStatus (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register ("badData")]
		static public V8mContactStatus BadData {
			get {
				// Field id format is name.signature; here "badData" plus the JNI type
				// Lcom/obrorio/v8msdk/V8mContactStatus; names are case-sensitive.
				const string __id = "badData.Lcom/obrorio/v8msdk/V8mContactStatus;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				// The local reference from the field read passes to GetObject with
				// TransferLocalRef, so it is not deleted here.
				return global::Java.Lang.Object.GetObject<Com.Obrorio.V8msdk.V8mContactStatus> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("contactReadTimeout")]
		static public V8mContactStatus ContactReadTimeout {
			get {
				const string __id = "contactReadTimeout.Lcom/obrorio/v8msdk/V8mContactStatus;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Obrorio.V8msdk.V8mContactStatus> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("protocolError")]
		static public V8mContactStatus ProtocolError {
			get {
				const string __id = "protocolError.Lcom/obrorio/v8msdk/V8mContactStatus;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Obrorio.V8msdk.V8mContactStatus> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("success")]
		static public V8mContactStatus Success {
			get {
				const string __id = "success.Lcom/obrorio/v8msdk/V8mContactStatus;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Obrorio.V8msdk.V8mContactStatus> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("writeOperationFailed")]
		static public V8mContactStatus WriteOperationFailed {
			get {
				const string __id = "writeOperationFailed.Lcom/obrorio/v8msdk/V8mContactStatus;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Obrorio.V8msdk.V8mContactStatus> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("wrongChip")]
		static public V8mContactStatus WrongChip {
			get {
				const string __id = "wrongChip.Lcom/obrorio/v8msdk/V8mContactStatus;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Obrorio.V8msdk.V8mContactStatus> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.obrorio.v8msdk']/class[@name='V8mContactStatus']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/obrorio/v8msdk/V8mContactStatus;", "")]
		public static unsafe new Com.Obrorio.V8msdk.V8mContactStatus ValueOf (string name)
		{
			// The local string reference made here is freed in the finally, so it does not leak if
			// valueOf throws.
			IntPtr native_name = JNIEnv.NewString (name);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				// The method id pairs valueOf with its JNI signature: one String argument,
				// V8mContactStatus result.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/obrorio/v8msdk/V8mContactStatus;", __args);
				return global::Java.Lang.Object.GetObject<Com.Obrorio.V8msdk.V8mContactStatus> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_name);
			}

		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.obrorio.v8msdk']/class[@name='V8mContactStatus']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/obrorio/v8msdk/V8mContactStatus;", "")]
		public static unsafe Com.Obrorio.V8msdk.V8mContactStatus[] Values ()
		{
			// values() takes no arguments, so null is passed for the argument block; the returned
			// Java array is copied into a managed V8mContactStatus array.
			return (Com.Obrorio.V8msdk.V8mContactStatus[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/obrorio/v8msdk/V8mContactStatus;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (Com.Obrorio.V8msdk.V8mContactStatus));
		}
	}
}
