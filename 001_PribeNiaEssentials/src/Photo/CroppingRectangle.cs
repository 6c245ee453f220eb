using System;

using SkiaSharp;

namespace PribeNia.Essentials.Photo
{
    /// <summary>
    /// The crop rectangle, in bitmap pixels. It stays inside the bitmap rectangle, keeps the aspect
    /// ratio (width / height) when one is given, and is moved by its corners or from inside.
    /// </summary>
    public class CroppingRectangle
    {
        /// <summary>
        /// Smallest side, in bitmap pixels, a corner drag can leave.
        /// </summary>
        const float MINIMUM = 10;

        public enum TouchedElement
        {
            None,
            Corner_TopLeft,
            Corner_TopRight,
            Corner_BottomLeft,
            Corner_BottomRight,
            Inside,
        }

        readonly SKRect maxRect;
        readonly float? aspectRatio;

        public SKRect Rect { get; private set; }

        public SKPoint Corner_TopLeft => new SKPoint(Rect.Left, Rect.Top);
        public SKPoint Corner_TopRight => new SKPoint(Rect.Right, Rect.Top);
        public SKPoint Corner_BottomLeft => new SKPoint(Rect.Left, Rect.Bottom);
        public SKPoint Corner_BottomRight => new SKPoint(Rect.Right, Rect.Bottom);

        /// <summary>
        /// Starts centred, initialWidth wide (80% of the bitmap without one), and made smaller when
        /// the aspect ratio would take it out of the bitmap.
        /// </summary>
        public CroppingRectangle(SKRect maxRect, float? aspectRatio = null, int? initialWidth = null)
        {
            this.maxRect = maxRect;
            this.aspectRatio = aspectRatio;

            float width = Math.Min(initialWidth ?? 0.8f * maxRect.Width, maxRect.Width);
            float height = aspectRatio.HasValue ? width / aspectRatio.Value : 0.8f * maxRect.Height;
            if (height > maxRect.Height)
            {
                height = maxRect.Height;
                width = aspectRatio.HasValue ? height * aspectRatio.Value : width;
            }

            float left = maxRect.MidX - width / 2;
            float top = maxRect.MidY - height / 2;
            Rect = new SKRect(left, top, left + width, top + height);
        }

        /// <summary>
        /// A corner within radius of the point wins over the inside.
        /// </summary>
        public TouchedElement HitTest(SKPoint point, float radius)
        {
            if (Near(point, Corner_TopLeft, radius)) return TouchedElement.Corner_TopLeft;
            if (Near(point, Corner_TopRight, radius)) return TouchedElement.Corner_TopRight;
            if (Near(point, Corner_BottomLeft, radius)) return TouchedElement.Corner_BottomLeft;
            if (Near(point, Corner_BottomRight, radius)) return TouchedElement.Corner_BottomRight;
            if (Rect.Contains(point)) return TouchedElement.Inside;
            return TouchedElement.None;
        }

        /// <summary>
        /// A corner goes to the point; Inside puts the rectangle's centre on the point.
        /// </summary>
        public void Move(TouchedElement element, SKPoint point)
        {
            switch (element)
            {
                case TouchedElement.Corner_TopLeft:
                case TouchedElement.Corner_TopRight:
                case TouchedElement.Corner_BottomLeft:
                case TouchedElement.Corner_BottomRight:
                    MoveCorner((int)element - (int)TouchedElement.Corner_TopLeft, point);
                    break;
                case TouchedElement.Inside:
                    float left = Clamp(point.X - Rect.Width / 2, maxRect.Left, maxRect.Right - Rect.Width);
                    float top = Clamp(point.Y - Rect.Height / 2, maxRect.Top, maxRect.Bottom - Rect.Height);
                    Rect = new SKRect(left, top, left + Rect.Width, top + Rect.Height);
                    break;
            }
        }

        /// <summary>
        /// Corners are numbered 0 top-left, 1 top-right, 2 bottom-left, 3 bottom-right. The opposite
        /// corner stays where it is; with an aspect ratio the width follows the point and the height
        /// follows the width.
        /// </summary>
        public void MoveCorner(int index, SKPoint point)
        {
            bool isLeft = index % 2 == 0;
            bool isTop = index < 2;
            float fixedX = isLeft ? Rect.Right : Rect.Left;
            float fixedY = isTop ? Rect.Bottom : Rect.Top;
            float roomX = isLeft ? fixedX - maxRect.Left : maxRect.Right - fixedX;
            float roomY = isTop ? fixedY - maxRect.Top : maxRect.Bottom - fixedY;

            float width = Clamp(isLeft ? fixedX - point.X : point.X - fixedX, MINIMUM, roomX);
            float height = Clamp(isTop ? fixedY - point.Y : point.Y - fixedY, MINIMUM, roomY);
            if (aspectRatio.HasValue)
            {
                height = width / aspectRatio.Value;
                if (height > roomY)
                {
                    height = roomY;
                    width = height * aspectRatio.Value;
                }
            }

            float left = isLeft ? fixedX - width : fixedX;
            float top = isTop ? fixedY - height : fixedY;
            Rect = new SKRect(left, top, left + width, top + height);
        }

        static bool Near(SKPoint point, SKPoint corner, float radius)
        {
            return SKPoint.Distance(point, corner) <= radius;
        }

        static float Clamp(float value, float min, float max)
        {
            return Math.Max(min, Math.Min(max, value));
        }
    }
}
