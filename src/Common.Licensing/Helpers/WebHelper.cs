using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows;
using Common.Licensing.Consts;
using Common.Licensing.DataModels;
using Newtonsoft.Json;
using Seldaza.ImageLogic.Events;
using Seldaza.Localization;
using Seldaza.MessageDialog;
using Seldaza.WebView.Consts;
using Seldaza.WebView.ViewModels;
using static Seldaza.ImageLogic.Events.CommonEvents.WebEvents;

namespace Common.Licensing.Helpers
{
    /// <summary>
    /// Opens the account and trial pages in a web view window, acts on the addresses they ask for,
    /// and reads the account server's answers into user data. The login and the notices that a
    /// flow waits on (trial, export, quit, past due, and the start's deleted and profile pages)
    /// are modal; the tutorial when asked.
    /// </summary>
    internal class WebHelper
    {
        private const string SignatureKey = "signature";
        private const string TrialDaysScript = "document.getElementById('days').textContent = '{0}';";

        private readonly Action<UserData, bool> _onUserDataReceived;
        private readonly Func<string, string> _getSignature;
        private readonly Action<string> _onServiceUriRequested;
        private readonly ILocalizator _localizator = new Localizator();
        private Window _webView;

        public Action SupportRequested;
        public Action CreateAccountRequested;
        public Action ForgotPasswordRequested;
        public Action<string> Requested;

        public WebHelper(Action<UserData, bool> onUserDataReceived, Func<string, string> getSignature, Action<string> onServiceUriRequested)
        {
            _onUserDataReceived = onUserDataReceived;
            _getSignature = getSignature;
            _onServiceUriRequested = onServiceUriRequested;

            var eventAggregator = EventContainer.EventInstance.EventAggregator;
            eventAggregator.GetEvent<UriRequested>().Subscribe(OnUriRequested);
            eventAggregator.GetEvent<WebResponseReceived>().Subscribe(body => _onUserDataReceived(ReadUserData(body), false));
        }

        #region Pages

        public void ShowLogin(string hardwareId) => ShowPage(string.Format(OnlineUri.LoginTemplate, hardwareId), WebViewConsts.LoginSize, true);

        public void ShowTutorial(bool modal) => ShowPage(OfflineUri.Tutorial, WebViewConsts.DefaultSize, modal);

        public void ShowTrialState(int trialDaysLeft) => ShowPage(OfflineUri.TrialState, WebViewConsts.DefaultSize, true, trialDaysLeft);

        public void ShowTrialExport(int trialDaysLeft) => ShowPage(OfflineUri.TrialExport, WebViewConsts.DefaultSize, true, trialDaysLeft);

        public void ShowTrialQuit(int trialDaysLeft) => ShowPage(OfflineUri.TrialQuit, WebViewConsts.DefaultSize, true, trialDaysLeft);

        public void ShowPastDue() => ShowPage(OfflineUri.PastDue, WebViewConsts.DefaultSize, true);

        /// <summary>
        /// A deleted account can only subscribe again.
        /// </summary>
        public void ShowDeleted() => ShowPage(OnlineUri.Subscribe, WebViewConsts.DefaultSize, true);

        public void ShowSubscribe() => ShowPage(OnlineUri.Subscribe, WebViewConsts.DefaultSize, false);

        public void ShowProfile() => ShowPage(OnlineUri.Profile, WebViewConsts.DefaultSize, true);

        public void ShowFeedback() => ShowPage(OnlineUri.Feedback, WebViewConsts.FeedbackSize, false);

        public void ShowSupport() => ShowPage(OnlineUri.Support, WebViewConsts.FeedbackSize, false);

        public void ShowHelp() => ShowPage(OnlineUri.Help, WebViewConsts.DefaultSize, false);

        public void CloseWebView()
        {
            Application.Current?.Dispatcher.Invoke(() =>
            {
                _webView?.Close();
                _webView = null;
            });
        }

        #endregion

        #region Connection

        public bool IsOnline()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }

        /// <summary>
        /// Asks to retry while there is no connection; true once online, false when the user
        /// cancels.
        /// </summary>
        public bool ShowCheckConnectionMessage()
        {
            while (!IsOnline())
            {
                if (MessageDialogBox.Show(_localizator.GetStringByKey("check_connection_message"), _localizator.GetStringByKey("offline_export_error_caption"),
                    MessageBoxButton.OKCancel, _localizator.GetStringByKey("retry")) != MessageBoxResult.OK)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Asks the account server and waits; the user data, or null, goes to the callback.
        /// </summary>
        public void RequestUserData(string url, string authHeader)
        {
            _onUserDataReceived(ReadUserData(GetResponseBody(url, authHeader).Result), false);
        }

        public async Task RequestUserDataAsync(string url, string authHeader)
        {
            _onUserDataReceived(ReadUserData(await GetResponseBody(url, authHeader)), true);
        }

        #endregion

        #region Private

        private void ShowPage(string uri, Size size, bool modal, int? trialDaysLeft = null)
        {
            // Page script calls in on the browser's thread, so the message goes through the UI thread.
            var settings = new WebBrowserSettings(() => Application.Current.Dispatcher.Invoke(() => ShowCheckConnectionMessage()), SupportRequested, CreateAccountRequested, ForgotPasswordRequested,
                NavigationSettings.UriListToNotifyOnRequest, NavigationSettings.UriListToNotifyOnResponse)
            {
                Title = WebViewConsts.Title,
                IconFile = WebViewConsts.IconFileUri,
                BrowserUri = uri
            };
            if (trialDaysLeft.HasValue)
            {
                settings.JavaScriptList.Add(string.Format(TrialDaysScript, trialDaysLeft.Value));
            }

            Application.Current.Dispatcher.Invoke(() =>
            {
                _webView?.Close();
                _webView = new Seldaza.WebView.Views.WebView
                {
                    DataContext = new WebViewModel(settings),
                    Width = size.Width,
                    Height = size.Height,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen
                };
                if (modal)
                    _webView.ShowDialog();
                else
                    _webView.Show();
            });
        }

        private void OnUriRequested(string uri)
        {
            if (IsListed(NavigationSettings.UriListToExternalOpen, uri))
            {
                System.Diagnostics.Process.Start(uri);
            }
            if (IsListed(NavigationSettings.UriListToCloseOnRequest, uri))
            {
                CloseWebView();
            }
            if (IsListed(NavigationSettings.UriListToNotifyOnRequest, uri))
            {
                Requested?.Invoke(uri);
            }
            if (IsListed(NavigationSettings.UriListService, uri))
            {
                _onServiceUriRequested(uri);
            }
        }

        private static bool IsListed(IEnumerable<string> uriList, string uri)
        {
            return uriList.Contains(uri, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The answer's body, or null when the server cannot be reached or refuses.
        /// </summary>
        private static async Task<string> GetResponseBody(string url, string authHeader)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("Authorization", authHeader);
                    return await client.GetStringAsync(url).ConfigureAwait(false);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The user data of a successful answer whose "signature" entry is the signature of its
        /// other entries, written as key=value pairs ordered by key and joined by '&amp;';
        /// otherwise null.
        /// </summary>
        private UserData ReadUserData(string body)
        {
            try
            {
                var response = JsonConvert.DeserializeObject<WebResponseBody>(body);
                if (response?.Data == null || response.Success != "true" || !response.Data.TryGetValue(SignatureKey, out var signature))
                {
                    return null;
                }

                var signed = string.Join("&", response.Data.Where(entry => entry.Key != SignatureKey).OrderBy(entry => entry.Key, StringComparer.Ordinal)
                    .Select(entry => entry.Key + "=" + entry.Value));
                if (signature != _getSignature(signed))
                {
                    return null;
                }

                return JsonConvert.DeserializeObject<UserData>(JsonConvert.SerializeObject(response.Data));
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion
    }
}
