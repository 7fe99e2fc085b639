/*
 * Serializable set of export options, held mostly as strings plus a numeric JPEG quality and
 * resolution; ExportHelper matches the strings by exact text, such as "TIFF" or "LZW".
 */
using System;

namespace Seldaza.ExportDialog.DataModels {
    [Serializable]
    public class ExportSettings
    {
        public string PathToFile { get; set; }
        public string Resize { get; set; }
        public string ColorSpace { get; set; }
        public string Format { get; set; }
        public string Compression { get; set; }
        public string Depth { get; set; }
        public string Pixel { get; set; }
        public double QualityJpg { get; set; }
        public int Resolution { get; set; }
    }
}
