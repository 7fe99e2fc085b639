using System.Collections.Generic;
using System.Drawing;
using MiplProxy;

namespace Seldaza.ExportDialog.DataModels
{
    /// <summary>
    /// Mutable input to ExportAsync; ResultSize is read as the requested size and then overwritten
    /// with the size of the produced image.
    /// </summary>
    public class ExportHelperParameters
    {
        /// <summary>
        /// Absolute path to result file.
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// Result size of image.
        /// </summary>
        public Size ResultSize { get; set; }

        /// <summary>
        /// Not read by ExportAsync; metadata is copied from the original file instead.
        /// </summary>
        public List<ExifPropertyItem> ExifPropertyItems { get; set; }

        public ExportSettings AdditionalSettings { get; set; }
    }
}
