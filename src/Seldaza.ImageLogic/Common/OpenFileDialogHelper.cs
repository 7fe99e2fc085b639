/*
 * Builds a Windows Forms open-file dialog that starts with an empty file name and directory, only
 * accepts files that exist, and lets the user pick several at once. Its filter text comes from
 * ImageFileTypes.GetExtensionFilterForOpenFileDialog.
 */
using System.Windows.Forms;
using Seldaza.ImageLogic.ImageLogics;
using Seldaza.ImageLogic.ImageLogics.ImageContainer;

namespace Seldaza.ImageLogic.Common
{
    /// <summary>
    /// Helper class for OpenFileDialog setup and creation
    /// </summary>
    public class OpenFileDialogHelper
    {
        /// <summary>
        /// Create OpenFileDialog instance
        /// </summary>
        public static OpenFileDialog CreateOpenFileDialog()
        {
            // Because Multiselect is on, callers should read every picked path from FileNames and
            // not only FileName.
            var openFileDlg = new OpenFileDialog
            {
                AddExtension = true,
                Filter = ImageFileTypes.GetExtensionFilterForOpenFileDialog(),
                InitialDirectory = string.Empty,
                FileName = string.Empty,
                CheckFileExists = true,
                Multiselect = true
            };
            return openFileDlg;
        }
    }
}
