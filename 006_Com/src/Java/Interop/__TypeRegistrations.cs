/*
 * Lets the runtime turn Java class names from the bound package into managed types.
 * RegisterPackages installs one resolver for that package prefix, and the resolver searches a
 * mapping list built on first use. Its single entry pairs a nested Java type with a differently
 * named managed type.
 */
using System;
using Android.Runtime;

namespace Java.Interop {
	class __TypeRegistrations {
		static string[] package_com_elvazo_scannersdk_mappings;
		public static void RegisterPackages ()
		{
			TypeManager.RegisterPackages (
					new[] {
							"com/elvazo/scannersdk",
					},
					new Converter<string, Type>[] {
							new Converter<string, Type> (lookup_com_elvazo_scannersdk_package),
					}
			);
		}

		static Type Lookup (string[] mappings, string javaType)
		{
			string assemblyQualifiedName = TypeManager.LookupTypeMapping (mappings, javaType);
			return assemblyQualifiedName == null ? null : Type.GetType (assemblyQualifiedName);
		}

		static Type lookup_com_elvazo_scannersdk_package (string klass)
		{
			if (package_com_elvazo_scannersdk_mappings == null) {
				package_com_elvazo_scannersdk_mappings = new[] {
					"com/elvazo/scannersdk/ScanServiceListener$ConnectionStatus:Com.Elvazo.Scannersdk.ScanServiceListenerConnectionStatus"
				};
			}
			return Lookup (package_com_elvazo_scannersdk_mappings, klass);
		}
	}
}
