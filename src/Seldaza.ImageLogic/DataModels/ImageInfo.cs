/*
 * A settable holder for file name, resolution, size and extension text, plus integer width and
 * height. All start at their defaults.
 */
namespace Seldaza.ImageLogic.DataModels
{
    public class ImageInfo
    {

        public string FileName { get; set; }

        public string Resolution { get; set; }

        public string Size { get; set; }

        public string Extention { get; set; }

        public int Width { get; set; }
        public int Height { get; set; }

        public ImageInfo()
        {

        }
    }
}
