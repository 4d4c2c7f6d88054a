using System.Windows;

namespace JALVEMEX.Views.NG
{
    /// <summary>
    /// Interaction logic for WindowTrayKeyReady.xaml
    /// </summary>
    public partial class WindowTrayKeyReady : Window
    {
        public WindowTrayKeyReady()
        {
            InitializeComponent();
            DataContext = new JALVEMEX.ViewModel.TrayNG.WindowTrayKeyReadyViewModel();
        }
    }
}
