/*
 * Progress events. One carries a ProgressInfoState when processing progress changes, and the other
 * is a status change notice with no payload.
 */
using Seldaza.ImageLogic.ImageLogics;
using Prism.Events;

namespace Seldaza.ImageLogic.Events.CommonEvents
{
    public static class ProgressOperationEvents
    {
        /// <summary>
        /// Raised if processing progress has changed
        /// </summary>
        public class ProgressInfoChangedEvent : PubSubEvent<ProgressInfoState>
        {

        }

        public class ProgressStatusChanged : PubSubEvent
        {

        }
    }
}
