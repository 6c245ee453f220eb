// Stands in for Android.Runtime.JNIEnv and JValue: the classic JNI calls of generated bindings, served by the handle table and JniDispatch.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Java.Interop;

namespace Android.Runtime
{
	// Same layout as JniArgumentValue, so an argument block is read as either.
	[StructLayout (LayoutKind.Explicit)]
	public struct JValue
	{
		[FieldOffset (0)] long value;
		[FieldOffset (0)] bool z;
		[FieldOffset (0)] int i;
		[FieldOffset (0)] IntPtr l;

		/// <summary>
		/// Only boolean, int and reference values can be packed here; Mono.Android's JValue also
		/// takes the other Java primitives, such as long, float and double.
		/// </summary>
		public JValue (bool value) : this () { z = value; }
		public JValue (int value) : this () { i = value; }
		public JValue (IntPtr value) : this () { l = value; }
		public JValue (IJavaObject value) : this () { l = value == null ? IntPtr.Zero : value.Handle; }
	}

	public static class CharSequence
	{
		public static IntPtr ToLocalJniHandle (Java.Lang.ICharSequence value) => JniHandles.NewRef (JniHandles.JavaSide (value));
		public static IntPtr ToLocalJniHandle (string value) => JniHandles.NewRef (value);
	}

	public static unsafe class JNIEnv
	{
		// Method and field ids stand for a name and signature; the class is that of the object the id is used on.
		static readonly List<(string name, string sig)> ids = new List<(string, string)> { default };
		static readonly Dictionary<(string, string), IntPtr> idOf = new Dictionary<(string, string), IntPtr> ();

		static IntPtr Id (string name, string sig)
		{
			lock (ids) {
				if (!idOf.TryGetValue ((name, sig), out var id)) {
					ids.Add ((name, sig));
					idOf.Add ((name, sig), id = new IntPtr (ids.Count - 1));
				}
				return id;
			}
		}

		static (string name, string sig) Member (IntPtr id)
		{
			lock (ids)
				return ids [(int) id];
		}

		static string ClassName (IntPtr klass) => ((Java.Lang.Class) JniHandles.Target (klass)).JniName;

		public static IntPtr GetMethodID (IntPtr klass, string name, string sig) => Id (name, sig);
		public static IntPtr GetStaticFieldID (IntPtr klass, string name, string sig) => Id (name, sig);

		public static IntPtr FindClass (string className) => JniHandles.NewRef (Java.Lang.Class.ForJniName (className));

		public static IntPtr FindClass (string className, ref IntPtr cachedJniClassHandle)
		{
			if (cachedJniClassHandle == IntPtr.Zero)
				cachedJniClassHandle = Java.Lang.Class.ForJniName (className).Handle;
			return cachedJniClassHandle;
		}

		public static IntPtr GetObjectClass (IntPtr jobject)
			=> JniHandles.NewRef (Java.Lang.Class.ForJniName (JniDispatch.JniClassOf (JniHandles.Target (jobject))));

		public static bool IsInstanceOf (IntPtr jobject, IntPtr klass) => JniDispatch.IsInstanceOf (JniHandles.Target (jobject), ClassName (klass));

		public static string GetClassNameFromInstance (IntPtr jobject) => JniDispatch.JniClassOf (JniHandles.Target (jobject))?.Replace ('/', '.');

		public static IntPtr GetStaticObjectField (IntPtr klass, IntPtr fieldId)
		{
			var (name, sig) = Member (fieldId);
			return (IntPtr) JniDispatch.GetField (null, ClassName (klass), name, sig);
		}

		static object Call (IntPtr jobject, IntPtr methodId, JValue* args)
		{
			var (name, sig) = Member (methodId);
			return JniDispatch.Call (jobject, name, sig, (JniArgumentValue*) args);
		}

		public static IntPtr CallObjectMethod (IntPtr jobject, IntPtr jmethod) => (IntPtr) Call (jobject, jmethod, (JValue*) null);
		public static IntPtr CallObjectMethod (IntPtr jobject, IntPtr jmethod, JValue* parms) => (IntPtr) Call (jobject, jmethod, parms);
		public static void CallVoidMethod (IntPtr jobject, IntPtr jmethod) => Call (jobject, jmethod, (JValue*) null);
		public static void CallVoidMethod (IntPtr jobject, IntPtr jmethod, JValue* parms) => Call (jobject, jmethod, parms);
		public static bool CallBooleanMethod (IntPtr jobject, IntPtr jmethod, JValue* parms) => (bool) Call (jobject, jmethod, parms);

		// Stand-in Java classes have no separate super implementations, so a nonvirtual call is the same call.
		public static IntPtr CallNonvirtualObjectMethod (IntPtr jobject, IntPtr jclass, IntPtr jmethod) => CallObjectMethod (jobject, jmethod);
		public static IntPtr CallNonvirtualObjectMethod (IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) => CallObjectMethod (jobject, jmethod, parms);
		public static void CallNonvirtualVoidMethod (IntPtr jobject, IntPtr jclass, IntPtr jmethod) => CallVoidMethod (jobject, jmethod);
		public static void CallNonvirtualVoidMethod (IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) => CallVoidMethod (jobject, jmethod, parms);

		public static IntPtr StartCreateInstance (Type type, string jniCtorSignature, JValue* parms)
			=> StartCreateInstance (JniDispatch.JniClassOfType (type), jniCtorSignature, parms);
		public static IntPtr StartCreateInstance (IntPtr jclass, IntPtr constructorId, JValue* parms)
			=> StartCreateInstance (ClassName (jclass), Member (constructorId).sig, parms);
		public static IntPtr StartCreateInstance (string jniClassName, string jniCtorSignature, JValue* parms)
			=> JniHandles.NewRef (JniDispatch.New (jniClassName, jniCtorSignature, (JniArgumentValue*) parms));
		public static IntPtr StartCreateInstance (string jniClassName, string jniCtorSignature, params JValue[] parms)
		{
			fixed (JValue* p = parms)
				return StartCreateInstance (jniClassName, jniCtorSignature, p);
		}

		// The stand-in's constructor already ran in StartCreateInstance.
		public static void FinishCreateInstance (IntPtr instance, string jniCtorSignature, JValue* parms) { }
		public static void FinishCreateInstance (IntPtr instance, string jniCtorSignature, params JValue[] parms) { }
		public static void FinishCreateInstance (IntPtr instance, IntPtr jclass, IntPtr constructorId, JValue* parms) { }

		public static IntPtr NewString (string text) => JniHandles.NewRef (text);

		public static string GetString (IntPtr value, JniHandleOwnership transfer)
		{
			var text = JniHandles.Target (value)?.ToString ();
			JniHandles.Release (value, transfer);
			return text;
		}

		public static IntPtr NewGlobalRef (IntPtr jobject) => JniHandles.NewRef (JniHandles.Target (jobject));
		/// <summary>
		/// Local and global references are entries of one handle table here, so either call
		/// releases any handle; in JNI they are different kinds, and local ones also end when the
		/// native call returns.
		/// </summary>
		public static void DeleteLocalRef (IntPtr jobject) => JniHandles.DeleteRef (jobject);
		public static void DeleteGlobalRef (IntPtr jobject) => JniHandles.DeleteRef (jobject);

		public static IntPtr ToLocalJniHandle (IJavaObject value) => JniHandles.NewRef (JniHandles.JavaSide (value));

		public static Array GetArray (IntPtr array_ptr, JniHandleOwnership transfer, Type element_type)
		{
			var array = (Array) JniDispatch.ToManaged (JniHandles.Target (array_ptr), element_type.MakeArrayType ());
			JniHandles.Release (array_ptr, transfer);
			return array;
		}

		public static IntPtr NewArray (byte[] array) => JniHandles.NewRef (array?.Clone ());

		public static void CopyArray (IntPtr src, byte[] dest) => Array.Copy ((byte[]) JniHandles.Target (src), dest, dest.Length);

		public static void CopyArray (byte[] src, IntPtr dest) => Array.Copy (src, (byte[]) JniHandles.Target (dest), src.Length);
	}
}
