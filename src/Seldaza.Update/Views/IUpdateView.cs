namespace Seldaza.Update.Views
{
    public interface IUpdateView
    {
        /// <summary>
        /// Starts the check; the window opens at once when canShowAsDialog, otherwise only
        /// when an update is found.
        /// </summary>
        void ShowDialog(bool canShowAsDialog);
    }
}
