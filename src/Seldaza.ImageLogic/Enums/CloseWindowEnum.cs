/*
 * The payload of NavigationEvents.CloseMainWindow: quit, start over or close dialog.
 */
namespace Seldaza.ImageLogic.Enums
{
    public enum CloseWindowEnum
    {
        Quit,
        StartOver,
        CloseDialog
    }
}
