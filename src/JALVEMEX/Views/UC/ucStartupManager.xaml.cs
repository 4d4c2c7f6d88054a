using System.Windows.Controls;
using JALVEMEX.ViewModel.UC;

namespace JALVEMEX.Views.UC
{
    /// <summary>
    /// Interaction logic for ucStartupManager.xaml
    /// </summary>
    public partial class ucStartupManager : UserControl
    {
        public ucStartupManager()
        {
            InitializeComponent();
            DataContext = new StartupManagerViewModel();
        }
    }
}
