/*
 * Groups the program's named constants as nested enums of the partial class cEnumsAll, with no
 * methods or shared state. The enums marked [Flags] hold single bits meant to be OR-ed together
 * and tested one bit at a time. The rest are ordinal lists, where each member without an explicit
 * value takes the previous value plus one. Many members also carry Description,
 * LicenseAgreementKeys or cEnumKeyValuePair attributes with one string per member; the string
 * lives in the member's field metadata, not in its numeric value.
 */
using System;
using System.Reflection;

namespace BrileDor.Base
{
    public partial class cEnumsAll
    {
        /// <summary>
        /// Every member is a distinct bit, so a direction bit and an effect bit combine without
        /// overlap. For example, AW_SLIDE | AW_HOR_POSITIVE = 262144 + 1 = 262145, and AW_HIDE |
        /// AW_BLEND = 65536 + 524288 = 589824.
        /// </summary>
        [Flags]
        public enum AnimateWindowFlags
        {
            AW_HOR_POSITIVE = 1,
            AW_HOR_NEGATIVE = 2,
            AW_VER_POSITIVE = 4,
            AW_VER_NEGATIVE = 8,
            AW_CENTER = 16,
            AW_HIDE = 65536,
            AW_ACTIVATE = 131072,
            AW_SLIDE = 262144,
            AW_BLEND = 524288
        }

        /// <summary>
        /// Mixes folder ids with option bits. Every folder id here lies between 0 and 61, below
        /// 256. The CSIDL_FLAG_ values are high bits that all fall inside CSIDL_FLAG_MASK (65280,
        /// 0xFF00). For example, CSIDL_APPDATA | CSIDL_FLAG_CREATE = 26 + 32768 = 32794. Masking
        /// that with 65280 leaves 32768, and masking it with 255 leaves 26. The enum is not marked
        /// [Flags], so ToString on such a combined value gives the bare number.
        /// </summary>
        public enum CSIDL
        {
            CSIDL_ADMINTOOLS = 48,
            CSIDL_ALTSTARTUP = 29,
            CSIDL_APPDATA = 26,
            CSIDL_BITBUCKET = 10,
            CSIDL_CDBURN_AREA = 59,
            CSIDL_COMMON_ADMINTOOLS = 47,
            CSIDL_COMMON_ALTSTARTUP = 30,
            CSIDL_COMMON_APPDATA = 35,
            CSIDL_COMMON_DESKTOPDIRECTORY = 25,
            CSIDL_COMMON_DOCUMENTS = 46,
            CSIDL_COMMON_FAVORITES = 31,
            CSIDL_COMMON_MUSIC = 53,
            CSIDL_COMMON_OEM_LINKS = 58,
            CSIDL_COMMON_PICTURES = 54,
            CSIDL_COMMON_PROGRAMS = 23,
            CSIDL_COMMON_STARTMENU = 22,
            CSIDL_COMMON_STARTUP = 24,
            CSIDL_COMMON_TEMPLATES = 45,
            CSIDL_COMMON_VIDEO = 55,
            CSIDL_COMPUTERSNEARME = 61,
            CSIDL_CONNECTIONS = 49,
            CSIDL_CONTROLS = 3,
            CSIDL_COOKIES = 33,
            CSIDL_DESKTOP = 0,
            CSIDL_DESKTOPDIRECTORY = 16,
            CSIDL_DRIVES = 17,
            CSIDL_FAVORITES = 6,
            CSIDL_FLAG_CREATE = 32768,
            CSIDL_FLAG_DONT_VERIFY = 16384,
            CSIDL_FLAG_MASK = 65280,
            CSIDL_FLAG_NO_ALIAS = 4096,
            CSIDL_FLAG_PER_USER_INIT = 2048,
            CSIDL_FONTS = 20,
            CSIDL_HISTORY = 34,
            CSIDL_INTERNET = 1,
            CSIDL_INTERNET_CACHE = 32,
            CSIDL_LOCAL_APPDATA = 28,
            CSIDL_MYDOCUMENTS = 12,
            CSIDL_MYMUSIC = 13,
            CSIDL_MYPICTURES = 39,
            CSIDL_MYVIDEO = 14,
            CSIDL_NETHOOD = 19,
            CSIDL_NETWORK = 18,
            CSIDL_PERSONAL = 5,
            CSIDL_PRINTERS = 4,
            CSIDL_PRINTHOOD = 27,
            CSIDL_PROFILE = 40,
            CSIDL_PROGRAM_FILES = 38,
            CSIDL_PROGRAM_FILES_COMMON = 43,
            CSIDL_PROGRAM_FILES_COMMONX86 = 44,
            CSIDL_PROGRAM_FILESX86 = 42,
            CSIDL_PROGRAMS = 2,
            CSIDL_RECENT = 8,
            CSIDL_RESOURCES = 56,
            CSIDL_RESOURCES_LOCALIZED = 57,
            CSIDL_SENDTO = 9,
            CSIDL_STARTMENU = 11,
            CSIDL_STARTUP = 7,
            CSIDL_SYSTEM = 37,
            CSIDL_SYSTEMX86 = 41,
            CSIDL_TEMPLATES = 21,
            CSIDL_WINDOWS = 36
        }

        /// <summary>
        /// Members take 0, 1 and 2 in order, so NotScanned is the default value of a new field.
        /// </summary>
        public enum DriverUpdateStatus
        {
            NotScanned,
            UpdateComplete,
            CompletePending
        }

        /// <summary>
        /// Values are explicit and have gaps, running from 0x17 (23) to 0x71 (113), so casting an
        /// arbitrary int can give an unnamed value. Each attribute string is a culture-style tag;
        /// for example, Portuguese_Brazil (80) carries "pt-br".
        /// </summary>
        public enum LangId : int
        {
            [LicenseAgreementKeys("zh-cn")] Chinese_PRC = 0x17,
            [LicenseAgreementKeys("zh-hk")] Chinese_Hong_Kong_SAR = 0x18,
            [LicenseAgreementKeys("da")] Danish = 0x1d,
            [LicenseAgreementKeys("nl")] Dutch_Standard = 30,
            [LicenseAgreementKeys("en")] English = 0x21,
            [LicenseAgreementKeys("fi")] Finnish = 0x2f,
            [LicenseAgreementKeys("fr")] French_Standard = 0x30,
            [LicenseAgreementKeys("de")] German_Standard = 0x36,
            [LicenseAgreementKeys("it")] Italian_Standard = 0x42,
            [LicenseAgreementKeys("ja")] Japanese = 0x44,
            [LicenseAgreementKeys("ko")] Korean = 0x45,
            /// <summary>
            /// Unlike every other member of LangId, this one has no LicenseAgreementKeys attribute,
            /// so reading that attribute from its field yields nothing.
            /// </summary>
            Norwegian_Nynorsk = 0x4c,
            [LicenseAgreementKeys("no")] Norwegian_Bokmal = 0x4d,
            [LicenseAgreementKeys("pl")] Polish = 0x4e,
            [LicenseAgreementKeys("pt")] Portuguese_Portugal = 0x4f,
            [LicenseAgreementKeys("pt-br")] Portuguese_Brazil = 80,
            [LicenseAgreementKeys("ru")] Russian = 0x54,
            [LicenseAgreementKeys("es")] Spanish_Spain = 0x5c,
            [LicenseAgreementKeys("sv")] Swedish = 0x70,
            [LicenseAgreementKeys("sv-fi")] Swedish_Finland = 0x71
        }

        /// <summary>
        /// Implicit numbering gives X64 = 0, X86 = 1, Unknown = 2 and AMD64 = 3. A field that is
        /// never assigned therefore reads as X64, not Unknown.
        /// </summary>
        public enum PROC_ARCHITECTURE
        {
            X64,
            X86,
            Unknown,
            AMD64
        }

        /// <summary>
        /// Each right is its own bit. For example, PROCESS_VM_READ | PROCESS_QUERY_INFORMATION = 16
        /// + 1024 = 1040, and PROCESS_VM_READ | PROCESS_VM_WRITE | PROCESS_VM_OPERATION = 56.
        /// </summary>
        [Flags]
        public enum ProcessAccessType
        {
            PROCESS_TERMINATE = 1,
            PROCESS_CREATE_THREAD = 2,
            PROCESS_SET_SESSIONID = 4,
            PROCESS_VM_OPERATION = 8,
            PROCESS_VM_READ = 16,
            PROCESS_VM_WRITE = 32,
            PROCESS_DUP_HANDLE = 64,
            PROCESS_CREATE_PROCESS = 128,
            PROCESS_SET_QUOTA = 256,
            PROCESS_SET_INFORMATION = 512,
            PROCESS_QUERY_INFORMATION = 1024
        }

        /// <summary>
        /// Each option is its own bit. For example, MOVEFILE_REPLACE_EXISTING |
        /// MOVEFILE_DELAY_UNTIL_REBOOT = 1 + 4 = 5.
        /// </summary>
        [Flags]
        public enum RebootMoveFileFlags
        {
            MOVEFILE_REPLACE_EXISTING = 1,
            MOVEFILE_COPY_ALLOWED = 2,
            MOVEFILE_DELAY_UNTIL_REBOOT = 4,
            MOVEFILE_WRITE_THROUGH = 8,
            MOVEFILE_CREATE_HARDLINK = 0x10,
            MOVEFILE_FAIL_IF_NOT_TRACKABLE = 0x20
        }

        /// <summary>
        /// Unknown is 0 and is the default; the four actions take 1 to 4.
        /// </summary>
        public enum eAccountActions
        {
            Unknown,
            SignIn,
            SignUp,
            ExportSignIn,
            ExportSignUp
        }

        [Obfuscation(Feature = "properties renaming", ApplyToMembers = true)]
        public enum eActionToPerform
        {
            /// <summary>
            /// Unknown is 0, so an unset action reads as Unknown; AddValue through DeleteKey take 1
            /// to 4 in order.
            /// </summary>
            Unknown,
            AddValue,
            UpdateValue,
            DeleteValue,
            DeleteKey
        }

        [Flags]
        public enum eActivationFlow
        {
            /// <summary>
            /// None is 0; PricePlan through PricePlanWithBuyNowURL take 1 to 4 in declaration
            /// order.
            /// </summary>
            None,
            PricePlan,
            PricePlanWithFree,
            PaddlePricePlan,
            PricePlanWithBuyNowURL
        }

        public enum eAppNagTracking
        {
            /// <summary>
            /// Each member from None (0) through From_PNPDetectNag (29) has an explicit value and a
            /// short code in its Description.
            /// </summary>
            [Description("none")] None = 0,
            [Description("tnstup")] From_StartupNag = 1,
            [Description("tnrcybn")] From_RecycleBinNag = 2,
            [Description("trappcrs")] From_AppCrashNag = 3,
            [Description("cunow")] From_CenterUpgradeNow = 4,
            [Description("cunowinfo")] From_CenterUpgradeNowInfo = 5,
            [Description("tnoudtdrvr")] From_TrayNotifierOutdatedDriver = 6,
            [Description("tnjnkpvc")] From_TrayNotifierJunk = 7,
            [Description("tnmalwr")] From_TrayNotifierMalware = 8,
            [Description("tninreg")] From_TrayNotifierRegistry = 9,
            [Description("tnnrml")] From_TrayNotifierNormal = 10,
            [Description("tnupgrd")] From_TrayNotifierUpgraded = 11,
            [Description("tndisng")] From_TrayNotifierDiscountNag = 12,
            [Description("tndrng")] From_TrayNotifierDayRemainingNag = 13,
            [Description("tnpping")] From_TrayNotifierPPINag = 14,
            [Description("cppping")] From_CenterPPINag = 15,
            [Description("rstwin")] From_ResultWindow = 16,
            [Description("menwwnd")] From_MainWindow = 17,
            [Description("menwswnd")] From_MainWindowSlider = 18,
            [Description("actwnd")] From_ActivateWindow = 19,
            [Description("plnwdw")] From_PlanWindow = 20,
            [Description("pplnwdw")] From_PaddlePlanWindow = 21,
            [Description("otfrng")] From_OneTimeFreeKeyRequest = 22,
            [Description("otfkrdy")] From_OneTimeFreeKeyReady = 23,
            [Description("ovswin")] From_OverviewUpgardeNow = 24,
            [Description("mwinci")] From_MainWindowCartIcon = 25,
            [Description("unlokng")] From_SystemUnlockNag = 26,
            [Description("tncmnall")] From_TrayNotifierCommon = 27,
            [Description("drvstngupgrd")] From_DriverSettingUpgrade = 28,
            [Description("tnpnp")] From_PNPDetectNag = 29,
            /// <summary>
            /// Default, NAG, PPINAG and Unknown carry no Description and continue the numbering
            /// after 29, so they take 30, 31, 32 and 33.
            /// </summary>
            Default,
            NAG,
            PPINAG,
            Unknown
        }

        public enum eAppScanSection
        {
            /// <summary>
            /// None is 0 and the default; DriverUpdater through DownloadUpdate take 1 to 5.
            /// </summary>
            None,
            DriverUpdater,
            Malware,
            JunkPrivacy,
            InvalidRegistry,
            DownloadUpdate
        }

        public enum eAppSectionAction
        {
            /// <summary>
            /// None is 0; ScanNow through UpdateNow take 1 to 4.
            /// </summary>
            None,
            ScanNow,
            RescanNow,
            FixNow,
            UpdateNow
        }

        public enum eAstroReportType
        {
            /// <summary>
            /// None is 0, so an unset report type reads as None.
            /// </summary>
            None,
            AstroReport,
            LoveReport
        }

        public enum eBaseScanType
        {
            /// <summary>
            /// Members take 0 to 6 in order, with Unknown as the default.
            /// </summary>
            [Description("")] [LicenseAgreementKeys("")] Unknown,
            [Description("")] [LicenseAgreementKeys("")] FileFolder,
            [Description("")] [LicenseAgreementKeys("")] SystemMemory,
            [Description("")] [LicenseAgreementKeys("")] RegistryThreat,
            [Description("")] [LicenseAgreementKeys("")] StartupThreat,
            [Description("")] [LicenseAgreementKeys("")] InvalidWindowSetting,
            [Description("")] [LicenseAgreementKeys("")] BrowserSecurity
        }

        public enum eCleanStatus
        {
            /// <summary>
            /// Each status carries a string id in its Description. NotScanned is 0 and the default,
            /// followed by CompletePending (1), NoTracesFound (2) and CleanComplete (3).
            /// </summary>
            [Description("IDS_NOTSCANNED_TITLE")] NotScanned,
            [Description("IDS_OVERVIEWHEAD1")] CompletePending,
            [Description("IDS_OVERVIEWHEAD2")] NoTracesFound,
            [Description("IDS_OVERVIEWHEAD3")] CleanComplete
        }

        public enum eCompletePending
        {
            /// <summary>
            /// Poor = 0, Fair = 1 and Good = 2, so numeric order follows the grade. Each id extends
            /// the IDS_OVERVIEWHEAD1 id that eCleanStatus.CompletePending carries.
            /// </summary>
            [Description("IDS_OVERVIEWHEAD1_POOR")] Poor,
            [Description("IDS_OVERVIEWHEAD1_FAIR")] Fair,
            [Description("IDS_OVERVIEWHEAD1_GOOD")] Good
        }

        public enum eCustomToolTipSection
        {
            /// <summary>
            /// Each section carries three string ids, one per attribute. The three real sections
            /// differ in their Description and LicenseAgreementKeys ids but share IDS_FIX_NOW in
            /// cEnumKeyValuePair.
            /// </summary>
            [Description("IDS_NONE")] [LicenseAgreementKeys("IDS_NONE")] [cEnumKeyValuePair("IDS_NONE")] None,
            [Description("IDS_HEADER1")] [LicenseAgreementKeys("IDS_TIP_DESC1")] [cEnumKeyValuePair("IDS_FIX_NOW")] MalwareProtection,
            [Description("IDS_HEADER2")] [LicenseAgreementKeys("IDS_TIP_DESC2")] [cEnumKeyValuePair("IDS_FIX_NOW")] DiskSpeedup,
            [Description("IDS_HEADER3")] [LicenseAgreementKeys("IDS_TIP_DESC3")] [cEnumKeyValuePair("IDS_FIX_NOW")] SystemBoost
        }

        [Obfuscation(Feature = "properties renaming", ApplyToMembers = true)]
        public enum eDatabaseUpdateTables
        {
            /// <summary>
            /// Unknown (0) and DatabaseDetail (1) carry no attributes. Each later member pairs a
            /// .bin file name in Description with a group id in LicenseAgreementKeys.
            /// </summary>
            Unknown,
            DatabaseDetail,
            [Description("MalwareDetails.bin")] [LicenseAgreementKeys("")] MalwareDetails,
            /// <summary>
            /// Many tables share one group id. Grouping on that string gathers CLSID, Registry and
            /// RegistrySetting under IDS_REGISTRY_THREATS, and gathers the browser tables such as
            /// Plugins and URLS under IDS_BROWSER_SECURITY.
            /// </summary>
            [Description("CLSID.bin")] [LicenseAgreementKeys("IDS_REGISTRY_THREATS")] CLSID,
            [Description("Registry.bin")] [LicenseAgreementKeys("IDS_REGISTRY_THREATS")] Registry,
            [Description("RegistrySetting.bin")] [LicenseAgreementKeys("IDS_REGISTRY_THREATS")] RegistrySetting,
            [Description("Md5Hash.bin")] [LicenseAgreementKeys("IDS_FILES_FOLDER_COOKIES_THREATS")] Md5Hash,
            [Description("Plugins.bin")] [LicenseAgreementKeys("IDS_BROWSER_SECURITY")] Plugins,
            [Description("ChromeFiles.bin")] [LicenseAgreementKeys("IDS_BROWSER_SECURITY")] ChromeFiles,
            [Description("ChromeExtentions.bin")] [LicenseAgreementKeys("IDS_BROWSER_SECURITY")] ChromeExtentions,
            [Description("FirefoxFiles.bin")] [LicenseAgreementKeys("IDS_BROWSER_SECURITY")] FirefoxFiles,
            [Description("FirefoxExtentions.bin")] [LicenseAgreementKeys("IDS_BROWSER_SECURITY")] FirefoxExtentions,
            [Description("URLS.bin")] [LicenseAgreementKeys("IDS_BROWSER_SECURITY")] URLS,
            [Description("IEExtension.bin")] [LicenseAgreementKeys("IDS_BROWSER_SECURITY")] IEExtension,
            /// <summary>
            /// Services, Process and WindowSettings share the IDS_SYSTEM_MEMORY group id.
            /// </summary>
            [Description("Services.bin")] [LicenseAgreementKeys("IDS_SYSTEM_MEMORY")] Services,
            [Description("StartupTask.bin")] [LicenseAgreementKeys("IDS_STARTUP_THREATS")] StartupTask,
            [Description("FolderNames.bin")] [LicenseAgreementKeys("IDS_FILES_FOLDER_COOKIES_THREATS")] FolderNames,
            [Description("FoldersPath.bin")] [LicenseAgreementKeys("IDS_FILES_FOLDER_COOKIES_THREATS")] FoldersPath,
            [Description("FileNames.bin")] [LicenseAgreementKeys("IDS_FILES_FOLDER_COOKIES_THREATS")] FileNames,
            [Description("FilesPath.bin")] [LicenseAgreementKeys("IDS_FILES_FOLDER_COOKIES_THREATS")] FilesPath,
            [Description("Browsers.bin")] [LicenseAgreementKeys("IDS_BROWSER_SECURITY")] Browsers,
            [Description("SafeData.bin")] [LicenseAgreementKeys("")] SafeData,
            [Description("Process.bin")] [LicenseAgreementKeys("IDS_SYSTEM_MEMORY")] Process,
            [Description("")] [LicenseAgreementKeys("IDS_SYSTEM_MEMORY")] WindowSettings,
            [Description("IESearch.bin")] [LicenseAgreementKeys("IDS_BROWSER_SECURITY")] IESearch,
            [Description("ChromeSearch.bin")] [LicenseAgreementKeys("IDS_BROWSER_SECURITY")] ChromeSearch,
            [Description("FirefoxSearch.bin")] [LicenseAgreementKeys("IDS_BROWSER_SECURITY")] FirefoxSearch,
            [Description("ProductIds.bin")] [LicenseAgreementKeys("IDS_PRODUCT_IDS")] ProductIds,
            [Description("SoftwaresEntry.bin")] [LicenseAgreementKeys("IDS_SOFTWARES_ENTRY")] SoftwaresEntry
        }

        public enum eDriverBackupStatus
        {
            /// <summary>
            /// Drivers is 0, so an unset status reads as Drivers rather than Started (1) or Finish
            /// (2).
            /// </summary>
            Drivers,
            Started,
            Finish
        }

        public enum eExtDownloadStatus
        {
            /// <summary>
            /// Unknown is 0; the four outcomes take 1 to 4.
            /// </summary>
            Unknown,
            DownloadReady,
            DownloadFailed,
            DownloadUnknownError,
            DownloadedAndInstalled
        }

        public enum eExtensionActions
        {
            /// <summary>
            /// After Unknown (0), each browser gets three consecutive values in the same order:
            /// install, extension install, then extension launch. InternetExplorer takes 1 to 3,
            /// Firefox 4 to 6 and Chrome 7 to 9.
            /// </summary>
            Unknown,
            InternetExplorerInstall,
            InternetExplorerExtensionInstall,
            InternetExplorerExtensionLaunch,
            FirefoxInstall,
            FirefoxExtensionInstall,
            FirefoxExtensionLaunch,
            ChromeInstall,
            ChromeExtensionInstall,
            ChromeExtensionLaunch
        }

        [Flags]
        public enum eFreeCleanSection
        {
            /// <summary>
            /// Each section is one bit with a string id in its Description. For example, Security |
            /// DriverUpdater = 1 + 8 = 9.
            /// </summary>
            [Description("IDS_NONE")] None = 0,
            [Description("IDS_MALWARE_SCAN")] Security = 1,
            [Description("IDS_JUNK_PRIVACY_SCAN")] DiskSpeedup = 2,
            [Description("IDS_INVALID_REGISTRY_SCAN")] SystemSpeedup = 4,
            [Description("IDS_DRIVER_UPDATER")] DriverUpdater = 8,
            /// <summary>
            /// All = 15 = 1 | 2 | 4 | 8 covers every section bit, so a value that equals All has
            /// every section selected.
            /// </summary>
            [Description("IDS_NONE")] All = 15
        }

        public enum eGeneralSetting
        {
            /// <summary>
            /// None is 0; GeneralSettings through Network take 1 to 7.
            /// </summary>
            None,
            GeneralSettings,
            ScanSettings,
            DriverSettings,
            IgnoreDriver,
            Exclusion,
            Schedule,
            Network
        }

        public enum eInAppPurchasePaddleSreen
        {
            /// <summary>
            /// None is 0, followed by PlanScreen (1), PaddleScreen (2) and ThankYouScreen (3).
            /// </summary>
            None,
            PlanScreen,
            PaddleScreen,
            ThankYouScreen
        }

        public enum eInstallStatus
        {
            /// <summary>
            /// NA is 0 and the default; the remaining states take 1 to 7 in order.
            /// </summary>
            NA,
            InstalledEnabled,
            InstalledDisabled,
            NotInstalled,
            Installed,
            Off,
            On,
            Optimised
        }

        public enum eMainMenuTabs
        {
            /// <summary>
            /// None is set to -1, so Overview starts at 0 and the six tabs run 0 through 5.
            /// </summary>
            None = -1,
            Overview,
            Scan,
            BackupRestore,
            StartupManager,
            Customize,
            Notifier
        }

        public enum eManualAction
        {
            /// <summary>
            /// Update is 1 and the rest follow up to ManualCleanComplete = 9. No member has 0, so
            /// default(eManualAction) has no name.
            /// </summary>
            Update = 1,
            Downloading,
            Install,
            Installing,
            Finish,
            ManualClean,
            ManualCleanItemDetails,
            ManualCleaning,
            ManualCleanComplete
        }

        public enum eMainScreen
        {
            /// <summary>
            /// Unknown through Finish take 0 to 4, and no member uses 5 or 6.
            /// </summary>
            Unknown,
            Overview,
            Scan,
            ScanResult,
            Finish,
            /// <summary>
            /// ActivateNow restarts the count at 7, which carries on up to ShowCart = 48; 49 is
            /// unused.
            /// </summary>
            ActivateNow = 7,
            Help,
            MessageDialog,
            Settings,
            FeedBack,
            EnterLicense,
            CheckForUpdate,
            TechnicalSuport,
            FAQs,
            WebSite,
            AboutUs,
            Cleaning,
            ViewIssuess,
            ToolBox,
            StartupManager,
            TbSummary,
            TbMalware,
            TbSystem,
            TbDisk,
            TbWeb,
            BuyNowSlider,
            BuyNow,
            AddExclusion,
            CloseNag,
            TrialNag,
            PurchaseNag,
            TrialFinish,
            OverviewWithPurchaseNag,
            BackupRestore,
            FinishWithPlan,
            WinG,
            MalwareProtection,
            DiskSpeedup,
            SystemBoost,
            WebProtection_Tutorial,
            StartupManager_Tutorial,
            GetGoing,
            Tutorial,
            PsychicReadings,
            LoveAstro,
            LoveHoro,
            ShowCart,
            /// <summary>
            /// Trial_Finish is pinned at 50, with NotifierScreen following at 51. It is a different
            /// value from TrialFinish, which counts to 33.
            /// </summary>
            Trial_Finish = 50,
            NotifierScreen
        }

        public enum ePCNetworkSC
        {
            /// <summary>
            /// Firewall is 0 and the default, while Unknown comes last at 6.
            /// </summary>
            Firewall,
            Antivirus,
            GuestAccount,
            RemoteDesktop,
            RemoteAssistance,
            WinSharedResource,
            Unknown
        }

        public enum ePPINagType
        {
            /// <summary>
            /// None is 0; TrayNag is 1 and CenterNag is 2.
            /// </summary>
            None,
            TrayNag,
            CenterNag
        }

        public enum ePhoneTabStatus
        {
            /// <summary>
            /// None is 0; the tab states take 1 to 6 in order.
            /// </summary>
            None,
            ShowPhoneTab,
            ShowActivateNow,
            ShowRegisteredStatus,
            ShowRecommended,
            ShowWebOffer,
            Tipoftheday
        }

        public enum ePsychicUserType
        {
            /// <summary>
            /// None is 0, Your is 1 and YourPartener is 2.
            /// </summary>
            None,
            Your,
            YourPartener
        }

        public enum eRealtimeMonitorType
        {
            /// <summary>
            /// None is 0; the seven monitor kinds take 1 to 7.
            /// </summary>
            None,
            WindowsHostFile,
            BrowserStartPage,
            StartupItem,
            ApplicationEventLog,
            RecycleBinItem,
            SystemMonitorEvent,
            DeviceDetect
        }

        /// <summary>
        /// Why the main window asks the program to end (MainWindowViewModel.ShutdownMe).
        /// </summary>
        public enum ShutDownReason
        {
            /// <summary>
            /// As the only member, eNormalClose is 0, which is also the type's default value.
            /// </summary>
            eNormalClose
        }

        public enum eRegistryType
        {
            /// <summary>
            /// HKLM is 0 and the default; HKLMWOW6432, HKCU and STARTUPFOLDER take 1 to 3.
            /// </summary>
            HKLM,
            HKLMWOW6432,
            HKCU,
            STARTUPFOLDER
        }

        public enum eResultSummary
        {
            /// <summary>
            /// Unknown is 0; the summary kinds take 1 to 6.
            /// </summary>
            Unknown,
            ScanResult,
            ResultSummary,
            MalwareProtection,
            SystemSpeedup,
            DiskCleanup,
            WebProtection
        }

        [Obfuscation(Feature = "properties renaming", ApplyToMembers = true)]
        public enum eScanItemType
        {
            /// <summary>
            /// Unknown is 0; File through Task take 1 to 8.
            /// </summary>
            Unknown,
            File,
            Folder,
            Registry,
            Startup,
            Services,
            BrowserSettings,
            BrowserSearch,
            Task
        }

        public enum eScanSection
        {
            [Description("")] Unknown,
            /// <summary>
            /// FileFolderCookies through BrowserSecurity (1 to 6) carry string ids in their
            /// Description. Several of these ids are the same group ids that eDatabaseUpdateTables
            /// carries in LicenseAgreementKeys.
            /// </summary>
            [Description("IDS_FILES_FOLDER_COOKIES_THREATS")] FileFolderCookies,
            [Description("IDS_SYSTEM_MEMORY")] SystemMemory,
            [Description("IDS_REGISTRY_THREATS")] RegistryThreat,
            [Description("IDS_STARTUP_THREATS")] StartupThreat,
            [Description("IDS_WINDOW_SETTING")] InvalidWindowSetting,
            [Description("IDS_BROWSER_SECURITY")] BrowserSecurity,
            /// <summary>
            /// BrowserConfig through Browsers_Files take 7 to 13 and carry no Description.
            /// </summary>
            BrowserConfig,
            CommonDirs,
            ScheduledTask,
            Service,
            HiddenSearch,
            Browsers_Extentions,
            Browsers_Files
        }

        [Obfuscation(Feature = "properties renaming", ApplyToMembers = true)]
        public enum eScanType
        {
            [Description("")] Unknown,
            /// <summary>
            /// QuickScan, DeepScan and CustomScan take 1 to 3, each with a string id in its
            /// Description.
            /// </summary>
            [Description("IDS_QUICK_SCAN")] QuickScan,
            [Description("IDS_DEEP_SCAN")] DeepScan,
            [Description("IDS_CUSTOM_SCAN")] CustomScan
        }

        public enum eShutDownType
        {
            /// <summary>
            /// LogOff, Shutdown and Reboot take 0 to 2. Each forced variant adds 4 to its base:
            /// ForcedReboot = 2 + 4 = 6, and ForcedPowerOff = 8 + 4 = 12.
            /// </summary>
            LogOff,
            Shutdown,
            Reboot,
            ForcedLogOff = 4,
            ForcedShutdown,
            ForcedReboot,
            PowerOff = 8,
            ForcedPowerOff = 12
        }

        public enum eSmartAppNag
        {
            /// <summary>
            /// None is 0; the five nag triggers take 1 to 5.
            /// </summary>
            None,
            SystemDriveSpace,
            JunkPrivacy,
            OutdatedDriver,
            Malware,
            InvalidRegistry
        }

        public enum eStatus
        {
            /// <summary>
            /// Excellent is 0 and the default. OK (6) and Unknown (7) come after Critical (5) in
            /// numeric order.
            /// </summary>
            Excellent,
            Low,
            Medium,
            High,
            Severe,
            Critical,
            OK,
            Unknown
        }

        [Serializable]
        public enum eSubSection
        {
            /// <summary>
            /// Values run from 1 to 11 with none at 0, so default(eSubSection) has no name.
            /// </summary>
            DrivePartition = 1,
            CPUSpeed = 2,
            CPUUsage = 3,
            TotalPhysicalMemory = 4,
            UsedPhysicalMemory = 5,
            FreePhysicalMemory = 6,
            Temperature = 7,
            NetworkDetails = 8,
            WindowServices = 9,
            DriveDetails = 10,
            BasicHardwareDetails = 11
        }

        public enum eSystmeRestartType
        {
            /// <summary>
            /// Unknown is 0; NoAction through RestartInternetExplorer take 1 to 4.
            /// </summary>
            Unknown,
            NoAction,
            LogOff,
            Restart,
            RestartInternetExplorer
        }

        public enum eThreatLevel
        {
            /// <summary>
            /// Low is 1 and the rest climb to Critical = 5, so a higher number means a higher
            /// level. 0 has no name.
            /// </summary>
            Low = 1,
            Moderate,
            Substantial,
            Severe,
            Critical
        }

        public enum eToturial
        {
            /// <summary>
            /// Skip is 0, so WinG through Tutorial take 1 to 8 here but 37 to 44 in eMainScreen.
            /// Converting between the two enums therefore matches by name, not by number.
            /// </summary>
            Skip,
            WinG,
            MalwareProtection,
            DiskSpeedup,
            SystemBoost,
            WebProtection_Tutorial,
            StartupManager_Tutorial,
            GetGoing,
            Tutorial,
            StartScan
        }

        /// <summary>
        /// These are bit flags: both steps together give ShowTrialLimit | ShowPricePlan = 3; None is
        /// the empty zero value.
        /// </summary>
        [Flags]
        public enum eTrialCleanFlow
        {
            None = 0,
            ShowTrialLimit = 1,
            ShowPricePlan = 2
        }

        public enum eUserManualAction
        {
            /// <summary>
            /// None is 0. The rest come in auto/manual pairs: AutoUpdate and ManualUpdate are 1 and
            /// 2, AutoClean and ManualClean 3 and 4, and AutoInstall and ManualInstall 5 and 6.
            /// </summary>
            None,
            AutoUpdate,
            ManualUpdate,
            AutoClean,
            ManualClean,
            AutoInstall,
            ManualInstall
        }

        public enum eWebBrowserSettings
        {
            /// <summary>
            /// Every value is set explicitly in hex and none follows from another, so no member's
            /// value can be found by counting from its neighbours.
            /// </summary>
            ENABLE_SCRIPTING = 0x578,
            ENABLE__PROGRAMATIC_CLIPBROARD = 0x57f,
            ENABLE_WEBBROSWER_SCRIPT = 0x4b6,
            ENABLE_ACTIVEX = 0x4b0
        }
    }
}
