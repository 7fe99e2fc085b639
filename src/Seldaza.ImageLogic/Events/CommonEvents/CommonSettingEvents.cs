using Prism.Events;

namespace Seldaza.ImageLogic.Events.CommonEvents
{
    /// <summary>
    /// Events about application-wide settings.
    /// </summary>
    public static class CommonSettingEvents
    {
        /// <summary>
        /// Carries no value; the sound worker toggles its state on each event.
        /// </summary>
        public class ChangeSoundState : PubSubEvent
        {

        }
    }
}
