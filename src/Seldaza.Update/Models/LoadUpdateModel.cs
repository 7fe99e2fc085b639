/*
 * Turns the aggregator's download events into plain .NET events for LoadUpdateViewModel and
 * carries out the two choices offered while downloading. The constructor subscribes to
 * LoadingStarted, LoadingProgressChanged and LoadingFinished with ThreadOption.UIThread, so each
 * handler, and the event it raises in turn, runs on the UI thread whatever thread published.
 * FinishUpdating ends the dialog through UpdateFinished, and InstallUpdate hands over to the
 * downloaded file.
 */
namespace Seldaza.Update.Models
{
    #region Using Directives

    using System;
    using System.Diagnostics;
    using System.Windows;
    using Prism.Events;
    using Seldaza.ImageLogic.Events;
    using static Seldaza.ImageLogic.Events.CommonEvents.UpdateEvents;
    using Seldaza.Update.Helpers;
    using Seldaza.Update.Models.Interfaces;

    #endregion

    public class LoadUpdateModel : ILoadUpdateModel
    {
        #region Private Fields

        private readonly IEventAggregator _eventAggregator;
        private readonly IRequestHelper _requestHelper;

        #endregion

        #region Events

        /// <summary>
        /// Event is raised when update loading is starts
        /// </summary>
        public event EventHandler<double> LoadingStarted;

        /// <summary>
        /// Event is raised when update loading progress changed
        /// </summary>
        public event EventHandler<double> ProgressChanged;

        /// <summary>
        /// Event is raised when new updated is loaded
        /// </summary>
        public event EventHandler UpdateLoaded;

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize new instance of <see cref="LoadUpdateModel"/>
        /// </summary>
        public LoadUpdateModel()
        {
            _eventAggregator = EventContainer.EventInstance.EventAggregator;
            _requestHelper = new HttpRequestHelper();

            _eventAggregator.GetEvent<LoadingStarted>().Subscribe(OnLoadingStartedEvent, ThreadOption.UIThread);
            _eventAggregator.GetEvent<LoadingFinished>().Subscribe(OnLoadingFinishedEvent, ThreadOption.UIThread);
            _eventAggregator.GetEvent<LoadingProgressChanged>()
                .Subscribe(OnLoadingProgressChangedEvent, ThreadOption.UIThread);
        }

        #endregion

        #region Private Methods

        private void OnLoadingFinishedEvent()
        {
            // Raised with empty arguments; listeners learn only that the download has finished.
            UpdateLoaded?.Invoke(this, new EventArgs());
        }

        private void OnLoadingProgressChangedEvent(double progress)
        {
            ProgressChanged?.Invoke(this, progress);
        }

        private void OnLoadingStartedEvent(double size)
        {
            // The value passed on here becomes the package size that LoadUpdateViewModel checks
            // later progress values against.
            LoadingStarted?.Invoke(this, size);
        }

        #endregion

        #region Methods

        public void FinishUpdating()
        {
            _eventAggregator.GetEvent<UpdateFinished>().Publish();
        }

        public void InstallUpdate()
        {
            string modulePath = _requestHelper.GetDownloadPath();

            // Starts the file at the download path and only then asks the WPF application to shut
            // down; if Process.Start throws, Shutdown is never reached and the application stays
            // open.
            Process.Start(modulePath);
            Application.Current.Shutdown();
        }

        #endregion
    }
}
