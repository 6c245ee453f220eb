/*
 * Converts between SdkType values and the string keys used for them in device data;
 * BluetoothDevice.SdkType relies on the string-to-enum direction.
 */
namespace DalviZo
{
    public static class BluetoothDeviceExtensions
    {
        //V8M=V8MSDK - VALBELIO=VALBELIOSDK - OMNIMAX=OMNIMAXSDK
        const string SdkTypeKey_V8MSDK = "V8MSDK";
        const string SdkTypeKey_VALBELIOSDK = "VALBELIOSDK";
        const string SdkTypeKey_OMNIMAXSDK = "OMNIMAXSDK";

        /// <summary>
        /// Unknown and any value without a case give null, so Unknown has no key of its own.
        /// </summary>
        public static string ToKey(this SdkType sdkType)
        {
            switch (sdkType)
            {
                case SdkType.V8MSDK: return SdkTypeKey_V8MSDK;
                case SdkType.Valbelio: return SdkTypeKey_VALBELIOSDK;
                case SdkType.OmniMax: return SdkTypeKey_OMNIMAXSDK;
                case SdkType.Unknown:
                default:
                    return null;
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive, so a lowercased key, null or any other string
        /// becomes SdkType.Unknown.
        /// </summary>
        public static SdkType ToSdkType(this string sdkTypeKey)
        {
            switch (sdkTypeKey)
            {
                case SdkTypeKey_V8MSDK: return SdkType.V8MSDK;
                case SdkTypeKey_VALBELIOSDK: return SdkType.Valbelio;
                case SdkTypeKey_OMNIMAXSDK: return SdkType.OmniMax;
                default: return SdkType.Unknown;
            }
        }
    }
}
