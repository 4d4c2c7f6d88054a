using System.Windows.Controls;
using JALVEMEX.ViewModel.UC;

namespace JALVEMEX.Views.UC
{
    /// <summary>
    /// Interaction logic for ucJunkPrivacyResult.xaml
    /// </summary>
    public partial class ucJunkPrivacyResult : UserControl
    {
        public ucJunkPrivacyResult()
        {
            InitializeComponent();
            DataContext = new JunkPrivacyResultViewModel();
        }
    }
}
