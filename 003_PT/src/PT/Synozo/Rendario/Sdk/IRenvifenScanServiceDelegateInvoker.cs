/*
 * Lets managed code call a Java object that implements RenvifenScanServiceDelegate, and lets Java
 * call back into managed implementations of the same interface. The constructor checks the handle
 * against the interface class, then keeps a global reference to the object's own runtime class in
 * class_ref. Each outgoing method looks up its Java method ID against class_ref on first use and
 * caches it in an instance field. It then packs its single argument into a JValue and calls
 * CallVoidMethod. The static n_ methods go the other way: they resolve the managed peer for the
 * Java receiver, convert the argument and call the interface method, and each Get…Handler creates
 * and caches the delegate for one of them.
 */
using System;
using Android.Runtime;

namespace PT.Synozo.Rendario.Sdk {

	// Metadata.xml XPath interface reference: path="/api/package[@name='pt.synozo.rendario.sdk']/interface[@name='RenvifenScanServiceDelegate']"
	[global::Android.Runtime.Register ("pt/synozo/rendario/sdk/RenvifenScanServiceDelegate", DoNotGenerateAcw=true)]
	internal class IRenvifenScanServiceDelegateInvoker : global::Java.Lang.Object, global::PT.Synozo.Rendario.Sdk.IRenvifenScanServiceDelegate {

		/// <summary>
		/// Peer-member table keyed by the Java interface name; it supplies the interface class
		/// handle for java_class_ref and the managed peer type for ThresholdType.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("pt/synozo/rendario/sdk/RenvifenScanServiceDelegate", typeof (IRenvifenScanServiceDelegateInvoker));

		/// <summary>
		/// Global reference to the concrete Java class of the wrapped instance, not the interface;
		/// set in the constructor, released and zeroed in Dispose, and used for every method ID
		/// lookup in this class.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Handle of the interface class itself, used by Validate so that any object implementing
		/// the interface passes, whatever its concrete class.
		/// </summary>
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the concrete class held in class_ref rather than the interface class, so after
		/// Dispose it returns IntPtr.Zero.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Returns the managed peer for a Java handle typed as the interface; transfer says whether
		/// the caller's reference is handed over to the peer.
		/// </summary>
		public static global::PT.Synozo.Rendario.Sdk.IRenvifenScanServiceDelegate? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.IRenvifenScanServiceDelegate> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor, so a handle that does not implement
		/// RenvifenScanServiceDelegate throws InvalidCastException before any peer wraps it.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			// IsInstanceOf accepts any class that implements the interface, so only unrelated
			// objects are rejected; the message names the object's actual Java class next to the
			// interface name.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (String.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "pt.synozo.rendario.sdk.RenvifenScanServiceDelegate"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The guard plus the reset to zero make a second Dispose call skip DeleteGlobalRef
			// instead of deleting the same reference twice; base.Dispose runs last, after the
			// class reference is gone.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IRenvifenScanServiceDelegateInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that is only valid in the current JNI
			// frame, so it is promoted to a global reference for the life of this wrapper and the
			// local one is deleted at once; Handle is already set here by the base constructor.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Delegate shared by all instances, created on first request and reused afterwards.
		/// </summary>
		static Delegate? cb_didReceivedMessage_Lpt_synozo_rendario_sdk_model_RendarioSdkDeviceMessage_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily wraps n_DidReceivedMessage… as a JNI-callable delegate of the _JniMarshal_PPL_V
		/// shape (environment, receiver, one object handle, no result); later calls return the same
		/// delegate.
		/// </summary>
		static Delegate GetDidReceivedMessage_Lpt_synozo_rendario_sdk_model_RendarioSdkDeviceMessage_Handler ()
		{
			if (cb_didReceivedMessage_Lpt_synozo_rendario_sdk_model_RendarioSdkDeviceMessage_ == null)
				cb_didReceivedMessage_Lpt_synozo_rendario_sdk_model_RendarioSdkDeviceMessage_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_DidReceivedMessage_Lpt_synozo_rendario_sdk_model_RendarioSdkDeviceMessage_);
			return cb_didReceivedMessage_Lpt_synozo_rendario_sdk_model_RendarioSdkDeviceMessage_;
		}

		/// <summary>
		/// Entry point for Java calling didReceivedMessage on a managed implementer: both handles
		/// are borrowed from the calling JNI frame, hence DoNotTransfer, and are resolved to their
		/// managed peers before the call is forwarded.
		/// </summary>
		static void n_DidReceivedMessage_Lpt_synozo_rendario_sdk_model_RendarioSdkDeviceMessage_ (IntPtr jnienv, IntPtr native__this, IntPtr native_message)
		{
			global::PT.Synozo.Rendario.Sdk.IRenvifenScanServiceDelegate __this = global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.IRenvifenScanServiceDelegate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkDeviceMessage? message = global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkDeviceMessage> (native_message, JniHandleOwnership.DoNotTransfer)!;
			__this.DidReceivedMessage (message!);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cached per instance; IntPtr.Zero means it has not been looked up yet. The
		/// other id_ fields below follow the same rule.
		/// </summary>
		IntPtr id_didReceivedMessage_Lpt_synozo_rendario_sdk_model_RendarioSdkDeviceMessage_;
		public unsafe void DidReceivedMessage (global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkDeviceMessage message)
		{
			if (id_didReceivedMessage_Lpt_synozo_rendario_sdk_model_RendarioSdkDeviceMessage_ == IntPtr.Zero)
				id_didReceivedMessage_Lpt_synozo_rendario_sdk_model_RendarioSdkDeviceMessage_ = JNIEnv.GetMethodID (class_ref, "didReceivedMessage", "(Lpt/synozo/rendario/sdk/model/RendarioSdkDeviceMessage;)V");
			JValue* __args = stackalloc JValue [1];
			// A null message becomes IntPtr.Zero, which Java receives as null.
			__args [0] = new JValue (message == null ? IntPtr.Zero : ((global::Java.Lang.Object) message).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_didReceivedMessage_Lpt_synozo_rendario_sdk_model_RendarioSdkDeviceMessage_, __args);
		}

		static Delegate? cb_discoveredDevicesListChanged_Ljava_util_List_;
#pragma warning disable 0169
		static Delegate GetDiscoveredDevicesListChanged_Ljava_util_List_Handler ()
		{
			if (cb_discoveredDevicesListChanged_Ljava_util_List_ == null)
				cb_discoveredDevicesListChanged_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_DiscoveredDevicesListChanged_Ljava_util_List_);
			return cb_discoveredDevicesListChanged_Ljava_util_List_;
		}

		/// <summary>
		/// Converts the borrowed java.util.List handle to IList&lt;RendarioSdkBluetoothDevice&gt;
		/// before forwarding; the reference is not taken over, so its lifetime stays with the Java
		/// caller.
		/// </summary>
		static void n_DiscoveredDevicesListChanged_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_discoveredDevices)
		{
			global::PT.Synozo.Rendario.Sdk.IRenvifenScanServiceDelegate __this = global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.IRenvifenScanServiceDelegate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::System.Collections.Generic.IList<global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice>? discoveredDevices = global::Android.Runtime.JavaList<global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice>.FromJniHandle (native_discoveredDevices, JniHandleOwnership.DoNotTransfer)!;
			__this.DiscoveredDevicesListChanged (discoveredDevices!);
		}
#pragma warning restore 0169

		IntPtr id_discoveredDevicesListChanged_Ljava_util_List_;
		public unsafe void DiscoveredDevicesListChanged (global::System.Collections.Generic.IList<global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice>? discoveredDevices)
		{
			if (id_discoveredDevicesListChanged_Ljava_util_List_ == IntPtr.Zero)
				id_discoveredDevicesListChanged_Ljava_util_List_ = JNIEnv.GetMethodID (class_ref, "discoveredDevicesListChanged", "(Ljava/util/List;)V");
			// ToLocalJniHandle yields a local reference to a Java list for the managed list; this
			// method owns it and deletes it only after CallVoidMethod returns, because Java uses
			// the list during the call.
			IntPtr native_discoveredDevices = global::Android.Runtime.JavaList<global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice>.ToLocalJniHandle (discoveredDevices);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_discoveredDevices);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_discoveredDevicesListChanged_Ljava_util_List_, __args);
			JNIEnv.DeleteLocalRef (native_discoveredDevices);
		}

		static Delegate? cb_isBlutoothEnabledStateChanged_Z;
#pragma warning disable 0169
		/// <summary>
		/// _JniMarshal_PPZ_V takes a JNI boolean as its third parameter instead of an object
		/// handle, so the callback needs no argument conversion.
		/// </summary>
		static Delegate GetIsBlutoothEnabledStateChanged_ZHandler ()
		{
			if (cb_isBlutoothEnabledStateChanged_Z == null)
				cb_isBlutoothEnabledStateChanged_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_IsBlutoothEnabledStateChanged_Z);
			return cb_isBlutoothEnabledStateChanged_Z;
		}

		/// <summary>
		/// The boolean arrives as a plain value, so only the receiver has to be resolved to its
		/// managed peer.
		/// </summary>
		static void n_IsBlutoothEnabledStateChanged_Z (IntPtr jnienv, IntPtr native__this, bool isEnabled)
		{
			global::PT.Synozo.Rendario.Sdk.IRenvifenScanServiceDelegate __this = global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.IRenvifenScanServiceDelegate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.IsBlutoothEnabledStateChanged (isEnabled);
		}
#pragma warning restore 0169

		IntPtr id_isBlutoothEnabledStateChanged_Z;
		public unsafe void IsBlutoothEnabledStateChanged (bool isEnabled)
		{
			if (id_isBlutoothEnabledStateChanged_Z == IntPtr.Zero)
				id_isBlutoothEnabledStateChanged_Z = JNIEnv.GetMethodID (class_ref, "isBlutoothEnabledStateChanged", "(Z)V");
			JValue* __args = stackalloc JValue [1];
			// Booleans go straight into the JValue; unlike the list methods there is no reference
			// to create or delete.
			__args [0] = new JValue (isEnabled);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_isBlutoothEnabledStateChanged_Z, __args);
		}

		static Delegate? cb_isScanningStateChanged_Z;
#pragma warning disable 0169
		static Delegate GetIsScanningStateChanged_ZHandler ()
		{
			if (cb_isScanningStateChanged_Z == null)
				cb_isScanningStateChanged_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_IsScanningStateChanged_Z);
			return cb_isScanningStateChanged_Z;
		}

		static void n_IsScanningStateChanged_Z (IntPtr jnienv, IntPtr native__this, bool isScanning)
		{
			global::PT.Synozo.Rendario.Sdk.IRenvifenScanServiceDelegate __this = global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.IRenvifenScanServiceDelegate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.IsScanningStateChanged (isScanning);
		}
#pragma warning restore 0169

		IntPtr id_isScanningStateChanged_Z;
		/// <summary>
		/// Same pattern as IsBlutoothEnabledStateChanged, with the (Z)V signature of
		/// isScanningStateChanged.
		/// </summary>
		public unsafe void IsScanningStateChanged (bool isScanning)
		{
			if (id_isScanningStateChanged_Z == IntPtr.Zero)
				id_isScanningStateChanged_Z = JNIEnv.GetMethodID (class_ref, "isScanningStateChanged", "(Z)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (isScanning);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_isScanningStateChanged_Z, __args);
		}

		static Delegate? cb_newDevicesConnections_Ljava_util_List_;
#pragma warning disable 0169
		static Delegate GetNewDevicesConnections_Ljava_util_List_Handler ()
		{
			if (cb_newDevicesConnections_Ljava_util_List_ == null)
				cb_newDevicesConnections_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_NewDevicesConnections_Ljava_util_List_);
			return cb_newDevicesConnections_Ljava_util_List_;
		}

		/// <summary>
		/// Same list conversion as the discovered-devices callback, here for the list of newly
		/// connected devices.
		/// </summary>
		static void n_NewDevicesConnections_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_newConnectedDevices)
		{
			global::PT.Synozo.Rendario.Sdk.IRenvifenScanServiceDelegate __this = global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.IRenvifenScanServiceDelegate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::System.Collections.Generic.IList<global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice>? newConnectedDevices = global::Android.Runtime.JavaList<global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice>.FromJniHandle (native_newConnectedDevices, JniHandleOwnership.DoNotTransfer)!;
			__this.NewDevicesConnections (newConnectedDevices!);
		}
#pragma warning restore 0169

		IntPtr id_newDevicesConnections_Ljava_util_List_;
		public unsafe void NewDevicesConnections (global::System.Collections.Generic.IList<global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice>? newConnectedDevices)
		{
			if (id_newDevicesConnections_Ljava_util_List_ == IntPtr.Zero)
				id_newDevicesConnections_Ljava_util_List_ = JNIEnv.GetMethodID (class_ref, "newDevicesConnections", "(Ljava/util/List;)V");
			// As in DiscoveredDevicesListChanged, the local list reference created here is deleted
			// after the Java call returns.
			IntPtr native_newConnectedDevices = global::Android.Runtime.JavaList<global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice>.ToLocalJniHandle (newConnectedDevices);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_newConnectedDevices);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_newDevicesConnections_Ljava_util_List_, __args);
			JNIEnv.DeleteLocalRef (native_newConnectedDevices);
		}

		static Delegate? cb_pairedDevicesListChanged_Ljava_util_List_;
#pragma warning disable 0169
		static Delegate GetPairedDevicesListChanged_Ljava_util_List_Handler ()
		{
			if (cb_pairedDevicesListChanged_Ljava_util_List_ == null)
				cb_pairedDevicesListChanged_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_PairedDevicesListChanged_Ljava_util_List_);
			return cb_pairedDevicesListChanged_Ljava_util_List_;
		}

		static void n_PairedDevicesListChanged_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_pairedDevices)
		{
			global::PT.Synozo.Rendario.Sdk.IRenvifenScanServiceDelegate __this = global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.IRenvifenScanServiceDelegate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Same borrowed-list conversion, for the paired-devices list.
			global::System.Collections.Generic.IList<global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice>? pairedDevices = global::Android.Runtime.JavaList<global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice>.FromJniHandle (native_pairedDevices, JniHandleOwnership.DoNotTransfer)!;
			__this.PairedDevicesListChanged (pairedDevices!);
		}
#pragma warning restore 0169

		IntPtr id_pairedDevicesListChanged_Ljava_util_List_;
		public unsafe void PairedDevicesListChanged (global::System.Collections.Generic.IList<global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice>? pairedDevices)
		{
			if (id_pairedDevicesListChanged_Ljava_util_List_ == IntPtr.Zero)
				id_pairedDevicesListChanged_Ljava_util_List_ = JNIEnv.GetMethodID (class_ref, "pairedDevicesListChanged", "(Ljava/util/List;)V");
			// The local reference made here is released by the DeleteLocalRef after the call,
			// matching the other list methods.
			IntPtr native_pairedDevices = global::Android.Runtime.JavaList<global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice>.ToLocalJniHandle (pairedDevices);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_pairedDevices);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_pairedDevicesListChanged_Ljava_util_List_, __args);
			JNIEnv.DeleteLocalRef (native_pairedDevices);
		}

	}
}
