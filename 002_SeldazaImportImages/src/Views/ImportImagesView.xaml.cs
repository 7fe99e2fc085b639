using System.Windows.Controls;
using Seldaza.ImportImages.ViewModels;

namespace Seldaza.ImportImages.Views
{
    public partial class ImportImagesView : UserControl
    {
        public ImportImagesView()
        {
            InitializeComponent();
            // Each view gets its own view model and model instance.
            LoadDataContext();
        }

        private void LoadDataContext()
        {
            DataContext = new ImportImagesViewModel();
        }
    }
}
