/*
 * Describes one startup entry for display. It holds an identifier, names, company, description,
 * startup type, scan status, an enabled flag, icon text and a safe/unsafe label. Every property
 * stores its value and raises PropertyChanged with its own name, so items in a bound list refresh
 * one field at a time. Setting a property changes only this object; nothing here applies an
 * enabled flag or a type back to the system.
 */
using BrileDor.StartupManager;

namespace JALVEMEX.Model.UC
{
    public class cStartupItemList : JALVEMEX.ViewModel.Utils.BaseNotifyViewModel
    {
        /// <summary>
        /// sGuid is a plain string with no format check, so empty or duplicate values are kept as
        /// they are given.
        /// </summary>
        private string _sGuid;
        private string _Name;
        private string _DisplayName;
        private eScanStatus _ScanStatus;
        private string _Company;
        private string _Desc;
        private eStartupType _StartupType;
        private bool _ItemEnabled;
        private string _IconBase64;
        private string _SafeUnsafe;
        public string sGuid
        {
            get
            {
                return _sGuid;
            }
            set
            {
                _sGuid = value;
                OnPropertyChanged("sGuid");
            }
        }
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
                OnPropertyChanged("Name");
            }
        }
        public string DisplayName
        {
            get
            {
                return _DisplayName;
            }
            set
            {
                _DisplayName = value;
                OnPropertyChanged("DisplayName");
            }
        }
        /// <summary>
        /// eScanStatus and eStartupType come from BrileDor.StartupManager, so a value added
        /// there has to be handled by whatever displays these properties.
        /// </summary>
        public eScanStatus ScanStatus
        {
            get
            {
                return _ScanStatus;
            }
            set
            {
                _ScanStatus = value;
                OnPropertyChanged("ScanStatus");
            }
        }
        public string Company
        {
            get
            {
                return _Company;
            }
            set
            {
                _Company = value;
                OnPropertyChanged("Company");
            }
        }
        public string Desc
        {
            get
            {
                return _Desc;
            }
            set
            {
                _Desc = value;
                OnPropertyChanged("Desc");
            }
        }
        public eStartupType StartupType
        {
            get
            {
                return _StartupType;
            }
            set
            {
                _StartupType = value;
                OnPropertyChanged("StartupType");
            }
        }
        /// <summary>
        /// Changing ItemEnabled, for example from a bound check box, raises the notification but
        /// does nothing else. Code that listens to PropertyChanged, or reads the value later, has
        /// to carry out the change.
        /// </summary>
        public bool ItemEnabled
        {
            get
            {
                return _ItemEnabled;
            }
            set
            {
                _ItemEnabled = value;
                OnPropertyChanged("ItemEnabled");
            }
        }
        /// <summary>
        /// The icon is held as a string, not as an ImageSource, so showing it as an image needs a
        /// conversion on the binding side.
        /// </summary>
        public string IconBase64
        {
            get
            {
                return _IconBase64;
            }
            set
            {
                _IconBase64 = value;
                OnPropertyChanged("IconBase64");
            }
        }
        /// <summary>
        /// A free-text label, unlike ScanStatus, so this class does not limit which values it can
        /// hold.
        /// </summary>
        public string SafeUnsafe
        {
            get
            {
                return _SafeUnsafe;
            }
            set
            {
                _SafeUnsafe = value;
                OnPropertyChanged("SafeUnsafe");
            }
        }
    }
}
