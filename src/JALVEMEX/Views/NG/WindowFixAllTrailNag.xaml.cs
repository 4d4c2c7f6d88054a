using System.Windows;

namespace JALVEMEX.Views.NG
{
    /// <summary>
    /// Interaction logic for WindowFixAllTrailNag.xaml
    /// </summary>
    public partial class WindowFixAllTrailNag : Window
    {
        public WindowFixAllTrailNag()
        {
            InitializeComponent();
            DataContext = new JALVEMEX.ViewModel.NG.WindowFixAllTrailNagViewModel();
        }
    }
}
