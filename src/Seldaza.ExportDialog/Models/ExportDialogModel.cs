/*
 * Performs the export behind the dialog. It supplies the selected image's folder, name and size to
 * the dialog, runs single or batch exports through ExportHelper, and reports progress, navigation
 * and completion as Prism events. The constructor subscribes to the show-dialog and
 * export-cancelled events: the first records whether the selected image has a processed image and
 * raises InitDialog, and the second cancels the current token source and ends the export. Each
 * export run creates a new token source, so a cancel reaches only the latest run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using Common.Licensing.Models;
using Seldaza.ExportDialog.DataModels;
using Seldaza.ExportDialog.Helpers;
using Seldaza.ImageLogic.Enums;
using Seldaza.ImageLogic.ImageLogics;
using ImageContainer = Seldaza.ImageLogic.ImageLogics.ImageContainer;
using Seldaza.ImageLogic.Interfaces;
using Seldaza.Localization;
using Seldaza.ExportDialog.DialogContainer;
using MiplProxy;
using Seldaza.ExportImages.Models;
using Common.Licensing.Interfaces;
using Seldaza.ImageLogic.Events;
using Seldaza.ExportDialog.ViewModels;
using System.Drawing;
using System.Threading;
using static Seldaza.ImageLogic.Events.CommonEvents.ExportEvents;
using static Seldaza.ImageLogic.Events.CommonEvents.NavigationEvents;
using Prism.Events;

namespace Seldaza.ExportDialog.Models
{
    /// <summary>
    /// All data handling and adequate logic is placed here using export event aggregation.
    /// </summary>
    public class ExportDialogModel
    {
        /// <summary>
        /// Replaced at the start of every export. OnExportCancelled cancels whichever source is
        /// current, and the export code checks it after each awaited export.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        protected readonly IEventAggregator _eventAggregator;
        protected readonly ILocalizator _localizator;
        protected readonly ISubscribeModel _subscribeModel;
        protected readonly EventTrackerModel _eventTrackerModel;
        /// <summary>
        /// Raised with the selection mode each time the show-dialog event arrives; nothing happens
        /// if it is unset.
        /// </summary>
        public Action<ImageSelectionEnum> InitDialog;
        /// <summary>
        /// Invoked without a null check the first time a batch target file already exists, so it
        /// has to be set before a batch can reach an existing file.
        /// </summary>
        public Func<ExistingFileAction> RequestOverwrite;
        /// <summary>
        /// True only when the selected image had a processed image at the moment the show-dialog
        /// event was handled.
        /// </summary>
        private bool _isNewImageFullExist;

        public ExportDialogModel()
        {
            _eventAggregator = EventContainer.EventInstance.EventAggregator;
            _localizator = new Localizator();
            _eventTrackerModel = new EventTrackerModel();
            _subscribeModel = LicensingModel.Instance;
            Init();
        }

        /// <summary>
        /// Check is image exist for export usage
        /// </summary>
        /// <returns></returns>
        public bool CanExecuteExportImage()
        {
            return _isNewImageFullExist;
        }

        /// <summary>
        /// Get path to current file for export usage
        /// </summary>
        /// <returns>Path</returns>
        public string GetPathToFile()
        {
            var path = string.Empty;

            var fullImage = ImageContainer.AllImages.InstanceGet.GetSelectedFullImage();
            if(fullImage != null)
            { 
                // The folder comes from the original URI, while GetFileName uses
                // ImageInfo.FileName; both return an empty string when nothing is selected.
                path = Path.GetDirectoryName(fullImage.OriginalUri.OriginalString);
            }

            return path;
        }

        /// <summary>
        /// Get file without neccary extension for export usage
        /// </summary>
        /// <returns>File name</returns>
        public string GetFileName()
        {
            var fileName = string.Empty;

            var fullImage = ImageContainer.AllImages.InstanceGet.GetSelectedFullImage();
            if (fullImage != null)
            {
                fileName = Path.GetFileNameWithoutExtension(fullImage.ImageInfo.FileName);
            }

            return fileName;
        }

        /// <summary>
        /// Get output image size for export usage
        /// </summary>
        /// <returns>Size model</returns>
        public System.Drawing.Size GetImageSize()
        {
            var selectedFullImage = ImageContainer.AllImages.InstanceGet.GetSelectedFullImage();
            if (selectedFullImage != null)
            {
                return new System.Drawing.Size(selectedFullImage.ImageInfo.Width, selectedFullImage.ImageInfo.Height);
            }

            // With no selection, a 1×1 size is returned rather than zero.
            return new System.Drawing.Size(width: 1, height: 1);
        }

        /// <summary>
        /// Close export settings dialog and set editor state by export usage
        /// </summary>
        /// <param name="isApplied">Flag for callback dialog results</param>
        public void CloseDialog(bool isApplied)
        {
            // The view is closed before HideExportDialogEvent carries the result. On a cancel the
            // main content is also hidden.
            ExportSettingDialog.CloseDialog();
            _eventAggregator.GetEvent<HideExportDialogEvent>().Publish(isApplied);

            if (!isApplied)
            {
                _eventAggregator.GetEvent<HideMainContent>().Publish();
            }
        }

        /// <summary>
        /// Export selected new image to new path using export settings selected by user
        /// </summary>
        /// <param name="filePath">Result image path</param>
        /// <param name="width">Result image width</param>
        /// <param name="height">Result image height</param>
        /// <param name="settings">Export settings</param>
        public async void ExportImage(
            string filePath, 
            int width, 
            int height, 
            ExportSettings settings)
        {
            // This method is async void, so the caller returns at the first await and does not
            // receive exceptions from ExportAsync.
            string exportMessage = _localizator.GetStringByKey("exporting_image");

            _cancellationTokenSource = new CancellationTokenSource();

            _eventAggregator.GetEvent<NavigateToModule>().Publish(NavigateModuleNamesEnum.WaitExport);
            // Progress goes from 0 of 1 to 1 of 1 around the single export, and the second step is
            // sent even after a cancel.
            NotifyProgress(exportMessage, 0, 1, true);

            var selectedImage = ImageContainer.AllImages.InstanceGet.GetSelectedFullImage();
            var resultSize = new System.Drawing.Size(width: width, height: height);

            string directory = System.IO.Path.GetDirectoryName(filePath);

            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            // The EXIF items are copied into a new list, so the export gets its own list rather
            // than the image's collection.
            ExportHelperParameters parameters = new ExportHelperParameters
            {
                FilePath = filePath,
                ResultSize = resultSize,
                AdditionalSettings = settings,
                ExifPropertyItems = new List<ExifPropertyItem>(selectedImage.ExifPropertyItems)
            };

            await ExportHelper.ExportAsync(selectedImage, _cancellationTokenSource.Token, parameters);
            
            NotifyProgress(exportMessage, 1, 1, true);

            // After a cancel, OnExportCancelled has already published the finish and hide events,
            // so no completion screen or tracking follows.
            if (_cancellationTokenSource.IsCancellationRequested)
            {
                return;
            }

            _eventAggregator.GetEvent<NavigateToModule>().Publish(NavigateModuleNamesEnum.ExportComplete);

            var dictionaryExportingTypes = new Dictionary<string, int>();

            // The image's own extension, lower-cased, is tracked. If it is empty, the text after
            // the last dot of the target path is used, so C:\out\photo.JPG gives jpg; with no dot,
            // LastIndexOf gives -1 and the whole path is taken.
            string ext = string.IsNullOrEmpty(selectedImage.ImageInfo.Extention) ? 
                filePath.Substring(filePath.LastIndexOf('.') + 1).ToLower() : 
                selectedImage.ImageInfo.Extention.ToLower();

            dictionaryExportingTypes.Add(ext, 1);

            _eventTrackerModel.TrackLoadEvent(
                exportTargetEnum: ExportTypeEnum.File, 
                filesExtentionCountDictionary: dictionaryExportingTypes, 
                totalCount: 1);
        }

        /// <summary>
        /// Export all opened images to new directory using export settings selected by user
        /// </summary>
        /// <param name="directory">Result directory</param>
        /// <param name="extension">File extension</param>
        public void ExportAllImages(
            string directory, 
            string extension, 
            ExportSettings settings)
        {
            // The container's images are copied into a new list, so the batch runs over a fixed
            // set.
            var list = new List<IFullImage>(ImageContainer.AllImages.InstanceGet.GetAllFullImages());
            ExportImages(directory: directory, extension: extension, settings: settings, list: list);
        }

        /// <summary>
        /// Export checked images to new directory using export settings selected by user
        /// </summary>
        /// <param name="directory">Result directory</param>
        /// <param name="extension">File extension</param>
        public void ExportCheckedImages(
            string directory, 
            string extension, 
            ExportSettings settings)
        {
            var list = new List<IFullImage>(ImageContainer.AllImages.InstanceGet.GetCheckedFullImages());
            ExportImages(directory: directory, extension: extension, settings: settings, list: list);
        }

        /// <summary>
        /// This method is async void, so ExportAllImages and ExportCheckedImages return as soon as
        /// the first export is awaited.
        /// </summary>
        private async void ExportImages(
            string directory, 
            string extension, 
            ExportSettings settings,
            IEnumerable<IFullImage> list)
        {
            _cancellationTokenSource = new CancellationTokenSource();
            _eventAggregator.GetEvent<NavigateToModule>().Publish(NavigateModuleNamesEnum.WaitExport);

            // When the licensing model allows only non-RAW export, images whose extension is in
            // the RAW type list are dropped before the limit check.
            if (_subscribeModel.CanExportNotRawOnly())
            {
                var imagesExtentions = ImageFileTypes.GetExtensionsWithoutPoint(ImageFileTypeEnum.RAW).ToList();
                list = list.Where(x => !imagesExtentions.Contains(x.GetFileExtention())).ToList();
            }

            // The licensing model can replace or shorten the list through ref. The count is taken
            // after both filters and drives the messages, progress and tracking.
            _subscribeModel.CheckImagesLimit(ref list);

            int count = list.Count();

            // An empty list ends the export here and leaves the wait screen, with no progress
            // shown and no tracking.
            if (count == 0)
            {
                _eventAggregator.GetEvent<ExportFinished>().Publish();
                _eventAggregator.GetEvent<HideMainContent>().Publish();
                return;
            }

            int current = 0;
            string loadingMessage = count == 1
                ? _localizator.GetStringByKey("loading_image")
                : _localizator.GetStringByKey("loading_images");
            // These flags remember the user's first answer. Once either is set, later images skip
            // the existence check and the prompt.
            bool needRename = false;
            bool needReplace = false;
            NotifyProgress(loadingMessage, current, count, true);
            var dictionaryExportingTypes = new Dictionary<string, int>();
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            _eventAggregator.GetEvent<NavigateToModule>().Publish(NavigateModuleNamesEnum.WaitExport);

            foreach (var image in list)
            {
                // Batch images get a 0×0 ResultSize rather than a size chosen in the dialog.
                var resultSize = new System.Drawing.Size(0, 0);

                string fname = Path.GetFileNameWithoutExtension(image.ImageInfo.FileName);
                // The extension is appended as given, so it must include its dot: D:\out,
                // IMG_1.CR2 and .jpg give D:\out\IMG_1.jpg.
                string filePath = $"{directory}\\{fname}{extension}";

                if (!needRename && !needReplace && File.Exists(filePath))
                {
                    var action = RequestOverwrite();
                    switch (action)
                    {
                        case ExistingFileAction.Cancel:
                            // Cancel returns to the single-image view or the import view,
                            // depending on the application mode, publishes ExportFinished and
                            // stops. Images already exported in this batch stay on disk, and no
                            // tracking happens.
                            var navigate = ApplicationState.Instance.CurrentMode == ApplicationModesEnum.SingleImage
                                ? NavigateModuleNamesEnum.ImageView
                                : NavigateModuleNamesEnum.ImportImages;
                            _eventAggregator.GetEvent<NavigateToModule>().Publish(navigate);
                            _eventAggregator.GetEvent<ExportFinished>().Publish();
                            return;
                        // Rename sends this image and every later one through GetNewFilePath, even
                        // when their plain name is free, so IMG_1.jpg becomes IMG_1_2.jpg.
                        case ExistingFileAction.Rename:
                            needRename = true;
                            break;
                        // Overwrite keeps the plain path for this image and every later one.
                        case ExistingFileAction.Overwrite:
                            needReplace = true;
                            break;
                    }
                }

                if (needRename)
                {
                    filePath = GetNewFilePath(directory, fname, extension);
                }

                var parameters = new ExportHelperParameters
                {
                    FilePath = filePath,
                    ResultSize = resultSize,
                    AdditionalSettings = settings,
                    ExifPropertyItems = new List<ExifPropertyItem>(image.ExifPropertyItems)
                };

                // A cancel stops the loop once the current image's export returns; files already
                // exported stay on disk.
                await ExportHelper.ExportAsync(image, _cancellationTokenSource.Token, parameters);

                if (_cancellationTokenSource.IsCancellationRequested)
                {
                    break;
                }

                // Progress and the per-extension counts advance only after an export that was not
                // cancelled. The key is the source image's extension, so two images of one type
                // and one of another give counts of 2 and 1.
                NotifyProgress(loadingMessage, ++current, count, true);

                string currentExtension = image.GetFileExtention();

                if (dictionaryExportingTypes.ContainsKey(currentExtension))
                {
                    dictionaryExportingTypes[currentExtension]++;
                }
                else
                {
                    dictionaryExportingTypes.Add(currentExtension, 1);
                }
            }

            // Tracking and the completion screen happen only if the batch was not cancelled.
            if (!_cancellationTokenSource.IsCancellationRequested)
            {
                _eventAggregator.GetEvent<NavigateToModule>().Publish(NavigateModuleNamesEnum.ExportComplete);

                // totalCount is the filtered count, not the number of extension entries.
                _eventTrackerModel.TrackLoadEvent(
                    exportTargetEnum: ExportTypeEnum.File, 
                    filesExtentionCountDictionary: dictionaryExportingTypes, 
                    totalCount: count);
            }
        }

        /// <summary>
        /// Method that waits for editor closing to hide export settings dialog
        /// </summary>
        public void OnViewClosing()
        {
            // Publishing the show-dialog event with None runs this model's own handler again,
            // which re-reads the selected image and raises InitDialog with None.
            _eventAggregator.GetEvent<ShowExportDialogEvent>().Publish(ImageSelectionEnum.None);

            _eventAggregator.GetEvent<ShowMainContent>().Publish();
        }

        /// <summary>
        /// Event aggregation for dialog usage
        /// </summary>
        private void Init()
        {
            _isNewImageFullExist = false;

            // With keepSubscriberReferenceAlive set to false, Prism holds these handlers weakly,
            // so they stop once this model is collected. Both run on the UI thread.
            _eventAggregator.GetEvent<ShowExportDialogEvent>().Subscribe(OnShowExportDialogEvent, ThreadOption.UIThread, false);

            _eventAggregator.GetEvent<ExportCancelled>().Subscribe(OnExportCancelled, ThreadOption.UIThread, false);
        }

        private void OnExportCancelled()
        {
            // The null-conditional covers a cancel that arrives before any export has created a
            // token source.
            _cancellationTokenSource?.Cancel();
            _eventAggregator.GetEvent<ExportFinished>().Publish();
            _eventAggregator.GetEvent<HideMainContent>().Publish();
        }

        private void OnSelectedNewImageFullChanged(BitmapSource bitmapSource)
        {
            _isNewImageFullExist = bitmapSource != null;
        }

        private void RaiseInitDialog(ImageSelectionEnum imageSelectionMode)
        {
            InitDialog?.Invoke(imageSelectionMode);
        }

        private void OnShowExportDialogEvent(ImageSelectionEnum imageSelectionMode)
        {
            // The dialog is modal, so the selected image and its processed image are those it
            // was opened on.
            OnSelectedNewImageFullChanged(ImageContainer.AllImages.InstanceGet.GetSelectedFullImage()?.NewImage);
            RaiseInitDialog(imageSelectionMode);
        }

        private void NotifyProgress(string progressOperation, int current, int allCount, bool progressVisible = true)
        {
            // A zero total sends no progress update.
            if (allCount > 0)
            {
                SetProgresInfoState(new ProgressInfoState(progressVisible, progressOperation, current, allCount));
            }
        }

        /// <summary>
        /// Generate new file path to image with suffix "_[number]" as an analog of a version 
        /// Uses for the exporting several images with the same file name
        /// </summary>
        /// <param name="path">Directory path</param>
        /// <param name="fileName">File name without extension</param>
        /// <param name="extension">file extension</param>
        /// <returns></returns>
        private string GetNewFilePath(string path, string fileName, string extension)
        {
            string filePath;
            // Suffixes _2 to _99 are tried in order: with photo_2.jpg taken and photo_3.jpg free,
            // the result is dir\photo_3.jpg. If all 98 are taken, the _2 path is returned.
            int number = 2;

            while (number < 100)
            {
                filePath = $"{ path }\\{ fileName }_{ number }{ extension }";
                if (File.Exists(filePath))
                {
                    ++number;
                }
                else
                {
                    return filePath;
                }
            }

            return $"{ path }\\{ fileName }_2{ extension }";
        }

        private void SetProgresInfoState(ProgressInfoState progresInfoState)
        {
            _eventAggregator.GetEvent<Seldaza.ImageLogic.Events.CommonEvents.ProgressOperationEvents.ProgressInfoChangedEvent>().Publish(progresInfoState);
        }
    }
}
