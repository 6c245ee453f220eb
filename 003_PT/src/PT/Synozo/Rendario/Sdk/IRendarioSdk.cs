/*
 * Declares the .NET side of a Java/Kotlin SDK object reached through Java interop, whose
 * operations cover Bluetooth enabling, scanning, pairing, connecting and sending commands. Each
 * member carries the Java method name and JNI signature it forwards to. Results come back in three
 * ways. Four properties and two methods hand out Kotlin SharedFlow objects that a caller collects
 * for ongoing updates. Nine suspend-style operations take an IContinuation and return a
 * Java.Lang.Object. Three Context-based calls return a plain bool or nothing.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace PT.Synozo.Rendario.Sdk {
	// Metadata.xml XPath interface reference: path="/api/package[@name='pt.synozo.rendario.sdk']/interface[@name='RendarioSdk']"
	[Register ("pt/synozo/rendario/sdk/RendarioSdk", "", "PT.Synozo.Rendario.Sdk.IRendarioSdkInvoker")]
	public interface IRendarioSdk : IJavaObject, IDisposable, IJavaPeerable {
		
		/// <summary>
		/// The Java getter getConnections becomes a read-only property. Its value is a SharedFlow,
		/// so reading it starts no work, and a collector sees only values emitted while it collects
		/// plus any the flow replays.
		/// </summary>
		Xamarin.KotlinX.Coroutines.Flow.ISharedFlow Connections {
			[Register ("getConnections", "()Lkotlinx/coroutines/flow/SharedFlow;", "GetGetConnectionsHandler:PT.Synozo.Rendario.Sdk.IRendarioSdkInvoker, BelroRia")]
			get;
		}

		Xamarin.KotlinX.Coroutines.Flow.ISharedFlow DiscoveredDevices {
			[Register ("getDiscoveredDevices", "()Lkotlinx/coroutines/flow/SharedFlow;", "GetGetDiscoveredDevicesHandler:PT.Synozo.Rendario.Sdk.IRendarioSdkInvoker, BelroRia")]
			get;
		}

		Xamarin.KotlinX.Coroutines.Flow.ISharedFlow MessageFromDevice {
			[Register ("getMessageFromDevice", "()Lkotlinx/coroutines/flow/SharedFlow;", "GetGetMessageFromDeviceHandler:PT.Synozo.Rendario.Sdk.IRendarioSdkInvoker, BelroRia")]
			get;
		}

		Xamarin.KotlinX.Coroutines.Flow.ISharedFlow PairedDevices {
			[Register ("getPairedDevices", "()Lkotlinx/coroutines/flow/SharedFlow;", "GetGetPairedDevicesHandler:PT.Synozo.Rendario.Sdk.IRendarioSdkInvoker, BelroRia")]
			get;
		}

		/// <summary>
		/// This follows the Kotlin suspend convention, where the continuation receives the eventual
		/// result. The returned Object is either that result itself or the coroutine-suspended
		/// marker, so a caller must check it before treating it as a value.
		/// </summary>
		[Register ("connect", "(Ljava/lang/String;Lkotlin/coroutines/Continuation;)Ljava/lang/Object;", "GetConnect_Ljava_lang_String_Lkotlin_coroutines_Continuation_Handler:PT.Synozo.Rendario.Sdk.IRendarioSdkInvoker, BelroRia")]
		Java.Lang.Object Connect (string p0, Kotlin.Coroutines.IContinuation p1);

		[Register ("disableBluetooth", "(Lkotlin/coroutines/Continuation;)Ljava/lang/Object;", "GetDisableBluetooth_Lkotlin_coroutines_Continuation_Handler:PT.Synozo.Rendario.Sdk.IRendarioSdkInvoker, BelroRia")]
		Java.Lang.Object DisableBluetooth (Kotlin.Coroutines.IContinuation p0);

		[Register ("disconnect", "(Ljava/lang/String;Lkotlin/coroutines/Continuation;)Ljava/lang/Object;", "GetDisconnect_Ljava_lang_String_Lkotlin_coroutines_Continuation_Handler:PT.Synozo.Rendario.Sdk.IRendarioSdkInvoker, BelroRia")]
		Java.Lang.Object Disconnect (string p0, Kotlin.Coroutines.IContinuation p1);

		[Register ("disconnectAll", "(Lkotlin/coroutines/Continuation;)Ljava/lang/Object;", "GetDisconnectAll_Lkotlin_coroutines_Continuation_Handler:PT.Synozo.Rendario.Sdk.IRendarioSdkInvoker, BelroRia")]
		Java.Lang.Object DisconnectAll (Kotlin.Coroutines.IContinuation p0);

		/// <summary>
		/// It has the same name as IDisposable.Dispose() but is a separate member, told apart by
		/// its Context parameter. It maps to the Java dispose method and returns that method's
		/// boolean (Z) result.
		/// </summary>
		[Register ("dispose", "(Landroid/content/Context;)Z", "GetDispose_Landroid_content_Context_Handler:PT.Synozo.Rendario.Sdk.IRendarioSdkInvoker, BelroRia")]
		bool Dispose (Android.Content.Context context);

		[Register ("enableBluetooth", "(Lkotlin/coroutines/Continuation;)Ljava/lang/Object;", "GetEnableBluetooth_Lkotlin_coroutines_Continuation_Handler:PT.Synozo.Rendario.Sdk.IRendarioSdkInvoker, BelroRia")]
		Java.Lang.Object EnableBluetooth (Kotlin.Coroutines.IContinuation p0);

		/// <summary>
		/// Java names without a get prefix stay methods, so IsDiscovering and IsEnabled are calls
		/// rather than properties like the four flows above. Each still returns a SharedFlow that
		/// has to be collected.
		/// </summary>
		[Register ("isDiscovering", "()Lkotlinx/coroutines/flow/SharedFlow;", "GetIsDiscoveringHandler:PT.Synozo.Rendario.Sdk.IRendarioSdkInvoker, BelroRia")]
		Xamarin.KotlinX.Coroutines.Flow.ISharedFlow IsDiscovering ();

		[Register ("isEnabled", "()Lkotlinx/coroutines/flow/SharedFlow;", "GetIsEnabledHandler:PT.Synozo.Rendario.Sdk.IRendarioSdkInvoker, BelroRia")]
		Xamarin.KotlinX.Coroutines.Flow.ISharedFlow IsEnabled ();

		[Register ("pair", "(Ljava/lang/String;Lkotlin/coroutines/Continuation;)Ljava/lang/Object;", "GetPair_Ljava_lang_String_Lkotlin_coroutines_Continuation_Handler:PT.Synozo.Rendario.Sdk.IRendarioSdkInvoker, BelroRia")]
		Java.Lang.Object Pair (string p0, Kotlin.Coroutines.IContinuation p1);

		/// <summary>
		/// Java pairedDevices is a suspend call separate from getPairedDevices. The .NET name
		/// carries an Invoke prefix so it does not collide with the PairedDevices property.
		/// </summary>
		[Register ("pairedDevices", "(Lkotlin/coroutines/Continuation;)Ljava/lang/Object;", "GetInvokePairedDevices_Lkotlin_coroutines_Continuation_Handler:PT.Synozo.Rendario.Sdk.IRendarioSdkInvoker, BelroRia")]
		Java.Lang.Object InvokePairedDevices (Kotlin.Coroutines.IContinuation p0);

		[Register ("registerBroadcastReceiver", "(Landroid/content/Context;)Z", "GetRegisterBroadcastReceiver_Landroid_content_Context_Handler:PT.Synozo.Rendario.Sdk.IRendarioSdkInvoker, BelroRia")]
		bool RegisterBroadcastReceiver (Android.Content.Context context);

		/// <summary>
		/// The signature ends in V, so nothing is returned. The launcher and the onGranted
		/// Function0 are simply passed through to the Java side.
		/// </summary>
		[Register ("requestPermissions", "(Landroid/content/Context;Landroidx/activity/result/ActivityResultLauncher;Lkotlin/jvm/functions/Function0;)V", "GetRequestPermissions_Landroid_content_Context_Landroidx_activity_result_ActivityResultLauncher_Lkotlin_jvm_functions_Function0_Handler:PT.Synozo.Rendario.Sdk.IRendarioSdkInvoker, BelroRia")]
		void RequestPermissions (Android.Content.Context context, AndroidX.Activity.Result.ActivityResultLauncher requestPermissionLauncher, Kotlin.Jvm.Functions.IFunction0 onGranted);

		/// <summary>
		/// The second argument is a RenviFenCommand model object. As with the other suspend calls,
		/// the trailing IContinuation comes from the Kotlin suspend convention and is not an option
		/// the caller chooses.
		/// </summary>
		[Register ("send", "(Ljava/lang/String;Lpt/synozo/rendario/sdk/model/RenviFenCommand;Lkotlin/coroutines/Continuation;)Ljava/lang/Object;", "GetSend_Ljava_lang_String_Lpt_synozo_rendario_sdk_model_RenviFenCommand_Lkotlin_coroutines_Continuation_Handler:PT.Synozo.Rendario.Sdk.IRendarioSdkInvoker, BelroRia")]
		Java.Lang.Object Send (string p0, PT.Synozo.Rendario.Sdk.Model.RenviFenCommand p1, Kotlin.Coroutines.IContinuation p2);

		[Register ("startScan", "(Lkotlin/coroutines/Continuation;)Ljava/lang/Object;", "GetStartScan_Lkotlin_coroutines_Continuation_Handler:PT.Synozo.Rendario.Sdk.IRendarioSdkInvoker, BelroRia")]
		Java.Lang.Object StartScan (Kotlin.Coroutines.IContinuation p0);

	}
}
