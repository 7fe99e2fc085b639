// Stand-in for the native image engine behind MiplProxy (stubs/Mipl), a renderer that is not
// rebuilt here. It opens an image file with the framework's own decoders, reports its size and
// basic EXIF facts, accepts effect parameters without applying them, and renders the decoded
// image scaled to the asked size, keeping its DPI.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;

namespace Mipl
{
    public enum NativeReadResult
    {
        Succeeded,
        FileNotFound,
        UnsupportedType,
        ReadFailed
    }

    /// <summary>
    /// One decoded image file.
    /// </summary>
    public sealed class NativeImage : IDisposable
    {
        private const int ExifMakeTag = 0x010F;
        private static readonly string[] DecodedExtensions = { ".bmp", ".gif", ".jpe", ".jpeg", ".jpg", ".png", ".tif", ".tiff" };

        private readonly Bitmap _bitmap;

        private NativeImage(Bitmap bitmap)
        {
            _bitmap = bitmap;
        }

        public int Width => _bitmap.Width;

        public int Height => _bitmap.Height;

        public float DpiX => _bitmap.HorizontalResolution;

        public float DpiY => _bitmap.VerticalResolution;

        public bool IsTiff => _bitmap.RawFormat.Equals(ImageFormat.Tiff);

        /// <summary>
        /// The camera maker from EXIF, or an empty string.
        /// </summary>
        public string CameraMake
        {
            get
            {
                var item = _bitmap.PropertyItems.FirstOrDefault(property => property.Id == ExifMakeTag);
                return item == null ? string.Empty : Encoding.ASCII.GetString(item.Value).TrimEnd('\0', ' ');
            }
        }

        public PropertyItem[] PropertyItems => _bitmap.PropertyItems;

        public static NativeReadResult Open(string path, out NativeImage image)
        {
            image = null;
            if (!File.Exists(path))
                return NativeReadResult.FileNotFound;
            if (!DecodedExtensions.Contains(Path.GetExtension(path).ToLowerInvariant()))
                return NativeReadResult.UnsupportedType;
            try
            {
                // Read from the bytes so the file is not kept open; GDI+ reads the stream for the
                // bitmap's whole life, so it stays with it. The size is read here, as some
                // decoders only fail then.
                var bitmap = new Bitmap(new MemoryStream(File.ReadAllBytes(path)));
                if (bitmap.Width <= 0 || bitmap.Height <= 0)
                    return NativeReadResult.ReadFailed;
                image = new NativeImage(bitmap);
                return NativeReadResult.Succeeded;
            }
            catch (ArgumentException)
            {
                return NativeReadResult.ReadFailed;
            }
        }

        /// <summary>
        /// The image scaled to the given size, with the source's DPI.
        /// </summary>
        public Bitmap Render(int width, int height)
        {
            var result = new Bitmap(Math.Max(width, 1), Math.Max(height, 1), PixelFormat.Format32bppArgb);
            result.SetResolution(DpiX, DpiY);
            using (var graphics = Graphics.FromImage(result))
            {
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.DrawImage(_bitmap, 0, 0, result.Width, result.Height);
            }
            return result;
        }

        public void Dispose()
        {
            _bitmap.Dispose();
        }
    }

    /// <summary>
    /// Processing of one image layer: keeps the effect parameters it is given; no effect changes
    /// the pixels.
    /// </summary>
    public sealed class NativeProcessor : IDisposable
    {
        private readonly Dictionary<string, Dictionary<string, float>> _effects = new Dictionary<string, Dictionary<string, float>>();

        public NativeImage Image { get; private set; }

        public void SetImageLayer(NativeImage image)
        {
            Image = image;
        }

        public void SetEffectParameters(string effectName, IEnumerable<KeyValuePair<string, float>> parameters)
        {
            _effects[effectName] = parameters.ToDictionary(parameter => parameter.Key, parameter => parameter.Value);
        }

        /// <summary>
        /// Processes at the given height; returns false when it was stopped before the start.
        /// </summary>
        public bool Process(int height, Func<bool> isStopped)
        {
            if (Image == null)
                throw new InvalidOperationException("The processor has no image layer.");
            return !isStopped();
        }

        public void Dispose()
        {
            _effects.Clear();
            Image = null;
        }
    }
}
