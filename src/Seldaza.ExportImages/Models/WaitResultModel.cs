/*
 * Drives the waiting view shown while an export or a share preparation runs. It subscribes on the
 * UI thread to progress, status and navigation events. Progress values pass straight to
 * ProgressChanged, and status ticks draw the next line from an export status collection.
 * Navigation sets the heading text and which buttons are enabled, then raises StateChanged so the
 * view re-reads the three read-only properties. It also reports the exported image count to the
 * licensing model when an export or share completes.
 */
using Common.Licensing.Interfaces;
using Seldaza.ImageLogic.Enums;
using static Seldaza.ImageLogic.Events.CommonEvents.ExportEvents;
using static Seldaza.ImageLogic.Events.CommonEvents.NavigationEvents;
using static Seldaza.ImageLogic.Events.CommonEvents.ProgressOperationEvents;
using Seldaza.ImageLogic.ImageLogics;
using Seldaza.ImageLogic.ProgressStatusCollection;
using Seldaza.Localization;
using Prism.Events;
using System;

namespace Seldaza.ExportImages.Models
{
    public class WaitResultModel
    {
        protected readonly IEventAggregator _eventAggregator;
        protected readonly IProgressStatusCollection _progressStatusCollection;
        protected readonly ILocalizator _localizator;
        protected readonly ISubscribeModel _subscribeModel;

        public Action<ProgressInfoState> ProgressChanged;
        public Action<string> ExportStatusChanged;
        /// <summary>
        /// Signals that OperationText, IsCancelEnabled or IsOpenExplorerEnabled changed; their
        /// fields change only in Cancel and OnNavigateToModule.
        /// </summary>
        public Action StateChanged;

        /// <summary>
        /// Set by SetExportCount, kept through WaitExport, reported to licensing on
        /// completion, then reset.
        /// </summary>
        private int _totalCount;

        private string _operationText;
        private bool _isCancelEnabled;
        private bool _isOpenExplorerEnabled;

        public WaitResultModel()
        {
            _eventAggregator = Seldaza.ImageLogic.Events.EventContainer.EventInstance.EventAggregator;
            _progressStatusCollection = new ExportProgressStatusCollection();
            _localizator = new Localizator();
            _subscribeModel = Common.Licensing.Models.LicensingModel.Instance;

            Init();
        }

        public string OperationText
        {
            get
            {
                return _operationText;
            }
        }

        public bool IsCancelEnabled
        {
            get
            {
                return _isCancelEnabled;
            }
        }

        public bool IsOpenExplorerEnabled
        {
            get
            {
                return _isOpenExplorerEnabled;
            }
        }

        /// <summary>
        /// State is updated and StateChanged raised before ExportCancelled is published, so the
        /// view shows the canceling text and a disabled button while subscribers such as the
        /// sharing model stop their work.
        /// </summary>
        public void Cancel()
        {
            _operationText = _localizator.GetStringByKey("canceling");
            _isCancelEnabled = false;
            RaiseStateChanged();

            _eventAggregator.GetEvent<ExportCancelled>().Publish();
        }

        public void OpenExplorer()
        {
            System.Diagnostics.Process.Start(Seldaza.ImageLogic.ImageLogics.Exporter.Instance.GetExportPath());
        }

        public void OnExportStarted()
        {
            _eventAggregator.GetEvent<ExportStarted>().Publish();
        }

        /// <summary>
        /// Must be called before navigating to WaitExport, because that navigation picks singular
        /// or plural text from this value.
        /// </summary>
        public void SetExportCount(int count)
        {
            _totalCount = count;
        }

        private void Init()
        {
            _eventAggregator.GetEvent<ProgressInfoChangedEvent>().Subscribe(OnProgressInfoChanged, ThreadOption.UIThread);
            _eventAggregator.GetEvent<NavigateToModule>().Subscribe(OnNavigateToModule, ThreadOption.UIThread);
            _eventAggregator.GetEvent<ProgressStatusChanged>().Subscribe(OnExportProgressChanged, ThreadOption.UIThread);
        }

        private void OnExportProgressChanged()
        {
            RaiseExportProgressChanged(_progressStatusCollection.GetNextStatus());
        }

        private void RaiseExportProgressChanged(string status)
        {
            ExportStatusChanged?.Invoke(status);
        }

        private void OnProgressInfoChanged(ProgressInfoState progressInfoState)
        {
            RaiseProgressChanged(progressInfoState);

            // While work remains, the status text is reset to the first entry: 3 of 5 resets it,
            // while 5 of 5 leaves the last status shown.
            if (progressInfoState.ProgressCurrent < progressInfoState.ProgressTotal)
            {
                RaiseExportProgressChanged(_progressStatusCollection.GetFirstStatus());
            }
        }

        private void OnNavigateToModule(NavigateModuleNamesEnum module)
        {
            if (_subscribeModel != null)
            {

                // The count is reported before the reset below clears it: SetExportCount(4), then
                // WaitExport, then ExportComplete reports 4 and leaves 0.
                if (module == NavigateModuleNamesEnum.SharingComplete ||
                    module == NavigateModuleNamesEnum.ExportComplete)
                {
                    _subscribeModel.SetExportedImagesCount(_totalCount);
                }
            }

            // Any navigation other than WaitExport clears the count, so a later completion
            // never reports a stale number. WaitExport keeps it because its text depends on
            // it.
            if (module != NavigateModuleNamesEnum.WaitExport)
            {
                _totalCount = 0;
            }

            switch (module)
            {
                case NavigateModuleNamesEnum.WaitExport:
                    // A count above one picks the plural text; a count of 1 or 0 picks the
                    // singular one.
                    _operationText = _totalCount > 1 ? _localizator.GetStringByKey("exporting_works_of_art") : _localizator.GetStringByKey("exporting_a_masterpiece");
                    _isCancelEnabled = true;
                    _isOpenExplorerEnabled = true;
                    RaiseStateChanged();
                    break;
                case NavigateModuleNamesEnum.PrepareSharing:
                    _operationText = _localizator.GetStringByKey("preparing_to_share_uppercase");
                    _isCancelEnabled = true;
                    // Unlike WaitExport, preparing to share enables cancel but not opening the
                    // export folder.
                    _isOpenExplorerEnabled = false;
                    RaiseStateChanged();
                    break;
            }
        }

        private void RaiseProgressChanged(ProgressInfoState progressInfoState)
        {
            ProgressChanged?.Invoke(progressInfoState);
        }

        private void RaiseStateChanged()
        {
            StateChanged?.Invoke();
        }
    }
}
