using System.Windows;

namespace JALVEMEX.Views.NG
{
    /// <summary>
    /// Interaction logic for WindowTrayActivate.xaml
    /// </summary>
    public partial class WindowTrayActivate : Window
    {
        public WindowTrayActivate()
        {
            InitializeComponent();
            DataContext = new JALVEMEX.ViewModel.TrayNG.WindowTrayActRemViewModel();
        }
    }
}
