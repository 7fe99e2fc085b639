/*
 * Fetches update information and the installer from an update server over HTTP, whose base address
 * comes from the environment setting or the built-in default. GetActualVersion and
 * GetUpdateDescription read small text files synchronously through GetText, which turns a
 * WebException into null. DownloadApplicationAsync streams the installer to GetDownloadPath and
 * publishes LoadingStarted with the size, LoadingProgressChanged with the running total, then
 * LoadingFinished. The _downloadCancellation field links the download to the UpdateFinished
 * subscription made in the constructor, so publishing UpdateFinished stops a running download.
 */
namespace Seldaza.Update.Helpers
{
    #region Using Directives

    using System;
    using System.IO;
    using System.Net;
    using System.Net.Http;
    using System.Threading;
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
        /// <summary>
        /// Largest chunk taken per read; one LoadingProgressChanged event is published per chunk
        /// actually read.
        /// </summary>
        private const int BufferSize = 8192;

        #endregion

        #region Private Fields

        private readonly IEventAggregator _eventAggregator;
        private readonly Uri _serverAddress;
        /// <summary>
        /// Set anew by each download and null before the first one, which the ?. in the
        /// UpdateFinished handler allows for; a cancel reaches only the download that set it last.
        /// </summary>
        private CancellationTokenSource _downloadCancellation;

        #endregion

        #region Constructors

        public HttpRequestHelper()
        {
            _eventAggregator = EventContainer.EventInstance.EventAggregator;
            var serverAddress = Environment.GetEnvironmentVariable(ServerAddressSetting);
            _serverAddress = new Uri(string.IsNullOrEmpty(serverAddress) ? DefaultServerAddress : serverAddress.TrimEnd('/') + "/");

            // Heard inside the publish, so a cancel stops the running download at once.
            _eventAggregator.GetEvent<UpdateFinished>().Subscribe(() => _downloadCancellation?.Cancel());
        }

        #endregion

        #region Methods

        public string GetActualVersion()
        {
            // Trimming drops a trailing line break or spaces from the file so only the version
            // text is returned; null from GetText stays null.
            return GetText("version.txt")?.Trim();
        }

        public string GetUpdateDescription()
        {
            // Returned as sent, without trimming; null on the same failures as the version.
            return GetText("description.txt");
        }

        /// <summary>
        /// Stops when the update is finished before the download is; a stopped download leaves no
        /// file and is not reported as loaded.
        /// </summary>
        public async Task DownloadApplicationAsync()
        {
            var downloadPath = GetDownloadPath();
            // The folder may not exist yet; CreateDirectory does nothing when it does.
            Directory.CreateDirectory(Path.GetDirectoryName(downloadPath));
            // The field is replaced before any await, so an UpdateFinished published from this
            // point on cancels this download.
            var token = (_downloadCancellation = new CancellationTokenSource()).Token;

            try
            {
                // ResponseHeadersRead lets GetAsync return once the headers arrive, so the body is
                // read chunk by chunk below rather than buffered whole before the first progress
                // event.
                using (var client = new HttpClient())
                using (var response = await client.GetAsync(new Uri(_serverAddress, InstallerFileName), HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false))
                {
                    // An error status throws HttpRequestException, which the catch below does not
                    // take, so it reaches the awaiting caller before any loading event or file is
                    // made.
                    response.EnsureSuccessStatusCode();
                    // A response without Content-Length is reported as size 0.
                    _eventAggregator.GetEvent<LoadingStarted>().Publish(response.Content.Headers.ContentLength ?? 0);

                    using (var input = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                    using (var output = File.Create(downloadPath))
                    {
                        var buffer = new byte[BufferSize];
                        // Running total; with every read filling the buffer, a 20000-byte
                        // installer publishes 8192, 16384, then 20000.
                        long loaded = 0;
                        int read;
                        while ((read = await input.ReadAsync(buffer, 0, buffer.Length, token).ConfigureAwait(false)) > 0)
                        {
                            await output.WriteAsync(buffer, 0, read, token).ConfigureAwait(false);
                            loaded += read;
                            _eventAggregator.GetEvent<LoadingProgressChanged>().Publish(loaded);
                            // Makes a cancel requested during the progress publish take effect
                            // before another chunk is read or written.
                            token.ThrowIfCancellationRequested();
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // The using blocks have closed the output file by now, so it can be deleted; if
                // the cancel came before File.Create, Delete finds no file and does nothing. An
                // HttpClient timeout throws TaskCanceledException, also an
                // OperationCanceledException, so it ends here the same way.
                File.Delete(downloadPath);
                return;
            }

            _eventAggregator.GetEvent<LoadingFinished>().Publish();
        }

        public string GetDownloadPath()
        {
            // Always the same path under the temp folder, so File.Create in each download
            // overwrites the earlier installer.
            return Path.Combine(Path.GetTempPath(), "Seldaza", InstallerFileName);
        }

        #endregion

        #region Private Methods

        private string GetText(string fileName)
        {
            try
            {
                // WebClient throws WebException both for an unreachable server and for an error
                // status, and both become null; other exceptions still reach the caller.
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
