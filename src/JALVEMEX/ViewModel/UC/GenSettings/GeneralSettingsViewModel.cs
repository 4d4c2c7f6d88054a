/*
 * Holds the state behind a general settings screen as bindable properties: scan options, backup
 * and download folders, exclusion and ignore lists, schedule choices, network proxy values,
 * expander selections and a loading indicator. Nearly every setter stores the value and then
 * raises OnPropertyChanged with the property's own name, so bound controls re-read it. The four
 * scan-setting objects at the top are the exception and notify nothing. SelectedTab and the
 * schedule radio options call helper methods after notifying, and Password can refuse a new value.
 * The commands wrap save and undo methods in a fresh DelegateCommand each time they are read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using JALVEMEX.Model.UC;
using JALVEMEX.ViewModel.Utils;
using BrileDor.Base;
using BrileDor.DriverEngine;
using BrileDor.Settings;
using Path = System.IO.Path;

namespace JALVEMEX.ViewModel.UC.GenSettings
{
    public partial class GeneralSettingsViewModel : cBaseWindowModel
    {
        #region private variables
        
        /// <summary>
        /// A WPF Window reference held by the instance; none of the members below assign, open or
        /// close it.
        /// </summary>
        private Window cProgressBoxWindow;       
        /// <summary>
        /// Backing stores for the four o-prefixed scan-setting properties. Those properties raise
        /// no change notification, so swapping in a new object does not refresh bindings that point
        /// at the old one.
        /// </summary>
        private DiskSpeedupScanSettingModel _DSScanSettings;
        private MalwareProtectionScanSetting _MPScanSettings;
        private SystemBoostScanSettingModel _SBScanSettings;
        private DriverScanSetting _DriverScanSetting;
        /// <summary>
        /// Text for the loading indicator; it pairs with _IsVisibleLoader, and both notify on every
        /// set.
        /// </summary>
        private string _LoaderDisplayText;
        private bool _IsVisibleLoader;
        /// <summary>
        /// Typed as object, so any content can be stored here; the setter performs no type check.
        /// </summary>
        private object _GeneralSettingUserControl;
        /// <summary>
        /// A plain List rather than an ObservableCollection. Adding or removing drivers raises no
        /// event; bindings only refresh when a whole new list is assigned through LsDrivers.
        /// </summary>
        private List<BrileDor.DriverEngine.Helper.DriverInformation> _LstDriver;

        /// <summary>
        /// The settings object exposed as GenSettings; only reassigning it raises a notification
        /// from this class.
        /// </summary>
        private GeneralSettings _GenSettings;
        private int _SelectedIndex;
        /// <summary>
        /// These three flags are independent; setting one never changes the others.
        /// </summary>
        private bool _IsEnableDisableExclusion;
        private bool _IsEnableDisableIgnoreList;
        private bool _IsEnabledisableRegistry;
        #region List of settings
        /// <summary>
        /// Observable collections raise their own events when items are added or removed. Replacing
        /// the whole collection goes through the matching setter, which raises the property
        /// notification.
        /// </summary>
        private ObservableCollection<SettingsModel> _LsRegSettings;
        private ObservableCollection<SettingsModel> _LsSecSettings;
        private ObservableCollection<SettingsModel> _LsDiskSettings;
        private ObservableCollection<SettingsModel> _LsDriverSettings;


        #endregion
        /// <summary>
        /// The registered and trial flags are stored separately; neither setter changes the other
        /// flag.
        /// </summary>
        private bool _IsRegisteredVersion;

        private bool _IsTrialVersion;

        /// <summary>
        /// Like the driver list, this is a plain List, so only assigning a new list notifies
        /// bindings.
        /// </summary>
        private List<Scan_Type_Results> _LsSecurityList;

        #region Nag screen variables

        /// <summary>
        /// Exclusion rows and the current selection are stored apart. The selection setter does not
        /// check that the item is in the list, and it accepts null.
        /// </summary>
        private ObservableCollection<exclusionDataCombined> _LstExclusionData;
        private exclusionDataCombined _SelectedExclusionItem;
        /// <summary>
        /// Registry backup rows and their selected row follow the same pattern as the exclusion
        /// pair above.
        /// </summary>
        private ObservableCollection<RegBackupDetails> _LsRegBackUpData;
        private RegBackupDetails _SelectedBackupItem;
        /// <summary>
        /// A second Window reference; no member here reads or writes it.
        /// </summary>
        private Window cChildWindow;
        #endregion



        #region Expandar Variables
        /// <summary>
        /// Each expander selection is typed as object, and its setter compares by reference before
        /// notifying.
        /// </summary>
        private object _GeneralSelectedExpander;
        private object _ScanSettSelectedExpander;
        private object _BackupSelectedExpander;
        private object _ExclusionSelectedExpander;
        private object _ScheduleSelectedExpander;
        private object _NetworkSelectedExpander;
        /// <summary>
        /// Backs ScheduleString; the day and radio setters never rebuild this text.
        /// </summary>
        private string _Schedule;
        /// <summary>
        /// The four radio flags are separate fields. No setter clears its siblings, so code that
        /// sets them directly can leave more than one true.
        /// </summary>
        private bool _IsRadioButtonRunOnce;
        private bool _IsRadioButtonDaily;
        private bool _IsRadioButtonWeekly;
        private bool _IsRadioButtonNon;
        /// <summary>
        /// Day check values and their Enable companions are unlinked. Setting a day's value never
        /// changes whether that day is enabled, and the reverse holds too.
        /// </summary>
        private bool _IsCheckBoxMonday;
        private bool _IsCheckBoxTuesday;
        private bool _IsCheckBoxWednesday;
        private bool _IsCheckBoxThursday;
        private bool _IsCheckBoxFriday;
        private bool _IsCheckBoxSaturday;
        private bool _IsCheckBoxSunday;
        private bool _IsCheckBoxMondayEnable;
        private bool _IsCheckBoxTuesdayEnable;
        private bool _IsCheckBoxWednesdayEnable;
        private bool _IsCheckBoxThursdayEnable;
        private bool _IsCheckBoxFridayEnable;
        private bool _IsCheckBoxSaturdayEnable;
        private bool _IsCheckBoxSundayEnable;
        /// <summary>
        /// DateEnable is a string and IsDateEnable a bool; the setters keep no relation between
        /// them.
        /// </summary>
        private string _DateEnable;
        private bool _IsDateEnable;
        private bool _IsTimeEnable;
        /// <summary>
        /// Date and time values are held as raw strings. Nothing here parses them, so any text,
        /// including null, is stored unchanged.
        /// </summary>
        private string _CurrentDateTime;
        private string _DateValue;
        /// <summary>
        /// Proxy and authentication state. The flags do not clear the proxy, port or credential
        /// strings when they turn off.
        /// </summary>
        private bool _IsAuthenticationRequired;
        private bool _IsEnableProxySetting;
        private bool _IsCheckBoxDetectInternetSetting;
        private bool _IsCheckBoxProxySetting;
        private string _Proxy;
        private string _Port;
        private string _UserName;
        /// <summary>
        /// Stored as a plain string; the Password setter may skip assigning it, depending on
        /// _IsCheckBoxDetectInternetSetting.
        /// </summary>
        private string _Password;
        /// <summary>
        /// Widths are doubles passed straight to bindings; no range is enforced, so negative or NaN
        /// values are stored as given.
        /// </summary>
        private double _NetworkPoxyTextBoxWidth;
        private double _DriverBackupTextBoxWidth;
        private double _ScheduleTextBoxWidth;
        /// <summary>
        /// Quick and deep scan flags are independent, and both can be true or false at once.
        /// </summary>
        private bool _IsQuickScan;
        private bool _IsDeepScan;
        /// <summary>
        /// Folder paths are stored as given. The setters do not check that the path exists or is
        /// well formed.
        /// </summary>
        private string _DownloadFolderLoc;
        private string _BackupFolderLoc;
        private bool _IsAccelerateDownload;
        private bool _IsCreateSystemRestore;
        private bool _IsCreateDriversBackup;

        #endregion
        /// <summary>
        /// Ignore-list rows and the selected row; the selection is not checked against the list.
        /// </summary>
        private ObservableCollection<IgnoreListDataItem> _LsIgnoreListdata;
        private IgnoreListDataItem _SelectedIgnoreExItem;
        #endregion
        #region Property
        /// <summary>
        /// These four properties are plain pass-throughs. A new object assigned here reaches the
        /// field, but no PropertyChanged is raised.
        /// </summary>
        public DiskSpeedupScanSettingModel oDSScanSettings { get { return _DSScanSettings; } set { _DSScanSettings = value; } }
        public MalwareProtectionScanSetting oMPScanSettings { get { return _MPScanSettings; } set { _MPScanSettings = value; } }
        public SystemBoostScanSettingModel oSBScanSettings { get { return _SBScanSettings; } set { _SBScanSettings = value; } }
        public DriverScanSetting oDriverScanSetting { get { return _DriverScanSetting; } set { _DriverScanSetting = value; } }

        /// <summary>
        /// Notifies first, then calls SetActiveTab with the new tab index. Bindings therefore see
        /// the new tab before the reset runs. The call is made on every set, even when the index
        /// has not changed.
        /// </summary>
        public int SelectedTab
        {
            get { return _SelectedTab; }
            set
            {
                _SelectedTab = value;
                OnPropertyChanged("SelectedTab");
                SetActiveTab(value);
            }
        }
        /// <summary>
        /// LoaderDisplayText and IsVisibleLoader notify on every set, even when the value is
        /// unchanged.
        /// </summary>
        public string LoaderDisplayText
        {
            get { return _LoaderDisplayText; }
            set
            {
                _LoaderDisplayText = value;
                OnPropertyChanged("LoaderDisplayText");
            }
        }
        public bool IsVisibleLoader
        {
            get { return _IsVisibleLoader; }
            set
            {
                _IsVisibleLoader = value;
                OnPropertyChanged("IsVisibleLoader");
            }
        }
        /// <summary>
        /// Whatever object is assigned is stored and announced; the binding side decides how to
        /// present it.
        /// </summary>
        public object GeneralSettingUserControl
        {
            get { return _GeneralSettingUserControl; }
            set
            {
                _GeneralSettingUserControl = value;
                OnPropertyChanged("GeneralSettingUserControl");
            }
        }
        /// <summary>
        /// Only reassignment raises "GenSettings" here; edits to members of the current
        /// GeneralSettings object do not pass through this setter.
        /// </summary>
        public GeneralSettings GenSettings
        {
            get { return _GenSettings; }
            set
            {
                _GenSettings = value;
                OnPropertyChanged("GenSettings");
            }
        }

        /// <summary>
        /// Notifies on every set, including a repeat of the same index.
        /// </summary>
        public int SelectedIndex
        {
            get { return _SelectedIndex; }
            set
            {
                _SelectedIndex = value;
                OnPropertyChanged("SelectedIndex");
            }
        }
        /// <summary>
        /// Each enable flag notifies under its own property name, so each can drive a separate
        /// control.
        /// </summary>
        public bool IsEnableDisableExclusion
        {
            get { return _IsEnableDisableExclusion; }
            set
            {
                _IsEnableDisableExclusion = value;
                OnPropertyChanged("IsEnableDisableExclusion");
            }
        }
        public bool IsEnableDisableIgnoreList
        {
            get { return _IsEnableDisableIgnoreList; }
            set
            {
                _IsEnableDisableIgnoreList = value;
                OnPropertyChanged("IsEnableDisableIgnoreList");
            }
        }
        public bool IsEnabledisableRegistry
        {
            get { return _IsEnabledisableRegistry; }
            set
            {
                _IsEnabledisableRegistry = value;
                OnPropertyChanged("IsEnabledisableRegistry");
            }
        }
        /// <summary>
        /// The property name and field name differ. The notification uses "LsDrivers", which is the
        /// name bindings listen for.
        /// </summary>
        public List<BrileDor.DriverEngine.Helper.DriverInformation> LsDrivers
        {
            get { return _LstDriver; }
            set
            {
                _LstDriver = value;
                OnPropertyChanged("LsDrivers");
            }
        }
        /// <summary>
        /// Setting this does not touch IsTrialVersion.
        /// </summary>
        public bool IsRegisteredVersion
        {
            get { return _IsRegisteredVersion; }
            set
            {
                _IsRegisteredVersion = value;
                OnPropertyChanged("IsRegisteredVersion");
            }
        }
        public bool IsTrialVersion
        {
            get { return _IsTrialVersion; }
            set
            {
                _IsTrialVersion = value;
                OnPropertyChanged("IsTrialVersion");
            }
        }
        /// <summary>
        /// Nullable bool gives three states: true, false and null. The setter stores any of them
        /// without deriving one from the backup rows.
        /// </summary>
        public Nullable<bool> IsBackupCheckAll
        {
            get { return _IsBackupCheckAll; }
            set
            {
                _IsBackupCheckAll = value;
                OnPropertyChanged("IsBackupCheckAll");
            }
        }
        /// <summary>
        /// Only a whole new list raises "LsSecurityList"; changes inside the current list do not.
        /// </summary>
        public List<Scan_Type_Results> LsSecurityList
        {
            get { return _LsSecurityList; }
            set
            {
                _LsSecurityList = value;
                OnPropertyChanged("LsSecurityList");
            }
        }

        /// <summary>
        /// The four settings collections share one pattern: replace the collection to notify, or
        /// change its items to let the collection raise its own events.
        /// </summary>
        public ObservableCollection<SettingsModel> LsRegSettings
        {
            get { return _LsRegSettings; }
            set
            {
                _LsRegSettings = value;
                OnPropertyChanged("LsRegSettings");
            }
        }
        public ObservableCollection<SettingsModel> LsSecSettings
        {
            get { return _LsSecSettings; }
            set
            {
                _LsSecSettings = value;
                OnPropertyChanged("LsSecSettings");
            }
        }
        public ObservableCollection<SettingsModel> LsDiskSettings
        {
            get { return _LsDiskSettings; }
            set
            {
                _LsDiskSettings = value;
                OnPropertyChanged("LsDiskSettings");
            }
        }
        public ObservableCollection<SettingsModel> LsDriverSettings
        {
            get { return _LsDriverSettings; }
            set
            {
                _LsDriverSettings = value;
                OnPropertyChanged("LsDriverSettings");
            }
        }
        #region Nag Screen Properties

        /// <summary>
        /// Exposed under a different name from its field. The notification string matches the
        /// property, "LsExcludeListItem", not the field.
        /// </summary>
        public ObservableCollection<exclusionDataCombined> LsExcludeListItem
        {
            get { return _LstExclusionData; }
            set
            {
                _LstExclusionData = value;
                OnPropertyChanged("LsExcludeListItem");
            }
        }
        public exclusionDataCombined SelectedExclusionItem
        {
            get { return _SelectedExclusionItem; }
            set
            {
                _SelectedExclusionItem = value;
                OnPropertyChanged("SelectedExclusionItem");
            }
        }
        /// <summary>
        /// The same naming split applies here: the field is _LsRegBackUpData and the notification
        /// is "LsRegBackupItems".
        /// </summary>
        public ObservableCollection<RegBackupDetails> LsRegBackupItems
        {
            get { return _LsRegBackUpData; }
            set
            {
                _LsRegBackUpData = value;
                OnPropertyChanged("LsRegBackupItems");
            }
        }
        public RegBackupDetails SelectedBackupItem
        {
            get { return _SelectedBackupItem; }
            set
            {
                _SelectedBackupItem = value;
                OnPropertyChanged("SelectedBackupItem");
            }
        }
        #endregion

        #region Expander Property
        /// <summary>
        /// The expander setters differ from the rest. They compare with == on object, which tests
        /// references. Setting the same instance returns early with no notification. Two separately
        /// boxed ints with value 1 are different references, so setting the second one still stores
        /// it and notifies.
        /// </summary>
        public object GeneralSelectedExpander
        {
            get { return _GeneralSelectedExpander; }
            set
            {
                if (_GeneralSelectedExpander == value)
                    return;

                _GeneralSelectedExpander = value;
                OnPropertyChanged("GeneralSelectedExpander");
            }
        }
        public object ScanSettSelectedExpander
        {
            get { return _ScanSettSelectedExpander; }
            set
            {
                if (_ScanSettSelectedExpander == value)
                    return;

                _ScanSettSelectedExpander = value;
                OnPropertyChanged("ScanSettSelectedExpander");
            }
        }
        public object BackupSelectedExpander
        {
            get { return _BackupSelectedExpander; }
            set
            {
                if (_BackupSelectedExpander == value)
                    return;

                _BackupSelectedExpander = value;
                OnPropertyChanged("BackupSelectedExpander");
            }
        }
        public object ExclusionSelectedExpander
        {
            get { return _ExclusionSelectedExpander; }
            set
            {
                if (_ExclusionSelectedExpander == value)
                    return;

                _ExclusionSelectedExpander = value;
                OnPropertyChanged("ExclusionSelectedExpander");
            }
        }
        public object ScheduleSelectedExpander
        {
            get { return _ScheduleSelectedExpander; }
            set
            {
                if (_ScheduleSelectedExpander == value)
                    return;

                _ScheduleSelectedExpander = value;
                OnPropertyChanged("ScheduleSelectedExpander");
            }
        }
        public object NetworkSelectedExpander
        {
            get { return _NetworkSelectedExpander; }
            set
            {
                if (_NetworkSelectedExpander == value)
                    return;

                _NetworkSelectedExpander = value;
                OnPropertyChanged("NetworkSelectedExpander");
            }
        }
        /// <summary>
        /// Stores any string, including null, and notifies every time.
        /// </summary>
        public string ScheduleString
        {
            get { return _Schedule; }
            set
            {
                _Schedule = value;
                OnPropertyChanged("ScheduleString");
            }
        }
        /// <summary>
        /// Each schedule radio setter passes its own value to SetDateTimeEnbale. RunOnce and Daily pass
        /// the negated value, while Weekly passes it unchanged. Because every call overwrites the
        /// last, the final state depends on which radio setter runs last when a group switches.
        /// </summary>
        public bool IsRadioButtonRunOnce
        {
            get { return _IsRadioButtonRunOnce; }
            set
            {
                _IsRadioButtonRunOnce = value;
                OnPropertyChanged("IsRadioButtonRunOnce");
                // Worked values: setting RunOnce to true passes false to SetDateTimeEnbale, and
                // setting it to false passes true.
                SetDateTimeEnbale(!value);
            }
        }
        public bool IsRadioButtonDaily
        {
            get { return _IsRadioButtonDaily; }
            set
            {
                _IsRadioButtonDaily = value;
                OnPropertyChanged("IsRadioButtonDaily");
                // Same mapping as RunOnce: true passes false and false passes true.
                SetDateTimeEnbale(!value);
            }
        }
        public bool IsRadioButtonWeekly
        {
            get { return _IsRadioButtonWeekly; }
            set
            {
                _IsRadioButtonWeekly = value;
                OnPropertyChanged("IsRadioButtonWeekly");
                // Passes the value unchanged: true passes true and false passes false, the
                // opposite of RunOnce and Daily.
                SetDateTimeEnbale(value);
            }
        }
        /// <summary>
        /// Choosing "never" only ever passes false to SetDateTimeEnbale. Clearing this option
        /// makes no call, so whatever that call changed stays changed until another setter alters
        /// it.
        /// </summary>
        public bool IsRadioButtonNon
        {
            get { return _IsRadioButtonNon; }
            set
            {
                _IsRadioButtonNon = value;
                OnPropertyChanged("IsRadioButtonNon");
                if (value)
                    SetDateTimeEnbale(!value);
            }
        }
        /// <summary>
        /// Each day setter raises only its own name. No other property, such as ScheduleString or
        /// the Enable flags, is recalculated.
        /// </summary>
        public bool IsCheckBoxMonday
        {
            get { return _IsCheckBoxMonday; }
            set
            {
                _IsCheckBoxMonday = value;
                OnPropertyChanged("IsCheckBoxMonday");
            }
        }
        public bool IsCheckBoxTuesday
        {
            get { return _IsCheckBoxTuesday; }
            set
            {
                _IsCheckBoxTuesday = value;
                OnPropertyChanged("IsCheckBoxTuesday");
            }
        }
        public bool IsCheckBoxWednesday
        {
            get { return _IsCheckBoxWednesday; }
            set
            {
                _IsCheckBoxWednesday = value;
                OnPropertyChanged("IsCheckBoxWednesday");
            }
        }
        public bool IsCheckBoxThursday
        {
            get { return _IsCheckBoxThursday; }
            set
            {
                _IsCheckBoxThursday = value;
                OnPropertyChanged("IsCheckBoxThursday");
            }
        }
        public bool IsCheckBoxFriday
        {
            get { return _IsCheckBoxFriday; }
            set
            {
                _IsCheckBoxFriday = value;
                OnPropertyChanged("IsCheckBoxFriday");
            }
        }
        public bool IsCheckBoxSaturday
        {
            get { return _IsCheckBoxSaturday; }
            set
            {
                _IsCheckBoxSaturday = value;
                OnPropertyChanged("IsCheckBoxSaturday");
            }
        }
        public bool IsCheckBoxSunday
        {
            get { return _IsCheckBoxSunday; }
            set
            {
                _IsCheckBoxSunday = value;
                OnPropertyChanged("IsCheckBoxSunday");
            }
        }
        /// <summary>
        /// The Enable setters only store and notify; they do not clear the matching day value when
        /// a day is disabled.
        /// </summary>
        public bool IsCheckBoxMondayEnable
        {
            get { return _IsCheckBoxMondayEnable; }
            set
            {
                _IsCheckBoxMondayEnable = value;
                OnPropertyChanged("IsCheckBoxMondayEnable");
            }
        }
        public bool IsCheckBoxTuesdayEnable
        {
            get { return _IsCheckBoxTuesdayEnable; }
            set
            {
                _IsCheckBoxTuesdayEnable = value;
                OnPropertyChanged("IsCheckBoxTuesdayEnable");
            }
        }
        public bool IsCheckBoxWednesdayEnable
        {
            get { return _IsCheckBoxWednesdayEnable; }
            set
            {
                _IsCheckBoxWednesdayEnable = value;
                OnPropertyChanged("IsCheckBoxWednesdayEnable");
            }
        }
        public bool IsCheckBoxThursdayEnable
        {
            get { return _IsCheckBoxThursdayEnable; }
            set
            {
                _IsCheckBoxThursdayEnable = value;
                OnPropertyChanged("IsCheckBoxThursdayEnable");
            }
        }
        public bool IsCheckBoxFridayEnable
        {
            get { return _IsCheckBoxFridayEnable; }
            set
            {
                _IsCheckBoxFridayEnable = value;
                OnPropertyChanged("IsCheckBoxFridayEnable");
            }
        }
        public bool IsCheckBoxSaturdayEnable
        {
            get { return _IsCheckBoxSaturdayEnable; }
            set
            {
                _IsCheckBoxSaturdayEnable = value;
                OnPropertyChanged("IsCheckBoxSaturdayEnable");
            }
        }
        public bool IsCheckBoxSundayEnable
        {
            get { return _IsCheckBoxSundayEnable; }
            set
            {
                _IsCheckBoxSundayEnable = value;
                OnPropertyChanged("IsCheckBoxSundayEnable");
            }
        }
        /// <summary>
        /// A string companion to IsDateEnable; neither setter updates the other.
        /// </summary>
        public string DateEnable
        {
            get { return _DateEnable; }
            set
            {
                _DateEnable = value;
                OnPropertyChanged("DateEnable");
            }
        }
        /// <summary>
        /// IsDateEnable and IsTimeEnable are plain notifying flags; these setters never call
        /// SetDateTimeEnbale.
        /// </summary>
        public bool IsDateEnable
        {
            get { return _IsDateEnable; }
            set
            {
                _IsDateEnable = value;
                OnPropertyChanged("IsDateEnable");
            }
        }
        public bool IsTimeEnable
        {
            get { return _IsTimeEnable; }
            set
            {
                _IsTimeEnable = value;
                OnPropertyChanged("IsTimeEnable");
            }
        }
        /// <summary>
        /// CurrentDateTime is stored as text exactly as assigned; no clock is read here.
        /// </summary>
        public string CurrentDateTime
        {
            get { return _CurrentDateTime; }
            set
            {
                _CurrentDateTime = value;
                OnPropertyChanged("CurrentDateTime");
            }
        }
        public string DateValue
        {
            get { return _DateValue; }
            set
            {
                _DateValue = value;
                OnPropertyChanged("DateValue");
            }
        }
        /// <summary>
        /// Turning authentication off leaves UserName and Password as they were.
        /// </summary>
        public bool IsAuthenticationRequired
        {
            get { return _IsAuthenticationRequired; }
            set
            {
                _IsAuthenticationRequired = value;
                OnPropertyChanged("IsAuthenticationRequired");
            }
        }
        /// <summary>
        /// The three proxy-related flags are independent, and none of them changes Proxy or Port.
        /// </summary>
        public bool IsEnableProxySetting
        {
            get { return _IsEnableProxySetting; }
            set
            {
                _IsEnableProxySetting = value;
                OnPropertyChanged("IsEnableProxySetting");
            }
        }
        public bool IsCheckBoxDetectInternetSetting
        {
            get { return _IsCheckBoxDetectInternetSetting; }
            set
            {
                _IsCheckBoxDetectInternetSetting = value;
                OnPropertyChanged("IsCheckBoxDetectInternetSetting");
            }
        }
        public bool IsCheckBoxProxySetting
        {
            get { return _IsCheckBoxProxySetting; }
            set
            {
                _IsCheckBoxProxySetting = value;
                OnPropertyChanged("IsCheckBoxProxySetting");
            }
        }
        /// <summary>
        /// Proxy and Port are stored without validation. A port of "8080" and one of "abc" are kept
        /// alike as strings.
        /// </summary>
        public string Proxy
        {
            get { return _Proxy; }
            set
            {
                _Proxy = value;
                OnPropertyChanged("Proxy");
            }
        }
        public string Port
        {
            get { return _Port; }
            set
            {
                _Port = value;
                OnPropertyChanged("Port");
            }
        }
        public string UserName
        {
            get { return _UserName; }
            set
            {
                _UserName = value;
                OnPropertyChanged("UserName");
            }
        }
        /// <summary>
        /// The stored value depends on the detect-internet flag at the moment of the set, not on
        /// any later change to that flag.
        /// </summary>
        public string Password
        {
            get { return _Password; }
            set
            {
                // While the flag is true, the incoming value is dropped and _Password keeps its
                // old content.
                if (_IsCheckBoxDetectInternetSetting)
                {
                    // BeginInvoke returns at once. The notification runs later at ContextIdle
                    // priority, after pending higher-priority work on the UI thread, so bindings
                    // then re-read the unchanged stored value. Application.Current must be
                    // non-null here, or a NullReferenceException is thrown.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        OnPropertyChanged("Password");
                    }), DispatcherPriority.ContextIdle);
                }
                else
                {
                    // With the flag false, the value is stored and announced right away, like the
                    // other setters.
                    _Password = value;
                    OnPropertyChanged("Password");
                }
            }
        }
        /// <summary>
        /// Layout widths for three text boxes; each notifies under its own name.
        /// </summary>
        public double NetworkPoxyTextBoxWidth
        {
            get { return _NetworkPoxyTextBoxWidth; }
            set
            {
                _NetworkPoxyTextBoxWidth = value;
                OnPropertyChanged("NetworkPoxyTextBoxWidth");
            }
        }
        public double DriverBackupTextBoxWidth
        {
            get { return _DriverBackupTextBoxWidth; }
            set
            {
                _DriverBackupTextBoxWidth = value;
                OnPropertyChanged("DriverBackupTextBoxWidth");
            }
        }
        public double ScheduleTextBoxWidth
        {
            get { return _ScheduleTextBoxWidth; }
            set
            {
                _ScheduleTextBoxWidth = value;
                OnPropertyChanged("ScheduleTextBoxWidth");
            }
        }

        /// <summary>
        /// Notifies under "IsSkipOneDrive" on every set.
        /// </summary>
        public bool IsSkipOneDrive
        {
            get { return _IsSkipOneDrive; }
            set
            {
                _IsSkipOneDrive = value;
                OnPropertyChanged("IsSkipOneDrive");
            }
        }
        /// <summary>
        /// Setting one scan depth does not clear the other.
        /// </summary>
        public bool IsQuickScan
        {
            get { return _IsQuickScan; }
            set
            {
                _IsQuickScan = value;
                OnPropertyChanged("IsQuickScan");
            }
        }
        public bool IsDeepScan
        {
            get { return _IsDeepScan; }
            set
            {
                _IsDeepScan = value;
                OnPropertyChanged("IsDeepScan");
            }
        }
        /// <summary>
        /// The folder setters accept null or empty strings as well as paths.
        /// </summary>
        public string DownloadFolderLoc
        {
            get { return _DownloadFolderLoc; }
            set
            {
                _DownloadFolderLoc = value;
                OnPropertyChanged("DownloadFolderLoc");
            }
        }
        public string BackupFolderLoc
        {
            get { return _BackupFolderLoc; }
            set
            {
                _BackupFolderLoc = value;
                OnPropertyChanged("BackupFolderLoc");
            }
        }
        /// <summary>
        /// These three option flags are independent of each other and of the folder paths.
        /// </summary>
        public bool IsAccelerateDownload
        {
            get { return _IsAccelerateDownload; }
            set
            {
                _IsAccelerateDownload = value;
                OnPropertyChanged("IsAccelerateDownload");
            }
        }
        public bool IsCreateSystemRestore
        {
            get { return _IsCreateSystemRestore; }
            set
            {
                _IsCreateSystemRestore = value;
                OnPropertyChanged("IsCreateSystemRestore");
            }
        }
        public bool IsCreateDriversBackup
        {
            get { return _IsCreateDriversBackup; }
            set
            {
                _IsCreateDriversBackup = value;
                OnPropertyChanged("IsCreateDriversBackup");
            }
        }
        /// <summary>
        /// Nullable like IsBackupCheckAll. The setter does not push the value into LsIgnoreListdata
        /// rows.
        /// </summary>
        public Nullable<bool> IsIgnoreListCheckAll
        {
            get { return _IsIgnoreListCheckAll; }
            set
            {
                _IsIgnoreListCheckAll = value;
                OnPropertyChanged("IsIgnoreListCheckAll");
            }
        }
        /// <summary>
        /// Replacing the ignore list notifies; item changes rely on the collection's own events.
        /// </summary>
        public ObservableCollection<IgnoreListDataItem> LsIgnoreListdata
        {
            get { return _LsIgnoreListdata; }
            set
            {
                _LsIgnoreListdata = value;
                OnPropertyChanged("LsIgnoreListdata");
            }
        }
        /// <summary>
        /// Null is accepted and announced, which clears the selection.
        /// </summary>
        public IgnoreListDataItem SelectedIgnoreExItem
        {
            get { return _SelectedIgnoreExItem; }
            set
            {
                _SelectedIgnoreExItem = value;
                OnPropertyChanged("SelectedIgnoreExItem");
            }
        }
        #endregion
        #endregion
        #region Commands

        /// <summary>
        /// Each read of a command property builds a new DelegateCommand, so the instance a binding
        /// received is the one it keeps using.
        /// </summary>
        public ICommand SaveGeneralSettingsCommand
        {
            get
            {
                return new DelegateCommand(SaveGenSettings, CanSaveGeneralSettings);
            }
        }

        public ICommand RecommendedGeneralSettingCommand
        {
            get
            {
                // Pairs OnUndoSettings as the action with CanApplyRecommendedGeneralSetting as the
                // can-execute check.
                return new DelegateCommand(OnUndoSettings, CanApplyRecommendedGeneralSetting);
            }
        }

        public ICommand SaveScanSettingsCommand
        {
            get
            {
                // The lambda discards the command parameter and always calls
                // SaveScanSettings(false). Only an execute delegate is given; no can-execute
                // delegate is passed.
                return new DelegateCommand(o => SaveScanSettings(false));
            }
        }

        #endregion
    }
}
