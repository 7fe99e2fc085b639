/*
 * Picks one of three XAML resource files from the calling thread's culture and serves localized
 * strings and dictionaries from it. The constructor fills the culture-to-file list, then Init maps
 * the two-letter language name to a culture stored in _currentCulture. Both public lookups find
 * that culture's entry again and load its file through GetResourceByPath.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using Seldaza.ImageLogic.Enums;
using Seldaza.Localization.DataModels;

namespace Seldaza.Localization
{
    public class Localizator : ILocalizator
    {
        /// <summary>
        /// Pack URI into the Seldaza.Localization assembly; the file names below are appended to
        /// it, so it must keep its trailing slash.
        /// </summary>
        private const string ResourceFolderPath = "pack://application:,,,/Seldaza.Localization;component/Resources/";
        private const string EnglishResourcePath = "english.xaml";
        private const string GermanResourcePath = "german.xaml";
        private const string SpanishResourcePath = "spanish.xaml";

        private readonly IList<LocalizationData> _localizationCollection;
        /// <summary>
        /// Set once during construction; later thread culture changes do not update it, though
        /// GetCurrentLocalization reflects them.
        /// </summary>
        private CultureEnum _currentCulture;

        public Localizator()
        {
            _localizationCollection = new List<LocalizationData>
                {
                    new LocalizationData(CultureEnum.English, EnglishResourcePath),
                    new LocalizationData(CultureEnum.German, GermanResourcePath),
                    new LocalizationData(CultureEnum.Spanish, SpanishResourcePath)
                };
            // Must follow the list setup, because Init searches _localizationCollection to pick
            // the culture.
            Init();
        }

        public string GetCurrentLocalization()
        {
            return Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;
        }

        public string GetStringByKey(string key)
        {
            LocalizationData currentLocalizationData = _localizationCollection.FirstOrDefault(x => x.LanguageCulture == _currentCulture);

            if (currentLocalizationData == null)
                return null;

            // Builds a new dictionary from the file on every call; nothing is cached.
            ResourceDictionary resource = GetResourceByPath(currentLocalizationData.ResourcePath);

            if (!resource.Contains(key))
                return null;

            return resource[key].ToString();
        }

        public ResourceDictionary GetCurrentResource()
        {
            LocalizationData currentLocalizationData = _localizationCollection.FirstOrDefault(x => x.LanguageCulture == _currentCulture);

            // Unlike GetStringByKey, a missing entry falls back to the English file instead of
            // returning null.
            string resourcePath = currentLocalizationData != null ? currentLocalizationData.ResourcePath : EnglishResourcePath;

            return GetResourceByPath(resourcePath);
        }

        private void Init()
        {
            var localizationData = GetLocalizationData();

            _currentCulture = localizationData.LanguageCulture;
        }

        private LocalizationData GetLocalizationData()
        {
            LocalizationData localizationData;

            // Matches on the two-letter language only, so de-AT and de-DE both pick German; any
            // other language, such as fr, falls to English.
            switch (GetCurrentLocalization())
            {
                case "de":
                    localizationData = _localizationCollection.FirstOrDefault(x => x.LanguageCulture == CultureEnum.German);
                    break;
                case "es":
                    localizationData = _localizationCollection.FirstOrDefault(x => x.LanguageCulture == CultureEnum.Spanish);
                    break;
                default:
                    localizationData = _localizationCollection.FirstOrDefault(x => x.LanguageCulture == CultureEnum.English);
                    break;
            }

            // With no matching entry the first list entry is used, which is English given the
            // constructor's order.
            return localizationData ?? _localizationCollection.FirstOrDefault();
        }

        private ResourceDictionary GetResourceByPath(string path)
        {
            // An absolute URI is required; a relative name would make the Uri constructor throw.
            var uriSource = new Uri(ResourceFolderPath + path, UriKind.Absolute);
            return new ResourceDictionary { Source = uriSource };
        }
    }
}
