using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Common.Licensing.Models;
using Seldaza.ExportDialog.DataModels;
using Seldaza.ExportDialog.Helpers;
using Seldaza.ImageLogic.Enums;
using Seldaza.ImageLogic.ImageLogics;
using Seldaza.ImageLogic.Interfaces;
using Seldaza.Localization;
using Seldaza.ExportDialog.DialogContainer;
using MiplProxy;
using Seldaza.ExportImages.Models;
using Common.Licensing.Interfaces;
using Seldaza.ImageLogic.Events;
using Seldaza.ExportDialog.ViewModels;

namespace Seldaza.ExportDialog.Models
{
    /// <summary>
    /// Class that is responsible for
    /// combobox properties loading
    /// </summary>
    public class LoadExportParametersModel
    {
        /// <summary>
        /// Get resize list for export parameters
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<String> GetResizes()
        {
            // Each call returns a new collection, so a caller may change its copy without
            // affecting other callers or later calls.
            return new ObservableCollection<string> { "Actual Size", "Long Edge", "Short Edge", "Dimensions" };
        }

        /// <summary>
        /// Get color spaces list for export parameters
        /// </summary>
        /// <returns>ObservableCollection of logic names from SDK</returns>
        public ObservableCollection<String> GetColorSpaces()
        {
            return new ObservableCollection<string> { "sRGB" };
        }

        /// <summary>
        /// Get file format list for export parameters
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<String> GetFormats()
        {
            // The names here must match the cases in GetDefaultExtensionByFormat; a format added
            // here without a case there gets a null extension.
            return new ObservableCollection<string> { "JPEG", "PNG", "TIFF", "PDF" };
        }

        /// <summary>
        /// default file extension consideration for selected format
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public static string GetDefaultExtensionByFormat(string format)
        {
            // Matching is exact and case-sensitive, so "jpeg" or "Jpeg" falls through to null.
            switch (format)
            {
                case "JPEG":
                    return ".jpg";
                case "PNG":
                    return ".png";
                case "JPEG2000":
                    return ".jp2";
                case "TIFF":
                    return ".tiff";
                case "Photoshop":
                    return ".psd";
                case "PDF":
                    return ".pdf";
            }

            // Null, not an empty string, for any unknown or null format, so callers must check
            // before appending it to a file name.
            return null;
        }

        /// <summary>
        /// Get compressions list for export parameters
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<String> GetCompressions()
        {
            // These compression names are shown for every format; nothing here ties them to TIFF.
            return new ObservableCollection<string> { "None", "LZW", "PackBits" };
        }

        /// <summary>
        /// Get color depth list for export parameters
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<String> GetDepths()
        {
            // The only depth offered is 24; with one entry the list is effectively fixed.
            return new ObservableCollection<string> { "24" };
        }

        /// <summary>
        /// Get resolution list for dimensions parameters
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<String> GetPixels()
        {
            return new ObservableCollection<string> { "pixel/inch", "pixel/cm" };
        }
    }
}
