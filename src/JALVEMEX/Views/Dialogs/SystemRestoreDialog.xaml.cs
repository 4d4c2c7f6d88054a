using System.Windows;

namespace JALVEMEX.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for SystemRestoreDialog.xaml
    /// </summary>
    public partial class SystemRestoreDialog : Window
    {
        public SystemRestoreDialog()
        {
            InitializeComponent();
            DataContext = new JALVEMEX.ViewModel.Dialogs.SystemRestoreDialogViewModel();
        }
    }
}
