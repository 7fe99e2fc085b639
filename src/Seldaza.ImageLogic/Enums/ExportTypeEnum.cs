/*
 * Export destinations, plus None as the zero default and Cancel.
 */
namespace Seldaza.ImageLogic.Enums
{
    public enum ExportTypeEnum
    {
        None,
        File,
        Facebook,
        Twitter,
        Email,
        Dropbox,
        Cancel
    }
}
