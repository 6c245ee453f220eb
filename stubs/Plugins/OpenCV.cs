// Stand-in for OpenCV's Android binding: matrices, the perspective warp, and bitmap conversion (pixels through SkiaSharp).
using System;
using System.Collections.Generic;
using System.IO;
using OpenCV.Core;
using SkiaSharp;

namespace OpenCV.Core
{
    public static class CvType
    {
        public const int Cv64fc1 = 6, Cv32fc2 = 13, Cv8uc4 = 24;

        internal static int Channels(int type) => (type >> 3) + 1;
    }

    public class Point
    {
        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }

    public class Size
    {
        public Size(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; set; }
        public double Height { get; set; }
    }

    /// <summary>A matrix of rows × cols elements of Channels values each, kept as doubles whatever the element type.</summary>
    public class Mat
    {
        public Mat()
        {
        }

        public Mat(int rows, int cols, int type) => Create(rows, cols, type);

        public int Rows { get; private set; }
        public int Cols { get; private set; }
        public int Type { get; private set; }
        internal int Channels => CvType.Channels(Type);
        internal double[] Data { get; private set; } = new double[0];

        internal void Create(int rows, int cols, int type)
        {
            Rows = rows;
            Cols = cols;
            Type = type;
            Data = new double[rows * cols * Channels];
        }

        internal double this[int row, int col, int channel = 0]
        {
            get => Data[(row * Cols + col) * Channels + channel];
            set => Data[(row * Cols + col) * Channels + channel] = value;
        }
    }
}

namespace OpenCV.Utils
{
    public static class Converters
    {
        /// <summary>A column of two-channel points.</summary>
        public static Mat Vector_Point2f_to_Mat(IList<Point> points)
        {
            var mat = new Mat(points.Count, 1, CvType.Cv32fc2);
            for (int i = 0; i < points.Count; i++)
            {
                mat[i, 0, 0] = (float)points[i].X;
                mat[i, 0, 1] = (float)points[i].Y;
            }
            return mat;
        }
    }
}

namespace OpenCV.ImgProc
{
    public static class Imgproc
    {
        public const int InterNearest = 0, InterLinear = 1, WarpInverseMap = 16;

        /// <summary>The 3×3 homography taking the four source points onto the four destination points.</summary>
        public static Mat GetPerspectiveTransform(Mat src, Mat dst)
        {
            // a0 x + a1 y + a2 - a6 x u - a7 y u = u and a3 x + a4 y + a5 - a6 x v - a7 y v = v, for each of the four pairs.
            var a = new double[8, 9];
            for (int i = 0; i < 4; i++)
            {
                // Only the first four points are read, and any more are ignored; OpenCV requires
                // exactly four and fails its assertion otherwise.
                double x = src[i, 0, 0], y = src[i, 0, 1], u = dst[i, 0, 0], v = dst[i, 0, 1];
                double[] rowU = { x, y, 1, 0, 0, 0, -x * u, -y * u, u }, rowV = { 0, 0, 0, x, y, 1, -x * v, -y * v, v };
                for (int j = 0; j < 9; j++)
                {
                    a[i, j] = rowU[j];
                    a[i + 4, j] = rowV[j];
                }
            }
            var h = Solve(a, 8);
            var m = new Mat(3, 3, CvType.Cv64fc1);
            for (int i = 0; i < 8; i++)
                m.Data[i] = h[i];
            m.Data[8] = 1;
            return m;
        }

        /// <summary>Each destination pixel takes the source pixel the inverse transform lands on; outside the source it is 0.</summary>
        public static void WarpPerspective(Mat src, Mat dst, Mat m, Size dsize, int flags)
        {
            int width = (int)dsize.Width, height = (int)dsize.Height, channels = src.Channels;
            dst.Create(height, width, src.Type);
            var inv = (flags & WarpInverseMap) != 0 ? m.Data : Invert3x3(m.Data);
            // Only the linear flag picks bilinear sampling here; any other interpolation, such as
            // cubic (2), takes the nearest pixel in this stub, unlike OpenCV, which has its own
            // cubic, area and Lanczos filters.
            bool linear = (flags & 7) == InterLinear;
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    double w = inv[6] * x + inv[7] * y + inv[8];
                    double sx = (inv[0] * x + inv[1] * y + inv[2]) / w, sy = (inv[3] * x + inv[4] * y + inv[5]) / w;
                    for (int c = 0; c < channels; c++)
                        dst[y, x, c] = linear ? Bilinear(src, sx, sy, c) : Sample(src, (int)Math.Round(sx), (int)Math.Round(sy), c);
                }
        }

        static double Sample(Mat src, int x, int y, int c) =>
            x < 0 || y < 0 || x >= src.Cols || y >= src.Rows ? 0 : src[y, x, c];

        static double Bilinear(Mat src, double x, double y, int c)
        {
            int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
            double fx = x - x0, fy = y - y0;
            return (Sample(src, x0, y0, c) * (1 - fx) + Sample(src, x0 + 1, y0, c) * fx) * (1 - fy)
                + (Sample(src, x0, y0 + 1, c) * (1 - fx) + Sample(src, x0 + 1, y0 + 1, c) * fx) * fy;
        }

        /// <summary>Gaussian elimination with partial pivoting on an n × (n+1) augmented matrix.</summary>
        static double[] Solve(double[,] a, int n)
        {
            for (int col = 0; col < n; col++)
            {
                int pivot = col;
                for (int r = col + 1; r < n; r++)
                    if (Math.Abs(a[r, col]) > Math.Abs(a[pivot, col]))
                        pivot = r;
                for (int j = 0; j <= n; j++)
                    (a[col, j], a[pivot, j]) = (a[pivot, j], a[col, j]);
                for (int r = 0; r < n; r++)
                {
                    if (r == col || a[col, col] == 0)
                        continue;
                    double f = a[r, col] / a[col, col];
                    for (int j = col; j <= n; j++)
                        a[r, j] -= f * a[col, j];
                }
            }
            var result = new double[n];
            for (int i = 0; i < n; i++)
                result[i] = a[i, n] / a[i, i];
            return result;
        }

        static double[] Invert3x3(double[] m)
        {
            double a = m[0], b = m[1], c = m[2], d = m[3], e = m[4], f = m[5], g = m[6], h = m[7], i = m[8];
            double det = a * (e * i - f * h) - b * (d * i - f * g) + c * (d * h - e * g);
            return new[]
            {
                (e * i - f * h) / det, (c * h - b * i) / det, (b * f - c * e) / det,
                (f * g - d * i) / det, (a * i - c * g) / det, (c * d - a * f) / det,
                (d * h - e * g) / det, (b * g - a * h) / det, (a * e - b * d) / det,
            };
        }
    }
}

namespace OpenCV.Android
{
    public static class OpenCVLoader
    {
        /// <summary>The library is managed code here, so it is always loaded.</summary>
        public static bool InitDebug() => true;
    }

    /// <summary>Bitmap ↔ RGBA matrix. The Android stand-in keeps a bitmap as its encoded image, which is decoded and re-encoded here.</summary>
    public static class Utils
    {
        public static void BitmapToMat(global::Android.Graphics.Bitmap bitmap, Mat mat)
        {
            mat.Create(bitmap.Height, bitmap.Width, CvType.Cv8uc4);
            using var encoded = new MemoryStream();
            if (!bitmap.Compress(global::Android.Graphics.Bitmap.CompressFormat.Png, 100, encoded))
                return; // a new bitmap: all pixels 0
            using var decoded = SKBitmap.Decode(encoded.ToArray()).Resize(new SKImageInfo(bitmap.Width, bitmap.Height, SKColorType.Rgba8888), SKFilterQuality.Medium);
            for (int y = 0; y < bitmap.Height; y++)
                for (int x = 0; x < bitmap.Width; x++)
                {
                    // SKBitmap.GetPixel gives unpremultiplied colours, so the matrix gets straight
                    // RGBA; OpenCV's bitmapToMat without its unPremultiplyAlpha flag copies the
                    // bitmap's premultiplied values.
                    var p = decoded.GetPixel(x, y);
                    mat[y, x, 0] = p.Red;
                    mat[y, x, 1] = p.Green;
                    mat[y, x, 2] = p.Blue;
                    mat[y, x, 3] = p.Alpha;
                }
        }

        public static void MatToBitmap(Mat mat, global::Android.Graphics.Bitmap bitmap)
        {
            using var pixels = new SKBitmap(mat.Cols, mat.Rows, SKColorType.Rgba8888, SKAlphaType.Unpremul);
            byte Byte(double v) => (byte)Math.Clamp(Math.Round(v), 0, 255);
            for (int y = 0; y < mat.Rows; y++)
                for (int x = 0; x < mat.Cols; x++)
                    pixels.SetPixel(x, y, new SKColor(Byte(mat[y, x, 0]), Byte(mat[y, x, 1]), Byte(mat[y, x, 2]), Byte(mat[y, x, 3])));
            using var png = pixels.Encode(SKEncodedImageFormat.Png, 100);
            // The bitmap takes the matrix's size, whatever its own size was; OpenCV's matToBitmap
            // requires the two sizes to match and throws otherwise.
            typeof(global::Android.Graphics.Bitmap).GetField("Encoded", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(bitmap, png.ToArray());
        }
    }
}
