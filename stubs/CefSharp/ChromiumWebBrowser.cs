// Stand-in for CefSharp's WPF browser control (stubs/CefSharp): it keeps what it is given and
// renders nothing.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace CefSharp.Wpf
{
    public class ChromiumWebBrowser : Control
    {
        public static readonly DependencyProperty AddressProperty =
            DependencyProperty.Register(nameof(Address), typeof(string), typeof(ChromiumWebBrowser));

        private readonly Dictionary<string, object> _jsObjects = new Dictionary<string, object>();

        public string Address
        {
            get { return (string)GetValue(AddressProperty); }
            set { SetValue(AddressProperty, value); }
        }

        public IRequestHandler RequestHandler { get; set; }

        public IContextMenuHandler MenuHandler { get; set; }

        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;

        public void RegisterJsObject(string name, object objectToBind)
        {
            _jsObjects[name] = objectToBind;
        }

        /// <summary>
        /// Does nothing in this stub, unlike CefSharp, which runs the script in the browser's main
        /// frame.
        /// </summary>
        public void ExecuteScriptAsync(string script)
        {
        }
    }
}
