/*
 * Lets a view import images either by dropped files or through a file dialog started by a command,
 * and both paths pass the file names to one model created in the constructor.
 */
using System.Threading.Tasks;
using System.Windows.Forms;
using Common.MVVM;
using Seldaza.ImageLoader.Models;
using Seldaza.ImageLogic.Common;
using Prism.Commands;

namespace Seldaza.ImportImages.ViewModels
{
    public class ImportImagesViewModel : ObservableItem
    {
        private ImportImagesModel _model;
        private DelegateCommand _loadCommand;


        #region LoadCommand

        /// <summary>
        /// Gets the LoadCommand.
        /// </summary>
        public DelegateCommand LoadCommand
        {
            // Built on first read and cached, so every binding shares one command.
            get { return _loadCommand ?? (_loadCommand = new DelegateCommand(LoadCommandExecute)); }
        }

        #endregion
        public ImportImagesViewModel()
        {
            Init();
        }

        private void Init()
        {
            _model = new ImportImagesModel();
        }

        /// <summary>
        /// Imports the files dropped on the view.
        /// </summary>
        public Task AddImagesOnDrag(string[] fileNames)
        {
            // Returns the model's task so the drop handler can await the import.
            return _model.AddImagesOnDrag(fileNames);
        }


        private async void LoadCommandExecute()
        {
            var openFileDialog = OpenFileDialogHelper.CreateOpenFileDialog();
            // Any result other than OK, such as Cancel, imports nothing.
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                await _model.AddImagesOnButton(openFileDialog.FileNames);
            }
        }
    }
}
