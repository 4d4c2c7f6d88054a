/*
 * Holds the display text for a settings screen, plus the list of selectable languages, as bindable
 * properties. Construction first fills most string properties by looking each one up through
 * StringLoader.GetString with an ELanguage key. It then builds LangCollection by copying each
 * entry of GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings into a CountryNameModel. Every setter
 * except LangCollection's raises OnPropertyChanged from BaseNotifyViewModel, so a bound view sees
 * each assignment, including those made while loading. Failures while loading strings are logged
 * through GlobalObjects.AppLogger rather than thrown, so a partly filled object can still be
 * created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JALVEMEX.Model.Common;
using BrileDor.Base;
using JALVEMEX.ViewModel.Utils;
namespace JALVEMEX.Model.UC
{
    /// <summary>
    /// Derives from BaseNotifyViewModel for the OnPropertyChanged the setters call; apart from the
    /// properties, the only behaviour is the constructor and InitLanguageResource.
    /// </summary>
    public class SettingsModel: BaseNotifyViewModel
    {
        #region VARS...
        /// <summary>
        /// Items offered for language choice, one per language settings entry, added by the
        /// constructor in the order that collection enumerates them. A plain List raises no
        /// collection change events, so items added after a view has bound to it do not show in
        /// that view.
        /// </summary>
        private List<CountryNameModel> langCollection;

        /// <summary>
        /// Selected position among the languages; it starts at 0, and nothing in this class checks
        /// it against LangCollection.Count, so any int, negative ones included, is accepted.
        /// </summary>
        private int langIndex;

        /// <summary>
        /// titleHead and titleDescription are never assigned by InitLanguageResource, so they stay
        /// null until other code sets TitleHead and TitleDescription.
        /// </summary>
        private string titleHead;

        private string titleDescription;

        /// <summary>
        /// From here down to password, every string field except dateValue is filled by
        /// InitLanguageResource with the text returned for its ELanguage key.
        /// </summary>
        private string generalSetting;

        private string startup;

        private string checkBoxStart_Window;

        private string checkBoxCloseOnExist;

        private string checkBoxAutoLaunch;

        private string customize_Your;

        private string checkBoxScanCompressFile;

        private string checkBoxFileTypeHelper;

        private string language;

        private string set_Search_Engine;

        private string save;

        private string scanAreaSetting;

        private string scanSetting;

        private string plsease_Select;

        private string checkBoxFileFolderCookies;

        private string checkBoxRegistryThreat;

        private string checkBoxSystemMemory;

        private string checkBoxStartupThreat;

        private string checkBoxWindowSetting;

        private string checkBoxBrowserSecurity;

        private string selectScan_Type;

        private string checkBoxQuickScan;

        private string checkDeepScan;

        private string checkCustomScan;

        private string scanLocation;

        private string apply;

        private string browse;

        private string remove;

        private string scheduleSetting;

        private string selectSchedule;

        private string scheduleType;

        private string readioButtonRunOnce;

        private string readioButtonDaily;

        private string readioButtonWeekly;

        private string readioButtonNone;

        private string checkBoxMonday;

        private string checkBoxTuesday;

        private string checkBoxWednesday;

        private string checkBoxThursday;

        private string checkBoxFriday;

        private string checkBoxSaturday;

        private string checkBoxSunday;

        private string selectTheDate;

        private string dateEnable;

        /// <summary>
        /// The one string field in this run that InitLanguageResource never assigns, so it stays
        /// null unless DateValue is set from outside.
        /// </summary>
        private string dateValue;

        private string timeEnable;

        /// <summary>
        /// The only DateTime field; it cannot be null and, since nothing in this class sets it,
        /// holds default(DateTime), 0001-01-01 00:00:00, until TimeValue is assigned.
        /// </summary>
        private DateTime timeValue;

        private string nextSchedule;

        private string notScheduleSet;

        private string startScan;

        private string saveSchedule;

        private string logSetting;

        private string scan_Date;

        private string item_Found;

        private string item_Cleaned;

        private string view_Log;

        private string delete;

        private string updateSetting;

        private string configure_your;

        private string checkBoxAutomaticUpdate;

        private string update_Now;

        private string internet_Setting;

        private string checkBoxDetectInternetSetting;

        private string checkBoxProxySetting;

        private string proxy;

        private string port;

        private string authentication;

        private string userName;

        private string password;

        #endregion

        #region PROPERITES...
        /// <summary>
        /// Unlike every other property here, the setter raises no change notification. Replacing
        /// the list after a view has bound to it leaves that view on the old list. The constructor
        /// assigns it before the object is returned, so the first list is the one a binding picks
        /// up.
        /// </summary>
        public List<CountryNameModel> LangCollection
        {
            get { return langCollection; }
            set { langCollection = value; }
        }

        public int LangIndex
        {
            get { return langIndex; }
            // Notifies on every set, even when the new value equals the old one, because no
            // equality check is made; the same is true of every notifying setter below.
            set { langIndex = value; OnPropertyChanged(nameof(LangIndex)); }
        }


        /// <summary>
        /// Not loaded from StringLoader anywhere in this class, so a heading appears only if a
        /// caller assigns it.
        /// </summary>
        public string TitleHead
        {
            get { return titleHead; }
            set { titleHead = value; OnPropertyChanged(nameof(TitleHead)); }
        }
        public string TitleDescription
        {
            get { return titleDescription; }
            set { titleDescription = value; OnPropertyChanged(nameof(TitleDescription)); }
        }

        /// <summary>
        /// GeneralSetting through Set_Search_Engine carry the general and startup labels;
        /// InitLanguageResource loads them in this same declared order, first of all the labels.
        /// </summary>
        public string GeneralSetting
        {
            get { return generalSetting; }
            set { generalSetting = value; OnPropertyChanged(nameof(GeneralSetting)); }
        }

        public string Startup
        {
            get { return startup; }
            set { startup = value; OnPropertyChanged(nameof(Startup)); }
        }
        public string CheckBoxStart_Window
        {
            get { return checkBoxStart_Window; }
            set { checkBoxStart_Window = value; OnPropertyChanged(nameof(CheckBoxStart_Window)); }
        }

        public string CheckBoxCloseOnExist
        {
            get { return checkBoxCloseOnExist; }
            set { checkBoxCloseOnExist = value; OnPropertyChanged(nameof(CheckBoxCloseOnExist)); }
        }

        public string CheckBoxAutoLaunch
        {
            get { return checkBoxAutoLaunch; }
            set { checkBoxAutoLaunch = value; OnPropertyChanged(nameof(CheckBoxAutoLaunch)); }
        }

        public string Customize_Your
        {
            get { return customize_Your; }
            set { customize_Your = value; OnPropertyChanged(nameof(Customize_Your)); }
        }

        public string CheckBoxScanCompressFile
        {
            get { return checkBoxScanCompressFile; }
            set { checkBoxScanCompressFile = value; OnPropertyChanged(nameof(CheckBoxScanCompressFile)); }
        }

        public string CheckBoxFileTypeHelper
        {
            get { return checkBoxFileTypeHelper; }
            set { checkBoxFileTypeHelper = value; OnPropertyChanged(nameof(CheckBoxFileTypeHelper)); }
        }

        public string Language
        {
            get { return language; }
            set { language = value; OnPropertyChanged(nameof(Language)); }
        }

        public string Set_Search_Engine
        {
            get { return set_Search_Engine; }
            set { set_Search_Engine = value; OnPropertyChanged(nameof(Set_Search_Engine)); }
        }


        /// <summary>
        /// Loaded right after Set_Search_Engine, so it is still null if any of the ten earlier
        /// lookups throws.
        /// </summary>
        public string Save
        {
            get { return save; }
            set { save = value; OnPropertyChanged(nameof(Save)); }
        }

        /// <summary>
        /// ScanAreaSetting through Remove hold the scan screen labels. StartScan is declared with
        /// the schedule group but loaded among these, just before Apply.
        /// </summary>
        public string ScanAreaSetting
        {
            get { return scanAreaSetting; }
            set { scanAreaSetting = value; OnPropertyChanged(nameof(ScanAreaSetting)); }
        }

        public string ScanSetting
        {
            get { return scanSetting; }
            set { scanSetting = value; OnPropertyChanged(nameof(ScanSetting)); }
        }

        public string Plsease_Select
        {
            get { return plsease_Select; }
            set { plsease_Select = value; OnPropertyChanged(nameof(Plsease_Select)); }
        }
        public string CheckBoxFileFolderCookies
        {
            get { return checkBoxFileFolderCookies; }
            set { checkBoxFileFolderCookies = value; OnPropertyChanged(nameof(CheckBoxFileFolderCookies)); }
        }

        public string CheckBoxRegistryThreat
        {
            get { return checkBoxRegistryThreat; }
            set { checkBoxRegistryThreat = value; OnPropertyChanged(nameof(CheckBoxRegistryThreat)); }
        }

        public string CheckBoxSystemMemory
        {
            get { return checkBoxSystemMemory; }
            set { checkBoxSystemMemory = value; OnPropertyChanged(nameof(CheckBoxSystemMemory)); }
        }

        public string CheckBoxStartupThreat
        {
            get { return checkBoxStartupThreat; }
            set { checkBoxStartupThreat = value; OnPropertyChanged(nameof(CheckBoxStartupThreat)); }
        }

        public string CheckBoxWindowSetting
        {
            get { return checkBoxWindowSetting; }
            set { checkBoxWindowSetting = value; OnPropertyChanged(nameof(CheckBoxWindowSetting)); }
        }

        public string CheckBoxBrowserSecurity
        {
            get { return checkBoxBrowserSecurity; }
            set { checkBoxBrowserSecurity = value; OnPropertyChanged(nameof(CheckBoxBrowserSecurity)); }
        }
        public string SelectScan_Type
        {
            get { return selectScan_Type; }
            set { selectScan_Type = value; OnPropertyChanged(nameof(SelectScan_Type)); }
        }

        public string CheckBoxQuickScan
        {
            get { return checkBoxQuickScan; }
            set { checkBoxQuickScan = value; OnPropertyChanged(nameof(CheckBoxQuickScan)); }
        }

        public string CheckDeepScan
        {
            get { return checkDeepScan; }
            set { checkDeepScan = value; OnPropertyChanged(nameof(CheckDeepScan)); }
        }

        public string CheckCustomScan
        {
            get { return checkCustomScan; }
            set { checkCustomScan = value; OnPropertyChanged(nameof(CheckCustomScan)); }
        }

        public string ScanLocation
        {
            get { return scanLocation; }
            set { scanLocation = value; OnPropertyChanged(nameof(ScanLocation)); }
        }

        public string Apply
        {
            get { return apply; }
            set { apply = value; OnPropertyChanged(nameof(Apply)); }
        }


        public string Browse
        {
            get { return browse; }
            set { browse = value; OnPropertyChanged(nameof(Browse)); }
        }

        public string Remove
        {
            get { return remove; }
            set { remove = value; OnPropertyChanged(nameof(Remove)); }
        }

        /// <summary>
        /// ScheduleSetting through SaveSchedule hold the schedule screen labels, including the four
        /// schedule type options and the seven day names.
        /// </summary>
        public string ScheduleSetting
        {
            get { return scheduleSetting; }
            set { scheduleSetting = value; OnPropertyChanged(nameof(ScheduleSetting)); }
        }

        public string SelectSchedule
        {
            get { return selectSchedule; }
            set { selectSchedule = value; OnPropertyChanged(nameof(SelectSchedule)); }
        }

        /// <summary>
        /// Label text only; the schedule choice itself is not stored anywhere in this class.
        /// </summary>
        public string ScheduleType
        {
            get { return scheduleType; }
            set { scheduleType = value; OnPropertyChanged(nameof(ScheduleType)); }
        }

        public string ReadioButtonRunOnce
        {
            get { return readioButtonRunOnce; }
            set { readioButtonRunOnce = value; OnPropertyChanged(nameof(ReadioButtonRunOnce)); }
        }

        public string ReadioButtonDaily
        {
            get { return readioButtonDaily; }
            set { readioButtonDaily = value; OnPropertyChanged(nameof(ReadioButtonDaily)); }
        }

        public string ReadioButtonWeekly
        {
            get { return readioButtonWeekly; }
            set { readioButtonWeekly = value; OnPropertyChanged(nameof(ReadioButtonWeekly)); }
        }

        public string ReadioButtonNone
        {
            get { return readioButtonNone; }
            set { readioButtonNone = value; OnPropertyChanged(nameof(ReadioButtonNone)); }
        }
        /// <summary>
        /// Seven day labels, Monday to Sunday, each loaded from its own ELanguage key; nothing here
        /// ties them to DayOfWeek values or to any selection state.
        /// </summary>
        public string CheckBoxMonday
        {
            get { return checkBoxMonday; }
            set { checkBoxMonday = value; OnPropertyChanged(nameof(CheckBoxMonday)); }
        }

        public string CheckBoxTuesday
        {
            get { return checkBoxTuesday; }
            set { checkBoxTuesday = value; OnPropertyChanged(nameof(CheckBoxTuesday)); }
        }

        public string CheckBoxWednesday
        {
            get { return checkBoxWednesday; }
            set { checkBoxWednesday = value; OnPropertyChanged(nameof(CheckBoxWednesday)); }
        }

        public string CheckBoxThursday
        {
            get { return checkBoxThursday; }
            set { checkBoxThursday = value; OnPropertyChanged(nameof(CheckBoxThursday)); }
        }

        public string CheckBoxFriday
        {
            get { return checkBoxFriday; }
            set { checkBoxFriday = value; OnPropertyChanged(nameof(CheckBoxFriday)); }
        }

        public string CheckBoxSaturday
        {
            get { return checkBoxSaturday; }
            set { checkBoxSaturday = value; OnPropertyChanged(nameof(CheckBoxSaturday)); }
        }

        public string CheckBoxSunday
        {
            get { return checkBoxSunday; }
            set { checkBoxSunday = value; OnPropertyChanged(nameof(CheckBoxSunday)); }
        }

        /// <summary>
        /// SelectTheDate, DateEnable and TimeEnable get label text, while DateValue and TimeValue
        /// beside them are left as they are.
        /// </summary>
        public string SelectTheDate
        {
            get { return selectTheDate; }
            set { selectTheDate = value; OnPropertyChanged(nameof(SelectTheDate)); }
        }

        public string DateEnable
        {
            get { return dateEnable; }
            set { dateEnable = value; OnPropertyChanged(nameof(DateEnable)); }
        }

        /// <summary>
        /// A plain string with no date parsing or validation in this class.
        /// </summary>
        public string DateValue
        {
            get { return dateValue; }
            set { dateValue = value; OnPropertyChanged(nameof(DateValue)); }
        }

        public string TimeEnable
        {
            get { return timeEnable; }
            set { timeEnable = value; OnPropertyChanged(nameof(TimeEnable)); }
        }

        /// <summary>
        /// Holds a DateTime rather than text, so a bound view always receives a value. Setting it
        /// to the default still raises the notification.
        /// </summary>
        public DateTime TimeValue
        {
            get { return timeValue; }
            set { timeValue = value; OnPropertyChanged(nameof(TimeValue)); }
        }
        /// <summary>
        /// NextSchedule and NotScheduleSet are both loaded as fixed label text; nothing here
        /// computes an actual next run.
        /// </summary>
        public string NextSchedule
        {
            get { return nextSchedule; }
            set { nextSchedule = value; OnPropertyChanged(nameof(NextSchedule)); }
        }

        public string NotScheduleSet
        {
            get { return notScheduleSet; }
            set { notScheduleSet = value; OnPropertyChanged(nameof(NotScheduleSet)); }
        }

        public string StartScan
        {
            get { return startScan; }
            set { startScan = value; OnPropertyChanged(nameof(StartScan)); }
        }

        public string SaveSchedule
        {
            get { return saveSchedule; }
            set { saveSchedule = value; OnPropertyChanged(nameof(SaveSchedule)); }
        }

        /// <summary>
        /// LogSetting through Delete hold the log list labels, loaded in declared order after
        /// SaveSchedule.
        /// </summary>
        public string LogSetting
        {
            get { return logSetting; }
            set { logSetting = value; OnPropertyChanged(nameof(LogSetting)); }
        }

        public string Scan_Date
        {
            get { return scan_Date; }
            set { scan_Date = value; OnPropertyChanged(nameof(Scan_Date)); }
        }

        public string Item_Found
        {
            get { return item_Found; }
            set { item_Found = value; OnPropertyChanged(nameof(Item_Found)); }
        }

        public string Item_Cleaned
        {
            get { return item_Cleaned; }
            set { item_Cleaned = value; OnPropertyChanged(nameof(Item_Cleaned)); }
        }

        public string View_Log
        {
            get { return view_Log; }
            set { view_Log = value; OnPropertyChanged(nameof(View_Log)); }
        }

        public string Delete
        {
            get { return delete; }
            set { delete = value; OnPropertyChanged(nameof(Delete)); }
        }

        /// <summary>
        /// UpdateSetting through Update_Now hold the update labels.
        /// </summary>
        public string UpdateSetting
        {
            get { return updateSetting; }
            set { updateSetting = value; OnPropertyChanged(nameof(UpdateSetting)); }
        }

        public string Configure_your
        {
            get { return configure_your; }
            set { configure_your = value; OnPropertyChanged(nameof(Configure_your)); }
        }

        public string CheckBoxAutomaticUpdate
        {
            get { return checkBoxAutomaticUpdate; }
            set { checkBoxAutomaticUpdate = value; OnPropertyChanged(nameof(CheckBoxAutomaticUpdate)); }
        }

        public string Update_Now
        {
            get { return update_Now; }
            set { update_Now = value; OnPropertyChanged(nameof(Update_Now)); }
        }

        /// <summary>
        /// Internet_Setting through Password hold the connection labels and are the last ones
        /// loaded. A lookup failure anywhere earlier leaves all of them unset.
        /// </summary>
        public string Internet_Setting
        {
            get { return internet_Setting; }
            set { internet_Setting = value; OnPropertyChanged(nameof(Internet_Setting)); }
        }

        public string CheckBoxDetectInternetSetting
        {
            get { return checkBoxDetectInternetSetting; }
            set { checkBoxDetectInternetSetting = value; OnPropertyChanged(nameof(CheckBoxDetectInternetSetting)); }
        }

        public string CheckBoxProxySetting
        {
            get { return checkBoxProxySetting; }
            set { checkBoxProxySetting = value; OnPropertyChanged(nameof(CheckBoxProxySetting)); }
        }

        public string Proxy
        {
            get { return proxy; }
            set { proxy = value; OnPropertyChanged(nameof(Proxy)); }
        }

        public string Port
        {
            get { return port; }
            set { port = value; OnPropertyChanged(nameof(Port)); }
        }

        public string Authentication
        {
            get { return authentication; }
            set { authentication = value; OnPropertyChanged(nameof(Authentication)); }
        }

        public string UserName
        {
            get { return userName; }
            set { userName = value; OnPropertyChanged(nameof(UserName)); }
        }

        /// <summary>
        /// Filled by InitLanguageResource from UC_STATIC_PASSWORD like every other label, so after
        /// construction it holds that resource text.
        /// </summary>
        public string Password
        {
            get { return password; }
            set { password = value; OnPropertyChanged(nameof(Password)); }
        }

        #endregion
        #region CONTRUCTOR...
        /// <summary>
        /// Loads the labels first and builds the language list second; the two steps share no
        /// state, and a failure while loading labels does not stop the list from being built.
        /// </summary>
        public SettingsModel()
        {
            // InitLanguageResource catches its own exceptions, so this handler sees only what
            // escapes that inner catch, such as an exception thrown by the logging call there;
            // either way construction moves on to the language list.
            try
            {
                InitLanguageResource();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CPTUControlModel : ", ex);
            }
            // This part is outside any try block. If GENERAL_SETTINGS or its LsLanguageSettings is
            // null, or a mapping step throws, the exception leaves the constructor and no object
            // is created.
            LangCollection=new List<CountryNameModel>();
            // All is used only to walk the sequence: it stops at the first element whose lambda
            // returns false, and its bool result is discarded here. On an empty collection the
            // lambda never runs, All returns true, and LangCollection stays empty.
            GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings.All(x =>
            {
                // Each entry maps to one CountryNameModel: ID is the integer value of the entry's
                // eLangId enum, so an entry whose enum value is 3 gets ID 3, and the icon path and
                // full name are copied as they are. Duplicate entries give duplicate items, since
                // nothing here filters them.
                LangCollection.Add(new CountryNameModel()
                {
                    ID = (int)x.eLangId,
                    CountryLogo = x.sLangIconPath,
                    CountryName = x.FullName
                });
                // Must stay true so every entry is visited; returning false would make All stop
                // after the first entry and leave one item in the list.
                return true;
            });
           
        }
        #endregion

        /// <summary>
        /// Assigns every label through its property, so each assignment raises OnPropertyChanged.
        /// Being internal, it can be called again inside the assembly; each call re-reads every key
        /// and pushes the new text to bound views.
        /// </summary>
        internal void InitLanguageResource()
        {
            #region INIT LANGUAGE RESOURCES
            // One try wraps all the assignments. If GetString throws for one key, every key after
            // it is skipped: labels already set keep their new text and the rest keep their old
            // values, which are null on first construction. For example, a failure at ScanLocation
            // leaves ScanLocation and everything after it, down to Password, unset.
            try
            {
                // Each line pairs a property with an ELanguage enum member and stores whatever
                // GetString returns, with no null or empty check. Because the keys are enum
                // members, a renamed or removed key stops compilation rather than failing at run
                // time.
                GeneralSetting = StringLoader.GetString(ELanguage.UC_STATIC_GENERAL_SETTING);
                Startup = StringLoader.GetString(ELanguage.UC_STATIC_STARTUP);
                CheckBoxStart_Window = StringLoader.GetString(ELanguage.UC_CHECKBOX_START_WINDOW);
                CheckBoxCloseOnExist = StringLoader.GetString(ELanguage.UC_CHECKBOX_CLOSE_ON_EXIT);
                CheckBoxAutoLaunch = StringLoader.GetString(ELanguage.UC_CHECKBOX_AUTO_LAUNCH);
                Customize_Your = StringLoader.GetString(ELanguage.UC_STATIC_CUSTOMIZE_YOUR);
                CheckBoxScanCompressFile = StringLoader.GetString(ELanguage.UC_CHECKBOX_SCAN_COMPRESS_FILE);
                CheckBoxFileTypeHelper = StringLoader.GetString(ELanguage.UC_CHECKBOX_FILE_TYPE_HELPER);
                Language = StringLoader.GetString(ELanguage.UC_STATIC_LANGUAGE);
                Set_Search_Engine = StringLoader.GetString(ELanguage.UC_STATIC_SET_SEARCH_ENGINE);
                Save = StringLoader.GetString(ELanguage.UC_STATIC_SAVE);
                ScanAreaSetting = StringLoader.GetString(ELanguage.UC_STATIC_SCAN_AREA_SETTING);
                ScanSetting = StringLoader.GetString(ELanguage.UC_STATIC_SCAN_SETTING);
                Plsease_Select = StringLoader.GetString(ELanguage.UC_STATIC_PLEASE_SELECT);
                CheckBoxFileFolderCookies = StringLoader.GetString(ELanguage.UC_CHECKBOX_FILE_FOLDER_COOKIES);
                CheckBoxRegistryThreat = StringLoader.GetString(ELanguage.UC_STATIC_REGISTRY_THREAT);
                CheckBoxSystemMemory = StringLoader.GetString(ELanguage.UC_CHECKBOX_SYSTEM_MEMORY);
                CheckBoxStartupThreat = StringLoader.GetString(ELanguage.UC_CHECKBOX_STARTUP_THREAT);
                CheckBoxWindowSetting = StringLoader.GetString(ELanguage.UC_CHECKBOX_WINDOW_SETTING);
                CheckBoxBrowserSecurity = StringLoader.GetString(ELanguage.UC_CHECKBOX_BROWSER_SECURITY);
                SelectScan_Type = StringLoader.GetString(ELanguage.UC_STATIC_SELECT_SCANTYPE);
                CheckBoxQuickScan = StringLoader.GetString(ELanguage.UC_CHECKBOX_QUICK_SCAN);
                CheckDeepScan = StringLoader.GetString(ELanguage.UC_CHECKBOX_DEEP_SCAN);
                CheckCustomScan = StringLoader.GetString(ELanguage.UC_CHECKBOX_CUSTOM_SCAN);
                ScanLocation = StringLoader.GetString(ELanguage.UC_STATIC_SCAN_LOCATION);
                // Loaded here, between ScanLocation and Apply, rather than with the schedule
                // labels it is declared beside. Moving this line changes which labels survive when
                // an earlier lookup fails.
                StartScan = StringLoader.GetString(ELanguage.UC_HYPERLINK_START_SCAN);
                Apply = StringLoader.GetString(ELanguage.UC_STATIC_APPLY);
                Browse = StringLoader.GetString(ELanguage.UC_HYPERLINK_BROWSE);
                Remove = StringLoader.GetString(ELanguage.UC_HYPERLINK_REMOVE);
                ScheduleSetting = StringLoader.GetString(ELanguage.UC_STATIC_SCHEDULE_SETTING);
                SelectSchedule = StringLoader.GetString(ELanguage.UC_CHECKBOX_SELECT_SCHEDULE);
                ScheduleType = StringLoader.GetString(ELanguage.UC_STATIC_SCHEDULE_TYPE);
                // The four schedule type labels are loaded in the order run once, daily, weekly,
                // none, each from its own key.
                ReadioButtonRunOnce = StringLoader.GetString(ELanguage.UC_ReadioButton_RUN_ONCE);
                ReadioButtonDaily = StringLoader.GetString(ELanguage.UC_ReadioButton_DAILY);
                ReadioButtonWeekly = StringLoader.GetString(ELanguage.UC_ReadioButton_WEEKLY);
                ReadioButtonNone = StringLoader.GetString(ELanguage.UC_Readiobutton_NONE);
                CheckBoxMonday = StringLoader.GetString(ELanguage.UC_CHECKBOX_MONDAY);
                CheckBoxTuesday = StringLoader.GetString(ELanguage.UC_CHECKBOX_TUESDAY);
                CheckBoxWednesday = StringLoader.GetString(ELanguage.UC_CHECKBOX_WEDNESDAY);
                CheckBoxThursday = StringLoader.GetString(ELanguage.UC_CHECKBOX_THURSDAY);
                CheckBoxFriday = StringLoader.GetString(ELanguage.UC_CHECKBOX_FRIDAY);
                CheckBoxSaturday = StringLoader.GetString(ELanguage.UC_CHECKBOX_SATURDAY);
                CheckBoxSunday = StringLoader.GetString(ELanguage.UC_CHECKBOX_SUNDAY);
                SelectTheDate = StringLoader.GetString(ELanguage.UC_STATIC_SELECT_THE_DATE);
                // Only the enable labels are loaded; DateValue and TimeValue are left untouched,
                // so a repeated call does not reset them.
                DateEnable = StringLoader.GetString(ELanguage.UC_CHECKBOX_DATE_ENABLED);
                TimeEnable = StringLoader.GetString(ELanguage.UC_CHECKBOX_TIME_ENABLED);
                NextSchedule = StringLoader.GetString(ELanguage.UC_STATIC_NEXT_SCHEDULE);
                NotScheduleSet = StringLoader.GetString(ELanguage.UC_STATIC_NOT_SCHEDULE_SET);
                SaveSchedule = StringLoader.GetString(ELanguage.UC_STATIC_SAVE_SCHEDULE);
                LogSetting = StringLoader.GetString(ELanguage.UC_STATIC_LOG_SETTING);
                Scan_Date = StringLoader.GetString(ELanguage.UC_STATIC_SCAN_DATE);
                Item_Found = StringLoader.GetString(ELanguage.UC_STATIC_ITEM_FOUND);
                Item_Cleaned = StringLoader.GetString(ELanguage.UC_STATIC_ITEM_CLEANED);
                View_Log = StringLoader.GetString(ELanguage.UC_HYPERLINK_VIEW_LOG);
                Delete = StringLoader.GetString(ELanguage.UC_HYPERLINK_DELETE);
                // The update labels start here and run through Update_Now, in the same order they
                // are declared.
                UpdateSetting = StringLoader.GetString(ELanguage.UC_STATIC_UPDATE_SETTING);
                Configure_your = StringLoader.GetString(ELanguage.UC_STATIC_CONFIGURE_YOUR);
                CheckBoxAutomaticUpdate = StringLoader.GetString(ELanguage.UC_CHECKBOX_AUTOMATIC_UPDATE);
                Update_Now = StringLoader.GetString(ELanguage.UC_STATIC_UPDATE_NOW);
                Internet_Setting = StringLoader.GetString(ELanguage.UC_STATIC_INTERNET_SETTING);
                CheckBoxDetectInternetSetting = StringLoader.GetString(ELanguage.UC_CHECKBOX_DETECT_INTERNET_SETTING);
                CheckBoxProxySetting = StringLoader.GetString(ELanguage.UC_CHECKBOX_PROXY_SETTING);
                Proxy = StringLoader.GetString(ELanguage.UC_STATIC_PROXY);
                Port = StringLoader.GetString(ELanguage.UC_STATIC_PORT);
                Authentication = StringLoader.GetString(ELanguage.UC_STATIC_AUTHENTICATION);
                // UserName and Password receive resource text here, the same as every other label,
                // and are the last two assignments, so any earlier failure leaves both unset.
                UserName = StringLoader.GetString(ELanguage.UC_STATIC_USERNAME);
                Password = StringLoader.GetString(ELanguage.UC_STATIC_PASSWORD);

            }
            catch (Exception ex)
            {
                // The exception is logged with this prefix and swallowed, so callers, the
                // constructor included, get a normal return with whatever labels were set before
                // the failure.
                GlobalObjects.AppLogger.LogException("LoadLanguageResource : ", ex);
            }
            #endregion
        }


    }
}
