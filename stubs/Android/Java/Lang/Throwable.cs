// Stands in for java.lang.Throwable and the exceptions the project catches: .NET exceptions that are also Java objects.
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
	[Register ("java/lang/Throwable", DoNotGenerateAcw = true)]
	public class Throwable : System.Exception, IJavaObject, IJavaPeerable
	{
		static readonly JniPeerMembers _members = new XAPeerMembers ("java/lang/Throwable", typeof (Throwable));

		IntPtr handle;

		public Throwable () : this (null, (Throwable) null) { }
		public Throwable (string message) : this (message, (Throwable) null) { }
		public Throwable (string message, Throwable cause) : base (message, cause)
		{
			handle = JniHandles.NewRef (this);
		}

		public Throwable (IntPtr handle, JniHandleOwnership transfer)
		{
			this.handle = handle == IntPtr.Zero ? JniHandles.NewRef (this) : JniHandles.Attach (this, handle, transfer);
		}

		public IntPtr Handle => handle;
		public JniObjectReference PeerReference => new JniObjectReference (handle);
		public virtual JniPeerMembers JniPeerMembers => _members;
		protected virtual IntPtr ThresholdClass => JniPeerMembers.JniPeerType.PeerReference.Handle;
		protected virtual Type ThresholdType => JniPeerMembers.ManagedPeerType;

		public Throwable Cause => InnerException as Throwable;

		// A .NET exception handed to Java code (Crashlytics and the like) keeps its message and stack text.
		public static Throwable FromException (System.Exception e)
			=> e as Throwable ?? new Throwable ($"{e.GetType ().FullName}: {e.Message}\n{e.StackTrace}");

		public void Dispose ()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		}

		protected virtual void Dispose (bool disposing)
		{
			JniHandles.Detach (this, handle);
			handle = IntPtr.Zero;
		}
	}

	[Register ("java/lang/Exception", DoNotGenerateAcw = true)]
	public class Exception : Throwable
	{
		public Exception () { }
		public Exception (string message) : base (message) { }
		/// <summary>
		/// The message here is the cause's own message, whereas Java's Exception(Throwable) takes
		/// cause.toString(), which puts the cause's class name in front; a null cause gives a null
		/// message in both.
		/// </summary>
		public Exception (Throwable cause) : base (cause?.Message, cause) { }
		public Exception (string message, Throwable cause) : base (message, cause) { }
		public Exception (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }
	}

	[Register ("java/lang/RuntimeException", DoNotGenerateAcw = true)]
	public class RuntimeException : Exception
	{
		public RuntimeException () { }
		public RuntimeException (string message) : base (message) { }
		public RuntimeException (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }
	}

	[Register ("java/lang/OutOfMemoryError", DoNotGenerateAcw = true)]
	public class OutOfMemoryError : Throwable
	{
		public OutOfMemoryError () { }
		public OutOfMemoryError (string message) : base (message) { }
	}
}

namespace Java.IO
{
	[Register ("java/io/IOException", DoNotGenerateAcw = true)]
	public class IOException : Java.Lang.Exception
	{
		public IOException () { }
		public IOException (string message) : base (message) { }
		public IOException (string message, Java.Lang.Throwable cause) : base (message, cause) { }
		public IOException (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }
	}
}
