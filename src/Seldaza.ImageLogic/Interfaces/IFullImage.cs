 /*
  * The image contract that FullImage implements: check flag, original, edited and thumbnail
  * bitmaps, ImageInfo, source URI, EXIF data, and GetFileExtention, which FullImage returns in
  * lowercase.
  */
 using MiplProxy;
using Seldaza.ImageLogic.DataModels;
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
namespace Seldaza.ImageLogic.Interfaces
{
    public interface IFullImage
    {
        bool IsChecked { get; set; }

        BitmapSource OriginalImage { get; set; }

        BitmapSource NewImage { get; set; }

        BitmapSource SmallImage { get; set; }

        ImageInfo ImageInfo { get; set; }

        Uri OriginalUri { get; set; }

        ExifDataProxy ExifData { get; set; }

        List<ExifPropertyItem> ExifPropertyItems { get; set; }

        string GetFileExtention();
    }
}
