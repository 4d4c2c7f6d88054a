/*
 * Holds the bindable state of a scan-and-clean screen: progress counters, section labels, per-area
 * scan statuses and clean levels, and found totals for security, junk, privacy and registry items.
 * Each setter stores its value and then calls OnPropertyChanged with the property's name, so bound
 * views refresh. Three total setters (SecurityTotalValue, JunkTotalSize, RegTotalValue) also
 * recompute a matching level property through GetThreatLevel. ResetScanValuesOnUIThread hands
 * ResetScanValues to the dispatcher so counters and texts are cleared between scans. The four
 * status texts live in static fields, so every instance shares them.
 */
using System;
using System.Reflection;
using System.Windows;
using JALVEMEX.UIClasses;
using JALVEMEX.ViewModel.Utils;
using BrileDor.Base;
using BrileDor.SecBase;
using static JALVEMEX.ViewModel.Utils.cUIEnum;

namespace JALVEMEX.ViewModel.UC
{
    public class BaseScanCleanViewModel : cBaseWindowModel
    {
        private String _TimeElapsed;

        public String Time_Elapsed
        {
            get
            {
                return _TimeElapsed;
            }

            set
            {
                _TimeElapsed = value;
                // The string passed must match the property name exactly, including the
                // underscore, or bindings to Time_Elapsed will not refresh.
                OnPropertyChanged("Time_Elapsed");
            }
        }

        private long _TotalProgressValue;

        /// <summary>
        /// Paired with CurrentProgressValue as the upper bound of progress, but ResetScanValues
        /// does not clear it, so it keeps the previous scan's total until it is set again.
        /// </summary>
        public long TotalProgressValue
        {
            get
            {
                return _TotalProgressValue;
            }
            set
            {
                _TotalProgressValue = value;
                OnPropertyChanged("TotalProgressValue");
            }
        }

        private long _CurrentProgressValue;

        public long CurrentProgressValue
        {
            get
            {
                return _CurrentProgressValue;
            }
            set
            {
                _CurrentProgressValue = value;
                OnPropertyChanged("CurrentProgressValue");
            }
        }

        private string _CurrentScanPath;

        public string CurrentScanPath
        {
            get
            {
                return _CurrentScanPath;
            }
            set
            {
                // The getter returns the text produced by ShortenText, not the assigned path, so
                // comparing CurrentScanPath with the original path can fail. ResetScanValues also
                // routes string.Empty through ShortenText.
                _CurrentScanPath = UIGlobalObjects.ShortenText(value);
                OnPropertyChanged("CurrentScanPath");
            }
        }

        private String _ScanSectionText;

        public String ScanSectionText
        {
            get
            {
                return _ScanSectionText;
            }
            set
            {
                _ScanSectionText = value;
                OnPropertyChanged("ScanSectionText");
            }
        }

        private eSubTypes _ScanSubSection;

        public eSubTypes ScanSubSection
        {
            get
            {
                return _ScanSubSection;
            }
            set
            {
                _ScanSubSection = value;
                OnPropertyChanged("ScanSubSection");
            }
        }

        /// <summary>
        /// The enum-typed section and sub-section fields start at their enum defaults, and
        /// ResetScanValues leaves them unchanged.
        /// </summary>
        private eBaseSections _MainScanSection;

        public eBaseSections MainScanSection
        {
            get
            {
                return _MainScanSection;
            }
            set
            {
                _MainScanSection = value;
                OnPropertyChanged("MainScanSection");
            }
        }

        private String _MainScanSectionText;

        public String MainScanSectionText
        {
            get
            {
                return _MainScanSectionText;
            }
            set
            {
                _MainScanSectionText = value;
                OnPropertyChanged("MainScanSectionText");
            }
        }

        private String _SuperScanSectionText;

        public String SuperScanSectionText
        {
            get
            {
                return _SuperScanSectionText;
            }
            set
            {
                _SuperScanSectionText = value;
                OnPropertyChanged("SuperScanSectionText");
            }
        }

        private int _TotalItemsScanned;

        public int TotalItemsScanned
        {
            get
            {
                return _TotalItemsScanned;
            }
            set
            {
                _TotalItemsScanned = value;
                OnPropertyChanged("TotalItemsScanned");
            }
        }

        private int _CurrentSectionItemFound;

        public int CurrentSectionItemFound
        {
            get
            {
                return _CurrentSectionItemFound;
            }
            set
            {
                _CurrentSectionItemFound = value;
                OnPropertyChanged("CurrentSectionItemFound");
            }
        }

        private eSecScanType _SecScanType;

        /// <summary>
        /// SecScanType is not read by GetThreatLevel and is not reset between scans.
        /// </summary>
        public eSecScanType SecScanType
        {
            get
            {
                return _SecScanType;
            }
            set
            {
                _SecScanType = value;
                OnPropertyChanged("SecScanType");
            }
        }

        private int _SecurityTotalValue;

        public int SecurityTotalValue
        {
            get
            {
                return _SecurityTotalValue;
            }
            set
            {
                _SecurityTotalValue = value;
                // The backing field is written first because GetThreatLevel reads
                // SecurityTotalValue through its getter. Reversing the two lines would derive the
                // level from the previous total. For example, setting 3 gives High and setting 0
                // gives NoImpact.
                SecurityFoundPercent = GetThreatLevel(eSuperSections.Security);
                OnPropertyChanged("SecurityTotalValue");
            }
        }

        private int _JunkTotalValue;

        /// <summary>
        /// Only the junk byte size drives the junk level. Changing this item count leaves
        /// JunkFoundPercent untouched.
        /// </summary>
        public int JunkTotalValue
        {
            get
            {
                return _JunkTotalValue;
            }
            set
            {
                _JunkTotalValue = value;
                OnPropertyChanged("JunkTotalValue");
            }
        }

        private long _JunkTotalSize;

        public long JunkTotalSize
        {
            get
            {
                return _JunkTotalSize;
            }
            set
            {
                _JunkTotalSize = value;
                // The level is recomputed from the new size: 500 MB (524288000 bytes) gives Low,
                // and 2 GB gives Moderate.
                JunkFoundPercent = GetThreatLevel(eSuperSections.DiskSpeedup);
                OnPropertyChanged("JunkTotalSize");
            }
        }

        private int _JunkValue;

        public int JunkValue
        {
            get
            {
                return _JunkValue;
            }
            set
            {
                _JunkValue = value;
                OnPropertyChanged("JunkValue");
            }
        }

        private long _JunkSize;

        public long JunkSize
        {
            get
            {
                return _JunkSize;
            }
            set
            {
                _JunkSize = value;
                OnPropertyChanged("JunkSize");
            }
        }

        private int _PrivValue;

        public int PrivValue
        {
            get
            {
                return _PrivValue;
            }
            set
            {
                _PrivValue = value;
                OnPropertyChanged("PrivValue");
            }
        }

        private long _PrivSize;

        public long PrivSize
        {
            get
            {
                return _PrivSize;
            }
            set
            {
                _PrivSize = value;
                OnPropertyChanged("PrivSize");
            }
        }

        private int _RegTotalValue;
        public int RegTotalValue
        {
            get
            {
                return _RegTotalValue;
            }
            set
            {
                _RegTotalValue = value;
                // The level is recomputed after the field is stored: 0 gives NoImpact, and any
                // positive count gives Low.
                RegFoundPercent = GetThreatLevel(eSuperSections.SystemSpeedup);
                OnPropertyChanged("RegTotalValue");
            }
        }

        private eScanStatus _eSecurityScanStatus;
        /// <summary>
        /// The four status fields are set back to default(eScanStatus) by ResetScanValues. None of
        /// them influences GetThreatLevel.
        /// </summary>
        public eScanStatus eSecurityScanStatus
        {
            get
            {
                return _eSecurityScanStatus;
            }
            set
            {
                _eSecurityScanStatus = value;
                OnPropertyChanged("eSecurityScanStatus");
            }
        }

        private eScanStatus _eJunkScanStatus;
        public eScanStatus eJunkScanStatus
        {
            get
            {
                return _eJunkScanStatus;
            }
            set
            {
                _eJunkScanStatus = value;
                OnPropertyChanged("eJunkScanStatus");
            }
        }

        private eScanStatus _eRegScanStatus;
        public eScanStatus eRegScanStatus
        {
            get
            {
                return _eRegScanStatus;
            }
            set
            {
                _eRegScanStatus = value;
                OnPropertyChanged("eRegScanStatus");
            }
        }

        private eScanStatus _eWebScanStatus;
        public eScanStatus eWebScanStatus
        {
            get
            {
                return _eWebScanStatus;
            }
            set
            {
                _eWebScanStatus = value;
                OnPropertyChanged("eWebScanStatus");
            }
        }

        private eScanCleanLevel _SecurityScanCleanLevel;
        /// <summary>
        /// The clean-level properties are plain stored values. ResetScanValues does not touch them,
        /// so they carry over from one scan to the next.
        /// </summary>
        public eScanCleanLevel SecurityScanCleanLevel
        {
            get
            {
                return _SecurityScanCleanLevel;
            }
            set
            {
                _SecurityScanCleanLevel = value;
                OnPropertyChanged("SecurityScanCleanLevel");
            }
        }

        private eScanCleanLevel _JunkPrivacyScanCleanLevel;
        public eScanCleanLevel JunkPrivacyScanCleanLevel
        {
            get
            {
                return _JunkPrivacyScanCleanLevel;
            }
            set
            {
                _JunkPrivacyScanCleanLevel = value;
                OnPropertyChanged("JunkPrivacyScanCleanLevel");
            }
        }

        private eScanCleanLevel _RegistryScanCleanLevel;
        public eScanCleanLevel RegistryScanCleanLevel
        {
            get
            {
                return _RegistryScanCleanLevel;
            }
            set
            {
                _RegistryScanCleanLevel = value;
                OnPropertyChanged("RegistryScanCleanLevel");
            }
        }

        private eScanCleanLevel _WebProtectionScanCleanLevel;
        public eScanCleanLevel WebProtectionScanCleanLevel
        {
            get
            {
                return _WebProtectionScanCleanLevel;
            }
            set
            {
                _WebProtectionScanCleanLevel = value;
                OnPropertyChanged("WebProtectionScanCleanLevel");
            }
        }

        /// <summary>
        /// The field is public and static. A value set through one instance is visible from every
        /// instance, but only the instance whose setter ran raises the notification. Writing the
        /// field directly raises none at all.
        /// </summary>
        public static string _SecurityStatusText;
        public string SecurityStatusText
        {
            get
            {
                return _SecurityStatusText;
            }
            set
            {
                _SecurityStatusText = value;
                OnPropertyChanged("SecurityStatusText");
            }
        }

        public static string _DiskSpeedupStatusText;
        public string DiskSpeedupStatusText
        {
            get
            {
                return _DiskSpeedupStatusText;
            }
            set
            {
                _DiskSpeedupStatusText = value;
                OnPropertyChanged("DiskSpeedupStatusText");
            }
        }

        public static string _RegistryStatusText;
        public string RegistryStatusText
        {
            get
            {
                return _RegistryStatusText;
            }
            set
            {
                _RegistryStatusText = value;
                OnPropertyChanged("RegistryStatusText");
            }
        }

        public static string _WebProtectionStatusText;
        public string WebProtectionStatusText
        {
            get
            {
                return _WebProtectionStatusText;
            }
            set
            {
                _WebProtectionStatusText = value;
                OnPropertyChanged("WebProtectionStatusText");
            }
        }

        /// <summary>
        /// threat level of a scan section
        /// </summary>
        public eScanCompletedlevel GetThreatLevel(eSuperSections oSection)
        {
            // Stays None when the section matches no case (only Security, DiskSpeedup and
            // SystemSpeedup are handled), when a total is negative, or when an exception is caught
            // before assignment.
            eScanCompletedlevel oLevel = eScanCompletedlevel.None;

            try
            {
                switch (oSection)
                {
                    case eSuperSections.Security:
                        // Security has two outcomes: zero threats give NoImpact, and one or more
                        // give High. A negative count matches neither branch and leaves None.
                        if (SecurityTotalValue == 0)
                        {
                            oLevel = eScanCompletedlevel.NoImpact;
                        }
                        else if (SecurityTotalValue >= 1)
                        {
                            oLevel = eScanCompletedlevel.High;
                        }
                        break;

                    case eSuperSections.DiskSpeedup:
                        // The threshold is 2^30 bytes. A size of exactly 1073741824 fails the
                        // strict less-than test and is rated Moderate. A negative size also falls
                        // to the else branch and is rated Moderate.
                        long iBaseValue = 1073741824; //1GB
                        if (JunkTotalSize == 0)
                        {
                            oLevel = eScanCompletedlevel.NoImpact;
                        }
                        else if (JunkTotalSize >= 1 && JunkTotalSize < iBaseValue)
                        {
                            oLevel = eScanCompletedlevel.Low;
                        }
                        else
                        {
                            oLevel = eScanCompletedlevel.Moderate;
                        }
                        break;

                    case eSuperSections.SystemSpeedup:
                        // The three positive bands all produce Low. Traced: 50 gives Low, 300
                        // gives Low and 800 gives Low. Zero gives NoImpact, and a negative count
                        // leaves None.
                        if (RegTotalValue == 0)
                        {
                            oLevel = eScanCompletedlevel.NoImpact;
                        }
                        else if (RegTotalValue >= 1 && RegTotalValue <= 100)
                        {
                            oLevel = eScanCompletedlevel.Low;
                        }
                        else if (RegTotalValue > 100 && RegTotalValue <= 500)
                        {
                            oLevel = eScanCompletedlevel.Low;
                        }
                        else if (RegTotalValue > 500)
                        {
                            oLevel = eScanCompletedlevel.Low;
                        }
                        break;

                }
            }
            catch (Exception ex)
            {
                // The exception is logged, not rethrown. The method then returns whatever oLevel
                // held when the exception occurred, so callers always receive a level.
                GlobalObjects.AppLogger.LogException("GetThreatLevel", ex);
            }

            return oLevel;
        }

        /// <summary>
        /// The level fields start at Low rather than NoImpact. They keep that value until their
        /// driving total is first assigned, at which point the setter recomputes them.
        /// </summary>
        private eScanCompletedlevel _RegFoundPercent = eScanCompletedlevel.Low;
        public eScanCompletedlevel RegFoundPercent
        {
            get
            {
                return _RegFoundPercent;
            }
            set
            {
                _RegFoundPercent = value;
                OnPropertyChanged("RegFoundPercent");
            }
        }

        private eScanCompletedlevel _SecurityFoundPercent = eScanCompletedlevel.Low;

        public eScanCompletedlevel SecurityFoundPercent
        {
            get
            {
                return _SecurityFoundPercent;
            }
            set
            {
                _SecurityFoundPercent = value;
                OnPropertyChanged("SecurityFoundPercent");
            }
        }

        private eScanCompletedlevel _JunkFoundPercent = eScanCompletedlevel.Low;

        public eScanCompletedlevel JunkFoundPercent
        {
            get
            {
                return _JunkFoundPercent;
            }
            set
            {
                _JunkFoundPercent = value;
                OnPropertyChanged("JunkFoundPercent");
            }
        }

        private eScanCompletedlevel _DriverFoundPercent = eScanCompletedlevel.Low;

        /// <summary>
        /// DriverFoundPercent has no total that recomputes it. It changes only when assigned
        /// directly and stays Low otherwise.
        /// </summary>
        public eScanCompletedlevel DriverFoundPercent
        {
            get
            {
                return _DriverFoundPercent;
            }
            set
            {
                _DriverFoundPercent = value;
                OnPropertyChanged("DriverFoundPercent");
            }
        }

        private eColorType _ColorType;
        public eColorType ColorType
        {
            get
            {
                return _ColorType;
            }
            set
            {
                _ColorType = value;
                OnPropertyChanged("ColorType");
            }
        }

        internal void ResetScanValuesOnUIThread()
        {
            try
            {
                // ResetScanValues is passed as an Action together with
                // Application.Current.Dispatcher so its many change notifications are raised on
                // the UI thread. If Application.Current is null, the resulting exception is caught
                // and logged, and nothing is reset.
                cUIThread.UIThread(Application.Current.Dispatcher, new Action(ResetScanValues));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        private void ResetScanValues()
        {
            // Each status goes back to the enum's zero value, not to any named "idle" state chosen
            // here.
            eSecurityScanStatus = default(eScanStatus);
            eRegScanStatus = default(eScanStatus);
            eWebScanStatus = default(eScanStatus);
            eJunkScanStatus = default(eScanStatus);

            CurrentSectionItemFound = 0;
            // Assigning zero through the setter also reruns GetThreatLevel. After a reset,
            // SecurityFoundPercent, RegFoundPercent and JunkFoundPercent read NoImpact instead of
            // their initial Low. The same happens for RegTotalValue here and JunkTotalSize below.
            SecurityTotalValue = 0;
            RegTotalValue = 0;
            JunkTotalValue = 0;
            JunkValue = 0;
            PrivValue = 0;

            JunkTotalSize = 0;
            JunkSize = 0;
            PrivSize = 0;
            // Some values survive the reset: TotalProgressValue, Time_Elapsed, TotalItemsScanned,
            // the section enums, SecScanType, the clean levels, the static status texts, ColorType
            // and DriverFoundPercent.
            CurrentProgressValue = 0;

            // Empty strings are assigned rather than null, so bound text is cleared without null
            // reaching ShortenText or the views.
            CurrentScanPath = string.Empty;
            SuperScanSectionText = string.Empty;
            ScanSectionText = string.Empty;
            MainScanSectionText = string.Empty;
        }
    }
}
