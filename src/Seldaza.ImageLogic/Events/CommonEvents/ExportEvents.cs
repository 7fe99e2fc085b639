/*
 * Prism pub/sub events for exporting. One shows the export dialog, with an ImageSelectionEnum
 * saying which images. One hides it, carrying a bool. Three payload-free events say that an export
 * started, finished or was cancelled. Publishers and subscribers get each event type from Prism's
 * event aggregator.
 */
using Prism.Events;
using Seldaza.ImageLogic.Enums;

namespace Seldaza.ImageLogic.Events.CommonEvents
{
    public static class ExportEvents
    {
        /// <summary>
        /// Show Image Export dialog
        /// </summary>
        public class ShowExportDialogEvent : PubSubEvent<ImageSelectionEnum>
        {
            public ShowExportDialogEvent()
            {

            }
        }

        /// <summary>
        /// Hide Image Export dialog
        /// </summary>
        public class HideExportDialogEvent : PubSubEvent<bool>
        {
            public HideExportDialogEvent()
            {

            }
        }

        public class ExportCancelled : PubSubEvent
        {

        }

        public class ExportFinished : PubSubEvent
        {

        }

        public class ExportStarted : PubSubEvent
        {

        }
    }
}
