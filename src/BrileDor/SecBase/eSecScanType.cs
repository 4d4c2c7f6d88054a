
/*
 * Lists security scan categories. Files to Products carry short Description tokens, all lowercase
 * except "Productids". None and the last four members have none.
 */
namespace BrileDor.SecBase
{
    public enum eSecScanType
    {
        None,

        [Description("files")]
        Files,

        [Description("folders")]
        Folders,

        [Description("services")]
        Services,

        [Description("softwares")]
        Softwares,

        [Description("regkeyvalues")]
        RegKeyVal,

        [Description("clsid")]
        RegCLSID,

        [Description("tasks")]
        Startuptasks,

        [Description("chrmext")]
        ChromeExtensions,

        [Description("chrmfiles")]
        ChromeFiles,

        [Description("ffxext")]
        FireFoxExtensions,

        [Description("ffxfiles")]
        FireFoxFiles,

        [Description("ieurls")]
        IEUrls,

        [Description("Productids")]
        Products,
        /// <summary>
        /// Browser to UnknownScanTypes have no Description and continue the numbering: Browser is
        /// 14 and UnknownScanTypes is 17.
        /// </summary>
        Browser,
        DriveLabel,
        ScheduledTask,
        UnknownScanTypes
    }
}
