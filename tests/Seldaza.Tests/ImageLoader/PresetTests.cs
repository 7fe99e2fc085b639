/*
 * Tests how presets are chosen and read: the preset name picked from a photo's EXIF flags, the
 * layers and parameter ranges read from the presets shipped as resources, and ChangeValue's
 * mapping from a slider position to a parameter value. The resource tests depend on the embedded
 * preset files, so editing those files changes these expectations.
 */
using System.Linq;
using MiplProxy;
using Seldaza.ImageLoader.DataModels;
using Seldaza.ImageLoader.Helpers;
using Xunit;

namespace Seldaza.Tests.ImageLoader
{
    public class PresetTests
    {
        [Theory]
        [InlineData(true, true, true, "NV_raw_dev_f")]
        [InlineData(false, true, true, "NV_tiff_dev_f")]
        [InlineData(false, false, true, "NV_jpg_mobile_dev_f")]
        [InlineData(false, false, false, "NV_jpg_dev_f")]
        public void GetSuperPresetFileName_ChoosesThePresetForTheKindOfPhoto(bool isRaw, bool isTiff, bool isApplePhoto, string expected)
        {
            var exif = new ExifDataProxy { IsRaw = isRaw, IsTiff = isTiff, IsApplePhoto = isApplePhoto };

            Assert.Equal(expected, XMLReaderHelper.GetSuperPresetFileName(exif));
        }

        [Fact]
        public void ShippedPresets_ReadIntoLayers_WithMinAndMaxOnExistingParameters()
        {
            var reader = new XMLReaderHelper();

            // Layers come back in the listed order and each is marked in use; each parameter takes
            // its default from the preset, with min and max taken from separate lists and applied
            // only to parameters the defaults contain.
            var layers = reader.GetAdjustmentLayersFromResource("NV_jpg_dev_f");

            // The preset's version key is not a Layer_Param key, so it makes no layer.
            Assert.Equal(new[] { "Exposure", "Contrast", "Saturation", "Sharpen" }, layers.Select(layer => layer.Name));
            Assert.All(layers, layer => Assert.True(layer.IsUse));
            var radius = layers.Single(layer => layer.Name == "Sharpen").ParamsList.Single(param => param.Name == "Radius");
            // Value starts equal to DefaultValue, and the Radius range of 0.5 to 3.0 brackets it.
            Assert.Equal(1.0, radius.DefaultValue);
            Assert.Equal(1.0, radius.Value);
            Assert.Equal(0.5, radius.MinValue);
            Assert.Equal(3.0, radius.MaxValue);

            // Min and max list Sharpen too, but the mobile defaults have no such layer.
            var mobile = reader.GetAdjustmentLayersFromResource("NV_jpg_mobile_dev_f");
            Assert.DoesNotContain(mobile, layer => layer.Name == "Sharpen");
            // Denoise has a single parameter, whose maximum is 1.0.
            Assert.Equal(1.0, mobile.Single(layer => layer.Name == "Denoise").ParamsList.Single().MaxValue);

            foreach (var preset in new[] { "NV_raw_dev_f", "NV_tiff_dev_f" })
            {
                // The raw and TIFF presets are checked only against the range rule: every default
                // lies between its min and max.
                Assert.All(reader.GetAdjustmentLayersFromResource(preset).SelectMany(layer => layer.ParamsList),
                    param => Assert.True(param.MinValue <= param.DefaultValue && param.DefaultValue <= param.MaxValue));
            }
        }

        [Fact]
        public void ChangeValue_MapsSliderEndsAndMiddle()
        {
            var helper = new CalculateSuperPresetValueHelper();
            var param = new EffectParam { MinValue = -1, DefaultValue = 0, MaxValue = 3 };

            // Positions 0, 50 and 100 of a 0-100 slider land on min, default and max. With min -1,
            // default 0 and max 3, the lower and upper halves cannot share one slope.
            Assert.Equal(-1, helper.ChangeValue(0, 0, 100, param), 6);
            Assert.Equal(0, helper.ChangeValue(50, 0, 100, param), 6);
            Assert.Equal(3, helper.ChangeValue(100, 0, 100, param), 6);
        }

        [Fact]
        public void ChangeValue_DefaultAtOneEnd_HoldsThatHalf()
        {
            var helper = new CalculateSuperPresetValueHelper();
            var param = new EffectParam { MinValue = 0, DefaultValue = 0, MaxValue = 2 };

            // With the default equal to the minimum, the lower half of the slider gives a flat 0,
            // so position 10 still returns 0, while the top end still reaches 2.
            Assert.Equal(0, helper.ChangeValue(10, 0, 100, param), 6);
            Assert.Equal(2, helper.ChangeValue(100, 0, 100, param), 6);

            // Without a minimum the default stands in for it.
            var noMin = new EffectParam { DefaultValue = 1, MaxValue = 2 };
            // Here slider position 0 gives 1, the DefaultValue, rather than 0.
            Assert.Equal(1, helper.ChangeValue(0, 0, 100, noMin), 6);
        }
    }
}
