/*
 * Declares a Java callback interface that .NET code can implement so the Java side can push events
 * into it. The events are a received device message, changes to the discovered, paired and newly
 * connected device lists, and two boolean state changes. Every member returns void (V), so nothing
 * flows back to the Java caller.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace PT.Synozo.Rendario.Sdk {
	// Metadata.xml XPath interface reference: path="/api/package[@name='pt.synozo.rendario.sdk']/interface[@name='RenvifenScanServiceDelegate']"
	[Register ("pt/synozo/rendario/sdk/RenvifenScanServiceDelegate", "", "PT.Synozo.Rendario.Sdk.IRenvifenScanServiceDelegateInvoker")]
	public interface IRenvifenScanServiceDelegate : IJavaObject, IDisposable, IJavaPeerable {
		
		/// <summary>
		/// The Register name and JNI signature must match the Java interface exactly, spelling
		/// included, or the Java side cannot reach this callback. The connector string names the
		/// handler on the invoker in the BelroRia assembly.
		/// </summary>
		[Register ("didReceivedMessage", "(Lpt/synozo/rendario/sdk/model/RendarioSdkDeviceMessage;)V", "GetDidReceivedMessage_Lpt_synozo_rendario_sdk_model_RendarioSdkDeviceMessage_Handler:PT.Synozo.Rendario.Sdk.IRenvifenScanServiceDelegateInvoker, BelroRia")]
		void DidReceivedMessage (PT.Synozo.Rendario.Sdk.Model.RendarioSdkDeviceMessage message);

		/// <summary>
		/// The Java List parameter arrives as IList&lt;RendarioSdkBluetoothDevice&gt;. The JNI
		/// signature stays (Ljava/util/List;)V because Java erases the element type.
		/// </summary>
		[Register ("discoveredDevicesListChanged", "(Ljava/util/List;)V", "GetDiscoveredDevicesListChanged_Ljava_util_List_Handler:PT.Synozo.Rendario.Sdk.IRenvifenScanServiceDelegateInvoker, BelroRia")]
		void DiscoveredDevicesListChanged (System.Collections.Generic.IList<PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice> discoveredDevices);

		/// <summary>
		/// The Java primitive boolean (Z) maps directly to a .NET bool, so this callback has no
		/// null case to handle.
		/// </summary>
		[Register ("isBlutoothEnabledStateChanged", "(Z)V", "GetIsBlutoothEnabledStateChanged_ZHandler:PT.Synozo.Rendario.Sdk.IRenvifenScanServiceDelegateInvoker, BelroRia")]
		void IsBlutoothEnabledStateChanged (bool isEnabled);

		[Register ("isScanningStateChanged", "(Z)V", "GetIsScanningStateChanged_ZHandler:PT.Synozo.Rendario.Sdk.IRenvifenScanServiceDelegateInvoker, BelroRia")]
		void IsScanningStateChanged (bool isScanning);

		/// <summary>
		/// This shares its JNI List signature with the other two list callbacks. Only the Java
		/// method name tells them apart, so the three Register names must stay distinct.
		/// </summary>
		[Register ("newDevicesConnections", "(Ljava/util/List;)V", "GetNewDevicesConnections_Ljava_util_List_Handler:PT.Synozo.Rendario.Sdk.IRenvifenScanServiceDelegateInvoker, BelroRia")]
		void NewDevicesConnections (System.Collections.Generic.IList<PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice> newConnectedDevices);

		[Register ("pairedDevicesListChanged", "(Ljava/util/List;)V", "GetPairedDevicesListChanged_Ljava_util_List_Handler:PT.Synozo.Rendario.Sdk.IRenvifenScanServiceDelegateInvoker, BelroRia")]
		void PairedDevicesListChanged (System.Collections.Generic.IList<PT.Synozo.Rendario.Sdk.Model.RendarioSdkBluetoothDevice> pairedDevices);

	}
}
