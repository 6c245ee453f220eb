using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.Linq;
using Xamarin.Forms;

namespace PribeNia.Essentials.Extensions
{
    public static class SkiaExtensions
    {
        /// <summary>
        /// Return scale factor applied to the canvas when drawing it (due to Xamarin's DPI calcs)
        /// </summary>
        /// <param name="info"></param>
        /// <param name="canvasView"></param>
        /// <returns></returns>
        public static double GetDensityScale(this SKCanvasView canvasView, SKImageInfo info)
        {
            return info.Width / canvasView.Width;
        }

        /// <summary>
        /// Return scale factor applied to the canvas when drawing it (due to Xamarin's DPI calcs)
        /// </summary>
        /// <param name="info"></param>
        /// <param name="canvasView"></param>
        /// <returns></returns>
        public static double GetDensityScale(this SKImageInfo info, SKCanvasView canvasView)
        {
            return info.Width / canvasView.Width;
        }

        public static bool TouchedInside(this SKRectI rect, SKPoint touchLocation)
        {
            // Converts to the float rectangle so both overloads share one hit test.
            return ((SKRect)rect).TouchedInside(touchLocation);
        }

        public static bool TouchedInside(this SKRect rect, SKPoint touchLocation)
        {
            // Comparisons are strict, so a touch exactly on an edge counts as outside.
            return (touchLocation.X > rect.Left && touchLocation.X < rect.Left + rect.Width &&
                    touchLocation.Y > rect.Top && touchLocation.Y < rect.Top + rect.Height);
        }

        public static SKPoint Center(this SKRect rect)
        {
            return new SKPoint()
            {
                X = rect.Left + (rect.Right - rect.Left) / 2,
                Y = rect.Top + (rect.Bottom - rect.Top) / 2
            };
        }

        public static Color[] ToFormsColors(this SKColor[] skColors)
        {
            return skColors.Select(skColor => skColor.ToFormsColor()).ToArray();
        }

        /// <summary>
        /// Draws a bitmap scaled onto the canvas inside the given destination rectangle.
        /// </summary>
        /// <param name="canvas">SKCanvas instance</param>
        /// <param name="bitmap">bitmap to be drawn</param>
        /// <param name="dest">the destination area</param>
        /// <param name="stretch">kind of stretch behavior</param>
        /// <param name="horizontal">horizontal bitmap alignment</param>
        /// <param name="vertical">vertical bitmap alignment</param>
        /// <param name="paint">paint to be used</param>
        public static void DrawBitmap(
            this SKCanvas canvas,
            SKBitmap bitmap,
            SKRect dest,
            BitmapStretch stretch,
            BitmapAlignment horizontal = BitmapAlignment.Center,
            BitmapAlignment vertical = BitmapAlignment.Center,
            SKPaint paint = null)
        {
            // Fill ignores the alignment and the aspect ratio.
            if (stretch == BitmapStretch.Fill)
            {
                // draw bitmap stretch fill
                canvas.DrawBitmap(bitmap, dest, paint);
                return;
            }

            // calculate scale
            var scale = 1f;
            // None keeps scale 1, so the bitmap is drawn at its pixel size and can extend past
            // dest.
            switch (stretch)
            {
                case BitmapStretch.Uniform:
                    // A 200x100 bitmap in a 100x100 dest gives scale 0.5 and a 100x50 image.
                    scale = Math.Min(dest.Width / bitmap.Width, dest.Height / bitmap.Height);
                    break;
                case BitmapStretch.UniformToFill:
                    // The same case gives scale 1, i.e. 200x100. The overflow beyond dest is not
                    // clipped here.
                    scale = Math.Max(dest.Width / bitmap.Width, dest.Height / bitmap.Height);
                    break;
                default:
                    // handle default case (to pass code style check)
                    break;
            }

            // calculate rectangle for aspect fit and aspect fill
            var displayRect = CalculateDisplayRect(
                dest,
                scale * bitmap.Width,
                scale * bitmap.Height,
                horizontal,
                vertical);

            canvas.DrawBitmap(bitmap, displayRect, paint);
        }

        /// <summary>
        /// Calculate the smallest rectangle to fill the destination
        /// </summary>
        /// <param name="dest">Destination area</param>
        /// <param name="bmpWidth">Source bitmap width</param>
        /// <param name="bmpHeight">Source bitmap height</param>
        /// <param name="horizontal">horizontal bitmap alignment</param>
        /// <param name="vertical">vertical bitmap alignment</param>
        /// <returns>An SKRect representing the area to fill in the destination rectangle.</returns>
        private static SKRect CalculateDisplayRect(
            SKRect dest,
            float bmpWidth,
            float bmpHeight,
            BitmapAlignment horizontal,
            BitmapAlignment vertical)
        {
            // Start keeps offset 0. Centering a 400-wide image in a 100-wide dest gives -150, so
            // it overhangs on both sides.
            var left = 0f;
            var top = 0f;
            switch (horizontal)
            {
                case BitmapAlignment.Center:
                    left = (dest.Width - bmpWidth) / 2;
                    break;
                case BitmapAlignment.End:
                    left = dest.Width - bmpWidth;
                    break;
                default:
                    // handle default case (to pass code style check)
                    break;
            }

            switch (vertical)
            {
                case BitmapAlignment.Center:
                    top = (dest.Height - bmpHeight) / 2;
                    break;
                case BitmapAlignment.End:
                    top = dest.Height - bmpHeight;
                    break;
                default:
                    // handle default case (to pass code style check)
                    break;
            }

            // Offsets are computed relative to dest and moved to its origin only here.
            left += dest.Left;
            top += dest.Top;

            return new SKRect(left, top, left + bmpWidth, top + bmpHeight);
        }

        /// <summary>
        /// Aliases share values with Uniform and UniformToFill, so a switch cannot have a case for
        /// both names.
        /// </summary>
        public enum BitmapStretch
        {
            /// <summary>
            /// Keep original size
            /// </summary>
            None,
            /// <summary>
            /// Stretch to fill destination without respect to aspect ratio
            /// </summary>
            Fill,
            /// <summary>
            /// Stretch to fill destination with respect to aspect ratio
            /// </summary>
            Uniform,
            /// <summary>
            /// Stretch to fill destination with respect to aspect ratio, but crop if necessary
            /// </summary>
            UniformToFill,

            // alias member names
            AspectFit = Uniform,
            AspectFill = UniformToFill,
        }

        public enum BitmapAlignment
        {
            Start,
            Center,
            End
        }
    }
}
