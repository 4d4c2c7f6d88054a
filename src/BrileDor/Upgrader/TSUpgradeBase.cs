/*
 * Enums for the upgrader: registry value kinds and match modes, download outcomes, and the
 * notification audience, action and display style.
 */
namespace BrileDor.Upgrader
{
    public enum eRegistryType
    {
        NONE = 0,
        DWORD = 1,
        STRING = 2
    }

    public enum eRegistryValidationType
    {
        Key,
        ValueName,
        ExactValueData,
        ContainValueData,
        ContainValueDataInArray
    }

    /// <summary>
    /// NotStarted is 0 and therefore the default. The rest count up to ProcessFailed at 14.
    /// </summary>
    public enum eDownloadStatus
    {
        NotStarted,
        Success,
        Failed,
        PartialDownload,
        DownloadAborted,
        FailedNoInternet,
        FailedNoInternetProtocalErr,
        FailedInternetTimedOut,
        FailedNoInternetUnknown,
        IOErr,
        DecompressionFailed,
        DriverCentralFileNotFound,
        MD5DownloadOrSaveFailed,
        MD5OrFileSizeMismatch,
        ProcessFailed
    }

    /// <summary>
    /// Numbering starts at 1, so ShowAlways is 3 and a zero value matches no member.
    /// </summary>
    public enum eNotifyType
    {
        ShowInRegisterOnly = 1,
        ShowInTrialOnly,
        ShowAlways
    }

    /// <summary>
    /// Numbering starts at 1 and ends with RegistryPatch at 5.
    /// </summary>
    public enum eNotifyDisplayType
    {
        ShowNag = 1,
        DirectDownload,
        OpenInBrowser,
        ShowSmartNag,
        RegistryPatch
    }

    public enum eNotifyDisplayStyle
    {
        BottomToTop,
        RightToLeft,
        ConterScreen
    }
}
