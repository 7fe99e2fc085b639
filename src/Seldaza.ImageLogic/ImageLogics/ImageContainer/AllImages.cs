using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Events;
using Seldaza.ImageLogic.DataModels;
using Seldaza.ImageLogic.Events;
using Seldaza.ImageLogic.Interfaces;
using static Seldaza.ImageLogic.Events.CommonEvents.ImagesListEvents;

namespace Seldaza.ImageLogic.ImageLogics.ImageContainer
{
    /// <summary>
    /// The image session: one list of images, read through InstanceGet and changed through
    /// InstanceSet; each change publishes the ImagesListEvents that fit it.
    /// </summary>
    public class AllImages : IGetAllImages, ISetAllImages
    {
        #region Fields

        private static readonly AllImages _instance = new AllImages();

        private readonly List<IFullImage> _images = new List<IFullImage>();
        private readonly IEventAggregator _eventAggregator = EventContainer.EventInstance.EventAggregator;
        private IFullImage _selectedImage;
        private int _imagesCount;

        #endregion

        #region Properties

        public static IGetAllImages InstanceGet => _instance;

        public static ISetAllImages InstanceSet => _instance;

        #endregion

        #region IGetAllImages

        public IEnumerable<IFullImage> GetAllFullImages()
        {
            lock (_images)
                return _images.ToList();
        }

        public IEnumerable<IFullImage> GetCheckedFullImages()
        {
            return GetAllFullImages().Where(image => image.IsChecked).ToList();
        }

        public IFullImage GetSelectedFullImage()
        {
            return _selectedImage;
        }

        /// <summary>
        /// The count last announced through SetImagesCount.
        /// </summary>
        public int GetImagesCount()
        {
            return _imagesCount;
        }

        public int GetCheckedImagesCount()
        {
            return GetCheckedFullImages().Count();
        }

        public bool IsCollectionEmpty()
        {
            return !GetAllFullImages().Any();
        }

        public IEnumerable<string> GetAllImagesExtentions()
        {
            return GetAllFullImages().Select(image => image.GetFileExtention()).ToList();
        }

        public IEnumerable<string> GetCheckedImagesExtentions()
        {
            return GetCheckedFullImages().Select(image => image.GetFileExtention()).ToList();
        }

        #endregion

        #region ISetAllImages

        public void ClearSession()
        {
            lock (_images)
                _images.Clear();
            _selectedImage = null;
            _imagesCount = 0;
            _eventAggregator.GetEvent<SessionCleared>().Publish();
            _eventAggregator.GetEvent<ImagesCountChangedEvent>().Publish();
        }

        /// <summary>
        /// Clears the checks and shows the last selected image again.
        /// </summary>
        public void StartOver()
        {
            UncheckAllImages();
            if (_selectedImage != null)
                _eventAggregator.GetEvent<SelectedImageChangedEvent>().Publish(_selectedImage);
        }

        /// <summary>
        /// Replaces the placeholder with the same path, or adds the image at the end.
        /// </summary>
        public void AddImage(IFullImage image)
        {
            lock (_images)
            {
                var index = _images.FindIndex(existing => existing.OriginalUri == image.OriginalUri);
                if (index < 0)
                    _images.Add(image);
                else
                    _images[index] = image;
            }
            if (_selectedImage != null && _selectedImage.OriginalUri == image.OriginalUri)
                SelectImage(image);
            _eventAggregator.GetEvent<ImageAddFinished>().Publish(image);
        }

        /// <summary>
        /// Adds a placeholder for the file, shown until its preview arrives.
        /// </summary>
        public void AddImage(string imagePath)
        {
            AddImage(new FullImage { OriginalUri = new Uri(imagePath), ImageInfo = new ImageInfo() });
        }

        public void SelectImage(IFullImage fullImage)
        {
            _selectedImage = fullImage;
            _eventAggregator.GetEvent<SelectedImageChangedEvent>().Publish(fullImage);
        }

        public void DeleteImage(IFullImage fullImage)
        {
            if (fullImage == null)
                return;
            lock (_images)
                _images.Remove(fullImage);
            if (_selectedImage == fullImage)
                _selectedImage = null;
            _eventAggregator.GetEvent<ImageRemove>().Publish(fullImage);
        }

        public void SetImagesCount(int imagesCount, bool loadedIsFull = false)
        {
            _imagesCount = imagesCount;
            _eventAggregator.GetEvent<ImagesCountChangedEvent>().Publish();
        }

        public void CheckRange(int startIndex, int finishIndex)
        {
            var images = GetAllFullImages().ToList();
            for (var i = Math.Max(startIndex, 0); i <= finishIndex && i < images.Count; i++)
                images[i].IsChecked = true;
        }

        public void UncheckAllImages()
        {
            foreach (var image in GetAllFullImages())
                image.IsChecked = false;
        }

        #endregion
    }
}
