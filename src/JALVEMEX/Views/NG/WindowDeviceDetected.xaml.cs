using System.Windows;

namespace JALVEMEX.Views.NG
{
    /// <summary>
    /// Interaction logic for WindowDeviceDetected.xaml
    /// </summary>
    public partial class WindowDeviceDetected : Window
    {
        public WindowDeviceDetected()
        {
            InitializeComponent();
            DataContext = new JALVEMEX.ViewModel.TrayNG.WindowDeviceDetectedViewModel();
        }
    }
}
