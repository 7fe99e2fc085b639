/*
 * Forwards files dropped onto the image import control to the view model set as its data context
 * and awaits their import.
 */
using System.Windows;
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

        private async void OnDrop(object sender, DragEventArgs e)
        {
            // Drops that carry no file list, such as dragged text, fail this type test and are
            // ignored.
            if (e.Data.GetData(DataFormats.FileDrop) is string[] fileNames)
            {
                await ((ImportImagesViewModel)DataContext).AddImagesOnDrag(fileNames);
            }
        }
    }
}
