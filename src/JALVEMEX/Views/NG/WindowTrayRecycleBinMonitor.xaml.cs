using System.Windows;

namespace JALVEMEX.Views.NG
{
    /// <summary>
    /// Interaction logic for WindowTrayRecycleBinMonitor.xaml
    /// </summary>
    public partial class WindowTrayRecycleBinMonitor : Window
    {
        public WindowTrayRecycleBinMonitor()
        {
            InitializeComponent();
            // cNotificationManager finds an open one by this name (UtilsWindows.IsWindowOpen).
            Name = "WindowTrayRecycleBinMonitor";
            DataContext = new JALVEMEX.ViewModel.TrayNG.WindowTrayRecycleBinMonitorViewModel();
        }
    }
}
