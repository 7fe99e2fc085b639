/*
 * Carries a single double, SuperPresetValue, for image processing.
 */
namespace Seldaza.ImageLoader.DataModels
{
    public class ImageProcessingParameters
    {
        public double SuperPresetValue { get; set; }
    }
}
