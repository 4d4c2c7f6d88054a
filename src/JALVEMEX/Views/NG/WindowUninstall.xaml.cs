using System.Windows;

namespace JALVEMEX.Views.NG
{
    /// <summary>
    /// Interaction logic for WindowUninstall.xaml
    /// </summary>
    public partial class WindowUninstall : Window
    {
        public WindowUninstall()
        {
            InitializeComponent();
            DataContext = new JALVEMEX.ViewModel.NG.WindowUninstallViewModel();
        }
    }
}
