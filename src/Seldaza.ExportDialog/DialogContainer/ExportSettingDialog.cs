/*
 * Holds a single export dialog view in a static field. ShowDialog calls the licensing model's
 * Export, builds a new view, publishes the show-dialog event with the selection mode and then the
 * show-main-content event, and only then shows the view.
 */
using Seldaza.ImageLogic.Enums;
using Seldaza.ImageLogic.Events;
using Prism.Events;
using Seldaza.ExportDialog.ViewModels;
using Seldaza.ExportDialog.Views;
using Common.Licensing.Models;
using Common.Licensing.Interfaces;
using Seldaza.ExportDialog.Models;

namespace Seldaza.ExportDialog.DialogContainer
{
    public static class ExportSettingDialog
    {
        private static readonly IEventAggregator _eventAggregator;
        private static ExportDialogView _dialogView;

        static ExportSettingDialog()
        {
            _eventAggregator = EventContainer.EventInstance.EventAggregator;
        }

        public static void ShowDialog(ImageSelectionEnum imageSelectionMode)
        {
            LicensingModel.Instance.Export();
            _dialogView = new ExportDialogView();
            _eventAggregator.GetEvent<Seldaza.ImageLogic.Events.CommonEvents.ExportEvents.ShowExportDialogEvent>().Publish(imageSelectionMode);
            _eventAggregator.GetEvent<Seldaza.ImageLogic.Events.CommonEvents.NavigationEvents.ShowMainContent>().Publish();
            _dialogView.ShowExportDialog();
        }

        public static void HideDialog()
        {
            // HideDialog and CloseDialog act on the view built by ShowDialog. After CloseDialog
            // the field stays null until ShowDialog runs again.
            _dialogView.Hide();
        }

        public static void CloseDialog()
        {
            _dialogView.Close();
            _dialogView = null;
        }
    }
}
