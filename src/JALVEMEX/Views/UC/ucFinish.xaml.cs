using System.Windows.Controls;
using JALVEMEX.ViewModel.UC;

namespace JALVEMEX.Views.UC
{
    /// <summary>
    /// Interaction logic for ucFinish.xaml
    /// </summary>
    public partial class ucFinish : UserControl
    {
        public ucFinish()
        {
            InitializeComponent();
            DataContext = new FinishViewModel();
        }
    }
}
