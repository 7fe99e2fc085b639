namespace Seldaza.Update.Helpers
{
    public interface IVersionHelper
    {
        /// <summary>
        /// This program's version as "major.minor.build".
        /// </summary>
        string GetApplicationVersion();

        /// <summary>
        /// True when the given version is newer than this program's.
        /// </summary>
        bool IsVersionActual(string version);
    }
}
