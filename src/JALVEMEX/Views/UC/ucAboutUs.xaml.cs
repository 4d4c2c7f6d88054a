using System.Windows.Controls;
using JALVEMEX.ViewModel.UC;

namespace JALVEMEX.Views.UC
{
    /// <summary>
    /// Interaction logic for ucAboutUs.xaml
    /// </summary>
    public partial class ucAboutUs : UserControl
    {
        public ucAboutUs()
        {
            InitializeComponent();
            DataContext = new AboutUsViewModel();
        }
    }
}
