/*
 * Runs exiftool.exe from the folder of the executing assembly as a hidden child process and turns
 * its text output into booleans. CheckToolExists asks for the version. CopyExifData writes the
 * source image's tags into the target's EXIF group and then calls DeleteOriginal, which removes
 * the backup file exiftool leaves next to the target. All three go through Open, which starts the
 * process, drains standard error and output on two threads into instance fields, and returns both
 * texts joined. Because the process and its output live in shared fields, one instance should run
 * only one call at a time.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Seldaza.ExportDialog.DataModels;
using Seldaza.ImageLogic.Enums;
using Seldaza.ImageLogic.Interfaces;

namespace Seldaza.ExportDialog.Helpers
{
    /// <summary>
    /// A wrapper for ExifTool calls
    /// </summary>
    public class ExifToolWrapper
    {
        /// <summary>
        /// CheckToolExists
        /// </summary>
        /// <returns></returns>
        public bool CheckToolExists()
        {
            var commandLine = new StringBuilder();
          
            string dir = GetAppPath();
            // The tool is looked for and run in the assembly folder, whatever the working
            // directory.
            string toolPath = string.Format("{0}/exiftool.exe", dir);
            commandLine.Append("-ver");

            string ret = "";

            // If the file is absent, false is returned before any process is started.
            if (!File.Exists(toolPath))
            {
                return false;
            }

            // Any failure to start or read the tool is swallowed and leaves ret empty, so the
            // length check below then returns false.
            try
            {
                ret = Open(toolPath, commandLine.ToString());
            }
            catch (Exception)
            {
            }

            // Output shorter than four characters counts as no working tool; any longer output,
            // such as a version line, counts as success.
            if (ret.Length < 4)
                return false;

            return true;
        }

        /// <summary>
        /// CopyExifData
        /// </summary>
        /// <param name="sourceImage"></param>
        /// <param name="targetImage"></param>
        /// <returns></returns>
        public bool CopyExifData(string sourceImage, string targetImage)
        {
            var commandLine = new StringBuilder();
            string dir = GetAppPath();
            string toolPath = string.Format("{0}/exiftool.exe", dir);
            // The source and target paths are each wrapped in quotes, so paths with spaces stay
            // single arguments.
            commandLine.Append("-tagsfromfile ");
            commandLine.Append(string.Format("\"{0}\" \"-all:all>exif:all\" ", sourceImage));
            commandLine.Append(string.Format("\"{0}\"", targetImage));

            string ret = Open(toolPath, commandLine.ToString());

            // Success is judged only by the absence of the word Error in the combined output, not
            // by the exit code.
            if (ret.Contains("Error"))
                return false;

            // The copy's result depends on also removing the backup that exiftool made of the
            // target.
            return DeleteOriginal(targetImage);
        }

        /// <summary>
        /// DeleteOriginal
        /// </summary>
        /// <param name="targetImage"></param>
        /// <returns></returns>
        public bool DeleteOriginal(string targetImage)
        {
            var commandLine = new StringBuilder();

            string dir = GetAppPath();
            string toolPath = string.Format("{0}/exiftool.exe", dir);
            commandLine.Append("-delete_original! ");
            commandLine.Append(string.Format("\"{0}\"", targetImage));

            string ret = Open(toolPath, commandLine.ToString());

            if (ret.Contains("Error"))
                return false;

            return true;
        }

        /// <summary>
        /// GetAppPath
        /// </summary>
        /// <returns></returns>
        private string GetAppPath()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        private string _stdOut ;
        private string _stdErr ;
        private ProcessStartInfo _psi;
        private Process _activeProcess;

        /// <summary>
        /// Thread_ReadStandardError
        /// </summary>
        private void Thread_ReadStandardError()
        {
            if (_activeProcess != null)
                _stdErr = _activeProcess.StandardError.ReadToEnd();
        }

        /// <summary>
        /// Thread_ReadStandardOut
        /// </summary>
        private void Thread_ReadStandardOut()
        {
            if (_activeProcess != null)
                _stdOut = _activeProcess.StandardOutput.ReadToEnd();
        }

        private string Open(string fileName, string arguments)
        {
            _psi = new ProcessStartInfo(fileName, arguments)
            {
                CreateNoWindow = true,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };

            // Both pipes are read on their own threads while the process runs, so a full output
            // buffer cannot block the child while WaitForExit waits.
            Thread stdErrThread = new Thread(Thread_ReadStandardError);
            Thread stdOutThread = new Thread(Thread_ReadStandardOut);

            _activeProcess = Process.Start(_psi);

            if (_psi.RedirectStandardError) stdErrThread.Start();
            if (_psi.RedirectStandardOutput) stdOutThread.Start();

            _activeProcess.WaitForExit();

            // Joining after exit ensures both ReadToEnd calls have finished before the fields are
            // read.
            stdErrThread.Join();
            stdOutThread.Join();

            _activeProcess.Close();

            // Standard output comes first, then error text; a null field concatenates as empty.
            return _stdOut + _stdErr;
        }
    }

}
