// Stands in for Android.Runtime of Mono.Android: handle ownership, the Register attribute, IJavaObject and the small attributes bindings carry.
using System;
using System.Collections.Generic;
using Java.Interop;

namespace Android.Runtime
{
	public enum JniHandleOwnership
	{
		DoNotTransfer = 0,
		TransferLocalRef = 1,
		TransferGlobalRef = 2,
	}

	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}

	// Names the Java class, method or field a managed member binds; the JNI stand-in dispatches Java calls on managed peers by it.
	[AttributeUsage (AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute (string name) { Name = name; }
		public RegisterAttribute (string name, string signature, string connector) { Name = name; Signature = signature; Connector = connector; }

		public string Name { get; }
		public string Signature { get; set; }
		public string Connector { get; set; }
		public bool DoNotGenerateAcw { get; set; }
		public int ApiSince { get; set; }
	}

	[AttributeUsage (AttributeTargets.All)]
	public sealed class PreserveAttribute : Attribute
	{
		public bool AllMembers;
		public bool Conditional;
	}

	[AttributeUsage (AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
	public sealed class GeneratedEnumAttribute : Attribute { }

	[AttributeUsage (AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue)]
	public sealed class IntDefinitionAttribute : Attribute
	{
		public IntDefinitionAttribute (string constantMember) { ConstantMember = constantMember; }
		public string ConstantMember { get; }
		public string JniField { get; set; }
	}

	public class XAPeerMembers : JniPeerMembers
	{
		public XAPeerMembers (string jniPeerTypeName, Type managedPeerType) : base (jniPeerTypeName, managedPeerType) { }
		public XAPeerMembers (string jniPeerTypeName, Type managedPeerType, bool isInterface) : base (jniPeerTypeName, managedPeerType) { }
	}

	public static class JNINativeWrapper
	{
		// Java calls reach managed peers by reflection (JniDispatch), so the marshal delegate is used as it is.
		public static Delegate CreateDelegate (Delegate dlg) => dlg;
	}

	public static class Extensions
	{
		public static TResult JavaCast<TResult> (this IJavaObject instance) where TResult : class, IJavaObject
		{
			if (instance == null || instance is TResult r)
				return (TResult) instance;
			return (TResult) JniDispatch.ToManaged (JniHandles.JavaSide (instance), typeof (TResult));
		}
	}

	// Converts between a Java list handle and a managed list of T.
	public class JavaList<T>
	{
		public static IList<T> FromJniHandle (IntPtr handle, JniHandleOwnership transfer)
		{
			var list = (IList<T>) JniDispatch.ToManaged (JniHandles.Target (handle), typeof (IList<T>));
			JniHandles.Release (handle, transfer);
			return list;
		}

		public static IntPtr ToLocalJniHandle (IList<T> items) => JniHandles.NewRef (JniDispatch.ToJava (items));
	}

	// The handler the app hooks for exceptions that reach the main loop; the looper raises it before the exception goes on.
	public static class AndroidEnvironment
	{
		public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

		public static bool RaiseUnhandled (Exception e)
		{
			var args = new RaiseThrowableEventArgs (e);
			UnhandledExceptionRaiser?.Invoke (null, args);
			return args.Handled;
		}
	}

	public class RaiseThrowableEventArgs : EventArgs
	{
		public RaiseThrowableEventArgs (Exception e) { Exception = e; }
		public Exception Exception { get; }
		public bool Handled { get; set; }
	}
}
