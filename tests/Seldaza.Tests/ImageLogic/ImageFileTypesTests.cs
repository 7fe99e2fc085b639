/*
 * Tests the static ImageFileTypes lists: filtering paths down to supported image types by
 * extension, the extension lists with and without the leading dot, and the filter string built for
 * an open-file dialog.
 */
using System.Linq;
using Seldaza.ImageLogic.Enums;
using Seldaza.ImageLogic.ImageLogics;
using Xunit;

namespace Seldaza.Tests.ImageLogic
{
    public class ImageFileTypesTests
    {
        [Fact]
        public void GetCorrectImagePathes_KeepsSupportedTypesInAnyCase()
        {
            // Upper-case extensions pass, and only the last extension counts, so archive.jpg.zip
            // is dropped; a path with no extension is dropped as well. The kept paths stay in
            // input order.
            var pathes = new[] { "/a/photo.JPG", "/a/notes.txt", "/a/scan.tiff", "/a/raw.CR2", "/a/noextension", "/a/archive.jpg.zip" };

            var result = ImageFileTypes.GetCorrectImagePathes(pathes);

            Assert.Equal(new[] { "/a/photo.JPG", "/a/scan.tiff", "/a/raw.CR2" }, result);
        }

        [Fact]
        public void GetExtensionsWithoutPoint_DropsOnlyTheDot()
        {
            Assert.Equal(ImageFileTypes.GetExtensions(ImageFileTypeEnum.RAW).Select(extension => extension.Substring(1)),
                ImageFileTypes.GetExtensionsWithoutPoint(ImageFileTypeEnum.RAW));
            Assert.Contains("nef", ImageFileTypes.GetExtensionsWithoutPoint(ImageFileTypeEnum.RAW));
        }

        [Fact]
        public void GetExtensionFilterForOpenFileDialog_ListsAllTypesThenEachType()
        {
            var parts = ImageFileTypes.GetExtensionFilterForOpenFileDialog().Split('|');

            // Name and pattern alternate: the all-images entry, then one entry per type.
            Assert.Equal(2 * (1 + 7), parts.Length);
            Assert.Contains("*.png", parts[1].Split(';'));
            Assert.Contains("*.nef", parts[1].Split(';'));
            // Each type's pattern directly follows its name, so the part after the PNG name is its
            // pattern.
            var pngIndex = System.Array.IndexOf(parts, "PNG (*.png)");
            Assert.Equal("*.png", parts[pngIndex + 1]);
            Assert.Contains("TIFF (*.tif;*.tiff)", parts);
        }
    }
}
