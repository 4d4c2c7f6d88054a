using System.Windows;

namespace JALVEMEX.Views.NG
{
    /// <summary>
    /// Interaction logic for WindowTrayStatupMonitor.xaml
    /// </summary>
    public partial class WindowTrayStatupMonitor : Window
    {
        public WindowTrayStatupMonitor()
        {
            InitializeComponent();
            DataContext = new JALVEMEX.ViewModel.TrayNG.WindowTrayStatupMonitorViewModel();
        }
    }
}
