/*
 * Maps a request path to a manifest resource of the executing assembly under the WebViews prefix
 * and opens it as a stream. Callers get null instead of an exception when no such resource exists
 * or opening it throws.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Seldaza.WebView.Helpers
{
	internal class EmbeddedResourceHandler
	{
		private readonly Assembly _assembly;
		private string _resourcesPath => "Seldaza.WebView.WebViews.";

		public EmbeddedResourceHandler()
		{
			_assembly = Assembly.GetExecutingAssembly();
		}

		public Stream GetResourceStream(string resourceAlias)
		{
			var resourceName = GetEmbeddedResourceName(resourceAlias);

			var manifestResourceNames = _assembly.GetManifestResourceNames();

			// The manifest check comes first, so an unknown name returns null before any open is
			// tried.
			if (!manifestResourceNames.Contains(resourceName))
			{
				return null;
			}

			try
			{
				return _assembly.GetManifestResourceStream(resourceName);
			}
			catch (Exception)
			{
				return null;
			}
		}

		private string GetEmbeddedResourceName(string resourceAlias)
		{
			// Only outer slashes are trimmed: "/trial.html" becomes
			// "Seldaza.WebView.WebViews.trial.html".
			return _resourcesPath + resourceAlias.Trim('/');
		}
	}
}
