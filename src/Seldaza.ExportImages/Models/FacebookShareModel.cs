/*
 * Prepares the user's images for posting to Facebook and uploads them through the Facebook Graph
 * client. PrepareSharing loads each image through the base class with a maximum of 2000, publishes
 * progress and navigation events, keeps name and bitmap pairs in a shared list and raises a small
 * preview. The login helpers build the OAuth popup URL, parse its callback, exchange the code for
 * an access token and store that token. SharePhotoCollection then posts every prepared pair. The
 * cancellation source and the completed flag are shared by PrepareSharing, the ExportCancelled
 * handler and Close, which picks between the completion view and ending the export.
 */
using System;
using Facebook;
using Seldaza.ExportImages.Helper;
using Seldaza.ImageLogic.Common;
using static Seldaza.ImageLogic.Events.CommonEvents.ExportEvents;
using Seldaza.Localization;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using Common.Licensing.Interfaces;
using Common.Licensing.Models;
using Seldaza.ImageLogic.Enums;
using static Seldaza.ImageLogic.Events.CommonEvents.NavigationEvents;
using System.IO;
using Seldaza.ImageLogic.Interfaces;
using Prism.Events;


namespace Seldaza.ExportImages.Models
{
    class FacebookShareModel : ShareModelBase
    {
        private readonly ILocalizator _localizator;
        private readonly ISubscribeModel _subscribeModel;
        private readonly EventTrackerModel _eventTrackerModel;

        private const string AppId = "YOUR_FACEBOOK_APP_ID";
        private const string AppSecret = "YOUR_FACEBOOK_APP_SECRET";
        /// <summary>
        /// Reset to false at the start of PrepareSharing and set to true as soon as
        /// SharePhotoCollection starts, even if an upload later fails; Close and the finally block
        /// read it.
        /// </summary>
        private bool _isSharingCompleted;
        /// <summary>
        /// Created anew by each PrepareSharing. Close dereferences it without a null check, so
        /// PrepareSharing must run before Close.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Item1 is the file name without extension and Item2 is the loaded bitmap.
        /// GetExportedImagesCount and SharePhotoCollection read this list, so they require a prior
        /// PrepareSharing.
        /// </summary>
        private List<Tuple<string, BitmapSource>> _fileNamesAndImages;

        public Action<string> ShowErrorMessage;
        public Action CloseSharingWindow;
        public Action<BitmapSource> SharingPreviewReady;

        public FacebookShareModel() : base()
        {
            _localizator = new Localizator();
            _eventTrackerModel = new EventTrackerModel();
            _subscribeModel = LicensingModel.Instance;
            Init();
        }

        public async Task PrepareSharing()
        {
            var analyticsData = new Dictionary<string, int>();
            var images = GetAllImages();

            // The sequence is passed by ref, so the limit check may replace it with another
            // sequence before any image is loaded.
            _subscribeModel.CheckImagesLimit(ref images);

            _isSharingCompleted = false;
            _cancellationTokenSource = new CancellationTokenSource();

            try
            {
                // These events are published before the empty check, so even the empty path goes
                // through Close, which publishes ExportFinished.
                _eventAggregator.GetEvent<NavigateToModule>().Publish(NavigateModuleNamesEnum.PrepareSharing);
                _eventAggregator.GetEvent<ExportStarted>().Publish();

                if (images == null || !images.Any())
                {
                    Close();
                    return;
                }

                int imageCount = 0;
                NotifyProgress(_localizator.GetStringByKey("preparing_to_share"), imageCount, images.Count());
                _fileNamesAndImages = new List<Tuple<string, BitmapSource>>();

                foreach (var image in images)
                {
                    var filePath = image.OriginalUri.OriginalString;
                    // The token lets a cancel abort an awaited load with
                    // OperationCanceledException, which the catch below handles.
                    var image2000 = await GetExportBitmapSource(filePath, 2000, _cancellationTokenSource.Token);

                    // A null load is skipped, so it neither advances the count nor enters the
                    // list; with 5 images and one failure, progress ends at 4 of 5.
                    if (image2000 != null)
                    {
                        // A stored extension takes precedence; otherwise the text after the last
                        // dot is used, e.g. "C:\pics\photo.JPG" gives "jpg". Lower-casing makes
                        // "JPG" and "jpg" one analytics key.
                        var imageExtension = string.IsNullOrEmpty(image.ImageInfo.Extention) ?
                            filePath.Substring(filePath.LastIndexOf('.')+1).ToLower() :
                            image.ImageInfo.Extention.ToLower();
                        if (analyticsData.ContainsKey(imageExtension))
                        {
                            analyticsData[imageExtension]++;
                        }
                        else
                        {
                            analyticsData.Add(imageExtension, 1);
                        }

                        var imageName = Path.GetFileNameWithoutExtension(filePath);
                        _fileNamesAndImages.Add(new Tuple<string, BitmapSource>(imageName, image2000));

                        NotifyProgress(_localizator.GetStringByKey("preparing_to_share"), ++imageCount, images.Count());
                    }
                }
                
                // A cancel that lands between loads raises no exception here, so the token is also
                // checked explicitly.
                if (!_fileNamesAndImages.Any() || _cancellationTokenSource.IsCancellationRequested)
                {
                    Close();
                    return;
                }

                // Only the first prepared bitmap is previewed.
                GeneratePreview(_fileNamesAndImages.First().Item2);
            }
            catch (OperationCanceledException)
            {
                Close();
            }
            catch (Exception ex)
            {
                RaiseShowErrorMessage(ex.Message);
            }
            finally
            {
                if (_isSharingCompleted)
                {
                    _eventTrackerModel.TrackLoadEvent(ExportTypeEnum.Facebook, analyticsData, images.Count());
                }

                Close();
            }
        }

        /// <summary>
        /// Requests an authorization code rather than a token. This redirect URI must match the one
        /// sent in GetAccessToken for the code exchange to succeed.
        /// </summary>
        public Uri GetLoginUrl()
        {
            var parameters = new Dictionary<string, object>
            {
                {"client_id", AppId},
                {"redirect_uri", "https://www.facebook.com/connect/login_success.html"},
                {"response_type", "code"},
                {"display", "popup"},
                {"scope", "publish_actions"}
            };

            return new FacebookClient().GetLoginUrl(parameters);
        }

        /// <summary>
        /// Sets next to the login URL, so logging out leads directly back into a fresh login.
        /// </summary>
        public Uri GetLogOutUrl(string accessToken)
        {
            var parameters = new Dictionary<string, object>
            {
                {"access_token", accessToken},
                {"client_id", AppId},
                {"next", GetLoginUrl()}
            };

            return new FacebookClient(accessToken).GetLogoutUrl(parameters);
        }

        public Uri GetLogOutUrl()
        {
            var parameters = new Dictionary<string, object>
            {
                {"next", GetLoginUrl()}
            };

            return new FacebookClient().GetLogoutUrl(parameters);
        }

        /// <summary>
        /// Returns null when the URI is not a recognisable OAuth callback, so callers must check
        /// for null before GetAccessToken reads Code.
        /// </summary>
        public FacebookOAuthResult ParseOAuthResult(Uri resultUri)
        {
            FacebookOAuthResult oauthResult;

            return !new FacebookClient().TryParseOAuthCallbackUrl(resultUri, out oauthResult) ? null : oauthResult;
        }

        public string GetAccessToken(FacebookOAuthResult oauthResult)
        {
            var parameters = new Dictionary<string, object>
            {
                {"client_id", AppId},
                {"client_secret", AppSecret},
                {"redirect_uri", "https://www.facebook.com/connect/login_success.html"},
                {"code", oauthResult.Code},
                {"scope", "publish_actions"}
            };

            // A synchronous Graph call that exchanges the code for a token; network or OAuth
            // errors propagate from this method. The token is persisted so LoadAccessToken can
            // return it later.
            dynamic result = new FacebookClient().Get("/oauth/access_token", parameters);
            string accessToken = result.access_token.ToString();
            ShareStorage.SaveAccessTokenFacebook(accessToken);

            return accessToken;

        }

        public string LoadAccessToken()
        {
            return ShareStorage.LoadAccessTokenFacebook();
        }

        /// <summary>
        /// Returns the display name, or null when the request fails for any reason, such as a
        /// stored token that no longer works.
        /// </summary>
        public string GetUserName(string accessToken)
        {
            var parameters = new Dictionary<string, object>
            {
                {"access_token", accessToken},
                {"fields", "name,id,picture"}
            };

            var facebookClient = new FacebookClient();

            try
            {
                dynamic me = facebookClient.Get("/me", parameters);
                return me.name.ToString();
            }
            catch (Exception)
            {
                return null;
            }
        }

        public int GetExportedImagesCount()
        {
            return _fileNamesAndImages.Count;
        }

        /// <summary>
        /// Posts the photos one at a time in list order with the same caption. The first failure
        /// shows its message and stops the loop, so earlier photos stay posted and later ones are
        /// never sent.
        /// </summary>
        public void SharePhotoCollection(string accessToken, string message)
        {
            _isSharingCompleted = true;

            foreach (var fileNameAndImage in _fileNamesAndImages)
            {
                var result = SharePhoto(accessToken, message, fileNameAndImage.Item1, fileNameAndImage.Item2);

                if (!string.IsNullOrEmpty(result))
                {
                    RaiseShowErrorMessage(result);
                    return;
                }
            }
        }

        private void Init()
        {
            // Subscribes on the UI thread with keepSubscriberReferenceAlive set to false, so the
            // subscription lives only as long as this model does.
            _eventAggregator.GetEvent<ExportCancelled>().Subscribe(OnExportCancelled, ThreadOption.UIThread, false);
        }

        public bool IsNeedLogOut(Uri resultUri)
        {
            if (resultUri == null)
            {
                return true;
            }

            if (resultUri.AbsolutePath.CompareTo("/dialog/close") == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Cancels any in-flight loading and immediately ends the export, without waiting for
        /// PrepareSharing to unwind.
        /// </summary>
        private void OnExportCancelled()
        {
            _cancellationTokenSource?.Cancel();
            _eventAggregator.GetEvent<ExportFinished>().Publish();
            _eventAggregator.GetEvent<HideMainContent>().Publish();
        }

        private void GeneratePreview(BitmapSource previewImage)
        {
            var previewImageSmall = PrepareImageHelper.ConvertToSmallImage(previewImage, 185);
            RaiseSharingPreviewReady(previewImageSmall);
        }

        private void SwitchToLastView()
        {
            _eventAggregator.GetEvent<NavigateToModule>().Publish(NavigateModuleNamesEnum.SharingComplete);
        }

        /// <summary>
        /// Returns an empty string on success and the exception message on failure, which is why
        /// SharePhotoCollection tests with IsNullOrEmpty.
        /// </summary>
        private string SharePhoto(string accessToken, string message, string fileName, BitmapSource image)
        {
            var facebookClient = new FacebookClient(accessToken);

            try
            {
                var args = new Dictionary<string, object>
                {
                    { "caption", message},
                    { "file",  EncodeImage(fileName, image)}
                };

                facebookClient.Post("me/photos", args);
            }
            catch (Exception exception)
            {
                return exception.Message;
            }

            return string.Empty;
        }

        /// <summary>
        /// Every image is re-encoded as JPEG whatever its source format, and ".jpg" is appended to
        /// the bare name, so "photo" becomes "photo.jpg".
        /// </summary>
        private FacebookMediaObject EncodeImage(string fileName, BitmapSource image)
        {
            var mediaObject = new FacebookMediaObject
            {
                FileName = fileName + ".jpg",
                ContentType = "image/jpg"
            };

            var data = ImageSourceToBytes(new JpegBitmapEncoder(), image);
            mediaObject.SetValue(data);

            return mediaObject;
        }

        /// <summary>
        /// The completion view is shown only when nothing was cancelled and sharing started.
        /// Otherwise the export is ended the same way as in OnExportCancelled. The window is closed
        /// in both cases.
        /// </summary>
        private void Close()
        {
            if (!_cancellationTokenSource.IsCancellationRequested && _isSharingCompleted)
            {
                SwitchToLastView();
            }
            else
            {
                _eventAggregator.GetEvent<ExportFinished>().Publish();
                _eventAggregator.GetEvent<HideMainContent>().Publish();
            }

            RaiseCloseSharingWindow();
        }

        #region event raisers

        private void RaiseShowErrorMessage(string message)
        {
            ShowErrorMessage?.Invoke(message);
        }

        private void RaiseCloseSharingWindow()
        {
            CloseSharingWindow?.Invoke();
        }

        private void RaiseSharingPreviewReady(BitmapSource preview)
        {
            SharingPreviewReady?.Invoke(preview);
        }

        #endregion
    }
}
