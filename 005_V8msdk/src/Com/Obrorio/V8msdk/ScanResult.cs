/*
 * Wraps one reading that the Java SDK passes to its callbacks. Scan calls getScan through JNI and
 * returns a ScanData wrapper. From that, ScanData.Xpdr and then Xpdr.Id lead to the number that
 * was read, each step being one JNI call that yields a fresh wrapper or null.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Obrorio.V8msdk {
	/// <summary>
	/// One reading of the reader as the SDK reports it to the Scan and Export callbacks. Its Scan holds
	/// what was read.
	/// </summary>
	[global::Android.Runtime.Register ("com/obrorio/v8msdk/ScanResult", DoNotGenerateAcw=true)]
	public sealed class ScanResult : global::Java.Lang.Object {

		/// <summary>
		/// Caches the Java class and method lookups for this type; every member below reads from
		/// it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/obrorio/v8msdk/ScanResult", typeof (ScanResult));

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
		/// Used only by the runtime to wrap an existing Java reference; the transfer value decides
		/// who releases it.
		/// </summary>
		internal ScanResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.obrorio.v8msdk']/class[@name='ScanResult']/method[@name='getScan' and count(parameter)=0]"
		public unsafe global::Com.Obrorio.V8msdk.ScanData Scan {
			[global::Android.Runtime.Register ("getScan", "()Lcom/obrorio/v8msdk/ScanData;", "")]
			get {
				const string __id = "getScan.()Lcom/obrorio/v8msdk/ScanData;";
				try {
					// The JNI signature in __id must match the Java method exactly, or the method
					// lookup fails at runtime.
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// Takes over the local reference returned by getScan; a null scan gives null,
					// so callers should check before reading Xpdr.
					return global::Java.Lang.Object.GetObject<global::Com.Obrorio.V8msdk.ScanData> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}
	}
}
