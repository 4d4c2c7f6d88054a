using System.Windows.Controls;
using JALVEMEX.ViewModel.UC;

namespace JALVEMEX.Views.UC
{
    /// <summary>
    /// Interaction logic for ucBackupRestore.xaml
    /// </summary>
    public partial class ucBackupRestore : UserControl
    {
        public ucBackupRestore()
        {
            InitializeComponent();
            DataContext = new BackupRestoreViewModel();
        }
    }
}
