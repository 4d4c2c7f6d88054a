using System.Windows;

namespace JALVEMEX.Views.NG
{
    /// <summary>
    /// Interaction logic for WindowTrayOutdatedDriver.xaml
    /// </summary>
    public partial class WindowTrayOutdatedDriver : Window
    {
        public WindowTrayOutdatedDriver()
        {
            InitializeComponent();
            DataContext = new JALVEMEX.ViewModel.TrayNG.WindowTrayOutdatedDriverViewModel();
        }
    }
}
