/*
 * Exposes a Java library's build constants as C# const fields, alongside the usual peer plumbing
 * for wrapping or creating the Java object. Because they are C# constants, callers compile their
 * values in, so these values are not read from Java at run time.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Talberio.Scannersdk {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.talberio.scannersdk']/class[@name='BuildConfig']"
	[global::Android.Runtime.Register ("com/talberio/scannersdk/BuildConfig", DoNotGenerateAcw=true)]
	public sealed class BuildConfig : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.talberio.scannersdk']/class[@name='BuildConfig']/field[@name='APPLICATION_ID']"
		[Obsolete ("deprecated")]
		[global::Android.Runtime.Register ("APPLICATION_ID")]
		public const string ApplicationId = "com.talberio.scannersdk";
		// Metadata.xml XPath field reference: path="/api/package[@name='com.talberio.scannersdk']/class[@name='BuildConfig']/field[@name='BUILD_TYPE']"
		[global::Android.Runtime.Register ("BUILD_TYPE")]
		public const string BuildType = "release";
		// Metadata.xml XPath field reference: path="/api/package[@name='com.talberio.scannersdk']/class[@name='BuildConfig']/field[@name='DEBUG']"
		[global::Android.Runtime.Register ("DEBUG")]
		public const bool Debug = false;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.talberio.scannersdk']/class[@name='BuildConfig']/field[@name='FLAVOR']"
		[global::Android.Runtime.Register ("FLAVOR")]
		public const string Flavor = "";
		// Metadata.xml XPath field reference: path="/api/package[@name='com.talberio.scannersdk']/class[@name='BuildConfig']/field[@name='LIBRARY_PACKAGE_NAME']"
		[global::Android.Runtime.Register ("LIBRARY_PACKAGE_NAME")]
		public const string LibraryPackageName = "com.talberio.scannersdk";
		// Metadata.xml XPath field reference: path="/api/package[@name='com.talberio.scannersdk']/class[@name='BuildConfig']/field[@name='VERSION_CODE']"
		[global::Android.Runtime.Register ("VERSION_CODE")]
		public const int VersionCode = 1;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.talberio.scannersdk']/class[@name='BuildConfig']/field[@name='VERSION_NAME']"
		[global::Android.Runtime.Register ("VERSION_NAME")]
		public const string VersionName = "1.0";

		/// <summary>
		/// Handle of the Java class reference held by _members, for internal code needing the raw
		/// class.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the base Java.Lang.Object this class's lookup table for field and method
		/// resolution.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Reports the Java class this binding covers. The property below reports the matching
			// managed type.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object. It is internal, so only this assembly can create such
		/// wrappers, and transfer decides who owns the passed reference.
		/// </summary>
		internal BuildConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.talberio.scannersdk']/class[@name='BuildConfig']/constructor[@name='BuildConfig' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe BuildConfig () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// When a Java instance is already attached, no second one is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Allocates the Java object and takes over its local reference.
				// FinishCreateInstance then runs the Java "()V" constructor on that object.
				var __ctorResult = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
				SetHandle (__ctorResult.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Resolves the Java class by its JNI path, which must match the Register attribute above.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/talberio/scannersdk/BuildConfig", typeof (BuildConfig));
	}
}
