/*
 * Makes WPF image sources. A bitmap can be scaled down to a set height with its aspect kept and
 * frozen, or an image source can be built from a file name string. Either method returns null on
 * any exception, so callers must test for null.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace Seldaza.ImageLogic.Common
{
    public static class PrepareImageHelper
    {
        public static BitmapSource ConvertToSmallImage(BitmapSource source, int height)
        {
            var bitmap = new TransformedBitmap();
            try
            {
                // The ratio is taken from the device-independent Height, and the target width is
                // cut to an int. For example, a 1000x500 source asked for height 100 gives ratio
                // 0.2 and width 200.
                var heightRatio = height / source.Height;
                var resultWidth = (int)(source.Width * heightRatio);
                bitmap.BeginInit();
                bitmap.Source = source;
                // The scales are applied to pixel sizes, so the output is resultWidth by height
                // pixels. For example, 200/1000 and 100/500 both give 0.2.
                bitmap.Transform = new System.Windows.Media.ScaleTransform((double)resultWidth / source.PixelWidth, height / (double)source.PixelHeight);
                bitmap.EndInit();
                // Freezing makes the bitmap read-only and lets it be used from other threads.
                if (bitmap.CanFreeze)
                    bitmap.Freeze();
                return bitmap;
            }
            catch (Exception)
            {

                return null;
            }

        }

        public static System.Windows.Media.ImageSource GetImageSource(string fileName)
        {
            try
            {
                // ImageSourceConverter reads the string as a URI or path, and the cast gives null
                // if the result is not an ImageSource.
                return new System.Windows.Media.ImageSourceConverter().ConvertFromString(fileName) as System.Windows.Media.ImageSource;
            }
            catch (Exception)
            {

            }
            return null;
        }
    }
}
