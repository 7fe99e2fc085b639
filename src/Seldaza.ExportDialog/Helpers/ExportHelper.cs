/*
 * Writes an image to disk in a format picked by name, after re-rendering it from its source file.
 * ExportAsync checks its inputs, turns the export settings into loader parameters, awaits
 * LoaderModel for the rendered bitmap, stores that bitmap's pixel size back into the parameters
 * and hands off to the writer for the format. The JPEG, PNG and TIFF writers convert the WPF
 * bitmap to a GDI+ Bitmap, save it and then copy metadata from the source file through the exif
 * tool wrapper. The PDF writer places the image on a single page instead. Failures are not thrown
 * to the caller but recorded as text in the static ExportError.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using MiplProxy;
using Seldaza.ExportDialog.DataModels;
using Seldaza.ExportDialog.Enums;
using Seldaza.ImageLoader.DataModels;
using Seldaza.ImageLoader.Models;
using Seldaza.ImageLogic.Interfaces;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace Seldaza.ExportDialog.Helpers
{
    internal static class ExportHelper
    {
        /// <summary>
        /// Static, so one value is shared by every call; it is cleared at the start of ExportAsync
        /// and afterwards holds the exception type and message of the last failure, staying empty
        /// after success or cancellation.
        /// </summary>
        public static string ExportError { get; private set; }
        /// <summary>
        /// Created once in the static constructor and reused by every export that copies metadata.
        /// </summary>
        private static ExifToolWrapper _exifToolWrapper;

        /// <summary>
        /// Initialize ExportHelper.
        /// </summary>
        static ExportHelper()
        {
            _exifToolWrapper = new ExifToolWrapper();
        }

        /// <summary>
        /// Export image in asynchronous mode.
        /// </summary>
        public static async Task ExportAsync(IFullImage fullImage, CancellationToken token, ExportHelperParameters parameters)
        {
            // Reset error string.
            ExportError = string.Empty;

            // The argument checks sit inside the try, so a missing input ends up as text in
            // ExportError instead of reaching the caller as an exception.
            try
            {
                if (fullImage == null)
                {
                    throw new ArgumentNullException(nameof(fullImage), $"{nameof(fullImage)} should not be null in order to export!");
                }

                if (parameters == null)
                {
                    throw new ArgumentNullException(nameof(parameters), $"{nameof(parameters)} should not be null in order to export!");
                }

                if (parameters.AdditionalSettings == null)
                {
                    throw new ArgumentNullException("parameters.AdditionalSettings", "parameters.AdditionalSettings should not be null in order to export!");
                }

                // Only a null or empty format is rejected here; a non-empty but unknown name
                // passes and fails later in GetFormatExporter.
                if (string.IsNullOrEmpty(parameters.AdditionalSettings.Format))
                {
                    throw new ArgumentNullException("parameters.AdditionalSettings.Format", "parameters.AdditionalSettings.Format should not be empty or null in order to export!");
                }

                // Construct export parameters.
                var imageSource = ConstructParameters(parameters);
                var loaderModel = new LoaderModel();

                // Cancellation is checked before and after the load only; once a writer starts
                // there is no further check, so a cancel at that point still lets the file be
                // written.
                if (token.IsCancellationRequested)
                {
                    // Cancellation was invoked. No reason to continue export.
                    return;
                }

                // The loader renders from the original file path, not from fullImage's in-memory
                // pixels, using the size, color profile and DPI built above. Afterwards
                // ResultSize, which went in as the requested size, is overwritten with the
                // bitmap's actual pixel size, and the PDF writer sizes its page from that value.
                var resultBitmapSource = await loaderModel.GetExportBitmapSource(fullImage.OriginalUri.OriginalString, token, imageSource);

                if (token.IsCancellationRequested)
                {
                    // Cancellation was invoked. No reason to continue export.
                    return;
                }

                // Set result size to result bitmap source.
                parameters.ResultSize = new Size(resultBitmapSource.PixelWidth, resultBitmapSource.PixelHeight);

                // Save compressed bitmap source to file of different formats.
                GetFormatExporter(parameters.AdditionalSettings.Format)
                    .Invoke(resultBitmapSource, parameters, fullImage.OriginalUri.OriginalString);
            }
            catch (OperationCanceledException)
            {
                // Ignore this exception type.
            }
            catch (Exception exception)
            {
                // Cancellation exceptions are swallowed by the earlier catch and leave ExportError
                // empty, the same as a success; everything else, including the argument checks and
                // unknown formats, lands here, e.g. "Exception occurred during export:
                // System.FormatException" followed by a newline and the message.
                ExportError = "Exception occurred during export: " + exception.GetType().FullName;
                if (!string.IsNullOrEmpty(exception.Message))
                {
                    ExportError = ExportError + Environment.NewLine + exception.Message;
                }
            }
        }

        /// <summary>
        /// Method to export image to jpg format.
        /// </summary>
        private static void ExportToJPEG(BitmapSource fullImage, ExportHelperParameters parameters, string sourcePath)
        {
            // GetEncoder yields null when no installed codec matches.
            var jpgEncoder = GetEncoder(ImageFormat.Jpeg);
            // Quality is the settings value rounded to a whole number, e.g. 87.4 becomes 87;
            // Math.Round rounds halves to even, so 86.5 becomes 86 and 87.5 becomes 88.
            var myEncoderParameter = new EncoderParameter(Encoder.Quality, (long)Math.Round(parameters.AdditionalSettings.QualityJpg));
            var myEncoderParameters = GetEncoderParameters(myEncoderParameter);

            // Convert BitmapSource to Bitmap.
            using var bitmap = BitmapSourceToBitmap(fullImage);
            // Saving must come first: SetExifToImage writes metadata into the file at FilePath,
            // and a later Save would replace that file.
            bitmap.Save(parameters.FilePath, jpgEncoder, myEncoderParameters);

            // Set the EXIF TAGS to the image
            SetExifToImage(sourcePath, parameters.FilePath);
        }

        /// <summary>
        /// Method to export image to png format.
        /// </summary>
        private static void ExportToPNG(BitmapSource fullImage, ExportHelperParameters parameters, string sourcePath)
        {
            // Save with png-converter
            using var bitmap = BitmapSourceToBitmap(fullImage);
            // Saved with the default GDI+ PNG encoder and no encoder parameters, so the quality,
            // compression and depth settings have no effect here.
            bitmap.Save(parameters.FilePath, ImageFormat.Png);

            // Set the EXIF TAGS to the image
            SetExifToImage(sourcePath, parameters.FilePath);
        }

        private static void ExportToJPEG2000(BitmapSource fullImage, ExportHelperParameters parameters, string sourcePath)
        {
            throw new NotImplementedException($"{MethodBase.GetCurrentMethod().Name} is not implemented!");
        }

        private static void ExportToTIFF(BitmapSource fullImage, ExportHelperParameters parameters, string sourcePath)
        {
            // Convert compression from settings to the value accepted by GDI+.
            var compressionMode = GetTiffCompression(parameters.AdditionalSettings.Compression);

            var encoder = GetEncoder(ImageFormat.Tiff);
            // GetTiffCompression maps the setting text; any name it does not know gives an
            // uncompressed file.
            var myEncoderParameterCompression = new EncoderParameter(Encoder.Compression, compressionMode);
            // Depth must parse as a whole number, e.g. "24", or long.Parse throws and ExportAsync
            // records a FormatException.
            var myEncoderParameterColorDepth = new EncoderParameter(Encoder.ColorDepth, long.Parse(parameters.AdditionalSettings.Depth));
            var myEncoderParameters = GetEncoderParameters(myEncoderParameterCompression,
                myEncoderParameterColorDepth);

            // Convert BitmapSource to Bitmap
            using var bitmap = BitmapSourceToBitmap(fullImage);
            bitmap.Save(parameters.FilePath, encoder, myEncoderParameters);

            // Set the EXIF TAGS to the image
            SetExifToImage(sourcePath, parameters.FilePath);
        }

        private static void ExportToPhotoshop(BitmapSource fullImage, ExportHelperParameters parameters, string sourcePath)
        {
            throw new NotImplementedException($"{MethodBase.GetCurrentMethod().Name} is not implemented!");
        }

        /// <summary>
        /// The only writer that does not copy metadata from the source file.
        /// </summary>
        private static void ExportToPDF(BitmapSource fullImage, ExportHelperParameters parameters, string sourcePath)
        {
            // Convert BitmapSource to Bitmap.
            using var bitmap = BitmapSourceToBitmap(fullImage);
            using var pdf = new PdfDocument();
            // Page width and height take the pixel size directly as points, so one pixel maps to
            // one point, e.g. a 1200x800 bitmap gives a 1200x800 point page.
            var pdfPage = new PdfPage() { Width = parameters.ResultSize.Width, Height = parameters.ResultSize.Height };
            pdf.AddPage(pdfPage);
            using XGraphics xGraphics = XGraphics.FromPdfPage(pdf.Pages[0]);
            using var imageStream = new MemoryStream();
            // The bitmap is re-encoded as PNG into memory because XImage is loaded from a stream
            // here.
            bitmap.Save(imageStream, ImageFormat.Png);
            // Save leaves the stream at its end; rewinding lets XImage read from the first byte.
            imageStream.Position = 0;
            using var xImage = XImage.FromStream(imageStream);
            xGraphics.DrawImage(xImage, 0, 0, parameters.ResultSize.Width, parameters.ResultSize.Height);
            pdf.Save(parameters.FilePath);
            pdf.Close();
        }

        /// <summary>
        /// Linear scan over the installed GDI+ encoders comparing format GUIDs; returns null when
        /// none matches.
        /// </summary>
        private static ImageCodecInfo GetEncoder(ImageFormat format)
        {
            var codecs = ImageCodecInfo.GetImageEncoders();
            foreach (var codec in codecs)
            {
                if (codec.FormatID == format.Guid)
                {
                    return codec;
                }
            }
            return null;
        }

        /// <summary>
        /// Collects parameters to encode image.
        /// </summary>
        private static EncoderParameters GetEncoderParameters(params EncoderParameter[] parameters)
        {
            // Parameters are copied in the order given; an empty call gives an EncoderParameters
            // holding zero entries.
            var countParameters = parameters.Length;
            var result = new EncoderParameters(countParameters);
            for (var i = 0; i < countParameters; i++)
            {
                result.Param[i] = parameters[i];
            }

            return result;
        }

        /// <summary>
        /// Converts BitmapSource to Bitmap.
        /// </summary>
        private static Bitmap BitmapSourceToBitmap(BitmapSource bitmapSource)
        {
            // Will store Bitmap data in RAM.
            MemoryStream streamBmp = new MemoryStream();

            // Create proper encoder.
            BmpBitmapEncoder bmpEncoder = new BmpBitmapEncoder();

            // Create a new bitmap frame.
            BitmapFrame bitmapFrame = BitmapFrame.Create(bitmapSource);

            // Add the new frame oto a bitmap encoder.
            bmpEncoder.Frames.Add(bitmapFrame);

            // Save Bitmap frame to the stream.
            bmpEncoder.Save(streamBmp);

            // Create a new bitmap and return it.
            Bitmap bitmap = new Bitmap(streamBmp);
            // Encoding to BMP in memory passes the WPF pixels through a format GDI+ can read. The
            // MemoryStream is not disposed because a Bitmap created from a stream needs that
            // stream open for its whole lifetime, so closing it here would break the later Save
            // calls.
            return bitmap;
        }

        /// <summary>
        /// Copies metadata from the original file to the written file through the exif tool; when
        /// the tool is missing the export still counts as successful, only without metadata.
        /// </summary>
        private static void SetExifToImage(string sourcePath, string targetPath)
        {
            // If exiftool doesn't exist - the Metadata won't copy
            if (!_exifToolWrapper.CheckToolExists())
            {
                return;
            }

            _exifToolWrapper.CopyExifData(sourcePath, targetPath);
        }

        /// <summary>
        /// Writes only the items whose Id is a member of ExifImageTagStandardEnum; all others are
        /// skipped.
        /// </summary>
        private static void SetExifToImage(Image bitmap, List<ExifPropertyItem> exifPropertyItems)
        {
            // Set exif to image from bitmap
            foreach (var exifPropertyItem in exifPropertyItems)
            {
                if (!Enum.IsDefined(typeof(ExifImageTagStandardEnum), exifPropertyItem.Id))
                {
                    continue;
                }

                // PropertyItem has no public constructor, so an uninitialized instance is created
                // and each field is set by hand from the source item.
                var propertyItem = (PropertyItem)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(
                    typeof(PropertyItem));
                propertyItem.Id = exifPropertyItem.Id;
                propertyItem.Len = exifPropertyItem.Len;
                propertyItem.Type = exifPropertyItem.Type;
                propertyItem.Value = exifPropertyItem.Value;

                // SetPropertyItem adds the item to the image, or replaces one that already has the
                // same Id.
                bitmap.SetPropertyItem(propertyItem);
            }
        }

        /// <summary>
        /// Get ColorProfile from string.
        /// </summary>
        /// <param name="colorSpace">string with ColorProfile.</param>
        /// <returns>ColorProfileEnum.</returns>
        private static ColorProfileEnum GetColorProfile(string colorSpace)
        {
            // Exact, case-sensitive match; null, "srgb" or any unknown name fall back to sRGB, the
            // same as "sRGB".
            switch (colorSpace)
            {
                case "sRGB":
                    return ColorProfileEnum.SRGBColor;
                case "ProPhoto RGB":
                    return ColorProfileEnum.ProPhotoRGBColor;
                case "Adobe RGB":
                    return ColorProfileEnum.AdobeRGBColor;
                default:
                    return ColorProfileEnum.SRGBColor;
            }
        }

        private static int GetDPI(ExportSettings additionalSettings)
        {
            // Only TIFF uses the resolution from the settings; every other format, and null
            // settings, get 96.
            if (additionalSettings == null || additionalSettings.Format != "TIFF")
            {
                return 96;
            }
            if (additionalSettings.Pixel == "pixel/inch")
            {
                return additionalSettings.Resolution;
            }
            // Any unit other than "pixel/inch" is multiplied by 2.54 and rounded, e.g. 118 gives
            // 299.72, which becomes 300.
            return (int)Math.Round(additionalSettings.Resolution * 2.54);
        }

        /// <summary>
        /// ResultSize passes through unchanged here, so it is still the size the caller requested,
        /// not the rendered size.
        /// </summary>
        private static ImageExportParameters ConstructParameters(ExportHelperParameters parameters)
        {
            var colorProfile = GetColorProfile(parameters.AdditionalSettings.ColorSpace);
            var dpi = GetDPI(parameters.AdditionalSettings);

            return new ImageExportParameters
            {
                ResultingImageSize = parameters.ResultSize,
                ColorProfile = colorProfile,
                Dpi = dpi
            };
        }

        /// <summary>
        /// Get tiff compression.
        /// </summary>
        /// <param name="compression"></param>
        /// <returns></returns>
        private static long GetTiffCompression(string compression)
        {
            // "PackBits" maps to the GDI+ RLE compression value; anything else, including null,
            // gives no compression.
            switch (compression)
            {
                case "PackBits":
                    return (long)EncoderValue.CompressionRle;
                case "LZW":
                    return (long)EncoderValue.CompressionLZW;
                default:
                    return (long)EncoderValue.CompressionNone;
            }
        }

        /// <summary>
        /// Get action to export image to different formats.
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        private static Action<BitmapSource, ExportHelperParameters, string> GetFormatExporter(string format)
        {
            // Matching is exact and case-sensitive, e.g. "jpeg" or "Tiff" fall to the default and
            // throw, which ExportAsync records in ExportError.
            switch (format)
            {
                case "JPEG":
                    return ExportToJPEG;
                case "PNG":
                    return ExportToPNG;
                case "JPEG2000":
                    return ExportToJPEG2000;
                case "TIFF":
                    return ExportToTIFF;
                case "Photoshop":
                    return ExportToPhotoshop;
                case "PDF":
                    return ExportToPDF;
                default:
                    throw new NotImplementedException($"Exporting for the format '{format}' not implemented!");
            }
        }
    }
}
