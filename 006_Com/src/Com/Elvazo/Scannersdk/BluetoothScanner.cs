/*
 * Binds a Java class and its nested Java enum to .NET, forwarding each constructor, property and
 * method through JNI via a per-class _members lookup. One constructor creates the Java object from
 * a Bluetooth device and a type string, the other from a name alone. Each converts its strings to
 * Java strings, which are released once the constructor returns. The getters read the device,
 * name, type string and enum value from the Java object, and the static n_ methods let Java calls
 * reach overrides in managed subclasses. ScannerType exposes the enum's two constants plus valueOf
 * and values.
 */
using System;
using Java.Interop;
using Android.Runtime;
using Android.Bluetooth;

namespace Com.Elvazo.Scannersdk {
	/// <java-name>com/elvazo/scannersdk/BluetoothScanner</java-name>
	[global::Android.Runtime.Register ("com/elvazo/scannersdk/BluetoothScanner", DoNotGenerateAcw=true)]
	public class BluetoothScanner : global::Java.Lang.Object {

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
		/// The runtime uses this constructor to wrap an existing Java object. The transfer argument
		/// says whether the wrapper takes over the given reference.
		/// </summary>
		protected BluetoothScanner (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Lookup table for this Java class only. The nested ScannerType keeps its own, because
		/// each JniPeerMembers is tied to one Java class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elvazo/scannersdk/BluetoothScanner", typeof (BluetoothScanner));

		[Register (".ctor", "(Landroid/bluetooth/BluetoothDevice;Ljava/lang/String;)V", "")]
		public unsafe BluetoothScanner (global::Android.Bluetooth.BluetoothDevice device, string type) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// No Java object is created when this wrapper is already bound, as when Java created
			// the instance and the runtime built the managed peer around it.
			if (Handle != IntPtr.Zero)
				return;

			// Creates a local reference to a Java copy of the string. The finally below frees it
			// whether or not construction succeeds.
			IntPtr native_type = JNIEnv.NewString (type);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue[2];
				__args [0] = new JniArgumentValue (device == null ? IntPtr.Zero : ((global::Java.Lang.Object) device).Handle);
				__args [1] = new JniArgumentValue (native_type);
				// Two-step creation: StartCreateInstance makes the Java object, or for a managed
				// subclass only allocates it. FinishCreateInstance runs the constructor in the
				// subclass case, with the same signature and arguments.
				SetHandle (_members.InstanceMethods.StartCreateInstance ("(Landroid/bluetooth/BluetoothDevice;Ljava/lang/String;)V", GetType (), __args).Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/bluetooth/BluetoothDevice;Ljava/lang/String;)V", this, __args);
			} finally {
				// Deleting the local string reference is enough, because if the Java constructor
				// stores the string it holds its own reference. The device wrapper is kept
				// reachable until here because only its handle was passed.
				JNIEnv.DeleteLocalRef (native_type);
				global::System.GC.KeepAlive (device);
			}
		}

		/// <summary>
		/// Builds the Java object from a name alone, with the same creation order and string
		/// cleanup as the device constructor.
		/// </summary>
		[Register (".ctor", "(Ljava/lang/String;)V", "")]
		public unsafe BluetoothScanner (string name) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			IntPtr native_name = JNIEnv.NewString (name);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue[1];
				__args [0] = new JniArgumentValue (native_name);
				SetHandle (_members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;)V", GetType (), __args).Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_name);
			}
		}


		/// <summary>
		/// Cached connector delegates. Static fields keep each one alive for as long as native code
		/// may call it, and each is created on its first request.
		/// </summary>
		static Delegate cb_getDevice;
		static Delegate cb_getName;
		static Delegate cb_getType;
		static Delegate cb_getScannerType;
#pragma warning disable 0169
		static Delegate GetGetDeviceHandler ()
		{
			if (cb_getDevice == null)
				cb_getDevice = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDevice);
			return cb_getDevice;
		}

		static IntPtr n_GetDevice (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Elvazo.Scannersdk.BluetoothScanner __this = global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.BluetoothScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle gives Java a new local reference to the device, or zero for null,
			// and the JNI return hands it to the Java caller.
			return JNIEnv.ToLocalJniHandle (__this.Device);
		}
#pragma warning restore 0169

		public virtual unsafe global::Android.Bluetooth.BluetoothDevice Device {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='BluetoothScanner']/method[@name='getDevice' and count(parameter)=0]"
			[Register ("getDevice", "()Landroid/bluetooth/BluetoothDevice;", "GetGetDeviceHandler")]
			get {
				const string __id = "getDevice.()Landroid/bluetooth/BluetoothDevice;";
			
				try {
					// With TransferLocalRef the wrapper takes over the returned local reference
					// and releases it, so no reference is left behind per call. A null Java result
					// comes back as null.
					return global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothDevice> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

#pragma warning disable 0169
		static Delegate GetGetNameHandler ()
		{
			if (cb_getName == null)
				cb_getName = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetName);
			return cb_getName;
		}

		static IntPtr n_GetName (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Elvazo.Scannersdk.BluetoothScanner __this = global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.BluetoothScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The new Java string is a local reference handed back to the Java caller. A null Name
			// becomes Java null.
			return JNIEnv.NewString (__this.Name);
		}
#pragma warning restore 0169

		public virtual unsafe string Name {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='BluetoothScanner']/method[@name='getName' and count(parameter)=0]"
			[Register ("getName", "()Ljava/lang/String;", "GetGetNameHandler")]
			get {
				const string __id = "getName.()Ljava/lang/String;";
			
				try {
					// GetString copies the Java string into a .NET string and, with
					// TransferLocalRef, deletes the local reference. Java null becomes null.
					return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

#pragma warning disable 0169
		static Delegate GetGetTypeHandler ()
		{
			if (cb_getType == null)
				cb_getType = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetType);
			return cb_getType;
		}

		static IntPtr n_GetType (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Elvazo.Scannersdk.BluetoothScanner __this = global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.BluetoothScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Type);
		}
#pragma warning restore 0169

		/// <summary>
		/// Inside this class the bare name Type binds to this property, so System.Type has to be
		/// written with its full global:: name here.
		/// </summary>
		public virtual unsafe string Type {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='BluetoothScanner']/method[@name='getType' and count(parameter)=0]"
			[Register ("getType", "()Ljava/lang/String;", "GetGetTypeHandler")]
			get {
				const string __id = "getType.()Ljava/lang/String;";
			
				try {
					return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

#pragma warning disable 0169
		static Delegate GetGetScannerTypeHandler ()
		{
			if (cb_getScannerType == null)
				cb_getScannerType = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetScannerType);
			return cb_getScannerType;
		}

		static IntPtr n_GetScannerType (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Elvazo.Scannersdk.BluetoothScanner __this = global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.BluetoothScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns a new local reference to the enum constant that the managed Java caller
			// receives.
			return JNIEnv.ToLocalJniHandle (__this.GetScannerType ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='BluetoothScanner']/method[@name='getScannerType' and count(parameter)=0]"
		[Register ("getScannerType", "()Lcom/elvazo/scannersdk/BluetoothScanner$ScannerType;", "GetGetScannerTypeHandler")]
		public virtual unsafe global::Com.Elvazo.Scannersdk.BluetoothScanner.ScannerType GetScannerType ()
		{
			const string __id = "getScannerType.()Lcom/elvazo/scannersdk/BluetoothScanner$ScannerType;";
			
			try {
				// Wraps the enum constant reported by the Java object; if the Java method returns
				// null, the result is null.
				return global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.BluetoothScanner.ScannerType> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		/// <java-name>com/elvazo/scannersdk/BluetoothScanner$ScannerType</java-name>
		[global::Android.Runtime.Register ("com/elvazo/scannersdk/BluetoothScanner$ScannerType", DoNotGenerateAcw=true)]
		public sealed class ScannerType : global::Java.Lang.Enum {

			/// <summary>
			/// The enum's own lookup table, separate from the outer class's _members.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/elvazo/scannersdk/BluetoothScanner$ScannerType", typeof (ScannerType));

			/// <summary>
			/// The new modifier hides the class_ref inherited from Java.Lang.Enum, so code in this
			/// assembly gets this enum's class handle.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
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
			/// Wrappers are only built here around an existing Java reference. Values therefore
			/// come from the Java constants themselves, for example through Ble, Bluetooth,
			/// ValueOf, Values or GetScannerType.
			/// </summary>
			internal ScannerType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='BluetoothScanner.ScannerType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/elvazo/scannersdk/BluetoothScanner$ScannerType;", "")]
			public static unsafe global::Com.Elvazo.Scannersdk.BluetoothScanner.ScannerType ValueOf (string name)
			{
				// The name must match a constant exactly, for example "BLE" or "BLUETOOTH". Java's
				// Enum.valueOf throws IllegalArgumentException for any other name and
				// NullPointerException for null. The local string reference is freed in the
				// finally either way.
				IntPtr native_name = JNIEnv.NewString (name);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_name);
					var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/elvazo/scannersdk/BluetoothScanner$ScannerType;", __args);
					return global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.BluetoothScanner.ScannerType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_name);
				}
			}

			[Register ("BLE")]
			public static global::Com.Elvazo.Scannersdk.BluetoothScanner.ScannerType Ble {
				get {
					const string __id = "BLE.Lcom/elvazo/scannersdk/BluetoothScanner$ScannerType;";
					// Each access reads the Java static field again and wraps the constant. The
					// wrapper takes over the local reference that GetObjectValue returns.
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.BluetoothScanner.ScannerType> (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			[Register ("BLUETOOTH")]
			public static global::Com.Elvazo.Scannersdk.BluetoothScanner.ScannerType Bluetooth {
				get {
					const string __id = "BLUETOOTH.Lcom/elvazo/scannersdk/BluetoothScanner$ScannerType;";
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.BluetoothScanner.ScannerType> (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='BluetoothScanner.ScannerType']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lcom/elvazo/scannersdk/BluetoothScanner$ScannerType;", "")]
			public static unsafe global::Com.Elvazo.Scannersdk.BluetoothScanner.ScannerType[] Values ()
			{
				try {
					// Java's values() returns a new array on each call. GetArray converts it into
					// a managed ScannerType array and, with TransferLocalRef, frees the Java array
					// reference.
					return (global::Com.Elvazo.Scannersdk.BluetoothScanner.ScannerType[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/elvazo/scannersdk/BluetoothScanner$ScannerType;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Elvazo.Scannersdk.BluetoothScanner.ScannerType));
				} finally {
				}
			}

		}
	}
}
