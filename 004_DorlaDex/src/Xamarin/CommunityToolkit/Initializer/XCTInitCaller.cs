using Android.Content;
using Android.OS;
using Java.Lang;
using Xamarin.CommunityToolkit.Helpers;

namespace Xamarin.CommunityToolkit.Initializer
{
    // Caller for Init because of different namespace
    // https://github.com/xamarin/XamarinCommunityToolkit/issues/1138
    internal sealed class XCTInitCaller
    {
        /// <summary>
        /// Wraps XCT.Init so it can be invoked from this namespace.
        /// </summary>
        public void CallInit()
        {
            XCT.Init();
        }
    }
}
