/*
 * Holds the app's shared palette as static Color fields, each parsed once from a hex string by
 * Color.FromHex when the class is first used. Views can then refer to one named colour instead of
 * repeating hex literals.
 */
using Xamarin.Forms;

namespace DorlaDex
{
    public static class CustomColors
    {
        /// <summary>
        /// The fields are static but not readonly, so any code may reassign one at runtime, and
        /// every later reader sees the new value.
        /// </summary>
        public static Color HorseAppPurple = Color.FromHex("#93208f");
        public static Color HorseAppBlue = Color.FromHex("#80cbc4");
        public static Color HorseAppSkyBlue = Color.FromHex("#4a90e2");
        public static Color HorseAppValidatedGreen = Color.FromHex("#62ca3d");
        public static Color HorseAppRefusedRed = Color.FromHex("#ff0000");
        public static Color HorseAppRedRENDARIO = Color.FromHex("#d0021a");
        public static Color HorseAppBlueRENDARIO = Color.FromHex("#4a91e2");
        public static Color HorseAppGreenRENDARIO = Color.FromHex("#a3c619");
        public static Color HorseAppGreen = Color.FromHex("#89dc12");
        public static Color HorseAppDarkGreen = Color.FromHex("#bed728");
        public static Color HorseAppRed = Color.FromHex("#d0021b");
        /// <summary>
        /// Eight hex digits are read as alpha, then red, green and blue, so this colour is fully
        /// opaque #555555.
        /// </summary>
        public static Color HorseAppGrey = Color.FromHex("#ff555555");
        public static Color HorseAppOrange = Color.FromHex("#ff981e");
        public static Color HorseAppOrangeRendario = Color.FromHex("#f5a623");
        public static Color HorseAppLightGrey = Color.FromHex("#f4f4f4");
        public static Color HorseAppValidate = Color.FromHex("#a2c619");
        public static Color HorseAppTextColor = Color.FromHex("#000000");
        public static Color HorseAppTextColorGrey = Color.FromHex("#a7a7a7");
        public static Color HorseAppTomatoRed = Color.FromHex("#ff413a");
        /// <summary>
        /// Shares its value with HorseAppNotConnectedButton, but the two fields are separate, so
        /// changing one leaves the other as it is.
        /// </summary>
        public static Color HorseAppCancelGrey = Color.FromHex("#808080");
        public static Color HorseAppConnected = Color.FromHex("#5cb85c");
        public static Color HorseAppNotConnected = Color.FromHex("#ffd800");
        public static Color HorseAppNotConnectedButton = Color.FromHex("#808080");
    }
}
