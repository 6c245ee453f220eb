/*
 * Xamarin.Forms Android renderer that connects the shared CameraPreview to a native
 * CameraPreviewAndroid. When an element is attached, it builds the native view, opens the selected
 * camera and fills in the element's TakePicture and ChangeCamera commands. StartCameraPreview
 * stops and releases any current camera, then creates a fresh native view and opens the camera. It
 * wires the native callbacks so they execute the element's OnPictureTaken, OnError and
 * OnHeightCalculated commands. The whole preview is rebuilt after each capture and on each camera
 * switch, and the camera is released on dispose.
 */
using Android.Content;
using Android.Hardware;
using PribeNia.Essentials.CameraPreview;
using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace PribeNia.Essentials.CameraPreview
{
    public class CameraPreviewRenderer : ViewRenderer<CameraPreview, CameraPreviewAndroid>
    {
        private CameraPreview cameraPreview;
        /// <summary>
        /// Always the view most recently passed to SetNativeControl, so it matches Control.
        /// </summary>
        private CameraPreviewAndroid cameraPreviewAndroid;

        public CameraPreviewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<CameraPreview> eventArgs)
        {
            base.OnElementChanged(eventArgs);

            // On detach NewElement is null and nothing is set up.
            cameraPreview = eventArgs.NewElement;
            if (cameraPreview != null)
            {
                StartCameraPreview();

                cameraPreview.TakePicture = new Command(() =>
                {
                    cameraPreviewAndroid.TakePicture();
                });

                cameraPreview.ChangeCamera = new Command(() =>
                {
                    // Toggles between front and rear and rebuilds the native view, because the
                    // camera is chosen when it is opened.
                    cameraPreview.CameraType = cameraPreview.CameraType == CameraType.Front ? CameraType.Rear : CameraType.Front;
                    StartCameraPreview();
                });
            }
        }

        /// <summary>
        /// The old camera is stopped and released before the new one is opened, since Android will
        /// not open a camera that is still held.
        /// </summary>
        void StartCameraPreview()
        {
            if (Control != null)
            {
                Control.Camera.StopPreview();
                Control.Camera.Release();
                Control.Camera = null;
            }

            cameraPreviewAndroid = new CameraPreviewAndroid(Context);
            SetNativeControl(cameraPreviewAndroid);

            // CameraType is set before Camera because assigning Camera requests layout, and
            // OnMeasure reads CameraType to get the sensor orientation.
            Control.CameraType = cameraPreview.CameraType;
            // Opens the camera whose id equals the enum's integer value; assigning it caches the
            // supported sizes.
            Control.Camera = Camera.Open((int)cameraPreview.CameraType);

            cameraPreviewAndroid.OnPictureTakenAction = new Action<Stream>((Stream pictureStream) =>
            {
                cameraPreview.OnPictureTaken?.Execute(pictureStream);
                // Android stops the preview after a capture, so the preview is rebuilt with a
                // newly opened camera.
                StartCameraPreview();
            });
            cameraPreviewAndroid.OnErrorAction = new Action(() =>
            {
                cameraPreview.OnError?.Execute(null);
            });
            cameraPreviewAndroid.OnHeightCalculated = new Action<double>((double height) =>
            {
                cameraPreview.OnHeightCalculated?.Execute(height);
            });
        }

        /// <summary>
        /// When disposing managed resources, releases the camera of the current native view.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Control.Camera.Release();
            }

            base.Dispose(disposing);
        }
    }
}
