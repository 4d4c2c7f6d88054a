/*
 * Holds the state of a scan results screen as bindable properties. It has a summary title,
 * description and total, and for each of four categories an enable flag and a count, plus a few
 * display strings. There is no constructor and no logic, so every value starts at its default of
 * false, 0 or null and changes only when a caller assigns it. Each setter raises PropertyChanged
 * with its own property name on every assignment, including one that repeats the current value.
 */
using System.Windows.Controls;

namespace JALVEMEX.Model.UC
{
    public class ScanResultModel : JALVEMEX.ViewModel.Utils.BaseNotifyViewModel
    {
        private bool _IsTrialVersion;
        /// <summary>
        /// Holds a WPF UserControl rather than plain data, so a view can host it directly, for
        /// example in a ContentControl. UserControl is a DispatcherObject, so it must be created
        /// and used on the UI thread that owns it.
        /// </summary>
        private UserControl _AppSectionResult;
        private string _FoundItemTitle;
        private string _FoundItemDescription;
        /// <summary>
        /// Nothing here keeps TotalFoundItem equal to DriverCount + MalwareCount + JunkPrivacyCount
        /// + RegistryCount. A caller that changes one count must update the total itself.
        /// </summary>
        private int _TotalFoundItem;
        /// <summary>
        /// Each IsEnable... flag is independent of its count, so a count above 0 does not enable
        /// the matching action on its own.
        /// </summary>
        private bool _IsEnableDriverAction;
        private int _DriverCount;
        private bool _IsEnableMalwareAction;
        private int _MalwareCount;
        private string _MalwareCountText;
        /// <summary>
        /// Stored as a string rather than a Brush. When it is bound to a Brush property, WPF's type
        /// converter turns it into a brush, so the text must be a colour name or hex value that the
        /// converter accepts.
        /// </summary>
        private string _MalwareCountColor;
        private bool _IsEnableJunkPrivacyAction;
        private int _JunkPrivacyCount;
        /// <summary>
        /// Kept as preformatted text, so any unit or rounding is decided by whoever sets it.
        /// </summary>
        private string _JunkPrivacySize;
        private bool _IsEnableInvalidRegistryAction;
        private int _RegistryCount;
        private string _FixItemsNow;

        /// <summary>
        /// Defaults to false, and nothing in this class changes it.
        /// </summary>
        public bool IsTrialVersion
        {
            get
            {
                return _IsTrialVersion;
            }
            set
            {
                _IsTrialVersion = value;
                OnPropertyChanged("IsTrialVersion");
            }
        }
        public UserControl AppSectionResult
        {
            get
            {
                return _AppSectionResult;
            }
            set
            {
                _AppSectionResult = value;
                OnPropertyChanged("AppSectionResult");
            }
        }
        public string FoundItemTitle
        {
            get
            {
                return _FoundItemTitle;
            }
            set
            {
                _FoundItemTitle = value;
                OnPropertyChanged("FoundItemTitle");
            }
        }
        public string FoundItemDescription
        {
            get
            {
                return _FoundItemDescription;
            }
            set
            {
                _FoundItemDescription = value;
                OnPropertyChanged("FoundItemDescription");
            }
        }
        public int TotalFoundItem
        {
            get
            {
                return _TotalFoundItem;
            }
            set
            {
                _TotalFoundItem = value;
                OnPropertyChanged("TotalFoundItem");
            }
        }
        public bool IsEnableDriverAction
        {
            get
            {
                return _IsEnableDriverAction;
            }
            set
            {
                _IsEnableDriverAction = value;
                OnPropertyChanged("IsEnableDriverAction");
            }
        }
        public int DriverCount
        {
            get
            {
                return _DriverCount;
            }
            set
            {
                _DriverCount = value;
                OnPropertyChanged("DriverCount");
            }
        }
        public bool IsEnableMalwareAction
        {
            get
            {
                return _IsEnableMalwareAction;
            }
            set
            {
                _IsEnableMalwareAction = value;
                OnPropertyChanged("IsEnableMalwareAction");
            }
        }
        public int MalwareCount
        {
            get
            {
                return _MalwareCount;
            }
            set
            {
                _MalwareCount = value;
                OnPropertyChanged("MalwareCount");
            }
        }

        public string MalwareCountText
        {
            get
            {
                return _MalwareCountText;
            }
            set
            {
                _MalwareCountText = value;
                OnPropertyChanged("MalwareCountText");
            }
        }
        public string MalwareCountColor
        {
            get
            {
                return _MalwareCountColor;
            }
            set
            {
                _MalwareCountColor = value;
                OnPropertyChanged("MalwareCountColor");
            }
        }
        public bool IsEnableJunkPrivacyAction
        {
            get
            {
                return _IsEnableJunkPrivacyAction;
            }
            set
            {
                _IsEnableJunkPrivacyAction = value;
                OnPropertyChanged("IsEnableJunkPrivacyAction");
            }
        }
        public int JunkPrivacyCount
        {
            get
            {
                return _JunkPrivacyCount;
            }
            set
            {
                _JunkPrivacyCount = value;
                OnPropertyChanged("JunkPrivacyCount");
            }
        }
        public string JunkPrivacySize
        {
            get
            {
                return _JunkPrivacySize;
            }
            set
            {
                _JunkPrivacySize = value;
                OnPropertyChanged("JunkPrivacySize");
            }
        }
        public bool IsEnableInvalidRegistryAction
        {
            get
            {
                return _IsEnableInvalidRegistryAction;
            }
            set
            {
                _IsEnableInvalidRegistryAction = value;
                OnPropertyChanged("IsEnableInvalidRegistryAction");
            }
        }
        public int RegistryCount
        {
            get
            {
                return _RegistryCount;
            }
            set
            {
                _RegistryCount = value;
                OnPropertyChanged("RegistryCount");
            }
        }
        public string FixItemsNow
        {
            get
            {
                return _FixItemsNow;
            }
            set
            {
                _FixItemsNow = value;
                OnPropertyChanged("FixItemsNow");
            }
        }
        
    }
}
