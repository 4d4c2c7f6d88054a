using System.Windows.Controls;
using JALVEMEX.ViewModel.UC;

namespace JALVEMEX.Views.UC
{
    /// <summary>
    /// Interaction logic for ucScaning.xaml
    /// </summary>
    public partial class ucScaning : UserControl
    {
        public ucScaning()
        {
            InitializeComponent();
            DataContext = new ScanViewModel();
        }
    }
}
