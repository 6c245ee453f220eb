/*
 * Wraps a Java AndroidX ViewModel that publishes device, connection and message state as Kotlin
 * coroutine Flows and takes user commands. Each property and method makes a nonvirtual JNI call
 * through the shared _members table. Object results are wrapped with GetObject, which takes over
 * the returned local reference. An instance is built around an IRendarioSdk whose Java handle is
 * passed to the Java constructor. The nested WhenMappings type wraps a separate Java class with
 * its own member table.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace PT.Synozo.Rendario.Sdk
{
	// Metadata.xml XPath class reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='HomeViewModel']"
	[global::Android.Runtime.Register ("pt/synozo/rendario/sdk/HomeViewModel", DoNotGenerateAcw=true)]
	public sealed partial class HomeViewModel : global::AndroidX.Lifecycle.ViewModel {
		/// <summary>
		/// Handle of the Java HomeViewModel class as held by _members.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands base-class JNI helpers this type's member table, so lookups resolve against the
		/// Java HomeViewModel class rather than a base class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, tells the base class which Java class and managed type this
		/// wrapper stands for.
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
		/// Static and readonly, so one table serves every instance; it maps the Java name to this
		/// type for all the calls below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("pt/synozo/rendario/sdk/HomeViewModel", typeof (HomeViewModel));

		/// <summary>
		/// Wraps a Java object that already exists, for instance one returned by a JNI call;
		/// transfer states who owns the reference.
		/// </summary>
		internal HomeViewModel (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='HomeViewModel']/constructor[@name='HomeViewModel' and count(parameter)=1 and parameter[1][@type='pt.synozo.rendario.sdk.RendarioSdk']]"
		[global::Android.Runtime.Register (".ctor", "(Lpt/synozo/rendario/sdk/RendarioSdk;)V", "")]
		public unsafe HomeViewModel (global::PT.Synozo.Rendario.Sdk.IRendarioSdk sdk) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means a Java object is already bound, so creating another would
			// leave two Java objects for one wrapper.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// One argument slot on the stack, released when the constructor returns; no heap
				// allocation.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null sdk becomes a null Java reference. A non-null sdk is cast to
				// Java.Lang.Object to read its handle, so an IRendarioSdk implementation that is
				// not a Java.Lang.Object throws InvalidCastException here.
				__args [0] = new JniArgumentValue (sdk == null ? IntPtr.Zero : ((global::Java.Lang.Object) sdk).Handle);
				// The descriptor must match a Java constructor taking a RendarioSdk, or the lookup
				// fails at run time.
				JniObjectReference __result  = _members.InstanceMethods.StartCreateInstance ("(Lpt/synozo/rendario/sdk/RendarioSdk;)V", GetType (), __args);
				// The wrapper takes over the new local reference before the finish step runs.
				SetHandle (__result.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lpt/synozo/rendario/sdk/RendarioSdk;)V", this, __args);
			} finally {
				// Keeps sdk reachable until the JNI call is done, so its handle stays valid while
				// Java uses it.
				global::System.GC.KeepAlive (sdk);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='HomeViewModel']/method[@name='getConnections' and count(parameter)=0]"
		public unsafe global::Xamarin.KotlinX.Coroutines.Flow.IFlow Connections {
			// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='HomeViewModel']/method[@name='getConnections' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getConnections", "()Lkotlinx/coroutines/flow/Flow;", "")]
			get  {
				try {
					// The key is the method name plus its JNI signature, and the nonvirtual call
					// runs the Java HomeViewModel method itself. Nothing is cached: every get asks
					// Java again.
					JniObjectReference __result = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("getConnections.()Lkotlinx/coroutines/flow/Flow;", this, null);
					// TransferLocalRef lets the wrapper own the returned local reference; a null
					// Java result gives a null IFlow.
					return global::Java.Lang.Object.GetObject<global::Xamarin.KotlinX.Coroutines.Flow.IFlow> (__result.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='HomeViewModel']/method[@name='getDiscoveredDevices' and count(parameter)=0]"
		public unsafe global::Xamarin.KotlinX.Coroutines.Flow.IFlow DiscoveredDevices {
			// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='HomeViewModel']/method[@name='getDiscoveredDevices' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getDiscoveredDevices", "()Lkotlinx/coroutines/flow/Flow;", "")]
			get  {
				try {
					// Same lookup-and-wrap path as Connections, keyed on getDiscoveredDevices.
					JniObjectReference __result = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("getDiscoveredDevices.()Lkotlinx/coroutines/flow/Flow;", this, null);
					return global::Java.Lang.Object.GetObject<global::Xamarin.KotlinX.Coroutines.Flow.IFlow> (__result.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='HomeViewModel']/method[@name='getMessages' and count(parameter)=0]"
		public unsafe global::Xamarin.KotlinX.Coroutines.Flow.IFlow Messages {
			// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='HomeViewModel']/method[@name='getMessages' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getMessages", "()Lkotlinx/coroutines/flow/Flow;", "")]
			get  {
				try {
					// Same path as Connections; the Flow's element type is not visible through
					// IFlow.
					JniObjectReference __result = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("getMessages.()Lkotlinx/coroutines/flow/Flow;", this, null);
					return global::Java.Lang.Object.GetObject<global::Xamarin.KotlinX.Coroutines.Flow.IFlow> (__result.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='HomeViewModel']/method[@name='getPairedDevices' and count(parameter)=0]"
		public unsafe global::Xamarin.KotlinX.Coroutines.Flow.IFlow PairedDevices {
			// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='HomeViewModel']/method[@name='getPairedDevices' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getPairedDevices", "()Lkotlinx/coroutines/flow/Flow;", "")]
			get  {
				try {
					// Same path as Connections, keyed on getPairedDevices.
					JniObjectReference __result = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("getPairedDevices.()Lkotlinx/coroutines/flow/Flow;", this, null);
					return global::Java.Lang.Object.GetObject<global::Xamarin.KotlinX.Coroutines.Flow.IFlow> (__result.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='HomeViewModel']/method[@name='discover' and count(parameter)=0]"
		[global::Android.Runtime.Register ("discover", "()V", "")]
		public unsafe void Discover ()
		{
			try {
				// No arguments and no result, so args is null; a Java exception thrown here
				// surfaces as a managed exception.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("discover.()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='HomeViewModel']/method[@name='isBluetoothEnabled' and count(parameter)=0]"
		[global::Android.Runtime.Register ("isBluetoothEnabled", "()Lkotlinx/coroutines/flow/Flow;", "")]
		public unsafe global::Xamarin.KotlinX.Coroutines.Flow.IFlow IsBluetoothEnabled ()
		{
			try {
				// Exposed as a method rather than a property, but follows the same path: each call
				// gets a fresh Flow handle, wrapped with TransferLocalRef.
				JniObjectReference __result = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("isBluetoothEnabled.()Lkotlinx/coroutines/flow/Flow;", this, null);
				return global::Java.Lang.Object.GetObject<global::Xamarin.KotlinX.Coroutines.Flow.IFlow> (__result.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='HomeViewModel']/method[@name='isScanning' and count(parameter)=0]"
		[global::Android.Runtime.Register ("isScanning", "()Lkotlinx/coroutines/flow/Flow;", "")]
		public unsafe global::Xamarin.KotlinX.Coroutines.Flow.IFlow IsScanning ()
		{
			try {
				// Same shape as IsBluetoothEnabled, keyed on isScanning.
				JniObjectReference __result = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("isScanning.()Lkotlinx/coroutines/flow/Flow;", this, null);
				return global::Java.Lang.Object.GetObject<global::Xamarin.KotlinX.Coroutines.Flow.IFlow> (__result.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='HomeViewModel']/method[@name='onItemCta' and count(parameter)=1 and parameter[1][@type='pt.synozo.rendario.sdk.model.RendarioSdkBluetoothDevice']]"
		[global::Android.Runtime.Register ("onItemCta", "(Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice;)V", "")]
		public unsafe void OnItemCta (global::PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice device)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null device passes a null Java reference; otherwise the cast to
				// Java.Lang.Object reads the handle of the device wrapper.
				__args [0] = new JniArgumentValue (device == null ? IntPtr.Zero : ((global::Java.Lang.Object) device).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("onItemCta.(Lpt/synozo/rendario/sdk/model/RendarioSdkBluetoothDevice;)V", this, __args);
			} finally {
				// Holds device until the call returns so its handle is not released mid-call.
				global::System.GC.KeepAlive (device);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='HomeViewModel']/method[@name='paired' and count(parameter)=0]"
		[global::Android.Runtime.Register ("paired", "()V", "")]
		public unsafe void Paired ()
		{
			try {
				// Takes no input; args is null because the ()V signature has no parameters.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("paired.()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='HomeViewModel']/method[@name='provideSdk' and count(parameter)=0]"
		[global::Android.Runtime.Register ("provideSdk", "()Lpt/synozo/rendario/sdk/RendarioSdk;", "")]
		public unsafe global::PT.Synozo.Rendario.Sdk.IRendarioSdk ProvideSdk ()
		{
			try {
				// The descriptor names the RendarioSdk Java type. The result is wrapped as IRendarioSdk by
				// GetObject.
				JniObjectReference __result = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("provideSdk.()Lpt/synozo/rendario/sdk/RendarioSdk;", this, null);
				// A null Java result gives null; otherwise the reference is wrapped as
				// IRendarioSdk, and the wrapper owns it.
				return global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.IRendarioSdk> (__result.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='HomeViewModel']/method[@name='setBluetoothState' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[global::Android.Runtime.Register ("setBluetoothState", "(Z)V", "")]
		public unsafe void SetBluetoothState (bool isEnable)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The bool is stored as a JNI boolean, matching the Z in the signature.
				__args [0] = new JniArgumentValue (isEnable);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("setBluetoothState.(Z)V", this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='HomeViewModel$onItemCta$1$WhenMappings']"
		[global::Android.Runtime.Register ("pt/synozo/rendario/sdk/HomeViewModel$onItemCta$1$WhenMappings", DoNotGenerateAcw=true)]
		public sealed partial class WhenMappings : global::Java.Lang.Object {
			/// <summary>
			/// Inside this nested class, _members names its own field, so class_ref returns the
			/// handle of the WhenMappings Java class, not HomeViewModel.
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
			/// Keyed on the Java name HomeViewModel$onItemCta$1$WhenMappings; all lookups for the
			/// nested wrapper go through this table.
			/// </summary>
			static readonly new JniPeerMembers _members = new XAPeerMembers ("pt/synozo/rendario/sdk/HomeViewModel$onItemCta$1$WhenMappings", typeof (WhenMappings));

			/// <summary>
			/// The constructor declared here wraps an existing Java object; no public constructor
			/// is declared.
			/// </summary>
			internal WhenMappings (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}
	}
}
