/*
 * Wraps a Java class so C# code can read its static UUID fields and call its byte-array methods
 * through JNI. Every member resolves its Java counterpart through the shared _members table, using
 * a name and JNI signature string. C#-to-Java calls copy a managed byte array into a new Java
 * array, invoke the Java method, then copy the Java array's contents back into the caller's array.
 * Each overridable member also has a static delegate field, a Get…Handler method and an n_ method,
 * which Java uses to reach a C# subclass override.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Elvazo.Scannersdk {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='SureSense']"
	[global::Android.Runtime.Register ("com/elvazo/scannersdk/SureSense", DoNotGenerateAcw=true)]
	public class SureSense : global::Java.Lang.Object {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='SureSense']/field[@name='SURESENSE_DUMP_UNSYNCED']"
		[global::Android.Runtime.Register ("SURESENSE_DUMP_UNSYNCED")]
		public const int SuresenseDumpUnsynced = 254;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='SureSense']/field[@name='SURESENSE_VALIDATE_LINK']"
		[global::Android.Runtime.Register ("SURESENSE_VALIDATE_LINK")]
		public const int SuresenseValidateLink = 253;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='SureSense']/field[@name='SURESENSE_BUFFERED_READ']"
		[global::Android.Runtime.Register ("SURESENSE_BUFFERED_READ")]
		public static global::Java.Util.UUID SuresenseBufferedRead {
			// Reads the Java static field on every access, since nothing is cached here.
			// GetObjectValue returns a JNI local reference, and TransferLocalRef hands that
			// reference to the returned wrapper, so no separate delete is needed.
			get {
				// The id is the Java field name, a dot, then its JNI type signature. Both parts
				// must match the Java field exactly or the lookup fails at run time.
				const string __id = "SURESENSE_BUFFERED_READ.Ljava/util/UUID;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='SureSense']/field[@name='SURESENSE_CONFIG']"
		[global::Android.Runtime.Register ("SURESENSE_CONFIG")]
		public static global::Java.Util.UUID SuresenseConfig {
			// Same read pattern as the property above, differing only in the field name in the id
			// string.
			get {
				const string __id = "SURESENSE_CONFIG.Ljava/util/UUID;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='SureSense']/field[@name='SURESENSE_CONTROL_BYTE']"
		[global::Android.Runtime.Register ("SURESENSE_CONTROL_BYTE")]
		public static global::Java.Util.UUID SuresenseControlByte {
			get {
				const string __id = "SURESENSE_CONTROL_BYTE.Ljava/util/UUID;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='SureSense']/field[@name='SURESENSE_READ']"
		[global::Android.Runtime.Register ("SURESENSE_READ")]
		public static global::Java.Util.UUID SuresenseRead {
			get {
				const string __id = "SURESENSE_READ.Ljava/util/UUID;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='SureSense']/field[@name='SURESENSE_WAVES_PROFILE']"
		[global::Android.Runtime.Register ("SURESENSE_WAVES_PROFILE")]
		public static global::Java.Util.UUID SuresenseWavesProfile {
			get {
				const string __id = "SURESENSE_WAVES_PROFILE.Ljava/util/UUID;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Handle of the Java class reference held by _members, for code in this assembly that
		/// needs the raw class.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returns the shared _members, so the base Java.Lang.Object resolves fields and methods
		/// against this class's table.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the Java class this binding covers. ThresholdType below reports the managed
		/// type, and together they let the runtime tell this type apart from a C# subclass of it.
		/// </summary>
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
		/// Wraps a Java object that already exists. The transfer value says whether this wrapper
		/// takes over the given reference or leaves it with the caller.
		/// </summary>
		protected SureSense (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='SureSense']/constructor[@name='SureSense' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe SureSense () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java instance is already attached to this object, so
			// creating a second one is skipped.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Order matters here. StartCreateInstance allocates the Java object for the
				// runtime type, which may be a subclass, and SetHandle takes over its local
				// reference. FinishCreateInstance then runs the Java no-argument constructor "()V"
				// on that object.
				var __ctorResult = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
				SetHandle (__ctorResult.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Cached callback delegate. It is held in a static field so the delegate given to Java
		/// stays reachable, and it is built only on the first handler call.
		/// </summary>
		static Delegate cb_getSerialNumber;
#pragma warning disable 0169
		/// <summary>
		/// Named as the handler in the Register attribute on SerialNumber. When a C# subclass
		/// overrides the property, the runtime calls this to get the native method that Java will
		/// invoke.
		/// </summary>
		static Delegate GetGetSerialNumberHandler ()
		{
			if (cb_getSerialNumber == null)
				cb_getSerialNumber = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSerialNumber);
			return cb_getSerialNumber;
		}

		/// <summary>
		/// Entry point from Java. It finds the managed peer for native__this without taking
		/// ownership of the reference, reads the virtual property so any override runs, and returns
		/// a new Java string local reference.
		/// </summary>
		static IntPtr n_GetSerialNumber (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Elvazo.Scannersdk.SureSense __this = global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.SureSense> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.SerialNumber);
		}
#pragma warning restore 0169

		/// <summary>
		/// Calls Java getSerialNumber virtually and converts the returned local reference to a .NET
		/// string. TransferLocalRef releases that reference after the conversion.
		/// </summary>
		public virtual unsafe string SerialNumber {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='SureSense']/method[@name='getSerialNumber' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getSerialNumber", "()Ljava/lang/String;", "GetGetSerialNumberHandler")]
			get {
				const string __id = "getSerialNumber.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate cb_ageOfScanInSeconds_arrayB;
#pragma warning disable 0169
		static Delegate GetAgeOfScanInSeconds_arrayBHandler ()
		{
			if (cb_ageOfScanInSeconds_arrayB == null)
				cb_ageOfScanInSeconds_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_J) n_AgeOfScanInSeconds_arrayB);
			return cb_ageOfScanInSeconds_arrayB;
		}

		/// <summary>
		/// Called from Java when a C# override exists. It copies the Java array into a managed
		/// array, calls the override, then copies the managed array back so changes the override
		/// made show up in Java. When the array is null, the copy-back is skipped.
		/// </summary>
		static long n_AgeOfScanInSeconds_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_scanData)
		{
			global::Com.Elvazo.Scannersdk.SureSense __this = global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.SureSense> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			byte[] scanData = (byte[]) JNIEnv.GetArray (native_scanData, JniHandleOwnership.DoNotTransfer, typeof (byte));
			long __ret = __this.AgeOfScanInSeconds (scanData);
			if (scanData != null)
				JNIEnv.CopyArray (scanData, native_scanData);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='SureSense']/method[@name='ageOfScanInSeconds' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[global::Android.Runtime.Register ("ageOfScanInSeconds", "([B)J", "GetAgeOfScanInSeconds_arrayBHandler")]
		public virtual unsafe long AgeOfScanInSeconds (byte[] scanData)
		{
			// For example, an 8-byte scanData becomes an 8-byte Java array, and after the call
			// scanData holds whatever the Java method left in it.
			const string __id = "ageOfScanInSeconds.([B)J";
			// Creates a Java copy of the managed bytes. Java works on this copy, not on scanData
			// itself.
			IntPtr native_scanData = JNIEnv.NewArray (scanData);
			try {
				// The single argument slot is stack memory. It only has to live through the invoke
				// call below.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_scanData);
				var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, __args);
				return __rm;
			} finally {
				// Only a non-null input had a Java array made from it. For that case the Java
				// contents are copied back and the local reference is freed, and the same steps
				// run if the Java call throws.
				if (scanData != null) {
					JNIEnv.CopyArray (native_scanData, scanData);
					JNIEnv.DeleteLocalRef (native_scanData);
				}
				// Keeps the managed array reachable until the marshalling above has finished with
				// it.
				GC.KeepAlive (scanData);
			}
		}

		static Delegate cb_getMicrochipString_arrayB;
#pragma warning disable 0169
		static Delegate GetGetMicrochipString_arrayBHandler ()
		{
			if (cb_getMicrochipString_arrayB == null)
				cb_getMicrochipString_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetMicrochipString_arrayB);
			return cb_getMicrochipString_arrayB;
		}

		static IntPtr n_GetMicrochipString_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_scanBuffer)
		{
			global::Com.Elvazo.Scannersdk.SureSense __this = global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.SureSense> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			byte[] scanBuffer = (byte[]) JNIEnv.GetArray (native_scanBuffer, JniHandleOwnership.DoNotTransfer, typeof (byte));
			// The override's string result is converted to a Java string before the buffer is
			// copied back to Java.
			IntPtr __ret = JNIEnv.NewString (__this.GetMicrochipString (scanBuffer));
			if (scanBuffer != null)
				JNIEnv.CopyArray (scanBuffer, native_scanBuffer);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='SureSense']/method[@name='getMicrochipString' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[global::Android.Runtime.Register ("getMicrochipString", "([B)Ljava/lang/String;", "GetGetMicrochipString_arrayBHandler")]
		public virtual unsafe string GetMicrochipString (byte[] scanBuffer)
		{
			// Same array round-trip as AgeOfScanInSeconds, but the Java result is a string
			// reference that is converted to .NET and released.
			const string __id = "getMicrochipString.([B)Ljava/lang/String;";
			IntPtr native_scanBuffer = JNIEnv.NewArray (scanBuffer);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_scanBuffer);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				if (scanBuffer != null) {
					JNIEnv.CopyArray (native_scanBuffer, scanBuffer);
					JNIEnv.DeleteLocalRef (native_scanBuffer);
				}
				GC.KeepAlive (scanBuffer);
			}
		}

		static Delegate cb_getTemperature_arrayB;
#pragma warning disable 0169
		static Delegate GetGetTemperature_arrayBHandler ()
		{
			if (cb_getTemperature_arrayB == null)
				cb_getTemperature_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetTemperature_arrayB);
			return cb_getTemperature_arrayB;
		}

		static IntPtr n_GetTemperature_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_scanBuffer)
		{
			global::Com.Elvazo.Scannersdk.SureSense __this = global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.SureSense> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			byte[] scanBuffer = (byte[]) JNIEnv.GetArray (native_scanBuffer, JniHandleOwnership.DoNotTransfer, typeof (byte));
			IntPtr __ret = JNIEnv.NewString (__this.GetTemperature (scanBuffer));
			if (scanBuffer != null)
				JNIEnv.CopyArray (scanBuffer, native_scanBuffer);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='SureSense']/method[@name='getTemperature' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[global::Android.Runtime.Register ("getTemperature", "([B)Ljava/lang/String;", "GetGetTemperature_arrayBHandler")]
		public virtual unsafe string GetTemperature (byte[] scanBuffer)
		{
			// Same string-returning pattern as GetMicrochipString, with only the Java method name
			// differing.
			const string __id = "getTemperature.([B)Ljava/lang/String;";
			IntPtr native_scanBuffer = JNIEnv.NewArray (scanBuffer);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_scanBuffer);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				if (scanBuffer != null) {
					JNIEnv.CopyArray (native_scanBuffer, scanBuffer);
					JNIEnv.DeleteLocalRef (native_scanBuffer);
				}
				GC.KeepAlive (scanBuffer);
			}
		}

		static Delegate cb_secondsSinceDeviceReset_arrayB;
#pragma warning disable 0169
		static Delegate GetSecondsSinceDeviceReset_arrayBHandler ()
		{
			if (cb_secondsSinceDeviceReset_arrayB == null)
				cb_secondsSinceDeviceReset_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_J) n_SecondsSinceDeviceReset_arrayB);
			return cb_secondsSinceDeviceReset_arrayB;
		}

		static long n_SecondsSinceDeviceReset_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_scanData)
		{
			global::Com.Elvazo.Scannersdk.SureSense __this = global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.SureSense> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			byte[] scanData = (byte[]) JNIEnv.GetArray (native_scanData, JniHandleOwnership.DoNotTransfer, typeof (byte));
			long __ret = __this.SecondsSinceDeviceReset (scanData);
			if (scanData != null)
				JNIEnv.CopyArray (scanData, native_scanData);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='SureSense']/method[@name='secondsSinceDeviceReset' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[global::Android.Runtime.Register ("secondsSinceDeviceReset", "([B)J", "GetSecondsSinceDeviceReset_arrayBHandler")]
		public virtual unsafe long SecondsSinceDeviceReset (byte[] scanData)
		{
			// Same long-returning array round-trip as AgeOfScanInSeconds, with only the Java
			// method name differing.
			const string __id = "secondsSinceDeviceReset.([B)J";
			IntPtr native_scanData = JNIEnv.NewArray (scanData);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_scanData);
				var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, __args);
				return __rm;
			} finally {
				if (scanData != null) {
					JNIEnv.CopyArray (native_scanData, scanData);
					JNIEnv.DeleteLocalRef (native_scanData);
				}
				GC.KeepAlive (scanData);
			}
		}

		static Delegate cb_setConfig_arrayB;
#pragma warning disable 0169
		static Delegate GetSetConfig_arrayBHandler ()
		{
			if (cb_setConfig_arrayB == null)
				cb_setConfig_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetConfig_arrayB);
			return cb_setConfig_arrayB;
		}

		/// <summary>
		/// Runs the override for a void Java call. The config bytes are still copied back to the
		/// Java array afterward, so edits made by the override are visible to Java.
		/// </summary>
		static void n_SetConfig_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_configData)
		{
			global::Com.Elvazo.Scannersdk.SureSense __this = global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.SureSense> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			byte[] configData = (byte[]) JNIEnv.GetArray (native_configData, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.SetConfig (configData);
			if (configData != null)
				JNIEnv.CopyArray (configData, native_configData);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='SureSense']/method[@name='setConfig' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[global::Android.Runtime.Register ("setConfig", "([B)V", "GetSetConfig_arrayBHandler")]
		public virtual unsafe void SetConfig (byte[] configData)
		{
			// Returns nothing, yet configData is still overwritten with the Java array's contents
			// once the call ends.
			const string __id = "setConfig.([B)V";
			IntPtr native_configData = JNIEnv.NewArray (configData);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_configData);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				if (configData != null) {
					JNIEnv.CopyArray (native_configData, configData);
					JNIEnv.DeleteLocalRef (native_configData);
				}
				GC.KeepAlive (configData);
			}
		}

		static Delegate cb_timestampOfScan_arrayB;
#pragma warning disable 0169
		static Delegate GetTimestampOfScan_arrayBHandler ()
		{
			if (cb_timestampOfScan_arrayB == null)
				cb_timestampOfScan_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_J) n_TimestampOfScan_arrayB);
			return cb_timestampOfScan_arrayB;
		}

		static long n_TimestampOfScan_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_scanData)
		{
			global::Com.Elvazo.Scannersdk.SureSense __this = global::Java.Lang.Object.GetObject<global::Com.Elvazo.Scannersdk.SureSense> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			byte[] scanData = (byte[]) JNIEnv.GetArray (native_scanData, JniHandleOwnership.DoNotTransfer, typeof (byte));
			long __ret = __this.TimestampOfScan (scanData);
			if (scanData != null)
				JNIEnv.CopyArray (scanData, native_scanData);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='SureSense']/method[@name='timestampOfScan' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[global::Android.Runtime.Register ("timestampOfScan", "([B)J", "GetTimestampOfScan_arrayBHandler")]
		public virtual unsafe long TimestampOfScan (byte[] scanData)
		{
			// Same long-returning array round-trip as AgeOfScanInSeconds, with only the Java
			// method name differing.
			const string __id = "timestampOfScan.([B)J";
			IntPtr native_scanData = JNIEnv.NewArray (scanData);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_scanData);
				var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, __args);
				return __rm;
			} finally {
				if (scanData != null) {
					JNIEnv.CopyArray (native_scanData, scanData);
					JNIEnv.DeleteLocalRef (native_scanData);
				}
				GC.KeepAlive (scanData);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elvazo.scannersdk']/class[@name='SureSense']/method[@name='uintFromScanData' and count(parameter)=2 and parameter[1][@type='byte[]'] and parameter[2][@type='int']]"
		[global::Android.Runtime.Register ("uintFromScanData", "([BI)J", "")]
		public static unsafe long UintFromScanData (byte[] scanData, int offset)
		{
			// Static and registered with an empty handler, so it cannot be overridden from C#. It
			// calls through StaticMethods with no instance.
			const string __id = "uintFromScanData.([BI)J";
			IntPtr native_scanData = JNIEnv.NewArray (scanData);
			try {
				// Two argument slots, the array and then offset, in the order the signature
				// "([BI)J" requires. Offset reaches Java unchanged, with no range check here.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_scanData);
				__args [1] = new JniArgumentValue (offset);
				var __rm = _members.StaticMethods.InvokeInt64Method (__id, __args);
				return __rm;
			} finally {
				if (scanData != null) {
					JNIEnv.CopyArray (native_scanData, scanData);
					JNIEnv.DeleteLocalRef (native_scanData);
				}
				GC.KeepAlive (scanData);
			}
		}

		/// <summary>
		/// Lookup table for the Java class named by its JNI path. Every field id, method id and
		/// class handle above resolves through it, so the path must match the class's Register
		/// attribute.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elvazo/scannersdk/SureSense", typeof (SureSense));
	}
}
