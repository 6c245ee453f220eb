using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Elvazo.Scannersdk {
	/// <summary>
	/// Java implementations are wrapped by the invoker type named here. A C# implementation must
	/// also be a Java object, in practice by deriving from Java.Lang.Object, so that it can be
	/// handed to Java. Each method's handler string names a static in that invoker in the QuadaNex
	/// assembly, and renaming either one breaks registration at run time.
	/// </summary>
	[global::Android.Runtime.Register ("com/elvazo/scannersdk/ScanServiceListener", "", "Com.Elvazo.Scannersdk.IScanServiceListenerInvoker")]
	public interface IScanServiceListener : IJavaObject, IDisposable, IJavaPeerable {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/interface[@name='ScanServiceListener']/method[@name='didReceiveScan' and count(parameter)=1 and parameter[1][@type='com.elvazo.scannersdk.MicrochipScan']]"
		[global::Android.Runtime.Register ("didReceiveScan", "(Lcom/elvazo/scannersdk/MicrochipScan;)V", "GetDidReceiveScan_Lcom_elvazo_scannersdk_MicrochipScan_Handler:Com.Elvazo.Scannersdk.IScanServiceListenerInvoker, QuadaNex")]
		void DidReceiveScan (global::Com.Elvazo.Scannersdk.MicrochipScan p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/interface[@name='ScanServiceListener']/method[@name='notifyConnectFailure' and count(parameter)=0]"
		[global::Android.Runtime.Register ("notifyConnectFailure", "()V", "GetNotifyConnectFailureHandler:Com.Elvazo.Scannersdk.IScanServiceListenerInvoker, QuadaNex")]
		void NotifyConnectFailure ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/interface[@name='ScanServiceListener']/method[@name='notifyDeviceDisconnected' and count(parameter)=0]"
		[global::Android.Runtime.Register ("notifyDeviceDisconnected", "()V", "GetNotifyDeviceDisconnectedHandler:Com.Elvazo.Scannersdk.IScanServiceListenerInvoker, QuadaNex")]
		void NotifyDeviceDisconnected ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/interface[@name='ScanServiceListener']/method[@name='notifyDeviceNotFound' and count(parameter)=0]"
		[global::Android.Runtime.Register ("notifyDeviceNotFound", "()V", "GetNotifyDeviceNotFoundHandler:Com.Elvazo.Scannersdk.IScanServiceListenerInvoker, QuadaNex")]
		void NotifyDeviceNotFound ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/interface[@name='ScanServiceListener']/method[@name='updateStatus' and count(parameter)=1 and parameter[1][@type='com.elvazo.scannersdk.ScanServiceListener.ConnectionStatus']]"
		[global::Android.Runtime.Register ("updateStatus", "(Lcom/elvazo/scannersdk/ScanServiceListener$ConnectionStatus;)V", "GetUpdateStatus_Lcom_elvazo_scannersdk_ScanServiceListener_ConnectionStatus_Handler:Com.Elvazo.Scannersdk.IScanServiceListenerInvoker, QuadaNex")]
		void UpdateStatus (global::Com.Elvazo.Scannersdk.ScanServiceListenerConnectionStatus p0);

	}
}
