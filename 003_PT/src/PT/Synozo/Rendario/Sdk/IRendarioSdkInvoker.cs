/*
 * Wraps a Java object that implements pt.synozo.rendario.sdk.RendarioSdk so managed code can call
 * it through IRendarioSdk, and also holds the callbacks that route Java calls into a managed
 * IRendarioSdk implementation. For outgoing calls, each member first looks up a JNI method ID
 * against the object's concrete class in class_ref and caches it. It then packs any arguments into
 * a stack JValue array, calls through JNIEnv and wraps the returned reference. For incoming calls,
 * static n_ methods find the managed peer for the Java this, convert the arguments and call the
 * same interface member; their delegates are built once and cached in static cb_ fields. The
 * constructor must validate the handle and capture class_ref before any member runs, and Dispose
 * releases that class reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

#pragma warning disable 1591

namespace PT.Synozo.Rendario.Sdk {
	/// <summary>
	/// DoNotGenerateAcw keeps a Java callable wrapper from being generated for this type. It only
	/// wraps Java objects that already implement pt.synozo.rendario.sdk.RendarioSdk; Java never creates it.
	/// </summary>
	[global::Android.Runtime.Register ("pt/synozo/rendario/sdk/RendarioSdk", DoNotGenerateAcw=true)]
	internal class IRendarioSdkInvoker : global::Java.Lang.Object, global::PT.Synozo.Rendario.Sdk.IRendarioSdk {
		/// <summary>
		/// Global reference to the wrapped object's concrete Java class, owned by this wrapper. The
		/// constructor creates it and Dispose deletes it. Every method ID lookup below uses it, so
		/// it must be non-zero whenever a member is first called, and it reads as zero after
		/// disposal.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// This is the class of the RendarioSdk interface itself, used only for the instance check. It
		/// is different from class_ref, which holds the concrete class of one object.
		/// </summary>
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Every wrapper returns the single static _members object, so all instances share one set
		/// of peer-member data for the RendarioSdk type.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Gives the base class the concrete Java class held in class_ref; after Dispose this reads
		/// as zero.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Reports the managed peer type recorded in _members, which is IRendarioSdkInvoker itself.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Turns a raw JNI handle into an IRendarioSdk through Java.Lang.Object.GetObject. The
		/// transfer value decides whether the handle's reference is taken over or left with the
		/// caller.
		/// </summary>
		public static global::PT.Synozo.Rendario.Sdk.IRendarioSdk? GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.IRendarioSdk> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// The check is against the interface class, so an object of any Java class that
			// implements RendarioSdk passes, whatever its concrete type.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "pt.synozo.rendario.sdk.RendarioSdk"));
			// Returns the same handle on success so the call can sit inline in the base
			// constructor argument.
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The zero check plus the reset below mean that a second Dispose skips DeleteGlobalRef
			// instead of releasing the same reference twice. The cached method IDs are left
			// untouched.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			// The base dispose runs last, after the class reference is gone, so that cleanup does
			// not depend on class_ref.
			base.Dispose (disposing);
		}

		/// <summary>
		/// Validate runs inside the base constructor call, before the base type takes ownership of
		/// the handle. A handle whose object does not implement RendarioSdk therefore fails with
		/// InvalidCastException, and no wrapper is built around it.
		/// </summary>
		public IRendarioSdkInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns the instance's concrete runtime class, not the RendarioSdk
			// interface. Every GetMethodID below resolves against this class, so each call reaches
			// the implementation's own method.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			// A local reference is only valid inside the current JNI frame, so it is promoted to a
			// global one that can outlive the constructor. The local is then deleted at once so it
			// does not stay in the local reference table.
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Static, so it is shared by every wrapper. It stays null until GetGetConnectionsHandler
		/// first runs and is then reused.
		/// </summary>
		static Delegate? cb_getConnections;
#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate around n_GetConnections on first request and returns the same
		/// instance on later requests. The cast to _JniMarshal_PP_L has to match n_GetConnections'
		/// parameter list and return type.
		/// </summary>
		static Delegate GetGetConnectionsHandler ()
		{
			if (cb_getConnections == null)
				cb_getConnections = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetConnections);
			return cb_getConnections;
		}

		/// <summary>
		/// Runs when Java calls getConnections on an object backed by a managed implementation. It
		/// looks up the managed peer for native__this with DoNotTransfer, so Java keeps its own
		/// reference.
		/// </summary>
		static IntPtr n_GetConnections (IntPtr jnienv, IntPtr native__this)
		{
			global::PT.Synozo.Rendario.Sdk.IRendarioSdk __this = global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.IRendarioSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Java gets a new local reference to the managed result and owns it after the return.
			return JNIEnv.ToLocalJniHandle (__this.Connections);
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance cache of the getConnections method ID. Zero means it has not been looked up
		/// yet, so the first read pays for GetMethodID and later reads reuse it.
		/// </summary>
		IntPtr id_getConnections;
		public global::Xamarin.KotlinX.Coroutines.Flow.ISharedFlow? Connections {
			get {
				if (id_getConnections == IntPtr.Zero)
					id_getConnections = JNIEnv.GetMethodID (class_ref, "getConnections", "()Lkotlinx/coroutines/flow/SharedFlow;");
				// Every read is a fresh Java call. TransferLocalRef gives the returned local
				// reference to the wrapper, so no DeleteLocalRef is needed here.
				return global::Java.Lang.Object.GetObject<global::Xamarin.KotlinX.Coroutines.Flow.ISharedFlow> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getConnections), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_getDiscoveredDevices;
#pragma warning disable 0169
		/// <summary>
		/// Same lazy creation as GetGetConnectionsHandler, wrapping n_GetDiscoveredDevices instead.
		/// </summary>
		static Delegate GetGetDiscoveredDevicesHandler ()
		{
			if (cb_getDiscoveredDevices == null)
				cb_getDiscoveredDevices = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDiscoveredDevices);
			return cb_getDiscoveredDevices;
		}

		/// <summary>
		/// The trailing ! only silences the nullable warning and performs no check. If the peer
		/// lookup yields null, the member access throws NullReferenceException.
		/// </summary>
		static IntPtr n_GetDiscoveredDevices (IntPtr jnienv, IntPtr native__this)
		{
			global::PT.Synozo.Rendario.Sdk.IRendarioSdk __this = global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.IRendarioSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.DiscoveredDevices);
		}
#pragma warning restore 0169

		/// <summary>
		/// Kept apart from id_getConnections even though the descriptor is the same, because a
		/// method ID belongs to one method name.
		/// </summary>
		IntPtr id_getDiscoveredDevices;
		public global::Xamarin.KotlinX.Coroutines.Flow.ISharedFlow? DiscoveredDevices {
			get {
				if (id_getDiscoveredDevices == IntPtr.Zero)
					id_getDiscoveredDevices = JNIEnv.GetMethodID (class_ref, "getDiscoveredDevices", "()Lkotlinx/coroutines/flow/SharedFlow;");
				// Returns the flow object itself, not a snapshot of devices; reading from it is up
				// to the caller.
				return global::Java.Lang.Object.GetObject<global::Xamarin.KotlinX.Coroutines.Flow.ISharedFlow> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getDiscoveredDevices), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_getMessageFromDevice;
#pragma warning disable 0169
		static Delegate GetGetMessageFromDeviceHandler ()
		{
			if (cb_getMessageFromDevice == null)
				cb_getMessageFromDevice = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetMessageFromDevice);
			return cb_getMessageFromDevice;
		}

		static IntPtr n_GetMessageFromDevice (IntPtr jnienv, IntPtr native__this)
		{
			global::PT.Synozo.Rendario.Sdk.IRendarioSdk __this = global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.IRendarioSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Passes the managed flow back to Java as a new local reference.
			return JNIEnv.ToLocalJniHandle (__this.MessageFromDevice);
		}
#pragma warning restore 0169

		IntPtr id_getMessageFromDevice;
		public global::Xamarin.KotlinX.Coroutines.Flow.ISharedFlow? MessageFromDevice {
			get {
				if (id_getMessageFromDevice == IntPtr.Zero)
					id_getMessageFromDevice = JNIEnv.GetMethodID (class_ref, "getMessageFromDevice", "()Lkotlinx/coroutines/flow/SharedFlow;");
				return global::Java.Lang.Object.GetObject<global::Xamarin.KotlinX.Coroutines.Flow.ISharedFlow> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getMessageFromDevice), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_getPairedDevices;
#pragma warning disable 0169
		static Delegate GetGetPairedDevicesHandler ()
		{
			if (cb_getPairedDevices == null)
				cb_getPairedDevices = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPairedDevices);
			return cb_getPairedDevices;
		}

		static IntPtr n_GetPairedDevices (IntPtr jnienv, IntPtr native__this)
		{
			global::PT.Synozo.Rendario.Sdk.IRendarioSdk __this = global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.IRendarioSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Reads the PairedDevices property of the managed peer, which is the getter, not the
			// pairedDevices suspend method.
			return JNIEnv.ToLocalJniHandle (__this.PairedDevices);
		}
#pragma warning restore 0169

		/// <summary>
		/// Backs the getPairedDevices getter. The separate Java method pairedDevices is reached
		/// through InvokePairedDevices and its own cached ID, so the two never share an ID.
		/// </summary>
		IntPtr id_getPairedDevices;
		public global::Xamarin.KotlinX.Coroutines.Flow.ISharedFlow? PairedDevices {
			get {
				if (id_getPairedDevices == IntPtr.Zero)
					id_getPairedDevices = JNIEnv.GetMethodID (class_ref, "getPairedDevices", "()Lkotlinx/coroutines/flow/SharedFlow;");
				return global::Java.Lang.Object.GetObject<global::Xamarin.KotlinX.Coroutines.Flow.ISharedFlow> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getPairedDevices), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_connect_Ljava_lang_String_Lkotlin_coroutines_Continuation_;
#pragma warning disable 0169
		/// <summary>
		/// Built around n_Connect_Ljava_lang_String_Lkotlin_coroutines_Continuation_, whose two
		/// extra handles carry the string and the continuation.
		/// </summary>
		static Delegate GetConnect_Ljava_lang_String_Lkotlin_coroutines_Continuation_Handler ()
		{
			if (cb_connect_Ljava_lang_String_Lkotlin_coroutines_Continuation_ == null)
				cb_connect_Ljava_lang_String_Lkotlin_coroutines_Continuation_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_Connect_Ljava_lang_String_Lkotlin_coroutines_Continuation_);
			return cb_connect_Ljava_lang_String_Lkotlin_coroutines_Continuation_;
		}

		static IntPtr n_Connect_Ljava_lang_String_Lkotlin_coroutines_Continuation_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::PT.Synozo.Rendario.Sdk.IRendarioSdk __this = global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.IRendarioSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The Java string is copied into a managed string with DoNotTransfer, so the Java
			// caller keeps its local reference.
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			// The caller's continuation is wrapped and passed straight to the managed
			// implementation.
			global::Kotlin.Coroutines.IContinuation? p1 = global::Java.Lang.Object.GetObject<global::Kotlin.Coroutines.IContinuation> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			// In the Kotlin suspend calling convention the returned Object is either the result or
			// the suspension marker, and it is handed back to Java unchanged.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Connect (p0, p1));
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance cache of the connect method ID, filled on first call.
		/// </summary>
		IntPtr id_connect_Ljava_lang_String_Lkotlin_coroutines_Continuation_;
		/// <summary>
		/// Calls the Kotlin suspend function connect in its JVM form: the continuation comes last,
		/// and the return is an untyped Object that is either the result or the suspension marker,
		/// so callers have to tell the two apart.
		/// </summary>
		public unsafe global::Java.Lang.Object? Connect (string? p0, global::Kotlin.Coroutines.IContinuation? p1)
		{
			if (id_connect_Ljava_lang_String_Lkotlin_coroutines_Continuation_ == IntPtr.Zero)
				id_connect_Ljava_lang_String_Lkotlin_coroutines_Continuation_ = JNIEnv.GetMethodID (class_ref, "connect", "(Ljava/lang/String;Lkotlin/coroutines/Continuation;)Ljava/lang/Object;");
			// NewString creates a Java string local reference that this method owns. It has to
			// stay alive until CallObjectMethod returns.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			// The argument block lives on this stack frame. JNI reads the slots by position, so
			// their order must follow the descriptor: string first, continuation second.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			// The continuation goes in by its existing handle, so no new reference is created or
			// released for it.
			__args [1] = new JValue (p1);
			global::Java.Lang.Object __ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_connect_Ljava_lang_String_Lkotlin_coroutines_Continuation_, __args), JniHandleOwnership.TransferLocalRef);
			// Deleted only after the call, because Java reads the string during CallObjectMethod;
			// the returned wrapper does not depend on it.
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

		static Delegate? cb_disableBluetooth_Lkotlin_coroutines_Continuation_;
#pragma warning disable 0169
		static Delegate GetDisableBluetooth_Lkotlin_coroutines_Continuation_Handler ()
		{
			if (cb_disableBluetooth_Lkotlin_coroutines_Continuation_ == null)
				cb_disableBluetooth_Lkotlin_coroutines_Continuation_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_DisableBluetooth_Lkotlin_coroutines_Continuation_);
			return cb_disableBluetooth_Lkotlin_coroutines_Continuation_;
		}

		/// <summary>
		/// Same entry pattern as the other continuation callbacks, with only the continuation
		/// handle besides the env and this.
		/// </summary>
		static IntPtr n_DisableBluetooth_Lkotlin_coroutines_Continuation_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::PT.Synozo.Rendario.Sdk.IRendarioSdk __this = global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.IRendarioSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Kotlin.Coroutines.IContinuation? p0 = global::Java.Lang.Object.GetObject<global::Kotlin.Coroutines.IContinuation> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.DisableBluetooth (p0));
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_disableBluetooth_Lkotlin_coroutines_Continuation_;
		/// <summary>
		/// Single-argument suspend call. Only the continuation goes in, so there is no local string
		/// to create or release.
		/// </summary>
		public unsafe global::Java.Lang.Object? DisableBluetooth (global::Kotlin.Coroutines.IContinuation? p0)
		{
			if (id_disableBluetooth_Lkotlin_coroutines_Continuation_ == IntPtr.Zero)
				id_disableBluetooth_Lkotlin_coroutines_Continuation_ = JNIEnv.GetMethodID (class_ref, "disableBluetooth", "(Lkotlin/coroutines/Continuation;)Ljava/lang/Object;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// The returned Object follows the same result-or-suspension-marker rule as Connect.
			global::Java.Lang.Object __ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_disableBluetooth_Lkotlin_coroutines_Continuation_, __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		static Delegate? cb_disconnect_Ljava_lang_String_Lkotlin_coroutines_Continuation_;
#pragma warning disable 0169
		static Delegate GetDisconnect_Ljava_lang_String_Lkotlin_coroutines_Continuation_Handler ()
		{
			if (cb_disconnect_Ljava_lang_String_Lkotlin_coroutines_Continuation_ == null)
				cb_disconnect_Ljava_lang_String_Lkotlin_coroutines_Continuation_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_Disconnect_Ljava_lang_String_Lkotlin_coroutines_Continuation_);
			return cb_disconnect_Ljava_lang_String_Lkotlin_coroutines_Continuation_;
		}

		/// <summary>
		/// Unwraps the string and the continuation with DoNotTransfer, then forwards them to the
		/// managed Disconnect.
		/// </summary>
		static IntPtr n_Disconnect_Ljava_lang_String_Lkotlin_coroutines_Continuation_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::PT.Synozo.Rendario.Sdk.IRendarioSdk __this = global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.IRendarioSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			global::Kotlin.Coroutines.IContinuation? p1 = global::Java.Lang.Object.GetObject<global::Kotlin.Coroutines.IContinuation> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Disconnect (p0, p1));
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_disconnect_Ljava_lang_String_Lkotlin_coroutines_Continuation_;
		/// <summary>
		/// Marshals like Connect but targets the Java method disconnect. The string local reference
		/// is created before the call and deleted after it.
		/// </summary>
		public unsafe global::Java.Lang.Object? Disconnect (string? p0, global::Kotlin.Coroutines.IContinuation? p1)
		{
			if (id_disconnect_Ljava_lang_String_Lkotlin_coroutines_Continuation_ == IntPtr.Zero)
				id_disconnect_Ljava_lang_String_Lkotlin_coroutines_Continuation_ = JNIEnv.GetMethodID (class_ref, "disconnect", "(Ljava/lang/String;Lkotlin/coroutines/Continuation;)Ljava/lang/Object;");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [2];
			// Slot order must stay string then continuation to match the descriptor.
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (p1);
			global::Java.Lang.Object __ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_disconnect_Ljava_lang_String_Lkotlin_coroutines_Continuation_, __args), JniHandleOwnership.TransferLocalRef);
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

		static Delegate? cb_disconnectAll_Lkotlin_coroutines_Continuation_;
#pragma warning disable 0169
		static Delegate GetDisconnectAll_Lkotlin_coroutines_Continuation_Handler ()
		{
			if (cb_disconnectAll_Lkotlin_coroutines_Continuation_ == null)
				cb_disconnectAll_Lkotlin_coroutines_Continuation_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_DisconnectAll_Lkotlin_coroutines_Continuation_);
			return cb_disconnectAll_Lkotlin_coroutines_Continuation_;
		}

		/// <summary>
		/// Forwards only the continuation; there is no device argument, unlike the disconnect
		/// callback.
		/// </summary>
		static IntPtr n_DisconnectAll_Lkotlin_coroutines_Continuation_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::PT.Synozo.Rendario.Sdk.IRendarioSdk __this = global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.IRendarioSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Kotlin.Coroutines.IContinuation? p0 = global::Java.Lang.Object.GetObject<global::Kotlin.Coroutines.IContinuation> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.DisconnectAll (p0));
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_disconnectAll_Lkotlin_coroutines_Continuation_;
		/// <summary>
		/// Takes no device argument, unlike Disconnect. The returned Object may be the suspension
		/// marker rather than a result.
		/// </summary>
		public unsafe global::Java.Lang.Object? DisconnectAll (global::Kotlin.Coroutines.IContinuation? p0)
		{
			if (id_disconnectAll_Lkotlin_coroutines_Continuation_ == IntPtr.Zero)
				id_disconnectAll_Lkotlin_coroutines_Continuation_ = JNIEnv.GetMethodID (class_ref, "disconnectAll", "(Lkotlin/coroutines/Continuation;)Ljava/lang/Object;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			global::Java.Lang.Object __ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_disconnectAll_Lkotlin_coroutines_Continuation_, __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		static Delegate? cb_dispose_Landroid_content_Context_;
#pragma warning disable 0169
		static Delegate GetDispose_Landroid_content_Context_Handler ()
		{
			if (cb_dispose_Landroid_content_Context_ == null)
				cb_dispose_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_Dispose_Landroid_content_Context_);
			return cb_dispose_Landroid_content_Context_;
		}

		/// <summary>
		/// Returns the Java boolean directly, so unlike the object-returning callbacks there is no
		/// handle to create.
		/// </summary>
		static bool n_Dispose_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_context)
		{
			global::PT.Synozo.Rendario.Sdk.IRendarioSdk __this = global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.IRendarioSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Content.Context? context = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_context, JniHandleOwnership.DoNotTransfer)!;
			bool __ret = __this.Dispose (context);
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_dispose_Landroid_content_Context_;
		/// <summary>
		/// This Dispose(Context) overload calls Java's dispose and is separate from the IDisposable
		/// Dispose above. It does not release class_ref or the wrapper, and the disposable path
		/// does not call Java's dispose.
		/// </summary>
		public unsafe bool Dispose (global::Android.Content.Context? context)
		{
			if (id_dispose_Landroid_content_Context_ == IntPtr.Zero)
				id_dispose_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "dispose", "(Landroid/content/Context;)Z");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (context);
			// CallBooleanMethod returns a plain bool, so no returned reference needs releasing.
			bool __ret = JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_dispose_Landroid_content_Context_, __args);
			return __ret;
		}

		static Delegate? cb_enableBluetooth_Lkotlin_coroutines_Continuation_;
#pragma warning disable 0169
		static Delegate GetEnableBluetooth_Lkotlin_coroutines_Continuation_Handler ()
		{
			if (cb_enableBluetooth_Lkotlin_coroutines_Continuation_ == null)
				cb_enableBluetooth_Lkotlin_coroutines_Continuation_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_EnableBluetooth_Lkotlin_coroutines_Continuation_);
			return cb_enableBluetooth_Lkotlin_coroutines_Continuation_;
		}

		/// <summary>
		/// Forwards the continuation to the managed EnableBluetooth and returns a local handle to
		/// its result.
		/// </summary>
		static IntPtr n_EnableBluetooth_Lkotlin_coroutines_Continuation_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::PT.Synozo.Rendario.Sdk.IRendarioSdk __this = global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.IRendarioSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Kotlin.Coroutines.IContinuation? p0 = global::Java.Lang.Object.GetObject<global::Kotlin.Coroutines.IContinuation> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.EnableBluetooth (p0));
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_enableBluetooth_Lkotlin_coroutines_Continuation_;
		/// <summary>
		/// Mirrors DisableBluetooth but targets the Java method enableBluetooth; the Object it
		/// returns may be the suspension marker.
		/// </summary>
		public unsafe global::Java.Lang.Object? EnableBluetooth (global::Kotlin.Coroutines.IContinuation? p0)
		{
			if (id_enableBluetooth_Lkotlin_coroutines_Continuation_ == IntPtr.Zero)
				id_enableBluetooth_Lkotlin_coroutines_Continuation_ = JNIEnv.GetMethodID (class_ref, "enableBluetooth", "(Lkotlin/coroutines/Continuation;)Ljava/lang/Object;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			global::Java.Lang.Object __ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_enableBluetooth_Lkotlin_coroutines_Continuation_, __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		static Delegate? cb_isDiscovering;
#pragma warning disable 0169
		static Delegate GetIsDiscoveringHandler ()
		{
			if (cb_isDiscovering == null)
				cb_isDiscovering = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_IsDiscovering);
			return cb_isDiscovering;
		}

		/// <summary>
		/// Calls the managed IsDiscovering method, not a property, and returns a local handle to
		/// the flow.
		/// </summary>
		static IntPtr n_IsDiscovering (IntPtr jnienv, IntPtr native__this)
		{
			global::PT.Synozo.Rendario.Sdk.IRendarioSdk __this = global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.IRendarioSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.IsDiscovering ());
		}
#pragma warning restore 0169

		IntPtr id_isDiscovering;
		/// <summary>
		/// This is a method, not a property, but it makes the same no-argument call as the property
		/// getters. It returns a SharedFlow rather than a bool, and each call is a new Java call.
		/// </summary>
		public global::Xamarin.KotlinX.Coroutines.Flow.ISharedFlow? IsDiscovering ()
		{
			if (id_isDiscovering == IntPtr.Zero)
				id_isDiscovering = JNIEnv.GetMethodID (class_ref, "isDiscovering", "()Lkotlinx/coroutines/flow/SharedFlow;");
			// A null Java result gives null here; otherwise the wrapper owns the returned local
			// reference.
			return global::Java.Lang.Object.GetObject<global::Xamarin.KotlinX.Coroutines.Flow.ISharedFlow> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_isDiscovering), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate? cb_isEnabled;
#pragma warning disable 0169
		static Delegate GetIsEnabledHandler ()
		{
			if (cb_isEnabled == null)
				cb_isEnabled = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_IsEnabled);
			return cb_isEnabled;
		}

		static IntPtr n_IsEnabled (IntPtr jnienv, IntPtr native__this)
		{
			global::PT.Synozo.Rendario.Sdk.IRendarioSdk __this = global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.IRendarioSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Hands Java a new local reference to the managed flow.
			return JNIEnv.ToLocalJniHandle (__this.IsEnabled ());
		}
#pragma warning restore 0169

		IntPtr id_isEnabled;
		/// <summary>
		/// Like IsDiscovering, the result is a flow object, not a current yes/no value.
		/// </summary>
		public global::Xamarin.KotlinX.Coroutines.Flow.ISharedFlow? IsEnabled ()
		{
			if (id_isEnabled == IntPtr.Zero)
				id_isEnabled = JNIEnv.GetMethodID (class_ref, "isEnabled", "()Lkotlinx/coroutines/flow/SharedFlow;");
			return global::Java.Lang.Object.GetObject<global::Xamarin.KotlinX.Coroutines.Flow.ISharedFlow> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_isEnabled), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate? cb_pair_Ljava_lang_String_Lkotlin_coroutines_Continuation_;
#pragma warning disable 0169
		static Delegate GetPair_Ljava_lang_String_Lkotlin_coroutines_Continuation_Handler ()
		{
			if (cb_pair_Ljava_lang_String_Lkotlin_coroutines_Continuation_ == null)
				cb_pair_Ljava_lang_String_Lkotlin_coroutines_Continuation_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_Pair_Ljava_lang_String_Lkotlin_coroutines_Continuation_);
			return cb_pair_Ljava_lang_String_Lkotlin_coroutines_Continuation_;
		}

		/// <summary>
		/// The string and continuation handles are unwrapped without taking over Java's references.
		/// </summary>
		static IntPtr n_Pair_Ljava_lang_String_Lkotlin_coroutines_Continuation_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::PT.Synozo.Rendario.Sdk.IRendarioSdk __this = global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.IRendarioSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			global::Kotlin.Coroutines.IContinuation? p1 = global::Java.Lang.Object.GetObject<global::Kotlin.Coroutines.IContinuation> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Pair (p0, p1));
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_pair_Ljava_lang_String_Lkotlin_coroutines_Continuation_;
		/// <summary>
		/// Marshals like Connect for the Java method pair: string argument first, continuation
		/// second.
		/// </summary>
		public unsafe global::Java.Lang.Object? Pair (string? p0, global::Kotlin.Coroutines.IContinuation? p1)
		{
			if (id_pair_Ljava_lang_String_Lkotlin_coroutines_Continuation_ == IntPtr.Zero)
				id_pair_Ljava_lang_String_Lkotlin_coroutines_Continuation_ = JNIEnv.GetMethodID (class_ref, "pair", "(Ljava/lang/String;Lkotlin/coroutines/Continuation;)Ljava/lang/Object;");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (p1);
			global::Java.Lang.Object __ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_pair_Ljava_lang_String_Lkotlin_coroutines_Continuation_, __args), JniHandleOwnership.TransferLocalRef);
			// Released after the call returns, once Java has finished reading the argument.
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

		static Delegate? cb_pairedDevices_Lkotlin_coroutines_Continuation_;
#pragma warning disable 0169
		static Delegate GetInvokePairedDevices_Lkotlin_coroutines_Continuation_Handler ()
		{
			if (cb_pairedDevices_Lkotlin_coroutines_Continuation_ == null)
				cb_pairedDevices_Lkotlin_coroutines_Continuation_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_InvokePairedDevices_Lkotlin_coroutines_Continuation_);
			return cb_pairedDevices_Lkotlin_coroutines_Continuation_;
		}

		/// <summary>
		/// Calls InvokePairedDevices on the managed peer, the continuation-taking counterpart of
		/// the PairedDevices property.
		/// </summary>
		static IntPtr n_InvokePairedDevices_Lkotlin_coroutines_Continuation_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::PT.Synozo.Rendario.Sdk.IRendarioSdk __this = global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.IRendarioSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Kotlin.Coroutines.IContinuation? p0 = global::Java.Lang.Object.GetObject<global::Kotlin.Coroutines.IContinuation> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.InvokePairedDevices (p0));
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_pairedDevices_Lkotlin_coroutines_Continuation_;
		/// <summary>
		/// The Java method here is pairedDevices and takes a continuation. The PairedDevices
		/// property calls a different Java method, getPairedDevices.
		/// </summary>
		public unsafe global::Java.Lang.Object? InvokePairedDevices (global::Kotlin.Coroutines.IContinuation? p0)
		{
			if (id_pairedDevices_Lkotlin_coroutines_Continuation_ == IntPtr.Zero)
				id_pairedDevices_Lkotlin_coroutines_Continuation_ = JNIEnv.GetMethodID (class_ref, "pairedDevices", "(Lkotlin/coroutines/Continuation;)Ljava/lang/Object;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			global::Java.Lang.Object __ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_pairedDevices_Lkotlin_coroutines_Continuation_, __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		static Delegate? cb_registerBroadcastReceiver_Landroid_content_Context_;
#pragma warning disable 0169
		static Delegate GetRegisterBroadcastReceiver_Landroid_content_Context_Handler ()
		{
			if (cb_registerBroadcastReceiver_Landroid_content_Context_ == null)
				cb_registerBroadcastReceiver_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_RegisterBroadcastReceiver_Landroid_content_Context_);
			return cb_registerBroadcastReceiver_Landroid_content_Context_;
		}

		/// <summary>
		/// Returns the managed result to Java as a plain boolean.
		/// </summary>
		static bool n_RegisterBroadcastReceiver_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_context)
		{
			global::PT.Synozo.Rendario.Sdk.IRendarioSdk __this = global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.IRendarioSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Content.Context? context = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_context, JniHandleOwnership.DoNotTransfer)!;
			bool __ret = __this.RegisterBroadcastReceiver (context);
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_registerBroadcastReceiver_Landroid_content_Context_;
		/// <summary>
		/// Passes the context by its existing handle and returns Java's boolean unchanged. What
		/// true or false means is decided by the Java implementation.
		/// </summary>
		public unsafe bool RegisterBroadcastReceiver (global::Android.Content.Context? context)
		{
			if (id_registerBroadcastReceiver_Landroid_content_Context_ == IntPtr.Zero)
				id_registerBroadcastReceiver_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "registerBroadcastReceiver", "(Landroid/content/Context;)Z");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (context);
			bool __ret = JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_registerBroadcastReceiver_Landroid_content_Context_, __args);
			return __ret;
		}

		static Delegate? cb_requestPermissions_Landroid_content_Context_Landroidx_activity_result_ActivityResultLauncher_Lkotlin_jvm_functions_Function0_;
#pragma warning disable 0169
		static Delegate GetRequestPermissions_Landroid_content_Context_Landroidx_activity_result_ActivityResultLauncher_Lkotlin_jvm_functions_Function0_Handler ()
		{
			if (cb_requestPermissions_Landroid_content_Context_Landroidx_activity_result_ActivityResultLauncher_Lkotlin_jvm_functions_Function0_ == null)
				cb_requestPermissions_Landroid_content_Context_Landroidx_activity_result_ActivityResultLauncher_Lkotlin_jvm_functions_Function0_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_RequestPermissions_Landroid_content_Context_Landroidx_activity_result_ActivityResultLauncher_Lkotlin_jvm_functions_Function0_);
			return cb_requestPermissions_Landroid_content_Context_Landroidx_activity_result_ActivityResultLauncher_Lkotlin_jvm_functions_Function0_;
		}

		/// <summary>
		/// Returns nothing. It unwraps the context, the launcher and the onGranted callback with
		/// DoNotTransfer and calls RequestPermissions.
		/// </summary>
		static void n_RequestPermissions_Landroid_content_Context_Landroidx_activity_result_ActivityResultLauncher_Lkotlin_jvm_functions_Function0_ (IntPtr jnienv, IntPtr native__this, IntPtr native_context, IntPtr native_requestPermissionLauncher, IntPtr native_onGranted)
		{
			global::PT.Synozo.Rendario.Sdk.IRendarioSdk __this = global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.IRendarioSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Content.Context? context = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_context, JniHandleOwnership.DoNotTransfer)!;
			global::AndroidX.Activity.Result.ActivityResultLauncher? requestPermissionLauncher = global::Java.Lang.Object.GetObject<global::AndroidX.Activity.Result.ActivityResultLauncher> (native_requestPermissionLauncher, JniHandleOwnership.DoNotTransfer)!;
			global::Kotlin.Jvm.Functions.IFunction0? onGranted = global::Java.Lang.Object.GetObject<global::Kotlin.Jvm.Functions.IFunction0> (native_onGranted, JniHandleOwnership.DoNotTransfer)!;
			__this.RequestPermissions (context, requestPermissionLauncher, onGranted);
		}
#pragma warning restore 0169

		IntPtr id_requestPermissions_Landroid_content_Context_Landroidx_activity_result_ActivityResultLauncher_Lkotlin_jvm_functions_Function0_;
		/// <summary>
		/// Void call with three object arguments. None of them needs a local reference created or
		/// deleted here, because each JValue takes the wrapper's existing handle.
		/// </summary>
		public unsafe void RequestPermissions (global::Android.Content.Context? context, global::AndroidX.Activity.Result.ActivityResultLauncher? requestPermissionLauncher, global::Kotlin.Jvm.Functions.IFunction0? onGranted)
		{
			if (id_requestPermissions_Landroid_content_Context_Landroidx_activity_result_ActivityResultLauncher_Lkotlin_jvm_functions_Function0_ == IntPtr.Zero)
				id_requestPermissions_Landroid_content_Context_Landroidx_activity_result_ActivityResultLauncher_Lkotlin_jvm_functions_Function0_ = JNIEnv.GetMethodID (class_ref, "requestPermissions", "(Landroid/content/Context;Landroidx/activity/result/ActivityResultLauncher;Lkotlin/jvm/functions/Function0;)V");
			// The three slots must stay in descriptor order: context, launcher, then onGranted.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (context);
			__args [1] = new JValue (requestPermissionLauncher);
			__args [2] = new JValue (onGranted);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_requestPermissions_Landroid_content_Context_Landroidx_activity_result_ActivityResultLauncher_Lkotlin_jvm_functions_Function0_, __args);
		}

		static Delegate? cb_send_Ljava_lang_String_Lpt_synozo_rendario_sdk_model_RenviFenCommand_Lkotlin_coroutines_Continuation_;
#pragma warning disable 0169
		static Delegate GetSend_Ljava_lang_String_Lpt_synozo_rendario_sdk_model_RenviFenCommand_Lkotlin_coroutines_Continuation_Handler ()
		{
			if (cb_send_Ljava_lang_String_Lpt_synozo_rendario_sdk_model_RenviFenCommand_Lkotlin_coroutines_Continuation_ == null)
				cb_send_Ljava_lang_String_Lpt_synozo_rendario_sdk_model_RenviFenCommand_Lkotlin_coroutines_Continuation_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_L) n_Send_Ljava_lang_String_Lpt_synozo_rendario_sdk_model_RenviFenCommand_Lkotlin_coroutines_Continuation_);
			return cb_send_Ljava_lang_String_Lpt_synozo_rendario_sdk_model_RenviFenCommand_Lkotlin_coroutines_Continuation_;
		}

		/// <summary>
		/// Three argument handles are unwrapped, string, RenviFenCommand and continuation, all with
		/// DoNotTransfer.
		/// </summary>
		static IntPtr n_Send_Ljava_lang_String_Lpt_synozo_rendario_sdk_model_RenviFenCommand_Lkotlin_coroutines_Continuation_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::PT.Synozo.Rendario.Sdk.IRendarioSdk __this = global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.IRendarioSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			global::PT.Synozo.Rendario.Sdk.Model.RenviFenCommand? p1 = global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.Model.RenviFenCommand> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			global::Kotlin.Coroutines.IContinuation? p2 = global::Java.Lang.Object.GetObject<global::Kotlin.Coroutines.IContinuation> (native_p2, JniHandleOwnership.DoNotTransfer)!;
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Send (p0, p1, p2));
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_send_Ljava_lang_String_Lpt_synozo_rendario_sdk_model_RenviFenCommand_Lkotlin_coroutines_Continuation_;
		/// <summary>
		/// Like Connect, but with a RenviFenCommand between the string and the continuation. Only
		/// the string needs a local reference made and released here.
		/// </summary>
		public unsafe global::Java.Lang.Object? Send (string? p0, global::PT.Synozo.Rendario.Sdk.Model.RenviFenCommand? p1, global::Kotlin.Coroutines.IContinuation? p2)
		{
			if (id_send_Ljava_lang_String_Lpt_synozo_rendario_sdk_model_RenviFenCommand_Lkotlin_coroutines_Continuation_ == IntPtr.Zero)
				id_send_Ljava_lang_String_Lpt_synozo_rendario_sdk_model_RenviFenCommand_Lkotlin_coroutines_Continuation_ = JNIEnv.GetMethodID (class_ref, "send", "(Ljava/lang/String;Lpt/synozo/rendario/sdk/model/RenviFenCommand;Lkotlin/coroutines/Continuation;)Ljava/lang/Object;");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			// The slot order must match the descriptor: string, command, continuation.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			global::Java.Lang.Object __ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_send_Ljava_lang_String_Lpt_synozo_rendario_sdk_model_RenviFenCommand_Lkotlin_coroutines_Continuation_, __args), JniHandleOwnership.TransferLocalRef);
			// Deleted after the call has returned, once Java is done reading the string.
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

		static Delegate? cb_startScan_Lkotlin_coroutines_Continuation_;
#pragma warning disable 0169
		static Delegate GetStartScan_Lkotlin_coroutines_Continuation_Handler ()
		{
			if (cb_startScan_Lkotlin_coroutines_Continuation_ == null)
				cb_startScan_Lkotlin_coroutines_Continuation_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_StartScan_Lkotlin_coroutines_Continuation_);
			return cb_startScan_Lkotlin_coroutines_Continuation_;
		}

		/// <summary>
		/// Forwards the continuation to the managed StartScan and returns a local handle to
		/// whatever Object it produces.
		/// </summary>
		static IntPtr n_StartScan_Lkotlin_coroutines_Continuation_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::PT.Synozo.Rendario.Sdk.IRendarioSdk __this = global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.IRendarioSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Kotlin.Coroutines.IContinuation? p0 = global::Java.Lang.Object.GetObject<global::Kotlin.Coroutines.IContinuation> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.StartScan (p0));
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_startScan_Lkotlin_coroutines_Continuation_;
		/// <summary>
		/// Does nothing on the managed side beyond the call: it forwards the continuation to Java's
		/// startScan and returns the Object that comes back, which may be the suspension marker.
		/// </summary>
		public unsafe global::Java.Lang.Object? StartScan (global::Kotlin.Coroutines.IContinuation? p0)
		{
			if (id_startScan_Lkotlin_coroutines_Continuation_ == IntPtr.Zero)
				id_startScan_Lkotlin_coroutines_Continuation_ = JNIEnv.GetMethodID (class_ref, "startScan", "(Lkotlin/coroutines/Continuation;)Ljava/lang/Object;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// TransferLocalRef hands the returned local reference to the new wrapper, so nothing
			// is left to delete here.
			global::Java.Lang.Object __ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_startScan_Lkotlin_coroutines_Continuation_, __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		/// <summary>
		/// This static field is initialized before java_class_ref is first read, so Validate always
		/// sees the RendarioSdk interface class. Changing the JNI type name here also changes which
		/// objects Validate accepts.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("pt/synozo/rendario/sdk/RendarioSdk", typeof (IRendarioSdkInvoker));
	}
}
