using System.Windows;

namespace JALVEMEX.Views.NG
{
    /// <summary>
    /// Interaction logic for WindowUpgradeInfo.xaml
    /// </summary>
    public partial class WindowUpgradeInfo : Window
    {
        public WindowUpgradeInfo()
        {
            InitializeComponent();
            DataContext = new JALVEMEX.ViewModel.NG.WindowUpgradeInfoViewModel();
        }
    }
}
