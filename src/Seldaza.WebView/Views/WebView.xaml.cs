/*
 * Wires the browser control to a WebViewModel once one becomes the DataContext: the request
 * handler, script runs after main-frame loads, and the JavaScript object registration. Any other
 * DataContext is ignored.
 */
using System.Windows;
using CefSharp;
using Seldaza.WebView.Helpers;
using Seldaza.WebView.ViewModels;

namespace Seldaza.WebView.Views
{
	/// <summary>
	/// Interaction logic for WebView.xaml
	/// </summary>
	public partial class WebView
	{
		public WebView()
		{
			InitializeComponent();
			browser.MenuHandler = new ContextMenuHandler();
			DataContextChanged += OnDataContextChanged;
		}

		private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (!(DataContext is WebViewModel vm))
			{
				return;
			}

			browser.RequestHandler = vm.GetRequestHandler();
			browser.FrameLoadEnd += (o, args) =>
			{
				// Subframes such as iframes are skipped, so the scripts run once per page load.
				if (!args.Frame.IsMain)
				{
					return;
				}

				foreach (var script in vm.GetJavaScriptList())
				{
					browser.ExecuteScriptAsync(script);
				}
			};

			var cefJsObjectContainer = vm.GetCefJsObjectContainer();
			browser.RegisterJsObject(cefJsObjectContainer.JsClassName, cefJsObjectContainer.GetCefJsObject());
		}
	}
}
