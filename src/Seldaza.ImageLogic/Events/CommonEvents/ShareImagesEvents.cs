/*
 * Prism events for Facebook and Twitter sharing, each carrying one bool.
 */
using Prism.Events;

namespace Seldaza.ImageLogic.Events.CommonEvents
{
    public static class ShareImagesEvents
    {
        public class ShareFacebookEvent : PubSubEvent<bool>
        {

        }

        public class ShareTwitterEvent : PubSubEvent<bool>
        {

        }
    }
}
