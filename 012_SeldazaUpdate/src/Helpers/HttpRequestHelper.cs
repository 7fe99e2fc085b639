namespace Seldaza.Update.Helpers
{
    #region Using Directives

    using System;
    using System.IO;
    using System.Net;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Prism.Events;
    using Seldaza.ImageLogic.Events;
    using static Seldaza.ImageLogic.Events.CommonEvents.UpdateEvents;

    #endregion

    /// <summary>
    /// Asks the update server over HTTP: "version.txt" holds the newest version,
    /// "description.txt" what it brings, and "SeldazaSetup.exe" is its installer.
    /// </summary>
    public class HttpRequestHelper : IRequestHelper
    {
        #region Constants

        /// <summary>
        /// Environment setting with the update server's base address; without it the vendor's
        /// server is asked.
        /// </summary>
        public const string ServerAddressSetting = "SELDAZA_UPDATE_SERVER";

        private const string DefaultServerAddress = "https://update.seldaza.example/";
        private const string InstallerFileName = "SeldazaSetup.exe";
        private const int BufferSize = 8192;

        #endregion

        #region Private Fields

        private readonly IEventAggregator _eventAggregator;
        private readonly Uri _serverAddress;

        #endregion

        #region Constructors

        public HttpRequestHelper()
        {
            _eventAggregator = EventContainer.EventInstance.EventAggregator;
            var serverAddress = Environment.GetEnvironmentVariable(ServerAddressSetting);
            _serverAddress = new Uri(string.IsNullOrEmpty(serverAddress) ? DefaultServerAddress : serverAddress.TrimEnd('/') + "/");
        }

        #endregion

        #region Methods

        public string GetActualVersion()
        {
            return GetText("version.txt")?.Trim();
        }

        public string GetUpdateDescription()
        {
            return GetText("description.txt");
        }

        public async Task DownloadApplicationAsync()
        {
            var downloadPath = GetDownloadPath();
            Directory.CreateDirectory(Path.GetDirectoryName(downloadPath));

            using (var client = new HttpClient())
            using (var response = await client.GetAsync(new Uri(_serverAddress, InstallerFileName), HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false))
            {
                response.EnsureSuccessStatusCode();
                _eventAggregator.GetEvent<LoadingStarted>().Publish(response.Content.Headers.ContentLength ?? 0);

                using (var input = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                using (var output = File.Create(downloadPath))
                {
                    var buffer = new byte[BufferSize];
                    long loaded = 0;
                    int read;
                    while ((read = await input.ReadAsync(buffer, 0, buffer.Length).ConfigureAwait(false)) > 0)
                    {
                        await output.WriteAsync(buffer, 0, read).ConfigureAwait(false);
                        loaded += read;
                        _eventAggregator.GetEvent<LoadingProgressChanged>().Publish(loaded);
                    }
                }
            }

            _eventAggregator.GetEvent<LoadingFinished>().Publish();
        }

        public string GetDownloadPath()
        {
            return Path.Combine(Path.GetTempPath(), "Seldaza", InstallerFileName);
        }

        #endregion

        #region Private Methods

        private string GetText(string fileName)
        {
            try
            {
                using (var client = new WebClient())
                {
                    return client.DownloadString(new Uri(_serverAddress, fileName));
                }
            }
            catch (WebException)
            {
                return null;
            }
        }

        #endregion
    }
}
