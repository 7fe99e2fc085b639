using Common.MVVM;
using Prism.Commands;
using Seldaza.ExportImages.Models;
using Seldaza.ImageLogic.ImageLogics;

namespace Seldaza.ExportImages.ViewModels
{
    /// <summary>
    /// The wait view of an export or share: the operation, its progress and status line, and the
    /// Cancel and Open folder buttons as the model enables them.
    /// </summary>
    public class WaitResultViewModel : ObservableItem
    {
        private readonly WaitResultModel _model;
        private double _progress;
        private bool _isProgressVisible;
        private string _status;
        private DelegateCommand _cancelCommand;
        private DelegateCommand _openFolderCommand;

        public WaitResultViewModel()
        {
            _model = new WaitResultModel
            {
                ProgressChanged = OnProgressChanged,
                ExportStatusChanged = status => Status = status,
                StateChanged = OnStateChanged
            };
        }

        public string OperationText => _model.OperationText;

        public bool IsCancelEnabled => _model.IsCancelEnabled;

        public bool IsOpenExplorerEnabled => _model.IsOpenExplorerEnabled;

        /// <summary>
        /// Percent done.
        /// </summary>
        public double Progress
        {
            get { return _progress; }
            set
            {
                _progress = value;
                RaisePropertyChanged(() => Progress);
            }
        }

        public bool IsProgressVisible
        {
            get { return _isProgressVisible; }
            set
            {
                _isProgressVisible = value;
                RaisePropertyChanged(() => IsProgressVisible);
            }
        }

        public string Status
        {
            get { return _status; }
            set
            {
                _status = value;
                RaisePropertyChanged(() => Status);
            }
        }

        public DelegateCommand CancelCommand => _cancelCommand ?? (_cancelCommand = new DelegateCommand(_model.Cancel, () => IsCancelEnabled));

        public DelegateCommand OpenFolderCommand => _openFolderCommand ?? (_openFolderCommand = new DelegateCommand(_model.OpenExplorer, () => IsOpenExplorerEnabled));

        /// <summary>
        /// The first step of an operation gives its count; for an export to files it is also
        /// where the export starts.
        /// </summary>
        private void OnProgressChanged(ProgressInfoState state)
        {
            if (state.ProgressCurrent == 0)
            {
                _model.SetExportCount(state.ProgressTotal);
                if (IsOpenExplorerEnabled)
                {
                    _model.OnExportStarted();
                }
            }

            IsProgressVisible = state.ProgressVisible;
            Progress = 100.0 * state.ProgressCurrent / state.ProgressTotal;
        }

        private void OnStateChanged()
        {
            RaisePropertyChanged(() => OperationText);
            RaisePropertyChanged(() => IsCancelEnabled);
            RaisePropertyChanged(() => IsOpenExplorerEnabled);
            CancelCommand.RaiseCanExecuteChanged();
            OpenFolderCommand.RaiseCanExecuteChanged();
        }
    }
}
