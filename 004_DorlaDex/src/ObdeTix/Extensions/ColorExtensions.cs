using Android.Graphics;

namespace ObdeTix.Extensions
{
    public static class ColorExtensions
    {
        /// <summary>
        /// Builds a colour from its hex form: 0xRRGGBB (opaque) or, with hasAlpha, 0xAARRGGBB.
        /// </summary>
        public static Color ColorFromHex(int hex, bool hasAlpha)
        {
            return hasAlpha ? new Color(hex) : Color.Rgb((hex >> 16) & 0xFF, (hex >> 8) & 0xFF, hex & 0xFF);
        }
    }
}
