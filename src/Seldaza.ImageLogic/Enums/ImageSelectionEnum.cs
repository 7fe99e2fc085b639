/*
 * Which images are meant. It is the payload of ExportEvents.ShowExportDialogEvent.
 */
namespace Seldaza.ImageLogic.Enums
{
    public enum ImageSelectionEnum
    {
        All,
        Checked,
        Single,
        None
    }
}
