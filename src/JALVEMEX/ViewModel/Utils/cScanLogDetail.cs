/*
 * Bindable row for one scan log entry. Each setter stores its value and then raises
 * PropertyChanged through BaseNotifyViewModel, even when the value has not changed.
 */
using System;

namespace JALVEMEX.ViewModel.Utils
{
    public class cScanLogDetail : BaseNotifyViewModel
    {
        #region Scan Log Detail Property

        string _sGuid;
        public string sGuid
        {
            get
            { return _sGuid; }
            set
            {
                _sGuid = value;
                // The string must match the property name exactly, or bindings on sGuid will not
                // refresh. The same holds for each setter below.
                OnPropertyChanged("sGuid");
            }
        }

        /// <summary>
        /// The backing field holds a DateTime despite its s prefix.
        /// </summary>
        DateTime _sScanDate;
        public DateTime ScanDate
        {
            get
            { return _sScanDate; }
            set
            {
                _sScanDate = value;
                OnPropertyChanged("ScanDate");
            }
        }

        string _sFound;
        public string ItemFound
        {
            get
            { return _sFound; }
            set
            {
                _sFound = value;
                OnPropertyChanged("ItemFound");
            }
        }

        string _sViewLog;
        public string ViewLog
        {
            get
            { return _sViewLog; }
            set
            {
                _sViewLog = value;
                OnPropertyChanged("ViewLog");
            }
        }

        bool _bIsSelected;
        /// <summary>
        /// Selection flag for the row. Like the other properties, it notifies on every set.
        /// </summary>
        public bool bIsSelected
        {
            get
            { return _bIsSelected; }
            set
            {
                _bIsSelected = value;
                OnPropertyChanged("bIsSelected");
            }
        }

        #endregion //Scan Log Detail Property
    }
}
