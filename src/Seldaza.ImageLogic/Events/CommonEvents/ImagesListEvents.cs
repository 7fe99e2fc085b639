/*
 * Prism events for the image list: the session was cleared, an add failed (with a string) or
 * finished (with the added IFullImage), an image was removed or the selection changed, a
 * cancellation carrying a bool, and a payload-free change in the image count.
 */
using Prism.Events;
using Seldaza.ImageLogic.Interfaces;

namespace Seldaza.ImageLogic.Events.CommonEvents
{
    public static class ImagesListEvents
    {

        public class SessionCleared : PubSubEvent
        { }

        public class ImageAddFailed : PubSubEvent<string>
        {
        }

        public class ImageAddFinished : PubSubEvent<IFullImage>
        {

        }

        public class ImageRemove : PubSubEvent<IFullImage>
        {

        }

        public class OperationCancelledEvent : PubSubEvent<bool>
        {

        }

        public class SelectedImageChangedEvent : PubSubEvent<IFullImage>
        {

        }

        public class ImagesCountChangedEvent : PubSubEvent
        {

        }
    }
}
