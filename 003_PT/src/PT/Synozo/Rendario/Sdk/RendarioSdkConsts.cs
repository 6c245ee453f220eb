using System;
using Android.Runtime;

namespace PT.Synozo.Rendario.Sdk {

	// Metadata.xml XPath class reference: path="/api/package[@name='pt.synozo.rendario.sdk']/class[@name='RendarioSdk']"
	[global::System.Obsolete ("Use the 'RendarioSdk' type. This type will be removed in a future release.", true)]
	[global::Android.Runtime.Register ("pt/synozo/rendario/sdk/RendarioSdk", DoNotGenerateAcw=true)]
	public abstract class RendarioSdkConsts : global::PT.Synozo.Rendario.Sdk.RendarioSdk {

		// This class cannot be instantiated from Java sources or .class files - it must be a .NET type

		RendarioSdkConsts ()
			 : base ()
		{
		}
	}
}
