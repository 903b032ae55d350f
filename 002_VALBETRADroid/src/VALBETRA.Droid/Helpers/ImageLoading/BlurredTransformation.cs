/*
 * A Glide bitmap transformation. It reads the bitmap's pixels into an array and blurs them in two
 * box-blur passes: rows into a second buffer, then columns back into the first. The result is
 * written into a bitmap of the source's size taken from Glide's pool. The disk cache key is built
 * from fixed bytes only.
 */
using System;
using System.Text;
using Android.Content;
using Android.Graphics;
using Bumptech.Glide.Load.Engine.BitmapRecycle;
using Bumptech.Glide.Load.Resource.Bitmap;
using Java.Security;

namespace VALBETRA.Droid.Helpers.ImageLoading
{
    /// <summary>
    /// Blurs a loaded image (a box blur across and then down, of <see cref="Radius"/> pixels).
    /// </summary>
    public class BlurredTransformation : BitmapTransformation
    {
        /// <summary>
        /// The window spans up to 2 × 25 + 1 = 51 pixels along each line.
        /// </summary>
        const int Radius = 25;

        /// <summary>
        /// Fed to the disk cache key so that results of this transformation are keyed apart from
        /// other transformations.
        /// </summary>
        static readonly byte[] IdBytes = Encoding.UTF8.GetBytes("VALBETRA.Droid.Helpers.ImageLoading.BlurredTransformation");

        public BlurredTransformation(Context context) : base(context)
        {
        }

        /// <summary>
        /// outWidth and outHeight are ignored; the result keeps the source bitmap's size.
        /// </summary>
        protected override Bitmap Transform(IBitmapPool pool, Bitmap toTransform, int outWidth, int outHeight)
        {
            var width = toTransform.Width;
            var height = toTransform.Height;
            var pixels = new int[width * height];
            toTransform.GetPixels(pixels, 0, width, 0, 0, width, height);

            var blurred = new int[pixels.Length];
            // The first pass treats rows as lines: height lines, each width long, starting width
            // apart, with neighbouring pixels 1 apart.
            BlurLines(pixels, blurred, height, width, width, 1);
            // The second pass treats columns as lines: width lines, each height long, starting 1
            // apart, with pixels width apart. It reads the row-blurred buffer and writes into
            // pixels, which is the array stored in the result.
            BlurLines(blurred, pixels, width, height, 1, width);

            // ARGB_8888 matches the packed 32-bit ARGB ints that GetPixels fills.
            var result = pool.Get(width, height, Bitmap.Config.Argb8888);
            result.SetPixels(pixels, 0, width, 0, 0, width, height);
            return result;
        }

        public override void UpdateDiskCacheKey(MessageDigest messageDigest)
        {
            messageDigest.Update(IdBytes);
        }

        /// <summary>
        /// Averages each pixel with its neighbours within the radius along the lines (rows or columns) of the image.
        /// </summary>
        static void BlurLines(int[] source, int[] target, int lineCount, int lineLength, int lineStride, int pixelStride)
        {
            for (var line = 0; line < lineCount; line++)
            {
                var start = line * lineStride;
                for (var position = 0; position < lineLength; position++)
                {
                    // The window is clipped at the line's ends, so edge pixels average fewer
                    // neighbours. At position 0 of a 100-pixel line, from is 0 and to is 25, so 26
                    // pixels are averaged.
                    var from = Math.Max(0, position - Radius);
                    var to = Math.Min(lineLength - 1, position + Radius);
                    // Each sum adds at most 51 values of 255 or less, far within a long.
                    long a = 0, r = 0, g = 0, b = 0;
                    for (var index = from; index <= to; index++)
                    {
                        var pixel = source[start + index * pixelStride];
                        // Masking with 0xFF removes the sign bits that the arithmetic shift copies
                        // down from a high alpha.
                        a += (pixel >> 24) & 0xFF;
                        r += (pixel >> 16) & 0xFF;
                        g += (pixel >> 8) & 0xFF;
                        b += pixel & 0xFF;
                    }

                    var count = to - from + 1;
                    // Integer division truncates each average. Every channel stays within 0 to
                    // 255, so the shifted channels do not overlap when repacked. Work per pixel
                    // grows with the window, since no running sum is kept.
                    target[start + position * pixelStride] =
                        (int)((a / count) << 24 | (r / count) << 16 | (g / count) << 8 | (b / count));
                }
            }
        }
    }
}
