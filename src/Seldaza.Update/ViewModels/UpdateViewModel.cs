/*
 * View model of the update window: it owns the UpdateModel, mirrors the model's current step into
 * the bindable CurrentView, and passes the model's UpdateFinished and DescriptionShowed events up
 * to the window with this view model as sender. Nothing is pushed to it; after each ViewChanged
 * the view is pulled through GetCurrentView and stored, which raises PropertyChanged for
 * CurrentView.
 */
namespace Seldaza.Update.ViewModels
{
    #region Using Directives

    using System;

    using Seldaza.Update.Models;
    using Seldaza.Update.Models.Interfaces;
    using Seldaza.Update.ViewModels.Interfaces;

    #endregion

    public class UpdateViewModel : Common.MVVM.ObservableItem, IUpdateViewModel
    {
        #region Private Fields

        /// <summary>
        /// Starts null and changes only when the model raises ViewChanged.
        /// </summary>
        private object _currentView;

        private readonly IUpdateModel _updateModel;

        #endregion

        #region Events

        /// <summary>
        /// Event is raised when updating is finished
        /// </summary>
        public event EventHandler UpdateFinished;

        /// <summary>
        /// Event is raised when update description is showed
        /// </summary>
        public event EventHandler DescriptionShowed;

        #endregion

        #region Properties

        /// <summary>
        /// Current child view
        /// </summary>
        public object CurrentView
        {
            get { return _currentView; }
            set
            {
                _currentView = value;
                RaisePropertyChanged(() => CurrentView);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize new instance of <see cref="UpdateViewModel"/>
        /// </summary>
        public UpdateViewModel()
        {
            _updateModel = new UpdateModel();
            // Handlers are attached before SetDialogState can be called, so the first ViewChanged,
            // for the checking view, is not missed.
            _updateModel.UpdateFinished += OnUpdateFinished;
            _updateModel.ViewChanged += OnViewChanged;
            _updateModel.DescriptionShowed += OnDescriptionShowed;
        }

        #endregion

        #region Methods

        public void SetDialogState(bool canShowDialogAfterCheck)
        {
            // True means the window is shown modally; false means background mode, where the
            // window waits for an update to be found.
            _updateModel.SetDialogState(canShowDialogAfterCheck);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Update value of <see cref="CurrentView"/>
        /// </summary>        
        private void UpdateCurrentView()
        {
            CurrentView = _updateModel.GetCurrentView();
        }

        private void OnViewChanged(object sender, EventArgs e)
        {
            UpdateCurrentView();
        }

        private void OnUpdateFinished(object sender, EventArgs e)
        {
            UpdateFinished?.Invoke(this, new EventArgs());
        }

        private void OnDescriptionShowed(object sender, EventArgs e)
        {
            DescriptionShowed?.Invoke(this, new EventArgs());
        }

        #endregion
    }
}
