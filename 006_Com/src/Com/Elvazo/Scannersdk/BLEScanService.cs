/*
 * Binds a Java class to .NET. The constructor, the property and the methods each forward through
 * JNI to the Java member named in their Register attribute, using the shared _members table to
 * find the class and method IDs. Construction creates the Java object from a Bluetooth adapter and
 * a ScanService, and the later calls act on that Java instance. The static n_ methods carry calls
 * the other way, so Java calls reach overrides in managed subclasses. The five events share one
 * listener implementor: it is created on the first subscription and handed to SetDelegate, and it
 * is cleared through SetDelegate(null) once its last handler is removed.
 */
using System;
using Java.Interop;
using Android.Runtime;
using Android.Bluetooth;

namespace Com.Elvazo.Scannersdk {
	/// <java-name>com/elvazo/scannersdk/BLEScanService</java-name>
	[global::Android.Runtime.Register ("com/elvazo/scannersdk/BLEScanService", DoNotGenerateAcw=true)]
	public class BLEScanService : global::Java.Lang.Object {

		/// <summary>
		/// These compile-time constants are tied by Register to Java static field names. Because
		/// they are const, their values are copied into every assembly that reads them, so changing
		/// one means rebuilding those callers.
		/// </summary>
		[Register ("HALO")]
		public const string Halo = "Halo+";

		[Register ("SURESENSE")]
		public const string Suresense = "SureSense Pro";

		[Register ("SURESENSE_ALT")]
		public const string SuresenseAlt = "Handheld Reader";

		/// <summary>
		/// JNI handle of the Java class behind this wrapper, taken from the shared _members lookup.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType report this class's Java class handle and managed type
		/// to the base Java.Lang.Object. Both come from _members, so base-class JNI helpers treat
		/// this type as the level where the bound Java methods live.
		/// </summary>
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
		/// The runtime uses this constructor to wrap a Java object that already exists, such as one
		/// returned from a Java call. The transfer argument says whether the wrapper takes over the
		/// given reference.
		/// </summary>
		protected BLEScanService (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Per-class cache of the Java class and its method and field IDs, keyed by the
		/// "name.signature" strings used in each member. Every JNI call in this class goes through
		/// it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elvazo/scannersdk/BLEScanService", typeof (BLEScanService));

		[Register (".ctor", "(Landroid/bluetooth/BluetoothAdapter;Lcom/elvazo/scannersdk/ScanService;)V", "")]
		public unsafe BLEScanService (global::Android.Bluetooth.BluetoothAdapter bluetoothAdapter, global::Com.Elvazo.Scannersdk.ScanService scanService) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle here means the object is already bound to a Java instance, as when
			// Java created it and the runtime built the managed peer. Creating a second Java
			// object would leave one wrapper paired with two instances.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// The arguments live on the stack only for this call. A null adapter or service
				// becomes a zero handle, which Java receives as null.
				JniArgumentValue* __args = stackalloc JniArgumentValue[2];
				__args [0] = new JniArgumentValue (bluetoothAdapter == null ? IntPtr.Zero : ((global::Java.Lang.Object) bluetoothAdapter).Handle);
				__args [1] = new JniArgumentValue (scanService == null ? IntPtr.Zero : ((global::Java.Lang.Object) scanService).Handle);
				// StartCreateInstance creates the Java object; for a managed subclass it only
				// allocates it. FinishCreateInstance then runs the Java constructor in the
				// subclass case. Both calls need the same signature and arguments, in this order.
				SetHandle (_members.InstanceMethods.StartCreateInstance ("(Landroid/bluetooth/BluetoothAdapter;Lcom/elvazo/scannersdk/ScanService;)V", GetType (), __args).Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/bluetooth/BluetoothAdapter;Lcom/elvazo/scannersdk/ScanService;)V", this, __args);
			} finally {
				// Only raw handles were passed to JNI, so the argument wrappers are kept reachable
				// until the call has returned. A collection in between could release those
				// handles.
				global::System.GC.KeepAlive (bluetoothAdapter);
				global::System.GC.KeepAlive (scanService);
			}
		}


		/// <summary>
		/// Cached connector delegates, one per overridable member. Holding them in static fields
		/// keeps each delegate alive for as long as native code may call it.
		/// </summary>
		static Delegate cb_isCloseInProgress;
		static Delegate cb_close;
		static Delegate cb_disconnect;
		static Delegate cb_readCharacteristic_Landroid_bluetooth_BluetoothGattCharacteristic_;
		static Delegate cb_scanLeDevice_Z;
		static Delegate cb_setDelegate_Lcom_elvazo_scannersdk_ScanServiceListener_;
#pragma warning disable 0169
		/// <summary>
		/// This handler is named in the Register attribute of IsCloseInProgress, and the runtime
		/// asks for it when a managed subclass's Java peer registers its natives. The delegate is
		/// built on the first request and reused after that.
		/// </summary>
		static Delegate GetIsCloseInProgressHandler ()
		{
			if (cb_isCloseInProgress == null)
				cb_isCloseInProgress = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsCloseInProgress);
			return cb_isCloseInProgress;
		}

		/// <summary>
		/// Entry point for Java calls on a subclass peer. It looks up the managed object for the
		/// Java reference without taking ownership, because that reference belongs to the caller's
		/// JNI frame. It then dispatches through the virtual property, so an override runs.
		/// </summary>
		static bool n_IsCloseInProgress (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Elvazo.Scannersdk.BLEScanService __this = global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.BLEScanService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsCloseInProgress;
		}
#pragma warning restore 0169

		public virtual unsafe bool IsCloseInProgress {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='BLEScanService']/method[@name='isCloseInProgress' and count(parameter)=0]"
			[Register ("isCloseInProgress", "()Z", "GetIsCloseInProgressHandler")]
			get {
				const string __id = "isCloseInProgress.()Z";
			
				try {
					// When the instance's managed type is this class, the InvokeVirtual calls use
					// Java virtual dispatch. For a managed subclass they call this class's Java
					// method non-virtually. That way a base call from an override runs the Java
					// code instead of coming back through the n_ connector.
					return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				} finally {
				}
			}
		}

#pragma warning disable 0169
		static Delegate GetCloseHandler ()
		{
			if (cb_close == null)
				cb_close = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Close);
			return cb_close;
		}

		static void n_Close (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Elvazo.Scannersdk.BLEScanService __this = global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.BLEScanService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Close ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='BLEScanService']/method[@name='close' and count(parameter)=0]"
		[Register ("close", "()V", "GetCloseHandler")]
		public virtual unsafe void Close ()
		{
			// Key into _members: the Java method name, a dot, then its JNI signature. A mismatch
			// only shows up at run time, when the method ID is looked up.
			const string __id = "close.()V";
			
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

#pragma warning disable 0169
		static Delegate GetDisconnectHandler ()
		{
			if (cb_disconnect == null)
				cb_disconnect = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Disconnect);
			return cb_disconnect;
		}

		static void n_Disconnect (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Elvazo.Scannersdk.BLEScanService __this = global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.BLEScanService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Disconnect ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='BLEScanService']/method[@name='disconnect' and count(parameter)=0]"
		[Register ("disconnect", "()V", "GetDisconnectHandler")]
		public virtual unsafe void Disconnect ()
		{
			const string __id = "disconnect.()V";
			
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

#pragma warning disable 0169
		static Delegate GetReadCharacteristic_Landroid_bluetooth_BluetoothGattCharacteristic_Handler ()
		{
			if (cb_readCharacteristic_Landroid_bluetooth_BluetoothGattCharacteristic_ == null)
				cb_readCharacteristic_Landroid_bluetooth_BluetoothGattCharacteristic_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_ReadCharacteristic_Landroid_bluetooth_BluetoothGattCharacteristic_);
			return cb_readCharacteristic_Landroid_bluetooth_BluetoothGattCharacteristic_;
		}

		/// <summary>
		/// Both references are borrowed from the JNI call, so neither wrapper takes ownership. A
		/// null characteristic from Java reaches ReadCharacteristic as null.
		/// </summary>
		static void n_ReadCharacteristic_Landroid_bluetooth_BluetoothGattCharacteristic_ (IntPtr jnienv, IntPtr native__this, IntPtr native_characteristic)
		{
			global::Com.Elvazo.Scannersdk.BLEScanService __this = global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.BLEScanService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Bluetooth.BluetoothGattCharacteristic characteristic = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothGattCharacteristic> (native_characteristic, JniHandleOwnership.DoNotTransfer);
			__this.ReadCharacteristic (characteristic);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='BLEScanService']/method[@name='readCharacteristic' and count(parameter)=1 and parameter[1][@type='android.bluetooth.BluetoothGattCharacteristic']]"
		[Register ("readCharacteristic", "(Landroid/bluetooth/BluetoothGattCharacteristic;)V", "GetReadCharacteristic_Landroid_bluetooth_BluetoothGattCharacteristic_Handler")]
		public virtual unsafe void ReadCharacteristic (global::Android.Bluetooth.BluetoothGattCharacteristic characteristic)
		{
			const string __id = "readCharacteristic.(Landroid/bluetooth/BluetoothGattCharacteristic;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue[1];
				__args [0] = new JniArgumentValue (characteristic == null ? IntPtr.Zero : ((global::Java.Lang.Object) characteristic).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (characteristic);
			}
		}

#pragma warning disable 0169
		static Delegate GetScanLeDevice_ZHandler ()
		{
			if (cb_scanLeDevice_Z == null)
				cb_scanLeDevice_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_ScanLeDevice_Z);
			return cb_scanLeDevice_Z;
		}

		static void n_ScanLeDevice_Z (IntPtr jnienv, IntPtr native__this, bool enable)
		{
			global::Com.Elvazo.Scannersdk.BLEScanService __this = global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.BLEScanService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ScanLeDevice (enable);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='BLEScanService']/method[@name='scanLeDevice' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("scanLeDevice", "(Z)V", "GetScanLeDevice_ZHandler")]
		public virtual unsafe void ScanLeDevice (bool enable)
		{
			const string __id = "scanLeDevice.(Z)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue[1];
				__args [0] = new JniArgumentValue (enable);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

#pragma warning disable 0169
		static Delegate GetSetDelegate_Lcom_elvazo_scannersdk_ScanServiceListener_Handler ()
		{
			if (cb_setDelegate_Lcom_elvazo_scannersdk_ScanServiceListener_ == null)
				cb_setDelegate_Lcom_elvazo_scannersdk_ScanServiceListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetDelegate_Lcom_elvazo_scannersdk_ScanServiceListener_);
			return cb_setDelegate_Lcom_elvazo_scannersdk_ScanServiceListener_;
		}

		static void n_SetDelegate_Lcom_elvazo_scannersdk_ScanServiceListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native__delegate)
		{
			global::Com.Elvazo.Scannersdk.BLEScanService __this = global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.BLEScanService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Elvazo.Scannersdk.IScanServiceListener @delegate = global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.IScanServiceListener> (native__delegate, JniHandleOwnership.DoNotTransfer);
			__this.SetDelegate (@delegate);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='BLEScanService']/method[@name='setDelegate' and count(parameter)=1 and parameter[1][@type='com.elvazo.scannersdk.ScanServiceListener']]"
		[Register ("setDelegate", "(Lcom/elvazo/scannersdk/ScanServiceListener;)V", "GetSetDelegate_Lcom_elvazo_scannersdk_ScanServiceListener_Handler")]
		public virtual unsafe void SetDelegate (global::Com.Elvazo.Scannersdk.IScanServiceListener @delegate)
		{
			const string __id = "setDelegate.(Lcom/elvazo/scannersdk/ScanServiceListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue[1];
				// A null listener is sent as Java null. The event remove accessors below rely on
				// this through SetDelegate(null) to detach the shared implementor.
				__args [0] = new JniArgumentValue (@delegate == null ? IntPtr.Zero : ((global::Java.Lang.Object) @delegate).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (@delegate);
			}
		}

		/// <summary>
		/// Weak link to the one listener implementor shared by all five events, so this wrapper
		/// does not by itself keep the implementor alive. If the implementor has been collected or
		/// the link cleared, a new one is created on the next subscription.
		/// </summary>
		WeakReference weak_implementor_SetDelegate;

		/// <java-name>com/elvazo/scannersdk/ScanServiceListener</java-name>
		public event global::System.EventHandler<DidReceiveScanEventArgs> DidReceiveScan {
			// If there is a live implementor, it is reused. Otherwise one is made by
			// __CreateIScanServiceListenerImplementor and passed to SetDelegate before the handler
			// is attached. For example, subscribing DidReceiveScan and then UpdateStatus calls
			// SetDelegate once, and both handlers sit on the same implementor.
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Elvazo.Scannersdk.IScanServiceListener, global::Com.Elvazo.Scannersdk.IScanServiceListenerImplementor> (
					ref weak_implementor_SetDelegate,
					__CreateIScanServiceListenerImplementor,
					SetDelegate,
					(__h) => __h.DidReceiveScanHandler += value);
			}
			// The handler is removed first, and then __IsEmpty checks whether the implementor has
			// any handlers left. Only when none remain is SetDelegate(null) called and the weak
			// link dropped, so removing one of two subscribed events keeps the Java listener in
			// place.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Elvazo.Scannersdk.IScanServiceListener, global::Com.Elvazo.Scannersdk.IScanServiceListenerImplementor>(
						ref weak_implementor_SetDelegate,
						global::Com.Elvazo.Scannersdk.IScanServiceListenerImplementor.__IsEmpty,
						__v => SetDelegate (null), 
						(__h) => __h.DidReceiveScanHandler -= value);
			}
		}

		/// <java-name>com/elvazo/scannersdk/ScanServiceListener</java-name>
		public event global::System.EventHandler NotifyConnectFailure {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Elvazo.Scannersdk.IScanServiceListener, global::Com.Elvazo.Scannersdk.IScanServiceListenerImplementor> (
					ref weak_implementor_SetDelegate,
					__CreateIScanServiceListenerImplementor,
					SetDelegate,
					(__h) => __h.NotifyConnectFailureHandler += value);
			}
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Elvazo.Scannersdk.IScanServiceListener, global::Com.Elvazo.Scannersdk.IScanServiceListenerImplementor>(
						ref weak_implementor_SetDelegate,
						global::Com.Elvazo.Scannersdk.IScanServiceListenerImplementor.__IsEmpty,
						__v => SetDelegate (null), 
						(__h) => __h.NotifyConnectFailureHandler -= value);
			}
		}

		/// <summary>
		/// <para>Device disconnected</para>
		/// </summary>
		/// <java-name>com/elvazo/scannersdk/ScanServiceListener</java-name>
		public event global::System.EventHandler NotifyDeviceDisconnected {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Elvazo.Scannersdk.IScanServiceListener, global::Com.Elvazo.Scannersdk.IScanServiceListenerImplementor> (
					ref weak_implementor_SetDelegate,
					__CreateIScanServiceListenerImplementor,
					SetDelegate,
					(__h) => __h.NotifyDeviceDisconnectedHandler += value);
			}
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Elvazo.Scannersdk.IScanServiceListener, global::Com.Elvazo.Scannersdk.IScanServiceListenerImplementor>(
						ref weak_implementor_SetDelegate,
						global::Com.Elvazo.Scannersdk.IScanServiceListenerImplementor.__IsEmpty,
						__v => SetDelegate (null), 
						(__h) => __h.NotifyDeviceDisconnectedHandler -= value);
			}
		}

		/// <java-name>com/elvazo/scannersdk/ScanServiceListener</java-name>
		public event global::System.EventHandler NotifyDeviceNotFound {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Elvazo.Scannersdk.IScanServiceListener, global::Com.Elvazo.Scannersdk.IScanServiceListenerImplementor> (
					ref weak_implementor_SetDelegate,
					__CreateIScanServiceListenerImplementor,
					SetDelegate,
					(__h) => __h.NotifyDeviceNotFoundHandler += value);
			}
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Elvazo.Scannersdk.IScanServiceListener, global::Com.Elvazo.Scannersdk.IScanServiceListenerImplementor>(
						ref weak_implementor_SetDelegate,
						global::Com.Elvazo.Scannersdk.IScanServiceListenerImplementor.__IsEmpty,
						__v => SetDelegate (null), 
						(__h) => __h.NotifyDeviceNotFoundHandler -= value);
			}
		}

		/// <summary>
		/// <para>Update the SDK Status</para>
		/// </summary>
		/// <java-name>com/elvazo/scannersdk/ScanServiceListener</java-name>
		public event global::System.EventHandler<UpdateStatusEventArgs> UpdateStatus {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Elvazo.Scannersdk.IScanServiceListener, global::Com.Elvazo.Scannersdk.IScanServiceListenerImplementor> (
					ref weak_implementor_SetDelegate,
					__CreateIScanServiceListenerImplementor,
					SetDelegate,
					(__h) => __h.UpdateStatusHandler += value);
			}
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Elvazo.Scannersdk.IScanServiceListener, global::Com.Elvazo.Scannersdk.IScanServiceListenerImplementor>(
						ref weak_implementor_SetDelegate,
						global::Com.Elvazo.Scannersdk.IScanServiceListenerImplementor.__IsEmpty,
						__v => SetDelegate (null), 
						(__h) => __h.UpdateStatusHandler -= value);
			}
		}

		/// <summary>
		/// Factory passed to every add accessor. Each call builds a new implementor bound to this
		/// service, so it should only run when the weak link holds no live implementor, which the
		/// add accessors check.
		/// </summary>
		global::Com.Elvazo.Scannersdk.IScanServiceListenerImplementor __CreateIScanServiceListenerImplementor ()
		{
			return new global::Com.Elvazo.Scannersdk.IScanServiceListenerImplementor (this);
		}
	}
}
