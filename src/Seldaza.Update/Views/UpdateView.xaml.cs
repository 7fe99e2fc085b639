/*
 * Code-behind of the update window: it sets a new UpdateViewModel as data context, closes itself
 * when updating finishes, and in background mode becomes visible only when an update description
 * is shown. The _isClosed flag keeps Close from running twice and Show from being called once the
 * window is closed.
 */
namespace Seldaza.Update.Views
{
    #region Using Directives

    using System;
    using System.Windows;
    using System.Windows.Input;
    using Seldaza.Update.ViewModels;
    using Seldaza.Update.ViewModels.Interfaces;

    #endregion

    public partial class UpdateView : Window, IUpdateView
    {
        #region Private Fields

        private readonly IUpdateViewModel _updateViewModel;
        private bool _isClosed;

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize new instance of <see cref="UpdateView"/>
        /// </summary>
        public UpdateView()
        {
            InitializeComponent();

            _updateViewModel = new UpdateViewModel();
            _updateViewModel.UpdateFinished += OnUpdateFinished;
            _updateViewModel.DescriptionShowed += OnDescriptionShowed;

            DataContext = _updateViewModel;
        }

        #endregion

        #region Private Methods

        private void OnUpdateFinished(object sender, EventArgs e)
        {
            if (_isClosed == false)
            {
                _isClosed = true;
                // The flag is set before Close so a second UpdateFinished arriving while closing
                // does nothing.
                Close();
            }
        }

        private void OnClosed(object sender, EventArgs e)
        {
            _isClosed = true;
        }

        private void OnDescriptionShowed(object sender, EventArgs e)
        {
            if (_isClosed == false)
            {
                // Show, not ShowDialog: in background mode the window appears without blocking
                // anyone.
                Show();
            }
        }

        #endregion

        #region Methods

        void IUpdateView.ShowDialog(bool canShowAsDialog)
        {
            // Runs first so the checking view, and with it the update check, is in place before
            // the modal loop starts; when false, the window stays hidden.
            _updateViewModel.SetDialogState(canShowAsDialog);

            if (canShowAsDialog)
            {
                ShowDialog();
            }
        }

        /// <summary>
        /// Move view
        /// </summary>
        private void OnViewMouseDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        #endregion
    }
}
