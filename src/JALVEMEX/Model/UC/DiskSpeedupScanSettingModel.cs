using JALVEMEX.ViewModel.Utils;

namespace JALVEMEX.Model.UC
{
    /// <summary>
    /// Junk and privacy scan areas of the settings page; the parent states are null when only some of their children are checked.
    /// </summary>
    public class DiskSpeedupScanSettingModel : BaseNotifyViewModel
    {
        public bool? IsJunkParentState { get { return _IsJunkParentState; } set { _IsJunkParentState = value; OnPropertyChanged("IsJunkParentState"); } }
        private bool? _IsJunkParentState;
        public bool IsJunkLogFiles { get { return _IsJunkLogFiles; } set { _IsJunkLogFiles = value; OnPropertyChanged("IsJunkLogFiles"); } }
        private bool _IsJunkLogFiles;
        public bool IsJunkTemporaryFiles { get { return _IsJunkTemporaryFiles; } set { _IsJunkTemporaryFiles = value; OnPropertyChanged("IsJunkTemporaryFiles"); } }
        private bool _IsJunkTemporaryFiles;
        public bool IsJunkThumbnail { get { return _IsJunkThumbnail; } set { _IsJunkThumbnail = value; OnPropertyChanged("IsJunkThumbnail"); } }
        private bool _IsJunkThumbnail;
        public bool IsJunkWPFFont { get { return _IsJunkWPFFont; } set { _IsJunkWPFFont = value; OnPropertyChanged("IsJunkWPFFont"); } }
        private bool _IsJunkWPFFont;
        public bool? IsPrivacyParentState { get { return _IsPrivacyParentState; } set { _IsPrivacyParentState = value; OnPropertyChanged("IsPrivacyParentState"); } }
        private bool? _IsPrivacyParentState;
        public bool IsPrivacyChrome { get { return _IsPrivacyChrome; } set { _IsPrivacyChrome = value; OnPropertyChanged("IsPrivacyChrome"); } }
        private bool _IsPrivacyChrome;
        public bool IsPrivacyIE { get { return _IsPrivacyIE; } set { _IsPrivacyIE = value; OnPropertyChanged("IsPrivacyIE"); } }
        private bool _IsPrivacyIE;
        public bool IsPrivacyMozilla { get { return _IsPrivacyMozilla; } set { _IsPrivacyMozilla = value; OnPropertyChanged("IsPrivacyMozilla"); } }
        private bool _IsPrivacyMozilla;
        public bool IsPrivacySyatemTraces { get { return _IsPrivacySyatemTraces; } set { _IsPrivacySyatemTraces = value; OnPropertyChanged("IsPrivacySyatemTraces"); } }
        private bool _IsPrivacySyatemTraces;
        public bool IsSystemJunkState { get { return _IsSystemJunkState; } set { _IsSystemJunkState = value; OnPropertyChanged("IsSystemJunkState"); } }
        private bool _IsSystemJunkState;
        public bool bIsSystemJunkState { get { return _bIsSystemJunkState; } set { _bIsSystemJunkState = value; OnPropertyChanged("bIsSystemJunkState"); } }
        private bool _bIsSystemJunkState;
        public bool IsThirdPartyJunkState { get { return _IsThirdPartyJunkState; } set { _IsThirdPartyJunkState = value; OnPropertyChanged("IsThirdPartyJunkState"); } }
        private bool _IsThirdPartyJunkState;
        public bool bIsThirdPartyJunkState { get { return _bIsThirdPartyJunkState; } set { _bIsThirdPartyJunkState = value; OnPropertyChanged("bIsThirdPartyJunkState"); } }
        private bool _bIsThirdPartyJunkState;
        public bool IsAdvancedJunkState { get { return _IsAdvancedJunkState; } set { _IsAdvancedJunkState = value; OnPropertyChanged("IsAdvancedJunkState"); } }
        private bool _IsAdvancedJunkState;
        public bool bIsAdvancedJunkState { get { return _bIsAdvancedJunkState; } set { _bIsAdvancedJunkState = value; OnPropertyChanged("bIsAdvancedJunkState"); } }
        private bool _bIsAdvancedJunkState;
        public bool IsChromeHistoryState { get { return _IsChromeHistoryState; } set { _IsChromeHistoryState = value; OnPropertyChanged("IsChromeHistoryState"); } }
        private bool _IsChromeHistoryState;
        public bool bIsChromeHistoryState { get { return _bIsChromeHistoryState; } set { _bIsChromeHistoryState = value; OnPropertyChanged("bIsChromeHistoryState"); } }
        private bool _bIsChromeHistoryState;
        public bool IsFireFoxHistoryState { get { return _IsFireFoxHistoryState; } set { _IsFireFoxHistoryState = value; OnPropertyChanged("IsFireFoxHistoryState"); } }
        private bool _IsFireFoxHistoryState;
        public bool bIsFireFoxHistoryState { get { return _bIsFireFoxHistoryState; } set { _bIsFireFoxHistoryState = value; OnPropertyChanged("bIsFireFoxHistoryState"); } }
        private bool _bIsFireFoxHistoryState;
        public bool IsIEHistoryState { get { return _IsIEHistoryState; } set { _IsIEHistoryState = value; OnPropertyChanged("IsIEHistoryState"); } }
        private bool _IsIEHistoryState;
        public bool bIsIEHistoryState { get { return _bIsIEHistoryState; } set { _bIsIEHistoryState = value; OnPropertyChanged("bIsIEHistoryState"); } }
        private bool _bIsIEHistoryState;
        public bool IsEdgeHistoryState { get { return _IsEdgeHistoryState; } set { _IsEdgeHistoryState = value; OnPropertyChanged("IsEdgeHistoryState"); } }
        private bool _IsEdgeHistoryState;
        public bool bIsEdgeHistoryState { get { return _bIsEdgeHistoryState; } set { _bIsEdgeHistoryState = value; OnPropertyChanged("bIsEdgeHistoryState"); } }
        private bool _bIsEdgeHistoryState;
        public bool IsOperaHistoryState { get { return _IsOperaHistoryState; } set { _IsOperaHistoryState = value; OnPropertyChanged("IsOperaHistoryState"); } }
        private bool _IsOperaHistoryState;
        public bool bIsOperaHistoryState { get { return _bIsOperaHistoryState; } set { _bIsOperaHistoryState = value; OnPropertyChanged("bIsOperaHistoryState"); } }
        private bool _bIsOperaHistoryState;
        public bool IsOperaGXHistoryState { get { return _IsOperaGXHistoryState; } set { _IsOperaGXHistoryState = value; OnPropertyChanged("IsOperaGXHistoryState"); } }
        private bool _IsOperaGXHistoryState;
        public bool bIsOperaGXHistoryState { get { return _bIsOperaGXHistoryState; } set { _bIsOperaGXHistoryState = value; OnPropertyChanged("bIsOperaGXHistoryState"); } }
        private bool _bIsOperaGXHistoryState;
        public bool IsBraveHistoryState { get { return _IsBraveHistoryState; } set { _IsBraveHistoryState = value; OnPropertyChanged("IsBraveHistoryState"); } }
        private bool _IsBraveHistoryState;
        public bool bIsBraveHistoryState { get { return _bIsBraveHistoryState; } set { _bIsBraveHistoryState = value; OnPropertyChanged("bIsBraveHistoryState"); } }
        private bool _bIsBraveHistoryState;
        public bool IsWaterFoxHistoryState { get { return _IsWaterFoxHistoryState; } set { _IsWaterFoxHistoryState = value; OnPropertyChanged("IsWaterFoxHistoryState"); } }
        private bool _IsWaterFoxHistoryState;
        public bool bIsWaterFoxHistoryState { get { return _bIsWaterFoxHistoryState; } set { _bIsWaterFoxHistoryState = value; OnPropertyChanged("bIsWaterFoxHistoryState"); } }
        private bool _bIsWaterFoxHistoryState;
        public bool IsDockerDesktopHistoryState { get { return _IsDockerDesktopHistoryState; } set { _IsDockerDesktopHistoryState = value; OnPropertyChanged("IsDockerDesktopHistoryState"); } }
        private bool _IsDockerDesktopHistoryState;
        public bool bIsDockerDesktopHistoryState { get { return _bIsDockerDesktopHistoryState; } set { _bIsDockerDesktopHistoryState = value; OnPropertyChanged("bIsDockerDesktopHistoryState"); } }
        private bool _bIsDockerDesktopHistoryState;
    }
}
