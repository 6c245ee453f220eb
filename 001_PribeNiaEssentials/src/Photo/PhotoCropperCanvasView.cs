/*
 * A SkiaSharp canvas that shows a bitmap scaled to fit and lets the user drag a crop frame over
 * it. Each paint scales the current RotatedBitmap into the view, shades everything outside the
 * crop shape, draws corner marks, and saves the inverse of the bitmap-to-canvas matrix. Touches
 * arrive through a TouchEffect attached to the parent. The handler converts each location to
 * canvas pixels, maps it through the saved inverse into bitmap coordinates, and moves the crop
 * rectangle, which stays in bitmap coordinates throughout. CroppedBitmap copies that rectangle's
 * region out of RotatedBitmap.
 */
using System;
using System.Collections.Generic;

using SkiaSharp;
using SkiaSharp.Views.Forms;

using Xamarin.Forms;

using PribeNia.Essentials.Extensions;

namespace PribeNia.Essentials.Photo
{
    public class PhotoCropperCanvasView : SKCanvasView
    {
        /// <summary>
        /// Length of each corner mark in canvas pixels; it does not change with the bitmap scale.
        /// </summary>
        const int CORNER = 50;
        /// <summary>
        /// Touch tolerance in canvas pixels, converted to bitmap pixels before hit testing.
        /// </summary>
        const int RADIUS = 100;

        public enum CropStyle
        {
            Circle,
            Square,
        }

        /// <summary>
        /// Grab state for one gesture: which part of the crop frame was pressed and how far the
        /// finger was from it, so that dragging keeps that distance.
        /// </summary>
        struct TouchPoint
        {
            public int CornerIndex { set; get; }

            public CroppingRectangle.TouchedElement TouchedElement { set; get; }

            public SKPoint Offset { set; get; }
        }

        /// <summary>
        /// The unrotated source bitmap. The page's rotation slider always renders from it, so
        /// repeated rotations start from the original pixels.
        /// </summary>
        public SKBitmap Bitmap;
        /// <summary>
        /// Starts as the same object as Bitmap; the rotation slider replaces it with a new, larger
        /// bitmap that cropping and drawing then use. Each bitmap set builds the crop rectangle
        /// again against it, as at the start.
        /// </summary>
        public SKBitmap RotatedBitmap
        {
            get { return rotatedBitmap; }
            set
            {
                rotatedBitmap = value;
                croppingRect = new CroppingRectangle(new SKRect(0, 0, value.Width, value.Height), aspectRatio, initialWidth);
            }
        }
        SKBitmap rotatedBitmap;
        CroppingRectangle croppingRect;
        float? aspectRatio;
        int? initialWidth;

        /// <summary>
        /// Canvas-to-bitmap mapping saved by the last paint; touch handling relies on it, so
        /// touches follow the layout that was last drawn.
        /// </summary>
        SKMatrix inverseBitmapMatrix;

        CropStyle cropStyle;

        TouchPoint touchPoint = new TouchPoint
        {
            TouchedElement = CroppingRectangle.TouchedElement.None
        };

        TouchEffect touchEffect = new TouchEffect();
        Element touchEffectParent;

        Dictionary<long, TouchPoint> touchPoints = new Dictionary<long, TouchPoint>();

        SKPaint cornerStroke = new SKPaint
        {
            Style = SKPaintStyle.Stroke,
            Color = SKColors.Black,
            StrokeWidth = 10,
        };

        public PhotoCropperCanvasView(SKBitmap bitmap, float? aspectRatio = null, CropStyle cropStyle = CropStyle.Square, int? initialWidth = null)
        {
            Bitmap = bitmap;
            this.aspectRatio = aspectRatio;
            this.initialWidth = initialWidth;
            // Must run after aspectRatio and initialWidth are stored, because the RotatedBitmap
            // setter builds the crop rectangle from them.
            RotatedBitmap = Bitmap;
            this.cropStyle = cropStyle;

            // The handler fires only after OnParentSet has added the effect to a parent.
            touchEffect.TouchAction += OnTouchEffectTouchAction;
        }

        /// <summary>
        /// Builds a new bitmap on each read. Sizes are truncated: a 300.7 x 200.2 crop rect gives a
        /// 300 x 200 bitmap, and the source region is drawn scaled into it. The Circle style still
        /// yields a rectangular bitmap.
        /// </summary>
        public SKBitmap CroppedBitmap
        {
            get
            {
                SKRect croppingRect = this.croppingRect.Rect;
                SKBitmap bitmap = new SKBitmap((int)croppingRect.Width, (int)croppingRect.Height, false);

                SKRect bitmapRect = new SKRect(0, 0, croppingRect.Width, croppingRect.Height);
                SKRect croppingSKRect = new SKRect(croppingRect.Left, croppingRect.Top, croppingRect.Right, croppingRect.Bottom);

                using (SKCanvas bitmapCanvas = new SKCanvas(bitmap))
                {
                    bitmapCanvas.DrawBitmap(RotatedBitmap, croppingSKRect, bitmapRect);
                }
                return bitmap;
            }
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();

            // The touch effect has to sit on the parent, so this view only gets touches once it
            // has a parent. It leaves the old parent when the view is removed or moved.
            touchEffectParent?.Effects.Remove(touchEffect);
            touchEffectParent = Parent;
            touchEffectParent?.Effects.Add(touchEffect);
        }

        protected override void OnPaintSurface(SKPaintSurfaceEventArgs args)
        {
            base.OnPaintSurface(args);
            SKImageInfo info = args.Info;
            SKCanvas canvas = args.Surface.Canvas;

            canvas.Clear();

            // Scale and offsets come from the bitmap shown, rotated or not. Example: an 800x600
            // canvas and a 1600x1600 bitmap give scale 0.375, x 100, y 0.
            float scale = Math.Min((float)info.Width / RotatedBitmap.Width,
                                   (float)info.Height / RotatedBitmap.Height);
            float x = (info.Width - scale * RotatedBitmap.Width) / 2;
            float y = (info.Height - scale * RotatedBitmap.Height) / 2;
            SKRect targetRect = new SKRect(x, y, x + scale * RotatedBitmap.Width,
                                                 y + scale * RotatedBitmap.Height);
            
            canvas.DrawBitmap(RotatedBitmap, targetRect);

            // Uses the same scale and offset as targetRect, so a rect mapped through it lands over
            // the drawn bitmap.
            SKMatrix bitmapMatrix = SKMatrix.MakeIdentity();
            bitmapMatrix.SetScaleTranslate(scale, scale, x, y);

            SKRect scaledCroppingRect = bitmapMatrix.MapRect(croppingRect.Rect);

            SKPaint shadePaint = new SKPaint();
            shadePaint.Style = SKPaintStyle.Fill;
            shadePaint.Color = SKColor.Parse("#44FFFFFF");
            
            using (SKPath fillPath = new SKPath())
            {
                SKPoint center = scaledCroppingRect.Center();
                switch(cropStyle)
                {
                    case CropStyle.Circle:
                        // The radius is half the width, so the circle fills the square only when
                        // the rect's height equals its width.
                        fillPath.AddCircle(center.X, center.Y, scaledCroppingRect.Width / 2, SKPathDirection.Clockwise);
                        break;
                    case CropStyle.Square:
                        fillPath.AddRect(scaledCroppingRect, SKPathDirection.Clockwise);
                        break;
                }
                // An inverse fill shades everything outside the circle or square and leaves the
                // crop area clear.
                fillPath.FillType = SKPathFillType.InverseEvenOdd;
                canvas.DrawPath(fillPath, shadePaint);
            }

            using (SKPath cornerPath = new SKPath())
            {
                // Each MoveTo starts one L-shaped mark at a corner, with both arms CORNER pixels
                // long.
                cornerPath.MoveTo(scaledCroppingRect.Left, scaledCroppingRect.Top + CORNER);
                cornerPath.LineTo(scaledCroppingRect.Left, scaledCroppingRect.Top);
                cornerPath.LineTo(scaledCroppingRect.Left + CORNER, scaledCroppingRect.Top);

                cornerPath.MoveTo(scaledCroppingRect.Right - CORNER, scaledCroppingRect.Top);
                cornerPath.LineTo(scaledCroppingRect.Right, scaledCroppingRect.Top);
                cornerPath.LineTo(scaledCroppingRect.Right, scaledCroppingRect.Top + CORNER);

                cornerPath.MoveTo(scaledCroppingRect.Right, scaledCroppingRect.Bottom - CORNER);
                cornerPath.LineTo(scaledCroppingRect.Right, scaledCroppingRect.Bottom);
                cornerPath.LineTo(scaledCroppingRect.Right - CORNER, scaledCroppingRect.Bottom);

                cornerPath.MoveTo(scaledCroppingRect.Left + CORNER, scaledCroppingRect.Bottom);
                cornerPath.LineTo(scaledCroppingRect.Left, scaledCroppingRect.Bottom);
                cornerPath.LineTo(scaledCroppingRect.Left, scaledCroppingRect.Bottom - CORNER);

                canvas.DrawPath(cornerPath, cornerStroke);
            }
            // Saved last, for the touch handler. Example: with scale 0.375 and x 100, canvas point
            // (250, 150) maps to bitmap point (400, 400).
            bitmapMatrix.TryInvert(out inverseBitmapMatrix);
        }

        void OnTouchEffectTouchAction(object sender, TouchActionEventArgs args)
        {
            // Touch locations come in Xamarin.Forms units; they are turned into pixels and then
            // into bitmap coordinates, the space the crop rectangle uses.
            SKPoint pixelLocation = ConvertToPixel(args.Location);
            SKPoint bitmapLocation = inverseBitmapMatrix.MapPoint(pixelLocation);

            switch (args.Type)
            {
                case TouchActionType.Pressed:
                    // ScaleX of the inverse is 1/scale, so at scale 0.375 the 100-pixel radius
                    // becomes about 267 bitmap pixels and the grab area keeps a steady size on
                    // screen.
                    float scaledRadius = inverseBitmapMatrix.ScaleX * RADIUS;

                    touchPoint.TouchedElement = croppingRect.HitTest(bitmapLocation, scaledRadius);

                    switch (touchPoint.TouchedElement)
                    {
                        case CroppingRectangle.TouchedElement.None:
                            break;
                        case CroppingRectangle.TouchedElement.Corner_TopLeft:
                            // The offset keeps the grab point: a press at (120, 80) near a corner
                            // at (100, 70) stores (20, 10), so a move to (150, 100) asks for the
                            // corner at (130, 90).
                            touchPoint.Offset = bitmapLocation - croppingRect.Corner_TopLeft;
                            break;
                        case CroppingRectangle.TouchedElement.Corner_TopRight:
                            touchPoint.Offset = bitmapLocation - croppingRect.Corner_TopRight;
                            break;
                        case CroppingRectangle.TouchedElement.Corner_BottomLeft:
                            touchPoint.Offset = bitmapLocation - croppingRect.Corner_BottomLeft;
                            break;
                        case CroppingRectangle.TouchedElement.Corner_BottomRight:
                            touchPoint.Offset = bitmapLocation - croppingRect.Corner_BottomRight;
                            break;
                        case CroppingRectangle.TouchedElement.Inside:
                            // For a press inside the frame, the offset is measured from the
                            // center, so the frame moves without its center jumping to the finger.
                            touchPoint.Offset = bitmapLocation - croppingRect.Rect.Center();
                            break;
                    }
                    break;

                case TouchActionType.Moved:

                    if (touchPoints.ContainsKey(args.Id))
                    {
                        TouchPoint tp = touchPoints[args.Id];

                        croppingRect.MoveCorner(tp.CornerIndex, bitmapLocation - tp.Offset);
                        InvalidateSurface();
                    }

                    if (touchPoint.TouchedElement != CroppingRectangle.TouchedElement.None)
                    {
                        // Each move redraws, and that paint refreshes the inverse matrix the next
                        // touch uses.
                        croppingRect.Move(touchPoint.TouchedElement, bitmapLocation - touchPoint.Offset);
                        InvalidateSurface();
                    }
                    break;

                case TouchActionType.Released:
                case TouchActionType.Cancelled:

                    if (touchPoints.ContainsKey(args.Id))
                    {
                        touchPoints.Remove(args.Id);
                    }
                    break;
            }
        }

        /// <summary>
        /// Scales by pixels per unit: a 1080-pixel canvas in a 360-unit view gives 3, so X 120
        /// becomes pixel 360.
        /// </summary>
        SKPoint ConvertToPixel(Point pt)
        {
            return new SKPoint((float)(CanvasSize.Width * pt.X / Width),
                               (float)(CanvasSize.Height * pt.Y / Height));
        }
    }
}
