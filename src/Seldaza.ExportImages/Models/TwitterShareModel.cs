/*
 * Prepares a batch of images for posting to Twitter, handles the OAuth sign-in and posts each
 * image as its own tweet with a shared message. PrepareSharing must run first: it creates the
 * cancellation source and fills the list of names and bitmaps that GetExportedImagesCount,
 * SharePhotoCollection and Close rely on, then raises a preview of the first image. Sign-in runs
 * GetLoginUrl or GetLogOutUrl, then ParseOAuthResult on the redirect, then GetUserData, which
 * stores the user token through ShareStorage; LoadUserData later restores it. Results reach the
 * view only through the three public delegates and through published navigation and export events.
 */
using Common.Licensing.Interfaces;
using Seldaza.ExportImages.Helper;
using Seldaza.ImageLogic.Common;
using Seldaza.ImageLogic.Enums;
using static Seldaza.ImageLogic.Events.CommonEvents.ExportEvents;
using static Seldaza.ImageLogic.Events.CommonEvents.NavigationEvents;
using Seldaza.ImageLogic.Interfaces;
using Seldaza.Localization;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using Tweetinvi;
using Tweetinvi.Models;

namespace Seldaza.ExportImages.Models
{
    internal class TwitterShareModel : ShareModelBase
    {
        private readonly ILocalizator _localizator;
        private readonly ISubscribeModel _subscribeModel;
        private readonly EventTrackerModel _eventTrackerModel;

        private const string AppId = "YOUR_TWITTER_CONSUMER_KEY";
        private const string AppSecret = "YOUR_TWITTER_CONSUMER_SECRET";
        private const string RedirectURL = "https://redirect.example";

        /// <summary>
        /// Set by GetLoginUrl or GetLogOutUrl and consumed by GetUserData, so the verifier must
        /// come from the flow begun by the most recent of those calls.
        /// </summary>
        private IAuthenticationContext _authenticationContext;
        /// <summary>
        /// Reset by PrepareSharing and set by SharePhotoCollection; together with the cancellation
        /// state it decides which branch Close takes.
        /// </summary>
        private bool _isSharingCompleted;

        private CancellationTokenSource _cancellationTokenSource;
        private List<Tuple<string, BitmapSource>> _fileNamesAndImages;

        public Action<string> ShowErrorMessage;
        public Action CloseSharingWindow;
        public Action<BitmapSource> SharingPreviewReady;

        public TwitterShareModel()
        {
            _localizator = new Localizator();
            _eventTrackerModel = new EventTrackerModel();
            _subscribeModel = Common.Licensing.Models.LicensingModel.Instance;

            Init();
        }

        public async Task PrepareSharing()
        {
            var sharingDictionary = new Dictionary<string, int>();
            var images = GetAllImages();
            // The licensing model can replace the list through the ref argument; everything below
            // uses the result.
            _subscribeModel.CheckImagesLimit(ref images);

            _isSharingCompleted = false;

            _cancellationTokenSource = new CancellationTokenSource();

            try
            {
                _eventAggregator.GetEvent<NavigateToModule>().Publish(NavigateModuleNamesEnum.PrepareSharing);
                _eventAggregator.GetEvent<ExportStarted>().Publish();

                if (images == null || !images.Any())
                {
                    Close();
                    return;
                }

                int seldazaExportCounter = 0;
                NotifyProgress(_localizator.GetStringByKey("preparing_to_share"), seldazaExportCounter, images.Count(), true);

                _fileNamesAndImages = new List<Tuple<string, BitmapSource>>();
                foreach (var image in images)
                {
                    var path = image.OriginalUri.OriginalString;
                    var imageSource = await GetExportBitmapSource(path, 2000, _cancellationTokenSource.Token);
                    if (imageSource != null)
                    {
                        // Uses the stored extension when there is one, otherwise the text after
                        // the last dot of the path, lowercased; a path ending in Photo.JPG gives
                        // jpg. With no dot, LastIndexOf returns -1 and the whole path is used. The
                        // per-extension counts feed the tracked event: two jpg and one png give
                        // jpg 2, png 1.
                        string ext = string.IsNullOrEmpty(image.ImageInfo.Extention) ? path.Substring(path.LastIndexOf('.') + 1).ToLower() : image.ImageInfo.Extention.ToLower();

                        if (sharingDictionary.ContainsKey(ext))
                        {
                            sharingDictionary[ext]++;
                        }
                        else
                        {
                            sharingDictionary.Add(ext, 1);
                        }

                        var fileName = Path.GetFileNameWithoutExtension(path);
                        _fileNamesAndImages.Add(new Tuple<string, BitmapSource>(fileName, imageSource));

                        // The counter advances only for images that produced a bitmap, so when
                        // images are skipped the final progress stays below the total.
                        NotifyProgress(_localizator.GetStringByKey("preparing_to_share"), ++seldazaExportCounter, images.Count(), true);
                    }
                }

                // A preview is raised only when at least one bitmap was prepared and the user has
                // not cancelled.
                if (_fileNamesAndImages.Any() && !_cancellationTokenSource.IsCancellationRequested)
                {
                    GeneratePreview(_fileNamesAndImages.First().Item2);
                }
                else
                {
                    Close();
                }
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
                // _isSharingCompleted is set only by SharePhotoCollection, so the load event is
                // tracked only once a post has been attempted.
                if (_isSharingCompleted)
                {
                    _eventTrackerModel.TrackLoadEvent(ExportTypeEnum.Twitter, sharingDictionary, images.Count());
                }

                Close();
            }
        }

        public Uri GetLoginUrl()
        {
            var oauthCredentials = new ConsumerCredentials(AppId, AppSecret);

            try
            {
                _authenticationContext = AuthFlow.InitAuthentication(oauthCredentials, RedirectURL);
            }
            catch (Exception ex)
            {
                // ShowErrorMessage is invoked without a null check, so it must be assigned before
                // this runs. If initialization fails, the field keeps any context from an earlier
                // call, and null is returned only when none exists.
                ShowErrorMessage.Invoke(ex.Message);
            }

            if (_authenticationContext == null) // Cannot connect to Twitter
            {
                return null;
            }

            return new Uri(_authenticationContext.AuthorizationURL);
        }

        public Uri GetLogOutUrl()
        {
            var oauthCredentials = new ConsumerCredentials(AppId, AppSecret);

            try
            {
                _authenticationContext = AuthFlow.InitAuthentication(oauthCredentials, RedirectURL);
            }
            catch (Exception ex)
            {
                ShowErrorMessage.Invoke(ex.Message);
            }

            if (_authenticationContext == null) // Cannot connect to Twitter
            {
                return null;
            }

            // Swaps the authorize endpoint for authenticate and appends force_login=true to the
            // existing query string, so the sign-in page is shown even for an account that is
            // already signed in.
            return new Uri(_authenticationContext.AuthorizationURL.Replace("/oauth/authorize", "/oauth/authenticate") + "&force_login=true");
        }

        public string ParseOAuthResult(Uri resultUri)
        {
            return TryParseOAuth(resultUri);
        }

        public string LoadUserData()
        {
            try
            {
                var authorizationKey = ShareStorage.LoadAuthenticationKeyTwitter();
                if (string.IsNullOrEmpty(authorizationKey))
                {
                    return null;
                }

                var authorizationSecret = ShareStorage.LoadAuthenticationSecretTwitter();
                if (string.IsNullOrEmpty(authorizationSecret))
                {
                    return null;
                }

                // The stored key and secret are the access token and secret that GetUserData
                // saved; if either is missing, the method returns null before any network call.
                var userCredentials = Auth.SetUserCredentials(AppId, AppSecret, authorizationKey, authorizationSecret);
                return GetUserName(userCredentials);
            }
            catch (Exception ex)
            {
                ShowErrorMessage.Invoke(ex.Message);
            }

            return null;
        }

        public string GetUserData(string verifierCode)
        {
            try
            {
                // Exchanges the verifier for user credentials, makes them the current ones and
                // saves them, so LoadUserData can sign in without the browser flow next time.
                var userCredentials = AuthFlow.CreateCredentialsFromVerifierCode(verifierCode, _authenticationContext);

                Auth.SetCredentials(userCredentials);

                ShareStorage.SaveAuthenticationTokenTwitter(userCredentials.AccessToken, userCredentials.AccessTokenSecret);

                return GetUserName(userCredentials);
            }
            catch (Exception ex)
            {
                ShowErrorMessage.Invoke(ex.Message);
            }

            return null;
        }

        public int GetExportedImagesCount()
        {
            // Valid only after PrepareSharing has created the list.
            return _fileNamesAndImages.Count;
        }

        public void SharePhotoCollection(string message)
        {
            _isSharingCompleted = true;

            string errorMessage = string.Empty;
            // Images are posted one tweet each, in list order; the first failure shows its message
            // and stops the loop, and tweets already posted stay up.
            foreach (var fileImage in _fileNamesAndImages)
            {
                errorMessage = SharePhoto(fileImage.Item2, message);
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    RaiseShowErrorMessage(errorMessage);
                    return;
                }
            }
        }

        private string SharePhoto(BitmapSource image, string message)
        {
            try
            {
                if (string.IsNullOrEmpty(message))
                {
                    // An empty message becomes a localized error, so SharePhotoCollection stops at
                    // the first image without posting anything.
                    throw new Exception(_localizator.GetStringByKey("empty_message_error"));
                }

                var attachments = ImageSourceToBytes(new JpegBitmapEncoder(), image);
                Tweet.PublishTweetWithImage(message, attachments);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }

            return string.Empty;
        }

        private void Init()
        {
            _eventAggregator.GetEvent<ExportCancelled>().Subscribe(OnExportCancelled, ThreadOption.UIThread);
        }

        private void OnExportCancelled()
        {
            // This token is the one passed to each GetExportBitmapSource call in PrepareSharing;
            // the two events then end the export UI.
            _cancellationTokenSource?.Cancel();
            _eventAggregator.GetEvent<ExportFinished>().Publish();
            _eventAggregator.GetEvent<HideMainContent>().Publish();
        }

        private void GeneratePreview(BitmapSource previewImage)
        {
            var image = PrepareImageHelper.ConvertToSmallImage(previewImage, 185);
            RaiseSharingPreviewReady(image);
        }

        private void SwitchToLastView()
        {
            _eventAggregator.GetEvent<NavigateToModule>().Publish(NavigateModuleNamesEnum.SharingComplete);
        }

        private string GetUserName(ITwitterCredentials userCredentials)
        {
            try
            {
                Auth.SetCredentials(userCredentials);
                var retrievedUser = User.GetAuthenticatedUser(userCredentials);
                return retrievedUser.Name;
            }
            catch (Exception ex)
            {
                ShowErrorMessage.Invoke(ex.Message);
            }

            return null;
        }

        private void Close()
        {
            // Requires PrepareSharing to have created the token source. Only an uncancelled run
            // whose posting has started navigates to SharingComplete; every other case ends the
            // export and hides the main content. The window-close delegate fires either way.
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

        private string TryParseOAuth(Uri resultUri)
        {
            if (resultUri != null && resultUri.ToString().Contains("oauth_verifier"))
            {
                // Splits the full URI on ampersands and strips the key from the first part that
                // names oauth_verifier; for a query of oauth_token=T&oauth_verifier=V the result
                // is V.
                var parseArray = resultUri.AbsoluteUri.Split('&');
                var parsedLine = parseArray?.Where(x => x.Contains("oauth_verifier=")).FirstOrDefault();
                if (!string.IsNullOrEmpty(parsedLine))
                {
                    return parsedLine.Replace("oauth_verifier=", "");
                }
            }

            return null;
        }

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
    }
}
