using System.Windows;

namespace JALVEMEX.Views.NG
{
    /// <summary>
    /// Interaction logic for WindowRestartNow.xaml
    /// </summary>
    public partial class WindowRestartNow : Window
    {
        public WindowRestartNow()
        {
            InitializeComponent();
            DataContext = new JALVEMEX.ViewModel.NG.WindowRestartNowViewModel();
        }
    }
}
