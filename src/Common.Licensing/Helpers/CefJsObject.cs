using System;

namespace Common.Licensing.Helpers
{
    /// <summary>
    /// The object that the pages' script calls; each method runs the action it was given.
    /// </summary>
    public class CefJsObject
    {
        private readonly Action _onCheckConnection;
        private readonly Action _onSendFeedback;
        private readonly Action _onCreateAccount;
        private readonly Action _onForgotPassword;

        public CefJsObject(Action onCheckConnection, Action onSendFeedback, Action onCreateAccount, Action onForgotPassword)
        {
            _onCheckConnection = onCheckConnection;
            _onSendFeedback = onSendFeedback;
            _onCreateAccount = onCreateAccount;
            _onForgotPassword = onForgotPassword;
        }

        public void CheckConnection() => _onCheckConnection?.Invoke();

        public void SendFeedback() => _onSendFeedback?.Invoke();

        public void CreateAccount() => _onCreateAccount?.Invoke();

        public void ForgotPassword() => _onForgotPassword?.Invoke();
    }
}
