/*
 * Holds the dialog's current step and moves it between the checking, description, downloading and
 * up-to-date views in answer to aggregator events, all handled on the UI thread. SetDialogState
 * records whether the dialog is visible and starts at the checking view; CheckUpdateFinished then
 * picks the description view, the up-to-date view or the end of updating, LoadUpdate picks the
 * downloading view, and UpdateFinished ends it. Every view change raises ViewChanged, after which
 * UpdateViewModel reads the new view through GetCurrentView.
 */
namespace Seldaza.Update.Models
{
    #region Using Directives

    using System;
    using Seldaza.Update.Views.UserControls;
    using Seldaza.ImageLogic.Events;
    using static Seldaza.ImageLogic.Events.CommonEvents.UpdateEvents;
    using Seldaza.Update.Models.Interfaces;

    #endregion

    public class UpdateModel : IUpdateModel
    {
        #region Private Fields

        private readonly Prism.Events.IEventAggregator _eventAggregator;

        /// <summary>
        /// True when the dialog was opened modally; false in background mode, where the window
        /// stays hidden unless an update is found.
        /// </summary>
        private bool _canShowDialogAfterCheck;
        private object _currentView;

        #endregion

        #region Events

        /// <summary>
        /// Event is raised when updating is finished
        /// </summary>
        public event EventHandler UpdateFinished;

        /// <summary>
        /// Event is raised when child view is changed
        /// </summary>
        public event EventHandler ViewChanged;

        /// <summary>
        /// Event is raised when description view is showed
        /// </summary>
        public event EventHandler DescriptionShowed;

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize new instance of <see cref="UpdateModel"/>
        /// </summary>
        public UpdateModel()
        {
            _eventAggregator = EventContainer.EventInstance.EventAggregator;

            _eventAggregator.GetEvent<UpdateFinished>()
                .Subscribe(OnUpdateFinishedEvent, Prism.Events.ThreadOption.UIThread);
            _eventAggregator.GetEvent<CheckUpdateFinished>()
                .Subscribe(OnCheckUpdateFinishedEvent, Prism.Events.ThreadOption.UIThread);
            _eventAggregator.GetEvent<LoadUpdate>().Subscribe(OnLoadUpdateEvent, Prism.Events.ThreadOption.UIThread);
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Value of child view
        /// </summary>
        private object CurrentView
        {
            // Write-only: every assignment, even of an equal view, raises ViewChanged, and readers
            // go through GetCurrentView.
            set
            {
                _currentView = value;
                OnCurrentViewChanged();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Get value of <see cref="CurrentView"/>
        /// </summary>
        public object GetCurrentView()
        {
            return _currentView;
        }

        public void SetDialogState(bool canShowDialogAfterCheck)
        {
            _canShowDialogAfterCheck = canShowDialogAfterCheck;
            // The flag is stored before the checking view is created, because creating that view
            // starts the check whose result handler reads the flag.
            CurrentView = new CheckUpdateView();
        }

        #endregion

        #region Private Methods

        private void OnCurrentViewChanged()
        {
            RaiseViewChangedEvent();
        }

        private void OnUpdateFinishedEvent()
        {
            RaiseUpdateFinishedEvent();
        }

        private void OnLoadUpdateEvent()
        {
            CurrentView = new LoadUpdateView();
        }

        private void OnCheckUpdateFinishedEvent(bool isUpdateAvailable)
        {
            // Four outcomes: update found with the dialog visible shows the description; update
            // found in background mode shows it and raises DescriptionShowed so the hidden window
            // appears; no update with the dialog visible shows the up-to-date view; no update in
            // background mode ends updating without ever showing the window.
            if (isUpdateAvailable)
            {
                CurrentView = new UpdateDescriptionView();

                if (_canShowDialogAfterCheck == false)
                {
                    DescriptionShowed?.Invoke(this, new EventArgs());
                    return;
                }
            }
            else
            {
                if (_canShowDialogAfterCheck)
                {
                    CurrentView = new UpdatedView();
                    return;
                }

                OnUpdateFinishedEvent();
            }
        }


        private void RaiseViewChangedEvent()
        {
            ViewChanged?.Invoke(this, new EventArgs());
        }

        private void RaiseUpdateFinishedEvent()
        {
            UpdateFinished?.Invoke(this, new EventArgs());
        }
        #endregion
    }
}
