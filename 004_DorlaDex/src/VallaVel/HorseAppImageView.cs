/*
 * Shows a bitmap with a four-corner selection outline that the user reshapes by dragging corners,
 * then crops the bitmap to that outline with an OpenCV perspective warp. configImage must run
 * first: it stores the bitmap, places the corners on the bitmap's corners and registers the touch
 * listener, and OnTouch, OnDraw and getCropImage all read what it sets up. OnTouch picks the
 * corner near the finger on Down, moves that same PointF object on Move and reports the finger
 * position through ZoomAction. OnDraw redraws the outline from the corner list, and getCropImage
 * hands the corners to warp.
 */
using System;
using Android.Widget;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Graphics;
using System.Collections.Generic;
using OpenCV.Android;
using OpenCV.ImgProc;
using OpenCV.Core;
using Color = Android.Graphics.Color;
using Android.Runtime;
using Android.Media;
using Android.OS;
using VallaVel;
using Point = OpenCV.Core.Point;
using Size = OpenCV.Core.Size;

namespace VallaVel
{
    public class HorseAppImageView : ImageView, View.IOnTouchListener
    {
        /// <summary>
        /// Finger position clamped to 0..bitmap width and 0..bitmap height; null between gestures.
        /// </summary>
        private PointF userPosition;
        private Color selectLinesColor = Color.White;
        private Paint selectedPointColor = new Paint();
        /// <summary>
        /// Half-width, in pixels, of the square around each corner inside which a Down selects that
        /// corner.
        /// </summary>
        private int SELECT_POINT_ACCURACY = 100.DpToPx();

        /// <summary>
        /// Corners in the order top-left, top-right, bottom-right, bottom-left; OnDraw's path and
        /// warp both depend on this order.
        /// </summary>
        private List<PointF> coordinates;
        /// <summary>
        /// Refers to one of the objects in coordinates, so changing its X and Y moves that corner
        /// of the outline.
        /// </summary>
        private PointF selectedPoint;
        /// <summary>
        /// Corner dots drawn until the first touch; it holds the same PointF objects as
        /// coordinates.
        /// </summary>
        private List<PointF> selectedPointList = new List<PointF>();

        private Bitmap _bmp;

        /// <summary>
        /// Called with the bitmap and a copy of the clamped position on each Move, and with (null,
        /// null) on Up.
        /// </summary>
        public Action<Bitmap, PointF> ZoomAction;

        public HorseAppImageView(IntPtr a, Android.Runtime.JniHandleOwnership b) : base(a, b) { }

        public HorseAppImageView(Context context) : base(context)
        {
            Initialize();
        }

        public void configImage(Bitmap bmp)
        {
            Invalidate();
            RequestLayout();
            selectedPointList.Clear();
            selectedPoint = null;
            // Initializes the native OpenCV library here so that warp's Mat and Imgproc calls can
            // run later.
            OpenCVLoader.InitDebug();
            _bmp = bmp;
            //set the color or the lines
            selectLinesColor = Context.Resources.GetColor(Resource.Color.linesColor);
            selectedPointColor.Color = Context.Resources.GetColor(Resource.Color.primaryColor);
            SetOnTouchListener(this);
            //set the coordinates at the inisial points
            userPosition = null;
            // For an 800x600 bitmap the corners become (0,0), (800,0), (800,600) and (0,600).
            coordinates = new List<PointF>(4);
            coordinates.Add(new PointF(0, 0));
            coordinates.Add(new PointF(_bmp.Width, 0));
            coordinates.Add(new PointF(_bmp.Width, _bmp.Height));
            coordinates.Add(new PointF(0, _bmp.Height));
            // Adds the same objects rather than copies, so the dots follow any corner that is
            // moved before they are cleared.
            coordinates.ForEach(obj => { selectedPointList.Add(obj); });
            
            Invalidate();
            RequestLayout();
        }

        public HorseAppImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        //override the 3 constructor
        public HorseAppImageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// The method to move the selected point accordingly to the press movement where the user select
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            var action = e.Action;
            switch (action)
            {
                case MotionEventActions.Down:

                    // Clearing here hides the initial corner dots from the first touch onward.
                    selectedPointList.Clear();
                    userPosition = new PointF();
                    userPosition.X = e.GetX();
                    userPosition.Y = e.GetY();
                    // Clamp so a corner can't be dragged outside the bitmap's size.
                    if (userPosition.X < 0)
                    {
                        userPosition.X = 0;
                    }
                    else if (userPosition.X > _bmp.Width)
                    {
                        userPosition.X = _bmp.Width;
                    }
                    if (userPosition.Y < 0)
                    {
                        userPosition.Y = 0;
                    }
                    else if (userPosition.Y > _bmp.Height)
                    {
                        userPosition.Y = _bmp.Height;
                    }
                    Invalidate();

                    // The first corner in list order whose square contains the touch wins; for
                    // example, with an accuracy of 300 px a touch at (250, 10) selects (0,0)
                    // because 250 < 300 and 10 < 300, and a touch outside every square leaves
                    // selectedPoint null.
                    foreach (PointF point in coordinates)
                    {
                        if (userPosition.X < point.X + SELECT_POINT_ACCURACY && userPosition.X > point.X - SELECT_POINT_ACCURACY
                          && userPosition.Y < point.Y + SELECT_POINT_ACCURACY && userPosition.Y > point.Y - SELECT_POINT_ACCURACY)
                        {
                            selectedPoint = point;
                            break;
                        }
                        else
                        {
                            selectedPoint = null;
                        }
                    }
                    break;
                case MotionEventActions.Move:
                    // Relies on a preceding Down having created userPosition.
                    userPosition.X = e.GetX();
                    userPosition.Y = e.GetY();
                    System.Console.WriteLine("UP.X = {0} ; UP.Y = {1}", userPosition.X, userPosition.Y);
                    if (userPosition.X < 0)
                    {
                        userPosition.X = 0;
                    }
                    else if (userPosition.X > _bmp.Width)
                    {
                        userPosition.X = _bmp.Width;
                    }
                    if (userPosition.Y < 0)
                    {
                        userPosition.Y = 0;
                    }
                    else if (userPosition.Y > _bmp.Height)
                    {
                        userPosition.Y = _bmp.Height;
                    }
                    if (ZoomAction != null)
                    {
                        // A new PointF is passed so the receiver never holds the live userPosition
                        // object.
                        ZoomAction(_bmp, new PointF(userPosition.X, userPosition.Y));
                    }
                    System.Console.WriteLine("Matrix.X = {0} ; Matrix.Y = {1}", userPosition.X, userPosition.Y);
                    if (selectedPoint != null)
                    {
                        // Because selectedPoint is an element of coordinates, this moves that
                        // corner of the outline and of the later crop.
                        selectedPoint.X = userPosition.X;
                        selectedPoint.Y = userPosition.Y;
                    }
                    Invalidate();
                    break;
                case MotionEventActions.Up:
                    userPosition = null;
                    // The null pair tells the listener the drag has ended.
                    ZoomAction?.Invoke(null, null);
                    Invalidate();
                    break;
            }
            // Returning true consumes the Down, so Move and Up events keep arriving at this
            // listener.
            return true;
        }
         
        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            if (selectedPointList.Count>0) {
                selectedPointList.ForEach(obj => { canvas.DrawCircle(obj.X, obj.Y, 10.DpToPx(), selectedPointColor); });
            }
            // Redraws the corner being dragged, even after the initial dots are gone.
            if (selectedPoint != null && selectedPointColor != null)
            {
                canvas.DrawCircle(selectedPoint.X, selectedPoint.Y, 10.DpToPx(), selectedPointColor);
            }
            // coordinates stays null until configImage runs, so nothing is outlined before then.
            if (coordinates != null)
            {
                var linesColor = new Paint
                {
                    StrokeWidth = 2,
                    Color = selectLinesColor,
                    
                };
                linesColor.SetStyle(Paint.Style.Stroke);
                linesColor.AntiAlias = false;
                //we create a path. A path is a list of points that are connected in sequence
                var path = new Android.Graphics.Path();
                //we start at the position of the fist point
                path.MoveTo(coordinates[0].X, coordinates[0].Y);
                //we add the position of the second point
                path.LineTo(coordinates[1].X, coordinates[1].Y);
                //we add the position of the third point
                path.LineTo(coordinates[2].X, coordinates[2].Y);
                //we add the position of the fourth point
                path.LineTo(coordinates[3].X, coordinates[3].Y);
                // we close the path by going back to the first point
                path.Close();
                //we draw the path
                canvas.DrawPath(path, linesColor);
            }
        }

        public Bitmap getCropImage()
        {
            // Without configImage there are no corners, and the bitmap is returned as it is.
            if (coordinates != null)
            {
                Point p1 = new Point(coordinates[0].X,
                        coordinates[0].Y);
                Point p2 = new Point(coordinates[1].X,
                        coordinates[1].Y);
                Point p3 = new Point(coordinates[2].X,
                        coordinates[2].Y);
                Point p4 = new Point(coordinates[3].X,
                        coordinates[3].Y);
                // Replaces _bmp with the crop, while coordinates keep their old values; a second
                // call warps the already cropped bitmap.
                _bmp = warp(_bmp, p1, p2, p3, p4);
                return _bmp;
            }
            else {
                return _bmp;
            }
        }

        private Bitmap warp(Bitmap image, Point p1, Point p2, Point p3, Point p4)
        {
            // Output size comes from the top edge and left edge only; for example, p1 (10,20), p2
            // (310,25) and p4 (12,420) give 300 x 400.
            int width = (int)p2.X - (int)p1.X;
            int height = (int)p4.Y - (int)p1.Y;
            // A corner dragged past its neighbour gives a non-positive size, and the input is
            // returned unchanged.
            if (width <= 0 || height <= 0)
            {
                return image;
            }
            var src = new Mat(image.Width, image.Height, CvType.Cv8uc4);
            Utils.BitmapToMat(image, src);
            var dst = new Mat(width, height, CvType.Cv8uc4);
            Point pa = new Point(p1.X, p1.Y);
            Point pb = new Point(p2.X, p2.Y);
            Point pc = new Point(p3.X, p3.Y);
            Point pd = new Point(p4.X, p4.Y);
            List<Point> sourcePoints = new List<Point>();
            sourcePoints.Add(pa);
            sourcePoints.Add(pb);
            sourcePoints.Add(pc);
            sourcePoints.Add(pd);
            Mat startM = OpenCV.Utils.Converters.Vector_Point2f_to_Mat(sourcePoints);

            // The destination rectangle is listed top-left, top-right, bottom-right, bottom-left,
            // matching the order of sourcePoints so each corner maps to its counterpart.
            Point p11 = new Point(0, 0);
            Point p22 = new Point(0, height);
            Point p33 = new Point(width, height);
            Point p44 = new Point(width, 0);
            List<Point> destinationPoints = new List<Point>();
            destinationPoints.Add(p11);
            destinationPoints.Add(p44);
            destinationPoints.Add(p33);
            destinationPoints.Add(p22);
            Mat endM = OpenCV.Utils.Converters.Vector_Point2f_to_Mat(destinationPoints);

            Mat perspectiveTransform = Imgproc.GetPerspectiveTransform(startM, endM);
            // Bilinear interpolation fills the width x height output through the homography from
            // the four point pairs.
            Imgproc.WarpPerspective(src, dst, perspectiveTransform, new Size(width, height), Imgproc.InterLinear);
            Bitmap imageOut = Bitmap.CreateBitmap(width, height, Bitmap.Config.Rgb565);//don't remove, required to convert dst to bitmap
            Utils.MatToBitmap(dst, imageOut);
            return imageOut;
        }
    }
}
