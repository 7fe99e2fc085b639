/*
 * Serves the description view by reading the offered version and its description through the
 * request helper and turning the user's choice into aggregator events. InstallUpdate switches the
 * dialog to the downloading view and starts the download, while RemindLater closes the dialog
 * without installing.
 */
namespace Seldaza.Update.Models
{
    #region Using Directives

    using System;
    using Prism.Events;
    using Seldaza.ImageLogic.Events;
    using static Seldaza.ImageLogic.Events.CommonEvents.UpdateEvents;
    using Seldaza.Update.Helpers;
    using Seldaza.Update.Models.Interfaces;

    #endregion

    public class UpdateDescriptionModel : IUpdateDescriptionModel
    {
        #region Private Fields

        private readonly IEventAggregator _eventAggregator;
        private readonly IRequestHelper _requestHelper;

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize new instance of <see cref="UpdateDescriptionModel"/>
        /// </summary>
        public UpdateDescriptionModel()
        {
            _eventAggregator = EventContainer.EventInstance.EventAggregator;
            _requestHelper = new HttpRequestHelper();
        }

        #endregion

        #region Methods

        public string GetUpdateDescription()
        {
            return _requestHelper.GetUpdateDescription();
        }

        public string GetUpdateVersion()
        {
            Version version = new Version(_requestHelper.GetActualVersion());
            return $"{version.Major}.{version.Minor}.{version.Build}";
        }

        public void InstallUpdate()
        {
            _eventAggregator.GetEvent<LoadUpdate>().Publish();
            _requestHelper.DownloadApplicationAsync();
        }

        public void RemindLater()
        {
            _eventAggregator.GetEvent<UpdateFinished>().Publish();
        }

        #endregion
    }
}
