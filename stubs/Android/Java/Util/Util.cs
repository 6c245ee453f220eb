// Stands in for java.util.UUID (a value compared by its text) and java.util.jar.Attributes, which a using static names.
using System;
using Android.Runtime;

namespace Java.Util
{
	[Register ("java/util/UUID", DoNotGenerateAcw = true)]
	public sealed class UUID : Java.Lang.Object
	{
		readonly Guid value;
		UUID (Guid value) { this.value = value; }

		public static UUID FromString (string name) => new UUID (Guid.Parse (name));
		public static UUID RandomUUID () => new UUID (Guid.NewGuid ());

		public override string ToString () => value.ToString ();
		public override bool Equals (object obj) => obj is UUID other && other.value == value;
		public override int GetHashCode () => value.GetHashCode ();
	}
}

namespace Java.Util.Jar
{
	[Register ("java/util/jar/Attributes", DoNotGenerateAcw = true)]
	public class Attributes : Java.Lang.Object
	{
	}
}
