namespace MiplProxy
{
    /// <summary>
    /// Colour space of a rendered image.
    /// </summary>
    public enum ColorProfileEnum
    {
        SRGBColor,
        AdobeRGBColor,
        ProPhotoRGBColor
    }
}
