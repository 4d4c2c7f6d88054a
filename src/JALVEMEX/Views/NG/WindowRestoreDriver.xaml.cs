using System.Windows;

namespace JALVEMEX.Views.NG
{
    /// <summary>
    /// Interaction logic for WindowRestoreDriver.xaml
    /// </summary>
    public partial class WindowRestoreDriver : Window
    {
        public WindowRestoreDriver()
        {
            InitializeComponent();
            DataContext = new JALVEMEX.ViewModel.NG.WindowRestoreDriverViewModel();
        }
    }
}
