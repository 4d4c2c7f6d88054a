using System.Windows;
using JALVEMEX.ViewModel.Dialogs;

namespace JALVEMEX.Views.Dialogs
{
    /// <summary>
    /// The message box of cDialogNotifier.InformDialog; its buttons close it through the view model.
    /// </summary>
    public partial class MessageDialog : Window
    {
        public MessageDialog(Window oOwner)
        {
            InitializeComponent();
            Owner = oOwner;
            DataContext = new MessageDialogViewModel();
        }
    }
}
