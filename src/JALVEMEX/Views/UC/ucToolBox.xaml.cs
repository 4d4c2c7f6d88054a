using System.Windows.Controls;
using JALVEMEX.ViewModel.UC;

namespace JALVEMEX.Views.UC
{
    /// <summary>
    /// Interaction logic for ucToolBox.xaml
    /// </summary>
    public partial class ucToolBox : UserControl
    {
        public ucToolBox()
        {
            InitializeComponent();
            DataContext = new ToolBoxViewModel();
        }
    }
}
