/*
 * Module names sent through NavigationEvents.NavigateToModule. None is the zero default.
 */
namespace Seldaza.ImageLogic.Enums
{
    public enum NavigateModuleNamesEnum
    {
        None,
        ImportImages,
        ImageView,
        ImageList,
        ExportComplete,
        SharingComplete,
        WaitExport,
        PrepareSharing
    }
}
