using System;
using System.Collections.Generic;
using System.Linq;
using CefSharp;
using Seldaza.WebView.Filters;
using Seldaza.WebView.Interfaces;

namespace Seldaza.WebView.Helpers
{
	/// <summary>
	/// Tells of the requests and responses whose addresses the settings list; an address is
	/// listed when it starts with a listed one, so query strings don't matter.
	/// </summary>
	public class RequestHandler : IRequestHandler
	{
		private readonly List<string> _uriListToNotifyOnRequest;
		private readonly List<string> _uriListToNotifyOnResponse;

		public event Action<string> OnRequest;
		public event Action<string> OnResponse;

		public RequestHandler(IWebBrowserSettings webBrowserSettings)
		{
			_uriListToNotifyOnRequest = webBrowserSettings.UriListToNotifyOnRequest ?? new List<string>();
			_uriListToNotifyOnResponse = webBrowserSettings.UriListToNotifyOnResponse ?? new List<string>();
		}

		public void OnBeforeResourceLoad(IBrowser browser, IFrame frame, IRequest request)
		{
			if (IsListed(_uriListToNotifyOnRequest, request.Url))
			{
				OnRequest?.Invoke(request.Url);
			}
		}

		public IResponseFilter GetResourceResponseFilter(IBrowser browser, IFrame frame, IRequest request, IResponse response)
		{
			return IsListed(_uriListToNotifyOnResponse, request.Url)
				? new PassThruNotifyResponseFilter(body => OnResponse?.Invoke(body))
				: null;
		}

		private static bool IsListed(IEnumerable<string> uriList, string uri)
		{
			return uriList.Any(listed => uri.StartsWith(listed, StringComparison.OrdinalIgnoreCase));
		}
	}
}
