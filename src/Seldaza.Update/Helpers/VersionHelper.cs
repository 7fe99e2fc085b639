/*
 * Gives this assembly's version as major.minor.build and tells whether a version string is newer.
 */
namespace Seldaza.Update.Helpers
{
    #region Using Directives

    using System;

    #endregion

    /// <summary>
    /// This program's version is the one its parts are built with.
    /// </summary>
    public class VersionHelper : IVersionHelper
    {
        private readonly Version _applicationVersion = typeof(VersionHelper).Assembly.GetName().Version;

        public string GetApplicationVersion()
        {
            return $"{_applicationVersion.Major}.{_applicationVersion.Minor}.{_applicationVersion.Build}";
        }

        public bool IsVersionActual(string version)
        {
            return Version.TryParse(version, out var actualVersion) && actualVersion > new Version(GetApplicationVersion());
        }
    }
}
