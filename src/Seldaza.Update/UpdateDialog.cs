/*
 * Entry point of the update dialog: each call builds a new update window and hands it the mode.
 */
namespace Seldaza.Update
{
    #region Using Directives

    using System.Windows;
    using Seldaza.Update.ViewModels.Interfaces;

    #endregion

    public static class UpdateDialog
    {
        #region Private Fields

        private static Seldaza.Update.Views.IUpdateView updateView;

        #endregion

        #region Methods

        /// <summary>
        /// Check if update is available and show update dialog
        /// </summary>
        public static void Show(bool isBackgroundMode)
        {
            updateView = new Seldaza.Update.Views.UpdateView();
            // Background mode passes false, so the window is not shown modally and this call
            // returns at once.
            updateView.ShowDialog(isBackgroundMode == false);
        }

        #endregion
    }
}
