using System.Windows;
using JALVEMEX.ViewModel.Dialogs;

namespace JALVEMEX.Views.Dialogs
{
    /// <summary>
    /// The toolbox offer dialog of cDialogNotifier.OfferApp.
    /// </summary>
    public partial class OfferAppDialog : Window
    {
        public OfferAppDialog(Window oOwner)
        {
            InitializeComponent();
            Owner = oOwner;
            DataContext = new OfferAppDialogViewModel();
        }
    }
}
