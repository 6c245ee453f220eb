// Stands in for the JVM's reference tables: each JNI handle names a Java object, which is a managed peer or an object of a stand-in Java class.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Java.Interop
{
	public static class JniHandles
	{
		static readonly object gate = new object ();
		static readonly Dictionary<IntPtr, object> targets = new Dictionary<IntPtr, object> ();
		// The managed peer made for each Java object that is not itself managed: one per enum constant, list, device...
		static readonly ConditionalWeakTable<object, IJavaObject> peers = new ConditionalWeakTable<object, IJavaObject> ();
		static long last = 0x1000;

		public static IntPtr NewRef (object target)
		{
			if (target == null)
				return IntPtr.Zero;
			lock (gate) {
				var handle = new IntPtr (++last);
				targets [handle] = target;
				return handle;
			}
		}

		public static object Target (IntPtr handle)
		{
			if (handle == IntPtr.Zero)
				return null;
			lock (gate)
				return targets.TryGetValue (handle, out var target) ? target : throw new ArgumentException ($"JNI reference 0x{handle:x} is not valid");
		}

		public static void DeleteRef (IntPtr handle)
		{
			lock (gate)
				targets.Remove (handle);
		}

		public static void Release (IntPtr handle, JniHandleOwnership transfer)
		{
			if (transfer != JniHandleOwnership.DoNotTransfer)
				DeleteRef (handle);
		}

		// The Java object behind a managed object: its handle's target, or the object itself while it has no handle.
		public static object JavaSide (IJavaObject value)
		{
			if (value == null)
				return null;
			var handle = value.Handle;
			return handle == IntPtr.Zero ? value : Target (handle);
		}

		public static IJavaObject PeerOf (object target)
		{
			lock (gate)
				return target != null && peers.TryGetValue (target, out var peer) ? peer : null;
		}

		// The Java object of a Java class generated for a managed class, until its managed peer attaches and becomes it.
		internal sealed class Unbound { }

		// Gives a peer the handle it keeps: the one handed over, or a new one when the caller keeps its own.
		internal static IntPtr Attach (IJavaObject peer, IntPtr handle, JniHandleOwnership transfer)
		{
			if (handle == IntPtr.Zero)
				return IntPtr.Zero;
			var target = Target (handle);
			if (target is Unbound)
				lock (gate)
					targets [handle] = target = peer;
			if (transfer == JniHandleOwnership.DoNotTransfer)
				handle = NewRef (target);
			lock (gate)
				if (!ReferenceEquals (target, peer) && !peers.TryGetValue (target, out _))
					peers.Add (target, peer);
			return handle;
		}

		internal static void Detach (IJavaObject peer, IntPtr handle)
		{
			if (handle == IntPtr.Zero)
				return;
			lock (gate) {
				if (targets.TryGetValue (handle, out var target) && peers.TryGetValue (target, out var p) && ReferenceEquals (p, peer))
					peers.Remove (target);
				targets.Remove (handle);
			}
		}
	}
}
