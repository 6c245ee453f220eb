/*
 * Lets managed code read the content of one reading held by a Java com/obrorio/v8msdk/ScanData
 * object. Its Xpdr property calls the Java getter through JNI and wraps the returned transponder.
 * Every lookup goes through the one cached JniPeerMembers instance.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Obrorio.V8msdk {
	/// <summary>
	/// What a reading holds. Xpdr is the transponder (the microchip) that was read.
	/// </summary>
	[global::Android.Runtime.Register ("com/obrorio/v8msdk/ScanData", DoNotGenerateAcw=true)]
	public sealed class ScanData : global::Java.Lang.Object {

		/// <summary>
		/// Resolves the Java class by name once per type; class_ref, the threshold members and the
		/// getter all reuse it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/obrorio/v8msdk/ScanData", typeof (ScanData));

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
		/// The runtime calls this to wrap a Java object it already holds, so user code cannot
		/// create a ScanData. The transfer value says whether the wrapper takes over that
		/// reference.
		/// </summary>
		internal ScanData (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.obrorio.v8msdk']/class[@name='ScanData']/method[@name='getXpdr' and count(parameter)=0]"
		public unsafe global::Com.Obrorio.V8msdk.Xpdr Xpdr {
			[global::Android.Runtime.Register ("getXpdr", "()Lcom/obrorio/v8msdk/Xpdr;", "")]
			get {
				const string __id = "getXpdr.()Lcom/obrorio/v8msdk/Xpdr;";
				try {
					// Finds getXpdr by its JNI signature and calls it non-virtually on this
					// object.
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// With TransferLocalRef the wrapper takes over and releases the JNI local
					// reference; a null Java result comes back as null.
					return global::Java.Lang.Object.GetObject<global::Com.Obrorio.V8msdk.Xpdr> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}
	}
}
