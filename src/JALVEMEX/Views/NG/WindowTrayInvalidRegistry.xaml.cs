using System.Windows;

namespace JALVEMEX.Views.NG
{
    /// <summary>
    /// Interaction logic for WindowTrayInvalidRegistry.xaml
    /// </summary>
    public partial class WindowTrayInvalidRegistry : Window
    {
        public WindowTrayInvalidRegistry()
        {
            InitializeComponent();
            DataContext = new JALVEMEX.ViewModel.TrayNG.WindowTrayInvalidRegistryViewModel();
        }
    }
}
