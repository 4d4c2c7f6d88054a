using System.Windows;

namespace JALVEMEX.Views.NG
{
    /// <summary>
    /// Interaction logic for WindowBackupDriver.xaml
    /// </summary>
    public partial class WindowBackupDriver : Window
    {
        public WindowBackupDriver()
        {
            InitializeComponent();
            DataContext = new JALVEMEX.ViewModel.NG.WindowBackupDriverViewModel();
        }
    }
}
