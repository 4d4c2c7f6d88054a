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
            // cNotificationManager finds an open one by this name (UtilsWindows.IsWindowOpen); the
            // XAML can't give it, as a field may not have its class's name.
            Name = "WindowTrayRecycleBinMonitor";
            DataContext = new JALVEMEX.ViewModel.TrayNG.WindowTrayRecycleBinMonitorViewModel();
        }
    }
}
