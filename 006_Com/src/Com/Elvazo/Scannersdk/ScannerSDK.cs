/*
 * Exposes Java scanner types to C# through JNI: an enum of connection states, a listener interface
 * usable in both directions, two event-argument classes and a scan result object. Calls from C#
 * into Java look up a field or method ID once, cache it, pass arguments as JNI references and free
 * each local reference they create. Calls from Java into C# enter through static n_ methods, which
 * map the raw handles to managed peers and forward to the managed implementation.
 * IScanServiceListenerInvoker wraps a listener that lives in Java. IScanServiceListenerImplementor
 * is a Java-visible listener that turns each callback into a .NET event raised with a stored
 * sender.
 */
using Android.Runtime;
using Java.Interop;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Text;
using Android.OS;
using Java.Lang;

namespace Com.Elvazo.Scannersdk
{
    /// <summary>
    /// Managed peer of a Java enum. Each constant is read from the Java class's static field on
    /// every access, so the Java side stays the only source of the instances.
    /// </summary>
    [global::Android.Runtime.Register ("com/elvazo/scannersdk/ScanServiceListener$ConnectionStatus", DoNotGenerateAcw=true)]
    public sealed class ScanServiceListenerConnectionStatus : global::Java.Lang.Enum {

        /// <summary>
        /// Field ID for CONNECT, looked up on first access and reused afterwards. The other five
        /// constants follow the same pattern, each with its own cached ID.
        /// </summary>
        static IntPtr CONNECT_jfieldId;

        [global::Android.Runtime.Register ("CONNECT")]
        public static global::Com.Elvazo.Scannersdk.ScanServiceListenerConnectionStatus Connect {
            get {
                // IntPtr.Zero marks an ID that has not been looked up yet. The type signature
                // string must match the Java field exactly or the lookup fails.
                if (CONNECT_jfieldId == IntPtr.Zero)
                    CONNECT_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CONNECT", "Lcom/elvazo/scannersdk/ScanServiceListener$ConnectionStatus;");
                // The field read yields a local reference. TransferLocalRef on the next line hands
                // it to GetObject, which wraps it in a managed peer and takes care of releasing
                // it.
                IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, CONNECT_jfieldId);
                return global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.ScanServiceListenerConnectionStatus> (__ret, JniHandleOwnership.TransferLocalRef);
            }
        }

        static IntPtr CONNECTED_jfieldId;

        [global::Android.Runtime.Register ("CONNECTED")]
        public static global::Com.Elvazo.Scannersdk.ScanServiceListenerConnectionStatus Connected {
            get {
                if (CONNECTED_jfieldId == IntPtr.Zero)
                    CONNECTED_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CONNECTED", "Lcom/elvazo/scannersdk/ScanServiceListener$ConnectionStatus;");
                IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, CONNECTED_jfieldId);
                return global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.ScanServiceListenerConnectionStatus> (__ret, JniHandleOwnership.TransferLocalRef);
            }
        }

        static IntPtr CONNECTING_jfieldId;

        [global::Android.Runtime.Register ("CONNECTING")]
        public static global::Com.Elvazo.Scannersdk.ScanServiceListenerConnectionStatus Connecting {
            get {
                if (CONNECTING_jfieldId == IntPtr.Zero)
                    CONNECTING_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CONNECTING", "Lcom/elvazo/scannersdk/ScanServiceListener$ConnectionStatus;");
                IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, CONNECTING_jfieldId);
                return global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.ScanServiceListenerConnectionStatus> (__ret, JniHandleOwnership.TransferLocalRef);
            }
        }

        static IntPtr READY_FOR_SCAN_jfieldId;

        [global::Android.Runtime.Register ("READY_FOR_SCAN")]
        public static global::Com.Elvazo.Scannersdk.ScanServiceListenerConnectionStatus ReadyForScan {
            get {
                if (READY_FOR_SCAN_jfieldId == IntPtr.Zero)
                    READY_FOR_SCAN_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "READY_FOR_SCAN", "Lcom/elvazo/scannersdk/ScanServiceListener$ConnectionStatus;");
                IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, READY_FOR_SCAN_jfieldId);
                return global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.ScanServiceListenerConnectionStatus> (__ret, JniHandleOwnership.TransferLocalRef);
            }
        }

        static IntPtr READ_MICROCHIP_jfieldId;

        [global::Android.Runtime.Register ("READ_MICROCHIP")]
        public static global::Com.Elvazo.Scannersdk.ScanServiceListenerConnectionStatus ReadMicrochip {
            get {
                if (READ_MICROCHIP_jfieldId == IntPtr.Zero)
                    READ_MICROCHIP_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "READ_MICROCHIP", "Lcom/elvazo/scannersdk/ScanServiceListener$ConnectionStatus;");
                IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, READ_MICROCHIP_jfieldId);
                return global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.ScanServiceListenerConnectionStatus> (__ret, JniHandleOwnership.TransferLocalRef);
            }
        }

        static IntPtr TRYING_TO_CONNECT_jfieldId;

        [global::Android.Runtime.Register ("TRYING_TO_CONNECT")]
        public static global::Com.Elvazo.Scannersdk.ScanServiceListenerConnectionStatus TryingToConnect {
            get {
                if (TRYING_TO_CONNECT_jfieldId == IntPtr.Zero)
                    TRYING_TO_CONNECT_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "TRYING_TO_CONNECT", "Lcom/elvazo/scannersdk/ScanServiceListener$ConnectionStatus;");
                IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, TRYING_TO_CONNECT_jfieldId);
                return global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.ScanServiceListenerConnectionStatus> (__ret, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Binds this class to its Java class name. Every static and instance call below resolves
        /// the Java class and its method IDs through this member set.
        /// </summary>
        static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/elvazo/scannersdk/ScanServiceListener$ConnectionStatus", typeof (ScanServiceListenerConnectionStatus));

        /// <summary>
        /// JNI handle of the Java enum class, taken from _members. The constant getters pass it to
        /// GetStaticFieldID and GetStaticObjectField.
        /// </summary>
        internal static IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        [global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// For a sealed type the threshold class is simply the declaring Java class, so the runtime
        /// stops searching for overrides there.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Used by the runtime to wrap an existing Java enum instance. The transfer flag decides
        /// whether this peer takes ownership of the reference.
        /// </summary>
        internal ScanServiceListenerConnectionStatus (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        /// <summary>
        /// Maps a constant name such as "CONNECTED" to its Java instance by calling the enum's
        /// static valueOf.
        /// </summary>
        [global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/elvazo/scannersdk/ScanServiceListener$ConnectionStatus;", "")]
        public unsafe static global::Com.Elvazo.Scannersdk.ScanServiceListenerConnectionStatus ValueOf (string name)
        {
            // Creates a Java string as a local reference. The finally block frees it whether the
            // call returns or throws.
            IntPtr native_name = JNIEnv.NewString (name);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_name);
                // A one-element argument buffer on the stack carries the string. Java's
                // Enum.valueOf throws for a name that is not a constant, and that exception
                // surfaces from this call.
                var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/elvazo/scannersdk/ScanServiceListener$ConnectionStatus;", __args);
                // TransferLocalRef hands the returned local reference to the managed wrapper, so
                // it is not leaked.
                return global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.ScanServiceListenerConnectionStatus> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                JNIEnv.DeleteLocalRef (native_name);
            }
        }

        [global::Android.Runtime.Register ("values", "()[Lcom/elvazo/scannersdk/ScanServiceListener$ConnectionStatus;", "")]
        public unsafe static global::Com.Elvazo.Scannersdk.ScanServiceListenerConnectionStatus[] Values ()
        {
            // Calls the static values() with no arguments. GetArray copies the Java array into a
            // managed array of peers and takes ownership of the returned local reference.
            return (global::Com.Elvazo.Scannersdk.ScanServiceListenerConnectionStatus[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/elvazo/scannersdk/ScanServiceListener$ConnectionStatus;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Elvazo.Scannersdk.ScanServiceListenerConnectionStatus));
        }

    }

    /// <summary>
    /// Wraps a Java object that implements the listener interface. Each managed method call is
    /// forwarded to that object's Java method through JNI.
    /// </summary>
    [global::Android.Runtime.Register ("com/elvazo/scannersdk/ScanServiceListener", DoNotGenerateAcw=true)]
    internal class IScanServiceListenerInvoker : global::Java.Lang.Object, global::Com.Elvazo.Scannersdk.IScanServiceListener {

        /// <summary>
        /// Member set for the interface type itself. java_class_ref below is used only to check an
        /// incoming handle's type, not to look up methods.
        /// </summary>
        static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/elvazo/scannersdk/ScanServiceListener", typeof (IScanServiceListenerInvoker));

        static IntPtr java_class_ref {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        [global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override IntPtr ThresholdClass {
            // Returns the per-instance class_ref (the object's concrete Java class), not the
            // interface class held in java_class_ref.
            get { return class_ref; }
        }

        [global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Global reference to the wrapped object's runtime class, created in the constructor and
        /// released in Dispose. Method IDs are looked up against it.
        /// </summary>
        IntPtr class_ref;

        /// <summary>
        /// Maps a raw handle to a managed IScanServiceListener. The transfer flag decides whether
        /// the handle is adopted or only borrowed.
        /// </summary>
        public static global::Com.Elvazo.Scannersdk.IScanServiceListener GetObject (IntPtr handle, JniHandleOwnership transfer)
        {
            return global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.IScanServiceListener> (handle, transfer);
        }

        /// <summary>
        /// Runs as part of the base-constructor argument, so a handle of the wrong type is rejected
        /// before any peer state is set up.
        /// </summary>
        static IntPtr Validate (IntPtr handle)
        {
            // The check uses the interface class, so any Java object implementing
            // ScanServiceListener passes, whatever its concrete class.
            if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
                throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
                        JNIEnv.GetClassNameFromInstance (handle), "com.elvazo.scannersdk.ScanServiceListener"));
            return handle;
        }

        /// <summary>
        /// Frees the class global reference before base disposal. Zeroing the field makes a second
        /// Dispose skip the delete.
        /// </summary>
        protected override void Dispose (bool disposing)
        {
            if (this.class_ref != IntPtr.Zero)
                JNIEnv.DeleteGlobalRef (this.class_ref);
            this.class_ref = IntPtr.Zero;
            base.Dispose (disposing);
        }

        /// <summary>
        /// Handle is validated first, then the object's class is promoted to a global reference so
        /// it outlives the current JNI frame.
        /// </summary>
        public IScanServiceListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
        {
            // GetObjectClass returns a local reference. It is deleted once the global copy exists,
            // so only one reference stays alive.
            IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
            class_ref = JNIEnv.NewGlobalRef (local_ref);
            JNIEnv.DeleteLocalRef (local_ref);
        }

        /// <summary>
        /// The marshaling delegate for Java-to-C# didReceiveScan calls is created once. Keeping it
        /// in a static field keeps it reachable while native code may call it.
        /// </summary>
        static Delegate cb_didReceiveScan_Lcom_elvazo_scannersdk_MicrochipScan_;
#pragma warning disable 0169
        static Delegate GetDidReceiveScan_Lcom_elvazo_scannersdk_MicrochipScan_Handler ()
        {
            // CreateDelegate wraps n_DidReceiveScan... with the runtime's JNI exception handling.
            // The cast fixes the native signature: two pointers, one object argument, void result.
            if (cb_didReceiveScan_Lcom_elvazo_scannersdk_MicrochipScan_ == null)
                cb_didReceiveScan_Lcom_elvazo_scannersdk_MicrochipScan_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_DidReceiveScan_Lcom_elvazo_scannersdk_MicrochipScan_);
            return cb_didReceiveScan_Lcom_elvazo_scannersdk_MicrochipScan_;
        }

        /// <summary>
        /// Entry point from Java. jnienv and native__this come from the JNI call, and native_p0 is
        /// the MicrochipScan argument.
        /// </summary>
        static void n_DidReceiveScan_Lcom_elvazo_scannersdk_MicrochipScan_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            // DoNotTransfer is used for both handles because they belong to the caller's JNI
            // frame. The peers borrow them without deleting them.
            global::Com.Elvazo.Scannersdk.IScanServiceListener __this = global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.IScanServiceListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Elvazo.Scannersdk.MicrochipScan p0 = global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.MicrochipScan> (native_p0, JniHandleOwnership.DoNotTransfer);
            __this.DidReceiveScan (p0);
        }
#pragma warning restore 0169

        /// <summary>
        /// Method ID cache kept per instance, because it is looked up against this instance's
        /// class_ref rather than a shared class.
        /// </summary>
        IntPtr id_didReceiveScan_Lcom_elvazo_scannersdk_MicrochipScan_;
        public unsafe void DidReceiveScan (global::Com.Elvazo.Scannersdk.MicrochipScan p0)
        {
            // The ID is looked up on the first call only. The name and signature must match the
            // Java method or the lookup fails.
            if (id_didReceiveScan_Lcom_elvazo_scannersdk_MicrochipScan_ == IntPtr.Zero)
                id_didReceiveScan_Lcom_elvazo_scannersdk_MicrochipScan_ = JNIEnv.GetMethodID (class_ref, "didReceiveScan", "(Lcom/elvazo/scannersdk/MicrochipScan;)V");
            JValue* __args = stackalloc JValue [1];
            // A null p0 is passed as IntPtr.Zero, which Java receives as null. Otherwise the
            // peer's existing handle is passed without a new reference.
            __args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
            // Invokes the Java method on the wrapped object, so any Java override runs. The
            // remaining methods below use the same lookup-then-call steps.
            JNIEnv.CallVoidMethod (Handle, id_didReceiveScan_Lcom_elvazo_scannersdk_MicrochipScan_, __args);
        }

        static Delegate cb_notifyConnectFailure;
#pragma warning disable 0169
        static Delegate GetNotifyConnectFailureHandler ()
        {
            if (cb_notifyConnectFailure == null)
                cb_notifyConnectFailure = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_NotifyConnectFailure);
            return cb_notifyConnectFailure;
        }

        static void n_NotifyConnectFailure (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Elvazo.Scannersdk.IScanServiceListener __this = global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.IScanServiceListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.NotifyConnectFailure ();
        }
#pragma warning restore 0169

        IntPtr id_notifyConnectFailure;
        public unsafe void NotifyConnectFailure ()
        {
            // Takes no arguments, so the call passes no argument buffer. The signature "()V" names
            // a void method with no parameters.
            if (id_notifyConnectFailure == IntPtr.Zero)
                id_notifyConnectFailure = JNIEnv.GetMethodID (class_ref, "notifyConnectFailure", "()V");
            JNIEnv.CallVoidMethod (Handle, id_notifyConnectFailure);
        }

        static Delegate cb_notifyDeviceDisconnected;
#pragma warning disable 0169
        static Delegate GetNotifyDeviceDisconnectedHandler ()
        {
            if (cb_notifyDeviceDisconnected == null)
                cb_notifyDeviceDisconnected = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_NotifyDeviceDisconnected);
            return cb_notifyDeviceDisconnected;
        }

        static void n_NotifyDeviceDisconnected (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Elvazo.Scannersdk.IScanServiceListener __this = global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.IScanServiceListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.NotifyDeviceDisconnected ();
        }
#pragma warning restore 0169

        IntPtr id_notifyDeviceDisconnected;
        public unsafe void NotifyDeviceDisconnected ()
        {
            if (id_notifyDeviceDisconnected == IntPtr.Zero)
                id_notifyDeviceDisconnected = JNIEnv.GetMethodID (class_ref, "notifyDeviceDisconnected", "()V");
            // Same cached lookup as the other notify methods, but it uses its own ID field because
            // each Java method has a distinct ID.
            JNIEnv.CallVoidMethod (Handle, id_notifyDeviceDisconnected);
        }

        static Delegate cb_notifyDeviceNotFound;
#pragma warning disable 0169
        static Delegate GetNotifyDeviceNotFoundHandler ()
        {
            if (cb_notifyDeviceNotFound == null)
                cb_notifyDeviceNotFound = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_NotifyDeviceNotFound);
            return cb_notifyDeviceNotFound;
        }

        static void n_NotifyDeviceNotFound (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Elvazo.Scannersdk.IScanServiceListener __this = global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.IScanServiceListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.NotifyDeviceNotFound ();
        }
#pragma warning restore 0169

        IntPtr id_notifyDeviceNotFound;
        public unsafe void NotifyDeviceNotFound ()
        {
            if (id_notifyDeviceNotFound == IntPtr.Zero)
                id_notifyDeviceNotFound = JNIEnv.GetMethodID (class_ref, "notifyDeviceNotFound", "()V");
            // Forwards to the Java notifyDeviceNotFound on the wrapped object.
            JNIEnv.CallVoidMethod (Handle, id_notifyDeviceNotFound);
        }

        static Delegate cb_updateStatus_Lcom_elvazo_scannersdk_ScanServiceListener_ConnectionStatus_;
#pragma warning disable 0169
        static Delegate GetUpdateStatus_Lcom_elvazo_scannersdk_ScanServiceListener_ConnectionStatus_Handler ()
        {
            if (cb_updateStatus_Lcom_elvazo_scannersdk_ScanServiceListener_ConnectionStatus_ == null)
                cb_updateStatus_Lcom_elvazo_scannersdk_ScanServiceListener_ConnectionStatus_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_UpdateStatus_Lcom_elvazo_scannersdk_ScanServiceListener_ConnectionStatus_);
            return cb_updateStatus_Lcom_elvazo_scannersdk_ScanServiceListener_ConnectionStatus_;
        }

        static void n_UpdateStatus_Lcom_elvazo_scannersdk_ScanServiceListener_ConnectionStatus_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Elvazo.Scannersdk.IScanServiceListener __this = global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.IScanServiceListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The status argument is wrapped as a borrowed ScanServiceListenerConnectionStatus
            // peer before the managed UpdateStatus is called.
            global::Com.Elvazo.Scannersdk.ScanServiceListenerConnectionStatus p0 = global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.ScanServiceListenerConnectionStatus> (native_p0, JniHandleOwnership.DoNotTransfer);
            __this.UpdateStatus (p0);
        }
#pragma warning restore 0169

        IntPtr id_updateStatus_Lcom_elvazo_scannersdk_ScanServiceListener_ConnectionStatus_;
        public unsafe void UpdateStatus (global::Com.Elvazo.Scannersdk.ScanServiceListenerConnectionStatus p0)
        {
            if (id_updateStatus_Lcom_elvazo_scannersdk_ScanServiceListener_ConnectionStatus_ == IntPtr.Zero)
                id_updateStatus_Lcom_elvazo_scannersdk_ScanServiceListener_ConnectionStatus_ = JNIEnv.GetMethodID (class_ref, "updateStatus", "(Lcom/elvazo/scannersdk/ScanServiceListener$ConnectionStatus;)V");
            JValue* __args = stackalloc JValue [1];
            // A null status becomes a Java null, just as with the scan argument in DidReceiveScan.
            __args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
            JNIEnv.CallVoidMethod (Handle, id_updateStatus_Lcom_elvazo_scannersdk_ScanServiceListener_ConnectionStatus_, __args);
        }

    }

    /// <summary>
    /// Carries the scan object from a didReceiveScan callback to .NET event subscribers. P0 is
    /// stored once and is read-only.
    /// </summary>
    public class DidReceiveScanEventArgs : global::System.EventArgs {

        global::Com.Elvazo.Scannersdk.MicrochipScan p0;

        public DidReceiveScanEventArgs (global::Com.Elvazo.Scannersdk.MicrochipScan p0)
        {
            this.p0 = p0;
        }

        public global::Com.Elvazo.Scannersdk.MicrochipScan P0 {
            get { return p0; }
        }
    }

    /// <summary>
    /// Carries the new connection status from an updateStatus callback to event subscribers.
    /// </summary>
    public class UpdateStatusEventArgs : global::System.EventArgs {

        global::Com.Elvazo.Scannersdk.ScanServiceListenerConnectionStatus p0;

        public UpdateStatusEventArgs (global::Com.Elvazo.Scannersdk.ScanServiceListenerConnectionStatus p0)
        {
            this.p0 = p0;
        }

        public global::Com.Elvazo.Scannersdk.ScanServiceListenerConnectionStatus P0 {
            get { return p0; }
        }
    }

    /// <summary>
    /// A managed listener with a Java peer class. Java code calling it reaches the C# methods
    /// below, and each one raises the matching handler with the stored sender.
    /// </summary>
    [global::Android.Runtime.Register ("mono/com/elvazo/scannersdk/ScanServiceListenerImplementor")]
    internal sealed class IScanServiceListenerImplementor : global::Java.Lang.Object, global::Com.Elvazo.Scannersdk.IScanServiceListener {
        /// <summary>
        /// Object passed as the sender of every event this listener raises. It is set after the
        /// Java peer exists and never changes.
        /// </summary>
        object sender;

        /// <summary>
        /// StartCreateInstance allocates the Java object using the no-argument constructor
        /// signature. The local reference is adopted by the base class.
        /// </summary>
        public IScanServiceListenerImplementor (object sender) : base (
            global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/elvazo/scannersdk/ScanServiceListenerImplementor", "()V"),
            JniHandleOwnership.TransferLocalRef)
        {
            // The Java constructor runs only after Handle is set, so the Java object is already
            // linked to this managed instance when it starts.
            global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
            this.sender = sender;
        }

        /// <summary>
        /// Plain delegate fields rather than events. Callers combine or remove handlers on them
        /// directly.
        /// </summary>
        public EventHandler<global::Com.Elvazo.Scannersdk.DidReceiveScanEventArgs> DidReceiveScanHandler;
        public void DidReceiveScan (global::Com.Elvazo.Scannersdk.MicrochipScan p0)
        {
            // The handler is copied to a local first, so a handler removed between the null check
            // and the call cannot cause a null invocation.
            var __h = DidReceiveScanHandler;
            if (__h != null)
                __h (sender, new global::Com.Elvazo.Scannersdk.DidReceiveScanEventArgs (p0));
        }

        /// <summary>
        /// The three notify callbacks carry no data, so each raises a fresh empty EventArgs.
        /// </summary>
        public EventHandler NotifyConnectFailureHandler;
        public void NotifyConnectFailure ()
        {
            var __h = NotifyConnectFailureHandler;
            if (__h != null)
                __h (sender, new global::System.EventArgs ());
        }

        public EventHandler NotifyDeviceDisconnectedHandler;
        public void NotifyDeviceDisconnected ()
        {
            var __h = NotifyDeviceDisconnectedHandler;
            if (__h != null)
                __h (sender, new global::System.EventArgs ());
        }

        public EventHandler NotifyDeviceNotFoundHandler;
        public void NotifyDeviceNotFound ()
        {
            var __h = NotifyDeviceNotFoundHandler;
            if (__h != null)
                __h (sender, new global::System.EventArgs ());
        }

        public EventHandler<global::Com.Elvazo.Scannersdk.UpdateStatusEventArgs> UpdateStatusHandler;
        public void UpdateStatus (global::Com.Elvazo.Scannersdk.ScanServiceListenerConnectionStatus p0)
        {
            var __h = UpdateStatusHandler;
            if (__h != null)
                __h (sender, new global::Com.Elvazo.Scannersdk.UpdateStatusEventArgs (p0));
        }

        internal static bool __IsEmpty (IScanServiceListenerImplementor value)
        {
            // Returns true only when all five handler fields are null, meaning no callback would
            // reach any subscriber.
            return value.DidReceiveScanHandler == null && value.NotifyConnectFailureHandler == null && value.NotifyDeviceDisconnectedHandler == null && value.NotifyDeviceNotFoundHandler == null && value.UpdateStatusHandler == null;
        }
    }


    /// <summary>
    /// Managed peer of the Java scan result. Reads go through Java getters, and Java can also call
    /// the managed getters through the n_ entry points.
    /// </summary>
    [global::Android.Runtime.Register ("com/elvazo/scannersdk/MicrochipScan", DoNotGenerateAcw=true)]
    public class MicrochipScan : global::Java.Lang.Object {

        static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/elvazo/scannersdk/MicrochipScan", typeof (MicrochipScan));

        internal static IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        [global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        [global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Used by the runtime to wrap an existing Java MicrochipScan handle instead of creating a
        /// new Java object.
        /// </summary>
        protected MicrochipScan (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        static Delegate cb_getMicrochip;
#pragma warning disable 0169
        /// <summary>
        /// Named as the connector in the Register attribute on Microchip, which is how the runtime
        /// finds the native entry point for Java calls to getMicrochip.
        /// </summary>
        static Delegate GetGetMicrochipHandler ()
        {
            if (cb_getMicrochip == null)
                cb_getMicrochip = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetMicrochip);
            return cb_getMicrochip;
        }

        static IntPtr n_GetMicrochip (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Elvazo.Scannersdk.MicrochipScan __this = global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.MicrochipScan> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Returns a new Java string as a local reference. JNI frees it when the native method
            // returns to Java.
            return JNIEnv.NewString (__this.Microchip);
        }
#pragma warning restore 0169

        static Delegate cb_getTimestamp;
#pragma warning disable 0169
        static Delegate GetGetTimestampHandler ()
        {
            if (cb_getTimestamp == null)
                cb_getTimestamp = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_J) n_GetTimestamp);
            return cb_getTimestamp;
        }

        /// <summary>
        /// Entry for Java calls to getTimestamp. It returns the managed Timestamp value as a JNI
        /// long with no conversion.
        /// </summary>
        static long n_GetTimestamp (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Elvazo.Scannersdk.MicrochipScan __this = global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.MicrochipScan> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.Timestamp;
        }
#pragma warning restore 0169

        public virtual unsafe string Microchip {
            [global::Android.Runtime.Register ("getMicrochip", "()Ljava/lang/String;", "GetGetMicrochipHandler")]
            get {
                // A virtual Java call, so a Java subclass's getMicrochip runs if it has one.
                // GetString converts the result to a .NET string and takes ownership of the local
                // reference.
                return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getMicrochip.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        public virtual unsafe long Timestamp {
            [global::Android.Runtime.Register ("getTimestamp", "()J", "GetGetTimestampHandler")]
            get {
                // Returns the Java long directly as a C# long. Both are 64-bit, so no range is
                // lost.
                return _members.InstanceMethods.InvokeVirtualInt64Method ("getTimestamp.()J", this, null);
            }
        }

        /// <summary>
        /// Creates a new Java MicrochipScan from three values. Only microchip and timestamp have
        /// getters on this class.
        /// </summary>
        [global::Android.Runtime.Register (".ctor", "(Ljava/lang/String;Ljava/lang/String;J)V", "")]
        public unsafe MicrochipScan (string microchip, string temperature, long timestamp) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // If the base class already set a handle, the Java object exists and is not created a
            // second time.
            if (Handle != IntPtr.Zero)
                return;


            // Both strings become Java local references that must live until the Java constructor
            // has run. The finally block frees them afterwards.
            IntPtr native_microchip = JNIEnv.NewString (microchip);
            IntPtr native_temperature = JNIEnv.NewString (temperature);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [3];
                __args [0] = new JniArgumentValue (native_microchip);
                __args [1] = new JniArgumentValue (native_temperature);
                __args [2] = new JniArgumentValue (timestamp);
                // Passing the runtime type lets a managed subclass be created with its own Java
                // peer class instead of the base one.
                var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;Ljava/lang/String;J)V", this.GetType (), __args);
                // The handle is attached before FinishCreateInstance, so the Java constructor runs
                // on an object already linked to this managed instance.
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;Ljava/lang/String;J)V", this, __args);
            } finally {
                // Runs on success and on failure, so neither string reference leaks if object
                // creation throws.
                JNIEnv.DeleteLocalRef (native_microchip);
                JNIEnv.DeleteLocalRef (native_temperature);
            }
        }

    }
}
