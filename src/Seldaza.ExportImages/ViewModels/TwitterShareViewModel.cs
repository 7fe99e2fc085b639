using System;
using Seldaza.ExportImages.Models;

namespace Seldaza.ExportImages.ViewModels
{
    public class TwitterShareViewModel : ShareViewModelBase
    {
        private readonly TwitterShareModel _model;

        public TwitterShareViewModel()
        {
            _model = new TwitterShareModel
            {
                ShowErrorMessage = OnShowErrorMessage,
                CloseSharingWindow = () => CloseRequested?.Invoke(),
                SharingPreviewReady = preview => OnSharingPreviewReady(preview, _model.GetExportedImagesCount())
            };
        }

        public override void Start()
        {
            var userName = _model.LoadUserData();
            if (userName == null)
            {
                LoginUri = _model.GetLoginUrl()?.ToString();
                return;
            }

            OnSignedIn(userName, _model.PrepareSharing);
        }

        public override void OnNavigated(Uri uri)
        {
            var verifierCode = _model.ParseOAuthResult(uri);
            if (verifierCode != null)
            {
                OnSignedIn(_model.GetUserData(verifierCode), _model.PrepareSharing);
            }
        }

        protected override void Share()
        {
            _model.SharePhotoCollection(Message);
        }

        protected override Uri GetLogOutUri()
        {
            return _model.GetLogOutUrl();
        }
    }
}
