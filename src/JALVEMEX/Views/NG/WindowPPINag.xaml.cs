using System.Windows;

namespace JALVEMEX.Views.NG
{
    /// <summary>
    /// Interaction logic for WindowPPINag.xaml
    /// </summary>
    public partial class WindowPPINag : Window
    {
        public WindowPPINag()
        {
            InitializeComponent();
            DataContext = new JALVEMEX.ViewModel.NG.WindowPPINagViewModel();
        }
    }
}
