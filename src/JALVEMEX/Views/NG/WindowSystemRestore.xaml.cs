using System.Windows;

namespace JALVEMEX.Views.NG
{
    /// <summary>
    /// Interaction logic for WindowSystemRestore.xaml
    /// </summary>
    public partial class WindowSystemRestore : Window
    {
        public WindowSystemRestore()
        {
            InitializeComponent();
            DataContext = new JALVEMEX.ViewModel.NG.WindowSystemRestoreViewModel();
        }
    }
}
