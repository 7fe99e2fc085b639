/*
 * Backs the up-to-date view: it reports the running application's version from the version helper
 * and, when the user confirms, publishes UpdateFinished so UpdateModel ends the dialog.
 */
namespace Seldaza.Update.Models
{
    #region Using Directives

    using Prism.Events;
    using Seldaza.ImageLogic.Events;
    using static Seldaza.ImageLogic.Events.CommonEvents.UpdateEvents;
    using Seldaza.Update.Helpers;
    using Seldaza.Update.Models.Interfaces;

    #endregion

    public class UpdatedModel : IUpdatedModel
    {
        #region Private Fields

        private readonly IEventAggregator _eventAggregator;
        private readonly IVersionHelper _versionHelper;

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize new instance of <see cref="UpdatedModel"/>
        /// </summary>
        public UpdatedModel()
        {
            // Taken from EventContainer.EventInstance like the other update models; UpdateFinished
            // published here reaches UpdateModel only if both use the same aggregator.
            _eventAggregator = EventContainer.EventInstance.EventAggregator;
            _versionHelper = new VersionHelper();
        }

        #endregion

        #region Methods
        
        public string GetApplicationVersion()
        {
            return _versionHelper.GetApplicationVersion();
        }

        public void FinishUpdating()
        {
            _eventAggregator.GetEvent<UpdateFinished>().Publish();
        }

        #endregion
    }
}
