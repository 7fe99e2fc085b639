/*
 * Gates use of the app on a subscription. A lazily created single instance loads encrypted stored
 * user data and judges offline whether it can be trusted. If it cannot, it shows login or asks the
 * server through WebHelper, whose callbacks feed replies back into OnUserDataReceived. Start loops
 * while a logout has set _needRestart. Export checks go through SubscribeHelper and show dialogs
 * that can open the subscribe page. The state properties copy every value into EventTrackingModel
 * so analytics sees the same flags. The hardware id is built from board and processor serials and
 * is sent with auth requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Text;
using System.Windows;
using Common.Licensing.DataModels;
using Common.Licensing.Enums;
using Common.Licensing.Helpers;
using Common.Licensing.Interfaces;
using Common.Licensing.Consts;
using Seldaza.ImageLogic.ImageLogics;
using Seldaza.Localization;
using Seldaza.MessageDialog;
using Seldaza.ImageLogic.Interfaces;

namespace Common.Licensing.Models
{
    public class LicensingModel : ISubscribeModel
    {
        #region Constants

        /// <summary>
        /// The same key salts request signatures, builds the response signature and encrypts stored
        /// user data, so changing it makes existing saved data and signatures unusable.
        /// </summary>
        private string _signatureKey => "SIGNATURE_KEY_PLACEHOLDER";
        /// <summary>
        /// The trial-state page is shown at startup when the days left are at or below this
        /// threshold.
        /// </summary>
        private int _trialDaysToRemind => 3;

        #endregion        

        #region Fields

        /// <summary>
        /// The instance is created on first access to Instance with double-checked locking;
        /// syncRoot guards only that creation.
        /// </summary>
        private static LicensingModel _instance;
        private static readonly object syncRoot = new object();

        /// <summary>
        /// Close sets this and nothing in this class clears it, so request events after a quit
        /// attempt are tracked as quitting.
        /// </summary>
        private bool _isQuiting;
        /// <summary>
        /// Only a non-null reply in OnUserDataReceived sets this; it is cleared before login and on
        /// reset, and the online check returns false until it is set.
        /// </summary>
        private bool _isUserDataCheckedOnline;
        /// <summary>
        /// ClearData sets this so that Start runs its load-and-check pass again after a logout.
        /// </summary>
        private bool _needRestart;
        private bool _isTrialOver;
        private bool _isPastDue;
        private bool _isExportSelected;
        /// <summary>
        /// Set when the user accepts partial export after a RAW error; CheckImagesLimit then drops
        /// RAW files.
        /// </summary>
        private bool _canExportNotRawOnly;

        private string _hardwareId;
        private int _trialDaysLeft;

        private readonly UserData _userData = new UserData();
        private readonly WebHelper _webHelper;
        private readonly SubscribeHelper _subscribeHelper;
        private readonly ILocalizator _localizator;
        private readonly EventTrackingModel _eventTrackingModel;

        /// <summary>
        /// WebHelper receives the callbacks for user data, the response signature and service
        /// addresses, plus the event hooks, so web view activity reaches this model. The hardware
        /// id is computed once here.
        /// </summary>
        private LicensingModel()
        {
            _webHelper = new WebHelper(OnUserDataReceived, GetWebResponseSignature, OnServiceUriRequested)
            {
                SupportRequested = OnSupportRequested,
                CreateAccountRequested = OnCreateAccountRequested,
                ForgotPasswordRequested = OnForgotPasswordRequested,
                Requested = OnUriRequested
            };
            _localizator = new Localizator();
            _eventTrackingModel = new EventTrackingModel();
            _subscribeHelper = new SubscribeHelper();
            _hardwareId = GetHardwareId();
        }

        #endregion

        #region Singleton

        public static LicensingModel Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (syncRoot)
                    {
                        if (_instance == null)
                        {
                            _instance = new LicensingModel();
                        }
                    }
                }
                return _instance;                
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Each setter writes the field and the matching EventTrackingModel field in one chained
        /// assignment. Writing the backing field directly would leave analytics stale.
        /// </summary>
        public bool IsTrialOver
        {
            get { return _isTrialOver; }
            set { _eventTrackingModel.IsTrialOver = _isTrialOver = value; }
        }
        public bool IsExportSelected
        {
            get { return _isExportSelected; }
            set { _eventTrackingModel.IsExportSelected = _isExportSelected = value; }
        }
        public bool IsPastDue
        {
            get { return _isPastDue; }
            set { _eventTrackingModel.IsPastDue = _isPastDue = value; }
        }
        public int TrialDaysLeft
        {
            get { return _trialDaysLeft; }
            set { _eventTrackingModel.TrialDaysLeft = _trialDaysLeft = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// If loading stored data fails, the tutorial is shown modally first. Invalid data leads to
        /// login, and valid data goes through the offline checks. A logout during either path sets
        /// _needRestart, so the loop reloads the now reset data and runs again. The result of the
        /// last pass is returned.
        /// </summary>
        public bool Start()
        {
            bool canContinue = false;

            do
            {
                if (!LoadUserData())
                {
                    ShowTutorial(true);
                }

                // This is cleared before each pass so that only a logout inside the pass repeats
                // the loop.
                _needRestart = false;
                canContinue = !_userData.IsValid() ? StartFirstRun() : StartOtherRuns();
            }
            while (_needRestart);

            return canContinue;
        }

        public void ShowSubscribe()
        {
            _webHelper.ShowSubscribe();
        }

        public bool ShowCheckConnectionMessage()
        {
            return _webHelper.ShowCheckConnectionMessage();
        }

        public void ShowTutorial(bool modal = false)
        {
            _webHelper.ShowTutorial(modal);
        }

        /// <summary>
        /// Only trialing users see the export page. The flag is true for the duration of the call,
        /// so request events raised from that page are tracked as export events.
        /// </summary>
        public void Export()
        {
            if (_userData.GetSubscribeStatus() == SubscribeStatusEnum.Trialing)
            {
                IsExportSelected = true;
                _webHelper.ShowTrialExport(TrialDaysLeft);
                IsExportSelected = false;
            }
        }

        public void ShowFeedback()
        {
            _webHelper.ShowFeedback();
        }

        public void ShowSupport()
        {
            _webHelper.ShowSupport();
        }

        public void ShowHelp()
        {
            _webHelper.ShowHelp();
        }

        public void Logout()
        {
            ClearData();
            RestartApplication();
        }

        /// <summary>
        /// Marks the session as quitting before the trial quit page opens. Users in any other
        /// status close without a page.
        /// </summary>
        public void Close()
        {
            _isQuiting = true;
            if (_userData.GetSubscribeStatus() == SubscribeStatusEnum.Trialing)
            {
                _webHelper.ShowTrialQuit(TrialDaysLeft);
            }
        }

        public SubscribeStatusEnum GetSubscribeStatus()
        {
            return _userData.GetSubscribeStatus();
        }

        public string GetSubscribeName()
        {
            return _userData.GetSubscriptionPlanName();
        }

        public string GetUserEmail()
        {
            return _userData.Email;
        }

        public bool CanExportNotRawOnly()
        {
            return _canExportNotRawOnly;
        }

        /// <summary>
        /// Resets the partial-export flag, then turns the helper's verdict into a result. Success
        /// passes. Batch and image-count errors let the user choose partial processing or
        /// subscribe. The month limit only offers subscribing. A RAW error may enable non-RAW-only
        /// export. Any unknown verdict refuses.
        /// </summary>
        public bool CanUserExportImages(IEnumerable<string> extentions, int imagesCount = 1)
        {
            _canExportNotRawOnly = false;
            switch (_subscribeHelper.CanUserExportImages(_userData, imagesCount, extentions))
            {
                case SubscribeResultEnum.Succes: return true;
                case SubscribeResultEnum.BatchCountError: return GetBatchCountErrorResult();
                case SubscribeResultEnum.ImagesCountError: return GetImagesCountErrorResult();
                case SubscribeResultEnum.MonthLimitOutError: return GetMonthLimitOutErrorResult();
                case SubscribeResultEnum.RawImagesError: return GetRawImagesErrorResult(extentions, imagesCount);
                default: return false;
            }
        }

        public bool CanUserProcessImages(int imagesCount, out bool canProcessPartially)
        {
            canProcessPartially = false;
            return true;
        }

        /// <summary>
        /// The server decrement is sent in the background before the local count changes. A stored
        /// count of zero or less is left as it is; otherwise it is reduced and saved, so 10 left
        /// with 4 exported gives 6.
        /// </summary>
        public void SetExportedImagesCount(int exportedImagesCount)
        {
            RequestDecrementPhotos(exportedImagesCount);

            int photosLeft = Convert.ToInt32(_userData.PhotosLeft);
            if (photosLeft <= 0)
            {
                return;
            }
            _userData.PhotosLeft = (photosLeft - exportedImagesCount).ToString();
            SaveUserData();
        }

        public int GetBatchLimit()
        {
            return Convert.ToInt32(_userData.BatchMaxCount);
        }

        /// <summary>
        /// Trims the batch through the ref parameter. It first drops RAW files when only non-RAW
        /// export was allowed, then caps to the batch limit, then to the photos left; a limit of
        /// zero or less applies no cap. For example, 50 images with a batch limit of 20 and 12
        /// photos left end as the first 12.
        /// </summary>
        public void CheckImagesLimit(ref IEnumerable<IFullImage> temporaryImages)
        {
            if (CanExportNotRawOnly())
            {
                List<string> imagesExtentions = ImageFileTypes.GetExtensionsWithoutPoint(Seldaza.ImageLogic.Enums.ImageFileTypeEnum.RAW).ToList();
                temporaryImages = temporaryImages.Where(x => !imagesExtentions.Contains(x.GetFileExtention())).ToList();
            }
            int totalCount = GetBatchLimit();
            temporaryImages = totalCount > 0 && temporaryImages.Count() > totalCount ? temporaryImages.Take(totalCount).ToList() : temporaryImages;
            // Photos left is stored as text, and a null value converts to 0, so no cap is applied.
            totalCount = Convert.ToInt32(_userData.PhotosLeft);
            if (totalCount == 0)
            {
                return;
            }
            temporaryImages = totalCount > 0 && temporaryImages.Count() > totalCount ? temporaryImages.Take(totalCount).ToList() : temporaryImages;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// needOnlyRaw is true when the number of RAW extensions, compared in lower case, equals
        /// imagesCount. Choosing partial processing enables non-RAW-only export and succeeds only
        /// if some non-RAW files remain; for example, 3 files that are all RAW still return false.
        /// The other choice opens the subscribe page.
        /// </summary>
        private bool GetRawImagesErrorResult(IEnumerable<string> extentions, int imagesCount)
        {
            List<string> imagesExtentions = ImageFileTypes.GetExtensionsWithoutPoint(Seldaza.ImageLogic.Enums.ImageFileTypeEnum.RAW).ToList();
            bool needOnlyRaw = extentions.Where(x => imagesExtentions.Contains(x.ToLower())).ToList().Count == imagesCount;

            if (MessageDialogBox.Show(GetStringByKey("export_raw_message"), GetStringByKey("export_raw_caption"),
                MessageBoxButton.YesNo, null, GetStringByKey("process_partially"), GetStringByKey("subscribe_premium"), null, true) == MessageBoxResult.Yes)
            {
                _canExportNotRawOnly = true;
                return !needOnlyRaw;
            }
            _webHelper.ShowSubscribe();
            return false;
        }

        /// <summary>
        /// Always returns false; OK only opens the subscribe page first.
        /// </summary>
        private bool GetMonthLimitOutErrorResult()
        {
            if (MessageDialogBox.Show(string.Format(_localizator.GetStringByKey("export_limit_message"), _userData.ImagesPerMonth), GetStringByKey("export_limit_caption"),
                MessageBoxButton.OKCancel, GetStringByKey("subscribe_premium"), null, null, null, true) == MessageBoxResult.OK)
            {
                _webHelper.ShowSubscribe();
            }
            return false;
        }

        /// <summary>
        /// Yes means process partially and returns true; the other button opens the subscribe page
        /// and refuses.
        /// </summary>
        private bool GetImagesCountErrorResult()
        {
            if (MessageDialogBox.Show(string.Format(_localizator.GetStringByKey("export_limit_message"), _userData.ImagesPerMonth), GetStringByKey("export_limit_caption"),
                MessageBoxButton.YesNo, null, GetStringByKey("process_partially"), GetStringByKey("subscribe_premium"), null, true) == MessageBoxResult.Yes)
            {
                return true;
            }
            _webHelper.ShowSubscribe();
            return false;
        }

        /// <summary>
        /// Offers the same choice as the image-count dialog, but the message shows the batch
        /// maximum.
        /// </summary>
        private bool GetBatchCountErrorResult()
        {
            if (MessageDialogBox.Show(string.Format(_localizator.GetStringByKey("image_process_count_message"), _userData.BatchMaxCount), GetStringByKey("image_process_count_caption"),
                MessageBoxButton.YesNo, null, GetStringByKey("process_partially"), GetStringByKey("subscribe_premium"), null, true) == MessageBoxResult.Yes)
            {
                return true;
            }
            _webHelper.ShowSubscribe();
            return false;
        }

        private string GetStringByKey(string key)
        {
            return _localizator.GetStringByKey(key);
        }

        /// <summary>
        /// Runs on the UI thread through the dispatcher, so the new process start and the shutdown
        /// happen there even when called from a background callback.
        /// </summary>
        private void RestartApplication()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                System.Diagnostics.Process.Start(Application.ResourceAssembly.Location);
                System.Windows.Application.Current.Shutdown();
            });
        }

        private void OnUriRequested(string uri)
        {
            _eventTrackingModel.TrackRequestEvent(uri, _isQuiting);
        }

        /// <summary>
        /// Only trialing and active users produce a support event; all other statuses are ignored.
        /// </summary>
        private void OnSupportRequested()
        {
            switch (GetSubscribeStatus())
            {
                case SubscribeStatusEnum.Trialing:
                    _eventTrackingModel.TrackSupportTrial();
                    break;
                case SubscribeStatusEnum.Active:
                    _eventTrackingModel.TrackSupportUser();
                    break;
                case SubscribeStatusEnum.Deleted:
                    break;
                case SubscribeStatusEnum.PastDue:
                    break;
                default:
                    break;
            }
        }

        private void OnForgotPasswordRequested()
        {
            _eventTrackingModel.TrackForgotPassword();
        }

        private void OnCreateAccountRequested()
        {
            _eventTrackingModel.TrackCreateNewAccount();
        }

        /// <summary>
        /// The flag is read right after ShowLogin, so only user data delivered during that call
        /// counts as a successful login.
        /// </summary>
        private bool StartFirstRun()
        {
            _isUserDataCheckedOnline = false;
            _webHelper.ShowLogin(_hardwareId);

            return CheckUserDataCheckedOnline();
        }

        /// <summary>
        /// Requires fresh online data and an allowed PC, then decides by status. Active passes.
        /// Trialing passes while days remain and shows the trial page at 3 days or fewer. Past due
        /// passes after its notice. Deleted and unknown statuses refuse. For example, a trial with
        /// 0 days left sets IsTrialOver and returns false.
        /// </summary>
        private bool CheckUserDataCheckedOnline()
        {
            if (!_isUserDataCheckedOnline)
            {
                return false;
            }

            if (!CheckActivationAllowed(false))
            {
                return false;
            }

            switch (_userData.GetSubscribeStatus())
            {
                case SubscribeStatusEnum.Active:
                    _eventTrackingModel.TrackStandaloneUser();
                    return true;
                case SubscribeStatusEnum.Trialing:
                    _eventTrackingModel.TrackStandaloneTrialUser();

                    IsTrialOver = TrialDaysLeft == 0;
                    if (TrialDaysLeft <= _trialDaysToRemind)
                    {
                        _webHelper.ShowTrialState(TrialDaysLeft);
                    }

                    return TrialDaysLeft > 0;
                case SubscribeStatusEnum.PastDue:
                    IsPastDue = true;
                    _webHelper.ShowPastDue();

                    return true;
                case SubscribeStatusEnum.Deleted:
                    _webHelper.ShowDeleted();

                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// IsPcAllowed is stored as text and counts as allowed when above zero. When not silent, a
        /// refusal shows a dialog: OK opens the account page, and the other choice logs out, which
        /// resets data and restarts. Either way false is returned.
        /// </summary>
        private bool CheckActivationAllowed(bool isSilent)
        {
            if (Convert.ToInt32(_userData.IsPcAllowed) > 0)
            {
                return true;
            }

            if (!isSilent)
            {
                if (MessageDialogBox.Show(string.Format(_localizator.GetStringByKey("activation_error_message"), _userData.ComputersCount), _localizator.GetStringByKey("activation_error_caption"),
                    MessageBoxButton.OKCancel, _localizator.GetStringByKey("go_to_account"), null, null, _localizator.GetStringByKey("sign_out"), true) == MessageBoxResult.OK)
                {
                    _webHelper.ShowProfile();
                }
                else
                {
                    Logout();
                }
            }
            return false;
        }

        /// <summary>
        /// Acts on the offline verdict. Invalid data falls back to login. The Cheat verdict offers
        /// the profile page and refuses. An online-required verdict needs a confirmed connection
        /// and a blocking data request. Active and trialing users continue, and a background
        /// refresh starts while online.
        /// </summary>
        private bool StartOtherRuns()
        {
            switch (CheckOffline())
            {
                case CheckOfflineResultEnum.InvalidUserData:
                    return StartFirstRun();

                case CheckOfflineResultEnum.Cheat:
                    if (MessageDialogBox.Show(_localizator.GetStringByKey("cheating_error_message"), _localizator.GetStringByKey("cheating_error_caption"),
                        MessageBoxButton.YesNo, null, _localizator.GetStringByKey("choose_subscription_plan"), _localizator.GetStringByKey("quit"), null, true) == MessageBoxResult.Yes)
                    {
                        _webHelper.ShowProfile();
                    }
                    return false;

                case CheckOfflineResultEnum.NeedCheckOnline:
                    if (!ShowCheckConnectionMessage())
                    {
                        return false;
                    }

                    RequestUserData(true);

                    return CheckUserDataCheckedOnline();

                case CheckOfflineResultEnum.Trialing:
                    if (TrialDaysLeft <= _trialDaysToRemind)
                    {
                        _webHelper.ShowTrialState(TrialDaysLeft);
                    }

                    // Offline, the locally computed day count is the only source, so the
                    // trial-over flag is derived from it here.
                    if (!_webHelper.IsOnline())
                    {
                        IsTrialOver = TrialDaysLeft == 0;
                    }
                    break;
            }

            if (_webHelper.IsOnline())
            {
                RequestUserData(false);
            }

            return true;
        }

        /// <summary>
        /// Fire-and-forget: the decrement request runs on a thread-pool task and this method
        /// returns at once.
        /// </summary>
        private void RequestDecrementPhotos(int exportedPhotos)
        {
            string url = string.Format(OnlineUri.DecrementPhotosTemplate, exportedPhotos);
            string authHeader = "Bearer " + _userData.AuthToken;
            System.Threading.Tasks.Task.Run(async () => await _webHelper.RequestUserDataAsync(url, authHeader));
        }

        /// <summary>
        /// The blocking form is used when the caller reads _isUserDataCheckedOnline right
        /// afterwards; the other form starts the request on the thread pool and returns at once.
        /// </summary>
        private void RequestUserData(bool waitForResult)
        {
            string url = GetRequestUrl();
            string authHeader = "Bearer " + _userData.AuthToken;
            if (waitForResult)
            {
                _webHelper.RequestUserData(url, authHeader);
            }
            else
            {
                System.Threading.Tasks.Task.Run(async () => await _webHelper.RequestUserDataAsync(url, authHeader));
            }
        }

        /// <summary>
        /// A null reply marks the data as not checked online. Otherwise a server photos-left count
        /// higher than a non-negative local count is replaced by the local one, so exports already
        /// recorded locally are not undone: local 5 and server 8 keeps 5, while local -1 takes the
        /// server value. The merged data is copied in and saved, and the days left are taken from
        /// it.
        /// </summary>
        private void OnUserDataReceived(UserData userData, bool isFromBackground)
        {
            if (userData == null)
            {
                _isUserDataCheckedOnline = false;
                return;
            }
            if (!string.IsNullOrEmpty(_userData.PhotosLeft))
            {
                int oldPhotosLeftCount = Convert.ToInt32(_userData.PhotosLeft);
                int newPhotosLeftCount = Convert.ToInt32(userData.PhotosLeft);
                if (oldPhotosLeftCount >= 0 && oldPhotosLeftCount < newPhotosLeftCount)
                {
                    userData.PhotosLeft = _userData.PhotosLeft;
                }
            }
            userData.CopyTo(_userData);
            SaveUserData();
            TrialDaysLeft = Convert.ToInt32(_userData.DaysLeft);
            _isUserDataCheckedOnline = true;

            switch (_userData.GetSubscribeStatus())
            {
                case SubscribeStatusEnum.Active:
                    _eventTrackingModel.TrackSuccesLoginUser();
                    break;
                case SubscribeStatusEnum.Trialing:
                    _eventTrackingModel.TrackSuccesLoginTrial();
                    break;
                case SubscribeStatusEnum.Deleted:
                    // Only a background refresh closes the app for a deleted subscription; the
                    // startup path handles the deleted status itself.
                    if (isFromBackground)
                    {
                        _webHelper.ShowPastDue();
                        System.Windows.Application.Current.Shutdown();
                    }
                    break;
                case SubscribeStatusEnum.PastDue:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Builds the offline verdict in order: invalid data, a disallowed PC or an expired check
        /// window all need an online check. Active users need an online check once the next bill
        /// date has passed, and a last-run time later than now gives Cheat. Trialing users get the
        /// days left from the first launch plus the trial days. All other statuses need an online
        /// check.
        /// </summary>
        private CheckOfflineResultEnum CheckOffline()
        {
            if (!_userData.IsValid())
            {
                return CheckOfflineResultEnum.InvalidUserData;
            }

            if (!CheckActivationAllowed(true))
            {
                return CheckOfflineResultEnum.NeedCheckOnline;
            }

            var utcDateTimeNow = DateTime.UtcNow;
            var lastModifiedDateTime = SettingsHelper.GetUtcDateTimeFromUnixTimeSeconds(_userData.EventTime);
            // ExpiredDays is added as seconds to the last event time.
            var checkDateTime = lastModifiedDateTime.AddSeconds(Convert.ToDouble(_userData.ExpiredDays));
            if (checkDateTime.CompareTo(utcDateTimeNow) <= 0)
            {
                return CheckOfflineResultEnum.NeedCheckOnline;
            }
            var lastRunDateTime = SettingsHelper.GetUtcDateTimeFromUnixTimeSeconds(_userData.LastRunUserDate);
            SubscribeStatusEnum modelSubscribeStatus = _userData.GetSubscribeStatus();
            switch (modelSubscribeStatus)
            {
                case SubscribeStatusEnum.Active:
                    var nextPayDateTime = SettingsHelper.GetUtcDateTimeFromUnixTimeSeconds(_userData.NextBillDate);
                    if (lastRunDateTime.CompareTo(utcDateTimeNow) > 0)
                    {
                        return CheckOfflineResultEnum.Cheat;
                    }
                    if (utcDateTimeNow.CompareTo(nextPayDateTime) >= 0)
                    {
                        return CheckOfflineResultEnum.NeedCheckOnline;
                    }
                    return CheckOfflineResultEnum.Active;
                case SubscribeStatusEnum.Trialing:
                    var firstDateTime = SettingsHelper.GetUtcDateTimeFromUnixTimeSeconds(_userData.FirstLaunch);
                    var firstDateNeedTrial = firstDateTime.AddDays(Convert.ToDouble(_userData.TrialDays));
                    // The days are rounded up, so 2.1 days remaining gives 3. Once the trial end
                    // has passed the value is 0, which forces an online check.
                    TrialDaysLeft = utcDateTimeNow.CompareTo(firstDateNeedTrial) < 0 ? (int)Math.Ceiling(firstDateNeedTrial.Subtract(utcDateTimeNow).TotalDays) : 0;
                    if (TrialDaysLeft == 0)
                    {
                        return CheckOfflineResultEnum.NeedCheckOnline;
                    }
                    if (TrialDaysLeft > 0 && lastRunDateTime.CompareTo(utcDateTimeNow) > 0)
                    {
                        return CheckOfflineResultEnum.Cheat;
                    }
                    break;
                default:
                    return CheckOfflineResultEnum.NeedCheckOnline;
            }

            return CheckOfflineResultEnum.Trialing;
        }

        /// <summary>
        /// Hashes the key followed by the current Unix time with GetMd5Hash, then formats the auth
        /// URL from the hardware id and that signature.
        /// </summary>
        private string GetRequestUrl()
        {
            string timestamp = SettingsHelper.GetUtcNowUnixTimeSeconds(DateTime.UtcNow);
            string signature = SettingsHelper.GetMd5Hash(_signatureKey + timestamp);
            return string.Format(OnlineUri.AuthTemplate, _hardwareId, signature);
        }

        /// <summary>
        /// Places the body between two copies of the key and passes the result through
        /// SettingsHelper.Utf8ToBase64; WebHelper receives this method as its signature callback.
        /// </summary>
        private string GetWebResponseSignature(string webResponseBody)
        {
            return SettingsHelper.Utf8ToBase64(_signatureKey + webResponseBody + _signatureKey);
        }

        /// <summary>
        /// Reacts only to the logout address. From the export page it logs out fully and restarts
        /// the app; otherwise it tracks a plain logout and clears the data so that Start loops
        /// again.
        /// </summary>
        private void OnServiceUriRequested(string serviceUri)
        {
            if (serviceUri == "https://api.seldaza.example/logout")
            {
                if (IsExportSelected)
                {
                    _eventTrackingModel.TrackLogoutOnExport(_trialDaysLeft);
                    Logout();
                    return;
                }
                else
                {
                    _eventTrackingModel.TrackLogout();
                }
                ClearData();
            }
        }

        /// <summary>
        /// Stored data is decrypted and encrypted with the same key, so load and save must stay
        /// symmetric.
        /// </summary>
        private bool LoadUserData()
        {
            return SettingsHelper.LoadUserData(_userData, data => CryptHelper.Decrypt(data, _signatureKey));
        }

        private bool SaveUserData()
        {
            return SettingsHelper.SaveUserData(_userData, data => CryptHelper.Encrypt(data, _signatureKey));
        }

        private void ResetUserData()
        {
            _isUserDataCheckedOnline = false;
            _userData.Reset();
            SaveUserData();
        }

        /// <summary>
        /// Resets and saves the data, requests another Start pass and closes the web view.
        /// </summary>
        private void ClearData()
        {
            ResetUserData();
            _needRestart = true;
            _webHelper.CloseWebView();
        }

        private string GetHardwareId()
        {
            return SettingsHelper.GetMd5Hash(GetRawHardwareId());
        }

        /// <summary>
        /// Concatenates all baseboard serial numbers, then all processor ids, with no separator;
        /// the hash of this string becomes the hardware id.
        /// </summary>
        private string GetRawHardwareId()
        {
            List<string> motherBoardList = GetDevicePropertyList("Win32_BaseBoard", "SerialNumber");
            List<string> processorList = GetDevicePropertyList("Win32_Processor", "ProcessorId");

            string motherBoard = Aggregate(motherBoardList);
            string processor = Aggregate(processorList);

            return Aggregate(new string[] { motherBoard, processor });
        }

        private string Aggregate(IEnumerable<string> stringList)
        {
            StringBuilder seed = new StringBuilder();
            foreach (string st in stringList)
            {
                seed.Append(st);
            }
            return seed.ToString();
        }

        /// <summary>
        /// Queries every instance of the given WMI class and collects the named property as trimmed
        /// text.
        /// </summary>
        private List<string> GetDevicePropertyList(string fromWIN32Class, string classItemAdd)
        {
            List<string> motherBoardList = new List<string>();
            ManagementObjectSearcher mbs = new ManagementObjectSearcher("SELECT * FROM " + fromWIN32Class);
            try
            {
                foreach (ManagementObject mo in mbs.Get())
                {
                    motherBoardList.Add(mo[classItemAdd].ToString().Trim());
                }
            }
            catch (Exception)
            {
            }
            return motherBoardList;
        }

        #endregion        
    }
}
