/*
 * Holds one registry count and raises PropertyChanged with "RegCount" every time it is set, even
 * to an unchanged value, so bound views refresh.
 */
namespace BrileDor.Settings
{
    public class cLstScanSett : System.ComponentModel.INotifyPropertyChanged
    {
        private int iRegCount;

        public int RegCount
        {
            get
            {
                return iRegCount;
            }
            set
            {
                iRegCount = value;
                OnPropertyChanged("RegCount");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string sPropertyName)
        {
            // The handler is copied to a local first so an unsubscribe between the null check and
            // the call cannot leave it null.
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(sPropertyName));
            }
        }
    }
}
