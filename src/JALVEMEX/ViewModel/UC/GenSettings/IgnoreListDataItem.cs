using JALVEMEX.ViewModel.Utils;

namespace JALVEMEX.ViewModel.UC.GenSettings
{
    /// <summary>
    /// One row of the driver ignore list in the settings: the driver's name and class GUID, the
    /// one-based row number used for removal, a three-state selection flag bound to the row's
    /// check box, and the driver object the row was built from.
    /// </summary>
    public class IgnoreListDataItem : BaseNotifyViewModel
    {
        #region Private variables
        private bool? _bIsSelected = false;
        #endregion

        #region Properties

        public int lnNumber { get; set; }
        public string strClassGuid { get; set; }
        public string DisplayDriverName { get; set; }
        public object exTag { get; set; }

        public bool? bIsSelected
        {
            get { return _bIsSelected; }
            set
            {
                _bIsSelected = value;
                OnPropertyChanged("bIsSelected");
            }
        }

        #endregion
    }
}
