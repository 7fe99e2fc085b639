/*
 * Tests export-dialog pieces: the file extension for each offered format, the resize view model's
 * modes and the size, read-only and visibility flags each mode sets, and finding the metadata tool
 * beside the program's assembly. The resize test runs the modes in sequence on one instance, so
 * each step starts from the state the previous step left.
 */
using System.Diagnostics;
using System.Drawing;
using System.IO;
using Seldaza.ExportDialog.Helpers;
using Seldaza.ExportDialog.Models;
using Seldaza.ExportDialog.ViewModels;
using Xunit;

namespace Seldaza.Tests.ExportDialog
{
    public class ExportParametersTests
    {
        [Fact]
        public void GetDefaultExtensionByFormat_GivesTheExtensionOfEachOfferedFormat()
        {
            var model = new LoadExportParametersModel();
            // Extensions are compared position by position with the formats GetFormats returns, so
            // the order matters; an unlisted name such as "jpeg" maps to null.
            var expected = new[] { ".jpg", ".png", ".tiff", ".pdf" };

            Assert.Equal(expected, System.Linq.Enumerable.Select(model.GetFormats(), LoadExportParametersModel.GetDefaultExtensionByFormat));
            Assert.Null(LoadExportParametersModel.GetDefaultExtensionByFormat("jpeg"));
        }

        [Theory]
        [InlineData(4000, 3000)]
        [InlineData(3000, 4000)]
        public void ResizeModes_GiveWidthAndHeight(int width, int height)
        {
            var resize = new ResizeImageViewModel(new Size(width, height));
            // Both orientations run so that the long and short edges are checked with width as the
            // larger side and with height as the larger side.
            var longEdge = System.Math.Max(width, height);
            var shortEdge = System.Math.Min(width, height);

            resize.SetActualSize();
            Assert.Equal((width, height, true, true, true), (resize.Width, resize.Height, resize.SizesIsReadOnly, resize.WidthIsVisible, resize.HeightIsVisible));

            // In long-edge mode only Height is visible and holds the edge, while Width keeps the
            // image width; for 3000x4000, Width stays 3000 and Height shows 4000.
            resize.SetLongEdge();
            Assert.Equal((width, longEdge, false, false, true), (resize.Width, resize.Height, resize.SizesIsReadOnly, resize.WidthIsVisible, resize.HeightIsVisible));

            resize.SetShortEdge();
            Assert.Equal((width, shortEdge, false), (resize.Width, resize.Height, resize.WidthIsVisible));

            // Height is overwritten before switching back, which shows that SetDimensions restores
            // the image's own height instead of keeping 10.
            resize.Height = 10;
            resize.SetDimensions();
            Assert.Equal((width, height, false, true), (resize.Width, resize.Height, resize.SizesIsReadOnly, resize.WidthIsVisible));
        }

        /// <summary>
        /// The metadata tool lies beside the program; a script stands in for it here.
        /// </summary>
        [Fact]
        public void ExifTool_IsFoundBesideTheProgram()
        {
            // The file goes into the folder of the assembly that holds ExifToolWrapper, where
            // CheckToolExists is expected to look.
            var tool = Path.Combine(Path.GetDirectoryName(typeof(ExifToolWrapper).Assembly.Location), "exiftool.exe");
            // A shell script that echoes a number, made runnable with chmod, so this test needs a
            // Unix-like system.
            File.WriteAllText(tool, "#!/bin/sh\necho 12.76\n");
            Process.Start("chmod", $"+x \"{tool}\"").WaitForExit();
            try
            {
                Assert.True(new ExifToolWrapper().CheckToolExists());
            }
            finally
            {
                // Deleting in finally keeps the file from staying in the output folder for later
                // runs.
                File.Delete(tool);
            }
        }
    }
}
