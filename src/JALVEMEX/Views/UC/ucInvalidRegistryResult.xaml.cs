using System.Windows.Controls;
using JALVEMEX.ViewModel.UC;

namespace JALVEMEX.Views.UC
{
    /// <summary>
    /// Interaction logic for ucInvalidRegistryResult.xaml
    /// </summary>
    public partial class ucInvalidRegistryResult : UserControl
    {
        public ucInvalidRegistryResult()
        {
            InitializeComponent();
            DataContext = new InvalidRegistryResultViewModel();
        }
    }
}
