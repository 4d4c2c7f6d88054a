using System.Windows;
using JALVEMEX.ViewModel.Dialogs;

namespace JALVEMEX.Views.Dialogs
{
    /// <summary>
    /// The download and install progress of an update, shown by UtilsWindows.ShowUpgraderDialog.
    /// </summary>
    public partial class UpgraderDialog : Window
    {
        public UpgraderDialog()
        {
            InitializeComponent();
            DataContext = new UpgraderViewModel();
        }
    }
}
