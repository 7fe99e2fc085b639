/*
 * Carries the output size, color profile and DPI for an exported image.
 */
using MiplProxy;
using System.Drawing;

namespace Seldaza.ImageLoader.DataModels
{
    public class ImageExportParameters
    {
        public Size ResultingImageSize { get; set; }
        public ColorProfileEnum ColorProfile { get; set; }
        public int Dpi { get; set; }
    }
}
