/*
 * Wraps a Java class that derives from AppCompatActivity and is built from an Application and an
 * IRenvifenScanServiceDelegate. Its methods start a scan and search paired devices. They also pair
 * with, connect to, disconnect from or send a scan command to a RendarioSdkBluetoothDevice. Each
 * of these is a nonvirtual void JNI call through the shared _members table. No method returns a
 * value, and the managed side imposes no call order; arguments are kept alive until each call
 * returns.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace PT.Synozo.Rendario.Sdk
{
	// Metadata.xml XPath class reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='RenvifenScanService']"
	[global::Android.Runtime.Register ("pt/synozo/rendario/sdk/RenvifenScanService", DoNotGenerateAcw=true)]
	public sealed partial class RenvifenScanService : global::AndroidX.AppCompat.App.AppCompatActivity {
		/// <summary>
		/// Handle of the Java RenvifenScanService class as held by _members.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returns the shared table so base-class helpers look up members on this Java class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType name the Java class and managed type this wrapper
		/// represents.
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
		/// One static table for all instances, mapping the Java name to this managed type.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("pt/synozo/rendario/sdk/RenvifenScanService", typeof (RenvifenScanService));

		/// <summary>
		/// Wraps an already existing Java object, such as one handed back through JNI.
		/// </summary>
		internal RenvifenScanService (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='RenvifenScanService']/constructor[@name='RenvifenScanService' and count(parameter)=2 and parameter[1][@type='android.app.Application'] and parameter[2][@type='pt.synozo.rendario.sdk.RenvifenScanServiceDelegate']]"
		[global::Android.Runtime.Register (".ctor", "(Landroid/app/Application;Lpt/synozo/rendario/sdk/RenvifenScanServiceDelegate;)V", "")]
		public unsafe RenvifenScanService (global::Android.App.Application application, global::PT.Synozo.Rendario.Sdk.IRenvifenScanServiceDelegate iRenvifenScanService) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when a Java object is already bound to this wrapper.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Two slots whose order must match the descriptor: application first, delegate
				// second.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null application becomes a null Java reference.
				__args [0] = new JniArgumentValue (application == null ? IntPtr.Zero : ((global::Java.Lang.Object) application).Handle);
				// The delegate interface is cast to Java.Lang.Object to read its handle, so an
				// implementation that is not one throws InvalidCastException; null passes a null
				// reference.
				__args [1] = new JniArgumentValue (iRenvifenScanService == null ? IntPtr.Zero : ((global::Java.Lang.Object) iRenvifenScanService).Handle);
				// The descriptor names the Java RenvifenScanServiceDelegate type for the delegate
				// argument; it must match a Java constructor or the lookup fails.
				JniObjectReference __result  = _members.InstanceMethods.StartCreateInstance ("(Landroid/app/Application;Lpt/synozo/rendario/sdk/RenvifenScanServiceDelegate;)V", GetType (), __args);
				// The wrapper takes over the local reference before the finish step.
				SetHandle (__result.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/app/Application;Lpt/synozo/rendario/sdk/RenvifenScanServiceDelegate;)V", this, __args);
			} finally {
				// Both arguments stay reachable until the Java constructor has returned, which
				// keeps their handles valid.
				global::System.GC.KeepAlive (application);
				global::System.GC.KeepAlive (iRenvifenScanService);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='RenvifenScanService']/method[@name='connectToTheDevice' and count(parameter)=1 and parameter[1][@type='pt.synozo.rendario.sdk.model.RendarioSdkBluetoothDevice']]"
		[global::Android.Runtime.Register ("connectToTheDevice", "(Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice;)V", "")]
		public unsafe void ConnectToTheDevice (global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice device)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (device == null ? IntPtr.Zero : ((global::Java.Lang.Object) device).Handle);
				// The key is the method name plus its signature, and the nonvirtual call runs the
				// Java RenvifenScanService method. A null device is passed through as a null
				// reference.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("connectToTheDevice.(Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice;)V", this, __args);
			} finally {
				// Keeps device alive until Java returns.
				global::System.GC.KeepAlive (device);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='RenvifenScanService']/method[@name='disconnectAllCommand' and count(parameter)=0]"
		[global::Android.Runtime.Register ("disconnectAllCommand", "()V", "")]
		public unsafe void DisconnectAllCommand ()
		{
			try {
				// Takes no device, unlike the per-device disconnect below; args is null.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("disconnectAllCommand.()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='RenvifenScanService']/method[@name='disconnectTheDevice' and count(parameter)=1 and parameter[1][@type='pt.synozo.rendario.sdk.model.RendarioSdkBluetoothDevice']]"
		[global::Android.Runtime.Register ("disconnectTheDevice", "(Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice;)V", "")]
		public unsafe void DisconnectTheDevice (global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice device)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (device == null ? IntPtr.Zero : ((global::Java.Lang.Object) device).Handle);
				// Same argument path as ConnectToTheDevice, keyed on disconnectTheDevice.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("disconnectTheDevice.(Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (device);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='RenvifenScanService']/method[@name='pairToTheDevice' and count(parameter)=1 and parameter[1][@type='pt.synozo.rendario.sdk.model.RendarioSdkBluetoothDevice']]"
		[global::Android.Runtime.Register ("pairToTheDevice", "(Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice;)V", "")]
		public unsafe void PairToTheDevice (global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice device)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (device == null ? IntPtr.Zero : ((global::Java.Lang.Object) device).Handle);
				// Same argument path as ConnectToTheDevice, keyed on pairToTheDevice.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("pairToTheDevice.(Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (device);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='RenvifenScanService']/method[@name='searchPairedDevices' and count(parameter)=0]"
		[global::Android.Runtime.Register ("searchPairedDevices", "()V", "")]
		public unsafe void SearchPairedDevices ()
		{
			try {
				// No arguments, and nothing is returned to the caller.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("searchPairedDevices.()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='RenvifenScanService']/method[@name='sendScanCommand' and count(parameter)=1 and parameter[1][@type='pt.synozo.rendario.sdk.model.RendarioSdkBluetoothDevice']]"
		[global::Android.Runtime.Register ("sendScanCommand", "(Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice;)V", "")]
		public unsafe void SendScanCommand (global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice item)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (item == null ? IntPtr.Zero : ((global::Java.Lang.Object) item).Handle);
				// The parameter is named item but is passed exactly as device is in the other
				// device methods.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("sendScanCommand.(Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (item);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='RenvifenScanService']/method[@name='startScan' and count(parameter)=0]"
		[global::Android.Runtime.Register ("startScan", "()V", "")]
		public unsafe void StartScan ()
		{
			try {
				// Starts the Java scan and returns when the Java method returns; nothing is handed
				// back.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("startScan.()V", this, null);
			} finally {
			}
		}

	}
}
