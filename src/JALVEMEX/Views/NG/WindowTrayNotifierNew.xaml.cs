using System.Windows;

namespace JALVEMEX.Views.NG
{
    /// <summary>
    /// Interaction logic for WindowTrayNotifierNew.xaml
    /// </summary>
    public partial class WindowTrayNotifierNew : Window
    {
        public WindowTrayNotifierNew()
        {
            InitializeComponent();
            DataContext = new JALVEMEX.ViewModel.TrayNG.WindowTrayNotifierNewViewModel();
        }
    }
}
