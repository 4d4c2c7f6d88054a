using System.Windows;

namespace JALVEMEX.Views.NG
{
    /// <summary>
    /// Interaction logic for WindowCleanNag.xaml
    /// </summary>
    public partial class WindowCleanNag : Window
    {
        public WindowCleanNag()
        {
            InitializeComponent();
            DataContext = new JALVEMEX.ViewModel.NG.WindowCleanNagViewModel();
        }
    }
}
