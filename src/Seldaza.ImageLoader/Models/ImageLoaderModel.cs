/*
 * Opens an image file through MiplData, runs processing on it and renders the result as frozen WPF
 * bitmaps for preview, fit-to-screen display or export. Each public method follows the same order.
 * It opens the file with GetMipl, which shows a localized dialog and throws on failure. It then
 * derives a target height, runs Process on a worker thread while the caller blocks, and reads the
 * bitmaps and EXIF data before the using block disposes the MiplData. ProgressStatusChanged is
 * published at fixed points along the way, so a progress display can step forward.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Media.Imaging;
using MiplProxy;
using Seldaza.ImageLogic.DataModels;
using Seldaza.ImageLogic.Events;
using static Seldaza.ImageLogic.Events.CommonEvents.NavigationEvents;
using static Seldaza.ImageLogic.Events.CommonEvents.ProgressOperationEvents;
using Seldaza.Localization;
using Seldaza.MessageDialog;
using Prism.Events;
using Size = System.Drawing.Size;

namespace Seldaza.ImageLoader.Models
{
    /// <summary>
    /// Per-image data stays local to each call, inside that call's using block. Only the helper
    /// models and services live in fields.
    /// </summary>
    internal class ImageLoaderModel
    {
        private readonly ILocalizator _localizator;
        private readonly IEventAggregator _eventAggregator;
        private readonly MessageBoxWorker _messageBoxWorker;

        private ImageInfoModel _imageInfoModel;
        private SuperPresetProcessModel _superPresetProcessModel;

        public ImageLoaderModel()
        {
            _eventAggregator = EventContainer.EventInstance.EventAggregator;
            _localizator = new Localizator();
            _messageBoxWorker =  MessageBoxWorker.Instance;

            Init();
        }

        /// <summary>
        /// Fills ImageInfo, SmallImage and the EXIF fields, and leaves OriginalImage and NewImage
        /// unset. A zero width or height means that side is unbounded (see GetActualImageHeight).
        /// new Uri throws UriFormatException for a relative path before anything is opened.
        /// </summary>
        public FullImage GetPreviewImage(string correctPath, CancellationToken token, int imageWidth = 0, int imageHeight = 0)
        {
            FullImage fullImage = new FullImage()
            {
                OriginalUri = new Uri(correctPath)
            };

            // Checking before opening avoids decoding a file when the operation was already
            // cancelled.
            token.ThrowIfCancellationRequested();

            // GetMipl throws when opening fails (after showing a dialog), so the calls below only
            // run on an opened image.
            using (MiplData mipl = GetMipl(correctPath, new System.Drawing.Size(imageWidth, imageHeight)))
            {
                // The height comes from the original size rather than from the size passed to
                // OpenImage. The same height is then used for processing and for the rendered
                // bitmap.
                int actualImageHeight = GetActualImageHeight(mipl.GetOriginalSize(), imageWidth, imageHeight);

                Process(mipl, actualImageHeight, token);

                // Process returns normally after a cancellation, because the worker swallows
                // OperationCanceledException. This check is what turns a cancel into an exception
                // for the caller.
                token.ThrowIfCancellationRequested();

                fullImage.ImageInfo = _imageInfoModel.GetImageInfo(correctPath, mipl);
                fullImage.SmallImage = GetProcessedImage(mipl, actualImageHeight);
                fullImage.ExifData = mipl.GetExifData();
                fullImage.ExifPropertyItems = mipl.GetExifPropertyItems();
            }

            return fullImage;
        }

        /// <summary>
        /// Like GetPreviewImage, but it returns both the unprocessed original and the processed
        /// image at the same height, plus EXIF. It does not fill ImageInfo.
        /// </summary>
        public FullImage GetFitToScreenImage(string correctPath, CancellationToken token, int imageWidth = 0, int imageHeight = 0)
        {
            _eventAggregator.GetEvent<ProgressStatusChanged>().Publish();

            FullImage fullImage = new FullImage()
            {
                OriginalUri = new Uri(correctPath)
            };

            token.ThrowIfCancellationRequested();
            _eventAggregator.GetEvent<ProgressStatusChanged>().Publish();
            using (MiplData mipl = GetMipl(correctPath, new System.Drawing.Size(imageWidth, imageHeight)))
            {
                _eventAggregator.GetEvent<ProgressStatusChanged>().Publish();
                int actualImageHeight = GetActualImageHeight(mipl.GetOriginalSize(), imageWidth, imageHeight);
                Process(mipl, actualImageHeight, token);

                token.ThrowIfCancellationRequested();

                fullImage.OriginalImage = GetOriginalImage(mipl, actualImageHeight);
                fullImage.NewImage = GetProcessedImage(mipl, actualImageHeight);
                fullImage.ExifData = mipl.GetExifData();
                fullImage.ExifPropertyItems = mipl.GetExifPropertyItems();
            }

            return fullImage;
        }

        /// <summary>
        /// Full-resolution export. It returns null without opening the file if cancellation was
        /// already requested on entry. A cancellation that arrives later surfaces as
        /// OperationCanceledException instead.
        /// </summary>
        public BitmapSource GetExportBitmapSource(string correctPath, CancellationToken token)
        {
            BitmapSource bitmapSource = null;

            if (token.IsCancellationRequested)
            {
                return null;
            }

            _eventAggregator.GetEvent<ProgressStatusChanged>().Publish();
            using (MiplData mipl = GetMipl(correctPath, new System.Drawing.Size(0, 0)))
            {
                _eventAggregator.GetEvent<ProgressStatusChanged>().Publish();
                // With both bounds zero, GetActualImageHeight returns the original height, so no
                // downscaling happens.
                int actualImageHeight = GetActualImageHeight(mipl.GetOriginalSize(), 0, 0);

                _eventAggregator.GetEvent<ProgressStatusChanged>().Publish();
                Process(mipl, actualImageHeight, token);
                _eventAggregator.GetEvent<ProgressStatusChanged>().Publish();

                token.ThrowIfCancellationRequested();

                bitmapSource = GetProcessedImage(mipl, actualImageHeight);
                _eventAggregator.GetEvent<ProgressStatusChanged>().Publish();
            }

            return bitmapSource;
        }

        /// <summary>
        /// Export whose longer side is capped at maxCompressSize. The file is opened at full size,
        /// and the reduction happens through the height passed to processing and rendering.
        /// </summary>
        public BitmapSource GetExportBitmapSource(string correctPath, int maxCompressSize, CancellationToken token)
        {
            BitmapSource bitmapSource = null;

            if (token.IsCancellationRequested)
            {
                return null;
            }

            _eventAggregator.GetEvent<ProgressStatusChanged>().Publish();
            using (MiplData mipl = GetMipl(correctPath, new System.Drawing.Size(0, 0)))
            {
                _eventAggregator.GetEvent<ProgressStatusChanged>().Publish();
                int actualImageHeight = GetCompressHeight(maxCompressSize, mipl.GetOriginalSize());

                _eventAggregator.GetEvent<ProgressStatusChanged>().Publish();
                Process(mipl, actualImageHeight, token);
                _eventAggregator.GetEvent<ProgressStatusChanged>().Publish();

                token.ThrowIfCancellationRequested();

                bitmapSource = GetProcessedImage(mipl, actualImageHeight);
                _eventAggregator.GetEvent<ProgressStatusChanged>().Publish();
            }

            return bitmapSource;
        }

        /// <summary>
        /// Export at an explicit size, colour profile and DPI. resultSize is passed both to
        /// OpenImage and to the final render.
        /// </summary>
        public BitmapSource GetExportBitmapSource(string correctPath, CancellationToken token, Size resultSize, ColorProfileEnum colorProfile, int dpi)
        {
            BitmapSource bitmapSource = null;

            if (token.IsCancellationRequested)
            {
                return null;
            }

            _eventAggregator.GetEvent<ProgressStatusChanged>().Publish();
            using (MiplData mipl = GetMipl(correctPath, resultSize))
            {
                _eventAggregator.GetEvent<ProgressStatusChanged>().Publish();
                int actualImageHeight = GetActualImageHeight(mipl.GetOriginalSize(), resultSize.Width, resultSize.Height);

                _eventAggregator.GetEvent<ProgressStatusChanged>().Publish();
                Process(mipl, actualImageHeight, token);
                _eventAggregator.GetEvent<ProgressStatusChanged>().Publish();

                token.ThrowIfCancellationRequested();

                // Uses the Size-based overload. A zero width renders without a size argument, and
                // a dpi of 0 keeps the DPI already in the EXIF data.
                bitmapSource = GetProcessedImage(mipl, resultSize, colorProfile, dpi);
                _eventAggregator.GetEvent<ProgressStatusChanged>().Publish();
            }

            return bitmapSource;
        }

        /// <summary>
        /// LoaderModel uses this as the fallback message when a load yields no result and no
        /// exception text.
        /// </summary>
        public string GetDefaultErrorText()
        {
            return _localizator.GetStringByKey("corrupted_file");
        }

        private void Init()
        {
            _imageInfoModel = new ImageInfoModel();
            _superPresetProcessModel = new SuperPresetProcessModel();
        }

        /// <summary>
        /// The caller owns the returned MiplData and must dispose it. On failure it is disposed
        /// here before the throw. The error dialog is shown first, and the thrown message is a
        /// fixed English string containing the error code. LoaderModel stores that string as its
        /// ErrorMessage.
        /// </summary>
        private MiplData GetMipl(string correctPath, Size imageSize)
        {
            MiplData mipl = new MiplData();
            MiplReaderErrorCode code = mipl.OpenImage(correctPath, imageSize);

            if (code != MiplReaderErrorCode.Succeeded)
            {
                ShowLoadError(code);
                mipl.Dispose();
                throw new ApplicationException("Cannot open image! Error: " + code);
            }

            return mipl;
        }

        /// <summary>
        /// Returns a height whose longer side fits maxCompressSize and never upscales. For
        /// 4000x3000 with max 2000, the landscape branch gives ratio 0.5 and height 1500. For
        /// 3000x4000 it gives 2000. For 1000x800 the ratio is 2, which is above 1, so the original
        /// height 800 is returned.
        /// </summary>
        private int GetCompressHeight(int maxCompressSize, Size imageSize)
        {
            double widthRatio = (double)maxCompressSize / imageSize.Height;
            int newCompressSize = maxCompressSize;

            if (imageSize.Width > imageSize.Height)
            {
                widthRatio = (double)maxCompressSize / imageSize.Width;
                newCompressSize = (int)(imageSize.Height * widthRatio);
            }

            if (widthRatio > 1)
            {
                return imageSize.Height;
            }

            return newCompressSize;
        }

        /// <summary>
        /// A zero bound means unbounded on that side, and no branch returns more than the original
        /// height. Truncating casts round the result down.
        /// </summary>
        private int GetActualImageHeight(Size imageSize, int maxImageWidth, int maxImageHeight)
        {
            int actualImageHeight = imageSize.Height;

            if (maxImageWidth == 0 && maxImageHeight == 0)
            {
                return actualImageHeight;
            }

            if (maxImageWidth == 0)
            {
                // Only the height is bounded here. For example, a 3000-pixel-tall image with
                // maxImageHeight 1000 gives 1000, and with 4000 it gives 3000.
                actualImageHeight = (maxImageHeight == 0 || imageSize.Height < maxImageHeight) ? imageSize.Height : maxImageHeight;
                return actualImageHeight;
            }

            if (maxImageHeight == 0)
            {
                // Width-only bound, scaled to keep the aspect ratio. For 4000x3000 with
                // maxImageWidth 2000, the result is 2000*3000/4000 = 1500.
                actualImageHeight = (int)((double)(Math.Min(imageSize.Width, maxImageWidth) * imageSize.Height) / imageSize.Width);
                return actualImageHeight;
            }

            // Both bounds hold for either orientation. So for a 4000x3000 image in a 2000x1000 box,
            // the result is 1000.
            double widthToHeightRatio = (double)imageSize.Width / imageSize.Height;
            if (widthToHeightRatio >= 1)
            {
                actualImageHeight = (int)Math.Min(Math.Min(imageSize.Width, maxImageWidth) / widthToHeightRatio, maxImageHeight);
            }
            else
            {
                // Portrait case. For 3000x4000 in a 2000x1000 box the ratio is 0.75, tempMaxWidth
                // = min(1000*0.75, 2000) = 750, and the height is min(3000, 750)/0.75 = 1000.
                double tempMaxWidth = Math.Min(Math.Min(maxImageHeight, imageSize.Height) * widthToHeightRatio, maxImageWidth);
                actualImageHeight = (int)(Math.Min(imageSize.Width, tempMaxWidth) / widthToHeightRatio);
            }

            return actualImageHeight;
        }

        /// <summary>
        /// Runs StartProcessing on a dedicated thread and blocks the caller until that thread
        /// finishes or the token is cancelled; both events set abortFlag. On cancellation it calls
        /// AbortProcessing, then polls every 200 ms until the worker has left its finally block.
        /// That way the MiplData is not disposed by the caller's using block while still in use. A
        /// cancellation is swallowed, and any other worker exception is rethrown on this thread.
        /// </summary>
        private void Process(MiplData mipl, int imageHeight, CancellationToken token)
        {
            bool isProcessingFinished = false;
            Exception exception = null;
            ManualResetEventSlim abortFlag = new ManualResetEventSlim();

            _eventAggregator.GetEvent<ProgressStatusChanged>().Publish();

            // If the token is already cancelled, Register runs the callback immediately, so Wait
            // below returns at once.
            token.Register(() => abortFlag.Set());

            new System.Threading.Thread(() =>
            {
                try
                {
                    _superPresetProcessModel.StartProcessing(mipl, imageHeight, token);

                }
                catch (OperationCanceledException)
                {
                    // processing has been aborted
                }
                catch (Exception ex)
                {
                    exception = ex;
                }
                finally
                {
                    // Assigned before the flag is set, so a waiter woken by completion sees true
                    // and skips the abort path.
                    isProcessingFinished = true;
                    abortFlag.Set();
                }
            }).Start();

            this._eventAggregator.GetEvent<ProgressStatusChanged>().Publish();

            abortFlag.Wait();
            this._eventAggregator.GetEvent<ProgressStatusChanged>().Publish();

            // If cancellation and completion race and the worker has already finished, no abort is
            // requested.
            if (!isProcessingFinished)
            {
                // processing has been aborted, inform mipl about abortion and wait for finishing
                mipl.AbortProcessing();
                while (!isProcessingFinished)
                {
                    Thread.Sleep(200);
                }
            }

            // The worker's exception is rethrown here on the calling thread, wrapped with its
            // message. The inner exception stays attached, so Load's catch can see it.
            if (exception != null)
            {
                throw new ApplicationException("Cannot process image! Exception occurred: " + exception.Message, exception);
            }
        }

        /// <summary>
        /// Freezing makes the bitmap usable from threads other than the Task.Run thread that
        /// created it. A null image is passed through unchanged.
        /// </summary>
        private BitmapSource GetOriginalImage(MiplData mipl, int imageHeight)
        {
            BitmapSource image = mipl.GetOriginalImage(imageHeight);
            
            if (image != null && image.CanFreeze)
            {
                image.Freeze();
            }

            return image;
        }

        /// <summary>
        /// Works on the EXIF data returned by GetExifData and sets the colour profile on it (sRGB
        /// unless given). It renders at the given height, then freezes the result for cross-thread
        /// use.
        /// </summary>
        private BitmapSource GetProcessedImage(MiplData mipl, int imageHeight, ColorProfileEnum colorProfile = ColorProfileEnum.SRGBColor)
        {
            BitmapSource bitmapSource;
            
            MiplProxy.ExifDataProxy exifData = mipl.GetExifData();
            exifData.ColorProfile = colorProfile;
            bitmapSource = mipl.GetResultImage(imageHeight, exifData);

            if (bitmapSource.CanFreeze)
            {
                bitmapSource.Freeze();
            }

            return bitmapSource;
        }

        private BitmapSource GetProcessedImage(MiplData mipl, Size resultSize, ColorProfileEnum colorProfile, int dpi = 0)
        {
            BitmapSource bitmapSource;
            
            MiplProxy.ExifDataProxy exifData = mipl.GetExifData();
            exifData.ColorProfile = colorProfile;

            if (dpi != 0)
            {
                exifData.DpiX = dpi;
                exifData.DpiY = dpi;
            }

            // Only the width decides whether a size is used. A Size with zero width renders
            // without an explicit size, whatever its height.
            if (resultSize.Width != 0)
            {
                bitmapSource = mipl.GetResultImage(resultSize, exifData);
            }
            else
            {
                bitmapSource = mipl.GetResultImage(exifData);
            }

            if (bitmapSource.CanFreeze)
            {
                bitmapSource.Freeze();
            }

            return bitmapSource;
        }

        /// <summary>
        /// Maps the open error to localized caption and message keys and shows a dialog. After
        /// every error code, including the default, it publishes HideSecondaryWindow.
        /// </summary>
        private void ShowLoadError(MiplReaderErrorCode errorCode)
        {
            string errorMessage = null;
            string messageCaption = null;

            switch (errorCode)
            {
                case MiplReaderErrorCode.ImageTooSmall:
                    messageCaption = _localizator.GetStringByKey("small_image_error_caption");
                    errorMessage = _localizator.GetStringByKey("small_image_error_message");
                    this._messageBoxWorker.ShowMessage(errorMessage, messageCaption);
                    break;

                case MiplReaderErrorCode.ErrorFileNotFound:
                    messageCaption = _localizator.GetStringByKey("file_not_exist_error_caption");
                    errorMessage = _localizator.GetStringByKey("file_not_exist_error_message");

                    // Invoke is synchronous, so the loading thread waits for the user's answer
                    // before GetMipl disposes the image and throws. Choosing OK starts a new
                    // session.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        var dialogResult = MessageDialogBox.Show(errorMessage, messageCaption, MessageBoxButton.OKCancel, this._localizator.GetStringByKey("start_over"), null, null, null, false);
                        if (dialogResult == MessageBoxResult.OK)
                            this.StartNewSession();
                    });
                    break;

                case MiplReaderErrorCode.ErrorFileType:
                    messageCaption = _localizator.GetStringByKey("not_supported_format_error_caption");
                    errorMessage = _localizator.GetStringByKey("not_supported_format_error_message");
                    this._messageBoxWorker.ShowMessage(errorMessage, messageCaption);
                    break;

                default:
                    messageCaption = _localizator.GetStringByKey("defaut_error_caption");
                    errorMessage = _localizator.GetStringByKey("defaut_error_message");
                    this._messageBoxWorker.ShowMessage(errorMessage, messageCaption);
                    break;
            }

            _eventAggregator.GetEvent<HideSecondaryWindow>().Publish();
        }

        private void StartNewSession()
        {
            // Asks the main window to close with StartOver as the reason.
            _eventAggregator.GetEvent<CloseMainWindow>().Publish( Seldaza.ImageLogic.Enums.CloseWindowEnum.StartOver);
        }
    }
}
