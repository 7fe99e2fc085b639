/*
 * Answers "resource" scheme requests with a new handler for each request, since a handler holds
 * that request's stream.
 */
using CefSharp;

namespace Seldaza.WebView.Helpers
{
	public class EmbeddedResourceSchemeHandlerFactory : ISchemeHandlerFactory
	{
		public const string SchemeName = "resource";

		public IResourceHandler Create(IBrowser browser, IFrame frame, string schemeName, IRequest request)
		{
			return new EmbeddedResourceSchemeHandler();
		}
	}
}
