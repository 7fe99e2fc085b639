/*
 * Checks the language dictionaries copied beside the test assembly. The German and Spanish XAML
 * dictionaries must hold exactly the English keys, each of their texts must have the same count of
 * numbered placeholders as the English text, and no English text may be blank.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace Seldaza.Tests
{
    public class LocalizationTests
    {
        /// <summary>
        /// XAML namespace, needed to read each entry's x:Key attribute.
        /// </summary>
        private static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>
        /// Every text of the English dictionary stands in German and Spanish, with the same
        /// placeholders.
        /// </summary>
        [Fact]
        public void Languages_HoldTheSameKeysAndPlaceholders()
        {
            var folder = Path.Combine(Path.GetDirectoryName(typeof(LocalizationTests).Assembly.Location), "Localization");
            var dictionaries = new[] { "english", "german", "spanish" }
                .Select(language => XDocument.Load(Path.Combine(folder, language + ".xaml")).Root.Elements()
                    .ToDictionary(element => (string)element.Attribute(Xaml + "Key"), element => element.Value))
                .ToList();

            foreach (var dictionary in dictionaries.Skip(1))
            {
                Assert.Equal(dictionaries[0].Keys.OrderBy(key => key), dictionary.Keys.OrderBy(key => key));
                // Only the count of placeholders such as {0} is compared, so swapping {0} and {1}
                // still passes, and the pattern matches single-digit indexes only.
                Assert.All(dictionary, text => Assert.Equal(Regex.Matches(dictionaries[0][text.Key], @"\{\d\}").Count, Regex.Matches(text.Value, @"\{\d\}").Count));
            }
            Assert.All(dictionaries[0].Values, text => Assert.False(string.IsNullOrWhiteSpace(text)));
        }
    }
}
