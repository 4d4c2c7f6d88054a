using System.Windows.Controls;
using JALVEMEX.ViewModel.UC;

namespace JALVEMEX.Views.UC
{
    /// <summary>
    /// Interaction logic for ucDriverResult.xaml
    /// </summary>
    public partial class ucDriverResult : UserControl
    {
        public ucDriverResult()
        {
            InitializeComponent();
            DataContext = new DriverResultViewModel();
        }
    }
}
