using System.Windows.Controls;
using JALVEMEX.ViewModel.UC;

namespace JALVEMEX.Views.UC
{
    /// <summary>
    /// Interaction logic for ucOverview.xaml
    /// </summary>
    public partial class ucOverview : UserControl
    {
        public ucOverview()
        {
            InitializeComponent();
            DataContext = new OverviewViewModel();
        }
    }
}
