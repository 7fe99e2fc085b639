/*
 * Prism events for navigation and windows: go to a module by name, show or hide the secondary
 * window and the main content, close the main window with a CloseWindowEnum choice, close the
 * application, and notices that a single image loaded, the window resized, or the image size
 * changed as a WPF Size.
 */
using System.Windows;
using Prism.Events;
using Seldaza.ImageLogic.Enums;

namespace Seldaza.ImageLogic.Events.CommonEvents
{
    public static class NavigationEvents
    {
        public class NavigateToModule : PubSubEvent<NavigateModuleNamesEnum>
        {
        }

        public class ShowSecondaryWindow : PubSubEvent
        {

        }
        public class HideSecondaryWindow : PubSubEvent
        {

        }

        public class ImageSizeChanged : PubSubEvent<Size>
        { }

        public class ShowMainContent : PubSubEvent
        { }

        public class HideMainContent : PubSubEvent
        { }

        public class CloseMainWindow : PubSubEvent<CloseWindowEnum>
        { }

        public class CloseApplication : PubSubEvent
        { }

        public class SingleImageLoaded : PubSubEvent
        { }

        public class WindowSizeChanged : PubSubEvent
        { }
    }
}
