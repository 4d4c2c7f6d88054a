using System.Windows;

namespace JALVEMEX.Views.NG
{
    /// <summary>
    /// Interaction logic for WindowTrialUpgradeNag.xaml
    /// </summary>
    public partial class WindowTrialUpgradeNag : Window
    {
        public WindowTrialUpgradeNag()
        {
            InitializeComponent();
            DataContext = new JALVEMEX.ViewModel.NG.WindowTrialUpgradeNagViewModel();
        }
    }
}
