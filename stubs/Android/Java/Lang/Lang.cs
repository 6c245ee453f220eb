// Stands in for java.lang of Mono.Android: String and CharSequence, Runnable, Integer, Enum, Class, Thread, System and reflection's Method.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
	[Register ("java/lang/CharSequence", DoNotGenerateAcw = true)]
	public interface ICharSequence : IJavaObject
	{
		char CharAt (int index);
		int Length ();
	}

	// The Java side of a Java string is the .NET string itself.
	[Register ("java/lang/String", DoNotGenerateAcw = true)]
	public sealed class String : Object, ICharSequence
	{
		public String (string value) : base (JniHandles.NewRef (value ?? ""), JniHandleOwnership.TransferLocalRef) { }
		public String (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }

		public char CharAt (int index) => ToString () [index];
		public int Length () => ToString ().Length;
		public override bool Equals (object obj) => (obj is String || obj is string) && ToString () == obj.ToString ();
		public override int GetHashCode () => ToString ().GetHashCode ();
	}

	[Register ("java/lang/Runnable", DoNotGenerateAcw = true)]
	public interface IRunnable : IJavaObject
	{
		void Run ();
	}

	public sealed class Runnable : Object, IRunnable
	{
		readonly Action handler;
		public Runnable (Action handler) { this.handler = handler; }
		public void Run () => handler ();
	}

	[Register ("java/lang/Integer", DoNotGenerateAcw = true)]
	public sealed class Integer : Object
	{
		readonly int value;
		public Integer (int value) { this.value = value; }

		public static Class Type => Class.ForJniName ("I");
		public int IntValue () => value;
		public override string ToString () => value.ToString ();
		public static implicit operator Integer (int value) => new Integer (value);
	}

	[Register ("java/lang/Enum", DoNotGenerateAcw = true)]
	public abstract class Enum : Object
	{
		protected Enum (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }

		public string Name () => ((JavaEnumConstant) JniHandles.JavaSide (this)).Name;
		public int Ordinal () => ((JavaEnumConstant) JniHandles.JavaSide (this)).Ordinal;
	}

	[Register ("java/lang/Thread", DoNotGenerateAcw = true)]
	public class Thread : Object
	{
		protected Thread (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }
	}

	public static class JavaSystem
	{
		public static long CurrentTimeMillis () => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds ();
	}

	// One Class object per JNI class name; "I" and the other one-letter names are the primitive classes.
	[Register ("java/lang/Class", DoNotGenerateAcw = true)]
	public sealed class Class : Object
	{
		static readonly Dictionary<string, Class> classes = new Dictionary<string, Class> ();

		Class (string jniName) { JniName = jniName; }

		public string JniName { get; }
		/// <summary>
		/// A primitive class keeps its one-letter JNI code as its name, so Integer.Type gives "I"
		/// here and ToString gives "class I", where Java names it "int".
		/// </summary>
		public string Name => JniName.Replace ('/', '.');

		public static Class ForJniName (string jniName)
		{
			lock (classes) {
				if (!classes.TryGetValue (jniName, out var c))
					classes.Add (jniName, c = new Class (jniName));
				return c;
			}
		}

		/// <summary>
		/// Builds a Method without looking the name up, so a method that does not exist is not
		/// reported here, unlike Java's getMethod, which throws NoSuchMethodException.
		/// </summary>
		public Reflect.Method GetMethod (string name, params Class[] parameterTypes)
			=> new Reflect.Method (this, name, parameterTypes.Select (p => p.JniName.Length == 1 ? p.JniName : "L" + p.JniName + ";").ToArray ());

		public override string ToString () => "class " + Name;
	}
}

namespace Java.Lang.Reflect
{
	// A Java method found by name on a class; Invoke calls it on an object through the JNI dispatcher.
	public sealed class Method : Java.Lang.Object
	{
		readonly Java.Lang.Class declaringClass;
		readonly string name;
		readonly string[] parameterTypes;

		internal Method (Java.Lang.Class declaringClass, string name, string[] parameterTypes)
		{
			this.declaringClass = declaringClass;
			this.name = name;
			this.parameterTypes = parameterTypes;
		}

		public Java.Lang.Object Invoke (Java.Lang.Object obj, params Java.Lang.Object[] args)
		{
			// Only parameters typed "I" are unwrapped to .NET ints; every other argument goes over
			// as its Java side, whereas Java's Method.invoke unboxes each primitive type.
			var values = args.Select ((a, i) => parameterTypes [i] == "I" ? (object) ((Java.Lang.Integer) a).IntValue () : JniHandles.JavaSide (a)).ToArray ();
			return (Java.Lang.Object) JniDispatch.ToManaged (JniDispatch.Dispatch (JniHandles.JavaSide (obj), name, parameterTypes, values), typeof (Java.Lang.Object));
		}
	}
}
