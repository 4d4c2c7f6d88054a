using System.Windows;

namespace JALVEMEX.Views.NG
{
    /// <summary>
    /// Interaction logic for WindowDriverDetail.xaml
    /// </summary>
    public partial class WindowDriverDetail : Window
    {
        public WindowDriverDetail()
        {
            InitializeComponent();
            DataContext = new JALVEMEX.ViewModel.NG.WindowDriverDetailViewModel();
        }
    }
}
