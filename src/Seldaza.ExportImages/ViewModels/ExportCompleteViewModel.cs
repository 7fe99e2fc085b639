using Common.MVVM;
using Prism.Commands;
using Seldaza.ExportImages.Models;
using Seldaza.ImageLogic.Enums;

namespace Seldaza.ExportImages.ViewModels
{
    /// <summary>
    /// The completion view: what was done, Open folder when the model allows it, and Close.
    /// </summary>
    public class ExportCompleteViewModel : ObservableItem
    {
        private readonly ExportCompleteModel _model;
        private bool _canOpenExplorer;
        private DelegateCommand _openFolderCommand;
        private DelegateCommand _closeCommand;

        public ExportCompleteViewModel()
        {
            _model = new ExportCompleteModel { CanOpenExplorerChanged = OnCanOpenExplorerChanged };
        }

        public ExportTypeEnum ExportType => _model.GetExportType();

        public bool CanOpenExplorer
        {
            get { return _canOpenExplorer; }
            set
            {
                _canOpenExplorer = value;
                RaisePropertyChanged(() => CanOpenExplorer);
                OpenFolderCommand.RaiseCanExecuteChanged();
            }
        }

        public DelegateCommand OpenFolderCommand => _openFolderCommand ?? (_openFolderCommand = new DelegateCommand(_model.OpenExplorer, () => CanOpenExplorer));

        public DelegateCommand CloseCommand => _closeCommand ?? (_closeCommand = new DelegateCommand(_model.CloseExport));

        private void OnCanOpenExplorerChanged(bool canOpenExplorer)
        {
            CanOpenExplorer = canOpenExplorer;
            RaisePropertyChanged(() => ExportType);
        }
    }
}
