// Stands in for Java.Interop: references, argument values and JniPeerMembers, whose calls by JNI name and signature go to JniDispatch.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Android.Runtime;

namespace Java.Interop
{
	public interface IJavaPeerable
	{
		JniObjectReference PeerReference { get; }
		JniPeerMembers JniPeerMembers { get; }
	}

	public struct JniObjectReference
	{
		public JniObjectReference (IntPtr handle) { Handle = handle; }
		public IntPtr Handle { get; }
	}

	[StructLayout (LayoutKind.Explicit)]
	public struct JniArgumentValue
	{
		[FieldOffset (0)] internal bool z;
		[FieldOffset (0)] internal int i;
		[FieldOffset (0)] internal long j;
		[FieldOffset (0)] internal float f;
		[FieldOffset (0)] internal double d;
		[FieldOffset (0)] internal IntPtr l;

		/// <summary>
		/// Only bool, int, long and IntPtr constructors exist here, though the union also lays out
		/// f and d; Java.Interop also has float, double and reference constructors, so outside code
		/// has no way here to pass a float or double argument.
		/// </summary>
		public JniArgumentValue (bool value) : this () { z = value; }
		public JniArgumentValue (int value) : this () { i = value; }
		public JniArgumentValue (long value) : this () { j = value; }
		public JniArgumentValue (IntPtr value) : this () { l = value; }
	}

	public sealed class JniType
	{
		internal JniType (string name) { Name = name; }
		public string Name { get; }
		public JniObjectReference PeerReference => new JniObjectReference (Java.Lang.Class.ForJniName (Name).Handle);
	}

	public class JniPeerMembers
	{
		public JniPeerMembers (string jniPeerTypeName, Type managedPeerType)
		{
			JniPeerTypeName = jniPeerTypeName;
			ManagedPeerType = managedPeerType;
			JniPeerType = new JniType (jniPeerTypeName);
			InstanceMethods = new JniInstanceMethods (this);
			StaticMethods = new JniStaticMethods (this);
			InstanceFields = new JniInstanceFields ();
			StaticFields = new JniStaticFields (this);
		}

		public string JniPeerTypeName { get; }
		public Type ManagedPeerType { get; }
		public JniType JniPeerType { get; }
		public JniInstanceMethods InstanceMethods { get; }
		public JniStaticMethods StaticMethods { get; }
		public JniInstanceFields InstanceFields { get; }
		public JniStaticFields StaticFields { get; }

		// "name.(sig)ret" or "name.type" as the generated code writes its member ids.
		internal static (string name, string sig) Split (string encodedMember)
		{
			int dot = encodedMember.IndexOf ('.');
			return (encodedMember.Substring (0, dot), encodedMember.Substring (dot + 1));
		}
	}

	public sealed unsafe class JniInstanceMethods
	{
		readonly JniPeerMembers members;
		internal JniInstanceMethods (JniPeerMembers members) { this.members = members; }

		/// <summary>
		/// declaringType is ignored here, and the constructor always runs at once by JNI class name
		/// and signature. In Java.Interop, declaringType decides whether the object is only
		/// allocated and its constructor left to FinishCreateInstance.
		/// </summary>
		public JniObjectReference StartCreateInstance (string constructorSignature, Type declaringType, JniArgumentValue* parameters)
			=> new JniObjectReference (JniHandles.NewRef (JniDispatch.New (members.JniPeerTypeName, constructorSignature, parameters)));

		// The stand-in's constructor already ran in StartCreateInstance.
		public void FinishCreateInstance (string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters) { }

		object Call (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
		{
			var (name, sig) = JniPeerMembers.Split (encodedMember);
			return JniDispatch.Call (self.PeerReference.Handle, name, sig, parameters);
		}

		public void InvokeVirtualVoidMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Call (encodedMember, self, parameters);
		/// <summary>
		/// Nonvirtual calls act as virtual ones here, looking the method up by name on the runtime
		/// object. JNI's CallNonvirtual functions instead run the implementation of the declaring
		/// class.
		/// </summary>
		public void InvokeNonvirtualVoidMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Call (encodedMember, self, parameters);
		public JniObjectReference InvokeVirtualObjectMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => new JniObjectReference ((IntPtr) Call (encodedMember, self, parameters));
		public JniObjectReference InvokeNonvirtualObjectMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => new JniObjectReference ((IntPtr) Call (encodedMember, self, parameters));
		public bool InvokeVirtualBooleanMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (bool) Call (encodedMember, self, parameters);
		public long InvokeVirtualInt64Method (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (long) Call (encodedMember, self, parameters);
	}

	public sealed unsafe class JniStaticMethods
	{
		readonly JniPeerMembers members;
		internal JniStaticMethods (JniPeerMembers members) { this.members = members; }

		object Call (string encodedMember, JniArgumentValue* parameters)
		{
			var (name, sig) = JniPeerMembers.Split (encodedMember);
			return JniDispatch.CallStatic (members.JniPeerTypeName, name, sig, parameters);
		}

		public void InvokeVoidMethod (string encodedMember, JniArgumentValue* parameters) => Call (encodedMember, parameters);
		public JniObjectReference InvokeObjectMethod (string encodedMember, JniArgumentValue* parameters) => new JniObjectReference ((IntPtr) Call (encodedMember, parameters));
		public long InvokeInt64Method (string encodedMember, JniArgumentValue* parameters) => (long) Call (encodedMember, parameters);
	}

	public sealed class JniStaticFields
	{
		readonly JniPeerMembers members;
		internal JniStaticFields (JniPeerMembers members) { this.members = members; }

		object Get (string encodedMember)
		{
			var (name, type) = JniPeerMembers.Split (encodedMember);
			return JniDispatch.GetField (null, members.JniPeerTypeName, name, type);
		}

		void Set (string encodedMember, object value)
		{
			var (name, type) = JniPeerMembers.Split (encodedMember);
			JniDispatch.SetField (null, members.JniPeerTypeName, name, type, value);
		}

		public JniObjectReference GetObjectValue (string encodedMember) => new JniObjectReference ((IntPtr) Get (encodedMember));
		public bool GetBooleanValue (string encodedMember) => (bool) Get (encodedMember);
		public void SetValue (string encodedMember, JniObjectReference value) => Set (encodedMember, value.Handle);
	}

	public sealed class JniInstanceFields
	{
		object Get (string encodedMember, IJavaPeerable self)
		{
			var (name, type) = JniPeerMembers.Split (encodedMember);
			return JniDispatch.GetField (JniHandles.Target (self.PeerReference.Handle), null, name, type);
		}

		void Set (string encodedMember, IJavaPeerable self, object value)
		{
			var (name, type) = JniPeerMembers.Split (encodedMember);
			JniDispatch.SetField (JniHandles.Target (self.PeerReference.Handle), null, name, type, value);
		}

		public bool GetBooleanValue (string encodedMember, IJavaPeerable self) => (bool) Get (encodedMember, self);
		public void SetValue (string encodedMember, IJavaPeerable self, bool value) => Set (encodedMember, self, value);
	}

	// Java package lookups the generated __TypeRegistrations hand in; JniDispatch asks them for a Java class's managed peer type.
	public static class TypeManager
	{
		static readonly List<(string package, Converter<string, Type> lookup)> packages = new List<(string, Converter<string, Type>)> ();

		public static void RegisterPackages (string[] packages, Converter<string, Type>[] lookups)
		{
			lock (TypeManager.packages)
				for (int i = 0; i < packages.Length; i++)
					TypeManager.packages.Add ((packages [i], lookups [i]));
		}

		public static string LookupTypeMapping (string[] mappings, string javaType)
		{
			foreach (var m in mappings)
				if (m.Length > javaType.Length && m [javaType.Length] == ':' && m.StartsWith (javaType, StringComparison.Ordinal))
					return m.Substring (javaType.Length + 1).Replace ('/', '+');
			return null;
		}

		internal static Type Lookup (string jniName)
		{
			int slash = jniName.LastIndexOf ('/');
			if (slash < 0)
				return null;
			string package = jniName.Substring (0, slash);
			lock (packages)
				foreach (var (p, lookup) in packages)
					if (p == package && lookup (jniName) is Type t)
						return t;
			return null;
		}
	}

	public static class EventHelper
	{
		public static void AddEventHandler<TInterface, TImplementor> (ref WeakReference implementor, Func<TImplementor> creator, Action<TInterface> setListener, Action<TImplementor> add)
			where TImplementor : class, TInterface
		{
			var impl = implementor?.Target as TImplementor;
			if (impl == null) {
				impl = creator ();
				implementor = new WeakReference (impl, true);
				setListener (impl);
			}
			add (impl);
		}

		public static void RemoveEventHandler<TInterface, TImplementor> (ref WeakReference implementor, Func<TImplementor, bool> empty, Action<TInterface> unsetListener, Action<TImplementor> remove)
			where TImplementor : class, TInterface
		{
			var impl = implementor?.Target as TImplementor;
			if (impl == null)
				return;
			remove (impl);
			if (empty (impl)) {
				unsetListener (impl);
				implementor = null;
			}
		}
	}

	// Marks a managed method Java code may call by name (the dispatcher finds public methods by name anyway).
	[AttributeUsage (AttributeTargets.Method | AttributeTargets.Constructor)]
	public sealed class ExportAttribute : Attribute
	{
		public ExportAttribute () { }
		public ExportAttribute (string name) { Name = name; }
		public string Name { get; }
	}
}
