using System.Windows.Controls;
using JALVEMEX.ViewModel.UC;

namespace JALVEMEX.Views.UC
{
    /// <summary>
    /// Interaction logic for ucCleaning.xaml
    /// </summary>
    public partial class ucCleaning : UserControl
    {
        public ucCleaning()
        {
            InitializeComponent();
            DataContext = new CleaningViewModel();
        }
    }
}
