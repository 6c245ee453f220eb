/*
 * Wraps a Java class that pairs a RendarioSdkBluetoothDevice with a text message, so managed code
 * can create one, read its two values and copy it with new ones. Each member looks up its Java
 * method in the static _members table by a "name.signature" key and calls it on this object.
 * Strings go out as local references that finally blocks free, and come back through
 * JNIEnv.GetString. The device goes out as its existing handle and comes back wrapped by
 * GetObject.
 */
using System;
using Android.Runtime;
using Java.Interop;

#pragma warning disable 1591

namespace PT.Synozo.Rendario.Sdk.Model
{
	// Metadata.xml XPath class reference: path="/api/package[@name='pt.synozo.rendario.sdk.model']/class[@name='RendarioSdkDeviceMessage']"
	[global::Android.Runtime.Register ("pt/synozo/rendario/sdk/model/RendarioSdkDeviceMessage", DoNotGenerateAcw = true)]
	public sealed class RendarioSdkDeviceMessage : global::Java.Lang.Object {
		/// <summary>
		/// Raw handle of this Java class, owned by the _members table rather than by callers.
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
		/// The runtime uses this to wrap an existing Java object; transfer decides who owns the
		/// passed reference.
		/// </summary>
		internal RendarioSdkDeviceMessage (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Built once per type; its class name must match the Register attribute, or lookups would
		/// target another Java class.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members =  new XAPeerMembers ("pt/synozo/rendario/sdk/model/RendarioSdkDeviceMessage", typeof (global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkDeviceMessage));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='pt.synozo.rendario.sdk.model']/class[@name='RendarioSdkDeviceMessage']/constructor[@name='RendarioSdkDeviceMessage' and count(parameter)=2 and parameter[1][@type='pt.synozo.rendario.sdk.model.RendarioSdkBluetoothDevice'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register (".ctor", "(Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice;Ljava/lang/String;)V", "")]
		public unsafe RendarioSdkDeviceMessage (global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice? device, string? message)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If the runtime has already bound this peer to a Java object, no second instance is
			// created.
			if (Handle != IntPtr.Zero)
				return;

			// The message becomes a local reference before the try block, and the finally block
			// deletes it even if the Java constructor throws.
			IntPtr native_message = global::Android.Runtime.JNIEnv.NewString (message);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// The device is passed by its existing handle, not a new reference, so nothing is
				// deleted for it. Only GC.KeepAlive in the finally block keeps that handle valid
				// through the call.
				__args [0] = new JniArgumentValue ((device == null) ? IntPtr.Zero : device.Handle);
				__args [1] = new JniArgumentValue (native_message);
				// Start, SetHandle and Finish must run in this order, so the peer is bound to the
				// new Java object before construction completes.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice;Ljava/lang/String;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice;Ljava/lang/String;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_message);
				global::System.GC.KeepAlive (device);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk.model']/class[@name='RendarioSdkDeviceMessage']/method[@name='getDevice' and count(parameter)=0]"
		public unsafe global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice Device {
			[global::Android.Runtime.Register ("getDevice", "()Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice;", "")]
			get {
				const string __id = "getDevice.()Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice;";
				try {
					// Calls the getter on this Java class without virtual dispatch and with no
					// arguments.
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// The ! marks the device as non-null for managed callers; it adds no runtime
					// check on what Java returns.
					return global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk.model']/class[@name='RendarioSdkDeviceMessage']/method[@name='getMessage' and count(parameter)=0]"
		public unsafe string? Message {
			[global::Android.Runtime.Register ("getMessage", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getMessage.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// Converts the Java string and frees the local reference; a null message gives
					// null.
					return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk.model']/class[@name='RendarioSdkDeviceMessage']/method[@name='component1' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component1", "()Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice;", "")]
		public unsafe global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice Component1 ()
		{
			// The component types follow the constructor's parameter order: the first is the
			// device, the second the message string.
			const string __id = "component1.()Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice;";
			try {
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk.model']/class[@name='RendarioSdkDeviceMessage']/method[@name='component2' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component2", "()Ljava/lang/String;", "")]
		public unsafe string? Component2 ()
		{
			const string __id = "component2.()Ljava/lang/String;";
			try {
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// Same string conversion as Message.
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk.model']/class[@name='RendarioSdkDeviceMessage']/method[@name='copy' and count(parameter)=2 and parameter[1][@type='pt.synozo.rendario.sdk.model.RendarioSdkBluetoothDevice'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("copy", "(Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice;Ljava/lang/String;)Lpt/synozo/rendario/sdk/model/RendarioSdkDeviceMessage;", "")]
		public unsafe global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkDeviceMessage Copy (global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice? device, string? message)
		{
			// Marshals the arguments exactly as the constructor does, but calls the Java copy
			// method on this instance and wraps the object it returns.
			const string __id = "copy.(Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice;Ljava/lang/String;)Lpt/synozo/rendario/sdk/model/RendarioSdkDeviceMessage;";
			IntPtr native_message = global::Android.Runtime.JNIEnv.NewString (message);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((device == null) ? IntPtr.Zero : device.Handle);
				__args [1] = new JniArgumentValue (native_message);
				// Plain instance call on the existing Java object; the current wrapper is not
				// modified here.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkDeviceMessage> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Frees the message reference and keeps the device wrapper alive until the Java
				// call has used its handle.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_message);
				global::System.GC.KeepAlive (device);
			}
		}

	}
}

#pragma warning restore 1591
