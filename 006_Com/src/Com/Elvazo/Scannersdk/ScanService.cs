/*
 * Exposes a Java scanner-service class, which extends java.lang.Thread, to C# through JNI peer
 * calls. Each managed member forwards to the Java object by looking up a method or field in the
 * shared _members table by name and JNI signature. Object arguments go across as existing handles,
 * and strings go across as temporary local references that are freed afterwards. In the other
 * direction, each overridable method's Register attribute names a handler getter, which builds a
 * cached delegate to an n_ method; that method finds the managed peer and calls the C# virtual
 * member, so a managed subclass override runs when Java calls the method.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Elvazo.Scannersdk {
	/// <summary>
	/// Binds this type to the named Java class; DoNotGenerateAcw means no Java callable wrapper is
	/// emitted for it, since the Java class already exists. The constants below are compiled into
	/// callers as literals; the connection state codes are 0, 2, 3, 4, 5 and 6, and none of them is
	/// 1.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("com/elvazo/scannersdk/ScanService", DoNotGenerateAcw=true)]
	public class ScanService : global::Java.Lang.Thread {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='ScanService']/field[@name='COM_VALBELIO_EUROPE_AFX110']"
		[global::Android.Runtime.RegisterAttribute ("COM_VALBELIO_EUROPE_AFX110")]
		public const string ComValbelioEuropeAfx110 = (string) "com.valbelio-europe.afx110";
		// Metadata.xml XPath field reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='ScanService']/field[@name='COM_VALBELIO_EUROPE_GPRPLUS_110']"
		[global::Android.Runtime.RegisterAttribute ("COM_VALBELIO_EUROPE_GPRPLUS_110")]
		public const string ComValbelioEuropeGprplus110 = (string) "com.valbelio-europe.gprplus_110";
		// Metadata.xml XPath field reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='ScanService']/field[@name='COM_VALBELIO_EUROPE_LPR']"
		[global::Android.Runtime.RegisterAttribute ("COM_VALBELIO_EUROPE_LPR")]
		public const string ComValbelioEuropeLpr = (string) "com.valbelio-europe.lpr";
		// Metadata.xml XPath field reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='ScanService']/field[@name='CONNECTION_STATE']"
		[global::Android.Runtime.RegisterAttribute ("CONNECTION_STATE")]
		public const string ConnectionState = (string) "connectionState";
		// Metadata.xml XPath field reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='ScanService']/field[@name='STATE_CONNECTED']"
		[global::Android.Runtime.RegisterAttribute ("STATE_CONNECTED")]
		public const int StateConnected = (int) 3;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='ScanService']/field[@name='STATE_CONNECTING']"
		[global::Android.Runtime.RegisterAttribute ("STATE_CONNECTING")]
		public const int StateConnecting = (int) 2;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='ScanService']/field[@name='STATE_CONNECTION_LOST']"
		[global::Android.Runtime.RegisterAttribute ("STATE_CONNECTION_LOST")]
		public const int StateConnectionLost = (int) 5;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='ScanService']/field[@name='STATE_DISCONNECTED']"
		[global::Android.Runtime.RegisterAttribute ("STATE_DISCONNECTED")]
		public const int StateDisconnected = (int) 4;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='ScanService']/field[@name='STATE_DISCONNECTING']"
		[global::Android.Runtime.RegisterAttribute ("STATE_DISCONNECTING")]
		public const int StateDisconnecting = (int) 6;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='ScanService']/field[@name='STATE_NONE']"
		[global::Android.Runtime.RegisterAttribute ("STATE_NONE")]
		public const int StateNone = (int) 0;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='ScanService']/field[@name='TOAST']"
		[global::Android.Runtime.RegisterAttribute ("TOAST")]
		public const string Toast = (string) "toast";

		/// <summary>
		/// Lookup table for this Java class. Every field access, method call and instance creation
		/// below resolves its JNI id through it by a name-plus-signature string such as
		/// "isConnected.()Z", so a mistyped signature string only fails when that member is first
		/// used.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elvazo/scannersdk/ScanService", typeof (ScanService));

		/// <summary>
		/// Hides the base Thread class reference with this class's own JNI class handle.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Exposes the shared lookup table to the runtime so that base-class helpers resolve
		/// members against this Java class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, marks the binding boundary: when the object's runtime type
		/// is a managed subclass, the invoke helpers can call the Java implementation
		/// non-virtually, so an override that calls base does not loop back into itself.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Static Java String field, read and written directly rather than through a Java accessor
		/// method.
		/// </summary>
		[global::Android.Runtime.Register ("AppName")]
		public static string AppName {
			get {
				const string __id = "AppName.Ljava/lang/String;";
				// GetObjectValue hands back a local reference; TransferLocalRef lets GetString
				// release it after copying the text into a managed string.
				var __v = _members.StaticFields.GetObjectValue (__id);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "AppName.Ljava/lang/String;";
				// NewString creates a JNI local reference; the finally deletes it whether or not
				// SetValue throws, and the Java field holds its own reference to the string after
				// the store.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.StaticFields.SetValue (__id, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Reads and writes the Java instance boolean field directly ("Z" is the JNI boolean type),
		/// so no Java-side method runs on access.
		/// </summary>
		[global::Android.Runtime.Register ("secureSocket")]
		public bool SecureSocket {
			get {
				const string __id = "secureSocket.Z";
				return _members.InstanceFields.GetBooleanValue (__id, this);
			}
			set {
				const string __id = "secureSocket.Z";
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// Activation constructor: the runtime uses it to wrap a Java object that already exists,
		/// for example one returned by GetInstance, taking ownership of the reference as transfer
		/// says.
		/// </summary>
		protected ScanService (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Creates a new Java object and passes it the listener; a null listener reaches Java as a
		/// null reference.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "(Lcom/elvazo/scannersdk/ScanServiceListener;)V", "")]
		public unsafe ScanService (global::Com.Elvazo.Scannersdk.IScanServiceListener @delegate) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means the Java object already exists and this peer is being
			// attached to it, so creating a second object is skipped.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((@delegate == null) ? IntPtr.Zero : ((global::Java.Lang.Object) @delegate).Handle);
				// StartCreateInstance allocates the Java object for GetType(), which may be a
				// managed subclass. SetHandle registers this peer before FinishCreateInstance runs
				// the Java constructor, so any virtual call made from that constructor already
				// finds this managed object.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/elvazo/scannersdk/ScanServiceListener;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/elvazo/scannersdk/ScanServiceListener;)V", this, __args);
			} finally {
				// Keeps the listener's managed wrapper reachable until the JNI call has finished
				// using its handle.
				global::System.GC.KeepAlive (@delegate);
			}
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed path of getCompatiblePairedDevices; the getter
		/// below is reached by name from the Register attribute's connector string, not by a direct
		/// call.
		/// </summary>
		static Delegate cb_getCompatiblePairedDevices;
#pragma warning disable 0169
		static Delegate GetGetCompatiblePairedDevicesHandler ()
		{
			// Built on the first request and reused afterwards.
			if (cb_getCompatiblePairedDevices == null)
				cb_getCompatiblePairedDevices = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetCompatiblePairedDevices);
			return cb_getCompatiblePairedDevices;
		}

		/// <summary>
		/// Runs when Java calls getCompatiblePairedDevices on a managed peer. It finds the peer
		/// without taking ownership of native__this, reads the C# property (possibly an override),
		/// and converts the managed list into a new Java local reference returned to the caller.
		/// </summary>
		static IntPtr n_GetCompatiblePairedDevices (IntPtr jnienv, IntPtr native__this)
		{
			return JavaList<global::Com.Elvazo.Scannersdk.BluetoothScanner>.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.ScanService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).CompatiblePairedDevices);
		}
#pragma warning restore 0169

		public virtual unsafe global::System.Collections.Generic.IList<global::Com.Elvazo.Scannersdk.BluetoothScanner> CompatiblePairedDevices {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='ScanService']/method[@name='getCompatiblePairedDevices' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getCompatiblePairedDevices", "()Ljava/util/List;", "GetGetCompatiblePairedDevicesHandler")]
			get {
				// Calls the Java getter and wraps the returned java.util.List; TransferLocalRef
				// gives the returned local reference to the wrapper, so nothing else has to free
				// it.
				const string __id = "getCompatiblePairedDevices.()Ljava/util/List;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return global::Android.Runtime.JavaList<global::Com.Elvazo.Scannersdk.BluetoothScanner>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed path of isConnected, reached through the
		/// connector string.
		/// </summary>
		static Delegate cb_isConnected;
#pragma warning disable 0169
		static Delegate GetIsConnectedHandler ()
		{
			if (cb_isConnected == null)
				cb_isConnected = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsConnected);
			return cb_isConnected;
		}

		/// <summary>
		/// Lets Java read a managed override of IsConnected; the bool goes back to Java unchanged.
		/// </summary>
		static bool n_IsConnected (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.ScanService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).IsConnected;
		}
#pragma warning restore 0169

		public virtual unsafe bool IsConnected {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='ScanService']/method[@name='isConnected' and count(parameter)=0]"
			[global::Android.Runtime.Register ("isConnected", "()Z", "GetIsConnectedHandler")]
			get {
				// Each read asks Java again; no connection flag is cached in managed code.
				const string __id = "isConnected.()Z";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for the connect callback; its marshal signature takes an object handle
		/// and a boolean.
		/// </summary>
		static Delegate cb_connect_Lcom_elvazo_scannersdk_BluetoothScanner_Z;
#pragma warning disable 0169
		static Delegate GetConnect_Lcom_elvazo_scannersdk_BluetoothScanner_ZHandler ()
		{
			if (cb_connect_Lcom_elvazo_scannersdk_BluetoothScanner_Z == null)
				cb_connect_Lcom_elvazo_scannersdk_BluetoothScanner_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLZ_V) n_Connect_Lcom_elvazo_scannersdk_BluetoothScanner_Z);
			return cb_connect_Lcom_elvazo_scannersdk_BluetoothScanner_Z;
		}

		/// <summary>
		/// Wraps both handles without taking ownership, because the JNI caller still owns those
		/// references, and forwards secure unchanged.
		/// </summary>
		static void n_Connect_Lcom_elvazo_scannersdk_BluetoothScanner_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_device, bool secure)
		{
			global::Com.Elvazo.Scannersdk.ScanService __this = global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.ScanService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Elvazo.Scannersdk.BluetoothScanner device = global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.BluetoothScanner> (native_device, JniHandleOwnership.DoNotTransfer);
			__this.Connect (device, secure);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='ScanService']/method[@name='connect' and count(parameter)=2 and parameter[1][@type='com.elvazo.scannersdk.BluetoothScanner'] and parameter[2][@type='boolean']]"
		[global::Android.Runtime.Register ("connect", "(Lcom/elvazo/scannersdk/BluetoothScanner;Z)V", "GetConnect_Lcom_elvazo_scannersdk_BluetoothScanner_ZHandler")]
		public virtual unsafe void Connect (global::Com.Elvazo.Scannersdk.BluetoothScanner device, bool secure)
		{
			// A null device becomes IntPtr.Zero, which Java sees as null; secure is passed as a
			// JNI boolean.
			const string __id = "connect.(Lcom/elvazo/scannersdk/BluetoothScanner;Z)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((device == null) ? IntPtr.Zero : ((global::Java.Lang.Object) device).Handle);
				__args [1] = new JniArgumentValue (secure);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the device wrapper, and so its handle, from being collected while Java is
				// still using it.
				global::System.GC.KeepAlive (device);
			}
		}

		/// <summary>
		/// Cached delegate for the connected callback, which carries a socket, a device and a
		/// socket-type string.
		/// </summary>
		static Delegate cb_connected_Landroid_bluetooth_BluetoothSocket_Landroid_bluetooth_BluetoothDevice_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetConnected_Landroid_bluetooth_BluetoothSocket_Landroid_bluetooth_BluetoothDevice_Ljava_lang_String_Handler ()
		{
			if (cb_connected_Landroid_bluetooth_BluetoothSocket_Landroid_bluetooth_BluetoothDevice_Ljava_lang_String_ == null)
				cb_connected_Landroid_bluetooth_BluetoothSocket_Landroid_bluetooth_BluetoothDevice_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_Connected_Landroid_bluetooth_BluetoothSocket_Landroid_bluetooth_BluetoothDevice_Ljava_lang_String_);
			return cb_connected_Landroid_bluetooth_BluetoothSocket_Landroid_bluetooth_BluetoothDevice_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts three Java references into managed values. The socket and device are wrapped
		/// without ownership, and socketType is copied into a managed string, leaving its reference
		/// to the JNI caller.
		/// </summary>
		static void n_Connected_Landroid_bluetooth_BluetoothSocket_Landroid_bluetooth_BluetoothDevice_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_socket, IntPtr native_device, IntPtr native_socketType)
		{
			global::Com.Elvazo.Scannersdk.ScanService __this = global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.ScanService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Bluetooth.BluetoothSocket socket = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothSocket> (native_socket, JniHandleOwnership.DoNotTransfer);
			global::Android.Bluetooth.BluetoothDevice device = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothDevice> (native_device, JniHandleOwnership.DoNotTransfer);
			string socketType = JNIEnv.GetString (native_socketType, JniHandleOwnership.DoNotTransfer);
			__this.Connected (socket, device, socketType);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='ScanService']/method[@name='connected' and count(parameter)=3 and parameter[1][@type='android.bluetooth.BluetoothSocket'] and parameter[2][@type='android.bluetooth.BluetoothDevice'] and parameter[3][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("connected", "(Landroid/bluetooth/BluetoothSocket;Landroid/bluetooth/BluetoothDevice;Ljava/lang/String;)V", "GetConnected_Landroid_bluetooth_BluetoothSocket_Landroid_bluetooth_BluetoothDevice_Ljava_lang_String_Handler")]
		public virtual unsafe void Connected (global::Android.Bluetooth.BluetoothSocket socket, global::Android.Bluetooth.BluetoothDevice device, string socketType)
		{
			// The string's local reference is created before the try, so the finally can always
			// delete it. The socket and device travel as their existing handles, so only the
			// string needs freeing, while the two wrappers are kept alive until the call returns.
			const string __id = "connected.(Landroid/bluetooth/BluetoothSocket;Landroid/bluetooth/BluetoothDevice;Ljava/lang/String;)V";
			IntPtr native_socketType = JNIEnv.NewString (socketType);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((socket == null) ? IntPtr.Zero : ((global::Java.Lang.Object) socket).Handle);
				__args [1] = new JniArgumentValue ((device == null) ? IntPtr.Zero : ((global::Java.Lang.Object) device).Handle);
				__args [2] = new JniArgumentValue (native_socketType);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_socketType);
				global::System.GC.KeepAlive (socket);
				global::System.GC.KeepAlive (device);
			}
		}

		/// <summary>
		/// Cached delegate for the disconnect callback; the call takes no arguments.
		/// </summary>
		static Delegate cb_disconnect;
#pragma warning disable 0169
		static Delegate GetDisconnectHandler ()
		{
			if (cb_disconnect == null)
				cb_disconnect = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Disconnect);
			return cb_disconnect;
		}

		/// <summary>
		/// Lets Java reach a managed override of Disconnect.
		/// </summary>
		static void n_Disconnect (IntPtr jnienv, IntPtr native__this)
		{
			global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.ScanService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Disconnect ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='ScanService']/method[@name='disconnect' and count(parameter)=0]"
		[global::Android.Runtime.Register ("disconnect", "()V", "GetDisconnectHandler")]
		public virtual unsafe void Disconnect ()
		{
			// No arguments, so a null argument pointer is passed to the invoke helper.
			const string __id = "disconnect.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='ScanService']/method[@name='getInstance' and count(parameter)=1 and parameter[1][@type='com.elvazo.scannersdk.ScanServiceListener']]"
		[global::Android.Runtime.Register ("getInstance", "(Lcom/elvazo/scannersdk/ScanServiceListener;)Lcom/elvazo/scannersdk/ScanService;", "")]
		public static unsafe global::Com.Elvazo.Scannersdk.ScanService GetInstance (global::Com.Elvazo.Scannersdk.IScanServiceListener @delegate)
		{
			// Static Java factory that takes the listener. Static methods cannot be overridden, so
			// its Register attribute names no handler.
			const string __id = "getInstance.(Lcom/elvazo/scannersdk/ScanServiceListener;)Lcom/elvazo/scannersdk/ScanService;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((@delegate == null) ? IntPtr.Zero : ((global::Java.Lang.Object) @delegate).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// GetObject takes ownership of the returned local reference. It reuses a peer
				// already registered for that Java object if there is one; otherwise it wraps the
				// object through the activation constructor.
				return global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.ScanService> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (@delegate);
			}
		}

		/// <summary>
		/// Cached delegate for initializeBluetooth, whose marshal signature takes one object handle
		/// and returns a boolean.
		/// </summary>
		static Delegate cb_initializeBluetooth_Landroid_content_Context_;
#pragma warning disable 0169
		static Delegate GetInitializeBluetooth_Landroid_content_Context_Handler ()
		{
			if (cb_initializeBluetooth_Landroid_content_Context_ == null)
				cb_initializeBluetooth_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_InitializeBluetooth_Landroid_content_Context_);
			return cb_initializeBluetooth_Landroid_content_Context_;
		}

		/// <summary>
		/// Wraps the Context without ownership and returns the override's bool result straight to
		/// Java.
		/// </summary>
		static bool n_InitializeBluetooth_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_context)
		{
			global::Com.Elvazo.Scannersdk.ScanService __this = global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.ScanService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context context = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_context, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.InitializeBluetooth (context);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='ScanService']/method[@name='initializeBluetooth' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[global::Android.Runtime.Register ("initializeBluetooth", "(Landroid/content/Context;)Z", "GetInitializeBluetooth_Landroid_content_Context_Handler")]
		public virtual unsafe bool InitializeBluetooth (global::Android.Content.Context context)
		{
			// Passes the Context's handle and returns Java's boolean result unchanged; a null
			// context is sent as a Java null.
			const string __id = "initializeBluetooth.(Landroid/content/Context;)Z";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				// Keeps the Context wrapper reachable until the call returns.
				global::System.GC.KeepAlive (context);
			}
		}

		/// <summary>
		/// Cached delegate for the notifyClientDisconnected callback.
		/// </summary>
		static Delegate cb_notifyClientDisconnected;
#pragma warning disable 0169
		static Delegate GetNotifyClientDisconnectedHandler ()
		{
			if (cb_notifyClientDisconnected == null)
				cb_notifyClientDisconnected = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_NotifyClientDisconnected);
			return cb_notifyClientDisconnected;
		}

		/// <summary>
		/// Lets Java reach a managed override of NotifyClientDisconnected.
		/// </summary>
		static void n_NotifyClientDisconnected (IntPtr jnienv, IntPtr native__this)
		{
			global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.ScanService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).NotifyClientDisconnected ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='ScanService']/method[@name='notifyClientDisconnected' and count(parameter)=0]"
		[global::Android.Runtime.Register ("notifyClientDisconnected", "()V", "GetNotifyClientDisconnectedHandler")]
		public virtual unsafe void NotifyClientDisconnected ()
		{
			// Parameterless void call forwarded to Java with no argument array.
			const string __id = "notifyClientDisconnected.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the notifyClientOfScan callback, which carries one string.
		/// </summary>
		static Delegate cb_notifyClientOfScan_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetNotifyClientOfScan_Ljava_lang_String_Handler ()
		{
			if (cb_notifyClientOfScan_Ljava_lang_String_ == null)
				cb_notifyClientOfScan_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_NotifyClientOfScan_Ljava_lang_String_);
			return cb_notifyClientOfScan_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies the scan text from its Java handle into a managed string before calling the
		/// override; the handle itself stays owned by the JNI caller.
		/// </summary>
		static void n_NotifyClientOfScan_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_scan)
		{
			global::Com.Elvazo.Scannersdk.ScanService __this = global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.ScanService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string scan = JNIEnv.GetString (native_scan, JniHandleOwnership.DoNotTransfer);
			__this.NotifyClientOfScan (scan);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='ScanService']/method[@name='notifyClientOfScan' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("notifyClientOfScan", "(Ljava/lang/String;)V", "GetNotifyClientOfScan_Ljava_lang_String_Handler")]
		public virtual unsafe void NotifyClientOfScan (string scan)
		{
			// The scan text is copied into a new Java string for the call, and its local reference
			// is deleted in the finally, whether the call returns or throws.
			const string __id = "notifyClientOfScan.(Ljava/lang/String;)V";
			IntPtr native_scan = JNIEnv.NewString (scan);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_scan);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_scan);
			}
		}

		/// <summary>
		/// Cached delegate for the reconnect callback.
		/// </summary>
		static Delegate cb_reconnect;
#pragma warning disable 0169
		static Delegate GetReconnectHandler ()
		{
			if (cb_reconnect == null)
				cb_reconnect = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Reconnect);
			return cb_reconnect;
		}

		/// <summary>
		/// Lets Java reach a managed override of Reconnect.
		/// </summary>
		static void n_Reconnect (IntPtr jnienv, IntPtr native__this)
		{
			global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.ScanService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Reconnect ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='ScanService']/method[@name='reconnect' and count(parameter)=0]"
		[global::Android.Runtime.Register ("reconnect", "()V", "GetReconnectHandler")]
		public virtual unsafe void Reconnect ()
		{
			// Parameterless void call forwarded to Java with no argument array.
			const string __id = "reconnect.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='ScanService']/method[@name='recordUsage' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("recordUsage", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "")]
		public static unsafe void RecordUsage (string serial, string scanner, string app)
		{
			// Static Java call with three strings in the order serial, scanner, app. It has no
			// handler because static methods cannot be overridden.
			const string __id = "recordUsage.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V";
			IntPtr native_serial = JNIEnv.NewString (serial);
			IntPtr native_scanner = JNIEnv.NewString (scanner);
			IntPtr native_app = JNIEnv.NewString (app);
			// Each string gets its own local reference; the finally deletes all three once the
			// call returns or throws, so repeated calls do not fill the local reference table.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_serial);
				__args [1] = new JniArgumentValue (native_scanner);
				__args [2] = new JniArgumentValue (native_app);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_serial);
				JNIEnv.DeleteLocalRef (native_scanner);
				JNIEnv.DeleteLocalRef (native_app);
			}
		}

		/// <summary>
		/// Cached delegate for updateConnectionState; its marshal signature takes one int.
		/// </summary>
		static Delegate cb_updateConnectionState_I;
#pragma warning disable 0169
		static Delegate GetUpdateConnectionState_IHandler ()
		{
			if (cb_updateConnectionState_I == null)
				cb_updateConnectionState_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_UpdateConnectionState_I);
			return cb_updateConnectionState_I;
		}

		/// <summary>
		/// The int arrives as a plain value and is passed to the override unchanged; no range check
		/// happens here.
		/// </summary>
		static void n_UpdateConnectionState_I (IntPtr jnienv, IntPtr native__this, int connectionState)
		{
			global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.ScanService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).UpdateConnectionState (connectionState);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='ScanService']/method[@name='updateConnectionState' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("updateConnectionState", "(I)V", "GetUpdateConnectionState_IHandler")]
		public virtual unsafe void UpdateConnectionState (int connectionState)
		{
			// The int goes to Java as is. For example, UpdateConnectionState(StateConnected) sends
			// 3, and UpdateConnectionState(StateConnectionLost) sends 5.
			const string __id = "updateConnectionState.(I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (connectionState);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}
	}
}
