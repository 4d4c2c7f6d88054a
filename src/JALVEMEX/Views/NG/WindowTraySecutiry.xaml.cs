using System.Windows;

namespace JALVEMEX.Views.NG
{
    /// <summary>
    /// Interaction logic for WindowTraySecutiry.xaml
    /// </summary>
    public partial class WindowTraySecutiry : Window
    {
        public WindowTraySecutiry()
        {
            InitializeComponent();
            DataContext = new JALVEMEX.ViewModel.TrayNG.WindowTraySecutiryViewModel();
        }
    }
}
