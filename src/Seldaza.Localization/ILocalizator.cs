/*
 * Contract for reading the language code, localized strings and resource dictionary.
 */
using System.Windows;

namespace Seldaza.Localization
{
    public interface ILocalizator
    {
        string GetCurrentLocalization();

        string GetStringByKey(string key);

        ResourceDictionary GetCurrentResource();
    }
}
