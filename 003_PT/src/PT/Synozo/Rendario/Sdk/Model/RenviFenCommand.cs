/*
 * Maps one Java class to a managed peer type that exposes no callable members. Every member
 * resolves through one static table, _members, which pairs the Java class name with this type.
 * class_ref and ThresholdClass return that class's JNI handle, and ThresholdType returns the
 * managed type. The internal constructor only wraps a Java object that already exists, so managed
 * code never creates one itself.
 */
using System;
using Android.Runtime;
using Java.Interop;

#pragma warning disable 1591

namespace PT.Synozo.Rendario.Sdk.Model
{
	// Metadata.xml XPath class reference: path="/api/package[@name='pt.synozo.rendario.sdk.model']/class[@name='RenviFenCommand']"
	[global::Android.Runtime.Register ("pt/synozo/rendario/sdk/model/RenviFenCommand", DoNotGenerateAcw = true)]
	public sealed class RenviFenCommand : global::Java.Lang.Object {
		/// <summary>
		/// Managed peer for a command the SDK's Send writes to a connected reader. It is only
		/// handed through to Java, so no member of it is bound.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				// This gives the same class handle that ThresholdClass returns, both read from
				// _members.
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
		/// The transfer value says how this peer treats the JNI reference it is given: it takes
		/// over a local or global reference, or leaves it unowned.
		/// </summary>
		internal RenviFenCommand (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Built once for the type; its JNI path matches the Register attribute's, so both name the
		/// same Java class.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members =  new XAPeerMembers ("pt/synozo/rendario/sdk/model/RenviFenCommand", typeof (global::PT.Synozo.Rendario.Sdk.Model.RenviFenCommand));
	}
}

#pragma warning restore 1591
