using System.IO;

namespace Seldaza.ImageLogic.Helpers
{
    public static class PathHelper
    {
        /// <summary>
        /// Returns the folder path ending in one directory separator, so a file name can be
        /// appended to it.
        /// </summary>
        public static string GetNormalizedFolderPath(string folderPath)
        {
            return folderPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }
    }
}
