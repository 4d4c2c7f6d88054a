using System.Windows;
using JALVEMEX.ViewModel.UC.GenSettings;

namespace JALVEMEX.Views.UC
{
    /// <summary>
    /// The settings window; cDialogNotifier reads its GeneralSettingsViewModel from DataContext.
    /// </summary>
    public partial class wGeneralSettings : Window
    {
        public wGeneralSettings()
        {
            InitializeComponent();
            DataContext = new GeneralSettingsViewModel();
        }
    }
}
