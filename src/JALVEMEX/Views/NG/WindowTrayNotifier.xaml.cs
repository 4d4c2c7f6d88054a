using System.Windows;

namespace JALVEMEX.Views.NG
{
    /// <summary>
    /// Interaction logic for WindowTrayNotifier.xaml
    /// </summary>
    public partial class WindowTrayNotifier : Window
    {
        public WindowTrayNotifier()
        {
            InitializeComponent();
            DataContext = new JALVEMEX.ViewModel.TrayNG.WindowTrayNotifierViewModel();
        }
    }
}
