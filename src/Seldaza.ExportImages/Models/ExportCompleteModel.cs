/*
 * Backs the view shown after an export or share finishes. It listens for navigation events on the
 * UI thread. Arriving at ExportComplete or SharingComplete plays the completion sound and tells
 * the view through CanOpenExplorerChanged whether the export folder can be opened: true for
 * ExportComplete, false for SharingComplete. CloseExport navigates back to the list or
 * single-image view and then announces that the export is finished.
 */
using Seldaza.ImageLogic.Enums;
using Seldaza.Sounds;
using Prism.Events;
using System;

namespace Seldaza.ExportImages.Models
{
    public class ExportCompleteModel
    {
        protected readonly IEventAggregator _eventAggregator;
        protected readonly ISoundWorker _soundWorker;

        public Action<bool> CanOpenExplorerChanged;

        public ExportCompleteModel()
        {
            _eventAggregator = Seldaza.ImageLogic.Events.EventContainer.EventInstance.EventAggregator;
            _soundWorker = SoundWorker.Instance;

            _eventAggregator.GetEvent<Seldaza.ImageLogic.Events.CommonEvents.NavigationEvents.NavigateToModule>().Subscribe(OnNavigateToModuleEvent, ThreadOption.UIThread);
        }

        public Seldaza.ImageLogic.Enums.ExportTypeEnum GetExportType()
        {
            return Seldaza.ImageLogic.ImageLogics.Exporter.Instance.GetExportType();
        }

        public void OpenExplorer()
        {
            // Starts the export folder path through the shell, which opens it in the file manager.
            System.Diagnostics.Process.Start(Seldaza.ImageLogic.ImageLogics.Exporter.Instance.GetExportPath());
        }

        public void CloseExport()
        {
            Seldaza.ImageLogic.Enums.NavigateModuleNamesEnum navigateModule;

            // MultiImage mode returns to ImageList and any other mode to ImageView; neither target
            // matches a case in OnNavigateToModuleEvent, so closing plays no sound.
            if (Seldaza.ImageLogic.ImageLogics.ApplicationState.Instance.CurrentMode == ApplicationModesEnum.MultiImage)
            {
                navigateModule = NavigateModuleNamesEnum.ImageList;
            }
            else
            {
                navigateModule = NavigateModuleNamesEnum.ImageView;
            }

            _eventAggregator.GetEvent<Seldaza.ImageLogic.Events.CommonEvents.NavigationEvents.NavigateToModule>()
                            .Publish(navigateModule);

            _eventAggregator.GetEvent<Seldaza.ImageLogic.Events.CommonEvents.ExportEvents.ExportFinished>().Publish();
        }

        private void OnNavigateToModuleEvent(NavigateModuleNamesEnum moduleName)
        {
            switch (moduleName)
            {
                case NavigateModuleNamesEnum.ExportComplete:
                    RaiseCanOpenExplorerChanged(true);
                    break;
                case NavigateModuleNamesEnum.SharingComplete:
                    RaiseCanOpenExplorerChanged(false);
                    break;
            }
        }

        private void RaiseCanOpenExplorerChanged(bool canOpenExplorer)
        {
            _soundWorker.Play(SoundEnum.Complete);
            CanOpenExplorerChanged?.Invoke(canOpenExplorer);
        }
    }
}
