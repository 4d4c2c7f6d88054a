using System.Windows;
using JALVEMEX.ViewModel.UC;

namespace JALVEMEX.Views.UC
{
    /// <summary>
    /// Interaction logic for wAddExclusion.xaml
    /// </summary>
    public partial class wAddExclusion : Window
    {
        public wAddExclusion()
        {
            InitializeComponent();
            DataContext = new AddExclusionViewModel();
        }
    }
}
