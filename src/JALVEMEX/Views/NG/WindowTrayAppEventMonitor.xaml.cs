using System.Windows;

namespace JALVEMEX.Views.NG
{
    /// <summary>
    /// Interaction logic for WindowTrayAppEventMonitor.xaml
    /// </summary>
    public partial class WindowTrayAppEventMonitor : Window
    {
        public WindowTrayAppEventMonitor()
        {
            InitializeComponent();
            DataContext = new JALVEMEX.ViewModel.TrayNG.WindowTrayAppEventMonitorViewModel();
        }
    }
}
