using System.Windows.Controls;
using JALVEMEX.ViewModel.UC;

namespace JALVEMEX.Views.UC
{
    /// <summary>
    /// Interaction logic for ucScanResult.xaml
    /// </summary>
    public partial class ucScanResult : UserControl
    {
        public ucScanResult()
        {
            InitializeComponent();
            DataContext = new ScanResultViewModel();
        }
    }
}
