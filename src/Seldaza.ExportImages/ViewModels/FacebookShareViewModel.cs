using System;
using Seldaza.ExportImages.Models;

namespace Seldaza.ExportImages.ViewModels
{
    public class FacebookShareViewModel : ShareViewModelBase
    {
        private readonly FacebookShareModel _model;
        private string _accessToken;

        public FacebookShareViewModel()
        {
            _model = new FacebookShareModel
            {
                ShowErrorMessage = OnShowErrorMessage,
                CloseSharingWindow = () => CloseRequested?.Invoke(),
                SharingPreviewReady = preview => OnSharingPreviewReady(preview, _model.GetExportedImagesCount())
            };
        }

        public override void Start()
        {
            _accessToken = _model.LoadAccessToken();
            var userName = string.IsNullOrEmpty(_accessToken) ? null : _model.GetUserName(_accessToken);
            if (userName == null)
            {
                LoginUri = _model.GetLoginUrl().ToString();
                return;
            }

            OnSignedIn(userName, _model.PrepareSharing);
        }

        public override void OnNavigated(Uri uri)
        {
            if (_model.IsNeedLogOut(uri))
            {
                CloseRequested?.Invoke();
                return;
            }

            var oauthResult = _model.ParseOAuthResult(uri);
            if (oauthResult == null)
            {
                return;
            }

            _accessToken = _model.GetAccessToken(oauthResult);
            OnSignedIn(_model.GetUserName(_accessToken), _model.PrepareSharing);
        }

        protected override void Share()
        {
            _model.SharePhotoCollection(_accessToken, Message);
        }

        protected override Uri GetLogOutUri()
        {
            return string.IsNullOrEmpty(_accessToken) ? _model.GetLogOutUrl() : _model.GetLogOutUrl(_accessToken);
        }
    }
}
