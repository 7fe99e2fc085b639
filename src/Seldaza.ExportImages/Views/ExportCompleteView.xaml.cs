using System.Windows.Controls;
using Seldaza.ExportImages.ViewModels;

namespace Seldaza.ExportImages.Views
{
    public partial class ExportCompleteView : UserControl
    {
        public ExportCompleteView()
        {
            InitializeComponent();
            DataContext = new ExportCompleteViewModel();
        }
    }
}
