using System.Windows;

namespace JALVEMEX.Views.NG
{
    /// <summary>
    /// Interaction logic for ManualDriverUpdate.xaml
    /// </summary>
    public partial class ManualDriverUpdate : Window
    {
        public ManualDriverUpdate()
        {
            InitializeComponent();
            DataContext = new JALVEMEX.ViewModel.NG.ManualDriverUpdateViewModel();
        }
    }
}
