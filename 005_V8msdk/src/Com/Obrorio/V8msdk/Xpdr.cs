/*
 * Wraps a Java transponder object. Its Id property calls the Java getId through JNI and turns the
 * returned java.lang.String into a .NET string. Wrappers of this type come from ScanData.Xpdr.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Obrorio.V8msdk {
	/// <summary>
	/// A transponder read by the reader. Id is its number as text.
	/// </summary>
	[global::Android.Runtime.Register ("com/obrorio/v8msdk/Xpdr", DoNotGenerateAcw=true)]
	public sealed class Xpdr : global::Java.Lang.Object {

		/// <summary>
		/// Shared lookup cache for the Java class and its getId method.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/obrorio/v8msdk/Xpdr", typeof (Xpdr));

		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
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
		/// Called only by the runtime, for example from ScanData.Xpdr, to wrap a transponder
		/// reference it received.
		/// </summary>
		internal Xpdr (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.obrorio.v8msdk']/class[@name='Xpdr']/method[@name='getId' and count(parameter)=0]"
		public unsafe string Id {
			// The registered name and signature tie this getter to the Java method getId, which
			// takes no arguments and returns a String.
			[global::Android.Runtime.Register ("getId", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getId.()Ljava/lang/String;";
				try {
					// Calls getId non-virtually on this Java object and receives a JNI local
					// reference to the string.
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// JNIEnv.GetString builds a .NET string from the Java string and, with
					// TransferLocalRef, releases the local reference; a null Java string gives
					// null.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}
	}
}
