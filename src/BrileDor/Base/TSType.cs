
/*
 * Declares eSubTypes, the fine-grained category set, and eSuperSections, the five top-level
 * groups. In eSubTypes the first 47 members have explicit values 0 to 46 and carry a Description
 * key and a FontIcon string. The members after them have neither attribute and are numbered
 * implicitly. In eSuperSections both attributes hold IDS_ keys. So attribute data can be read only
 * for the first block of eSubTypes, and FontIcon means different things in the two enums.
 */
namespace BrileDor.Base
{
    /// <summary>
    /// Values 0 to 46 run without gaps, so in that block a member's value equals its position.
    /// Adding any member before the unattributed block, with or without an explicit value,
    /// renumbers that whole block.
    /// </summary>
    public enum eSubTypes
    {
        /// <summary>
        /// None and Control share the key IDS_SUBCAT_CONTROL, so their Description alone cannot
        /// tell them apart. None is also the default(eSubTypes) value.
        /// </summary>
        [Description("IDS_SUBCAT_CONTROL")]
        [FontIcon("")]
        None = 0,

        [Description("IDS_SUBCAT_CONTROL")]
        [FontIcon("W")]
        Control = 1,

        [Description("IDS_SUBCAT_FONT")]
        [FontIcon("X")]
        Font = 2,

        [Description("IDS_HELP")]
        [FontIcon("o")]
        Help = 3,

        [Description("IDS_SUBCAT_SHARED")]
        [FontIcon("Y")]
        Shared = 4,

        [Description("IDS_SUBCAT_VDF")]
        [FontIcon("Z")]
        VirtualDev = 5,

        [Description("IDS_SUBCAT_DEEPSCAN")]
        [FontIcon("&")]
        DeepScan = 6,

        [Description("IDS_SUBCAT_USERSOFT")]
        [FontIcon("0")]
        CurrentUser = 7,

        [Description("IDS_SUBCAT_SYSSOFT")]
        [FontIcon("1")]
        FileType_SoftwarePath = 8,

        [Description("IDS_SUBCAT_STARTUP")]
        [FontIcon("T")]
        Startup = 9,

        [Description("IDS_SUBCAT_HIST_STU")]
        [FontIcon("2")]
        StartMenu_Shortcuts = 10,

        [Description("IDS_SUBCAT_UNINS")]
        [FontIcon("V")]
        Uninstall = 11,

        [Description("IDS_SUBCAT_MRU")]
        [FontIcon("3")]
        MRU = 12,

        [Description("IDS_SUBCAT_SOUND")]
        [FontIcon("U")]
        SoundStart = 13,

        [Description("IDS_SECSCAT_FILEDIR")]
        [FontIcon("N")]
        Sec_File_Folders = 14,

        [Description("IDS_SECSCAT_SERVICES")]
        [FontIcon("O")]
        Sec_Services = 15,

        [Description("IDS_SECURITY_SUBTITLE4")]
        [FontIcon("D")]
        Sec_Startup = 16,

        [Description("IDS_SECSCAT_SOFT")]
        [FontIcon("P")]
        Sec_Softwares = 17,

        [Description("IDS_SECSCAT_REG")]
        [FontIcon("t")]
        Sec_Registry = 18,

        [Description("IDS_SECSCAT_IE")]
        [FontIcon("Q")]
        Sec_IE = 19,

        [Description("IDS_SECSCAT_FF")]
        [FontIcon("R")]
        Sec_FF = 20,

        [Description("IDS_SECSCAT_GC")]
        [FontIcon("S")]
        Sec_GC = 21,

        /// <summary>
        /// Sec_GC and Sec_Browser share the icon "S", as do Disk_CGTrace, Web_AddonGC and every
        /// member from 38 to 46. Likewise "Q" and "R" each serve three IE or FF members. An icon
        /// string therefore maps back to several members.
        /// </summary>
        [Description("IDS_SECURITY_WEB_BROWSERS")]
        [FontIcon("S")]
        Sec_Browser = 22,

        /// <summary>
        /// Disk_IETrace to Disk_System reuse the Description keys of ePrivacyTraceType.IETrace to
        /// System, but at values 23 to 26 instead of 0 to 3. A direct cast between the two enums
        /// lands on the wrong member: (eSubTypes)ePrivacyTraceType.FFTrace is 1, which is Control.
        /// </summary>
        [Description("IDS_PRIV_IETRACE")]
        [FontIcon("Q")]
        Disk_IETrace = 23,

        [Description("IDS_PRIV_FFTRACE")]
        [FontIcon("R")]
        Disk_FFTrace = 24,

        [Description("IDS_PRIV_CGTRACE")]
        [FontIcon("S")]
        Disk_CGTrace = 25,

        [Description("IDS_PRIV_STTRACE")]
        [FontIcon("9")]
        Disk_System = 26,

        /// <summary>
        /// Disk_TempFiles to Disk_ThumbCache (27 to 32) use the same Description keys, in the same
        /// order, as eJunkTraceType.TempFiles to ThumbnailCache (0 to 5). The values differ by 27,
        /// so the two enums are not cast-compatible.
        /// </summary>
        [Description("IDS_JUNK_TEMP_FILES")]
        [FontIcon("ჩ")]
        Disk_TempFiles = 27,

        [Description("IDS_JUNK_WIN_PREFETCH")]
        [FontIcon("ዹ")]
        Disk_OldPrefetch = 28,

        [Description("IDS_JUNK_LOG_FILE_ACTIVITY")]
        [FontIcon("Ỗ")]
        Disk_LogFilesActivityTrace = 29,

        [Description("IDS_JUNK_WPF_FONT")]
        [FontIcon("►")]
        Disk_WPFFont = 30,

        [Description("IDS_JUNK_ERROR_REPORTING")]
        [FontIcon("ไ")]
        Disk_RLogFiles = 31,

        [Description("IDS_JUNK_THUMBNAIL_CACHE")]
        [FontIcon("ಎ")]
        Disk_ThumbCache = 32,

        [Description("IDS_WEB_IE_ADDON")]
        [FontIcon("Q")]
        Web_AddonIE = 33,

        [Description("IDS_WEB_FF_ADDON")]
        [FontIcon("R")]
        Web_AddonFF = 34,

        [Description("IDS_WEB_GC_ADDON")]
        [FontIcon("S")]
        Web_AddonGC = 35,

        [Description("IDS_WEB_WINDOWS_FIREWALL")]
        [FontIcon("H")]
        Web_Firewall = 36,

        [Description("IDS_DRIVER_UPDATER")]
        [FontIcon("$")]
        Driver_Updater = 37,

        [Description("IDS_JUNK_IETEMPTRACE")]
        [FontIcon("S")]
        Disk_IE_Temp_Trace = 38,

        [Description("IDS_JUNK_DIRECTX_SHADER_CACHE")]
        [FontIcon("S")]
        DirectX_Shader_Cache = 39,

        [Description("IDS_JUNK_MEMORY_DUMPS")]
        [FontIcon("S")]
        Memory_Dumps = 40,

        [Description("IDS_JUNK_WINDOWS_LOG_FILES")]
        [FontIcon("S")]
        Windows_Log_Files = 41,

        [Description("IDS_JUNK_WINDOWS_ERROR_REPORTS")]
        [FontIcon("S")]
        Windows_Error_Reports = 42,

        [Description("IDS_JUNK_INSTALL_DRIVER_PACKAGES")]
        [FontIcon("S")]
        Install_Driver_Packages = 43,

        [Description("IDS_JUNK_DELIVERY_OPTIMIZATION_FILES")]
        [FontIcon("S")]
        Delivery_Optimization_Files = 44,

        [Description("IDS_JUNK_SOFTWARE_REDUNDANT_GCFILE")]
        [FontIcon("S")]
        Software_Redundant_GCFile = 45,

        /// <summary>
        /// Driver_Scan, at 46, is the last member with an explicit value and attributes.
        /// </summary>
        [Description("IDS_DRIVER_SUBTITLE")]
        [FontIcon("S")]
        Driver_Scan = 46,
        /// <summary>
        /// From here on each member has no value or attributes, so it is one more than the previous
        /// one. ApplicationssafetoRemove is 47, Main is 74 and Worms is 111. Sorting, removing or
        /// inserting any of these changes the numbers of every member after it.
        /// </summary>
        ApplicationssafetoRemove,
        BC_BrowsHistory,
        BC_Cookies,
        BrokenRegistry,
        BrowsingHistory,
        CC_JunkPrivacy,
        CC_JunkPrivacyFixedCounts,
        ClearSearch,
        Clipboard,
        Cookies,
        DiskCleanJunk,
        Driver_Critical,
        Driver_Drive_Space,
        Driver_Missing,
        Driver_OutOfDate,
        Driver_Update_All,
        Jnk_Airspace_Ad,
        Jnk_Airspace_Suspicious_Download,
        Jnk_Airspace_Suspicious_Site,
        Jnk_Airspace_Tracking_Cookie,
        Jnk_App_Cache,
        Jnk_Browser_Cache,
        Jnk_Log_Files,
        Jnk_Memory_Dumps,
        Jnk_User_Temp,
        Jnk_Windows_Temp,
        JunkRegistry,
        Main,
        Main_Advanced,
        Main_Program,
        Main_System,
        Main_Third_Party,
        PrivacyAssist,
        PrivacyDNSCache,
        PrivacyTaskBar,
        PrivacyWindowsExplorer,
        PrivacyWindowsRun,
        Private,
        Private_Brave,
        Private_Chrome,
        Private_DockerDesktop,
        Private_Edge,
        Private_FireFox,
        Private_IE,
        Private_Opera,
        Private_Operagx,
        Private_Waterfox,
        Processes_and_services,
        ProgramsandApps,
        RecycleBin,
        Root_kits,
        Sec_ScheduledTask,
        Sesc_ScheduledService,
        Shared_DLL,
        SmartDefaults,
        System_properties,
        User,
        User_FileTypes,
        User_Menu,
        User_Programs,
        User_Startup,
        Web_browser_and_files,
        WindowsJunk,
        WindowsOld,
        Worms
    }

    /// <summary>
    /// Top-level groups. Here FontIcon holds a second IDS_ key instead of a single character, so
    /// its values are not the same kind as those in eSubTypes.
    /// </summary>
    public enum eSuperSections
    {
        /// <summary>
        /// None uses IDS_CLEAN_PRE for both attributes and is also the default value.
        /// </summary>
        [Description("IDS_CLEAN_PRE")]
        [FontIcon("IDS_CLEAN_PRE")]
        None = 0,
        [Description("IDS_SECURITY_TITLE")]
        [FontIcon("IDS_SECURITY_DESC")]
        Security = 1,
        [Description("IDS_HEADER2")]
        [FontIcon("IDS_SOFT_ERR_DESC")]
        DiskSpeedup = 2,
        [Description("IDS_HEADER1")]
        [FontIcon("IDS_SYSTEM_ERR_DESC")]
        SystemSpeedup = 3,
        [Description("IDS_WEB_TITLE")]
        [FontIcon("IDS_WEB_DESC1")]
        DriverScan = 4
    }
}
