using System;
using Android.Runtime;

namespace PT.Synozo.Rendario.Sdk {

	// Metadata.xml XPath class reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='RendarioSdk']"
	[global::Android.Runtime.Register ("pt/synozo/rendario/sdk/RendarioSdk", DoNotGenerateAcw=true)]
	public abstract class RendarioSdk : global::Java.Lang.Object {
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("pt/synozo/rendario/sdk/RendarioSdk", typeof (RendarioSdk));

		// This class cannot be instantiated from Java sources or .class files - it must be a .NET type
		internal RendarioSdk ()
		{
		}

		/// <summary>
		/// Each read fetches the static Companion field again and takes ownership of the returned
		/// local reference, so every access crosses into Java.
		/// </summary>
		public static global::PT.Synozo.Rendario.Sdk.RendarioSdkCompanion? Companion {
			[Register ("Companion")] get {
				return global::Java.Lang.Object.GetObject<global::PT.Synozo.Rendario.Sdk.RendarioSdkCompanion> (_members.StaticFields.GetObjectValue ("Companion.Lpt/synozo/rendario/sdk/RendarioSdk$Companion;").Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}
	}
}
