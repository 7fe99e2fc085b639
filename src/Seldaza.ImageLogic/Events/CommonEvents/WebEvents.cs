/*
 * Prism events that carry a requested URI string and a received web response string.
 */
using Prism.Events;

namespace Seldaza.ImageLogic.Events.CommonEvents
{
    public static class WebEvents
    {

        public class UriRequested : PubSubEvent<string>
        { }
        public class WebResponseReceived : PubSubEvent<string>
        { }
    }
}
