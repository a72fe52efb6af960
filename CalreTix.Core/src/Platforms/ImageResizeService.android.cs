/*
 * Resizes and measures images with Android bitmaps; ResizeImage scales the longer side to the
 * given bound and always re-encodes the result as PNG.
 */
using System.IO;
using Android.Graphics;
using CalreTix.Core.Models;
using CalreTix.Core.Services.Interfaces;

namespace CalreTix.Core.Platforms
{
    public class ImageResizeService : IImageResizeService
    {
        public byte[] ResizeImage(byte[] imageData, float width, float height, string extension)
        {
            var options = new BitmapFactory.Options
            {
                InPurgeable = true
            };
            Bitmap oldBitmap = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length, options);
            float newHeight;
            float newWidth;
            var oldHeight = oldBitmap.Height;
            var oldWidth = oldBitmap.Width;
            // The longer side is set to its bound and the other side scaled by the same ratio. For
            // example, 3000x4000 with height 800 gives ratio 5 and width 600, and 4000x3000 with
            // width 1000 gives height 750. Square images take the width branch, and images smaller
            // than the bound are scaled up.
            if (oldHeight > oldWidth)
            {
                newHeight = height;
                var ratio = oldHeight / height;
                newWidth = oldWidth / ratio;
            }
            else
            {
                newWidth = width;
                var ratio = oldWidth / width;
                newHeight = oldHeight / ratio;
            }
            // CreateScaledBitmap can return the source itself when the size is unchanged, so the
            // source is recycled only when a new bitmap came back.
            Bitmap resizedBitmap = Bitmap.CreateScaledBitmap(oldBitmap, (int)newWidth, (int)newHeight, true);
            if (resizedBitmap != oldBitmap)
                oldBitmap.Recycle();
            using (var ms = new MemoryStream())
            {
                // PNG is lossless, so the quality value of 100 does not change the output.
                resizedBitmap.Compress(Bitmap.CompressFormat.Png, 100, ms);
                resizedBitmap.Recycle();
                return ms.ToArray();
            }
        }
        public SizeModel GetDimensionsFrom(byte[] bytes)
        {
            // Decodes the whole bitmap only to read its width and height.
            var bitmap = BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
            var sizeModel = new SizeModel(bitmap.Width, bitmap.Height);
            return sizeModel;
        }
        public byte[] CompressImage(byte[] byteArray, int maxFileSizeInKb)
        {
            byte[] arr = new byte[1];
            return arr;
        }
    }
}
