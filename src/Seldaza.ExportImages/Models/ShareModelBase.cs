/*
 * Provides the shared services for share models. The Prism event aggregator and the image list
 * come from singletons, and a loader supplies export bitmaps. Subclasses call the protected
 * helpers to list images, load downscaled bitmaps, encode them to bytes and report progress.
 * Progress reaches the UI only as a ProgressInfoChangedEvent.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Seldaza.ImageLoader.Models;
using Seldaza.ImageLogic.Enums;
using Seldaza.ImageLogic.Events;
using Seldaza.ImageLogic.Events.CommonEvents;
using static Seldaza.ImageLogic.Events.CommonEvents.ProgressOperationEvents;
using Seldaza.ImageLogic.ImageLogics;
using Seldaza.ImageLogic.ImageLogics.ImageContainer;
using Prism.Events;
using System.Collections.Generic;
using System.Threading;
using Seldaza.ImageLogic.Interfaces;
using System.IO;

namespace Seldaza.ExportImages.Models
{
    abstract class ShareModelBase
    {
        private LoaderModel _imageLoaderModel;

        private readonly IGetAllImages _getAllImages;

        protected readonly IEventAggregator _eventAggregator;

        public ShareModelBase()
        {
            _eventAggregator = EventContainer.EventInstance.EventAggregator;
            _getAllImages = AllImages.InstanceGet;
            Init();
        }

        protected void NotifyProgress(string progressOperation, int current, int allCount, bool progressVisible = true)
        {
            // When allCount is zero or negative, nothing is published.
            if (allCount > 0)
            {
                SetProgresInfoState(new ProgressInfoState(progressVisible, progressOperation, current, allCount));
            }
        }

        protected IEnumerable<IFullImage> GetAllImages()
        {
            return _getAllImages.GetAllFullImages();
        }

        protected async Task<BitmapSource> GetExportBitmapSource(string filePath, CancellationToken token)
        {
            return await _imageLoaderModel.GetExportBitmapSource(filePath, token);
        }

        protected async Task<BitmapSource> GetExportBitmapSource(string filePath, int maxCompressImage, CancellationToken token)
        {
            return await _imageLoaderModel.GetExportBitmapSource(filePath, maxCompressImage, token);
        }

        /// <summary>
        /// Returns null when the source is not a BitmapSource. Each call adds a frame to the
        /// encoder and saves it, so every call needs a new encoder; EncodeImage passes one each
        /// time.
        /// </summary>
        protected byte[] ImageSourceToBytes(BitmapEncoder encoder, ImageSource imageSource)
        {
            byte[] bytes = null;

            var bitmapSource = imageSource as BitmapSource;

            if (bitmapSource != null)
            {
                encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
                using (var stream = new MemoryStream())
                {
                    encoder.Save(stream);
                    bytes = stream.ToArray();
                }
            }

            return bytes;
        }

        /// <summary>
        /// Init runs from the base constructor, so the loader exists before any subclass
        /// constructor body runs.
        /// </summary>
        private void Init()
        {
            _imageLoaderModel = new LoaderModel();
        }

        private void SetProgresInfoState(ProgressInfoState progresInfoState)
        {
            _eventAggregator.GetEvent<ProgressInfoChangedEvent>().Publish(progresInfoState);
        }
    }
}
