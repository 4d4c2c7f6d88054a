using System.Windows;

namespace JALVEMEX.Views.NG
{
    /// <summary>
    /// Interaction logic for WindowTrayNotifierDays.xaml
    /// </summary>
    public partial class WindowTrayNotifierDays : Window
    {
        public WindowTrayNotifierDays()
        {
            InitializeComponent();
            DataContext = new JALVEMEX.ViewModel.TrayNG.WindowTrayNotifierDaysViewModel();
        }
    }
}
