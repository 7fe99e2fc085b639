/*
 * Turns one IWebBrowserSettings into bindable state for the browser view. The constructor copies
 * title, icon and start address into change-notifying properties. It also builds a RequestHandler
 * whose request and response events are forwarded to a WebModel, which publishes them to the rest
 * of the application. The view later pulls the handler, scripts and JavaScript object container
 * through the Get methods.
 */
using System.Collections.Generic;
using CefSharp;
using Common.MVVM;
using Seldaza.WebView.Helpers;
using Seldaza.WebView.Interfaces;
using Seldaza.WebView.Models;

namespace Seldaza.WebView.ViewModels
{
	public class WebViewModel : ObservableItem
	{
		private readonly WebModel _model;
		private readonly IWebBrowserSettings _webBrowserSettings;
		private RequestHandler _requestHandler;

		private string _title;
		private string _iconFile;
		private string _browserUri;

		public string Title
		{
			get { return _title; }
			set 
			{ 
				// PropertyChanged is raised only when the value changes, so assigning the same
				// string again notifies nothing.
				if (_title != value)
				{
					_title = value;
					RaisePropertyChanged(() => Title);
				}
			}
		}

		public string IconFile
		{
			get { return _iconFile; }
			set
			{
				if (_iconFile != value)
				{
					_iconFile = value;
					RaisePropertyChanged(() => IconFile);
				}
			}
		}

		public string BrowserUri
		{
			get { return _browserUri; }
			set
			{
				if (_browserUri == value)
				{
					return;
				}

				_browserUri = value;
				RaisePropertyChanged(() => BrowserUri);
			}
		}

		public WebViewModel(IWebBrowserSettings webBrowserSettings)
		{
			_model = new WebModel();
			_webBrowserSettings = webBrowserSettings;
			Init();
		}

		public IRequestHandler GetRequestHandler()
		{
			return _requestHandler;
		}

		public List<string> GetJavaScriptList()
		{
			return _webBrowserSettings?.JavaScriptList;
		}

		public ICefJsObjectContainer GetCefJsObjectContainer()
		{
			return _webBrowserSettings.CefJsObjectContainer;
		}

		private void Init()
		{
			// The handler is built before the properties are set, so it already exists when the
			// view fetches it.
			InitRequestHandler();
			Title = _webBrowserSettings.Title;
			IconFile = _webBrowserSettings.IconFile;
			BrowserUri = _webBrowserSettings.BrowserUri;
		}

		private void InitRequestHandler()
		{
			_requestHandler = new RequestHandler(_webBrowserSettings);
			_requestHandler.OnRequest += (uri) => _model.HandleUriRequest(uri);
			_requestHandler.OnResponse += (response) => _model.HandleWebResponse(response);
		}
	}
}
