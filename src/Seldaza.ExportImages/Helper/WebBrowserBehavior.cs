/*
 * Watches a WPF WebBrowser's navigations and swaps two kinds of page for inline about: HTML.
 * Attaching and detaching add and remove the same Navigated handler. After each navigation it
 * checks the loaded document's URL and replaces the page if the URL matches a known prefix.
 */
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Navigation;
using mshtml;

namespace Seldaza.ExportImages.Helper
{
    public class WebBrowserBehavior : Behavior<WebBrowser>
    {
        protected override void OnAttached()
        {
            base.AssociatedObject.Navigated += OnNavigated;
        }

        protected override void OnDetaching()
        {
            base.AssociatedObject.Navigated -= OnNavigated;
        }

        // Error eg. in case of no internet
        private void OnNavigated(object sender, NavigationEventArgs e)
        {
            var browser = sender as WebBrowser;
            // Document is null or not an mshtml HTMLDocument before anything loads, so those
            // navigations are skipped.
            var doc = browser?.Document as HTMLDocument;

            if (doc == null)
            {
                return;
            }

            // The built-in Internet Explorer error pages load from this resource. The replacement
            // about: page matches neither prefix, so setting Source here does not start a loop.
            if (doc.url.StartsWith("res://ieframe.dll"))
            {
                browser.Source = new System.Uri("about:<html><body scroll='no' overflow='hidden'>Check your internet connection!</body></html>");
            }

            // Any page under this site's root is replaced by an empty, non-scrolling body.
            if (doc.url.StartsWith("https://seldaza.com/"))
            {
                browser.Source = new System.Uri("about:<html><body scroll='no' overflow='hidden'/></html>");
            }
        }
    }
}
