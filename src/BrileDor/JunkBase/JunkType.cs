/*
 * Defines the junk module's enums: what a search looks in, how a path entry is interpreted, and
 * which junk or privacy trace a result belongs to. The trace enums pair each member with a
 * Description key and, for the top-level trace kinds, a CGifs image file name. Members after the
 * first are numbered implicitly, so declaration order fixes their values.
 */
using System.Runtime.CompilerServices;
using BrileDor.Base;

namespace BrileDor.JunkBase
{
    /// <summary>
    /// Every value is explicit, from Services at 0 to Other at 9.
    /// </summary>
    public enum SearchingTypes
    {
        Services = 0,
        Folders = 1,
        Files = 2,
        Shortcut = 3,
        ScheduledTask = 4,
        Registry = 5,
        IE = 6,
        Firefox = 7,
        Chrome = 8,
        Other = 9
    }
    /// <summary>
    /// Only ShellFolder is explicit; the rest count up from it, so Sqlite is 5.
    /// </summary>
    public enum ePathType
    {
        ShellFolder = 0,
        File,
        FileStartsWith,
        Folder,
        Registry,
        Sqlite
    }
    /// <summary>
    /// Every member carries both Description and CGifs; only the attribute order differs. Values
    /// run from TempFiles at 0 to ThumbnailCache at 5.
    /// </summary>
    public enum eJunkTraceType
    {
        [Description("IDS_JUNK_TEMP_FILES"), CGifs("Temporary_Files.gif")]
        TempFiles = 0,

        [Description("IDS_JUNK_WIN_PREFETCH"), CGifs("Prefetch_data.gif")]
        OldPrefetch,

        [CGifs("Recent_Activity.gif"), Description("IDS_JUNK_LOG_FILE_ACTIVITY")]
        LogFilesActivityTrace,

        [Description("IDS_JUNK_WPF_FONT"), CGifs("WPF_font.gif")]
        WPFFont,

        [CGifs("Log.gif"), Description("IDS_JUNK_ERROR_REPORTING")]
        Report_LogFiles,

        [Description("IDS_JUNK_THUMBNAIL_CACHE"), CGifs("Thumbnail_Cache.gif")]
        ThumbnailCache
    }

    /// <summary>
    /// The SUBHEAD keys follow member order, so the member with value n carries SUBHEAD(n+1). For
    /// example, Cache is 6 and uses IDS_PRIV_SUBHEAD7, and System_MemoryDump is 15 and uses
    /// SUBHEAD16.
    /// </summary>
    public enum eSubPrivacyTraceType
    {
        [Description("IDS_PRIV_SUBHEAD1")]
        Temp_Internet_Files_Folder = 0,

        [Description("IDS_PRIV_SUBHEAD2")]
        Address_Bar_History,

        [Description("IDS_PRIV_SUBHEAD3")]
        Cookies,

        [Description("IDS_PRIV_SUBHEAD4")]
        History,

        [Description("IDS_PRIV_SUBHEAD5")]
        Bookmark_Backup,

        [Description("IDS_PRIV_SUBHEAD6")]
        Browsing_History,

        [Description("IDS_PRIV_SUBHEAD7")]
        Cache,

        [Description("IDS_PRIV_SUBHEAD8")]
        CrashReport_FF,

        [Description("IDS_PRIV_SUBHEAD9")]
        Dump_Files,

        [Description("IDS_PRIV_SUBHEAD10")]
        Install_log_FF,

        [Description("IDS_PRIV_SUBHEAD11")]
        Session,

        [Description("IDS_PRIV_SUBHEAD12")]
        Testpilo_Error_Log,

        [Description("IDS_PRIV_SUBHEAD13")]
        Optimize_databases,

        [Description("IDS_PRIV_SUBHEAD14")]
        Visited_links,

        [Description("IDS_PRIV_SUBHEAD15")]
        System_RecycleBin,

        [Description("IDS_PRIV_SUBHEAD16")]
        System_MemoryDump
    }

    /// <summary>
    /// Values 0 to 3 share their Description keys with eSubTypes 23 to 26, so the two enums convert
    /// by an offset of 23, not by a direct cast.
    /// </summary>
    public enum ePrivacyTraceType
    {
        [Description("IDS_PRIV_IETRACE"), CGifs("InternetExplorer.gif")]
        IETrace = 0,

        [Description("IDS_PRIV_FFTRACE"), CGifs("Firefox.gif")]
        FFTrace,

        [Description("IDS_PRIV_CGTRACE"), CGifs("Google_Chrome.gif")]
        CGTrace,

        [Description("IDS_PRIV_STTRACE"), CGifs("System.gif")]
        System
    }
}
