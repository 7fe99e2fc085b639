/*
 * Bundles the window title, icon, start address, injected scripts, callback container and
 * request/response watch lists that a web view window is configured from. The constructor fills
 * defaults so that no list or container is ever null.
 */
using System;
using System.Collections.Generic;
using Seldaza.WebView.Interfaces;

namespace Common.Licensing.DataModels
{
    internal class WebBrowserSettings : IWebBrowserSettings
    {
        public string Title { get; set; }
        public string IconFile { get; set; }
        public string BrowserUri { get; set; }
        public List<string> JavaScriptList { get; set; }
        public ICefJsObjectContainer CefJsObjectContainer { get; set; }
        public List<string> UriListToNotifyOnRequest { get; set; }
        public List<string> UriListToNotifyOnResponse { get; set; }

        public WebBrowserSettings(Action onCheckConnection = null, Action onSendFeedback = null, Action onCreateAccount = null, Action onForgotPassword = null, List<string> uriListToNotifyOnRequest = null, List<string> uriListToNotifyOnResponse = null)
        {
            Title = "Seldaza";
            IconFile = "pack://application:,,,/Seldaza;component/Resources/seldaza_icon.ico";
            BrowserUri = string.Empty;
            JavaScriptList = new List<string>();
            // The four callbacks are passed to the container unchanged, so a callback left null
            // here stays null there.
            CefJsObjectContainer= new CefJsObjectContainer(onCheckConnection, onSendFeedback, onCreateAccount, onForgotPassword);
            // Null watch lists become empty lists, so consumers can iterate them without null
            // checks.
            UriListToNotifyOnRequest = uriListToNotifyOnRequest ?? new List<string>();
            UriListToNotifyOnResponse = uriListToNotifyOnResponse ?? new List<string>();
        }
    }
}
