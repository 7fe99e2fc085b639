/*
 * Holds one named effect setting with its current value, default and optional bounds.
 */
namespace Seldaza.ImageLoader.DataModels
{
    public class EffectParam
    {
        public string Name { get; set; }

        public double Value { get; set; }

        public double? MaxValue { get; set; }

        public double? MinValue { get; set; }

        public double DefaultValue { get; set; }
    }
}
