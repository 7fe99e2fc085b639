namespace Seldaza.ImageLogic.Enums
{
    /// <summary>
    /// Application modes
    /// </summary>
    public enum ApplicationModesEnum
    {
        /// <summary>
        /// Default before any image is loaded.
        /// </summary>
        Undefined,
        /// <summary>
        /// One single image has loaded and will have been editing
        /// </summary>
        SingleImage,
        /// <summary>
        /// Multiple images has loaded
        /// </summary>
        MultiImage
    }
}
