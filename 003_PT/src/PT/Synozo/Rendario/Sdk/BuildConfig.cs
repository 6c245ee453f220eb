/*
 * Exposes the Java BuildConfig of the sdk package to C#. BuildType and LibraryPackageName are
 * const strings, so their values are copied into calling assemblies when those assemblies are
 * compiled. Debug instead reads the Java static field through JNI on every access. All Java
 * lookups go through the single _members table, and the public constructor creates a new Java
 * instance.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace PT.Synozo.Rendario.Sdk
{
	// Metadata.xml XPath class reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='BuildConfig']"
	[global::Android.Runtime.Register ("pt/synozo/rendario/sdk/BuildConfig", DoNotGenerateAcw=true)]
	public sealed partial class BuildConfig : global::Java.Lang.Object {

		// Metadata.xml XPath field reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='BuildConfig']/field[@name='BUILD_TYPE']"
		[Register ("BUILD_TYPE")]
		public const string BuildType = (string) "debug";

		// Metadata.xml XPath field reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='BuildConfig']/field[@name='DEBUG']"
		[Register ("DEBUG")]
		public static bool Debug {
			get {
				// The key is the field name plus its JNI type code, Z for boolean; if it does not
				// match the Java field, the lookup fails at run time.
				const string __id = "DEBUG.Z";
				// The value is not cached, so each get crosses into Java.
				var __v = _members.StaticFields.GetBooleanValue (__id);
				return __v;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='BuildConfig']/field[@name='LIBRARY_PACKAGE_NAME']"
		[Register ("LIBRARY_PACKAGE_NAME")]
		public const string LibraryPackageName = (string) "pt.synozo.rendario.sdk";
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
		/// Pairs the Java class name with this managed type; class_ref, the threshold overrides and
		/// every field and constructor call resolve through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("pt/synozo/rendario/sdk/BuildConfig", typeof (BuildConfig));

		/// <summary>
		/// Wraps an existing Java object; transfer says whether the wrapper takes over the given
		/// reference.
		/// </summary>
		internal BuildConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe BuildConfig () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means a Java object is already bound to this wrapper, so a second
			// one must not be created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniObjectReference __result  = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				// The handle is set between the start and finish steps so FinishCreateInstance
				// works on this wrapper; TransferLocalRef lets the wrapper own the new local
				// reference.
				SetHandle (__result.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}
	}
}
