using Prism.Events;

namespace Seldaza.ImageLogic.Events
{
    /// <summary>
    /// Holds the one event aggregator that every part of the program publishes and subscribes
    /// through.
    /// </summary>
    public class EventContainer
    {
        private static readonly EventContainer _eventInstance = new EventContainer();

        public static EventContainer EventInstance => _eventInstance;

        public IEventAggregator EventAggregator { get; } = new EventAggregator();
    }
}
