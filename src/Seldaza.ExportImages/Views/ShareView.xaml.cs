using System;
using System.Windows;
using System.Windows.Navigation;
using System.Windows.Threading;
using Seldaza.ExportImages.ViewModels;

namespace Seldaza.ExportImages.Views
{
    /// <summary>
    /// The share window of the view model it is given.
    /// </summary>
    public partial class ShareView : Window
    {
        private readonly ShareViewModelBase _viewModel;
        private DispatcherFrame _shareFrame;
        private bool _isClosed;

        public ShareView(ShareViewModelBase viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            _viewModel.CloseRequested = () =>
            {
                if (!_isClosed)
                {
                    Close();
                }
            };
            _viewModel.WaitForShare = () =>
            {
                if (_isClosed)
                {
                    return;
                }

                _shareFrame = new DispatcherFrame();
                Dispatcher.PushFrame(_shareFrame);
            };
            _viewModel.ShareFinished = EndShareFrame;
            DataContext = _viewModel;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            _viewModel.Start();
        }

        private void OnBrowserNavigated(object sender, NavigationEventArgs e)
        {
            _viewModel.OnNavigated(e.Uri);
        }

        private void OnClosed(object sender, EventArgs e)
        {
            _isClosed = true;
            EndShareFrame();
        }

        private void EndShareFrame()
        {
            if (_shareFrame != null)
            {
                _shareFrame.Continue = false;
            }
        }
    }
}
