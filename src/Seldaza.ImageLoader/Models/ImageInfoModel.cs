/*
 * Builds an ImageInfo record for an opened image. It takes the pixel size from the decoded
 * MiplData and the byte length, name and extension from the file at the path. It returns null when
 * no image data is given.
 */
using System.IO;
using MiplProxy;
using Seldaza.ImageLogic.DataModels;
using Seldaza.ImageLogic.Helpers;

namespace Seldaza.ImageLoader.Models
{
    internal class ImageInfoModel
    {
        public ImageInfo GetImageInfo(string path, MiplData mipl)
        {
            if (mipl == null)
            {
                return null;
            }

            ImageInfo imageInfo = new ImageInfo();

            var imageSize = mipl.GetOriginalSize();
            // FileInfo reads the file lazily, so Length below throws FileNotFoundException if the
            // file has been removed since it was opened.
            var file = new FileInfo(path);

            imageInfo.Resolution = ImageInfoHelper.GetImageResolution(imageSize.Width, imageSize.Height);
            imageInfo.Height = imageSize.Height;
            imageInfo.Width = imageSize.Width;
            imageInfo.Size = ImageInfoHelper.GetImageSize(file.Length);
            imageInfo.FileName = file.Name;
            imageInfo.Extention = file.Extension.Replace(".", "");

            return imageInfo;
        }
    }
}
