/*
 * Holds up to four optional callbacks and hands them to a new CefJsObject each time the browser
 * asks for its script-facing object, which is exposed under one fixed class name.
 */
using System;
using Common.Licensing.Helpers;
using Seldaza.WebView.Interfaces;

namespace Common.Licensing.DataModels
{
    internal class CefJsObjectContainer : ICefJsObjectContainer
    {
        private readonly Action _onCheckConnection;
        private readonly Action _onSendFeedback;
        private readonly Action _onCreateAccount;
        private readonly Action _onForgotPassword;

        public CefJsObjectContainer(Action onCheckConnection = null, Action onSendFeedback = null, Action onCreateAccount = null, Action onForgotPassword = null)
        {
            _onCheckConnection = onCheckConnection;
            _onSendFeedback = onSendFeedback;
            _onCreateAccount = onCreateAccount;
            _onForgotPassword = onForgotPassword;
        }

        public string JsClassName => "ObjCConnector";

        /// <summary>
        /// Each call builds a fresh object, but every instance shares the same callback references,
        /// and any of them may be null.
        /// </summary>
        public object GetCefJsObject()
        {
            return new CefJsObject(_onCheckConnection, _onSendFeedback, _onCreateAccount, _onForgotPassword);
        }
    }
}
