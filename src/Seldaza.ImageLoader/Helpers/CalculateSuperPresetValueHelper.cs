/*
 * Maps a slider position onto a parameter's range along a parabola.
 */
using Seldaza.ImageLoader.DataModels;

namespace Seldaza.ImageLoader.Helpers
{
    public class CalculateSuperPresetValueHelper
    {
        public double ChangeValue(double sliderValue, double sliderMin, double sliderMax, EffectParam param)
        {
            double middle = (sliderMin + sliderMax) / 2.0;
            double y_min = param.MinValue ?? param.DefaultValue;
            double y_max = param.MaxValue ?? param.DefaultValue;

            // A bound equal to the default, including a missing one, keeps that half of the slider
            // flat at the default.
            if (param.DefaultValue == y_min && sliderValue < middle || param.DefaultValue == y_max && sliderValue > middle)
            {
                return param.DefaultValue;
            }

            // The curve passes through y_min at sliderMin, the default at the middle and y_max at
            // sliderMax; e.g. slider 0–100 with min 0, default 20 and max 100 gives 0.012 and 1,
            // so 75 maps to 52.5.
            var quadratic = (y_max + y_min - 2 * param.DefaultValue) / (2 * (sliderMax - middle) * (sliderMax - middle));
            var linear = (y_max - y_min) / (2 * (sliderMax - middle));
            var constant = param.DefaultValue;

            return quadratic * (sliderValue - middle) * (sliderValue - middle) + linear * (sliderValue - middle) + constant;
        }
    }
}
