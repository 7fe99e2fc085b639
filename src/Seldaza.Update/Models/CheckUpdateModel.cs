/*
 * Checks in the background whether a newer application version is offered and reports the answer
 * as a CheckUpdateFinished event on the event aggregator, where UpdateModel picks the next view.
 * The check starts from the constructor, so creating this model (as CheckUpdateViewModel does) is
 * what starts it. FinishUpdating lets the checking view cancel by publishing UpdateFinished, which
 * ends the whole dialog.
 */
namespace Seldaza.Update.Models
{
    #region Using Directives

    using System;
    using System.Threading.Tasks;
    using Prism.Events;
    using Seldaza.ImageLogic.Events;
    using static Seldaza.ImageLogic.Events.CommonEvents.UpdateEvents;
    using Seldaza.Update.Helpers;
    using Seldaza.Update.Models.Interfaces;

    #endregion

    public class CheckUpdateModel : ICheckUpdateModel
    {
        #region Private Fields

        private readonly IEventAggregator _eventAggregator;
        private readonly IRequestHelper _requestHelper;
        private readonly IVersionHelper _versionHelper;

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize new instance of <see cref="CheckUpdateModel"/>
        /// </summary>
        public CheckUpdateModel()
        {
            _eventAggregator = EventContainer.EventInstance.EventAggregator;
            _requestHelper = new HttpRequestHelper();
            _versionHelper = new VersionHelper();

            // Runs last so that the aggregator and both helpers are set before the background task
            // can use them.
            CheckForUpdates();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Method to check for updates
        /// </summary>
        private void CheckForUpdates()
        {
            // Task.Run returns at once, so the constructor does not wait for the request; only the
            // continuation below reacts to a fault in the task.
            try
            {
                // A failed check offers no update, so the dialog leaves the checking view.
                Task.Run(async () => await CheckForUpdatesAsync())
                    .ContinueWith(check => _eventAggregator.GetEvent<CheckUpdateFinished>().Publish(false), TaskContinuationOptions.OnlyOnFaulted);
            }
            catch
            {
                // ignored
            }
        }

        private async Task CheckForUpdatesAsync()
        {
            string actualVersion = _requestHelper.GetActualVersion();
            // True only when a non-empty version string came back and IsVersionActual returns true
            // for it; a null or empty reply publishes false.
            bool isUpdateAvailable = string.IsNullOrEmpty(actualVersion) == false
                                     && _versionHelper.IsVersionActual(actualVersion);
            _eventAggregator.GetEvent<CheckUpdateFinished>().Publish(isUpdateAvailable);
        }

        #endregion

        #region Methods

        public void FinishUpdating()
        {
            _eventAggregator.GetEvent<UpdateFinished>().Publish();
        }

        #endregion
    }
}
