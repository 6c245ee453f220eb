/*
 * Maps Java class names in one package to managed types, so the runtime can find the .NET wrapper
 * type for a Java object. RegisterPackages gives TypeManager a package prefix and a matching
 * converter. On its first call the converter builds its name table, then passes the table and the
 * requested class to Lookup. Lookup resolves the mapped managed name with Type.GetType. The file
 * also declares delegate types whose parameters are raw handles and bools.
 */
using System;

#pragma warning disable 1591

namespace Java.Interop
{
	partial class __TypeRegistrations {

		/// <summary>
		/// Stays null until the first lookup fills it; later lookups reuse the same array.
		/// </summary>
		static string[]? package_pt_synozo_rendario_sdk_mappings;

		public static void RegisterPackages ()
		{
			// Sends lookups for Java types under pt/synozo/rendario/sdk to the converter below.
			TypeManager.RegisterPackages (
				new string[] {
					"pt/synozo/rendario/sdk",
				},
				new Converter<string, Type?>[] {
					lookup_pt_synozo_rendario_sdk_package,
				});
		}

		/// <summary>
		/// Returns null when the Java name has no entry. Otherwise the managed name goes to
		/// Type.GetType, which also returns null if no loaded type has that name.
		/// </summary>
		static Type? Lookup (string[] mappings, string javaType)
		{
			var managedType = TypeManager.LookupTypeMapping (mappings, javaType);
			if (managedType == null)
				return null;
			return Type.GetType (managedType);
		}

		static Type? lookup_pt_synozo_rendario_sdk_package (string klass)
		{
			// The table is built on first use, and no lock guards it, so two concurrent first
			// calls may each build and assign an array.
			if (package_pt_synozo_rendario_sdk_mappings == null) {
				// Each entry pairs a Java binary name, where nested classes use $, with a managed
				// type name; a colon separates the two.
				package_pt_synozo_rendario_sdk_mappings = new string[] {
					"pt/synozo/rendario/sdk/RendarioSdk$Companion:PT.Synozo.Rendario.Sdk.RendarioSdkCompanion",
					"pt/synozo/rendario/sdk/RendarioSdk$DefaultImpls:PT.Synozo.Rendario.Sdk.RendarioSdkDefaultImpls",
					"pt/synozo/rendario/sdk/HomeViewModel$onItemCta$1$WhenMappings:PT.Synozo.Rendario.Sdk.HomeViewModel/WhenMappings",
				};
			}

			return Lookup (package_pt_synozo_rendario_sdk_mappings, klass);
		}
	}
}

delegate IntPtr _JniMarshal_PPLLL_L (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2);
delegate void _JniMarshal_PPLLL_V (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2);
delegate IntPtr _JniMarshal_PPLL_L (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1);
delegate IntPtr _JniMarshal_PPL_L (IntPtr jnienv, IntPtr klass, IntPtr p0);
delegate void _JniMarshal_PPL_V (IntPtr jnienv, IntPtr klass, IntPtr p0);
delegate bool _JniMarshal_PPL_Z (IntPtr jnienv, IntPtr klass, IntPtr p0);
delegate void _JniMarshal_PPZ_V (IntPtr jnienv, IntPtr klass, bool p0);
delegate IntPtr _JniMarshal_PP_L (IntPtr jnienv, IntPtr klass);

#pragma warning restore 1591
