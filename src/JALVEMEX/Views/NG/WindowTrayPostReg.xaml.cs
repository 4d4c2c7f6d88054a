using System.Windows;

namespace JALVEMEX.Views.NG
{
    /// <summary>
    /// Interaction logic for WindowTrayPostReg.xaml
    /// </summary>
    public partial class WindowTrayPostReg : Window
    {
        public WindowTrayPostReg()
        {
            InitializeComponent();
            DataContext = new JALVEMEX.ViewModel.TrayNG.WindowTrayPostRegViewModel();
        }
    }
}
