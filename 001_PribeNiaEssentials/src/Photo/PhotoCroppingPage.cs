/*
 * Hosts the crop editor. The page decodes the incoming photo, adds a PhotoCropperCanvasView to its
 * layout and, when rotation is allowed, shows a rotation slider. Moving the slider draws a rotated
 * copy of the original into the cropper, which resets the crop frame. Pressing Done takes the
 * cropped bitmap and encodes it as JPEG on a worker thread behind a loading overlay. Back on the
 * main thread, it hands the bytes to the caller's callback and pops the page.
 */
using System;
using System.IO;
using System.Threading.Tasks;

using PribeNia.Essentials.Extensions;

using Plugin.Media.Abstractions;

using SkiaSharp;
using SkiaSharp.Views.Forms;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PribeNia.Essentials.Photo
{
    public partial class PhotoCroppingPage : ContentPage
    {
        readonly PhotoCropperCanvasView photoCropper;
        readonly SKBitmap originalBitmap;
        SKBitmap croppedBitmap;

        byte[] image;

        PhotoCropperCanvasView.CropStyle cropStyle;
        bool canRotate;
        int? initialWidth;
        float? aspectRatio;

        Action<byte[]> imageCroppedAction;

        /// <summary>
        /// Shared setup for both public constructors. It leaves the bitmap and the cropper unset,
        /// so each overload creates them.
        /// </summary>
        public PhotoCroppingPage(
            string title,
            PhotoCropperCanvasView.CropStyle cropStyle,
            bool canRotate = true,
            int? initialWidth = null,
            float? aspectRatio = null,
            Action<byte[]> imageCroppedAction = null)
        {
            InitializeComponent();

            // A null, empty or whitespace title falls back to a fixed default.
            if (String.IsNullOrWhiteSpace(title))
            {
                title = "Edit photo";
            }

            Title = title;
            this.cropStyle = cropStyle;
            this.canRotate = canRotate;
            this.initialWidth = initialWidth;
            this.aspectRatio = aspectRatio;
            this.imageCroppedAction = imageCroppedAction;

            // When canRotate is false, the slider and its label are hidden.
            MySlider.IsVisible = canRotate;
            LabelSlider.IsVisible = canRotate;
        }

        public PhotoCroppingPage(
            string title,
            byte[] image,
            PhotoCropperCanvasView.CropStyle cropStyle,
            bool canRotate = true,
            int? initialWidth = null,
            float? aspectRatio = null,
            Action<byte[]> imageCroppedAction = null)
            : this(title, cropStyle, canRotate, initialWidth, aspectRatio,  imageCroppedAction)
        {
            this.image = image;
            // Decoded once; the cropper keeps this bitmap as its unrotated source.
            originalBitmap = SKBitmap.Decode(this.image);
            photoCropper = new PhotoCropperCanvasView(originalBitmap, aspectRatio, cropStyle, initialWidth);
            photoCropper.PaintSurface += OnCanvasViewPaintSurface;
            CanvasViewHost.Children.Add(photoCropper);
        }

        public PhotoCroppingPage(
            string title,
            MediaFile image,
            PhotoCropperCanvasView.CropStyle cropStyle,
            bool canRotate = true,
            int? initialWidth = null,
            float? aspectRatio = null,
            Action<byte[]> imageCroppedAction = null)
            : this(title, cropStyle, canRotate, initialWidth, aspectRatio, imageCroppedAction)
        {
            // Decodes from the stream returned for the media file instead of from a byte array;
            // the rest matches the other overload.
            var s = image.GetStreamWithImageRotatedForExternalStorage();
            originalBitmap = SKBitmap.Decode(s);
            photoCropper = new PhotoCropperCanvasView(originalBitmap, aspectRatio, cropStyle, initialWidth);
            photoCropper.PaintSurface += OnCanvasViewPaintSurface;
            CanvasViewHost.Children.Add(photoCropper);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Removes the page's paint handler, so the cropper no longer calls back into this
            // page.
            photoCropper.PaintSurface -= OnCanvasViewPaintSurface;
        }

        void OnDoneButtonClicked(object sender, EventArgs args)
        {
            // A black mask covers the screen while encoding runs; -1 shows no progress value.
            DependencyService.Get<ILoadingHudService>().ShowLoadingHud(null, -1f, MaskType.Black);

            // Not awaited: the click handler returns at once, and encoding runs off the UI thread.
            Task.Run(async () =>
            {
                byte[] croppedBitmapBytes;

                croppedBitmap = photoCropper.CroppedBitmap;

                using (MemoryStream memStream = new MemoryStream())
                {
                    using (var stream = new SKManagedWStream(memStream))
                    {
                        // 100 is the highest JPEG quality; the bytes are read from the memory
                        // stream that the Skia wrapper writes into.
                        croppedBitmap.Encode(stream, SKEncodedImageFormat.Jpeg, 100);
                        croppedBitmapBytes = memStream.ToArray();
                    }
                }
                // Dismissing the overlay, running the callback and navigating all touch UI, so
                // they run back on the main thread.
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    DependencyService.Get<ILoadingHudService>().DismissLoadingHud();

                    imageCroppedAction?.Invoke(croppedBitmapBytes);

                    Navigation.PopAsync();
                });
                return;
            });
        }

        void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            SKImageInfo info = args.Info;
            SKCanvas canvas = args.Surface.Canvas;

            canvas.Clear();

            canvas.DrawBitmap(photoCropper.RotatedBitmap, info.Rect, 
                Extensions.SkiaExtensions.BitmapStretch.Uniform, Extensions.SkiaExtensions.BitmapAlignment.Center, Extensions.SkiaExtensions.BitmapAlignment.Center);
        }

        void OnSliderValueChanged(object sender, ValueChangedEventArgs args)
        {
            var value = args.NewValue;

            // The rotated size is the bounding box of the turned image: 800 x 600 at 90 degrees
            // gives 600 x 800, and at 45 degrees about 989 x 989.
            var angle = Math.PI * value / 180.0;
            var cosine = (float)Math.Abs(Math.Cos(angle));
            var sine = (float)Math.Abs(Math.Sin(angle));
            var originalWidth = photoCropper.Bitmap.Width;
            var originalHeight = photoCropper.Bitmap.Height;
            var rotatedWidth = (int)(cosine * originalWidth + sine * originalHeight);
            var rotatedHeight = (int)(cosine * originalHeight + sine * originalWidth);

            // Setting RotatedBitmap also rebuilds the crop frame for the new size, so every slider
            // move resets the user's crop.
            photoCropper.RotatedBitmap = new SKBitmap(rotatedWidth, rotatedHeight);

            using (var surface = new SKCanvas(photoCropper.RotatedBitmap))
            {
                // White fills the corners that the rotated image leaves uncovered.
                surface.Clear(SKColors.White);
                // Moves the origin to the new center, rotates, then shifts back by half the
                // original size, so the image turns about its own center.
                surface.Translate(rotatedWidth / 2, rotatedHeight / 2);
                surface.RotateDegrees((float)value);
                surface.Translate(-originalWidth / 2, -originalHeight / 2);
                surface.DrawBitmap(photoCropper.Bitmap, new SKPoint());
            }

            photoCropper.InvalidateSurface();
        }
    }
}
