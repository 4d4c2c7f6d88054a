/*
 * Declares the callback signatures the partial cFileSysteScanner uses to report threats, scanned
 * startup items, low disk space and the current scan item, plus a small record pairing a file path
 * with a flag.
 */
#region Using Directives

using Newtonsoft.Json.Linq;
using TAFactory.IconPack;
using BrileDor;
using BrileDor.Base;
using BrileDor.StartupManager;
using BrileDor.Utility;
using eSecScanType = BrileDor.SecBase.eSecScanType;

#endregion

namespace BrileDor.Base.SecScanner
{
    public partial class cFileSysteScanner
{
    // Event delegate declarations for scan notifications
    public delegate void delThreatFound(int nMalwareId, cSecurityScanResult oSecurityScanResult);
    public delegate void delStartupItemScanned(cStartupItem oStartupItem);
    /// <summary>
    /// Takes no arguments, so handlers get no details about the disk.
    /// </summary>
    public delegate void delLowDiskSpaceFound();
    public delegate void delDisplayScanItem(string sScanItem);

}

    /// <summary>
    /// Both properties are unvalidated auto-properties, so sFilePath may be null.
    /// </summary>
    public class cFileWithPeExt
    {
        public string sFilePath { get; set; }

        public bool bIsPEPattern { get; set; }
    }
}
