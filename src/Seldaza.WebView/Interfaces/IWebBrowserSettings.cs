/*
 * Configures one browser view: title, icon, start address, scripts to run after load, a
 * JavaScript-bound object, and URI lists.
 */
using System.Collections.Generic;

namespace Seldaza.WebView.Interfaces
{
	public interface IWebBrowserSettings
	{
		string Title { get; set; }

		string IconFile { get; set; }

		string BrowserUri { get; set; }

		List<string> JavaScriptList { get; set; }

		ICefJsObjectContainer CefJsObjectContainer { get; set; }

		List<string> UriListToNotifyOnRequest { get; set; }

		List<string> UriListToNotifyOnResponse { get; set; }
	}
}
