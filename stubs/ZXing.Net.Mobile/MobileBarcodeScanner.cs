// Stand-in for ZXing.Net.Mobile's scanner: the camera sees the barcode the host names, drawn and decoded with ZXing.Net.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using ZXing.Common;

namespace ZXing.Mobile
{
    public class CameraResolution
    {
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public class MobileBarcodeScanningOptions
    {
        public bool? TryHarder { get; set; }
        public bool? AutoRotate { get; set; }
        /// <summary>Picks the preview size among the camera's.</summary>
        public Func<List<CameraResolution>, CameraResolution> CameraResolutionSelector { get; set; }
    }

    public class MobileBarcodeScanner
    {
        /// <summary>The camera's preview sizes.</summary>
        static readonly int[,] PreviewSizes = { { 640, 480 }, { 1280, 720 }, { 1920, 1080 }, { 4032, 3024 } };

        /// <summary>The barcode held in front of the camera at the next scan (host setting), used once.</summary>
        public static string BarcodeInView { get; set; }

        static TaskCompletionSource<string> scanning;

        /// <summary>True while the camera is open, waiting for a barcode.</summary>
        public static bool Scanning => scanning != null;

        /// <summary>The user holds a barcode in front of the open camera, or at the next scan; null while scanning: the user backs out.</summary>
        public static void Show(string text)
        {
            var open = scanning;
            scanning = null;
            if (open != null) open.SetResult(text);
            else BarcodeInView = text;
        }

        public bool UseCustomOverlay { get; set; }
        public Android.Views.View CustomOverlay { get; set; }

        /// <summary>The scanner's camera activity runs in this application.</summary>
        public static void Initialize(Android.App.Application application)
        {
        }

        public async Task<Result> Scan(MobileBarcodeScanningOptions options)
        {
            var sizes = new List<CameraResolution>();
            for (int i = 0; i < PreviewSizes.GetLength(0); i++)
                sizes.Add(new CameraResolution { Width = PreviewSizes[i, 0], Height = PreviewSizes[i, 1] });
            var preview = options?.CameraResolutionSelector?.Invoke(sizes) ?? sizes[0];
            DeviceActions.Record($"barcode camera {preview.Width}x{preview.Height}" + (UseCustomOverlay ? " with custom overlay" : ""));

            var text = BarcodeInView;
            BarcodeInView = null;
            if (text == null)
                text = await (scanning = new TaskCompletionSource<string>()).Task;
            if (text == null)
                return null;

            // The camera frame: the barcode as a QR code, read back as the scanner reads a preview frame.
            var frame = new BarcodeWriterPixelData { Format = BarcodeFormat.QR_CODE, Options = new EncodingOptions { Width = 400, Height = 400 } }.Write(text);
            var reader = new BarcodeReaderGeneric { AutoRotate = options?.AutoRotate ?? false };
            reader.Options.TryHarder = options?.TryHarder ?? false;
            return reader.Decode(new RGBLuminanceSource(frame.Pixels, frame.Width, frame.Height, RGBLuminanceSource.BitmapFormat.BGRA32));
        }
    }
}
