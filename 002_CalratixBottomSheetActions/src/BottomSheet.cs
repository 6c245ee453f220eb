/*
 * Lets C# code drive a Java bottom-sheet dialog and its nested Builder through JNI. Each managed
 * member looks up and caches a Java method ID, packs its arguments into a stack-allocated JValue
 * array, calls the Java object behind Handle, and wraps any returned Java reference as a managed
 * peer. When the runtime type is exactly the bound type the call is virtual; for a managed
 * subclass it is nonvirtual through ThresholdClass. Each overridable member is paired with a
 * static handler getter and an n_ method named in its Register attribute, so Java can call back
 * into managed overrides. A caller constructs a Builder, chains calls that each return a Builder
 * wrapper, then calls Build or Show to get the BottomSheet that Menu, Invalidate and
 * SetCanceledOnSwipeDown act on.
 */
using System;
using Android.App;
using Android.Runtime;
using Java.Interop;
using Android.Views;

namespace Calratix.BottomSheetActions {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.calratix.bottomsheet']/class[@name='BottomSheet']"
	[global::Android.Runtime.Register ("com/calratix/bottomsheet/BottomSheet", DoNotGenerateAcw=true)]
	public class BottomSheet : global::Android.App.Dialog, global::Android.Content.IDialogInterface {
		/// <summary>
		/// Cached JNI reference to the Java BottomSheet class. It stays IntPtr.Zero until class_ref
		/// is first read, then FindClass fills it through the ref argument and every later read
		/// reuses it.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Every method ID lookup in BottomSheet and every nonvirtual call resolves the class
		/// through this getter, so the class is searched for only once per process.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/calratix/bottomsheet/BottomSheet", ref java_class_handle);
			}
		}

		/// <summary>
		/// Used as the target class of nonvirtual calls when the instance is a managed subclass. It
		/// names BottomSheet's own Java class rather than the subclass's class, so those calls
		/// reach BottomSheet's Java implementation directly.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Each member compares this with GetType(). When they are equal there is no managed
		/// subclass to worry about, and an ordinary virtual JNI call is used.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (BottomSheet); }
		}

		/// <summary>
		/// Wraps a Java object that already exists, such as the one Builder.Build or Builder.Show
		/// returns through GetObject. transfer says whether this wrapper takes over the passed JNI
		/// reference or leaves it alone.
		/// </summary>
		protected BottomSheet (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Lazily created callback for Java-to-managed getMenu calls. id_getMenu below caches the
		/// method ID for the opposite direction; both start empty and are set on first need.
		/// </summary>
		static Delegate cb_getMenu;
		static IntPtr id_getMenu;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on Menu names this getter. It gives the runtime the delegate that
		/// routes a Java call of getMenu into the managed Menu getter, which may be a subclass
		/// override.
		/// </summary>
		static Delegate GetGetMenuHandler ()
		{
			// Null only before the first request; the wrapped delegate is built once and the same
			// instance is returned on every later call.
			if (cb_getMenu == null)
				cb_getMenu = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMenu);
			return cb_getMenu;
		}

		/// <summary>
		/// Java-side entry point. It finds or creates the managed peer for native__this without
		/// taking ownership of that reference (DoNotTransfer), because Java still owns the
		/// reference it passed in.
		/// </summary>
		static IntPtr n_GetMenu (IntPtr jnienv, IntPtr native__this)
		{
			global::Calratix.BottomSheetActions.BottomSheet __this = global::Java.Lang.Object.GetObject<global::Calratix.BottomSheetActions.BottomSheet> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The menu is read through the virtual property, so an override in a subclass supplies
			// the value. ToLocalJniHandle then hands Java a new local reference of its own to
			// return.
			return JNIEnv.ToLocalJniHandle (__this.Menu);
		}

		/// <summary>
		/// Each read goes to Java; no menu wrapper is stored on the managed side. Only the method
		/// ID is kept between calls.
		/// </summary>
		public virtual IMenu Menu {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calratix.bottomsheet']/class[@name='BottomSheet']/method[@name='getMenu' and count(parameter)=0]"
			[Register ("getMenu", "()Landroid/view/Menu;", "GetGetMenuHandler")]
			get {
				// The method ID is resolved once against class_ref and shared by all instances,
				// because a JNI method ID is stable for the class.
				if (id_getMenu == IntPtr.Zero)
					id_getMenu = JNIEnv.GetMethodID (class_ref, "getMenu", "()Landroid/view/Menu;");

				// For the exact type a virtual call is enough. A subclass instead calls
				// BottomSheet's getMenu nonvirtually, looking the ID up against ThresholdClass on
				// every call, so an override that reads base.Menu reaches Java rather than its own
				// override again. TransferLocalRef lets the wrapper take over the returned local
				// reference.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Android.Views.IMenu> (JNIEnv.CallObjectMethod (Handle, id_getMenu), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Android.Views.IMenu> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMenu", "()Landroid/view/Menu;")), JniHandleOwnership.TransferLocalRef);
			}
		}
#pragma warning restore 0169

		/// <summary>
		/// Callback delegate and cached method ID for invalidate, created lazily in the same way as
		/// the getMenu pair above.
		/// </summary>
		static Delegate cb_invalidate;
		static IntPtr id_invalidate;
		/// <summary>
		/// Named by the Register attribute on Invalidate. It supplies the delegate through which a
		/// Java call of invalidate reaches the managed method.
		/// </summary>
		static Delegate GetInvalidateHandler ()
		{
			// Built on the first request only; later requests return the cached delegate.
			if (cb_invalidate == null)
				cb_invalidate = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Invalidate);
			return cb_invalidate;
		}

		/// <summary>
		/// Java calls this when invalidate is invoked on an object whose managed class overrides
		/// Invalidate. The peer is looked up without taking ownership of native__this.
		/// </summary>
		static void n_Invalidate (IntPtr jnienv, IntPtr native__this)
		{
			global::Calratix.BottomSheetActions.BottomSheet __this = global::Java.Lang.Object.GetObject<global::Calratix.BottomSheetActions.BottomSheet> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The virtual call lets a subclass override run; the override may in turn call
			// base.Invalidate to reach the Java implementation.
			__this.Invalidate ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calratix.bottomsheet']/class[@name='BottomSheet']/method[@name='invalidate' and count(parameter)=0]"
		[Register ("invalidate", "()V", "GetInvalidateHandler")]
		public virtual void Invalidate ()
		{
			// Resolved once against BottomSheet's class and reused on later calls.
			if (id_invalidate == IntPtr.Zero)
				id_invalidate = JNIEnv.GetMethodID (class_ref, "invalidate", "()V");

			// With no arguments and no result, the two branches differ only in dispatch. A virtual
			// call would reach a subclass override again, so subclasses use the nonvirtual path
			// pinned to ThresholdClass.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_invalidate);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "invalidate", "()V"));
		}

		/// <summary>
		/// Callback delegate and cached method ID for setCanceledOnSwipeDown; the _Z suffix matches
		/// the single boolean parameter in its JNI signature.
		/// </summary>
		static Delegate cb_setCanceledOnSwipeDown_Z;
		static IntPtr id_setCanceledOnSwipeDown_Z;
		/// <summary>
		/// Named by the Register attribute on SetCanceledOnSwipeDown. It yields the delegate Java
		/// uses to reach a managed override.
		/// </summary>
		static Delegate GetSetCanceledOnSwipeDown_ZHandler ()
		{
			// Created once; the Action type matches n_SetCanceledOnSwipeDown_Z, which takes a
			// boolean and returns nothing.
			if (cb_setCanceledOnSwipeDown_Z == null)
				cb_setCanceledOnSwipeDown_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetCanceledOnSwipeDown_Z);
			return cb_setCanceledOnSwipeDown_Z;
		}

		/// <summary>
		/// cancel arrives already converted to a C# bool, so only the peer object needs resolving
		/// before the managed method is called.
		/// </summary>
		static void n_SetCanceledOnSwipeDown_Z (IntPtr jnienv, IntPtr native__this, bool cancel)
		{
			global::Calratix.BottomSheetActions.BottomSheet __this = global::Java.Lang.Object.GetObject<global::Calratix.BottomSheetActions.BottomSheet> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The call is virtual, so a subclass override receives the value Java passed.
			__this.SetCanceledOnSwipeDown (cancel);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calratix.bottomsheet']/class[@name='BottomSheet']/method[@name='setCanceledOnSwipeDown' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setCanceledOnSwipeDown", "(Z)V", "GetSetCanceledOnSwipeDown_ZHandler")]
		public virtual unsafe void SetCanceledOnSwipeDown (bool cancel)
		{
			// Cached after the first lookup, like the other method IDs in this class.
			if (id_setCanceledOnSwipeDown_Z == IntPtr.Zero)
				id_setCanceledOnSwipeDown_Z = JNIEnv.GetMethodID (class_ref, "setCanceledOnSwipeDown", "(Z)V");

			// One JValue slot is enough for the single argument. Stack allocation keeps the array
			// out of the managed heap, and it lives until the method returns.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (cancel);
			// The exact type uses the cached ID. A subclass resolves the ID against ThresholdClass
			// on each call and invokes it nonvirtually, so its override can forward to base
			// without recursing.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setCanceledOnSwipeDown_Z, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setCanceledOnSwipeDown", "(Z)V"), __args);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.calratix.bottomsheet']/class[@name='BottomSheet.Builder']"
		[global::Android.Runtime.Register ("com/calratix/bottomsheet/BottomSheet$Builder", DoNotGenerateAcw=true)]
		public class Builder
			: Java.Lang.Object {
			/// <summary>
			/// Cached JNI reference to the nested Java Builder class, separate from BottomSheet's
			/// cache. It is filled on first use of class_ref below.
			/// </summary>
			internal static IntPtr java_class_handle;
			/// <summary>
			/// The $ in the class name is how JNI names a nested Java class. All Builder method and
			/// constructor lookups go through this getter.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/calratix/bottomsheet/BottomSheet$Builder", ref java_class_handle);
				}
			}

			/// <summary>
			/// Target class of nonvirtual calls when a Builder subclass calls one of these methods
			/// through base.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Compared with GetType() in each Builder method to choose between virtual and
			/// nonvirtual dispatch.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (BottomSheet.Builder); }
			}

			/// <summary>
			/// Wraps an existing Java Builder, for example the one returned by a chained call such
			/// as DarkTheme or Sheet.
			/// </summary>
			protected Builder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Cached ID of the Java constructor that takes an Activity. It is filled only on the
			/// exact-type construction path below.
			/// </summary>
			static IntPtr id_ctor_Landroid_app_Activity_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.calratix.bottomsheet']/class[@name='BottomSheet.Builder']/constructor[@name='BottomSheet.Builder' and count(parameter)=1 and parameter[1][@type='android.app.Activity']]"
			[Register (".ctor", "(Landroid/app/Activity;)V", "")]
			public unsafe Builder (global::Android.App.Activity context)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Handle is already nonzero when the runtime is building this wrapper around a
				// Java object that exists. Returning early avoids creating a second Java Builder.
				if (Handle != IntPtr.Zero)
					return;


			// The argument array is filled before the branch because both construction paths pass
			// it to Java.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (context);

				// A managed subclass needs an instance of its own Java type, so it is created from
				// GetType() and the constructor signature rather than from BottomSheet$Builder's
				// cached constructor ID.
				if (GetType () != typeof (BottomSheet.Builder)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(Landroid/app/Activity;)V", __args),
							JniHandleOwnership.TransferLocalRef);
					// StartCreateInstance only allocates the object; SetHandle registers this peer
					// before FinishCreateInstance runs the Java constructor. That order lets any
					// callbacks made during construction find the managed object.
					JNIEnv.FinishCreateInstance (Handle, "(Landroid/app/Activity;)V", __args);
					return;
				}

				// Reached only when the type is exactly BottomSheet.Builder. The constructor ID is
				// looked up once and reused for every later Builder built this way.
				if (id_ctor_Landroid_app_Activity_ == IntPtr.Zero)
					id_ctor_Landroid_app_Activity_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
				// Same two-step allocate-then-construct sequence as above, but aimed at the bound
				// class and its cached constructor ID.
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_app_Activity_, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_app_Activity_, __args);
				// Keeps the managed Activity reachable until Java has finished with it, because
				// __args carries only its raw handle. The subclass path returns before this line.
				GC.KeepAlive (context);
			}

			/// <summary>
			/// Cached ID of the Java constructor taking a Context and an int.
			/// </summary>
			static IntPtr id_ctor_Landroid_content_Context_I;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.calratix.bottomsheet']/class[@name='BottomSheet.Builder']/constructor[@name='BottomSheet.Builder' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='int']]"
			[Register (".ctor", "(Landroid/content/Context;I)V", "")]
			public unsafe Builder (global::Android.Content.Context context, int defStyleAttr)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Same early exit as the Activity constructor: a wrapper being built around an
				// existing Java Builder must not create another one.
				if (Handle != IntPtr.Zero)
					return;


			// Two slots, in the order of the (Landroid/content/Context;I)V signature: the context
			// first, then defStyleAttr.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (context);
			// defStyleAttr is passed as a plain Java int. This code does no range or validity
			// check; any value reaches Java unchanged.
			__args [1] = new JValue (defStyleAttr);

				// A subclass is constructed by its own Java type through the matching signature
				// string; the cached ID below applies only to the exact Builder type.
				if (GetType () != typeof (BottomSheet.Builder)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;I)V", __args),
							JniHandleOwnership.TransferLocalRef);
					// Runs the Java constructor only after SetHandle has tied the new handle to
					// this peer.
					JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;I)V", __args);
					return;
				}

				// Filled on the first exact-type construction and reused afterwards.
				if (id_ctor_Landroid_content_Context_I == IntPtr.Zero)
					id_ctor_Landroid_content_Context_I = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;I)V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_I, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_I, __args);
				// Holds the managed context alive until the constructor call has used its handle.
				GC.KeepAlive (context);
			}

			/// <summary>
			/// Callback delegate and cached method ID for build. The ID is shared by every Builder
			/// instance.
			/// </summary>
			static Delegate cb_build;
			static IntPtr id_build;
			/// <summary>
			/// Named by the Register attribute on Build. It gives the delegate through which Java
			/// reaches a managed override of Build.
			/// </summary>
			static Delegate GetBuildHandler ()
			{
				if (cb_build == null)
					cb_build = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Build);
				return cb_build;
			}

			/// <summary>
			/// Called from Java when build runs on a Builder whose managed class overrides Build.
			/// The result is returned to Java as a fresh local reference.
			/// </summary>
			static IntPtr n_Build (IntPtr jnienv, IntPtr native__this)
			{
				global::Calratix.BottomSheetActions.BottomSheet.Builder __this = global::Java.Lang.Object.GetObject<global::Calratix.BottomSheetActions.BottomSheet.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// A null result would reach Java as a null reference; otherwise Java receives its
				// own local reference to the sheet's Java object.
				return JNIEnv.ToLocalJniHandle (__this.Build ());
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.calratix.bottomsheet']/class[@name='BottomSheet.Builder']/method[@name='build' and count(parameter)=0]"
			[Register ("build", "()Lcom/calratix/bottomsheet/BottomSheet;", "GetBuildHandler")]
			public virtual BottomSheet Build ()
			{
				// The lookup uses Builder's class_ref, not BottomSheet's, because build is
				// declared on the nested Java class.
				if (id_build == IntPtr.Zero)
					id_build = JNIEnv.GetMethodID (class_ref, "build", "()Lcom/calratix/bottomsheet/BottomSheet;");

				// The returned reference is wrapped as a BottomSheet with TransferLocalRef, so the
				// managed wrapper takes over and releases the local reference. Subclasses take the
				// nonvirtual path so a base call does not loop back into their override.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet> (JNIEnv.CallObjectMethod (Handle, id_build), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "build", "()Lcom/calratix/bottomsheet/BottomSheet;")), JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Callback delegate and cached ID for darkTheme. Like most Builder calls, it returns a
			/// Builder so calls can be chained.
			/// </summary>
			static Delegate cb_darkTheme;
			static IntPtr id_darkTheme;
			/// <summary>
			/// Named by the Register attribute on DarkTheme. It supplies the delegate Java uses to
			/// call a managed override.
			/// </summary>
			static Delegate GetDarkThemeHandler ()
			{
				if (cb_darkTheme == null)
					cb_darkTheme = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_DarkTheme);
				return cb_darkTheme;
			}

			/// <summary>
			/// Resolves the peer without owning native__this, calls DarkTheme, and returns a new
			/// local reference to the Builder it produced.
			/// </summary>
			static IntPtr n_DarkTheme (IntPtr jnienv, IntPtr native__this)
			{
				global::Calratix.BottomSheetActions.BottomSheet.Builder __this = global::Java.Lang.Object.GetObject<global::Calratix.BottomSheetActions.BottomSheet.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.DarkTheme ());
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.calratix.bottomsheet']/class[@name='BottomSheet.Builder']/method[@name='darkTheme' and count(parameter)=0]"
			[Register ("darkTheme", "()Lcom/calratix/bottomsheet/BottomSheet$Builder;", "GetDarkThemeHandler")]
			public virtual BottomSheet.Builder DarkTheme ()
			{
				// Looked up once with the exact return-type signature; a different signature would
				// not resolve to this method.
				if (id_darkTheme == IntPtr.Zero)
					id_darkTheme = JNIEnv.GetMethodID (class_ref, "darkTheme", "()Lcom/calratix/bottomsheet/BottomSheet$Builder;");

				// Whatever Builder Java returns is wrapped through GetObject. This code does not
				// assume it is the same Java object as this one.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet.Builder> (JNIEnv.CallObjectMethod (Handle, id_darkTheme), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet.Builder> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "darkTheme", "()Lcom/calratix/bottomsheet/BottomSheet$Builder;")), JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Callback delegate and cached method ID for grid, which takes no arguments and
			/// returns a Builder.
			/// </summary>
			static Delegate cb_grid;
			static IntPtr id_grid;
			/// <summary>
			/// Named by the Register attribute on Grid; supplies the Java-to-managed delegate,
			/// built once.
			/// </summary>
			static Delegate GetGridHandler ()
			{
				if (cb_grid == null)
					cb_grid = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Grid);
				return cb_grid;
			}

			/// <summary>
			/// Forwards a Java call of grid to the managed Grid, which may be a subclass override,
			/// and returns its result as a local reference.
			/// </summary>
			static IntPtr n_Grid (IntPtr jnienv, IntPtr native__this)
			{
				global::Calratix.BottomSheetActions.BottomSheet.Builder __this = global::Java.Lang.Object.GetObject<global::Calratix.BottomSheetActions.BottomSheet.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Grid ());
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.calratix.bottomsheet']/class[@name='BottomSheet.Builder']/method[@name='grid' and count(parameter)=0]"
			[Register ("grid", "()Lcom/calratix/bottomsheet/BottomSheet$Builder;", "GetGridHandler")]
			public virtual BottomSheet.Builder Grid ()
			{
				// Resolved against Builder's class on the first call only.
				if (id_grid == IntPtr.Zero)
					id_grid = JNIEnv.GetMethodID (class_ref, "grid", "()Lcom/calratix/bottomsheet/BottomSheet$Builder;");

				// Virtual dispatch for the exact type. Subclasses call the Java grid nonvirtually
				// through ThresholdClass, resolving the ID each time.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet.Builder> (JNIEnv.CallObjectMethod (Handle, id_grid), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet.Builder> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "grid", "()Lcom/calratix/bottomsheet/BottomSheet$Builder;")), JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Callback and ID for the icon overload that takes a Drawable. The
			/// _Landroid_graphics_drawable_Drawable_ suffix keeps it apart from the int overload
			/// further down.
			/// </summary>
			static Delegate cb_icon_Landroid_graphics_drawable_Drawable_;
			static IntPtr id_icon_Landroid_graphics_drawable_Drawable_;
			/// <summary>
			/// Named by the Register attribute on Icon(Drawable); supplies the delegate for
			/// Java-to-managed calls of that overload.
			/// </summary>
			static Delegate GetIcon_Landroid_graphics_drawable_Drawable_Handler ()
			{
				if (cb_icon_Landroid_graphics_drawable_Drawable_ == null)
					cb_icon_Landroid_graphics_drawable_Drawable_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Icon_Landroid_graphics_drawable_Drawable_);
				return cb_icon_Landroid_graphics_drawable_Drawable_;
			}

			/// <summary>
			/// Both native__this and native_icon are references owned by the Java caller, so both
			/// are wrapped with DoNotTransfer.
			/// </summary>
			static IntPtr n_Icon_Landroid_graphics_drawable_Drawable_ (IntPtr jnienv, IntPtr native__this, IntPtr native_icon)
			{
				global::Calratix.BottomSheetActions.BottomSheet.Builder __this = global::Java.Lang.Object.GetObject<global::Calratix.BottomSheetActions.BottomSheet.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// A null native_icon would reach the managed override as a null Drawable.
				global::Android.Graphics.Drawables.Drawable icon = global::Java.Lang.Object.GetObject<global::Android.Graphics.Drawables.Drawable> (native_icon, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Icon (icon));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.calratix.bottomsheet']/class[@name='BottomSheet.Builder']/method[@name='icon' and count(parameter)=1 and parameter[1][@type='android.graphics.drawable.Drawable']]"
			[Register ("icon", "(Landroid/graphics/drawable/Drawable;)Lcom/calratix/bottomsheet/BottomSheet$Builder;", "GetIcon_Landroid_graphics_drawable_Drawable_Handler")]
			public virtual unsafe BottomSheet.Builder Icon (global::Android.Graphics.Drawables.Drawable icon)
			{
				// Looked up with the Drawable signature, so it cannot resolve to the int overload
				// of icon.
				if (id_icon_Landroid_graphics_drawable_Drawable_ == IntPtr.Zero)
					id_icon_Landroid_graphics_drawable_Drawable_ = JNIEnv.GetMethodID (class_ref, "icon", "(Landroid/graphics/drawable/Drawable;)Lcom/calratix/bottomsheet/BottomSheet$Builder;");
				// The managed Drawable goes into the array as its JNI handle through JValue.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (icon);
				// The result is held in __ret rather than returned at once, so the KeepAlive below
				// runs after the JNI call.
				global::Calratix.BottomSheetActions.BottomSheet.Builder __ret;
				if (GetType () == ThresholdType)
					__ret= global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet.Builder> (JNIEnv.CallObjectMethod (Handle, id_icon_Landroid_graphics_drawable_Drawable_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet.Builder> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "icon", "(Landroid/graphics/drawable/Drawable;)Lcom/calratix/bottomsheet/BottomSheet$Builder;"), __args), JniHandleOwnership.TransferLocalRef);
				// Keeps the Drawable wrapper alive until Java has returned. Until then, the only
				// link to the Java drawable is the raw handle in __args.
				GC.KeepAlive (icon);
				return __ret;
			}

			/// <summary>
			/// Callback and ID for the icon overload taking an int, kept separate from the Drawable
			/// overload's fields.
			/// </summary>
			static Delegate cb_icon_I;
			static IntPtr id_icon_I;
			/// <summary>
			/// Named by the Register attribute on Icon(int); the delegate takes an int in place of
			/// an object reference.
			/// </summary>
			static Delegate GetIcon_IHandler ()
			{
				if (cb_icon_I == null)
					cb_icon_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_Icon_I);
				return cb_icon_I;
			}

			/// <summary>
			/// An int parameter needs no peer lookup; only the Builder itself is resolved before
			/// calling Icon.
			/// </summary>
			static IntPtr n_Icon_I (IntPtr jnienv, IntPtr native__this, int iconRes)
			{
				global::Calratix.BottomSheetActions.BottomSheet.Builder __this = global::Java.Lang.Object.GetObject<global::Calratix.BottomSheetActions.BottomSheet.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Icon (iconRes));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.calratix.bottomsheet']/class[@name='BottomSheet.Builder']/method[@name='icon' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("icon", "(I)Lcom/calratix/bottomsheet/BottomSheet$Builder;", "GetIcon_IHandler")]
			public virtual unsafe BottomSheet.Builder Icon (int iconRes)
			{
				// Resolved with the (I) signature so it cannot bind to the Drawable overload.
				if (id_icon_I == IntPtr.Zero)
					id_icon_I = JNIEnv.GetMethodID (class_ref, "icon", "(I)Lcom/calratix/bottomsheet/BottomSheet$Builder;");

				JValue* __args = stackalloc JValue [1];
				// iconRes is passed as a plain Java int without any check. No KeepAlive is needed
				// because no managed object handle is passed.
				__args [0] = new JValue (iconRes);
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet.Builder> (JNIEnv.CallObjectMethod (Handle, id_icon_I, __args), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet.Builder> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "icon", "(I)Lcom/calratix/bottomsheet/BottomSheet$Builder;"), __args), JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Callback and ID for limit, which takes a single int and returns a Builder.
			/// </summary>
			static Delegate cb_limit_I;
			static IntPtr id_limit_I;
			/// <summary>
			/// Named by the Register attribute on Limit; builds its delegate once.
			/// </summary>
			static Delegate GetLimit_IHandler ()
			{
				if (cb_limit_I == null)
					cb_limit_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_Limit_I);
				return cb_limit_I;
			}

			/// <summary>
			/// limitRes arrives as a plain int; only the Builder peer is looked up, without owning
			/// the reference.
			/// </summary>
			static IntPtr n_Limit_I (IntPtr jnienv, IntPtr native__this, int limitRes)
			{
				global::Calratix.BottomSheetActions.BottomSheet.Builder __this = global::Java.Lang.Object.GetObject<global::Calratix.BottomSheetActions.BottomSheet.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Limit (limitRes));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.calratix.bottomsheet']/class[@name='BottomSheet.Builder']/method[@name='limit' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("limit", "(I)Lcom/calratix/bottomsheet/BottomSheet$Builder;", "GetLimit_IHandler")]
			public virtual unsafe BottomSheet.Builder Limit (int limitRes)
			{
				// Looked up once, on the first call, from any instance.
				if (id_limit_I == IntPtr.Zero)
					id_limit_I = JNIEnv.GetMethodID (class_ref, "limit", "(I)Lcom/calratix/bottomsheet/BottomSheet$Builder;");

				JValue* __args = stackalloc JValue [1];
				// limitRes goes to Java as it is; this code places no bounds on it.
				__args [0] = new JValue (limitRes);
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet.Builder> (JNIEnv.CallObjectMethod (Handle, id_limit_I, __args), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet.Builder> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "limit", "(I)Lcom/calratix/bottomsheet/BottomSheet$Builder;"), __args), JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Callback and ID for the listener overload that takes a
			/// DialogInterface.OnClickListener. The suffix separates it from the MenuItem listener
			/// overload below.
			/// </summary>
			static Delegate cb_listener_Landroid_content_DialogInterface_OnClickListener_;
			static IntPtr id_listener_Landroid_content_DialogInterface_OnClickListener_;
			/// <summary>
			/// Named by the Register attribute on Listener(IDialogInterfaceOnClickListener).
			/// </summary>
			static Delegate GetListener_Landroid_content_DialogInterface_OnClickListener_Handler ()
			{
				if (cb_listener_Landroid_content_DialogInterface_OnClickListener_ == null)
					cb_listener_Landroid_content_DialogInterface_OnClickListener_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Listener_Landroid_content_DialogInterface_OnClickListener_);
				return cb_listener_Landroid_content_DialogInterface_OnClickListener_;
			}

			/// <summary>
			/// Java supplies the listener as a reference it still owns, so both objects are wrapped
			/// with DoNotTransfer.
			/// </summary>
			static IntPtr n_Listener_Landroid_content_DialogInterface_OnClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
			{
				global::Calratix.BottomSheetActions.BottomSheet.Builder __this = global::Java.Lang.Object.GetObject<global::Calratix.BottomSheetActions.BottomSheet.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// The Java listener is surfaced as the managed IDialogInterfaceOnClickListener
				// interface so the managed override receives a typed object.
				global::Android.Content.IDialogInterfaceOnClickListener listener = global::Java.Lang.Object.GetObject<global::Android.Content.IDialogInterfaceOnClickListener> (native_listener, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Listener (listener));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.calratix.bottomsheet']/class[@name='BottomSheet.Builder']/method[@name='listener' and count(parameter)=1 and parameter[1][@type='android.content.DialogInterface.OnClickListener']]"
			[Register ("listener", "(Landroid/content/DialogInterface$OnClickListener;)Lcom/calratix/bottomsheet/BottomSheet$Builder;", "GetListener_Landroid_content_DialogInterface_OnClickListener_Handler")]
			public virtual unsafe BottomSheet.Builder Listener (global::Android.Content.IDialogInterfaceOnClickListener listener)
			{
				// Resolved with the DialogInterface$OnClickListener signature; the $ marks Java's
				// nested interface.
				if (id_listener_Landroid_content_DialogInterface_OnClickListener_ == IntPtr.Zero)
					id_listener_Landroid_content_DialogInterface_OnClickListener_ = JNIEnv.GetMethodID (class_ref, "listener", "(Landroid/content/DialogInterface$OnClickListener;)Lcom/calratix/bottomsheet/BottomSheet$Builder;");
				JValue* __args = stackalloc JValue [1];
				// The listener is passed by its JNI handle. Because of the other Listener
				// overload, a C# call Listener(null) does not compile without a cast to choose
				// between them.
				__args [0] = new JValue (listener);
				global::Calratix.BottomSheetActions.BottomSheet.Builder __ret;
				if (GetType () == ThresholdType)
					__ret= global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet.Builder> (JNIEnv.CallObjectMethod (Handle, id_listener_Landroid_content_DialogInterface_OnClickListener_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet.Builder> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "listener", "(Landroid/content/DialogInterface$OnClickListener;)Lcom/calratix/bottomsheet/BottomSheet$Builder;"), __args), JniHandleOwnership.TransferLocalRef);
				// Keeps the managed listener alive until Java has returned, since __args holds
				// only its raw handle.
				GC.KeepAlive (listener);
				return __ret;
			}

			/// <summary>
			/// Callback and ID for the listener overload that takes a
			/// MenuItem.OnMenuItemClickListener.
			/// </summary>
			static Delegate cb_listener_Landroid_view_MenuItem_OnMenuItemClickListener_;
			static IntPtr id_listener_Landroid_view_MenuItem_OnMenuItemClickListener_;
			/// <summary>
			/// Named by the Register attribute on Listener(IMenuItemOnMenuItemClickListener).
			/// </summary>
			static Delegate GetListener_Landroid_view_MenuItem_OnMenuItemClickListener_Handler ()
			{
				if (cb_listener_Landroid_view_MenuItem_OnMenuItemClickListener_ == null)
					cb_listener_Landroid_view_MenuItem_OnMenuItemClickListener_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Listener_Landroid_view_MenuItem_OnMenuItemClickListener_);
				return cb_listener_Landroid_view_MenuItem_OnMenuItemClickListener_;
			}

			/// <summary>
			/// Resolves the Builder and the listener without taking ownership of either reference,
			/// then calls the managed overload that matches the Java signature.
			/// </summary>
			static IntPtr n_Listener_Landroid_view_MenuItem_OnMenuItemClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
			{
				global::Calratix.BottomSheetActions.BottomSheet.Builder __this = global::Java.Lang.Object.GetObject<global::Calratix.BottomSheetActions.BottomSheet.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Wrapped as the managed IMenuItemOnMenuItemClickListener interface, so overload
				// resolution picks the MenuItem variant below.
				global::Android.Views.IMenuItemOnMenuItemClickListener listener = global::Java.Lang.Object.GetObject<global::Android.Views.IMenuItemOnMenuItemClickListener> (native_listener, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Listener (listener));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.calratix.bottomsheet']/class[@name='BottomSheet.Builder']/method[@name='listener' and count(parameter)=1 and parameter[1][@type='android.view.MenuItem.OnMenuItemClickListener']]"
			[Register ("listener", "(Landroid/view/MenuItem$OnMenuItemClickListener;)Lcom/calratix/bottomsheet/BottomSheet$Builder;", "GetListener_Landroid_view_MenuItem_OnMenuItemClickListener_Handler")]
			public virtual unsafe BottomSheet.Builder Listener (global::Android.Views.IMenuItemOnMenuItemClickListener listener)
			{
				// Looked up with the MenuItem$OnMenuItemClickListener signature; the two listener
				// overloads keep separate cached IDs.
				if (id_listener_Landroid_view_MenuItem_OnMenuItemClickListener_ == IntPtr.Zero)
					id_listener_Landroid_view_MenuItem_OnMenuItemClickListener_ = JNIEnv.GetMethodID (class_ref, "listener", "(Landroid/view/MenuItem$OnMenuItemClickListener;)Lcom/calratix/bottomsheet/BottomSheet$Builder;");
				JValue* __args = stackalloc JValue [1];
				// Passed by JNI handle, like the dialog listener above.
				__args [0] = new JValue (listener);
				global::Calratix.BottomSheetActions.BottomSheet.Builder __ret;
				if (GetType () == ThresholdType)
					__ret= global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet.Builder> (JNIEnv.CallObjectMethod (Handle, id_listener_Landroid_view_MenuItem_OnMenuItemClickListener_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet.Builder> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "listener", "(Landroid/view/MenuItem$OnMenuItemClickListener;)Lcom/calratix/bottomsheet/BottomSheet$Builder;"), __args), JniHandleOwnership.TransferLocalRef);
				// The listener must stay reachable until the JNI call returns, because Java has
				// only the handle in __args.
				GC.KeepAlive (listener);
				return __ret;
			}

			/// <summary>
			/// Callback and ID for the Builder's setOnDismissListener, which returns a Builder
			/// rather than void.
			/// </summary>
			static Delegate cb_setOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_;
			static IntPtr id_setOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_;
			/// <summary>
			/// Named by the Register attribute on SetOnDismissListener; builds its delegate once.
			/// </summary>
			static Delegate GetSetOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_Handler ()
			{
				if (cb_setOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_ == null)
					cb_setOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_);
				return cb_setOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_;
			}

			/// <summary>
			/// Wraps the Builder and the dismiss listener without owning their references, then
			/// forwards to the managed method.
			/// </summary>
			static IntPtr n_SetOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
			{
				global::Calratix.BottomSheetActions.BottomSheet.Builder __this = global::Java.Lang.Object.GetObject<global::Calratix.BottomSheetActions.BottomSheet.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Android.Content.IDialogInterfaceOnDismissListener listener = global::Java.Lang.Object.GetObject<global::Android.Content.IDialogInterfaceOnDismissListener> (native_listener, JniHandleOwnership.DoNotTransfer);
				// The Builder returned by the managed method goes back to Java as a fresh local
				// reference.
				return JNIEnv.ToLocalJniHandle (__this.SetOnDismissListener (listener));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.calratix.bottomsheet']/class[@name='BottomSheet.Builder']/method[@name='setOnDismissListener' and count(parameter)=1 and parameter[1][@type='android.content.DialogInterface.OnDismissListener']]"
			[Register ("setOnDismissListener", "(Landroid/content/DialogInterface$OnDismissListener;)Lcom/calratix/bottomsheet/BottomSheet$Builder;", "GetSetOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_Handler")]
			public virtual unsafe BottomSheet.Builder SetOnDismissListener (global::Android.Content.IDialogInterfaceOnDismissListener listener)
			{
				// Resolved against Builder's class, using the full signature with the Builder
				// return type.
				if (id_setOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_ == IntPtr.Zero)
					id_setOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_ = JNIEnv.GetMethodID (class_ref, "setOnDismissListener", "(Landroid/content/DialogInterface$OnDismissListener;)Lcom/calratix/bottomsheet/BottomSheet$Builder;");
				JValue* __args = stackalloc JValue [1];
				// The dismiss listener is passed by its handle, with the result held in __ret so
				// the listener can be kept alive afterwards.
				__args [0] = new JValue (listener);
				global::Calratix.BottomSheetActions.BottomSheet.Builder __ret;
				if (GetType () == ThresholdType)
					__ret= global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet.Builder> (JNIEnv.CallObjectMethod (Handle, id_setOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet.Builder> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setOnDismissListener", "(Landroid/content/DialogInterface$OnDismissListener;)Lcom/calratix/bottomsheet/BottomSheet$Builder;"), __args), JniHandleOwnership.TransferLocalRef);
				// Holds the listener past the JNI call so its handle stays valid while Java uses
				// it.
				GC.KeepAlive (listener);
				return __ret;
			}

			/// <summary>
			/// Callback and ID for the single-int sheet overload. Builder has six sheet overloads,
			/// four of them bound to Java and two that take C# strings.
			/// </summary>
			static Delegate cb_sheet_I;
			static IntPtr id_sheet_I;
			/// <summary>
			/// Named by the Register attribute on Sheet(int); built once.
			/// </summary>
			static Delegate GetSheet_IHandler ()
			{
				if (cb_sheet_I == null)
					cb_sheet_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_Sheet_I);
				return cb_sheet_I;
			}

			/// <summary>
			/// Forwards menuRes from Java to the managed Sheet(int), which may be overridden.
			/// </summary>
			static IntPtr n_Sheet_I (IntPtr jnienv, IntPtr native__this, int menuRes)
			{
				global::Calratix.BottomSheetActions.BottomSheet.Builder __this = global::Java.Lang.Object.GetObject<global::Calratix.BottomSheetActions.BottomSheet.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Sheet (menuRes));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.calratix.bottomsheet']/class[@name='BottomSheet.Builder']/method[@name='sheet' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("sheet", "(I)Lcom/calratix/bottomsheet/BottomSheet$Builder;", "GetSheet_IHandler")]
			public virtual unsafe BottomSheet.Builder Sheet (int menuRes)
			{
				// Resolved with the (I) signature. Each sheet overload caches its own ID because
				// each has a distinct JNI signature.
				if (id_sheet_I == IntPtr.Zero)
					id_sheet_I = JNIEnv.GetMethodID (class_ref, "sheet", "(I)Lcom/calratix/bottomsheet/BottomSheet$Builder;");

				JValue* __args = stackalloc JValue [1];
				// menuRes passes unchecked as a Java int.
				__args [0] = new JValue (menuRes);
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet.Builder> (JNIEnv.CallObjectMethod (Handle, id_sheet_I, __args), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet.Builder> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "sheet", "(I)Lcom/calratix/bottomsheet/BottomSheet$Builder;"), __args), JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Callback and ID for the sheet overload that takes an int, a Drawable and a
			/// CharSequence.
			/// </summary>
			static Delegate cb_sheet_ILandroid_graphics_drawable_Drawable_Ljava_lang_CharSequence_;
			static IntPtr id_sheet_ILandroid_graphics_drawable_Drawable_Ljava_lang_CharSequence_;
			/// <summary>
			/// Named by the Register attribute on the Drawable and CharSequence overload of Sheet;
			/// the Func type lists the int and two object handles.
			/// </summary>
			static Delegate GetSheet_ILandroid_graphics_drawable_Drawable_Ljava_lang_CharSequence_Handler ()
			{
				if (cb_sheet_ILandroid_graphics_drawable_Drawable_Ljava_lang_CharSequence_ == null)
					cb_sheet_ILandroid_graphics_drawable_Drawable_Ljava_lang_CharSequence_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr, IntPtr, IntPtr>) n_Sheet_ILandroid_graphics_drawable_Drawable_Ljava_lang_CharSequence_);
				return cb_sheet_ILandroid_graphics_drawable_Drawable_Ljava_lang_CharSequence_;
			}

			/// <summary>
			/// Each incoming object reference is owned by the Java caller, so each is wrapped with
			/// DoNotTransfer before forwarding.
			/// </summary>
			static IntPtr n_Sheet_ILandroid_graphics_drawable_Drawable_Ljava_lang_CharSequence_ (IntPtr jnienv, IntPtr native__this, int id, IntPtr native_iconRes, IntPtr native_text)
			{
				global::Calratix.BottomSheetActions.BottomSheet.Builder __this = global::Java.Lang.Object.GetObject<global::Calratix.BottomSheetActions.BottomSheet.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Despite the name iconRes, this parameter is a Drawable object here, not an int.
				global::Android.Graphics.Drawables.Drawable iconRes = global::Java.Lang.Object.GetObject<global::Android.Graphics.Drawables.Drawable> (native_iconRes, JniHandleOwnership.DoNotTransfer);
				// The text reference is surfaced as ICharSequence so it matches the bound
				// overload, not the string one.
				global::Java.Lang.ICharSequence text = global::Java.Lang.Object.GetObject<global::Java.Lang.ICharSequence> (native_text, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Sheet (id, iconRes, text));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.calratix.bottomsheet']/class[@name='BottomSheet.Builder']/method[@name='sheet' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='android.graphics.drawable.Drawable'] and parameter[3][@type='java.lang.CharSequence']]"
			[Register ("sheet", "(ILandroid/graphics/drawable/Drawable;Ljava/lang/CharSequence;)Lcom/calratix/bottomsheet/BottomSheet$Builder;", "GetSheet_ILandroid_graphics_drawable_Drawable_Ljava_lang_CharSequence_Handler")]
			public virtual unsafe BottomSheet.Builder Sheet (int id, global::Android.Graphics.Drawables.Drawable iconRes, global::Java.Lang.ICharSequence text)
			{
				// Looked up with the three-part
				// (ILandroid/graphics/drawable/Drawable;Ljava/lang/CharSequence;) signature.
				if (id_sheet_ILandroid_graphics_drawable_Drawable_Ljava_lang_CharSequence_ == IntPtr.Zero)
					id_sheet_ILandroid_graphics_drawable_Drawable_Ljava_lang_CharSequence_ = JNIEnv.GetMethodID (class_ref, "sheet", "(ILandroid/graphics/drawable/Drawable;Ljava/lang/CharSequence;)Lcom/calratix/bottomsheet/BottomSheet$Builder;");
				// ToLocalJniHandle creates a local reference that this method owns. The finally
				// block deletes it on every exit, including when the Java call throws.
				IntPtr native_text = CharSequence.ToLocalJniHandle (text);
				try {
					// Three slots, in Java parameter order: the int id, the drawable handle, then
					// the text's local reference.
					JValue* __args = stackalloc JValue [3];
					__args [0] = new JValue (id);
					__args [1] = new JValue (iconRes);
					__args [2] = new JValue (native_text);
					global::Calratix.BottomSheetActions.BottomSheet.Builder __ret;
					// Both branches read the same __args. Subclasses resolve the ID against
					// ThresholdClass and call it nonvirtually.
					if (GetType () == ThresholdType)
						__ret= global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet.Builder> (JNIEnv.CallObjectMethod (Handle, id_sheet_ILandroid_graphics_drawable_Drawable_Ljava_lang_CharSequence_, __args), JniHandleOwnership.TransferLocalRef);
					else
						__ret = global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet.Builder> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "sheet", "(ILandroid/graphics/drawable/Drawable;Ljava/lang/CharSequence;)Lcom/calratix/bottomsheet/BottomSheet$Builder;"), __args), JniHandleOwnership.TransferLocalRef);
					// Both managed arguments are held until after Java has returned; the text's
					// own local reference is released separately in finally.
					GC.KeepAlive (iconRes);
					GC.KeepAlive (text);
					return __ret;
				} finally {
					// Releases only the local reference created above; the managed text object
					// stays untouched.
					JNIEnv.DeleteLocalRef (native_text);
				}
			}

			/// <summary>
			/// Convenience overload for C# strings. It wraps text in a temporary Java String, calls
			/// the CharSequence overload, and disposes the wrapper. A null text passes through as
			/// null, although Sheet(id, icon, null) needs a cast to pick an overload.
			/// </summary>
			public BottomSheet.Builder Sheet (int id, global::Android.Graphics.Drawables.Drawable iconRes, string text)
			{
				// A new Java String is created on every call; nothing is cached between calls.
				global::Java.Lang.String jls_text = text == null ? null : new global::Java.Lang.String (text);
				var __ret = Sheet (id, iconRes, jls_text);
				// The wrapper is disposed once the Java call has returned, because Java received
				// its own local reference created inside the CharSequence overload.
				if (jls_text != null)
					jls_text.Dispose ();
				return __ret;
			}

			/// <summary>
			/// Callback and ID for the sheet overload taking two ints.
			/// </summary>
			static Delegate cb_sheet_II;
			static IntPtr id_sheet_II;
			/// <summary>
			/// Named by the Register attribute on Sheet(int, int); built once.
			/// </summary>
			static Delegate GetSheet_IIHandler ()
			{
				if (cb_sheet_II == null)
					cb_sheet_II = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int, IntPtr>) n_Sheet_II);
				return cb_sheet_II;
			}

			/// <summary>
			/// Both ints come straight from Java, so only the Builder peer is resolved.
			/// </summary>
			static IntPtr n_Sheet_II (IntPtr jnienv, IntPtr native__this, int id, int textRes)
			{
				global::Calratix.BottomSheetActions.BottomSheet.Builder __this = global::Java.Lang.Object.GetObject<global::Calratix.BottomSheetActions.BottomSheet.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Sheet (id, textRes));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.calratix.bottomsheet']/class[@name='BottomSheet.Builder']/method[@name='sheet' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
			[Register ("sheet", "(II)Lcom/calratix/bottomsheet/BottomSheet$Builder;", "GetSheet_IIHandler")]
			public virtual unsafe BottomSheet.Builder Sheet (int id, int textRes)
			{
				// Resolved with the (II) signature, which keeps it apart from the int plus
				// CharSequence overload.
				if (id_sheet_II == IntPtr.Zero)
					id_sheet_II = JNIEnv.GetMethodID (class_ref, "sheet", "(II)Lcom/calratix/bottomsheet/BottomSheet$Builder;");

				// Two int slots in Java order: id first, then textRes.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (id);
				// textRes passes to Java unchanged; this code does not check it.
				__args [1] = new JValue (textRes);
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet.Builder> (JNIEnv.CallObjectMethod (Handle, id_sheet_II, __args), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet.Builder> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "sheet", "(II)Lcom/calratix/bottomsheet/BottomSheet$Builder;"), __args), JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Callback and ID for the sheet overload taking three ints.
			/// </summary>
			static Delegate cb_sheet_III;
			static IntPtr id_sheet_III;
			/// <summary>
			/// Named by the Register attribute on Sheet(int, int, int).
			/// </summary>
			static Delegate GetSheet_IIIHandler ()
			{
				if (cb_sheet_III == null)
					cb_sheet_III = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int, int, IntPtr>) n_Sheet_III);
				return cb_sheet_III;
			}

			/// <summary>
			/// All three arguments arrive as ints; only the Builder peer is looked up.
			/// </summary>
			static IntPtr n_Sheet_III (IntPtr jnienv, IntPtr native__this, int id, int iconRes, int textRes)
			{
				global::Calratix.BottomSheetActions.BottomSheet.Builder __this = global::Java.Lang.Object.GetObject<global::Calratix.BottomSheetActions.BottomSheet.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Sheet (id, iconRes, textRes));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.calratix.bottomsheet']/class[@name='BottomSheet.Builder']/method[@name='sheet' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
			[Register ("sheet", "(III)Lcom/calratix/bottomsheet/BottomSheet$Builder;", "GetSheet_IIIHandler")]
			public virtual unsafe BottomSheet.Builder Sheet (int id, int iconRes, int textRes)
			{
				// Resolved once with the (III) signature.
				if (id_sheet_III == IntPtr.Zero)
					id_sheet_III = JNIEnv.GetMethodID (class_ref, "sheet", "(III)Lcom/calratix/bottomsheet/BottomSheet$Builder;");

				// Three int slots in Java parameter order: id, iconRes, textRes.
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (id);
				__args [1] = new JValue (iconRes);
				__args [2] = new JValue (textRes);
				// Without object arguments, no KeepAlive or local-reference cleanup is needed;
				// only the dispatch choice remains.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet.Builder> (JNIEnv.CallObjectMethod (Handle, id_sheet_III, __args), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet.Builder> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "sheet", "(III)Lcom/calratix/bottomsheet/BottomSheet$Builder;"), __args), JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Callback and ID for the sheet overload taking an int and a CharSequence.
			/// </summary>
			static Delegate cb_sheet_ILjava_lang_CharSequence_;
			static IntPtr id_sheet_ILjava_lang_CharSequence_;
			/// <summary>
			/// Named by the Register attribute on Sheet(int, ICharSequence).
			/// </summary>
			static Delegate GetSheet_ILjava_lang_CharSequence_Handler ()
			{
				if (cb_sheet_ILjava_lang_CharSequence_ == null)
					cb_sheet_ILjava_lang_CharSequence_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr, IntPtr>) n_Sheet_ILjava_lang_CharSequence_);
				return cb_sheet_ILjava_lang_CharSequence_;
			}

			/// <summary>
			/// The text arrives as a Java reference the caller owns and is wrapped without taking
			/// ownership.
			/// </summary>
			static IntPtr n_Sheet_ILjava_lang_CharSequence_ (IntPtr jnienv, IntPtr native__this, int id, IntPtr native_text)
			{
				global::Calratix.BottomSheetActions.BottomSheet.Builder __this = global::Java.Lang.Object.GetObject<global::Calratix.BottomSheetActions.BottomSheet.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Exposed as ICharSequence so the call binds to the bound overload rather than to
				// Sheet(int, string).
				global::Java.Lang.ICharSequence text = global::Java.Lang.Object.GetObject<global::Java.Lang.ICharSequence> (native_text, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Sheet (id, text));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.calratix.bottomsheet']/class[@name='BottomSheet.Builder']/method[@name='sheet' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='java.lang.CharSequence']]"
			[Register ("sheet", "(ILjava/lang/CharSequence;)Lcom/calratix/bottomsheet/BottomSheet$Builder;", "GetSheet_ILjava_lang_CharSequence_Handler")]
			public virtual unsafe BottomSheet.Builder Sheet (int id, global::Java.Lang.ICharSequence text)
			{
				// Looked up with the (ILjava/lang/CharSequence;) signature, distinct from the (II)
				// overload.
				if (id_sheet_ILjava_lang_CharSequence_ == IntPtr.Zero)
					id_sheet_ILjava_lang_CharSequence_ = JNIEnv.GetMethodID (class_ref, "sheet", "(ILjava/lang/CharSequence;)Lcom/calratix/bottomsheet/BottomSheet$Builder;");
				// This method owns the local reference to the text and must free it; the
				// try/finally guarantees that.
				IntPtr native_text = CharSequence.ToLocalJniHandle (text);
				try {
					// Two slots: the id, then the local reference to the text.
					JValue* __args = stackalloc JValue [2];
					__args [0] = new JValue (id);
					__args [1] = new JValue (native_text);
					global::Calratix.BottomSheetActions.BottomSheet.Builder __ret;
					// For the exact type the cached ID is used. A subclass looks up
					// BottomSheet$Builder's sheet through ThresholdClass and calls it
					// nonvirtually.
					if (GetType () == ThresholdType)
						__ret= global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet.Builder> (JNIEnv.CallObjectMethod (Handle, id_sheet_ILjava_lang_CharSequence_, __args), JniHandleOwnership.TransferLocalRef);
					else
						__ret = global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet.Builder> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "sheet", "(ILjava/lang/CharSequence;)Lcom/calratix/bottomsheet/BottomSheet$Builder;"), __args), JniHandleOwnership.TransferLocalRef);
					// Keeps the managed text alive until Java has returned, even though Java
					// already holds its own local reference.
					GC.KeepAlive (text);
					return __ret;
				} finally {
					// Deletes the local reference made by CharSequence.ToLocalJniHandle, whether
					// or not the call succeeded.
					JNIEnv.DeleteLocalRef (native_text);
				}
			}

			/// <summary>
			/// String convenience overload: wraps text in a temporary Java String and forwards to
			/// Sheet(int, ICharSequence). A null text passes null through, but Sheet(id, null)
			/// needs a cast to compile.
			/// </summary>
			public BottomSheet.Builder Sheet (int id, string text)
			{
				// A new Java String is allocated per call.
				global::Java.Lang.String jls_text = text == null ? null : new global::Java.Lang.String (text);
				var __ret = Sheet (id, jls_text);
				// Disposes the temporary wrapper once Java has returned from the call.
				if (jls_text != null)
					jls_text.Dispose ();
				return __ret;
			}

			/// <summary>
			/// Callback and ID for show, which returns a BottomSheet, not a Builder, so it ends a
			/// chain the way Build does.
			/// </summary>
			static Delegate cb_show;
			static IntPtr id_show;
			/// <summary>
			/// Named by the Register attribute on Show; built once.
			/// </summary>
			static Delegate GetShowHandler ()
			{
				if (cb_show == null)
					cb_show = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Show);
				return cb_show;
			}

			/// <summary>
			/// Forwards a Java call of show to the managed Show and returns the resulting sheet as
			/// a new local reference.
			/// </summary>
			static IntPtr n_Show (IntPtr jnienv, IntPtr native__this)
			{
				global::Calratix.BottomSheetActions.BottomSheet.Builder __this = global::Java.Lang.Object.GetObject<global::Calratix.BottomSheetActions.BottomSheet.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Show ());
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.calratix.bottomsheet']/class[@name='BottomSheet.Builder']/method[@name='show' and count(parameter)=0]"
			[Register ("show", "()Lcom/calratix/bottomsheet/BottomSheet;", "GetShowHandler")]
			public virtual BottomSheet Show ()
			{
				// Resolved with the BottomSheet return type in its signature.
				if (id_show == IntPtr.Zero)
					id_show = JNIEnv.GetMethodID (class_ref, "show", "()Lcom/calratix/bottomsheet/BottomSheet;");

				// The returned reference is wrapped with TransferLocalRef; a subclass uses the
				// nonvirtual path so its override can call base.Show safely.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet> (JNIEnv.CallObjectMethod (Handle, id_show), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "show", "()Lcom/calratix/bottomsheet/BottomSheet;")), JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Callback and ID for the title overload taking an int.
			/// </summary>
			static Delegate cb_title_I;
			static IntPtr id_title_I;
			/// <summary>
			/// Named by the Register attribute on Title(int).
			/// </summary>
			static Delegate GetTitle_IHandler ()
			{
				if (cb_title_I == null)
					cb_title_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_Title_I);
				return cb_title_I;
			}

			/// <summary>
			/// textRes is a plain int; only the Builder peer is resolved.
			/// </summary>
			static IntPtr n_Title_I (IntPtr jnienv, IntPtr native__this, int textRes)
			{
				global::Calratix.BottomSheetActions.BottomSheet.Builder __this = global::Java.Lang.Object.GetObject<global::Calratix.BottomSheetActions.BottomSheet.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Title (textRes));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.calratix.bottomsheet']/class[@name='BottomSheet.Builder']/method[@name='title' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("title", "(I)Lcom/calratix/bottomsheet/BottomSheet$Builder;", "GetTitle_IHandler")]
			public virtual unsafe BottomSheet.Builder Title (int textRes)
			{
				// Resolved with the (I) signature, separate from the CharSequence overload.
				if (id_title_I == IntPtr.Zero)
					id_title_I = JNIEnv.GetMethodID (class_ref, "title", "(I)Lcom/calratix/bottomsheet/BottomSheet$Builder;");

				JValue* __args = stackalloc JValue [1];
				// textRes passes unchecked to Java.
				__args [0] = new JValue (textRes);
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet.Builder> (JNIEnv.CallObjectMethod (Handle, id_title_I, __args), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet.Builder> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "title", "(I)Lcom/calratix/bottomsheet/BottomSheet$Builder;"), __args), JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Callback and ID for the title overload taking a CharSequence.
			/// </summary>
			static Delegate cb_title_Ljava_lang_CharSequence_;
			static IntPtr id_title_Ljava_lang_CharSequence_;
			/// <summary>
			/// Named by the Register attribute on Title(ICharSequence); built once.
			/// </summary>
			static Delegate GetTitle_Ljava_lang_CharSequence_Handler ()
			{
				if (cb_title_Ljava_lang_CharSequence_ == null)
					cb_title_Ljava_lang_CharSequence_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Title_Ljava_lang_CharSequence_);
				return cb_title_Ljava_lang_CharSequence_;
			}

			/// <summary>
			/// The text is wrapped as ICharSequence without owning the Java caller's reference,
			/// then the managed overload is called.
			/// </summary>
			static IntPtr n_Title_Ljava_lang_CharSequence_ (IntPtr jnienv, IntPtr native__this, IntPtr native_text)
			{
				global::Calratix.BottomSheetActions.BottomSheet.Builder __this = global::Java.Lang.Object.GetObject<global::Calratix.BottomSheetActions.BottomSheet.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Java.Lang.ICharSequence text = global::Java.Lang.Object.GetObject<global::Java.Lang.ICharSequence> (native_text, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Title (text));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.calratix.bottomsheet']/class[@name='BottomSheet.Builder']/method[@name='title' and count(parameter)=1 and parameter[1][@type='java.lang.CharSequence']]"
			[Register ("title", "(Ljava/lang/CharSequence;)Lcom/calratix/bottomsheet/BottomSheet$Builder;", "GetTitle_Ljava_lang_CharSequence_Handler")]
			public virtual unsafe BottomSheet.Builder Title (global::Java.Lang.ICharSequence text)
			{
				// Looked up with the (Ljava/lang/CharSequence;) signature.
				if (id_title_Ljava_lang_CharSequence_ == IntPtr.Zero)
					id_title_Ljava_lang_CharSequence_ = JNIEnv.GetMethodID (class_ref, "title", "(Ljava/lang/CharSequence;)Lcom/calratix/bottomsheet/BottomSheet$Builder;");
				// This method owns the local reference to the text and releases it in finally.
				IntPtr native_text = CharSequence.ToLocalJniHandle (text);
				try {
					JValue* __args = stackalloc JValue [1];
					// The single slot holds the text's local reference, not the managed wrapper's
					// own handle.
					__args [0] = new JValue (native_text);
					global::Calratix.BottomSheetActions.BottomSheet.Builder __ret;
					// Same dispatch rule as the other members: virtual for the exact type,
					// nonvirtual through ThresholdClass for subclasses.
					if (GetType () == ThresholdType)
						__ret= global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet.Builder> (JNIEnv.CallObjectMethod (Handle, id_title_Ljava_lang_CharSequence_, __args), JniHandleOwnership.TransferLocalRef);
					else
						__ret = global::Java.Lang.Object.GetObject<Calratix.BottomSheetActions.BottomSheet.Builder> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "title", "(Ljava/lang/CharSequence;)Lcom/calratix/bottomsheet/BottomSheet$Builder;"), __args), JniHandleOwnership.TransferLocalRef);
					// Keeps the managed text reachable until the JNI call has returned.
					GC.KeepAlive (text);
					return __ret;
				} finally {
					// Frees the local reference whether the call returned or threw.
					JNIEnv.DeleteLocalRef (native_text);
				}
			}

			/// <summary>
			/// String overload: wraps text in a temporary Java String, forwards to
			/// Title(ICharSequence), then disposes it. Title(null) needs a cast, because string and
			/// ICharSequence both accept null.
			/// </summary>
			public BottomSheet.Builder Title (string text)
			{
				// A null text gives a null wrapper, so Java receives a null title.
				global::Java.Lang.String jls_text = text == null ? null : new global::Java.Lang.String (text);
				var __ret = Title (jls_text);
				// Disposed after the call, because Java has already received its own local
				// reference.
				if (jls_text != null)
					jls_text.Dispose ();
				return __ret;
			}

		}
	}
}
