/*
 * Adds a string attached property, LinkSource, so a binding can drive a WebBrowser's page. Each
 * change runs a callback that sets the browser's Source. A null or empty string loads a blank
 * about: page, and any other string is parsed as an absolute Uri. Elements that are not WebBrowser
 * are ignored.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Seldaza.ExportImages.Helper
{
    public class WebBrowserSourceHelper
    {
        /// <summary>
        /// The default is null, and the change callback runs only when the value changes.
        /// </summary>
        public static readonly DependencyProperty LinkSourceProperty
            = DependencyProperty.RegisterAttached(
                "LinkSource",
                typeof(string),
                typeof(WebBrowserSourceHelper),
                new UIPropertyMetadata(null, LinkSourcePropertyChanged)
                      );

        public static string GetLinkSource(DependencyObject obj)
        {
            return (string)obj.GetValue(LinkSourceProperty);
        }

        public static void SetLinkSource(DependencyObject obj, string value)
        {
            obj.SetValue(LinkSourceProperty, value);
        }

        public static void LinkSourcePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if (!(obj is WebBrowser webBrowser))
            {
                return;
            }

            var uriAsString = args.NewValue as string;
            // new Uri throws UriFormatException for a relative or malformed string, so bound
            // values must be absolute URLs.
            webBrowser.Source = !string.IsNullOrEmpty(uriAsString) ? new Uri(uriAsString) : new Uri("about:<html><body scroll='no' overflow='hidden'/></html>");
        }
    }
}
