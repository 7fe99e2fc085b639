/*
 * Decides, before an export starts, whether a target that needs the network can go ahead. A single
 * lazily created instance holds a localizer. CheckExportType tests connectivity only for the
 * Facebook, Twitter and Dropbox targets. When offline, it loops on a three-button dialog until the
 * user saves to disk or cancels, or retries after a connection has come back. Every other target
 * is returned unchanged without any check.
 */
using Seldaza.ImageLogic.Enums;
using Seldaza.Localization;
using Seldaza.MessageDialog;
using System.Net.NetworkInformation;
using System.Windows;

namespace Seldaza.ExportImages.Helper
{
    public class ExportHelper
    {
        private readonly ILocalizator _localizator;

        /// <summary>
        /// Double-checked lazy creation: the outer null test skips the lock once the instance
        /// exists, and the inner test under syncRoot stops two threads that both saw null from each
        /// building one.
        /// </summary>
        public static ExportHelper Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (syncRoot)
                    {
                        if (_instance == null)
                        {
                            _instance = new ExportHelper();
                        }
                    }
                }

                return _instance;
            }
        }

        private ExportHelper()
        {
            _localizator = new Localizator();
        }

        public ExportTypeEnum CheckExportType(ExportTypeEnum exportType)
        {
            if ((exportType == ExportTypeEnum.Facebook || exportType == ExportTypeEnum.Twitter || exportType == ExportTypeEnum.Dropbox)
             && !IsInternetConnected())
            {
                string message = _localizator.GetStringByKey("offline_export_error_message");
                string caption = _localizator.GetStringByKey("offline_export_error_caption");

                MessageBoxResult result = MessageDialogBox.Show(message, caption, MessageBoxButton.YesNoCancel,
                                                                cancelButtonText: _localizator.GetStringByKey("cancel"),
                                                                noButtonText: _localizator.GetStringByKey("retry"),
                                                                yesButtonText: _localizator.GetStringByKey("save_to_disk"));
                // The retry button maps to No. Each retry tests the network first and returns the
                // requested target as soon as it is up; otherwise the same dialog is shown again,
                // so the loop ends only on another button or a restored connection.
                while (result == MessageBoxResult.No)
                {
                    if (IsInternetConnected())
                    {
                        return exportType;
                    }

                    result = MessageDialogBox.Show(message, caption, MessageBoxButton.YesNoCancel,
                                                   cancelButtonText: _localizator.GetStringByKey("cancel"),
                                                   noButtonText: _localizator.GetStringByKey("retry"),
                                                   yesButtonText: _localizator.GetStringByKey("save_to_disk"));
                }

                if (result == MessageBoxResult.Cancel)
                {
                    return ExportTypeEnum.Cancel;
                }

                // Reached for Yes (save to disk) and for any other result that is neither No nor
                // Cancel, so the export falls back to writing files.
                return ExportTypeEnum.File;
            }

            return exportType;
        }

        private bool IsInternetConnected()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }

        #region Singleton

        private static object syncRoot = new object();
        private static ExportHelper _instance;

        #endregion
    }
}
