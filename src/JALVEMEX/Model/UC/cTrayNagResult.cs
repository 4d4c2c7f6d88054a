/*
 * Holds one row of a tray scan result as properties backed by private fields. Every setter stores
 * the value and then calls the inherited OnPropertyChanged with that property's name, even when
 * the value is unchanged. No property reads or updates another, so callers set each one on its
 * own.
 */
using JALVEMEX.ViewModel.Utils;
namespace JALVEMEX.Model.UC
{
    public class cTrayNagResult : BaseNotifyViewModel
    {
        int _rowId;
        /// <summary>
        /// The name passed to OnPropertyChanged is typed by hand to match the property, so renaming
        /// any property here means changing its string too.
        /// </summary>
        public int RowId { get { return _rowId; } set { _rowId = value; OnPropertyChanged("RowId"); } }
        string _iconfont;
        public string IconFont { get { return _iconfont; } set { _iconfont = value; OnPropertyChanged("IconFont"); } }
        string _malwarecategory;
        public string MalwareCategory { get { return _malwarecategory; } set { _malwarecategory = value; OnPropertyChanged("MalwareCategory"); } }
        string _malwarename;
        public string MalwareName { get { return _malwarename; } set { _malwarename = value; OnPropertyChanged("MalwareName"); } }
        string _scanarea;
        public string ScanArea { get { return _scanarea; } set { _scanarea = value; OnPropertyChanged("ScanArea"); } }
        string _location;
        public string Location { get { return _location; } set { _location = value; OnPropertyChanged("Location"); } }
        cUIEnum.eScanCompletedlevel _scancompletedlevel;
        public cUIEnum.eScanCompletedlevel ScanCompletedlevel { get { return _scancompletedlevel; } set { _scancompletedlevel = value; OnPropertyChanged("ScanCompletedlevel"); } }
        cUIEnum.eMalwareThreatLevel _malwarethreatlevel;
        public cUIEnum.eMalwareThreatLevel MalwareThreatLevel { get { return _malwarethreatlevel; } set { _malwarethreatlevel = value; OnPropertyChanged("MalwareThreatLevel"); }
        }
        long _itemcount;
        /// <summary>
        /// Setting ItemCount leaves ItemCountColor as it was; callers must set both.
        /// </summary>
        public long ItemCount { get { return _itemcount; } set { _itemcount = value; OnPropertyChanged("ItemCount"); } }
        string _itemcountcolor;
        public string ItemCountColor { get { return _itemcountcolor; } set { _itemcountcolor = value; OnPropertyChanged("ItemCountColor"); } }
        long _itemSize;
        /// <summary>
        /// ItemSize holds a bare number and UnitItemSize a separate string; nothing here converts
        /// between them.
        /// </summary>
        public long ItemSize { get { return _itemSize; } set { _itemSize = value; OnPropertyChanged("ItemSize");
            } }
        string _unitItemSize;
        public string UnitItemSize { get { return _unitItemSize; } set { _unitItemSize = value; OnPropertyChanged("UnitItemSize"); } }
    }
}
