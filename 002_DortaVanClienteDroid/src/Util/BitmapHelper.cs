/*
 * Meant to be used in order: decode and shrink the file, rotate the result using the EXIF tag of
 * that same file, then encode it. Each step returns a new bitmap except when no rotation is
 * needed.
 */
using System;
using System.IO;
using Android.Graphics;
using Android.Media;

namespace DortaVanCliente.Droid.Util
{
    /// <summary>
    /// Prepares a profile photo: scaled to fit, turned upright, sent as base64 PNG without a
    /// data: prefix.
    /// </summary>
    public static class BitmapHelper
    {
        public static Bitmap DecodeAndResize(string absolutePath, int maxSize)
        {
            var bitmap = BitmapFactory.DecodeFile(absolutePath);
            // A 4000x3000 image with maxSize 1000 gets scale 0.25 and becomes 1000x750. Smaller
            // images keep scale 1, so nothing is enlarged, and the inner Max(1, …) avoids dividing
            // by zero.
            var scale = Math.Min(1f, (float)maxSize / Math.Max(1, Math.Max(bitmap.Width, bitmap.Height)));
            // Each side is kept at least one pixel: a 5000x2 image at 1000 would scale its height
            // to 0.4, which becomes 0 and is raised to 1.
            return Bitmap.CreateScaledBitmap(bitmap, Math.Max(1, (int)(bitmap.Width * scale)), Math.Max(1, (int)(bitmap.Height * scale)), true);
        }

        public static Bitmap RotateImageBasedOnExif(Bitmap bitmap, string absolutePath)
        {
            int degrees;
            // The orientation comes from the file, not the bitmap. A missing tag reads as 1, and
            // that value and the mirrored orientations take the default branch and return the
            // input unchanged.
            switch (new ExifInterface(absolutePath).GetAttributeInt(ExifInterface.TagOrientation, 1))
            {
                case ExifInterface.OrientationRotate90: degrees = 90; break;
                case ExifInterface.OrientationRotate180: degrees = 180; break;
                case ExifInterface.OrientationRotate270: degrees = 270; break;
                default: return bitmap;
            }
            var matrix = new Matrix();
            matrix.PostRotate(degrees);
            // A 90 or 270 degree turn swaps width and height in the result.
            return Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, true);
        }

        public static string LoadBitmapToBase64(Bitmap bitmap)
        {
            using (var stream = new MemoryStream())
            {
                // PNG is lossless, so Android ignores the quality value of 100.
                bitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
                return Convert.ToBase64String(stream.ToArray());
            }
        }
    }
}
