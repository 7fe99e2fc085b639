using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Seldaza.ImageLogic.Consts;
using Seldaza.ImageLogic.Enums;

namespace Seldaza.ImageLogic.ImageLogics
{
    /// <summary>
    /// File extensions of each supported image type, and the rules built on them.
    /// </summary>
    public static class ImageFileTypes
    {
        private const string AllImagesFilterName = "All supported images";

        private static readonly Dictionary<ImageFileTypeEnum, string[]> Extensions = new Dictionary<ImageFileTypeEnum, string[]>
        {
            { ImageFileTypeEnum.BMP, new[] { ".bmp" } },
            { ImageFileTypeEnum.JPEG, new[] { ".jpg", ".jpeg", ".jpe" } },
            { ImageFileTypeEnum.JPEG2000, new[] { ".jp2", ".j2k", ".jpf" } },
            { ImageFileTypeEnum.PNG, new[] { ".png" } },
            { ImageFileTypeEnum.PSD, new[] { ".psd" } },
            { ImageFileTypeEnum.TIFF, new[] { ".tif", ".tiff" } },
            { ImageFileTypeEnum.RAW, new[] { ".3fr", ".arw", ".cr2", ".cr3", ".crw", ".dcr", ".dng", ".erf", ".kdc", ".mef", ".mos", ".mrw", ".nef", ".nrw", ".orf", ".pef", ".raf", ".raw", ".rw2", ".rwl", ".sr2", ".srf", ".srw", ".x3f" } }
        };

        /// <summary>
        /// Extensions of the type with their leading dot, e.g. ".png".
        /// </summary>
        public static IEnumerable<string> GetExtensions(ImageFileTypeEnum type)
        {
            return Extensions[type];
        }

        /// <summary>
        /// Extensions of the type without the dot, e.g. "png".
        /// </summary>
        public static IEnumerable<string> GetExtensionsWithoutPoint(ImageFileTypeEnum type)
        {
            return Extensions[type].Select(extension => extension.TrimStart('.'));
        }

        /// <summary>
        /// Filter for an open file dialog: every supported extension first, then one entry for
        /// each type, e.g. "...|PNG (*.png)|*.png|...".
        /// </summary>
        public static string GetExtensionFilterForOpenFileDialog()
        {
            var allExtensions = GetExtensionList(Extensions.Values.SelectMany(extensions => extensions));
            var filters = new List<string> { string.Format(OpenFileDialogConsts.SingleFilterExtensionListTemplate, AllImagesFilterName, allExtensions) };
            filters.AddRange(Extensions.Select(type => string.Format(OpenFileDialogConsts.SingleFilterTemplate, type.Key, GetExtensionList(type.Value))));
            return string.Join(OpenFileDialogConsts.FilterInMultiFilterSeparator, filters);
        }

        /// <summary>
        /// Keeps the paths whose extension, in any case, belongs to a supported type.
        /// </summary>
        public static IEnumerable<string> GetCorrectImagePathes(IEnumerable<string> imagePathes)
        {
            return imagePathes?.Where(path => Extensions.Values.Any(extensions => extensions.Contains(Path.GetExtension(path), StringComparer.OrdinalIgnoreCase))).ToList();
        }

        private static string GetExtensionList(IEnumerable<string> extensions)
        {
            return string.Join(OpenFileDialogConsts.ExtensionInFilterSeparator, extensions.Select(extension => string.Format(OpenFileDialogConsts.SingleExtensionInFilterTemplate, extension)));
        }
    }
}
