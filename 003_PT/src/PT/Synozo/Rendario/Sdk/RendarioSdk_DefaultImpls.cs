using System;
using Android.Runtime;

namespace PT.Synozo.Rendario.Sdk {

	// Metadata.xml XPath class reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='RendarioSdk.DefaultImpls']"
	[global::Android.Runtime.Register ("pt/synozo/rendario/sdk/RendarioSdk$DefaultImpls", DoNotGenerateAcw=true)]
	public sealed class RendarioSdkDefaultImpls : global::Java.Lang.Object {
		/// <summary>
		/// Peer for RendarioSdk$DefaultImpls. No methods are exposed; the type only lets handles of that
		/// class be wrapped.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("pt/synozo/rendario/sdk/RendarioSdk$DefaultImpls", typeof (RendarioSdkDefaultImpls));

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
		/// Built only from an existing Java handle. Whether this wrapper owns that reference
		/// depends on transfer.
		/// </summary>
		internal RendarioSdkDefaultImpls (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
