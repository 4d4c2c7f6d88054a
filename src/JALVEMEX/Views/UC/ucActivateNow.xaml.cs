using System.Windows.Controls;
using JALVEMEX.ViewModel.UC;

namespace JALVEMEX.Views.UC
{
    /// <summary>
    /// Interaction logic for ucActivateNow.xaml
    /// </summary>
    public partial class ucActivateNow : UserControl
    {
        public ucActivateNow()
        {
            InitializeComponent();
            DataContext = new ActivateNowViewModel();
        }
    }
}
