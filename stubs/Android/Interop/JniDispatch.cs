// Stands in for the JVM's method dispatch: calls by JNI class, name and signature reach a managed peer or a stand-in Java class, with values converted both ways.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Android.Runtime;

namespace Java.Interop
{
	// Marks a class that implements Java classes for the stand-in: the first name is its JNI class, the others the Java types it also is.
	[AttributeUsage (AttributeTargets.Class, Inherited = false)]
	public sealed class JavaClassAttribute : Attribute
	{
		public JavaClassAttribute (string jniName, params string[] alsoImplements)
		{
			Names = new [] { jniName }.Concat (alsoImplements).ToArray ();
		}

		public string[] Names { get; }
	}

	// A constant of a Java enum: one object per class and name, so the managed peer of each constant is one instance too.
	public sealed class JavaEnumConstant
	{
		static readonly Dictionary<(string, string), JavaEnumConstant> constants = new Dictionary<(string, string), JavaEnumConstant> ();

		JavaEnumConstant (string className, string name, int ordinal) { ClassName = className; Name = name; Ordinal = ordinal; }

		public string ClassName { get; }
		public string Name { get; }
		public int Ordinal { get; }

		public static JavaEnumConstant Get (string className, string name)
		{
			lock (constants) {
				if (!constants.TryGetValue ((className, name), out var c)) {
					int ordinal = Array.IndexOf (Names (className), name);
					// Unlike Java's valueOf, which throws IllegalArgumentException for a name the
					// enum lacks, an unknown name here makes a new constant. Its ordinal is the
					// count of constants of that class cached so far, so if only one constant of
					// the class has been fetched, an unknown name gets ordinal 1.
					constants.Add ((className, name), c = new JavaEnumConstant (className, name, ordinal < 0 ? constants.Keys.Count (k => k.Item1 == className) : ordinal));
				}
				return c;
			}
		}

		public static JavaEnumConstant[] Values (string className) => Names (className).Select (n => Get (className, n)).ToArray ();

		// The constant names, from the Register attributes of the bound enum's static properties.
		static string[] Names (string className)
		{
			var type = JniDispatch.PeerType (className);
			if (type == null)
				return new string[0];
			return type.GetProperties (BindingFlags.Public | BindingFlags.Static)
				.Where (p => p.PropertyType == type)
				.Select (p => p.GetCustomAttribute<RegisterAttribute> ()?.Name)
				.Where (n => n != null).ToArray ();
		}

		public override string ToString () => Name;
	}

	public static unsafe class JniDispatch
	{
		static readonly object gate = new object ();
		static readonly Dictionary<string, Type> standIns = new Dictionary<string, Type> ();
		static readonly Dictionary<string, Type> peerTypes = new Dictionary<string, Type> ();
		static readonly HashSet<Assembly> scanned = new HashSet<Assembly> ();

		// A stand-in Java class may be registered by hand; else it is found on first use among the loaded assemblies.
		public static void Register (Type standIn)
		{
			lock (gate)
				foreach (var name in standIn.GetCustomAttribute<JavaClassAttribute> ().Names.Take (1))
					standIns [name] = standIn;
		}

		static void Scan ()
		{
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies ()) {
				if (!scanned.Add (assembly))
					continue;
				Type[] types;
				try {
					types = assembly.GetTypes ();
				} catch (ReflectionTypeLoadException e) {
					types = e.Types.Where (t => t != null).ToArray ();
				}
				foreach (var t in types) {
					if (t.GetCustomAttribute<JavaClassAttribute> () is JavaClassAttribute j)
						standIns.TryAdd (j.Names [0], t);
					else if (typeof (IJavaObject).IsAssignableFrom (t) && t.GetCustomAttribute<RegisterAttribute> (false) is RegisterAttribute r
							&& (!peerTypes.TryGetValue (r.Name, out var known) || known.IsInterface || known.Name.EndsWith ("Invoker")))
						peerTypes [r.Name] = t;
				}
			}
		}

		static Type Find (Dictionary<string, Type> map, string jniName)
		{
			lock (gate) {
				if (!map.TryGetValue (jniName, out var t)) {
					Scan ();
					map.TryGetValue (jniName, out t);
				}
				return t;
			}
		}

		public static Type StandIn (string jniName) => Find (standIns, jniName);

		// The managed peer type bound to a Java class.
		public static Type PeerType (string jniName) => Find (peerTypes, jniName) ?? TypeManager.Lookup (jniName);

		static IEnumerable<string> NamesOf (Type type)
		{
			for (var t = type; t != null; t = t.BaseType) {
				if (t.GetCustomAttribute<JavaClassAttribute> () is JavaClassAttribute j)
					foreach (var n in j.Names)
						yield return n;
				if (t.GetCustomAttribute<RegisterAttribute> (false) is RegisterAttribute r)
					yield return r.Name;
			}
			foreach (var i in type.GetInterfaces ())
				if (i.GetCustomAttribute<RegisterAttribute> (false) is RegisterAttribute r)
					yield return r.Name;
		}

		public static string JniClassOfType (Type type) => NamesOf (type).FirstOrDefault () ?? "java/lang/Object";

		public static string JniClassOf (object value) => value switch {
			null => null,
			string _ => "java/lang/String",
			JavaEnumConstant e => e.ClassName,
			bool _ => "java/lang/Boolean",
			int _ => "java/lang/Integer",
			long _ => "java/lang/Long",
			double _ => "java/lang/Double",
			byte[] _ => "[B",
			Array _ => "[Ljava/lang/Object;",
			_ => NamesOf (value.GetType ()).FirstOrDefault () ?? (value is IList ? "java/util/ArrayList" : "java/lang/Object"),
		};

		public static bool IsInstanceOf (object value, string jniName)
			=> value != null && (jniName == "java/lang/Object" || JniClassOf (value) == jniName || NamesOf (value.GetType ()).Contains (jniName)
				|| (PeerType (jniName) is Type t && !t.Name.EndsWith ("Invoker") && t.IsInstanceOfType (value)));

		// Constructs an object of a stand-in Java class.
		public static object New (string jniName, string sig, JniArgumentValue* args)
		{
			if (StandIn (jniName) == null && PeerType (jniName)?.GetCustomAttribute<RegisterAttribute> (false) is RegisterAttribute r && !r.DoNotGenerateAcw)
				return new JniHandles.Unbound ();
			// Failures throw Java.Lang.Throwable with the Java error name only in its message,
			// here and in the calls below. The JVM would raise the specific error class, such as
			// NoClassDefFoundError or NoSuchMethodError.
			var type = StandIn (jniName) ?? throw new Java.Lang.Throwable ($"NoClassDefFoundError: no stand-in implements {jniName}");
			var (ps, _) = ParseSignature (sig);
			var ctor = Pick (type.GetConstructors (), null, sig, ps) ?? throw new Java.Lang.Throwable ($"NoSuchMethodError: {jniName}.<init>{sig}");
			return Run (ctor, null, Read (ps, args));
		}

		// An instance call on the Java object a handle names.
		public static object Call (IntPtr self, string name, string sig, JniArgumentValue* args)
		{
			var target = JniHandles.Target (self) ?? throw new Java.Lang.Exception ($"NullPointerException: {name}{sig} on null");
			var (ps, ret) = ParseSignature (sig);
			return ToJavaResult (Dispatch (target, name, ps, Read (ps, args), sig), ret);
		}

		public static object CallStatic (string jniName, string name, string sig, JniArgumentValue* args)
		{
			var (ps, ret) = ParseSignature (sig);
			var values = Read (ps, args);
			var type = StandIn (jniName);
			var m = type == null ? null : Pick (type.GetMethods (BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy), name, sig, ps);
			object result;
			if (m != null)
				result = Run (m, null, values);
			else if (name == "valueOf" && ret == "L" + jniName + ";")
				result = JavaEnumConstant.Get (jniName, (string) values [0]);
			else if (name == "values" && ret == "[L" + jniName + ";")
				result = JavaEnumConstant.Values (jniName);
			else
				throw new Java.Lang.Throwable ($"NoSuchMethodError: static {jniName}.{name}{sig}");
			return ToJavaResult (result, ret);
		}

		// A stand-in's call of a Java method on a Java object it holds (a listener, say), with Java-side argument values.
		public static object Invoke (object target, string name, string sig, params object[] args)
			=> ToJava (Dispatch (target, name, ParseSignature (sig).parameters, args, sig));

		internal static object Dispatch (object target, string name, string[] ps, object[] values, string sig = null)
		{
			var type = target.GetType ();
			var methods = type.GetMethods (BindingFlags.Public | BindingFlags.Instance).Concat (type.GetInterfaces ().SelectMany (i => i.GetMethods ()));
			var m = Pick (methods, name, sig, ps);
			if (m != null)
				return Run (m, target, values);
			// When no method fits, a call with no arguments may instead read a public field with a
			// fitting name. The JVM resolves method calls only to methods, so such a call would
			// fail there.
			if (ps.Length == 0 && type.GetFields (BindingFlags.Public | BindingFlags.Instance).FirstOrDefault (f => NameFits (f.Name, name)) is FieldInfo field)
				return field.GetValue (target);
			switch (name) {
			case "toString": return target.ToString ();
			case "hashCode": return target.GetHashCode ();
			case "equals": return target.Equals (values [0]);
			case "getClass": return Java.Lang.Class.ForJniName (JniClassOf (target));
			}
			throw new Java.Lang.Throwable ($"NoSuchMethodError: {JniClassOf (target)}.{name}{sig}");
		}

		public static object GetField (object target, string jniName, string name, string type)
		{
			var owner = target?.GetType () ?? StandIn (jniName);
			var flags = BindingFlags.Public | (target == null ? BindingFlags.Static | BindingFlags.FlattenHierarchy : BindingFlags.Instance);
			object value;
			// Field lookup here, as in SetField, ignores case, while Java field names are case
			// sensitive.
			if (owner?.GetField (name, flags | BindingFlags.IgnoreCase) is FieldInfo f)
				value = f.GetValue (target);
			else if (owner?.GetProperty (name, flags | BindingFlags.IgnoreCase) is PropertyInfo p)
				value = p.GetValue (target);
			else if (target == null && type == "L" + jniName + ";")
				value = JavaEnumConstant.Get (jniName, name);
			else
				throw new Java.Lang.Throwable ($"NoSuchFieldError: {jniName ?? JniClassOf (target)}.{name}");
			return ToJavaResult (value, type);
		}

		public static void SetField (object target, string jniName, string name, string type, object value)
		{
			var owner = target?.GetType () ?? StandIn (jniName) ?? throw new Java.Lang.Throwable ($"NoClassDefFoundError: no stand-in implements {jniName}");
			var flags = BindingFlags.Public | BindingFlags.IgnoreCase | (target == null ? BindingFlags.Static | BindingFlags.FlattenHierarchy : BindingFlags.Instance);
			if (value is IntPtr handle)
				value = JniHandles.Target (handle);
			if (owner.GetField (name, flags) is FieldInfo f)
				f.SetValue (target, ToManaged (value, f.FieldType));
			else if (owner.GetProperty (name, flags) is PropertyInfo p)
				p.SetValue (target, ToManaged (value, p.PropertyType));
			else
				throw new Java.Lang.Throwable ($"NoSuchFieldError: {jniName ?? JniClassOf (target)}.{name}");
		}

		static string Norm (string name) => name.Replace ("_", "").ToLowerInvariant ();

		// A managed member answers a Java name as itself, as getX/isX for property X, or as X for getter getX.
		static bool NameFits (string member, string java)
		{
			string m = Norm (member), j = Norm (java);
			return m == j || m == "get" + j || "get" + m == j;
		}

		// A method matches by its Register name and signature, or by name (getX/isX also as a property getter) and parameter kinds.
		static T Pick<T> (IEnumerable<T> candidates, string name, string sig, string[] ps) where T : MethodBase
		{
			T byShape = null;
			foreach (var m in candidates) {
				var r = m.GetCustomAttribute<RegisterAttribute> ();
				if (r?.Signature != null && r.Signature == sig && (name == null || r.Name == name))
					return m;
				// Matching here drops underscores and case and lets X and getX, or a property
				// getter, answer one another, and it compares parameter kinds loosely, so any enum
				// passes for I. JNI finds a method only by its exact name and signature.
				if (byShape != null || (name != null && !NameFits (m.Name, name)))
					continue;
				var pars = m.GetParameters ();
				if (pars.Length == ps.Length && pars.Select ((p, i) => Fits (ps [i], p.ParameterType)).All (x => x))
					byShape = m;
			}
			return byShape;
		}

		static bool Fits (string jni, Type t) => jni [0] switch {
			'Z' => t == typeof (bool),
			'I' => t == typeof (int) || t.IsEnum,
			'J' => t == typeof (long),
			'F' => t == typeof (float),
			'D' => t == typeof (double),
			'B' => t == typeof (sbyte) || t == typeof (byte),
			'C' => t == typeof (char),
			'S' => t == typeof (short),
			_ => !t.IsValueType,
		};

		static object Run (MethodBase m, object target, object[] values)
		{
			var pars = m.GetParameters ();
			var args = values.Select ((v, i) => ToManaged (v, pars [i].ParameterType)).ToArray ();
			try {
				return m is ConstructorInfo c ? c.Invoke (args) : m.Invoke (target, args);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
				throw;
			}
		}

		// "(ILjava/lang/String;[B)V" → parameter descriptors and the return descriptor.
		public static (string[] parameters, string ret) ParseSignature (string sig)
		{
			var ps = new List<string> ();
			int i = sig.IndexOf ('(') + 1;
			while (sig [i] != ')') {
				int start = i;
				while (sig [i] == '[')
					i++;
				i = sig [i] == 'L' ? sig.IndexOf (';', i) + 1 : i + 1;
				ps.Add (sig.Substring (start, i - start));
			}
			return (ps.ToArray (), sig.Substring (i + 1));
		}

		static object[] Read (string[] ps, JniArgumentValue* args)
		{
			var values = new object [ps.Length];
			for (int i = 0; i < ps.Length; i++)
				values [i] = ps [i] [0] switch {
					'Z' => args [i].z,
					'I' => args [i].i,
					'B' => (sbyte) args [i].i,
					'C' => (char) args [i].i,
					'S' => (short) args [i].i,
					'J' => args [i].j,
					'F' => args [i].f,
					'D' => args [i].d,
					_ => JniHandles.Target (args [i].l),
				};
			return values;
		}

		static object ToJavaResult (object value, string ret) => ret [0] switch {
			'V' => null,
			'Z' => (bool) value,
			'I' => Convert.ToInt32 (value),
			'J' => Convert.ToInt64 (value),
			'F' => Convert.ToSingle (value),
			'D' => Convert.ToDouble (value),
			_ => JniHandles.NewRef (ToJava (value)),
		};

		// The Java-side value of a managed value: a peer's Java object, a list of Java objects, or the value itself.
		public static object ToJava (object value)
		{
			switch (value) {
			case IJavaObject peer:
				return JniHandles.JavaSide (peer);
			case string _:
			case JavaEnumConstant _:
				return value;
			case Array a when a.GetType ().GetElementType ().IsPrimitive:
				return a;
			case Array a:
				return a.Cast<object> ().Select (ToJava).ToArray ();
			case IEnumerable items:
				return items.Cast<object> ().Select (ToJava).ToList ();
			default:
				return value;
			}
		}

		// The managed value of type t for a Java-side value: the value itself, a string, a list of converted items, or its managed peer.
		public static object ToManaged (object value, Type t)
		{
			if (value == null)
				return t.IsValueType ? Activator.CreateInstance (t) : null;
			if (t.IsInstanceOfType (value))
				return value;
			if (value is IJavaObject jo && jo.Handle != IntPtr.Zero && !ReferenceEquals (JniHandles.Target (jo.Handle), value))
				return ToManaged (JniHandles.Target (jo.Handle), t);
			if (t == typeof (string))
				return value.ToString ();
			if (t.IsEnum)
				return System.Enum.ToObject (t, value is Java.Lang.Integer n ? n.IntValue () : value);
			if (t.IsPrimitive)
				return Convert.ChangeType (value is Java.Lang.Integer n ? n.IntValue () : value, t);
			if (value is IEnumerable items && !typeof (IJavaObject).IsAssignableFrom (t)) {
				var e = t.IsArray ? t.GetElementType () : t.IsGenericType ? t.GetGenericArguments () [0] : typeof (object);
				var list = (IList) Activator.CreateInstance (typeof (List<>).MakeGenericType (e));
				foreach (var item in items)
					list.Add (ToManaged (item, e));
				if (!t.IsArray)
					return list;
				var array = Array.CreateInstance (e, list.Count);
				list.CopyTo (array, 0);
				return array;
			}
			if (typeof (IJavaObject).IsAssignableFrom (t))
				return Peer (value, t);
			throw new InvalidCastException ($"Java object of class {JniClassOf (value)} cannot become {t}");
		}

		// The one managed peer of type t for a Java object: the bound class of its Java class where that fits, or t's invoker.
		static object Peer (object target, Type t)
		{
			lock (gate) {
				if (JniHandles.PeerOf (target) is IJavaObject known && t.IsInstanceOfType (known))
					return known;
				var type = PeerType (JniClassOf (target)) is Type bound && t.IsAssignableFrom (bound) ? bound : t;
				if (type.IsInterface || type.IsAbstract)
					type = type.Assembly.GetType (type.FullName + "Invoker") ?? throw new InvalidCastException ($"no managed peer type for {JniClassOf (target)} as {t}");
				return Activator.CreateInstance (type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
					new object [] { JniHandles.NewRef (target), JniHandleOwnership.TransferLocalRef }, null);
			}
		}
	}
}
