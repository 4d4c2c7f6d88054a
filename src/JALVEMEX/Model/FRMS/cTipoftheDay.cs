/*
 * Holds a header and description pair that notifies bound views whenever either text is replaced;
 * both start null.
 */
using JALVEMEX.ViewModel.Utils;
using BrileDor.Base;

namespace JALVEMEX.Model.FRMS
{
    public class cTipoftheDay : BaseNotifyViewModel
    {
        public cTipoftheDay() {}

        private string _Header;
        public string Header
        {
            get { return _Header; }
            set { _Header = value; OnPropertyChanged("Header"); }
        }
        private string _Desc;
        public string Desc
        {
            get { return _Desc; }
            set { _Desc = value; OnPropertyChanged("Desc"); }
        }
    }
}
