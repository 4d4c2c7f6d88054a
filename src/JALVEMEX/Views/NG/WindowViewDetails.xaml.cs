using System.Windows;

namespace JALVEMEX.Views.NG
{
    /// <summary>
    /// Interaction logic for WindowViewDetails.xaml
    /// </summary>
    public partial class WindowViewDetails : Window
    {
        public WindowViewDetails()
        {
            InitializeComponent();
            DataContext = new JALVEMEX.ViewModel.NG.WindowViewDetailsViewModel();
        }
    }
}
