// Stands in for java.io.File: a path on the host's file system.
using Android.Runtime;

namespace Java.IO
{
	[Register ("java/io/File", DoNotGenerateAcw = true)]
	public class File : Java.Lang.Object
	{
		public File (string path) { Path = path; }
		public File (File parent, string child) : this (System.IO.Path.Combine (parent.Path, child)) { }

		public string Path { get; }
		public string AbsolutePath => System.IO.Path.GetFullPath (Path);
		public override string ToString () => Path;
	}
}
