/*
 * Compile-time constants holding the preview image size and the maximum image width and height.
 */
namespace Seldaza.ImageLogic.Consts
{
    public static class ParametersConst
    {
        public const double PreviewImageHeight = 132;
        public const double PreviewImageWidth = 198;
        public const int MaxImageHeight = 2000;
        public const int MaxImageWidth = 2000;
    }
}
