// Stands in for java.lang.Object as Mono.Android binds it: a managed peer holding a JNI handle of the stand-in's handle table.
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
	[Register ("java/lang/Object", DoNotGenerateAcw = true)]
	public class Object : IJavaObject, IJavaPeerable, IDisposable
	{
		static readonly JniPeerMembers _members = new XAPeerMembers ("java/lang/Object", typeof (Object));

		IntPtr handle;
		bool adoptable;

		// An object made in C# is its own Java object.
		public Object ()
		{
			handle = JniHandles.NewRef (this);
		}

		// A bound class passes IntPtr.Zero and then makes its Java object; any other class becomes its own Java object on first use.
		public Object (IntPtr handle, JniHandleOwnership transfer)
		{
			if (handle != IntPtr.Zero)
				SetHandle (handle, transfer);
			else
				adoptable = ThresholdType != GetType ();
		}

		public IntPtr Handle {
			get {
				if (handle == IntPtr.Zero && adoptable) {
					adoptable = false;
					handle = JniHandles.NewRef (this);
				}
				return handle;
			}
		}

		public JniObjectReference PeerReference => new JniObjectReference (Handle);

		public virtual JniPeerMembers JniPeerMembers => _members;

		protected virtual IntPtr ThresholdClass => JniPeerMembers.JniPeerType.PeerReference.Handle;

		protected virtual Type ThresholdType => JniPeerMembers.ManagedPeerType;

		public Class Class => Class.ForJniName (JniDispatch.JniClassOf (JniHandles.JavaSide (this)));

		protected void SetHandle (IntPtr value, JniHandleOwnership transfer)
		{
			adoptable = false;
			handle = JniHandles.Attach (this, value, transfer);
		}

		public static T GetObject<T> (IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
		{
			if (handle == IntPtr.Zero)
				return null;
			var peer = (T) JniDispatch.ToManaged (JniHandles.Target (handle), typeof (T));
			JniHandles.Release (handle, transfer);
			return peer;
		}

		public static T GetObject<T> (IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
			=> GetObject<T> (handle, transfer);

		public override string ToString ()
		{
			var target = JniHandles.JavaSide (this);
			return ReferenceEquals (target, this) ? base.ToString () : target.ToString ();
		}

		public void Dispose ()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		}

		protected virtual void Dispose (bool disposing)
		{
			adoptable = false;
			JniHandles.Detach (this, handle);
			handle = IntPtr.Zero;
		}

		public static implicit operator Object (int value) => new Integer (value);
		public static implicit operator Object (string value) => value == null ? null : new String (value);
		public static explicit operator int (Object value) => ((Integer) value).IntValue ();
		public static explicit operator string (Object value) => value?.ToString ();
	}
}
