using System.Windows;

namespace JALVEMEX.Views.NG
{
    /// <summary>
    /// Interaction logic for WindowTrayJunkPrivacy.xaml
    /// </summary>
    public partial class WindowTrayJunkPrivacy : Window
    {
        public WindowTrayJunkPrivacy()
        {
            InitializeComponent();
            DataContext = new JALVEMEX.ViewModel.TrayNG.WindowTrayJunkPrivacyViewModel();
        }
    }
}
