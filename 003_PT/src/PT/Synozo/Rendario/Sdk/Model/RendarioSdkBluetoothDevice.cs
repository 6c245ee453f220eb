/*
 * Wraps a Java class that describes a Bluetooth device by address, name, alias, pair state, UUID
 * list and device class, so managed code can create, read and copy it. Every member finds its Java
 * method or field through the single static _members table, using a "name.signature" key.
 * Arguments go out as JNI handles, and results come back through the runtime's string, list, array
 * and object wrappers. Local references made for arguments are released in finally blocks, and
 * GC.KeepAlive holds managed wrappers until Java is done with their handles. The nested Companion
 * turns an int into a PairState, and PairState mirrors a Java enum with three constants.
 */
using System;
using Android.Runtime;
using Java.Interop;

#pragma warning disable 1591

namespace PT.Synozo.Rendario.Sdk.Model
{
	// Metadata.xml XPath class reference: path="/api/package[@name='pt.synozo.rendario.sdk.model']/class[@name='RendarioSdkBluetoothDevice']"
	[global::Android.Runtime.Register ("pt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice", DoNotGenerateAcw = true)]
	public sealed class RendarioSdkBluetoothDevice : global::Java.Lang.Object {
		/// <summary>
		/// Raw JNI handle of this Java class, read from the shared _members table. The reference
		/// belongs to that table, not to the caller, so callers should not delete it.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Lets the base Java.Lang.Object resolve members through this class's own table
			// instead of a base class's table.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// ThresholdClass and ThresholdType tell the base runtime where this type's own
			// bindings begin. Here both name the same Java class and managed type that _members
			// describes.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime uses this to wrap an existing Java object; transfer says whether this peer
		/// takes over the passed reference or leaves it with the caller.
		/// </summary>
		internal RendarioSdkBluetoothDevice (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Built once per type. Its JNI class name must match the Register attribute on the class,
		/// or every method and field lookup would target a different Java class.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members =  new XAPeerMembers ("pt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice", typeof (global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='pt.synozo.rendario.sdk.model']/class[@name='RendarioSdkBluetoothDevice']/constructor[@name='RendarioSdkBluetoothDevice' and count(parameter)=6 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='pt.synozo.rendario.sdk.model.RendarioSdkBluetoothDevice.PairState'] and parameter[5][@type='java.util.List&lt;java.util.UUID>'] and parameter[6][@type='android.bluetooth.BluetoothClass']]"
		[global::Android.Runtime.Register (".ctor", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice$PairState;Ljava/util/List;Landroid/bluetooth/BluetoothClass;)V", "")]
		public unsafe RendarioSdkBluetoothDevice (string? address, string? name, string? alias, global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice.PairState pairState, global::System.Collections.Generic.IList<global::Java.Util.UUID>? uuid, global::Android.Bluetooth.BluetoothClass? bluetoothClass)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle is already set when the runtime has bound this peer to an existing Java
			// object. Returning here prevents a second Java instance from being created for the
			// same peer.
			if (Handle != IntPtr.Zero)
				return;

			// The three strings and the list become JNI local references before the try block. The
			// finally block deletes all four even if the Java constructor throws, so no local
			// reference is left behind by a call.
			IntPtr native_address = global::Android.Runtime.JNIEnv.NewString (address);
			IntPtr native_name = global::Android.Runtime.JNIEnv.NewString (name);
			IntPtr native_alias = global::Android.Runtime.JNIEnv.NewString (@alias);
			// ToLocalJniHandle yields a local Java list reference for uuid, which is released in
			// the finally block just like the strings.
			IntPtr native_uuid = global::Android.Runtime.JavaList<global::Java.Util.UUID>.ToLocalJniHandle (uuid);
			try {
				// The slots must follow the JNI signature order: 0 to 2 are strings, 3 is the
				// enum, 4 is the list and 5 is the BluetoothClass. A mismatch would hand Java
				// objects of the wrong class.
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue (native_address);
				__args [1] = new JniArgumentValue (native_name);
				__args [2] = new JniArgumentValue (native_alias);
				// pairState is declared non-nullable but is still checked. A null here reaches
				// Java as a null reference, and the Java constructor decides whether that is
				// accepted.
				__args [3] = new JniArgumentValue ((pairState == null) ? IntPtr.Zero : ((global::Java.Lang.Object) pairState).Handle);
				__args [4] = new JniArgumentValue (native_uuid);
				__args [5] = new JniArgumentValue ((bluetoothClass == null) ? IntPtr.Zero : ((global::Java.Lang.Object) bluetoothClass).Handle);
				// The class is sealed, so GetType() always yields this type, and the runtime
				// builds a plain instance of the Java class from the six arguments.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice$PairState;Ljava/util/List;Landroid/bluetooth/BluetoothClass;)V", this.GetType (), __args);
				// The peer takes over the new local reference and binds to it before
				// FinishCreateInstance. This order keeps the Java object and this wrapper linked
				// when construction completes.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice$PairState;Ljava/util/List;Landroid/bluetooth/BluetoothClass;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_address);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_name);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_alias);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_uuid);
				// The string and list handles were created here and are deleted above. The
				// pairState, uuid and bluetoothClass wrappers are only kept alive, so the handles
				// taken from them stay valid through the Java call.
				global::System.GC.KeepAlive (pairState);
				global::System.GC.KeepAlive (uuid);
				global::System.GC.KeepAlive (bluetoothClass);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk.model']/class[@name='RendarioSdkBluetoothDevice']/method[@name='getAddress' and count(parameter)=0]"
		public unsafe string? Address {
			[global::Android.Runtime.Register ("getAddress", "()Ljava/lang/String;", "")]
			get {
				// The key joins the Java method name and its JNI signature, and _members looks the
				// method up by it.
				const string __id = "getAddress.()Ljava/lang/String;";
				try {
					// Calls the getter as declared on this Java class, without virtual dispatch.
					// It takes no arguments, so null is passed for the argument block.
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// Converts the returned Java string to a managed string and frees the local
					// reference; a null Java string gives null.
					return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk.model']/class[@name='RendarioSdkBluetoothDevice']/method[@name='getAlias' and count(parameter)=0]"
		public unsafe string? Alias {
			[global::Android.Runtime.Register ("getAlias", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getAlias.()Ljava/lang/String;";
				try {
					// Same call and conversion as Address, using the alias getter's key.
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk.model']/class[@name='RendarioSdkBluetoothDevice']/method[@name='getBluetoothClass' and count(parameter)=0]"
		public unsafe global::Android.Bluetooth.BluetoothClass? BluetoothClass {
			[global::Android.Runtime.Register ("getBluetoothClass", "()Landroid/bluetooth/BluetoothClass;", "")]
			get {
				const string __id = "getBluetoothClass.()Landroid/bluetooth/BluetoothClass;";
				try {
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// GetObject wraps the returned reference as a BluetoothClass peer and takes
					// over the local reference; a null result gives null.
					return global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothClass> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk.model']/class[@name='RendarioSdkBluetoothDevice']/method[@name='getName' and count(parameter)=0]"
		public unsafe string? Name {
			[global::Android.Runtime.Register ("getName", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getName.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// Same string conversion as Address: the local reference is freed, and null
					// stays null.
					return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk.model']/class[@name='RendarioSdkBluetoothDevice']/method[@name='getUuid' and count(parameter)=0]"
		public unsafe global::System.Collections.Generic.IList<global::Java.Util.UUID>? Uuid {
			[global::Android.Runtime.Register ("getUuid", "()Ljava/util/List;", "")]
			get {
				const string __id = "getUuid.()Ljava/util/List;";
				try {
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// Wraps the returned Java list reference as an IList of UUID and takes over
					// the local reference; a null list gives null.
					return global::Android.Runtime.JavaList<global::Java.Util.UUID>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk.model']/class[@name='RendarioSdkBluetoothDevice']/method[@name='component1' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component1", "()Ljava/lang/String;", "")]
		public unsafe string? Component1 ()
		{
			// The componentN methods return values whose types follow the constructor's parameter
			// order: three strings, then the PairState, the UUID list and the BluetoothClass. The
			// Java class decides which string each of the first three returns.
			const string __id = "component1.()Ljava/lang/String;";
			try {
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk.model']/class[@name='RendarioSdkBluetoothDevice']/method[@name='component2' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component2", "()Ljava/lang/String;", "")]
		public unsafe string? Component2 ()
		{
			const string __id = "component2.()Ljava/lang/String;";
			try {
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// Same call and conversion as Component1; only the key differs.
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk.model']/class[@name='RendarioSdkBluetoothDevice']/method[@name='component3' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component3", "()Ljava/lang/String;", "")]
		public unsafe string? Component3 ()
		{
			const string __id = "component3.()Ljava/lang/String;";
			try {
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// Same pattern again for the third string component.
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk.model']/class[@name='RendarioSdkBluetoothDevice']/method[@name='component4' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component4", "()Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice$PairState;", "")]
		public unsafe global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice.PairState? Component4 ()
		{
			// The result is declared nullable here, while GetPairState declares the same type
			// non-null; neither getter adds a runtime check.
			const string __id = "component4.()Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice$PairState;";
			try {
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice.PairState> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk.model']/class[@name='RendarioSdkBluetoothDevice']/method[@name='component5' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component5", "()Ljava/util/List;", "")]
		public unsafe global::System.Collections.Generic.IList<global::Java.Util.UUID>? Component5 ()
		{
			const string __id = "component5.()Ljava/util/List;";
			try {
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// Same list wrapping as the Uuid property, which takes over the returned local
				// reference.
				return global::Android.Runtime.JavaList<global::Java.Util.UUID>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk.model']/class[@name='RendarioSdkBluetoothDevice']/method[@name='component6' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component6", "()Landroid/bluetooth/BluetoothClass;", "")]
		public unsafe global::Android.Bluetooth.BluetoothClass? Component6 ()
		{
			const string __id = "component6.()Landroid/bluetooth/BluetoothClass;";
			try {
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// Same BluetoothClass wrapping as the BluetoothClass property.
				return global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothClass> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk.model']/class[@name='RendarioSdkBluetoothDevice']/method[@name='copy' and count(parameter)=6 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='pt.synozo.rendario.sdk.model.RendarioSdkBluetoothDevice.PairState'] and parameter[5][@type='java.util.List&lt;java.util.UUID>'] and parameter[6][@type='android.bluetooth.BluetoothClass']]"
		[global::Android.Runtime.Register ("copy", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice$PairState;Ljava/util/List;Landroid/bluetooth/BluetoothClass;)Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice;", "")]
		public unsafe global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice Copy (string? address, string? name, string? alias, global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice.PairState pairState, global::System.Collections.Generic.IList<global::Java.Util.UUID>? uuid, global::Android.Bluetooth.BluetoothClass? bluetoothClass)
		{
			// Passes the six values to the Java copy method and wraps the object it returns. This
			// wrapper itself changes nothing on the current instance.
			const string __id = "copy.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice$PairState;Ljava/util/List;Landroid/bluetooth/BluetoothClass;)Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice;";
			// The arguments are marshalled and cleaned up exactly as in the constructor; only the
			// call differs.
			IntPtr native_address = global::Android.Runtime.JNIEnv.NewString (address);
			IntPtr native_name = global::Android.Runtime.JNIEnv.NewString (name);
			IntPtr native_alias = global::Android.Runtime.JNIEnv.NewString (@alias);
			IntPtr native_uuid = global::Android.Runtime.JavaList<global::Java.Util.UUID>.ToLocalJniHandle (uuid);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue (native_address);
				__args [1] = new JniArgumentValue (native_name);
				__args [2] = new JniArgumentValue (native_alias);
				// As in the constructor, a null pairState is sent to Java as a null reference
				// despite the non-nullable parameter type.
				__args [3] = new JniArgumentValue ((pairState == null) ? IntPtr.Zero : ((global::Java.Lang.Object) pairState).Handle);
				__args [4] = new JniArgumentValue (native_uuid);
				__args [5] = new JniArgumentValue ((bluetoothClass == null) ? IntPtr.Zero : ((global::Java.Lang.Object) bluetoothClass).Handle);
				// Unlike the constructor, this is a plain instance call on the existing Java
				// object, with the six arguments.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				// The ! only suppresses nullable warnings; it adds no runtime check on the
				// returned reference.
				return global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_address);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_name);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_alias);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_uuid);
				global::System.GC.KeepAlive (pairState);
				global::System.GC.KeepAlive (uuid);
				global::System.GC.KeepAlive (bluetoothClass);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk.model']/class[@name='RendarioSdkBluetoothDevice']/method[@name='getPairState' and count(parameter)=0]"
		[global::Android.Runtime.Register ("getPairState", "()Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice$PairState;", "")]
		public unsafe global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice.PairState GetPairState ()
		{
			// Reads the pair state with the same wrapping as Component4, but the result is
			// declared non-null.
			const string __id = "getPairState.()Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice$PairState;";
			try {
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice.PairState> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='pt.synozo.rendario.sdk.model']/class[@name='RendarioSdkBluetoothDevice.Companion']"
		[global::Android.Runtime.Register ("pt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice$Companion", DoNotGenerateAcw = true)]
		public sealed class Companion : global::Java.Lang.Object {
			/// <summary>
			/// Handle for the Companion's own Java class, which is separate from the outer type's
			/// class handle.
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

			internal Companion (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Companion keeps its own member table, keyed on the nested Java class name with $, so
			/// its lookups never go through the outer class's table.
			/// </summary>
			static readonly global::Java.Interop.JniPeerMembers _members =  new XAPeerMembers ("pt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice$Companion", typeof (global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice.Companion));

			// Metadata.xml XPath constructor reference: path="/api/package[@name='pt.synozo.rendario.sdk.model']/class[@name='RendarioSdkBluetoothDevice.Companion']/constructor[@name='RendarioSdkBluetoothDevice.Companion' and count(parameter)=1 and parameter[1][@type='kotlin.jvm.internal.DefaultConstructorMarker']]"
			[global::Android.Runtime.Register (".ctor", "(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", "")]
			public unsafe Companion (global::Kotlin.Jvm.Internal.DefaultConstructorMarker _constructor_marker)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Same early return as the outer constructor when a Java object is already
				// attached.
				if (Handle != IntPtr.Zero)
					return;

				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// The marker is a Kotlin type whose handle is passed through unchanged; null
					// becomes a null Java reference.
					__args [0] = new JniArgumentValue ((_constructor_marker == null) ? IntPtr.Zero : ((global::Java.Lang.Object) _constructor_marker).Handle);
					// Same Start, SetHandle, Finish order as the outer constructor, here with one
					// argument.
					var __r = _members.InstanceMethods.StartCreateInstance ("(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", this.GetType (), __args);
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", this, __args);
				} finally {
					// Keeps the marker wrapper alive until the Java constructor has used its
					// handle.
					global::System.GC.KeepAlive (_constructor_marker);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk.model']/class[@name='RendarioSdkBluetoothDevice.Companion']/method[@name='toPairState' and count(parameter)=1 and parameter[1][@type='int']]"
			[global::Android.Runtime.Register ("toPairState", "(I)Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice$PairState;", "")]
			public unsafe global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice.PairState ToPairState (int androidInt)
			{
				// Sends the int to Java unchanged as a JNI int. The Java method decides which
				// PairState each value maps to.
				const string __id = "toPairState.(I)Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice$PairState;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (androidInt);
					// This is an instance call, so a Companion object must exist before
					// ToPairState can be used.
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
					// The ! adds no check; whatever reference Java returns is wrapped as it is.
					return global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice.PairState> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}

		}


		// Metadata.xml XPath class reference: path="/api/package[@name='pt.synozo.rendario.sdk.model']/class[@name='RendarioSdkBluetoothDevice.PairState']"
		[global::Android.Runtime.Register ("pt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice$PairState", DoNotGenerateAcw = true)]
		public sealed class PairState : global::Java.Lang.Enum {

			// Metadata.xml XPath field reference: path="/api/package[@name='pt.synozo.rendario.sdk.model']/class[@name='RendarioSdkBluetoothDevice.PairState']/field[@name='NONE']"
			[global::Android.Runtime.Register ("NONE")]
			public static global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice.PairState None {
				// Reads the static NONE field from Java on every access; nothing is cached on the
				// managed side.
				get {
					const string __id = "NONE.Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice$PairState;";
					// GetObjectValue returns a local reference, which GetObject then takes over.
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice.PairState> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='pt.synozo.rendario.sdk.model']/class[@name='RendarioSdkBluetoothDevice.PairState']/field[@name='PAIRED']"
			[global::Android.Runtime.Register ("PAIRED")]
			public static global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice.PairState Paired {
				get {
					const string __id = "PAIRED.Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice$PairState;";
					// Same read as None, for the PAIRED constant.
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice.PairState> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='pt.synozo.rendario.sdk.model']/class[@name='RendarioSdkBluetoothDevice.PairState']/field[@name='PAIRING']"
			[global::Android.Runtime.Register ("PAIRING")]
			public static global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice.PairState Pairing {
				get {
					const string __id = "PAIRING.Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice$PairState;";
					// Same read as None, for the PAIRING constant.
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice.PairState> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			/// <summary>
			/// Handle of the enum's Java class, which static field and method lookups below go
			/// through.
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
			/// The only constructor is internal, so managed code cannot create PairState peers and
			/// only the runtime wraps existing Java constants.
			/// </summary>
			internal PairState (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Table keyed on the nested Java enum class name; static fields and static methods are
			/// both resolved through it.
			/// </summary>
			static readonly global::Java.Interop.JniPeerMembers _members =  new XAPeerMembers ("pt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice$PairState", typeof (global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice.PairState));

			// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk.model']/class[@name='RendarioSdkBluetoothDevice.PairState']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice$PairState;", "")]
			public static unsafe global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice.PairState? ValueOf (string? value)
			{
				// Java's enum valueOf finds a constant by its exact name; for example, "PAIRED"
				// gives the Paired constant. A name with no match makes Java throw, and that
				// exception reaches the caller.
				const string __id = "valueOf.(Ljava/lang/String;)Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice$PairState;";
				// The local string reference is deleted in the finally block even when valueOf
				// throws.
				IntPtr native_value = global::Android.Runtime.JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					// Static call on the enum class, so no PairState instance is needed.
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
					return global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice.PairState> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk.model']/class[@name='RendarioSdkBluetoothDevice.PairState']/method[@name='values' and count(parameter)=0]"
			[global::Android.Runtime.Register ("values", "()[Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice$PairState;", "")]
			public static unsafe global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice.PairState[] Values ()
			{
				const string __id = "values.()[Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice$PairState;";
				try {
					// Java's values() returns a new array of all constants in declaration order.
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
					// GetArray converts the Java array to a managed PairState array and releases
					// the local reference.
					return (global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice.PairState[]) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice.PairState));
				} finally {
				}
			}

		}

	}
}

#pragma warning restore 1591
