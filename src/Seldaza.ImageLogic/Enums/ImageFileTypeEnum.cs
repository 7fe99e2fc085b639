namespace Seldaza.ImageLogic.Enums
{
    /// <summary>
    /// Supported file types
    /// </summary>
    public enum ImageFileTypeEnum
    {
        /// <summary>
        /// File formats the tool lists as supported.
        /// </summary>
        BMP,
        JPEG,
        JPEG2000,
        PNG,
        PSD,
        TIFF,
        RAW
    }
}
