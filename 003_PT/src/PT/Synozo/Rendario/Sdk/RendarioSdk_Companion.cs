/*
 * Wraps the Java companion object of RendarioSdk, which RendarioSdk.Companion reads from a static
 * field, and exposes its two install overloads. Each overload packs its arguments into a
 * stack-allocated JniArgumentValue array, passing null references as IntPtr.Zero. It then calls
 * the Java method nonvirtually by its name-and-signature key and wraps the returned object as
 * IRendarioSdk. The finally blocks keep the managed argument wrappers alive until the Java call
 * has finished.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace PT.Synozo.Rendario.Sdk {

	// Metadata.xml XPath class reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='RendarioSdk.Companion']"
	[global::Android.Runtime.Register ("pt/synozo/rendario/sdk/RendarioSdk$Companion", DoNotGenerateAcw=true)]
	public sealed class RendarioSdkCompanion : global::Java.Lang.Object {
		/// <summary>
		/// The Java name uses $ for the nested Companion class; this table holds the class handle
		/// and the method lookups used by both Install overloads.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("pt/synozo/rendario/sdk/RendarioSdk$Companion", typeof (RendarioSdkCompanion));

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when an existing Java handle is wrapped, as by RendarioSdk.Companion; transfer
		/// decides whether this wrapper takes over the reference.
		/// </summary>
		internal RendarioSdkCompanion (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='RendarioSdk.Companion']/method[@name='install' and count(parameter)=4 and parameter[1][@type='android.app.Application'] and parameter[2][@type='boolean'] and parameter[3][@type='boolean'] and parameter[4][@type='java.util.UUID']]"
		[Register ("install", "(Landroid/app/Application;ZZLjava/util/UUID;)Lpt/synozo/rendario/sdk/RendarioSdk;", "")]
		public unsafe global::PT.Synozo.Rendario.Sdk.IRendarioSdk Install (global::Android.App.Application application, bool isRegisterBroadcastReceiver, bool isDebug, global::Java.Util.UUID uuid)
		{
			try {
				// Four slots in Java parameter order (Application, two booleans, UUID); the order
				// must match the signature string in the call below.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((application == null) ? IntPtr.Zero : ((global::Java.Lang.Object) application).Handle);
				__args [1] = new JniArgumentValue (isRegisterBroadcastReceiver);
				__args [2] = new JniArgumentValue (isDebug);
				__args [3] = new JniArgumentValue ((uuid == null) ? IntPtr.Zero : ((global::Java.Lang.Object) uuid).Handle);
				// InvokeNonvirtualObjectMethod calls the companion's own install without virtual
				// dispatch; the key is the method name joined to its JNI signature by a dot.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("install.(Landroid/app/Application;ZZLjava/util/UUID;)Lpt/synozo/rendario/sdk/RendarioSdk;", this, __args);
				// The returned local reference is handed to the wrapper (TransferLocalRef), so it
				// is not deleted here. The result is exposed as IRendarioSdk.
				return global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.IRendarioSdk> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Without these, the wrappers could be collected after their handles were read but
				// before Java finished using them.
				GC.KeepAlive (application);
				GC.KeepAlive (uuid);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='RendarioSdk.Companion']/method[@name='install' and count(parameter)=5 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.bluetooth.BluetoothAdapter'] and parameter[3][@type='boolean'] and parameter[4][@type='boolean'] and parameter[5][@type='java.util.UUID']]"
		[Register ("install", "(Landroid/content/Context;Landroid/bluetooth/BluetoothAdapter;ZZLjava/util/UUID;)Lpt/synozo/rendario/sdk/RendarioSdk;", "")]
		public unsafe global::PT.Synozo.Rendario.Sdk.IRendarioSdk Install (global::Android.Content.Context context, global::Android.Bluetooth.BluetoothAdapter adapter, bool isRegisterBroadcastReceiver, bool isDebug, global::Java.Util.UUID uuid)
		{
			try {
				// Five slots for the overload that takes an explicit Context and BluetoothAdapter
				// instead of an Application; the same null handling and ordering rule apply.
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((adapter == null) ? IntPtr.Zero : ((global::Java.Lang.Object) adapter).Handle);
				__args [2] = new JniArgumentValue (isRegisterBroadcastReceiver);
				__args [3] = new JniArgumentValue (isDebug);
				__args [4] = new JniArgumentValue ((uuid == null) ? IntPtr.Zero : ((global::Java.Lang.Object) uuid).Handle);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("install.(Landroid/content/Context;Landroid/bluetooth/BluetoothAdapter;ZZLjava/util/UUID;)Lpt/synozo/rendario/sdk/RendarioSdk;", this, __args);
				return global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.IRendarioSdk> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Each reference argument is kept alive; the two booleans need nothing.
				GC.KeepAlive (context);
				GC.KeepAlive (adapter);
				GC.KeepAlive (uuid);
			}
		}

	}
}
