/*
 * Lets C# drive a Java reader object and receive its events. Each public ReaderInterface member
 * becomes a call on the Java peer through the shared _members table, keyed by a "name.signature"
 * id. Each member also has a cached delegate and a static n_ handler, so that when a C# subclass
 * overrides it, calls coming from Java land on the override. Events flow the other way through
 * IReaderInterfaceCallbacks: a C# implementation given to SetCallbacks is called by Java, and a
 * Java implementation reaching C# is wrapped in IReaderInterfaceCallbacksInvoker. The invoker
 * forwards each method to Java with method IDs looked up once on that object's own class. Java
 * keeps the callbacks from SetCallbacks onward, so they must be set before ConnectToReader or Scan
 * for those calls' results to reach them.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Obrorio.V8msdk {
	/// <summary>
	/// Binds the reader session of the SDK: one object connects to a reader, asks it to scan and
	/// reports every event through the callbacks given to SetCallbacks.
	/// </summary>
	[global::Android.Runtime.Register ("com/obrorio/v8msdk/ReaderInterface", DoNotGenerateAcw=true)]
	public class ReaderInterface : global::Java.Lang.Object {

		/// <summary>
		/// One table for the Java class, shared by every instance. It resolves the class once and
		/// caches method IDs by the __id strings the members below pass in. class_ref,
		/// ThresholdClass and every Invoke call depend on it, so the class name here must match the
		/// Java class exactly.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/obrorio/v8msdk/ReaderInterface", typeof (ReaderInterface));

		/// <summary>
		/// Raw JNI handle of the Java class, taken from _members. The nested invoker declares its
		/// own instance field of the same name, which hides this one inside that class.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Returning _members makes the Java.Lang.Object base use this class's lookup table instead
		/// of one for java.lang.Object. The attributes only hide it from the debugger and
		/// IntelliSense.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the Java.Lang.Object base which Java class and
		/// managed type this wrapper layer stands for. The base compares them with the runtime type
		/// when it dispatches calls.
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
		/// Used when the runtime wraps a Java object that already exists. transfer says whether
		/// this wrapper takes over the JNI reference or leaves it to the caller.
		/// </summary>
		protected ReaderInterface (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.obrorio.v8msdk']/class[@name='ReaderInterface']/constructor[@name='ReaderInterface' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe ReaderInterface () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle is already set when Java made the object and this wrapper attaches to it.
			if (Handle != IntPtr.Zero)
				return;

			// The three steps must run in this order: create the Java instance with the
			// no-argument "()V" constructor, bind this wrapper to its handle, then finish
			// construction. GetType() is passed so a C# subclass is created as its own Java peer
			// type rather than the plain Java class. TransferLocalRef lets SetHandle take over the
			// local reference returned by StartCreateInstance.
			try {
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Delegate for Java-to-C# calls of isConnected, created on first request and then reused
		/// by every instance, since it is static.
		/// </summary>
		static Delegate cb_isConnected;
#pragma warning disable 0169
		/// <summary>
		/// Named as the connector in the Register attribute on IsConnected. The runtime calls it
		/// only when a C# subclass overrides the property, so that Java calls of isConnected reach
		/// the override.
		/// </summary>
		static Delegate GetIsConnectedHandler ()
		{
			if (cb_isConnected == null)
				cb_isConnected = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsConnected);
			return cb_isConnected;
		}

		/// <summary>
		/// Finds the managed wrapper for the Java "this". DoNotTransfer leaves the JNI reference
		/// with the caller. The virtual IsConnected getter then runs whichever override the object
		/// has.
		/// </summary>
		static bool n_IsConnected (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Obrorio.V8msdk.ReaderInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).IsConnected;
		}
#pragma warning restore 0169

		/// <summary>
		/// Each read asks Java again; nothing is cached on the C# side. "()Z" is the JNI signature
		/// for no arguments and a boolean result.
		/// </summary>
		public virtual unsafe bool IsConnected {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.obrorio.v8msdk']/class[@name='ReaderInterface']/method[@name='isConnected' and count(parameter)=0]"
			[global::Android.Runtime.Register ("isConnected", "()Z", "GetIsConnectedHandler")]
			get {
				// The id is the Java method name, a dot, then its JNI signature. It must match the
				// Java method exactly, or the lookup in _members fails at run time instead of at
				// build time.
				const string __id = "isConnected.()Z";
				try {
					// A virtual call, so an override in a Java subclass runs. null is passed
					// because the method takes no arguments.
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for Java-to-C# calls of setCallbacks, built once and shared, like
		/// cb_isConnected.
		/// </summary>
		static Delegate cb_setCallbacks_Lcom_obrorio_v8msdk_ReaderInterface_ReaderInterfaceCallbacks_;
#pragma warning disable 0169
		/// <summary>
		/// Connector named in the Register attribute on SetCallbacks. The runtime uses it when a C#
		/// subclass overrides SetCallbacks.
		/// </summary>
		static Delegate GetSetCallbacks_Lcom_obrorio_v8msdk_ReaderInterface_ReaderInterfaceCallbacks_Handler ()
		{
			if (cb_setCallbacks_Lcom_obrorio_v8msdk_ReaderInterface_ReaderInterfaceCallbacks_ == null)
				cb_setCallbacks_Lcom_obrorio_v8msdk_ReaderInterface_ReaderInterfaceCallbacks_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetCallbacks_Lcom_obrorio_v8msdk_ReaderInterface_ReaderInterfaceCallbacks_);
			return cb_setCallbacks_Lcom_obrorio_v8msdk_ReaderInterface_ReaderInterfaceCallbacks_;
		}

		/// <summary>
		/// Entry point for Java calling setCallbacks on a C# subclass. It converts both handles to
		/// managed objects without taking ownership of them.
		/// </summary>
		static void n_SetCallbacks_Lcom_obrorio_v8msdk_ReaderInterface_ReaderInterfaceCallbacks_ (IntPtr jnienv, IntPtr native__this, IntPtr native_callbacks)
		{
			global::Com.Obrorio.V8msdk.ReaderInterface __this = global::Java.Lang.Object.GetObject<global::Com.Obrorio.V8msdk.ReaderInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// If the handle belongs to a Java implementation, the runtime wraps it in
			// IReaderInterfaceCallbacksInvoker, as named in the interface's Register attribute. If
			// it belongs to a C# object, that same object comes back.
			global::Com.Obrorio.V8msdk.ReaderInterface.IReaderInterfaceCallbacks callbacks = global::Java.Lang.Object.GetObject<global::Com.Obrorio.V8msdk.ReaderInterface.IReaderInterfaceCallbacks> (native_callbacks, JniHandleOwnership.DoNotTransfer);
			__this.SetCallbacks (callbacks);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.obrorio.v8msdk']/class[@name='ReaderInterface']/method[@name='setCallbacks' and count(parameter)=1 and parameter[1][@type='com.obrorio.v8msdk.ReaderInterface.ReaderInterfaceCallbacks']]"
		[global::Android.Runtime.Register ("setCallbacks", "(Lcom/obrorio/v8msdk/ReaderInterface$ReaderInterfaceCallbacks;)V", "GetSetCallbacks_Lcom_obrorio_v8msdk_ReaderInterface_ReaderInterfaceCallbacks_Handler")]
		public virtual unsafe void SetCallbacks (global::Com.Obrorio.V8msdk.ReaderInterface.IReaderInterfaceCallbacks callbacks)
		{
			// The "$" in the signature is how JNI names the nested ReaderInterfaceCallbacks type
			// inside ReaderInterface.
			const string __id = "setCallbacks.(Lcom/obrorio/v8msdk/ReaderInterface$ReaderInterfaceCallbacks;)V";
			try {
				// One argument slot on the stack. No heap allocation is needed, and the slot is
				// gone when the method returns.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Java keeps the callbacks object and calls it from then on. A null clears them.
				__args [0] = new JniArgumentValue ((callbacks == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callbacks).Handle);
				// Java stores the callbacks object. The events listed in IReaderInterfaceCallbacks
				// are then called on it, not returned from this call.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the managed callbacks object reachable until the Java call has returned,
				// so its handle cannot be collected while Java is still reading it. This runs even
				// when the call throws.
				global::System.GC.KeepAlive (callbacks);
			}
		}

		/// <summary>
		/// Cached delegate for Java-to-C# calls of connectToReader, created once and shared.
		/// </summary>
		static Delegate cb_connectToReader_Landroid_content_Context_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector named in the Register attribute on ConnectToReader, for C# subclasses that
		/// override it.
		/// </summary>
		static Delegate GetConnectToReader_Landroid_content_Context_Ljava_lang_String_Handler ()
		{
			if (cb_connectToReader_Landroid_content_Context_Ljava_lang_String_ == null)
				cb_connectToReader_Landroid_content_Context_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_ConnectToReader_Landroid_content_Context_Ljava_lang_String_);
			return cb_connectToReader_Landroid_content_Context_Ljava_lang_String_;
		}

		/// <summary>
		/// Java calls this on a C# subclass. Both the context and the title arrive as JNI handles
		/// and are converted without taking ownership.
		/// </summary>
		static void n_ConnectToReader_Landroid_content_Context_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_context, IntPtr native_title)
		{
			global::Com.Obrorio.V8msdk.ReaderInterface __this = global::Java.Lang.Object.GetObject<global::Com.Obrorio.V8msdk.ReaderInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context context = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_context, JniHandleOwnership.DoNotTransfer);
			// The Java string is copied into a managed string, so the C# override never holds the
			// JNI handle itself.
			string title = JNIEnv.GetString (native_title, JniHandleOwnership.DoNotTransfer);
			__this.ConnectToReader (context, title);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.obrorio.v8msdk']/class[@name='ReaderInterface']/method[@name='connectToReader' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("connectToReader", "(Landroid/content/Context;Ljava/lang/String;)V", "GetConnectToReader_Landroid_content_Context_Ljava_lang_String_Handler")]
		public virtual unsafe void ConnectToReader (global::Android.Content.Context context, string title)
		{
			// The result comes later through the callbacks: Connecting, then Connected or an error.
			const string __id = "connectToReader.(Landroid/content/Context;Ljava/lang/String;)V";
			// Creates a Java string as a JNI local reference. It is made before the try so the
			// finally can always delete it.
			IntPtr native_title = JNIEnv.NewString (title);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null context becomes a Java null (IntPtr.Zero); it is not rejected here.
				// Argument order follows the signature: context first, then the title.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (native_title);
				// The call returns once Java has accepted the request; the connection outcome is
				// reported later through the callbacks.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Local references take space in a limited per-thread table. Deleting the string
				// here, even when the call throws, keeps repeated connects from filling that
				// table.
				JNIEnv.DeleteLocalRef (native_title);
				// Keeps the managed context alive until Java has finished with the call, for the
				// same reason as the KeepAlive in SetCallbacks.
				global::System.GC.KeepAlive (context);
			}
		}

		/// <summary>
		/// Cached delegate for Java-to-C# calls of scan, created once and shared.
		/// </summary>
		static Delegate cb_scan;
#pragma warning disable 0169
		/// <summary>
		/// Connector named in the Register attribute on the parameterless Scan, for C# subclasses
		/// that override it.
		/// </summary>
		static Delegate GetScanHandler ()
		{
			if (cb_scan == null)
				cb_scan = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Scan);
			return cb_scan;
		}

		/// <summary>
		/// Java calls this on a C# subclass. It resolves the wrapper without taking ownership and
		/// runs the virtual Scan.
		/// </summary>
		static void n_Scan (IntPtr jnienv, IntPtr native__this)
		{
			global::Java.Lang.Object.GetObject<global::Com.Obrorio.V8msdk.ReaderInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Scan ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.obrorio.v8msdk']/class[@name='ReaderInterface']/method[@name='scan' and count(parameter)=0]"
		[global::Android.Runtime.Register ("scan", "()V", "GetScanHandler")]
		public virtual unsafe void Scan ()
		{
			// The reading comes back through the Scan callback.
			const string __id = "scan.()V";
			// "scan.()V" differs from the callback's scan(ScanResult, boolean) only by signature.
			// The signature in the id is what keeps the two apart.
			try {
				// Fire-and-forget from the C# side: nothing is returned, and the outcome arrives
				// later through the callbacks.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java-to-C# calls of disconnectFromReader, created once and shared.
		/// </summary>
		static Delegate cb_disconnectFromReader;
#pragma warning disable 0169
		/// <summary>
		/// Connector named in the Register attribute on DisconnectFromReader, for C# subclasses
		/// that override it.
		/// </summary>
		static Delegate GetDisconnectFromReaderHandler ()
		{
			if (cb_disconnectFromReader == null)
				cb_disconnectFromReader = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_DisconnectFromReader);
			return cb_disconnectFromReader;
		}

		/// <summary>
		/// Java calls this on a C# subclass. It finds the managed wrapper and runs the virtual
		/// DisconnectFromReader.
		/// </summary>
		static void n_DisconnectFromReader (IntPtr jnienv, IntPtr native__this)
		{
			global::Java.Lang.Object.GetObject<global::Com.Obrorio.V8msdk.ReaderInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).DisconnectFromReader ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.obrorio.v8msdk']/class[@name='ReaderInterface']/method[@name='disconnectFromReader' and count(parameter)=0]"
		[global::Android.Runtime.Register ("disconnectFromReader", "()V", "GetDisconnectFromReaderHandler")]
		public virtual unsafe void DisconnectFromReader ()
		{
			// The id must match the Java name and its "()V" signature: no arguments and no result.
			const string __id = "disconnectFromReader.()V";
			try {
				// Virtual call with no arguments. The reason for the disconnect is reported
				// through the Disconnected callback with its cause argument.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		/// <summary>
		/// Java implementations are wrapped by the invoker named here. A C# implementation derives
		/// from Java.Lang.Object so that it can be handed to Java.
		/// </summary>
		// Metadata.xml XPath interface reference: path="/api/package[@name='com.obrorio.v8msdk']/interface[@name='ReaderInterface.ReaderInterfaceCallbacks']"
		[global::Android.Runtime.Register ("com/obrorio/v8msdk/ReaderInterface$ReaderInterfaceCallbacks", "", "Com.Obrorio.V8msdk.ReaderInterface/IReaderInterfaceCallbacksInvoker")]
		public partial interface IReaderInterfaceCallbacks : IJavaObject, IJavaPeerable {

			/// <summary>
			/// Each attribute gives the Java method name, its JNI signature and a connector of the
			/// form "handler:type, assembly". The connector lets the runtime find the matching
			/// handler in the invoker when a C# class implements this interface.
			/// </summary>
			[global::Android.Runtime.Register ("btError", "(Lcom/obrorio/v8msdk/V8mBluetoothError;)V", "GetBtError_Lcom_obrorio_v8msdk_V8mBluetoothError_Handler:Com.Obrorio.V8msdk.ReaderInterface/IReaderInterfaceCallbacksInvoker, V8msdk")]
			void BtError (global::Com.Obrorio.V8msdk.V8mBluetoothError p0);

			[global::Android.Runtime.Register ("connected", "()V", "GetConnectedHandler:Com.Obrorio.V8msdk.ReaderInterface/IReaderInterfaceCallbacksInvoker, V8msdk")]
			void Connected ();

			[global::Android.Runtime.Register ("connecting", "()V", "GetConnectingHandler:Com.Obrorio.V8msdk.ReaderInterface/IReaderInterfaceCallbacksInvoker, V8msdk")]
			void Connecting ();

			[global::Android.Runtime.Register ("connectionError", "(Lcom/obrorio/v8msdk/V8mConnectionError;)V", "GetConnectionError_Lcom_obrorio_v8msdk_V8mConnectionError_Handler:Com.Obrorio.V8msdk.ReaderInterface/IReaderInterfaceCallbacksInvoker, V8msdk")]
			void ConnectionError (global::Com.Obrorio.V8msdk.V8mConnectionError p0);

			[global::Android.Runtime.Register ("disconnected", "(Lcom/obrorio/v8msdk/V8mDisconnectionCause;)V", "GetDisconnected_Lcom_obrorio_v8msdk_V8mDisconnectionCause_Handler:Com.Obrorio.V8msdk.ReaderInterface/IReaderInterfaceCallbacksInvoker, V8msdk")]
			void Disconnected (global::Com.Obrorio.V8msdk.V8mDisconnectionCause p0);

			/// <summary>
			/// Delivers a ScanResult with a boolean flag. The flag is passed through unchanged on
			/// both paths, and nothing here gives its meaning.
			/// </summary>
			[global::Android.Runtime.Register ("scan", "(Lcom/obrorio/v8msdk/ScanResult;Z)V", "GetScan_Lcom_obrorio_v8msdk_ScanResult_ZHandler:Com.Obrorio.V8msdk.ReaderInterface/IReaderInterfaceCallbacksInvoker, V8msdk")]
			void Scan (global::Com.Obrorio.V8msdk.ScanResult p0, bool p1);

			[global::Android.Runtime.Register ("scanFeedback", "(Z)V", "GetScanFeedback_ZHandler:Com.Obrorio.V8msdk.ReaderInterface/IReaderInterfaceCallbacksInvoker, V8msdk")]
			void ScanFeedback (bool p0);

			[global::Android.Runtime.Register ("scanFailure", "()V", "GetScanFailureHandler:Com.Obrorio.V8msdk.ReaderInterface/IReaderInterfaceCallbacksInvoker, V8msdk")]
			void ScanFailure ();

			[global::Android.Runtime.Register ("startUpdate", "(I)V", "GetStartUpdate_IHandler:Com.Obrorio.V8msdk.ReaderInterface/IReaderInterfaceCallbacksInvoker, V8msdk")]
			void StartUpdate (int p0);

			[global::Android.Runtime.Register ("updateStatus", "(I)V", "GetUpdateStatus_IHandler:Com.Obrorio.V8msdk.ReaderInterface/IReaderInterfaceCallbacksInvoker, V8msdk")]
			void UpdateStatus (int p0);

			/// <summary>
			/// The boolean comes before the status object, matching "(ZL...)". Both directions of
			/// the invoker keep that argument order.
			/// </summary>
			[global::Android.Runtime.Register ("endUpdate", "(ZLcom/obrorio/v8msdk/V8mDeviceUpdateStatus;)V", "GetEndUpdate_ZLcom_obrorio_v8msdk_V8mDeviceUpdateStatus_Handler:Com.Obrorio.V8msdk.ReaderInterface/IReaderInterfaceCallbacksInvoker, V8msdk")]
			void EndUpdate (bool p0, global::Com.Obrorio.V8msdk.V8mDeviceUpdateStatus p1);

			[global::Android.Runtime.Register ("battery", "(I)V", "GetBattery_IHandler:Com.Obrorio.V8msdk.ReaderInterface/IReaderInterfaceCallbacksInvoker, V8msdk")]
			void Battery (int p0);

			[global::Android.Runtime.Register ("version", "(Ljava/lang/String;)V", "GetVersion_Ljava_lang_String_Handler:Com.Obrorio.V8msdk.ReaderInterface/IReaderInterfaceCallbacksInvoker, V8msdk")]
			void Version (string p0);

			/// <summary>
			/// Delivers a ScanResult together with an int, both passed through unchanged.
			/// </summary>
			[global::Android.Runtime.Register ("export", "(Lcom/obrorio/v8msdk/ScanResult;I)V", "GetExport_Lcom_obrorio_v8msdk_ScanResult_IHandler:Com.Obrorio.V8msdk.ReaderInterface/IReaderInterfaceCallbacksInvoker, V8msdk")]
			void Export (global::Com.Obrorio.V8msdk.ScanResult p0, int p1);
		}

		[global::Android.Runtime.Register ("com/obrorio/v8msdk/ReaderInterface$ReaderInterfaceCallbacks", DoNotGenerateAcw=true)]
		internal partial class IReaderInterfaceCallbacksInvoker : global::Java.Lang.Object, IReaderInterfaceCallbacks {

			/// <summary>
			/// Lookup table keyed by the interface's Java name. It is separate from the outer
			/// class's table because this wrapper binds the callbacks type.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/obrorio/v8msdk/ReaderInterface$ReaderInterfaceCallbacks", typeof (IReaderInterfaceCallbacksInvoker));

			/// <summary>
			/// Handle of the interface class itself. Validate checks every incoming handle against
			/// it.
			/// </summary>
			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Returns the instance field class_ref: the concrete Java class of the wrapped object,
			/// not the interface. Method IDs are resolved against that class.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Global reference to the wrapped object's concrete class. It is set in the
			/// constructor, used for every GetMethodID lookup, and released in Dispose.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Wraps a raw handle as IReaderInterfaceCallbacks. The runtime either reuses an
			/// existing wrapper or creates an invoker around the handle.
			/// </summary>
			public static IReaderInterfaceCallbacks GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IReaderInterfaceCallbacks> (handle, transfer);
			}

			/// <summary>
			/// Runs inside the base constructor call, so a handle that does not implement the
			/// interface throws before this wrapper is bound to it. For example, a java.lang.String
			/// handle fails with a message naming java.lang.String and the callbacks type.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.obrorio.v8msdk.ReaderInterface.ReaderInterfaceCallbacks"));
				return handle;
			}

			/// <summary>
			/// Frees the class global reference once. Zeroing the field makes a second Dispose skip
			/// the delete, and the base then releases the object handle itself.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// GetObjectClass returns a local reference that would be freed with the current JNI
			/// frame. Promoting it to a global keeps it valid for the lifetime of the invoker, and
			/// the local is dropped right away.
			/// </summary>
			public IReaderInterfaceCallbacksInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Delegate for the btError handler, built on first request and shared by all invokers.
			/// </summary>
			static Delegate cb_btError_Lcom_obrorio_v8msdk_V8mBluetoothError_;
#pragma warning disable 0169
			/// <summary>
			/// Connector named in the interface's Register attribute for BtError. The runtime looks
			/// it up by that exact name, together with the invoker type.
			/// </summary>
			static Delegate GetBtError_Lcom_obrorio_v8msdk_V8mBluetoothError_Handler ()
			{
				if (cb_btError_Lcom_obrorio_v8msdk_V8mBluetoothError_ == null)
					cb_btError_Lcom_obrorio_v8msdk_V8mBluetoothError_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_BtError_Lcom_obrorio_v8msdk_V8mBluetoothError_);
				return cb_btError_Lcom_obrorio_v8msdk_V8mBluetoothError_;
			}

			/// <summary>
			/// Used when a C# class implements the callbacks: Java's btError call arrives here, the
			/// error object is wrapped without taking ownership, and the C# implementation's
			/// BtError runs.
			/// </summary>
			static void n_BtError_Lcom_obrorio_v8msdk_V8mBluetoothError_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Obrorio.V8msdk.ReaderInterface.IReaderInterfaceCallbacks __this = global::Java.Lang.Object.GetObject<global::Com.Obrorio.V8msdk.ReaderInterface.IReaderInterfaceCallbacks> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Obrorio.V8msdk.V8mBluetoothError p0 = global::Java.Lang.Object.GetObject<global::Com.Obrorio.V8msdk.V8mBluetoothError> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.BtError (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID cache for this invoker. IntPtr.Zero means "not looked up yet". It is kept
			/// per instance because class_ref can be a different Java class for each wrapped
			/// object.
			/// </summary>
			IntPtr id_btError_Lcom_obrorio_v8msdk_V8mBluetoothError_;
			/// <summary>
			/// Path for calling a Java implementation from C#: resolve the method ID once, then
			/// pass the error object's handle, or a Java null.
			/// </summary>
			public unsafe void BtError (global::Com.Obrorio.V8msdk.V8mBluetoothError p0)
			{
				if (id_btError_Lcom_obrorio_v8msdk_V8mBluetoothError_ == IntPtr.Zero)
					id_btError_Lcom_obrorio_v8msdk_V8mBluetoothError_ = JNIEnv.GetMethodID (class_ref, "btError", "(Lcom/obrorio/v8msdk/V8mBluetoothError;)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// A virtual JNI call on the wrapped object, so the Java implementation's own
				// btError runs.
				JNIEnv.CallVoidMethod (Handle, id_btError_Lcom_obrorio_v8msdk_V8mBluetoothError_, __args);
			}

			/// <summary>
			/// Shared delegate for the connected handler, created on first use.
			/// </summary>
			static Delegate cb_connected;
#pragma warning disable 0169
			static Delegate GetConnectedHandler ()
			{
				if (cb_connected == null)
					cb_connected = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Connected);
				return cb_connected;
			}

			/// <summary>
			/// Java's connected() on a C# implementation lands here and is forwarded to its
			/// Connected method.
			/// </summary>
			static void n_Connected (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Obrorio.V8msdk.ReaderInterface.IReaderInterfaceCallbacks __this = global::Java.Lang.Object.GetObject<global::Com.Obrorio.V8msdk.ReaderInterface.IReaderInterfaceCallbacks> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.Connected ();
			}
#pragma warning restore 0169

			IntPtr id_connected;
			/// <summary>
			/// No arguments, so CallVoidMethod is given only the handle and the cached method ID.
			/// </summary>
			public unsafe void Connected ()
			{
				if (id_connected == IntPtr.Zero)
					id_connected = JNIEnv.GetMethodID (class_ref, "connected", "()V");
				JNIEnv.CallVoidMethod (Handle, id_connected);
			}

			/// <summary>
			/// Shared delegate for the connecting handler, created on first use.
			/// </summary>
			static Delegate cb_connecting;
#pragma warning disable 0169
			static Delegate GetConnectingHandler ()
			{
				if (cb_connecting == null)
					cb_connecting = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Connecting);
				return cb_connecting;
			}

			/// <summary>
			/// Java's connecting() on a C# implementation lands here and is forwarded to its
			/// Connecting method.
			/// </summary>
			static void n_Connecting (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Obrorio.V8msdk.ReaderInterface.IReaderInterfaceCallbacks __this = global::Java.Lang.Object.GetObject<global::Com.Obrorio.V8msdk.ReaderInterface.IReaderInterfaceCallbacks> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.Connecting ();
			}
#pragma warning restore 0169

			IntPtr id_connecting;
			/// <summary>
			/// Looks up the connecting method ID on the first call and reuses it afterwards.
			/// </summary>
			public unsafe void Connecting ()
			{
				if (id_connecting == IntPtr.Zero)
					id_connecting = JNIEnv.GetMethodID (class_ref, "connecting", "()V");
				JNIEnv.CallVoidMethod (Handle, id_connecting);
			}

			/// <summary>
			/// Shared delegate for the connectionError handler, created on first use.
			/// </summary>
			static Delegate cb_connectionError_Lcom_obrorio_v8msdk_V8mConnectionError_;
#pragma warning disable 0169
			static Delegate GetConnectionError_Lcom_obrorio_v8msdk_V8mConnectionError_Handler ()
			{
				if (cb_connectionError_Lcom_obrorio_v8msdk_V8mConnectionError_ == null)
					cb_connectionError_Lcom_obrorio_v8msdk_V8mConnectionError_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_ConnectionError_Lcom_obrorio_v8msdk_V8mConnectionError_);
				return cb_connectionError_Lcom_obrorio_v8msdk_V8mConnectionError_;
			}

			/// <summary>
			/// Wraps the connection error object without taking ownership before handing it to the
			/// C# implementation.
			/// </summary>
			static void n_ConnectionError_Lcom_obrorio_v8msdk_V8mConnectionError_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Obrorio.V8msdk.ReaderInterface.IReaderInterfaceCallbacks __this = global::Java.Lang.Object.GetObject<global::Com.Obrorio.V8msdk.ReaderInterface.IReaderInterfaceCallbacks> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Obrorio.V8msdk.V8mConnectionError p0 = global::Java.Lang.Object.GetObject<global::Com.Obrorio.V8msdk.V8mConnectionError> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.ConnectionError (p0);
			}
#pragma warning restore 0169

			IntPtr id_connectionError_Lcom_obrorio_v8msdk_V8mConnectionError_;
			/// <summary>
			/// A null error is sent to Java as a Java null (IntPtr.Zero); it is not rejected.
			/// </summary>
			public unsafe void ConnectionError (global::Com.Obrorio.V8msdk.V8mConnectionError p0)
			{
				if (id_connectionError_Lcom_obrorio_v8msdk_V8mConnectionError_ == IntPtr.Zero)
					id_connectionError_Lcom_obrorio_v8msdk_V8mConnectionError_ = JNIEnv.GetMethodID (class_ref, "connectionError", "(Lcom/obrorio/v8msdk/V8mConnectionError;)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				JNIEnv.CallVoidMethod (Handle, id_connectionError_Lcom_obrorio_v8msdk_V8mConnectionError_, __args);
			}

			/// <summary>
			/// Shared delegate for the disconnected handler, created on first use.
			/// </summary>
			static Delegate cb_disconnected_Lcom_obrorio_v8msdk_V8mDisconnectionCause_;
#pragma warning disable 0169
			static Delegate GetDisconnected_Lcom_obrorio_v8msdk_V8mDisconnectionCause_Handler ()
			{
				if (cb_disconnected_Lcom_obrorio_v8msdk_V8mDisconnectionCause_ == null)
					cb_disconnected_Lcom_obrorio_v8msdk_V8mDisconnectionCause_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Disconnected_Lcom_obrorio_v8msdk_V8mDisconnectionCause_);
				return cb_disconnected_Lcom_obrorio_v8msdk_V8mDisconnectionCause_;
			}

			/// <summary>
			/// Wraps the disconnection cause without taking ownership and forwards it to the C#
			/// implementation.
			/// </summary>
			static void n_Disconnected_Lcom_obrorio_v8msdk_V8mDisconnectionCause_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Obrorio.V8msdk.ReaderInterface.IReaderInterfaceCallbacks __this = global::Java.Lang.Object.GetObject<global::Com.Obrorio.V8msdk.ReaderInterface.IReaderInterfaceCallbacks> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Obrorio.V8msdk.V8mDisconnectionCause p0 = global::Java.Lang.Object.GetObject<global::Com.Obrorio.V8msdk.V8mDisconnectionCause> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.Disconnected (p0);
			}
#pragma warning restore 0169

			IntPtr id_disconnected_Lcom_obrorio_v8msdk_V8mDisconnectionCause_;
			/// <summary>
			/// Resolves the disconnected method ID on the first call, then passes the cause handle
			/// or a Java null.
			/// </summary>
			public unsafe void Disconnected (global::Com.Obrorio.V8msdk.V8mDisconnectionCause p0)
			{
				if (id_disconnected_Lcom_obrorio_v8msdk_V8mDisconnectionCause_ == IntPtr.Zero)
					id_disconnected_Lcom_obrorio_v8msdk_V8mDisconnectionCause_ = JNIEnv.GetMethodID (class_ref, "disconnected", "(Lcom/obrorio/v8msdk/V8mDisconnectionCause;)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				JNIEnv.CallVoidMethod (Handle, id_disconnected_Lcom_obrorio_v8msdk_V8mDisconnectionCause_, __args);
			}

			/// <summary>
			/// Shared delegate for the scan callback handler; the _Z suffix follows the boolean in
			/// its signature.
			/// </summary>
			static Delegate cb_scan_Lcom_obrorio_v8msdk_ScanResult_Z;
#pragma warning disable 0169
			static Delegate GetScan_Lcom_obrorio_v8msdk_ScanResult_ZHandler ()
			{
				if (cb_scan_Lcom_obrorio_v8msdk_ScanResult_Z == null)
					cb_scan_Lcom_obrorio_v8msdk_ScanResult_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLZ_V) n_Scan_Lcom_obrorio_v8msdk_ScanResult_Z);
				return cb_scan_Lcom_obrorio_v8msdk_ScanResult_Z;
			}

			/// <summary>
			/// The boolean arrives as a plain bool and needs no conversion; only the ScanResult
			/// handle is wrapped.
			/// </summary>
			static void n_Scan_Lcom_obrorio_v8msdk_ScanResult_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, bool p1)
			{
				global::Com.Obrorio.V8msdk.ReaderInterface.IReaderInterfaceCallbacks __this = global::Java.Lang.Object.GetObject<global::Com.Obrorio.V8msdk.ReaderInterface.IReaderInterfaceCallbacks> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Obrorio.V8msdk.ScanResult p0 = global::Java.Lang.Object.GetObject<global::Com.Obrorio.V8msdk.ScanResult> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.Scan (p0, p1);
			}
#pragma warning restore 0169

			IntPtr id_scan_Lcom_obrorio_v8msdk_ScanResult_Z;
			/// <summary>
			/// Argument order must follow "(Lcom/obrorio/v8msdk/ScanResult;Z)V": the result handle
			/// first, then the flag.
			/// </summary>
			public unsafe void Scan (global::Com.Obrorio.V8msdk.ScanResult p0, bool p1)
			{
				if (id_scan_Lcom_obrorio_v8msdk_ScanResult_Z == IntPtr.Zero)
					id_scan_Lcom_obrorio_v8msdk_ScanResult_Z = JNIEnv.GetMethodID (class_ref, "scan", "(Lcom/obrorio/v8msdk/ScanResult;Z)V");
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JValue (p1);
				JNIEnv.CallVoidMethod (Handle, id_scan_Lcom_obrorio_v8msdk_ScanResult_Z, __args);
			}

			/// <summary>
			/// Shared delegate for the scanFeedback handler, created on first use.
			/// </summary>
			static Delegate cb_scanFeedback_Z;
#pragma warning disable 0169
			static Delegate GetScanFeedback_ZHandler ()
			{
				if (cb_scanFeedback_Z == null)
					cb_scanFeedback_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_ScanFeedback_Z);
				return cb_scanFeedback_Z;
			}

			/// <summary>
			/// Forwards the boolean unchanged to the C# implementation's ScanFeedback.
			/// </summary>
			static void n_ScanFeedback_Z (IntPtr jnienv, IntPtr native__this, bool p0)
			{
				global::Com.Obrorio.V8msdk.ReaderInterface.IReaderInterfaceCallbacks __this = global::Java.Lang.Object.GetObject<global::Com.Obrorio.V8msdk.ReaderInterface.IReaderInterfaceCallbacks> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.ScanFeedback (p0);
			}
#pragma warning restore 0169

			IntPtr id_scanFeedback_Z;
			/// <summary>
			/// A single boolean argument, packed into a one-slot stack array.
			/// </summary>
			public unsafe void ScanFeedback (bool p0)
			{
				if (id_scanFeedback_Z == IntPtr.Zero)
					id_scanFeedback_Z = JNIEnv.GetMethodID (class_ref, "scanFeedback", "(Z)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				JNIEnv.CallVoidMethod (Handle, id_scanFeedback_Z, __args);
			}

			/// <summary>
			/// Shared delegate for the scanFailure handler, created on first use.
			/// </summary>
			static Delegate cb_scanFailure;
#pragma warning disable 0169
			static Delegate GetScanFailureHandler ()
			{
				if (cb_scanFailure == null)
					cb_scanFailure = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ScanFailure);
				return cb_scanFailure;
			}

			/// <summary>
			/// Java's scanFailure() on a C# implementation is forwarded to its ScanFailure, with no
			/// arguments.
			/// </summary>
			static void n_ScanFailure (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Obrorio.V8msdk.ReaderInterface.IReaderInterfaceCallbacks __this = global::Java.Lang.Object.GetObject<global::Com.Obrorio.V8msdk.ReaderInterface.IReaderInterfaceCallbacks> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.ScanFailure ();
			}
#pragma warning restore 0169

			IntPtr id_scanFailure;
			public unsafe void ScanFailure ()
			{
				if (id_scanFailure == IntPtr.Zero)
					id_scanFailure = JNIEnv.GetMethodID (class_ref, "scanFailure", "()V");
				JNIEnv.CallVoidMethod (Handle, id_scanFailure);
			}

			/// <summary>
			/// Shared delegate for the startUpdate handler; _I marks the int argument.
			/// </summary>
			static Delegate cb_startUpdate_I;
#pragma warning disable 0169
			static Delegate GetStartUpdate_IHandler ()
			{
				if (cb_startUpdate_I == null)
					cb_startUpdate_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_StartUpdate_I);
				return cb_startUpdate_I;
			}

			/// <summary>
			/// The int arrives directly and is passed on unchanged.
			/// </summary>
			static void n_StartUpdate_I (IntPtr jnienv, IntPtr native__this, int p0)
			{
				global::Com.Obrorio.V8msdk.ReaderInterface.IReaderInterfaceCallbacks __this = global::Java.Lang.Object.GetObject<global::Com.Obrorio.V8msdk.ReaderInterface.IReaderInterfaceCallbacks> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.StartUpdate (p0);
			}
#pragma warning restore 0169

			IntPtr id_startUpdate_I;
			public unsafe void StartUpdate (int p0)
			{
				if (id_startUpdate_I == IntPtr.Zero)
					id_startUpdate_I = JNIEnv.GetMethodID (class_ref, "startUpdate", "(I)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				JNIEnv.CallVoidMethod (Handle, id_startUpdate_I, __args);
			}

			/// <summary>
			/// Shared delegate for the updateStatus handler, created on first use.
			/// </summary>
			static Delegate cb_updateStatus_I;
#pragma warning disable 0169
			static Delegate GetUpdateStatus_IHandler ()
			{
				if (cb_updateStatus_I == null)
					cb_updateStatus_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_UpdateStatus_I);
				return cb_updateStatus_I;
			}

			static void n_UpdateStatus_I (IntPtr jnienv, IntPtr native__this, int p0)
			{
				global::Com.Obrorio.V8msdk.ReaderInterface.IReaderInterfaceCallbacks __this = global::Java.Lang.Object.GetObject<global::Com.Obrorio.V8msdk.ReaderInterface.IReaderInterfaceCallbacks> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.UpdateStatus (p0);
			}
#pragma warning restore 0169

			IntPtr id_updateStatus_I;
			/// <summary>
			/// Sends the int unchanged; this layer applies no range check.
			/// </summary>
			public unsafe void UpdateStatus (int p0)
			{
				if (id_updateStatus_I == IntPtr.Zero)
					id_updateStatus_I = JNIEnv.GetMethodID (class_ref, "updateStatus", "(I)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				JNIEnv.CallVoidMethod (Handle, id_updateStatus_I, __args);
			}

			/// <summary>
			/// Shared delegate for the endUpdate handler, whose signature mixes a boolean and an
			/// object.
			/// </summary>
			static Delegate cb_endUpdate_ZLcom_obrorio_v8msdk_V8mDeviceUpdateStatus_;
#pragma warning disable 0169
			static Delegate GetEndUpdate_ZLcom_obrorio_v8msdk_V8mDeviceUpdateStatus_Handler ()
			{
				if (cb_endUpdate_ZLcom_obrorio_v8msdk_V8mDeviceUpdateStatus_ == null)
					cb_endUpdate_ZLcom_obrorio_v8msdk_V8mDeviceUpdateStatus_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZL_V) n_EndUpdate_ZLcom_obrorio_v8msdk_V8mDeviceUpdateStatus_);
				return cb_endUpdate_ZLcom_obrorio_v8msdk_V8mDeviceUpdateStatus_;
			}

			/// <summary>
			/// Only the status object needs wrapping; the boolean comes first, as in the JNI
			/// signature.
			/// </summary>
			static void n_EndUpdate_ZLcom_obrorio_v8msdk_V8mDeviceUpdateStatus_ (IntPtr jnienv, IntPtr native__this, bool p0, IntPtr native_p1)
			{
				global::Com.Obrorio.V8msdk.ReaderInterface.IReaderInterfaceCallbacks __this = global::Java.Lang.Object.GetObject<global::Com.Obrorio.V8msdk.ReaderInterface.IReaderInterfaceCallbacks> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Obrorio.V8msdk.V8mDeviceUpdateStatus p1 = global::Java.Lang.Object.GetObject<global::Com.Obrorio.V8msdk.V8mDeviceUpdateStatus> (native_p1, JniHandleOwnership.DoNotTransfer);
				__this.EndUpdate (p0, p1);
			}
#pragma warning restore 0169

			IntPtr id_endUpdate_ZLcom_obrorio_v8msdk_V8mDeviceUpdateStatus_;
			public unsafe void EndUpdate (bool p0, global::Com.Obrorio.V8msdk.V8mDeviceUpdateStatus p1)
			{
				if (id_endUpdate_ZLcom_obrorio_v8msdk_V8mDeviceUpdateStatus_ == IntPtr.Zero)
					id_endUpdate_ZLcom_obrorio_v8msdk_V8mDeviceUpdateStatus_ = JNIEnv.GetMethodID (class_ref, "endUpdate", "(ZLcom/obrorio/v8msdk/V8mDeviceUpdateStatus;)V");
				// Two slots: the boolean in slot 0, then the status handle or a Java null in slot
				// 1. Swapping them would not match the method ID's signature.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				JNIEnv.CallVoidMethod (Handle, id_endUpdate_ZLcom_obrorio_v8msdk_V8mDeviceUpdateStatus_, __args);
			}

			/// <summary>
			/// Shared delegate for the battery handler, created on first use.
			/// </summary>
			static Delegate cb_battery_I;
#pragma warning disable 0169
			static Delegate GetBattery_IHandler ()
			{
				if (cb_battery_I == null)
					cb_battery_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_Battery_I);
				return cb_battery_I;
			}

			static void n_Battery_I (IntPtr jnienv, IntPtr native__this, int p0)
			{
				global::Com.Obrorio.V8msdk.ReaderInterface.IReaderInterfaceCallbacks __this = global::Java.Lang.Object.GetObject<global::Com.Obrorio.V8msdk.ReaderInterface.IReaderInterfaceCallbacks> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.Battery (p0);
			}
#pragma warning restore 0169

			IntPtr id_battery_I;
			/// <summary>
			/// Passes the int as given; nothing here checks its range.
			/// </summary>
			public unsafe void Battery (int p0)
			{
				if (id_battery_I == IntPtr.Zero)
					id_battery_I = JNIEnv.GetMethodID (class_ref, "battery", "(I)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				JNIEnv.CallVoidMethod (Handle, id_battery_I, __args);
			}

			/// <summary>
			/// Shared delegate for the version handler, created on first use.
			/// </summary>
			static Delegate cb_version_Ljava_lang_String_;
#pragma warning disable 0169
			static Delegate GetVersion_Ljava_lang_String_Handler ()
			{
				if (cb_version_Ljava_lang_String_ == null)
					cb_version_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Version_Ljava_lang_String_);
				return cb_version_Ljava_lang_String_;
			}

			/// <summary>
			/// Copies the Java string into a managed string before calling the C# implementation,
			/// so the JNI handle never leaves this method.
			/// </summary>
			static void n_Version_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Obrorio.V8msdk.ReaderInterface.IReaderInterfaceCallbacks __this = global::Java.Lang.Object.GetObject<global::Com.Obrorio.V8msdk.ReaderInterface.IReaderInterfaceCallbacks> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.Version (p0);
			}
#pragma warning restore 0169

			IntPtr id_version_Ljava_lang_String_;
			public unsafe void Version (string p0)
			{
				if (id_version_Ljava_lang_String_ == IntPtr.Zero)
					id_version_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "version", "(Ljava/lang/String;)V");
				JValue* __args = stackalloc JValue [1];
				// Creates a Java string as a local reference for the call. It is deleted once
				// CallVoidMethod returns.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				__args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod (Handle, id_version_Ljava_lang_String_, __args);
				JNIEnv.DeleteLocalRef (native_p0);
			}

			/// <summary>
			/// Shared delegate for the export handler, created on first use.
			/// </summary>
			static Delegate cb_export_Lcom_obrorio_v8msdk_ScanResult_I;
#pragma warning disable 0169
			static Delegate GetExport_Lcom_obrorio_v8msdk_ScanResult_IHandler ()
			{
				if (cb_export_Lcom_obrorio_v8msdk_ScanResult_I == null)
					cb_export_Lcom_obrorio_v8msdk_ScanResult_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_V) n_Export_Lcom_obrorio_v8msdk_ScanResult_I);
				return cb_export_Lcom_obrorio_v8msdk_ScanResult_I;
			}

			/// <summary>
			/// Wraps the ScanResult without taking ownership and passes the int unchanged to the C#
			/// implementation's Export.
			/// </summary>
			static void n_Export_Lcom_obrorio_v8msdk_ScanResult_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
			{
				global::Com.Obrorio.V8msdk.ReaderInterface.IReaderInterfaceCallbacks __this = global::Java.Lang.Object.GetObject<global::Com.Obrorio.V8msdk.ReaderInterface.IReaderInterfaceCallbacks> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Obrorio.V8msdk.ScanResult p0 = global::Java.Lang.Object.GetObject<global::Com.Obrorio.V8msdk.ScanResult> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.Export (p0, p1);
			}
#pragma warning restore 0169

			IntPtr id_export_Lcom_obrorio_v8msdk_ScanResult_I;
			/// <summary>
			/// Last forwarder. It follows the same pattern: cached method ID, then the handle or a
			/// Java null, then the int, in signature order.
			/// </summary>
			public unsafe void Export (global::Com.Obrorio.V8msdk.ScanResult p0, int p1)
			{
				if (id_export_Lcom_obrorio_v8msdk_ScanResult_I == IntPtr.Zero)
					id_export_Lcom_obrorio_v8msdk_ScanResult_I = JNIEnv.GetMethodID (class_ref, "export", "(Lcom/obrorio/v8msdk/ScanResult;I)V");
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JValue (p1);
				JNIEnv.CallVoidMethod (Handle, id_export_Lcom_obrorio_v8msdk_ScanResult_I, __args);
			}
		}
	}
}
