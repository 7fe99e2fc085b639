/*
 * Pairs a culture enum value with the resource file name that Localizator appends to its pack URI
 * folder.
 */
using Seldaza.ImageLogic.Enums;

namespace Seldaza.Localization.DataModels
{
    public class LocalizationData
    {
        public CultureEnum LanguageCulture { get; set; }
        public string ResourcePath { get; set; }

        public LocalizationData(CultureEnum culture, string resourcePath)
        {
            LanguageCulture = culture;
            ResourcePath = resourcePath;
        }
    }
}
