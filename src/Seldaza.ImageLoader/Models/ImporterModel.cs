/*
 * Imports image files into the shared image collection and keeps the application mode and
 * navigation in step with how many images are loaded. ImportImages filters the paths, drops ones
 * already loaded and applies the subscription model's image limit. It then switches mode, loads
 * previews one at a time through LoaderModel and settles the mode from the final count. AllImages
 * is read and written throughout, and _isLoadCanceled links the SessionCleared subscription to the
 * running load loop.
 */
using MiplProxy;
using Seldaza.ImageLoader.Enums;
using Seldaza.ImageLogic.DataModels;
using Seldaza.ImageLogic.Enums;
using Seldaza.ImageLogic.ImageLogics;
using Seldaza.ImageLogic.ImageLogics.ImageContainer;
using Seldaza.Localization;
using Seldaza.MessageDialog;
using Seldaza.Sounds;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Seldaza.ImageLogic.Events;
using static Seldaza.ImageLogic.Events.CommonEvents.NavigationEvents;
using static Seldaza.ImageLogic.Events.CommonEvents.ImagesListEvents;
using Common.Licensing.Interfaces;
using Common.Licensing.Models;
using Seldaza.ImageLogic.Interfaces;

namespace Seldaza.ImageLoader.Models
{
    public class ImporterModel
    {
        #region Private fields

        private readonly Prism.Events.IEventAggregator _eventAggregator;
        private readonly IGetAllImages _getAllImages;
        private readonly ISetAllImages _setAllImages;
        private readonly ISoundWorker _soundWorker;
        private readonly ISubscribeModel _subscribeModel;
        private readonly EventTrackerModel _eventTrackerModel;

        private LoaderModel _processor;
        /// <summary>
        /// Reset at the start of each load.
        /// </summary>
        private bool _isLoadCanceled;

        #endregion

        /// <summary>
        /// Init comes after _eventAggregator is assigned because it subscribes through it.
        /// </summary>
        public ImporterModel()
        {
            _eventAggregator = Seldaza.ImageLogic.Events.EventContainer.EventInstance.EventAggregator;
            _getAllImages = AllImages.InstanceGet;
            _setAllImages = AllImages.InstanceSet;
            _soundWorker = SoundWorker.Instance;
            _eventTrackerModel = new EventTrackerModel();
            _subscribeModel = LicensingModel.Instance;
            Init();
        }
        /// <summary>
        /// Returns the paths whose preview left an error message; the list is empty when nothing is
        /// new, the limit allows none, or no errors occurred.
        /// </summary>
        public async Task<List<string>> ImportImages(IEnumerable<string> imagePathes, LoadEventEnum loadEvent)
        {
            var result = new List<string>();
            var correctPathes = ImageFileTypes.GetCorrectImagePathes(imagePathes);
            var uniquePathes = RemoveAlreadyLoadedImagesPaths(correctPathes);

            if (!uniquePathes.Any())
            {
                return result;
            }

            // Counted before loading, so the mode reflects the collection as it was when the
            // import began.
            var anyImages = _getAllImages.GetAllFullImages().Any();
            // True when more than one new path remains; together with anyImages it decides
            // single-image versus grid mode.
            var hasSeveralNewImages = uniquePathes.Skip(1).Any();

            // May shorten uniquePathes in place to the number still allowed, while the mode below
            // is decided from the untrimmed count.
            if (!CanProcessImages(ref uniquePathes))
            {
                return result;
            }

            // Single-image mode only when the collection was empty and exactly one path arrived;
            // e.g. one file onto an empty collection gives SingleImage, and one onto an existing
            // image gives MultiImage.
            var newApplicationModeToSet = !anyImages && !hasSeveralNewImages ? ApplicationModesEnum.SingleImage : ApplicationModesEnum.MultiImage;
            if (ApplicationState.Instance.CurrentMode != newApplicationModeToSet)
            {
                ApplicationState.Instance.CurrentMode = newApplicationModeToSet;

                // Navigation to the list happens only on a switch into multi-image mode; single
                // mode is finished by HandleImagesCount.
                if (newApplicationModeToSet == ApplicationModesEnum.MultiImage)
                {
                    _eventAggregator.GetEvent<NavigateToModule>().Publish(NavigateModuleNamesEnum.ImageList);
                }
            }

            _soundWorker.Play(SoundEnum.Drop);//Playing here because it will be appeared with pause when loading images
            result = await LoadImagesAsync(uniquePathes, loadEvent);
            // Runs even after a cancelled load, so the mode is recomputed from whatever the
            // collection holds then.
            HandleImagesCount();

            return result;
        }
        public string GenerateErrorForNotLoadedFiles(IEnumerable<string> paths)
        {
            return _processor.GenerateErrorForNotLoadedFiles(paths);
        }
        #region Private Methods

        private void Init()
        {
            _processor = new LoaderModel();
            // Handled on the publishing thread; the false argument makes Prism hold the subscriber
            // weakly, so the subscription alone does not keep this model alive.
            _eventAggregator.GetEvent<SessionCleared>().Subscribe(OnSessionCleared, Prism.Events.ThreadOption.PublisherThread, false);
        }
        /// <summary>
        /// With no subscription model there is no limit. Otherwise, take a batch limit of 10 with 7
        /// images loaded and 5 new: if the check refuses but sets needsToLoadFewImages, the first 3
        /// paths are kept. With 10 already loaded, none fit and the import stops.
        /// </summary>
        private bool CanProcessImages(ref IEnumerable<string> uniquePaths)
        {
            if (_subscribeModel == null)
            {
                return true;
            }

            var alreadyLoadedImagesCount = _getAllImages.GetAllFullImages().Count();
            var requiredImagesCount = uniquePaths.Count() + alreadyLoadedImagesCount;

            if (!_subscribeModel.CanUserProcessImages(requiredImagesCount, out var needsToLoadFewImages))
            {
                if (!needsToLoadFewImages)
                {
                    return false;
                }

                var maxAvailableCount = _subscribeModel.GetBatchLimit() - alreadyLoadedImagesCount;
                if (maxAvailableCount < 1)
                {
                    return false;
                }

                uniquePaths = uniquePaths.Take(maxAvailableCount).ToList();
            }

            return true;
        }
        /// <summary>
        /// Registers every path and sets the expected total first, then loads previews strictly in
        /// order. Only a full, uncancelled pass reports load statistics to the event tracker.
        /// </summary>
        private async Task<List<string>> LoadImagesAsync(IEnumerable<string> uniquePaths, LoadEventEnum loadEvent)
        {
            var totalCount = 0;
            var notRawImagesCount = 0;
            var rawFilesCountDictionary = new Dictionary<string, int>();
            _isLoadCanceled = false;

            var errorFilePaths = new List<string>();
            
            var imagesCount = _getAllImages.GetAllFullImages().Count() + uniquePaths.Count();
            _setAllImages.SetImagesCount(imagesCount,loadedIsFull:false);

            // Every pending path is added before the first await.
            foreach (var path in uniquePaths)
            {
                 _setAllImages.AddImage(path);
            }
            foreach (var filePath in uniquePaths)
            {
                var fullImage = await _processor.GetPreviewImage(filePath);
                // The cancel check runs after every preview, loaded or failed, so a cleared session
                // gets neither the image nor a count from the old one.
                if (_isLoadCanceled)
                {
                    return errorFilePaths;
                }

                if (fullImage != null)
                {
                    _setAllImages.AddImage(fullImage);
                    totalCount++;

                    // Raw images are tallied per lowercase extension, taken from the image info or
                    // else from the text after the path's last dot; e.g. a path ending ".NEF" with
                    // no stored extension counts under "nef".
                    if (fullImage?.ExifData != null && fullImage.ExifData.IsRaw)
                    {
                        var extension = String.IsNullOrEmpty(fullImage.ImageInfo.Extention) ? filePath.Substring(filePath.LastIndexOf('.') + 1).ToLower() : fullImage.ImageInfo.Extention.ToLower();
                        if (rawFilesCountDictionary.ContainsKey(extension))
                        {
                            rawFilesCountDictionary[extension]++;
                        }
                        else
                        {
                            rawFilesCountDictionary.Add(extension, 1);
                        }
                    }
                    else
                    {
                        notRawImagesCount++;
                    }
                }
                else
                {
                    // A failed file is announced, its entry is found by original path and deleted,
                    // and the expected total drops by one.
                    _eventAggregator.GetEvent<ImageAddFailed>().Publish(filePath);
                    var imageToDelete = _getAllImages.GetAllFullImages().FirstOrDefault(img => img.OriginalUri.OriginalString == filePath);
                    _setAllImages.DeleteImage(imageToDelete);
                    _setAllImages.SetImagesCount(--imagesCount, loadedIsFull: false);
                }

                // Checked for every file, so a file is listed whenever the loader's message is
                // non-empty, even if its image loaded.
                if (!String.IsNullOrEmpty(_processor.ErrorMessage))
                {
                    errorFilePaths.Add(filePath);
                }
            }
            
            _eventTrackerModel.TrackLoadEvent(notRawImagesCount, rawFilesCountDictionary, totalCount);
            return errorFilePaths;
        }
        /// <summary>
        /// Uses exact string equality with each image's original URI text, so paths differing only
        /// in case count as new, and duplicates within the input are all kept.
        /// </summary>
        private IEnumerable<string> RemoveAlreadyLoadedImagesPaths(IEnumerable<string> pathes)
        {
            var result = new List<string>();
            if (pathes == null)
            {
                return result;
            }

            var existingImages = _getAllImages.GetAllFullImages();
            foreach (var path in pathes)
            {
                if (existingImages.All(p => p.OriginalUri.OriginalString != path))
                {
                    result.Add(path);
                }
            }

            return result;
        }

        private void SelectFirstImage()
        {
            var firstImage = _getAllImages.GetAllFullImages().FirstOrDefault();
            if (firstImage != null)
            {
                _setAllImages.SelectImage(firstImage);
            }
        }
        /// <summary>
        /// Resets the count to the actual total. Zero sends the user back to import, one selects
        /// that image in single mode, and two or more keep the mode chosen in ImportImages.
        /// </summary>
        private void HandleImagesCount()
        {
            var imagesCount = _getAllImages.GetAllFullImages().Count();
            _setAllImages.SetImagesCount(imagesCount, loadedIsFull: false);
            switch (imagesCount)
            {
                case 0://Not loaded any image
                    ApplicationState.Instance.CurrentMode = ApplicationModesEnum.Undefined;
                    _eventAggregator.GetEvent<NavigateToModule>().Publish(NavigateModuleNamesEnum.ImportImages);
                    break;
                case 1://Loaded single image
                    ApplicationState.Instance.CurrentMode = ApplicationModesEnum.SingleImage;
                    SelectFirstImage();
                    _eventAggregator.GetEvent<SingleImageLoaded>().Publish();
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Raised on the publisher's thread, inside the clear, so only a clear during a load stops
        /// it; it only sets a flag that the running load loop reads after its next preview.
        /// </summary>
        private void OnSessionCleared()
        {
            _isLoadCanceled = true;
        }
    }
}
