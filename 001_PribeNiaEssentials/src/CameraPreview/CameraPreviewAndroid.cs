/*
 * Android view group that hosts a SurfaceView showing the live camera preview and captures still
 * photos. Assigning Camera caches its supported sizes and requests layout. OnMeasure then picks a
 * preview size matching the view's aspect and a picture size matching that preview, and OnLayout
 * sizes the surface and reports its height. The surface callbacks attach the display, apply focus,
 * preview size and orientation, and start the preview. TakePicture requests a JPEG, and
 * OnPictureTaken rotates and mirrors it, re-encodes it and hands it to OnPictureTakenAction.
 * Failures in these callbacks go to OnErrorAction, so Camera must be set and the view measured
 * before TakePicture or SurfaceChanged run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PribeNia.Essentials.Extensions;
using Android.Content;
using Android.Graphics;
using Android.Hardware;
using Android.Runtime;
using Android.Views;
using Camera = Android.Hardware.Camera;

namespace PribeNia.Essentials.CameraPreview
{
    public sealed class CameraPreviewAndroid : ViewGroup, ISurfaceHolderCallback, Camera.IShutterCallback, Camera.IPictureCallback
    {
        /// <summary>
        /// Its integer value is used directly as the Android camera id when reading the sensor
        /// orientation.
        /// </summary>
        public CameraType CameraType;

        Camera _camera;
        /// <summary>
        /// Filled only when a non-null camera is assigned; OnMeasure treats null lists as having no
        /// camera.
        /// </summary>
        IList<Camera.Size> supportedPreviewSizes;
        IList<Camera.Size> supportedPictureSizes;
        /// <summary>
        /// Chosen in OnMeasure; OnLayout skips sizing while it is null, and SurfaceChanged reads it
        /// to set the preview size.
        /// </summary>
        Camera.Size previewSize;
        Camera.Size pictureSize;

        readonly SurfaceView surfaceView;
        readonly ISurfaceHolder holder;
        readonly IWindowManager windowManager;

        public Action<Stream> OnPictureTakenAction { get; set; }
        public Action OnErrorAction { get; set; }
        public Action<double> OnHeightCalculated { get; set; }

        public bool IsPreviewing { get; set; }

        public Camera Camera
        {
            get => _camera;

            set
            {
                // Assigning null clears the camera but keeps the size lists cached from the
                // previous camera.
                _camera = value;
                if (_camera != null)
                {
                    supportedPreviewSizes = Camera.GetParameters().SupportedPreviewSizes;
                    supportedPictureSizes = Camera.GetParameters().SupportedPictureSizes;
                    // Forces a new measure pass so preview and picture sizes are chosen for this
                    // camera.
                    RequestLayout();
                }
            }
        }

        public CameraPreviewAndroid(Context context) : base(context)
        {
            surfaceView = new SurfaceView(context);
            AddView(surfaceView);

            // Used in SurfaceChanged to read the current display rotation.
            windowManager = Context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();

            IsPreviewing = false;
            holder = surfaceView.Holder;
            // Registers this view for the surface lifecycle, which drives attaching, starting and
            // stopping the preview.
            holder.AddCallback(this);
        }

        /// <summary>
        /// Depends on pictureSize, which is set by OnMeasure, so the view must have been measured
        /// with a camera assigned. It passes this object as the shutter and JPEG callbacks and null
        /// for raw data, so the image arrives in OnPictureTaken.
        /// </summary>
        public void TakePicture()
        {
            var parameters = Camera.GetParameters();
            parameters.PictureFormat = Android.Graphics.ImageFormatType.Jpeg;
            parameters.SetPictureSize(pictureSize.Width, pictureSize.Height);

            Camera.SetParameters(parameters);
            Camera.TakePicture(this, null, this);
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var width = ResolveSize(SuggestedMinimumWidth, widthMeasureSpec);
            var height = ResolveSize(SuggestedMinimumHeight, heightMeasureSpec);
            SetMeasuredDimension(width, height);

            // Both lists exist only after a camera was assigned; otherwise measuring reports an
            // error instead of choosing sizes.
            if (supportedPreviewSizes != null && supportedPictureSizes != null)
            {
                var cameraOrientation = GetCameraOrientation((int)CameraType);

                // A sensor mounted at 90 or 270 degrees reports sizes in landscape, so the view's
                // dimensions are swapped to compare like with like. Example: a 1080x1920 portrait
                // view becomes a 1920x1080 target with a ratio of about 1.78.
                if (cameraOrientation == 90 || cameraOrientation == 270)
                {
                    previewSize = GetOptimalPreviewSize(supportedPreviewSizes, height, width);
                }
                else
                {
                    previewSize = GetOptimalPreviewSize(supportedPreviewSizes, width, height);
                }

                // The picture size follows the chosen preview's aspect ratio, so the capture
                // frames roughly what the preview shows.
                pictureSize = GetOptimalPictureSize(supportedPictureSizes, previewSize);
                return;
            }

            OnErrorAction?.Invoke();
        }

        /// <summary>
        /// The surface takes the full width, and its height comes from the preview's aspect ratio,
        /// not from the space given. Example: preview 1920x1080 at orientation 90 gives a ratio of
        /// 1.777; with width 1080 the height is 1920. The surface is placed at the top-left corner.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            if (previewSize == null)
            {
                return;
            }

            var cameraOrientation = GetCameraOrientation((int)CameraType);
            float ratio;

            switch (cameraOrientation)
            {
                case 90:
                case 270:
                    ratio = (float)previewSize.Width / previewSize.Height;
                    break;

                default:
                    ratio = (float)previewSize.Height / previewSize.Width;
                    break;
            }

            var width = r - l;
            var height = (int)(width * ratio);
            var widthMeasureSpec = MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.Exactly);
            var heightMeasureSpec = MeasureSpec.MakeMeasureSpec(height, MeasureSpecMode.Exactly);
            surfaceView.Measure(widthMeasureSpec, heightMeasureSpec);
            surfaceView.Layout(0, 0, width, height);

            // Lets the shared view learn the real preview height so it can size itself to match.
            OnHeightCalculated?.Invoke(height.PxToDp());
        }

        /// <summary>
        /// Works in two passes. First, among sizes whose width/height ratio is within 0.1 of w/h,
        /// it keeps the one whose height is closest to h, and ties keep the earlier size. If none
        /// qualifies, the second pass takes the size with the closest height and ignores the ratio.
        /// Example: target 1920x1080 with sizes 1280x720, 1920x1080 and 640x480 picks 1920x1080,
        /// with a difference of 0. A null or empty list yields null.
        /// </summary>
        Camera.Size GetOptimalPreviewSize(IList<Camera.Size> sizes, int w, int h)
        {
            var aspectTolerance = 0.1;
            double targetRatio = (double)w / h;

            if (sizes == null)
            {
                return null;
            }

            Camera.Size optimalSize = null;

            double minDiff = double.MaxValue;

            var targetHeight = h;

            foreach (var size in sizes)
            {
                var ratio = (double)size.Width / size.Height;
                if (Math.Abs(ratio - targetRatio) > aspectTolerance)
                {
                    continue;
                }

                if (Math.Abs(size.Height - targetHeight) < minDiff)
                {
                    optimalSize = size;
                    minDiff = Math.Abs(size.Height - targetHeight);
                }
            }

            if (optimalSize == null)
            {
                minDiff = double.MaxValue;
                foreach (var size in sizes)
                {
                    if (Math.Abs(size.Height - targetHeight) < minDiff)
                    {
                        optimalSize = size;
                        minDiff = Math.Abs(size.Height - targetHeight);
                    }
                }
            }

            return optimalSize;
        }

        /// <summary>
        /// Same two-pass search as the preview, but the target height is int.MaxValue, so the
        /// closest height is simply the tallest size. It therefore picks the tallest picture size
        /// within 0.1 of the preview's ratio, or the tallest overall if none matches. Subtracting
        /// int.MaxValue from a positive height cannot overflow.
        /// </summary>
        Camera.Size GetOptimalPictureSize(IList<Camera.Size> pictureSizes, Camera.Size previewSize)
        {
            var aspectTolerance = 0.1;
            var targetRatio = (double)previewSize.Width / previewSize.Height;

            if (pictureSizes == null)
            {
                return null;
            }

            Camera.Size optimalSize = null;

            var minDiff = double.MaxValue;

            var targetHeight = int.MaxValue;

            foreach (var size in pictureSizes)
            {
                var ratio = (double)size.Width / size.Height;
                if (Math.Abs(ratio - targetRatio) > aspectTolerance)
                {
                    continue;
                }

                if (Math.Abs(size.Height - targetHeight) < minDiff)
                {
                    optimalSize = size;
                    minDiff = Math.Abs(size.Height - targetHeight);
                }
            }

            if (optimalSize == null)
            {
                minDiff = double.MaxValue;
                foreach (var size in pictureSizes)
                {
                    if (Math.Abs(size.Height - targetHeight) < minDiff)
                    {
                        optimalSize = size;
                        minDiff = Math.Abs(size.Height - targetHeight);
                    }
                }
            }

            return optimalSize;
        }

        /// <summary>
        /// Reads the static camera info; Orientation is the clockwise angle, 0, 90, 180 or 270,
        /// that the sensor image must be rotated to look upright in the device's natural
        /// orientation.
        /// </summary>
        int GetCameraOrientation(int cameraId)
        {
            var info = new Camera.CameraInfo();
            Camera.GetCameraInfo(cameraId, info);
            return info.Orientation;
        }

        /// <summary>
        /// Decodes the captured bytes and rotates them by the sensor angle. For the front camera it
        /// also mirrors the image horizontally after the rotation. The result is re-encoded as PNG,
        /// and because PNG is lossless the quality value 90 has no effect. Only the rotated bitmap
        /// is recycled before the bytes are returned.
        /// </summary>
        byte[] RotateAndFlipImage(byte[] imageData, int degrees, CameraType cameraType)
        {
            var bitmap = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length);

            var matrix = new Matrix();
            matrix.PostRotate(degrees);

            if (cameraType == CameraType.Front)
            {
                matrix.PostScale(-1, 1);
            }

            // Passing true applies bitmap filtering while the matrix transform is drawn.
            var newBmp = Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, true);
            using (var stream = new MemoryStream())
            {
                newBmp.Compress(Bitmap.CompressFormat.Png, 90, stream);

                newBmp.Recycle();

                return stream.ToArray();
            }
        }

        #region ISurfaceHolderCallback

        /// <summary>
        /// Attaches the new surface as the preview target; exceptions are passed to OnErrorAction
        /// instead of escaping the Android callback.
        /// </summary>
        public void SurfaceCreated(ISurfaceHolder holder)
        {
            try
            {
                if (Camera != null)
                {
                    Camera.SetPreviewDisplay(holder);
                }
            }
            catch (Exception)
            {
                OnErrorAction?.Invoke();
            }
        }

        /// <summary>
        /// Continuous-picture focus is used only when the device lists it. A null previewSize or
        /// Camera throws here and is reported through OnErrorAction. Parameters are applied before
        /// StartPreview so the preview starts with this size and focus mode.
        /// </summary>
        public void SurfaceChanged(ISurfaceHolder holder, [GeneratedEnum] Android.Graphics.Format format, int width, int height)
        {
            try
            {
                var parameters = Camera.GetParameters();
                if (parameters.SupportedFocusModes?.Contains("continuous-picture") ?? false)
                {
                    parameters.FocusMode = "continuous-picture";
                }
                parameters.SetPreviewSize(previewSize.Width, previewSize.Height);

                RequestLayout();

                // Fixed mapping from display rotation to preview rotation: 0 maps to 90, 90 to 0
                // and 270 to 180. Rotation180 leaves the previous display orientation in place.
                switch (windowManager.DefaultDisplay.Rotation)
                {
                    case SurfaceOrientation.Rotation0:
                        _camera.SetDisplayOrientation(90);
                        break;

                    case SurfaceOrientation.Rotation90:
                        _camera.SetDisplayOrientation(0);
                        break;

                    case SurfaceOrientation.Rotation270:
                        _camera.SetDisplayOrientation(180);
                        break;
                }

                Camera.SetParameters(parameters);
                Camera.StartPreview();
                IsPreviewing = true;
            }
            catch (Exception)
            {
                OnErrorAction?.Invoke();
            }
        }

        /// <summary>
        /// Stops the preview but keeps the camera open; the renderer releases it.
        /// </summary>
        public void SurfaceDestroyed(ISurfaceHolder holder)
        {
            if (Camera != null)
            {
                Camera.StopPreview();
                IsPreviewing = false;
            }
        }

        #endregion

        #region IPictureCallback, IShutterCallback

        /// <summary>
        /// The data is JPEG because TakePicture set that format and registered this object as the
        /// JPEG callback. The new MemoryStream starts at position 0 and goes to the receiver, which
        /// then owns it.
        /// </summary>
        public void OnPictureTaken(byte[] data, Camera camera)
        {
            try
            {
                var cameraOrientation = GetCameraOrientation((int)CameraType);

                var pictureStream = new MemoryStream(RotateAndFlipImage(data, cameraOrientation, CameraType));

                OnPictureTakenAction?.Invoke(pictureStream);
            }
            catch (Exception)
            {
                OnErrorAction?.Invoke();
            }
        }

        /// <summary>
        /// Nothing happens at the shutter moment; the class only has to supply the callback.
        /// </summary>
        public void OnShutter() { }

        #endregion
    }
}
