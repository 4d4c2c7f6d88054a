using System.Windows;

namespace JALVEMEX.Views.NG
{
    /// <summary>
    /// Interaction logic for WindowManualClean.xaml
    /// </summary>
    public partial class WindowManualClean : Window
    {
        public WindowManualClean()
        {
            InitializeComponent();
            DataContext = new JALVEMEX.ViewModel.NG.WindowManualCleanViewModel();
        }
    }
}
