using System.Windows.Controls;
using Seldaza.ExportImages.ViewModels;

namespace Seldaza.ExportImages.Views
{
    public partial class WaitResultView : UserControl
    {
        public WaitResultView()
        {
            InitializeComponent();
            DataContext = new WaitResultViewModel();
        }
    }
}
