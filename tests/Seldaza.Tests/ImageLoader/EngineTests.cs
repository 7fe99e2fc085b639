/*
 * Tests the MiplData image engine wrapper the way the loader uses it. First come the error codes
 * OpenImage returns for a missing file, an unsupported extension and unreadable content. Then a
 * real TIFF opens, reports its size and type, and runs through preset processing until an abort.
 * GetOriginalSize works only after a successful open, and after an abort later StartProcessing
 * calls on the same instance throw.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using MiplProxy;
using Seldaza.ImageLoader.Models;
using Xunit;

namespace Seldaza.Tests.ImageLoader
{
    /// <summary>
    /// Opening and processing a photo as the loader does it, on the engine stand-in.
    /// </summary>
    public class EngineTests
    {
        private static string CreateFile(string extension, Action<string> write)
        {
            // A random name in the temp folder keeps runs apart, and the extension is appended so
            // the engine sees the file type under test.
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + extension);
            write(path);
            return path;
        }

        [Fact]
        public void OpenImage_ReportsWhyAFileDoesNotOpen()
        {
            using (var mipl = new MiplData())
            {
                Assert.Equal(MiplReaderErrorCode.ErrorFileNotFound, mipl.OpenImage("/no/such/photo.jpg", Size.Empty));
                // The .nef file holds text, so ErrorFileType comes from the extension alone, while
                // the text-filled .jpg is a supported type whose content fails to read.
                Assert.Equal(MiplReaderErrorCode.ErrorFileType, mipl.OpenImage(CreateFile(".nef", path => File.WriteAllText(path, "raw")), Size.Empty));
                Assert.Equal(MiplReaderErrorCode.ErrorReading, mipl.OpenImage(CreateFile(".jpg", path => File.WriteAllText(path, "not a photo")), Size.Empty));
                // No open succeeded, so asking for the size throws instead of returning a value.
                Assert.Throws<InvalidOperationException>(() => mipl.GetOriginalSize());
            }
        }

        [Fact]
        public void Photo_OpensAndTakesItsPreset_AndAnAbortStopsProcessing()
        {
            var path = CreateFile(".tif", file =>
            {
                using (var bitmap = new Bitmap(40, 30))
                    bitmap.Save(file, ImageFormat.Tiff);
            });

            using (var mipl = new MiplData())
            {
                // The 400x400 size given to OpenImage leaves the reported original size at the
                // bitmap's 40x30.
                Assert.Equal(MiplReaderErrorCode.Succeeded, mipl.OpenImage(path, new Size(400, 400)));
                Assert.Equal(new Size(40, 30), mipl.GetOriginalSize());
                Assert.True(mipl.GetExifData().IsTiff);

                var process = new SuperPresetProcessModel();
                process.StartProcessing(mipl, 20, CancellationToken.None);

                // After AbortProcessing the same preset run throws OperationCanceledException,
                // even with a token that is never cancelled.
                mipl.AbortProcessing();
                Assert.Throws<OperationCanceledException>(() => process.StartProcessing(mipl, 20, CancellationToken.None));
            }
        }
    }
}
