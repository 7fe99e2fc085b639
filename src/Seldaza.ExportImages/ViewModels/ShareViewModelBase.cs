using System;
using System.Windows.Media.Imaging;
using Common.MVVM;
using Prism.Commands;
using Seldaza.MessageDialog;

namespace Seldaza.ExportImages.ViewModels
{
    /// <summary>
    /// The share window of one service: sign in through the login page (a saved sign-in first),
    /// prepare the photos, then show the preview until the user shares or closes.
    /// </summary>
    public abstract class ShareViewModelBase : ObservableItem
    {
        private string _loginUri;
        private string _userName;
        private bool _isSignedIn;
        private BitmapSource _preview;
        private bool _isPreviewReady;
        private int _photosCount;
        private string _message;
        private DelegateCommand _shareCommand;
        private DelegateCommand _logOutCommand;
        private DelegateCommand _closeCommand;

        /// <summary>
        /// Set by the view: closes the window.
        /// </summary>
        public Action CloseRequested;

        /// <summary>
        /// Set by the view: keeps the window working until ShareFinished, while the model waits
        /// for the preview to be shared.
        /// </summary>
        public Action WaitForShare;

        /// <summary>
        /// Set by the view: ends WaitForShare.
        /// </summary>
        public Action ShareFinished;

        public string LoginUri
        {
            get { return _loginUri; }
            set
            {
                _loginUri = value;
                RaisePropertyChanged(() => LoginUri);
            }
        }

        public string UserName
        {
            get { return _userName; }
            set
            {
                _userName = value;
                RaisePropertyChanged(() => UserName);
            }
        }

        public bool IsSignedIn
        {
            get { return _isSignedIn; }
            set
            {
                _isSignedIn = value;
                RaisePropertyChanged(() => IsSignedIn);
            }
        }

        public BitmapSource Preview
        {
            get { return _preview; }
            set
            {
                _preview = value;
                RaisePropertyChanged(() => Preview);
            }
        }

        public bool IsPreviewReady
        {
            get { return _isPreviewReady; }
            set
            {
                _isPreviewReady = value;
                RaisePropertyChanged(() => IsPreviewReady);
                ShareCommand.RaiseCanExecuteChanged();
            }
        }

        public int PhotosCount
        {
            get { return _photosCount; }
            set
            {
                _photosCount = value;
                RaisePropertyChanged(() => PhotosCount);
            }
        }

        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                RaisePropertyChanged(() => Message);
            }
        }

        public DelegateCommand ShareCommand => _shareCommand ?? (_shareCommand = new DelegateCommand(OnShare, () => IsPreviewReady));

        public DelegateCommand LogOutCommand => _logOutCommand ?? (_logOutCommand = new DelegateCommand(OnLogOut));

        public DelegateCommand CloseCommand => _closeCommand ?? (_closeCommand = new DelegateCommand(() => CloseRequested?.Invoke()));

        /// <summary>
        /// Signs in with the saved sign-in, or shows the login page.
        /// </summary>
        public abstract void Start();

        /// <summary>
        /// Each page the login browser reaches.
        /// </summary>
        public abstract void OnNavigated(Uri uri);

        protected abstract void Share();

        protected abstract Uri GetLogOutUri();

        /// <summary>
        /// A user name means the sign-in worked, and the photos are prepared unless a preview
        /// already waits; without one the login page stays.
        /// </summary>
        protected async void OnSignedIn(string userName, Func<System.Threading.Tasks.Task> prepareSharing)
        {
            if (string.IsNullOrEmpty(userName))
            {
                return;
            }

            UserName = userName;
            IsSignedIn = true;
            if (!IsPreviewReady)
            {
                await prepareSharing();
            }
        }

        protected void OnSharingPreviewReady(BitmapSource preview, int photosCount)
        {
            PhotosCount = photosCount;
            Preview = preview;
            IsPreviewReady = true;
            WaitForShare?.Invoke();
        }

        protected void OnShowErrorMessage(string message)
        {
            MessageDialogBox.Show(message);
        }

        private void OnShare()
        {
            Share();
            ShareFinished?.Invoke();
        }

        private void OnLogOut()
        {
            IsSignedIn = false;
            LoginUri = GetLogOutUri()?.ToString();
        }
    }
}
