/*
 * Holds the application's user settings as bindable properties and moves them between memory and
 * the Windows registry, with the scan-type list kept in an XML file instead. Simple flags are
 * stored as DWORD 0/1 values and read back through Convert.ToBoolean. Update, driver, malware,
 * last-scan and trial-clean data are stored as binary blobs made by ObjectToByteArray and read
 * back with ByteArrayToObject. Each Get method replaces the matching field or property with a
 * freshly loaded object, falling back to built-in defaults when nothing usable is stored. Errors
 * are logged through GlobalObjects.AppLogger rather than thrown, so callers see failure only as a
 * false flag or a null result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


using BrileDor.Base;

using System.ComponentModel;
using System.Net;
using Microsoft.Win32;

using BrileDor.Utility;


namespace BrileDor.Settings
{

    /// <summary>
    /// Implements INotifyPropertyChanged so that bound views refresh whenever a public setting
    /// property is assigned, including assignments made while loading from the registry.
    /// </summary>
    public class GeneralSettings : INotifyPropertyChanged
    {
        #region Private Data Members
        /// <summary>
        /// Scan-type entries filled only by LoadScanSettings; the constructor does not call it, so
        /// this stays null until GetAllSettings or SetScanSettings runs.
        /// </summary>
        List<Scan_Type_Results> _LsScanSettings;

        /// <summary>
        /// Update and proxy options. Every GetUpdateSettings call replaces this with a new object,
        /// including the call inside LoadProxySettings, so a reference kept elsewhere can go stale.
        /// </summary>
        public cUpdateSettings oUpdateSettings;
        //General Settings
        private bool _AutoLaunch { get; set; }
        /// <summary>
        /// These private auto-properties are the backing stores for the public properties below.
        /// Only the public setters raise PropertyChanged, so code in this class must assign the
        /// public names when bindings need to update.
        /// </summary>
        private bool _AutoUpdate { get; set; }
        private bool _AutoScan { get; set; }
        private bool _CloseOnExist { get; set; }
        private bool _ScanCompressFile { get; set; }
        private bool _UnknownFileType { get; set; }
        private bool _ScanRegistry { get; set; }
        private bool _ScanStartup { get; set; }
        private bool _ScanSecurity { get; set; }
        private bool _PlaySound { get; set; }
        private bool _SystemCare { get; set; }
        private bool _TurnOffNotification { get; set; }
        /// <summary>
        /// Filled from the registry by GetGeneralSettings. SetGeneralSettings does not write LangID
        /// or LangAbv back; it writes the language values from CurrentLanguage instead.
        /// </summary>
        private int _LangID { get; set; }
        private string _LangAbv { get; set; }
        private bool _StartupShow { get; set; }
        private bool _RecycleBinShow { get; set; }
        private bool _AppCrashShow { get; set; }
        private bool _DeviceDetectedShow { get; set; }

        

        /// <summary>
        /// The language that SetGeneralSettings persists, both its ShortNameAbv and its eLangId. It
        /// must be non-null when saving, so the constructor creates an empty one.
        /// </summary>
        LanguageSettings _CurrentLanguage;
        List<LanguageSettings> _LsLanguageSettings;


        /// <summary>
        /// The retry choice selected from LsRetryDownloadSettings; nothing in this class sets it.
        /// </summary>
        RetrydownloadSettings _iCurrentRetrySett;
        /// <summary>
        /// The stored retry count, copied from FailedRetry in the update settings by
        /// LoadNetworkSettings.
        /// </summary>
        int _iRetryDwnload;
        /// <summary>
        /// The retry choices offered for display, filled by LoadNetworkSettings with one entry each
        /// for 3 through 7 retries.
        /// </summary>
        List<RetrydownloadSettings> _LsRetryDownloadSettings;


        /// <summary>
        /// Driver options. GetDriverSettings replaces this with a loaded or defaulted object, and
        /// UpdateDriverSetting writes it back.
        /// </summary>
        public cDriverSetting oDriverSetting;
        public cMalwareSetting oMalwareSettings;

        #endregion

        #region Interface Member - PropertyChanged Event 
        /// <summary>
        /// Has no handlers until a view subscribes, so property assignments during construction
        /// notify nobody.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Fires the property changed event. 
        /// </summary>
        /// <param name="sPropertyName">Name of the property.</param>
        public void OnPropertyChanged(string sPropertyName)
        {
            // The event field is null while nobody has subscribed; raising it without this check
            // would throw NullReferenceException.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(sPropertyName));
            }
        }
        #endregion
        
        #region Public Properties

        /// <summary>
        /// Its setter raises no PropertyChanged, unlike the other properties, so a reload through
        /// LoadScanSettings does not notify bindings by itself.
        /// </summary>
        public List<Scan_Type_Results> LsScanSettings
        {
            get { return _LsScanSettings; }
            set { _LsScanSettings = value; }
        }

        /// <summary>
        /// Like every notifying property here, the setter raises PropertyChanged on each
        /// assignment, even when the new value equals the old one.
        /// </summary>
        public bool AutoLaunch
        {
            get
            {
                return _AutoLaunch;
            }
            set
            {
                _AutoLaunch = value;
                OnPropertyChanged("AutoLaunch");
            }
        }

        public bool AutoUpdate
        {
            get
            {
                return _AutoUpdate;
            }
            set
            {
                _AutoUpdate = value;
                OnPropertyChanged("AutoUpdate");
            }
        }


        public bool AutoScan
        {
            get
            {
                return _AutoScan;
            }
            set
            {
                _AutoScan = value;
                OnPropertyChanged("AutoScan");
            }
        }

        /// <summary>
        /// Backed by the registry value named by CloseOnExitRegValue; the property name is used as
        /// is.
        /// </summary>
        public bool CloseOnExist
        {
            get
            {
                return _CloseOnExist;
            }
            set
            {
                _CloseOnExist = value;
                OnPropertyChanged("CloseOnExist");
            }
        }


        public bool ScanCompressFile
        {
            get
            {
                return _ScanCompressFile;
            }
            set
            {
                _ScanCompressFile = value;
                OnPropertyChanged("ScanCompressFile");
            }
        }


        public bool UnknownFileType
        {
            get
            {
                return _UnknownFileType;
            }
            set
            {
                _UnknownFileType = value;
                OnPropertyChanged("UnknownFileType");
            }
        }
        
        


        public bool ScanRegistry
        {
            get
            {
                return _ScanRegistry;
            }
            set
            {
                _ScanRegistry = value;
                OnPropertyChanged("ScanRegistry");
            }
        }

        

        public bool ScanStartup
        {
            get
            {
                return _ScanStartup;
            }
            set
            {
                _ScanStartup = value;
                OnPropertyChanged("ScanStartup");
            }
        }

        

        

        public bool ScanSecurity
        {
            get
            {
                return _ScanSecurity;
            }
            set
            {
                _ScanSecurity = value;
                OnPropertyChanged("ScanSecurity");
            }
        }

        public bool PlaySound
        {
            get
            {
                return _PlaySound;
            }
            set
            {
                _PlaySound = value;
                OnPropertyChanged("PlaySound");
            }
        }

        

        public bool SystemCare
        {
            get
            {
                return _SystemCare;
            }
            set
            {
                _SystemCare = value;
                OnPropertyChanged("SystemCare");
            }
        }

        

        public bool TurnOffNotification
        {
            get
            {
                return _TurnOffNotification;
            }
            set
            {
                _TurnOffNotification = value;
                OnPropertyChanged("TurnOffNotification");
            }
        }

        public int LangID
        {
            get
            {
                return _LangID;
            }
            set
            {
                _LangID = value;
                OnPropertyChanged("LangID");
            }
        }

        public string LangAbv
        {
            get
            {
                return _LangAbv;
            }
            set
            {
                _LangAbv = value;
                OnPropertyChanged("LangAbv");
            }
        }


        public bool StartupShow
        {
            get
            {
                return _StartupShow;
            }
            set
            {
                _StartupShow = value;
                OnPropertyChanged("StartupShow");
            }
        }

        

        public bool RecycleBinShow
        {
            get
            {
                return _RecycleBinShow;
            }
            set
            {
                _RecycleBinShow = value;
                OnPropertyChanged("RecycleBinShow");
            }
        }


        public bool AppCrashShow
        {
            get
            {
                return _AppCrashShow;
            }
            set
            {
                _AppCrashShow = value;
                OnPropertyChanged("AppCrashShow");
            }
        }
       
        

        public bool DeviceDetectedShow
        {
            get
            {
                return _DeviceDetectedShow;
            }
            set
            {
                _DeviceDetectedShow = value;
                OnPropertyChanged("DeviceDetectedShow");
            }
        }


        /// <summary>
        /// Assigning a new LanguageSettings notifies bindings, but nothing is saved until
        /// SetGeneralSettings runs.
        /// </summary>
        public LanguageSettings CurrentLanguage
        {
            get { return _CurrentLanguage; }
            set
            {
                _CurrentLanguage = value;
                OnPropertyChanged("CurrentLanguage");
            }
        }

        public List<LanguageSettings> LsLanguageSettings
        {
            get { return _LsLanguageSettings; }
            set
            {
                _LsLanguageSettings = value;
                OnPropertyChanged("LsLanguageSettings");
            }
        }
                

        public RetrydownloadSettings iCurrentRetrySett
        {
            get { return _iCurrentRetrySett; }
            set
            {
                _iCurrentRetrySett = value;
                OnPropertyChanged("iCurrentRetrySett");
            }
        }

        /// <summary>
        /// The stored retry count; bindings are notified when LoadNetworkSettings assigns it.
        /// </summary>
        public int iRetryDwnload
        {
            get { return _iRetryDwnload; }
            set
            {
                _iRetryDwnload = value;
                OnPropertyChanged("iRetryDwnload");
            }
        }

        public List<RetrydownloadSettings> LsRetryDownloadSettings
        {
            get { return _LsRetryDownloadSettings; }
            set
            {
                _LsRetryDownloadSettings = value;
                OnPropertyChanged("LsRetryDownloadSettings");
            }
        }

        #endregion

        /// <summary>
        /// Creates every holder object before any loading, so the fields are non-null even if a
        /// later load throws. The catch logs and returns a partly loaded object instead of failing
        /// construction.
        /// </summary>
        public GeneralSettings()
        {
            try
            {
                CurrentLanguage = new LanguageSettings();
                LsLanguageSettings = new List<LanguageSettings>();
                oUpdateSettings = new cUpdateSettings();
                LsRetryDownloadSettings = new List<RetrydownloadSettings>();

                oDriverSetting = new cDriverSetting();
                oMalwareSettings = new cMalwareSetting();


                // GetGeneralSettings catches its own exceptions, so a registry failure there does
                // not stop LoadNetworkSettings from running.
                GetGeneralSettings();
                // LoadNetworkSettings reads the retry count from GlobalObjects.GENERAL_SETTINGS,
                // not from this instance, and does nothing while that global is null.
                LoadNetworkSettings();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error while GeneralSettings constructor", ex);
            }
        }

        /// <summary>
        /// Reloads every stored group in turn. Each loader has its own try/catch, so one failing
        /// group does not stop the ones after it; the outer catch only covers what escapes them.
        /// </summary>
        public void GetAllSettings()
        {
            try
            {
                // The returned last-scan object is not kept; the call only reads the registry.
                GetLastScanDetails();
                GetGeneralSettings();
                // Replaces oUpdateSettings, so the constructor's empty instance is swapped for
                // stored data or defaults here.
                GetUpdateSettings();
                // Loads LsScanSettings from the XML file; this is the first point at which that
                // list becomes non-null.
                LoadScanSettings();
                GetDriverSettings();
                GetMalwareSettings();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error while GetAllSettings", ex);
            }
        }

        

        /// <summary>
        /// Appends the five retry choices without clearing the list first, then copies the saved
        /// retry count. The constructor calls it once per instance.
        /// </summary>
        public void LoadNetworkSettings()
        {
            try
            {
                if (GlobalObjects.GENERAL_SETTINGS != null)
                {
                    // Each entry pairs a count with display text made by formatting the
                    // STR_SS_DWNLOAD_RETRY_NUM resource with that count; for example, iRetryTimes
                    // 3 gets that string with 3 filled into its placeholder.
                    LsRetryDownloadSettings.Add(new RetrydownloadSettings { iRetryTimes = 3, retryText = String.Format(StringLoader.GetString("STR_SS_DWNLOAD_RETRY_NUM"), 3) });
                    LsRetryDownloadSettings.Add(new RetrydownloadSettings { iRetryTimes = 4, retryText = String.Format(StringLoader.GetString("STR_SS_DWNLOAD_RETRY_NUM"), 4) });
                    LsRetryDownloadSettings.Add(new RetrydownloadSettings { iRetryTimes = 5, retryText = String.Format(StringLoader.GetString("STR_SS_DWNLOAD_RETRY_NUM"), 5) });
                    LsRetryDownloadSettings.Add(new RetrydownloadSettings { iRetryTimes = 6, retryText = String.Format(StringLoader.GetString("STR_SS_DWNLOAD_RETRY_NUM"), 6) });
                    LsRetryDownloadSettings.Add(new RetrydownloadSettings { iRetryTimes = 7, retryText = String.Format(StringLoader.GetString("STR_SS_DWNLOAD_RETRY_NUM"), 7) });
                    
                    // The count comes from the global settings object's update settings, so it
                    // reflects that instance's last GetUpdateSettings load, not this one's.
                    iRetryDwnload = GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.FailedRetry;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error while LoadNetworkSettings", ex);
            }
        }


        #region Scan Settings
        
        
        /// <summary>
        /// Returns whether deserialization reported success. LsScanSettings is replaced either way
        /// with a copy of whatever objlist holds after the call.
        /// </summary>
        public bool LoadScanSettings()
        {
            bool flag = false;

            try
            {
                List<Scan_Type_Results> objlist = new List<Scan_Type_Results>();

                // The deserializer fills objlist through the ref argument; it starts as an empty
                // list so that something usable exists if the file is missing.
                flag = GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML<List<Scan_Type_Results>>
                    (ref objlist, GlobalObjects.GetAppPathSettingsPath());

                // The copy gives LsScanSettings its own list. If objlist comes back null, the List
                // constructor throws ArgumentNullException, which is caught, and LsScanSettings
                // keeps its previous value.
                LsScanSettings = new List<Scan_Type_Results>(objlist);
                objlist = null;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error while LoadScanSettings", ex);
            }

            return flag;
        }
        #endregion

        /// <summary>
        /// Loads the update settings blob from the registry, or builds defaults when it is absent
        /// or cannot be deserialized. Returns true in both cases, and false only if the registry
        /// read itself throws.
        /// </summary>
        public bool GetUpdateSettings()
        {
            bool flag = false;
            // The field is cleared first, so if the registry read throws, oUpdateSettings stays
            // null and the method returns false; callers such as LoadProxySettings then fail on
            // the null.
            oUpdateSettings = null;

            try
            {
                byte[] byObj = GlobalObjects.GetCommonRegValue<byte[]>(JALVEMEXConstants.UpdateSettingsRegSubKey, null);
                if (byObj != null)
                {
                    try
                    {
                        // The inner try keeps a corrupt or incompatible blob from aborting the
                        // load. The error is logged, the field stays null, and the defaults below
                        // take over.
                        oUpdateSettings = (cUpdateSettings)byObj.ByteArrayToObject();
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("Error while oUpdateSettings", ex);
                    }
                }

                // Defaults: no auto update, use the system-detected proxy, no manual proxy, empty
                // credentials and address, and port 0.
                if (oUpdateSettings == null)
                {
                    oUpdateSettings = new cUpdateSettings();
                    oUpdateSettings.AutoUpdate = false;
                    oUpdateSettings.AutoDetectIESettings = true;
                    oUpdateSettings.UseProxy = false;
                    oUpdateSettings.UserName = oUpdateSettings.Passoword = oUpdateSettings.IPAddress = String.Empty;
                    oUpdateSettings.Port = 0;
                }

                // Reached whether the stored blob or the defaults were used.
                flag = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error while GetUpdateSettings", ex);
            }

            return flag;
        }
        /// <summary>
        /// The parameter shadows the field of the same name, so this writes only the argument to
        /// the registry and leaves the oUpdateSettings field unchanged. A null argument writes
        /// nothing and returns false.
        /// </summary>
        public bool SetUpdateSettings(cUpdateSettings oUpdateSettings)
        {
            bool flag = false;

            try
            {
                if (oUpdateSettings == null)
                {
                    return flag;
                }

                // The whole object is serialized to bytes and stored as one REG_BINARY value,
                // matching how GetUpdateSettings reads it back.
                byte[] byUpdateSett = oUpdateSettings.ObjectToByteArray();
                GlobalObjects.SetCommonRegValue<byte[]>(JALVEMEXConstants.UpdateSettingsRegSubKey, byUpdateSett, RegistryValueKind.Binary);

                flag = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error while SetUpdateSettings", ex);
            }

            return flag;

        }

        /// <summary>
        /// Writes the given list to the XML settings file, overwriting it, and returns the
        /// serializer's result.
        /// </summary>
        public bool SetScanSettings(List<Scan_Type_Results> lsSettings)
        {
            bool flag = false;
            try
            {
                flag = GlobalObjects.SERIALIZE_DATA.SerializeObjToXML<List<Scan_Type_Results>>
                    (lsSettings, GlobalObjects.GetAppPathSettingsPath(), true);

                if (flag)
                {
                    // Re-reading the file after a successful write makes LsScanSettings match
                    // exactly what was saved, rather than the caller's list instance.
                    LoadScanSettings();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error while SetScanSettings", ex);
            }
            return flag;
        }

        /// <summary>
        /// Always returns an object. A default cLastScanSettings is created first, so a missing
        /// value or a failed deserialization both yield that default rather than null.
        /// </summary>
        public cLastScanSettings GetLastScanDetails()
        {
            cLastScanSettings oLastScanDetails = new cLastScanSettings();

            try
            {
                byte[] bObj = GlobalObjects.GetCommonRegValue<byte[]>(JALVEMEXConstants.LastScanDetailsRegSubKey, null);
                if (bObj != null)
                {
                    // If ByteArrayToObject or the cast throws, this assignment never happens, and
                    // the default created above is returned after logging.
                    oLastScanDetails = (cLastScanSettings)bObj.ByteArrayToObject();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error while GetLastScanDetails", ex);
            }
            return oLastScanDetails;
        }
        
        /// <summary>
        /// Checks only that the last-scan value exists; the stored bytes are not deserialized, so a
        /// corrupt blob still counts as present.
        /// </summary>
        public bool IsExistLastScan()
        {
            bool bRet = false;
            try
            {
                if (GlobalObjects.GetCommonRegValue<byte[]>(JALVEMEXConstants.LastScanDetailsRegSubKey, null) != null)
                {
                    bRet = true;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error while IsExist", ex);
            }
            return bRet;
        }
        /// <summary>
        /// Stores the object as a binary registry value. Returns false for a null argument or when
        /// writing fails.
        /// </summary>
        public bool SetLastScanDetails(cLastScanSettings oLastScanDetails)
        {
            bool flag = false;
            try
            {
                if (oLastScanDetails != null)
                {
                    byte[] byLastScan = oLastScanDetails.ObjectToByteArray();
                    GlobalObjects.SetCommonRegValue<byte[]>(JALVEMEXConstants.LastScanDetailsRegSubKey, byLastScan, RegistryValueKind.Binary);
                    flag = true;
                }
             }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error while SetLastScanDetails", ex);
            }
            return flag;
        }

        /// <summary>
        /// Returns the largest of the last scan's registry, junk and security percentages and its
        /// outdated-driver count, and passes TotalErrorCount out through IssueCount.
        /// </summary>
        public int GetTotalIssuesFound(out int IssueCount)
        {
            cLastScanSettings oLastScanDetails = null;
            IssueCount = 0;

            try
            {
                oLastScanDetails = GetLastScanDetails();
                IssueCount = oLastScanDetails.TotalErrorCount;
                // Example: RegPercent 40, JunkPercent 75, SecurityPercent 10 and
                // DriverOutdatedCount 3 give 75. When no scan is stored, the default object's
                // values are used instead.
                return new List<int>
                {
                    oLastScanDetails.RegPercent,
                    oLastScanDetails.JunkPercent,
                    oLastScanDetails.SecurityPercent,
                    oLastScanDetails.DriverOutdatedCount
                }.Max();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error while GetTotalIssuesFound", ex);
            }
            finally
            {
                // The return value is already computed when finally runs, so clearing the local
                // here does not change what the caller gets.
                oLastScanDetails = null;
            }
            // Reached only after an exception, in which case IssueCount keeps whatever value was
            // assigned before the failure.
            return 0;
        }

        /// <summary>
        /// Reads each flag as a DWORD and converts it with Convert.ToBoolean, where any nonzero
        /// value means true. The second argument to GetCommonRegValue is the value used when
        /// nothing is stored.
        /// </summary>
        public bool GetGeneralSettings()
        {
            bool bRet = false;
            try
            {
                // Defaults differ per flag: auto launch, compressed-file scanning, sound and
                // system care default to on (1), and the rest default to off (0).
                AutoLaunch = Convert.ToBoolean(GlobalObjects.GetCommonRegValue<int>(JALVEMEXConstants.AutoStartRegValue, 1));
                AutoScan = Convert.ToBoolean(GlobalObjects.GetCommonRegValue<int>(JALVEMEXConstants.AutoScanRegValue, 0));
                CloseOnExist = Convert.ToBoolean(GlobalObjects.GetCommonRegValue<int>(JALVEMEXConstants.CloseOnExitRegValue, 0));
                ScanCompressFile = Convert.ToBoolean(GlobalObjects.GetCommonRegValue<int>(JALVEMEXConstants.ScanComprFileRegValue, 1));
                UnknownFileType = Convert.ToBoolean(GlobalObjects.GetCommonRegValue<int>(JALVEMEXConstants.ScanUnknownFileTypeRegValue, 0));
                PlaySound = Convert.ToBoolean(GlobalObjects.GetCommonRegValue<int>(JALVEMEXConstants.PlaySoundRegValue, 1));
                SystemCare = Convert.ToBoolean(GlobalObjects.GetCommonRegValue<int>(JALVEMEXConstants.SystemCareRegValue, 1));
                TurnOffNotification = Convert.ToBoolean(GlobalObjects.GetCommonRegValue<int>(JALVEMEXConstants.TurnOfNotificattionRegValue, 0));
                StartupShow = Convert.ToBoolean(GlobalObjects.GetCommonRegValue<int>(JALVEMEXConstants.StartupShowRegValue, 0));
                RecycleBinShow = Convert.ToBoolean(GlobalObjects.GetCommonRegValue<int>(JALVEMEXConstants.RecycleBinShowRegValue, 0));
                AppCrashShow = Convert.ToBoolean(GlobalObjects.GetCommonRegValue<int>(JALVEMEXConstants.AppCrashShowRegValue, 0));
                DeviceDetectedShow = Convert.ToBoolean(GlobalObjects.GetCommonRegValue<int>(JALVEMEXConstants.DeviceDetectedShowRegValue, 0));
                // Falls back to ID 33 and abbreviation "en" when no language values are stored.
                LangID = GlobalObjects.GetCommonRegValue<int>(JALVEMEXConstants.LanguageID_RegValue, 33);
                LangAbv = GlobalObjects.GetCommonRegValue<string>(JALVEMEXConstants.LanguageAbv_RegValue, "en");
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error while GetGeneralSettings", ex);
            }

            return bRet;
        }

        /// <summary>
        /// Writes every general flag as a DWORD 0/1 and the language from CurrentLanguage, then
        /// starts or stops real-time monitoring to match SystemCare. Returns false if any write
        /// throws; in that case the remaining writes and the monitor change are skipped.
        /// </summary>
        public bool SetGeneralSettings()
        {
            bool flag = false;

            try
            {
                GlobalObjects.SetCommonRegValue<int>(JALVEMEXConstants.AutoStartRegValue, Convert.ToInt32(AutoLaunch), RegistryValueKind.DWord);
                GlobalObjects.SetCommonRegValue<int>(JALVEMEXConstants.AutoScanRegValue, Convert.ToInt32(AutoScan), RegistryValueKind.DWord);
                GlobalObjects.SetCommonRegValue<int>(JALVEMEXConstants.CloseOnExitRegValue, Convert.ToInt32(CloseOnExist), RegistryValueKind.DWord);
                GlobalObjects.SetCommonRegValue<int>(JALVEMEXConstants.ScanComprFileRegValue, Convert.ToInt32(ScanCompressFile), RegistryValueKind.DWord);
                GlobalObjects.SetCommonRegValue<int>(JALVEMEXConstants.ScanUnknownFileTypeRegValue, Convert.ToInt32(UnknownFileType), RegistryValueKind.DWord);
                GlobalObjects.SetCommonRegValue<int>(JALVEMEXConstants.SystemCareRegValue, Convert.ToInt32(SystemCare), RegistryValueKind.DWord);
                GlobalObjects.SetCommonRegValue<int>(JALVEMEXConstants.TurnOfNotificattionRegValue, Convert.ToInt32(TurnOffNotification), RegistryValueKind.DWord);
                GlobalObjects.SetCommonRegValue<int>(JALVEMEXConstants.PlaySoundRegValue, Convert.ToInt32(PlaySound), RegistryValueKind.DWord);
                // The language comes from CurrentLanguage, not from LangAbv or LangID, so changing
                // only those properties saves nothing new for the language.
                GlobalObjects.SetCommonRegValue<string>(JALVEMEXConstants.LanguageAbv_RegValue, CurrentLanguage.ShortNameAbv, RegistryValueKind.String);
                GlobalObjects.SetCommonRegValue<int>(JALVEMEXConstants.LanguageID_RegValue, Convert.ToInt32((int)CurrentLanguage.eLangId), RegistryValueKind.DWord);
                GlobalObjects.SetCommonRegValue<int>(JALVEMEXConstants.StartupShowRegValue, Convert.ToInt32(StartupShow), RegistryValueKind.DWord);
                GlobalObjects.SetCommonRegValue<int>(JALVEMEXConstants.RecycleBinShowRegValue, Convert.ToInt32(RecycleBinShow), RegistryValueKind.DWord);
                GlobalObjects.SetCommonRegValue<int>(JALVEMEXConstants.AppCrashShowRegValue, Convert.ToInt32(AppCrashShow), RegistryValueKind.DWord);
                GlobalObjects.SetCommonRegValue<int>(JALVEMEXConstants.DeviceDetectedShowRegValue, Convert.ToInt32(DeviceDetectedShow), RegistryValueKind.DWord);
                // The abbreviation is also written under a second key returned by
                // GetCommonVARAppDataKey. Registry.SetValue creates that key if it does not exist.
                Registry.SetValue(GlobalObjects.GetCommonVARAppDataKey(),
                                   JALVEMEXConstants.LanguageAbv_RegValue,
                                   CurrentLanguage.ShortNameAbv,
                                   RegistryValueKind.String);

                // Monitoring is toggled only after every registry write has succeeded, so the
                // running state follows what was saved.
                if (SystemCare)
                {
                    GlobalObjects.oShields.StartAllRealTimeMonitor();
                }
                else
                {
                    GlobalObjects.oShields.StopAllRealTimeMonitor();
                }

                flag = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error while SetGeneralSettings", ex);
            }
            return flag;
        }

        /// <summary>
        /// Builds the proxy for downloads from freshly loaded update settings. Returns a manual
        /// proxy, the system proxy, or null when no system proxy address is configured or when an
        /// error occurs.
        /// </summary>
        public IWebProxy LoadProxySettings()
        {
            IWebProxy webProxy = null;
            try
            {
                // Reloading here means the proxy always reflects the registry, not unsaved changes
                // to oUpdateSettings; it also replaces that field.
                GetUpdateSettings();
                // With auto-detect off, the stored address and port form the proxy, and
                // credentials are attached only when UseAuthenication is set.
                if (!oUpdateSettings.AutoDetectIESettings)
                {
                    webProxy = new WebProxy(oUpdateSettings.IPAddress, oUpdateSettings.Port);
                    if (oUpdateSettings.UseAuthenication)
                    {
                        NetworkCredential credentials = new NetworkCredential(oUpdateSettings.UserName, oUpdateSettings.Passoword);
                        webProxy.Credentials = credentials;
                    }
                }
                else if (WebProxy.GetDefaultProxy() != null
                    && (WebProxy.GetDefaultProxy().Address != null)
                    && !string.IsNullOrEmpty(WebProxy.GetDefaultProxy().Address.AbsoluteUri))
                {
                    // The system proxy is used only if the default proxy has a non-empty absolute
                    // URI, which avoids returning a proxy object that has no address.
                    webProxy = WebRequest.GetSystemWebProxy();
                }
                else
                {
                    // With no configured address, null is returned, and callers are left to
                    // connect without a proxy.
                    webProxy = null;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error while LoadProxySettings", ex);
            }
            return webProxy;
        }

        
        
        /// <summary>
        /// Stores the trial-clean statistics as a binary registry value; a null argument writes
        /// nothing.
        /// </summary>
        public bool SetTrialCleanStats(cTrialCleanStats oTrialCleanStats)
        {
            bool flag = true;
            try
            {
                if (oTrialCleanStats != null)
                {
                    byte[] byTrialStats = oTrialCleanStats.ObjectToByteArray();
                    GlobalObjects.SetCommonRegValue<byte[]>(JALVEMEXConstants.TrialCleanStatsRegSubKey, byTrialStats, RegistryValueKind.Binary);
                    flag = true;
                }

                return flag;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error while SetTrialCleanStats", ex);
            }
            return flag;
        }

        /// <summary>
        /// Returns the stored statistics, or a new default object when none are stored. If
        /// deserialization or the cast throws, the catch returns null, because the assignment never
        /// happened.
        /// </summary>
        public cTrialCleanStats GetTrialCleanStats()
        {
            cTrialCleanStats oTrialCleanStats = null;

            try
            {
                byte[] byTrialStats = GlobalObjects.GetCommonRegValue<byte[]>(JALVEMEXConstants.TrialCleanStatsRegSubKey, null);
                if (byTrialStats != null)
                {
                    oTrialCleanStats = (cTrialCleanStats)byTrialStats.ByteArrayToObject();
                }
                if (oTrialCleanStats == null)
                {
                    oTrialCleanStats = new cTrialCleanStats();
                }
                return oTrialCleanStats;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error while GetTrialCleanStats", ex);
                return oTrialCleanStats;
            }
            finally
            {
                // The return value is captured before finally runs, so clearing the local does not
                // affect the object handed back.
                oTrialCleanStats = null;
            }
        }

        /// <summary>
        /// Rebuilds the driver scan status from separate registry values, with 0 or null as the
        /// defaults. Returns null if any read or conversion throws.
        /// </summary>
        public ScanStatus GetLastScanStaus()
        {
            try
            {
                ScanStatus scanStatus = new ScanStatus();
                scanStatus.OldMissingDrivers = GlobalObjects.GetCommonRegValue<int>(JALVEMEXConstants.SSOldMissingDriverCount, 0);
                scanStatus.IgnoredDrivers = GlobalObjects.GetCommonRegValue<int>(JALVEMEXConstants.SSIgnoreDriverCount, 0);
                scanStatus.UpToDateDrivers = GlobalObjects.GetCommonRegValue<int>(JALVEMEXConstants.SSUpToDateDriverCount, 0);
                scanStatus.DevicesScanned = GlobalObjects.GetCommonRegValue<int>(JALVEMEXConstants.SSDevicesScanned, 0);
                // Dates are stored as strings and converted back with GetStringToDateTime, the
                // counterpart of GetNullDateTimeToString in SetLastScanStatus.
                scanStatus.ScanDate = GlobalObjects.GetCommonRegValue<string>(JALVEMEXConstants.SSScanDate, null).GetStringToDateTime();
                // The stored integer is cast straight to the enum, so a missing value becomes the
                // member whose value is 0.
                scanStatus.DriverUpdateStatus = (cEnumsAll.DriverUpdateStatus)GlobalObjects.GetCommonRegValue<int>(JALVEMEXConstants.SSUpdateStatus, 0);
                scanStatus.UpdateDate = GlobalObjects.GetCommonRegValue<string>(JALVEMEXConstants.SSUpdateDate, null).GetStringToDateTime();
                scanStatus.Rescan = GlobalObjects.GetCommonRegValue<int>(JALVEMEXConstants.SSRescan, 0);

                return scanStatus;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GeneralSettings.GetLastScanStaus()", ex);
                return null;
            }
        }

        /// <summary>
        /// Writes each status field as its own registry value, integers as DWORDs and dates as
        /// strings. A null argument writes nothing.
        /// </summary>
        public bool SetLastScanStatus(ScanStatus scanStatus)
        {
            try
            {
                if (scanStatus != null)
                {
                    // The dates are converted to strings before any write, so a conversion error
                    // throws before anything is stored.
                    string scanDate = scanStatus.ScanDate.GetNullDateTimeToString();
                    string updateDate = scanStatus.UpdateDate.GetNullDateTimeToString();

                    GlobalObjects.SetCommonRegValue<int>(JALVEMEXConstants.SSOldMissingDriverCount, scanStatus.OldMissingDrivers, RegistryValueKind.DWord);
                    GlobalObjects.SetCommonRegValue<int>(JALVEMEXConstants.SSIgnoreDriverCount, scanStatus.IgnoredDrivers, RegistryValueKind.DWord);
                    GlobalObjects.SetCommonRegValue<int>(JALVEMEXConstants.SSUpToDateDriverCount, scanStatus.UpToDateDrivers, RegistryValueKind.DWord);
                    GlobalObjects.SetCommonRegValue<int>(JALVEMEXConstants.SSDevicesScanned, scanStatus.DevicesScanned, RegistryValueKind.DWord);
                    GlobalObjects.SetCommonRegValue<string>(JALVEMEXConstants.SSScanDate, scanDate, RegistryValueKind.String);
                    GlobalObjects.SetCommonRegValue<int>(JALVEMEXConstants.SSUpdateStatus, (int)scanStatus.DriverUpdateStatus, RegistryValueKind.DWord);
                    GlobalObjects.SetCommonRegValue<string>(JALVEMEXConstants.SSUpdateDate, updateDate, RegistryValueKind.String);
                    GlobalObjects.SetCommonRegValue<int>(JALVEMEXConstants.SSRescan, scanStatus.Rescan, RegistryValueKind.DWord);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GeneralSettings.SetLastScanStatus()", ex);
            }

            return true;
        }


        /// <summary>
        /// Same load pattern as GetUpdateSettings: the field is nulled, the blob is deserialized in
        /// an inner try, and defaults fill in when that yields nothing.
        /// </summary>
        public bool GetMalwareSettings()
        {
            bool flag = false;
            oMalwareSettings = null;

            try
            {
                byte[] byObj = GlobalObjects.GetCommonRegValue<byte[]>(JALVEMEXConstants.MalwareSettingsRegSubKey, null);
                if (byObj != null)
                {
                    try
                    {
                        oMalwareSettings = (cMalwareSetting)byObj.ByteArrayToObject();
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("Error while GetMalwareSettings", ex);
                    }
                }

                // Defaults skip OneDrive, and choose deep scan when
                // GlobalObjects.IsReadAppEsteemUpdateUrl returns true, otherwise quick scan;
                // exactly one of the two is set.
                if (oMalwareSettings == null)
                {
                    oMalwareSettings = new cMalwareSetting();
                    oMalwareSettings.IsSkipOneDrive = true;
                    if (GlobalObjects.IsReadAppEsteemUpdateUrl())
                    {
                        oMalwareSettings.IsQuickScan = false;
                        oMalwareSettings.IsDeepScan = true;
                    }
                    else
                    {
                        oMalwareSettings.IsQuickScan = true;
                        oMalwareSettings.IsDeepScan = false;
                    }
                }
                flag = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error while GetMalwareSettings", ex);
            }

            return flag;
        }
        /// <summary>
        /// Writes only the argument, not the oMalwareSettings field; a null argument returns false
        /// without writing.
        /// </summary>
        public bool SetMalwareSettings(cMalwareSetting oMalwareSetting)
        {
            bool flag = false;

            try
            {
                if (oMalwareSetting == null)
                {
                    return flag;
                }

                byte[] byMalwareSett = oMalwareSetting.ObjectToByteArray();
                GlobalObjects.SetCommonRegValue<byte[]>(JALVEMEXConstants.MalwareSettingsRegSubKey, byMalwareSett, RegistryValueKind.Binary);

                flag = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error while SetMalwareSettings", ex);
            }

            return flag;

        }

        /// <summary>
        /// Loads driver settings like the other blob loaders. Defaults turn on the full backup and
        /// the restore point, take the two folders from GlobalObjects, and enable accelerated
        /// download only for a registered licence.
        /// </summary>
        public bool GetDriverSettings()
        {
            bool flag = false;
            oDriverSetting = null;

            try
            {
                byte[] byObj = GlobalObjects.GetCommonRegValue<byte[]>(JALVEMEXConstants.DriverSettingsRegSubKey, null);
                if (byObj != null)
                {
                    try
                    {
                        oDriverSetting = (cDriverSetting)byObj.ByteArrayToObject();
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("Error while GetDriverSettings", ex);
                    }
                }

                if (oDriverSetting == null)
                {
                    oDriverSetting = new cDriverSetting();
                    oDriverSetting.IsCreateFullDriverBackup = true;
                    oDriverSetting.IsCreateSystemRestore = true;
                    // Ties the accelerate option to the current registration state at the moment
                    // the defaults are built.
                    oDriverSetting.IsAccelerateDownloadSpeed = GlobalObjects.LicManager.regDetails.IsRegistered;
                    oDriverSetting.DriverDownloadFolder = GlobalObjects.GetDriverDownloadFolderDir();
                    oDriverSetting.DriverBackupFolder = GlobalObjects.GetDriverBackupStoreDir();
                }
                else if ((!GlobalObjects.LicManager.regDetails.IsRegistered) && oDriverSetting.IsAccelerateDownloadSpeed)
                {
                    // For a stored object with accelerate on and no registration, only the
                    // in-memory restore-point flag is cleared; nothing is written back here.
                    oDriverSetting.IsCreateSystemRestore = false;
                }

                flag = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error while GetDriverSettings", ex);
            }

            return flag;
        }

        /// <summary>
        /// The parameter shadows the field, so the argument is what gets serialized and stored. A
        /// null argument returns false.
        /// </summary>
        public bool SetDriverSettings(cDriverSetting oDriverSetting)
        {
            bool flag = false;

            try
            {
                if (oDriverSetting == null)
                {
                    return flag;
                }

                byte[] byDriverSett = oDriverSetting.ObjectToByteArray();
                GlobalObjects.SetCommonRegValue<byte[]>(JALVEMEXConstants.DriverSettingsRegSubKey, byDriverSett, RegistryValueKind.Binary);

                flag = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error while SetDriverSettings", ex);
            }

            return flag;
        }

        /// <summary>
        /// Stores a flag under a value name chosen by the caller, as DWORD 1 for true and 0 for
        /// false.
        /// </summary>
        public bool SaveRealTimeNagSetting(string sRegValueName, bool nFlagValue)
        {
            bool bRet = false;

            try
            {
                GlobalObjects.SetCommonRegValue<int>(sRegValueName, Convert.ToInt32(nFlagValue), RegistryValueKind.DWord);
                bRet = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error while SaveRealTimeNagSetting", ex);
            }

            return bRet;
        }

        /// <summary>
        /// Reloads the driver settings, syncs the accelerate option to the current registration
        /// state, and saves the result. The reload comes first so that other stored driver options
        /// are kept.
        /// </summary>
        internal void UpdateDriverSetting()
        {
            try
            {                 
                GetDriverSettings();
                // After GetDriverSettings the field is normally non-null. If the registry read
                // threw, it is null, and the resulting exception is caught and logged below.
                oDriverSetting.IsAccelerateDownloadSpeed = GlobalObjects.LicManager.regDetails.IsRegistered;
                SetDriverSettings(oDriverSetting);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error while UpdateDriverSetting", ex);
            }
        }
    }

}
