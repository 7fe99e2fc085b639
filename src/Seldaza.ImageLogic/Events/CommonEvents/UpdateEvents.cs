using Prism.Events;

namespace Seldaza.ImageLogic.Events.CommonEvents
{
    /// <summary>
    /// Events of the update check, the update download and the update window.
    /// </summary>
    public static class UpdateEvents
    {
        /// <summary>
        /// Payload tells whether a newer version is available.
        /// </summary>
        public class CheckUpdateFinished : PubSubEvent<bool>
        {

        }

        public class UpdateFinished : PubSubEvent
        {

        }

        public class LoadUpdate : PubSubEvent
        {

        }

        /// <summary>
        /// Payload is the size of the download.
        /// </summary>
        public class LoadingStarted : PubSubEvent<double>
        {

        }

        /// <summary>
        /// Payload is the amount downloaded so far.
        /// </summary>
        public class LoadingProgressChanged : PubSubEvent<double>
        {

        }

        public class LoadingFinished : PubSubEvent
        {

        }
    }
}
