/*
 * Three named choices, Cancel, Rename and Overwrite, with the default values 0, 1 and 2.
 */
namespace Seldaza.ExportDialog.DataModels {
    public enum ExistingFileAction
    {
        Cancel,
        Rename,
        Overwrite
    }
}
