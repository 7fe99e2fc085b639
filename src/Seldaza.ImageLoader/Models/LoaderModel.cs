/*
 * Async layer over ImageLoaderModel. Each public method wraps one synchronous ImageLoaderModel
 * call in Load, which runs it on the thread pool and turns its outcome into a result plus
 * ErrorMessage. On success ErrorMessage is null, and a cancellation returns null with ErrorMessage
 * still null. Any other exception returns null with the exception text. A null result without an
 * exception gets the localized default text. ErrorMessage is instance state and reflects the last
 * Load that set it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using Seldaza.ImageLoader.DataModels;
using Seldaza.ImageLogic.Consts;
using Seldaza.ImageLogic.DataModels;
using Seldaza.ImageLogic.Events;
using Prism.Events;

namespace Seldaza.ImageLoader.Models
{
    public class LoaderModel
    {
        protected readonly IEventAggregator _eventAggregator;
        public string ErrorMessage { get; set; }

        private ImageLoaderModel _imageLoaderModel;
        private ImageInfoModel _imageInfoModel;

        public LoaderModel()
        {
            _eventAggregator = EventContainer.EventInstance.EventAggregator;
            Init();
        }

        public async Task<FullImage> GetPreviewImage(string filePath)
        {
            // Previews are bounded to a 400x400 box and cannot be cancelled.
            return await Load(filePath, () => _imageLoaderModel.GetPreviewImage(filePath, CancellationToken.None, 400, 400));
        }

        public async Task<FullImage> GetFitToScreenImage(string filePath, CancellationToken token)
        {
            return await Load(filePath, () => _imageLoaderModel.GetFitToScreenImage(filePath, token, ParametersConst.MaxImageWidth, ParametersConst.MaxImageHeight));
        }

        public async Task<BitmapSource> GetExportBitmapSource(string filePath, CancellationToken token)
        {
            return await Load(filePath, () => _imageLoaderModel.GetExportBitmapSource(filePath, token));
        }

        public async Task<BitmapSource> GetExportBitmapSource(string filePath, int maxCompressSize, CancellationToken token)
        {
            return await Load(filePath, () => _imageLoaderModel.GetExportBitmapSource(filePath, maxCompressSize, token));
        }

        public async Task<BitmapSource> GetExportBitmapSource(string filePath, CancellationToken token, ImageExportParameters parameters)
        {
            return await Load(filePath, () => _imageLoaderModel.GetExportBitmapSource(filePath, token, parameters.ResultingImageSize, parameters.ColorProfile, parameters.Dpi));
        }

        /// <summary>
        /// Returns an empty string for an empty sequence; otherwise it returns one generic text,
        /// whatever the count. A null sequence makes Any throw ArgumentNullException.
        /// </summary>
        public string GenerateErrorForNotLoadedFiles(IEnumerable<string> pathes)
        {
            if (!pathes.Any())
            {
                return string.Empty;
            }

            return _imageLoaderModel.GetDefaultErrorText();
        }

        private void Init()
        {
            _imageInfoModel = new ImageInfoModel();
            _imageLoaderModel = new ImageLoaderModel();
        }

        /// <summary>
        /// Clears ErrorMessage first, so a value left from an earlier call never sticks to this
        /// one.
        /// </summary>
        private async Task<TResult> Load<TResult>(string filePath, System.Func<TResult> loadingTask) where TResult : class
        {
            TResult taskResult = null;
            this.ErrorMessage = null;

            try
            {
                taskResult = await Task.Run(() =>
                {
                    return loadingTask();
                });
            }
            catch (System.OperationCanceledException)
            {
                // Also catches TaskCanceledException, which derives from
                // OperationCanceledException. A cancelled load therefore returns null without an
                // error message.
                return null;
            }
            catch (System.Exception ex)
            {
                // Open and processing failures arrive wrapped as ApplicationException, so the
                // stored text is that wrapper's message.
                this.ErrorMessage = ex.Message;
            }

            // Covers loads that returned null without throwing, such as an export cancelled on
            // entry inside ImageLoaderModel. Those get the default error text.
            if (taskResult == null && string.IsNullOrEmpty(this.ErrorMessage))
            {
                this.ErrorMessage = _imageLoaderModel.GetDefaultErrorText();
            }

            return taskResult;
        }
    }
}
