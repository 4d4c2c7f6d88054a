using System.Windows;

namespace JALVEMEX.Views.NG
{
    /// <summary>
    /// Interaction logic for WindowFixAllTrailNagWithPhoneNo.xaml
    /// </summary>
    public partial class WindowFixAllTrailNagWithPhoneNo : Window
    {
        public WindowFixAllTrailNagWithPhoneNo()
        {
            InitializeComponent();
            DataContext = new JALVEMEX.ViewModel.NG.WindowFixAllTrailNagPhoneNoViewModel();
        }
    }
}
