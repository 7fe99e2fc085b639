namespace Seldaza.Update.Helpers
{
    #region Using Directives

    using System.Threading.Tasks;

    #endregion

    public interface IRequestHelper
    {
        /// <summary>
        /// The newest version on the update server, or null when it cannot be had.
        /// </summary>
        string GetActualVersion();

        string GetUpdateDescription();

        /// <summary>
        /// Downloads the newest installer, publishing LoadingStarted, LoadingProgressChanged and
        /// LoadingFinished; UpdateFinished stops it.
        /// </summary>
        Task DownloadApplicationAsync();

        /// <summary>
        /// Where the installer is downloaded to.
        /// </summary>
        string GetDownloadPath();
    }
}
