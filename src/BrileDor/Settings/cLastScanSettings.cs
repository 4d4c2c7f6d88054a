/*
 * Records the results of the latest scan and clean: counts for security, registry, junk and
 * privacy findings, byte sizes, dates, status enums and percentage scores. Most members just store
 * what callers set. The rest are computed on every read from those stored values, so they hold no
 * state of their own and always reflect the current fields. The class is marked serializable so
 * the whole set can be persisted as one object.
 */
using System;
using System.Linq;
using BrileDor.Base;

namespace BrileDor.Settings
{
    [Serializable]
    public class cLastScanSettings
    {
        #region Scan情報
        /// <summary>
        /// SecCount is read by SecFileFolderCount, which subtracts SecRegistryCount from it.
        /// </summary>
        private int _SecCount;
        private int _SecFileCount;
        private int _SecStartupCount;
        private int _SecServiceCount;
        private int _SecRegistryCount;
        private int _SecBrowserCount;
        public int SecCount { get { return _SecCount; } set { _SecCount = value; } }
        public int SecFileCount { get { return _SecFileCount; } set { _SecFileCount = value; } }
        public int SecStartupCount { get { return _SecStartupCount; } set { _SecStartupCount = value; } }
        public int SecServiceCount { get { return _SecServiceCount; } set { _SecServiceCount = value; } }
        public int SecRegistryCount { get { return _SecRegistryCount; } set { _SecRegistryCount = value; } }
        public int SecBrowserCount { get { return _SecBrowserCount; } set { _SecBrowserCount = value; } }

        private bool _IsPUAPIPItemFound;
        public bool IsPUAPIPItemFound { get { return _IsPUAPIPItemFound; } set { _IsPUAPIPItemFound = value; } }

        private int _RegCount;
        private int _RegSystemCount;
        private int _RegSoftwareCount;
        private int _RegUninstallCount;
        private int _RegStartupDisplayCount;
        public int RegCount { get { return _RegCount; } set { _RegCount = value; } }
        public int RegSystemCount { get { return _RegSystemCount; } set { _RegSystemCount = value; } }
        public int RegSoftwareCount { get { return _RegSoftwareCount; } set { _RegSoftwareCount = value; } }
        public int RegUninstallCount { get { return _RegUninstallCount; } set { _RegUninstallCount = value; } }
        public int RegStartupDisplayCount { get { return _RegStartupDisplayCount; } set { _RegStartupDisplayCount = value; } }
        /// <summary>
        /// Registry count without the startup display items, e.g. 40 and 5 give 35. Nothing clamps
        /// it, so a display count larger than RegCount yields a negative result.
        /// </summary>
        public int RegOnlyCount { get { return RegCount - RegStartupDisplayCount; } }

        private int _JunkCount;
        private long _JunkSize;
        private int _PrivacyCount;
        private long _PrivacySize;
        public int JunkCount { get { return _JunkCount; } set { _JunkCount = value; } }
        public long JunkSize { get { return _JunkSize; } set { _JunkSize = value; } }
        public int PrivacyCount { get { return _PrivacyCount; } set { _PrivacyCount = value; } }
        public long PrivacySize { get { return _PrivacySize; } set { _PrivacySize = value; } }
        /// <summary>
        /// Combined junk and privacy item count, e.g. 12 junk and 3 privacy give 15, recomputed on
        /// each read.
        /// </summary>
        public int JunkPrivCount { get { return (JunkCount + PrivacyCount); } }
        /// <summary>
        /// Sizes are long so byte totals above the int range add without truncation, e.g.
        /// 1,500,000,000 plus 1,000,000,000 fits here but not in an int.
        /// </summary>
        public long JunkPrivSize { get { return (JunkSize + PrivacySize); } }

        /// <summary>
        /// Security findings outside the registry: SecCount 10 with SecRegistryCount 4 gives 6,
        /// again unclamped.
        /// </summary>
        public int SecFileFolderCount { get { return SecCount - SecRegistryCount; } }
        private int _TotalErrorCount;
        public int TotalErrorCount { get { return _TotalErrorCount; } set { _TotalErrorCount = value; } }
        private DateTime? _ScanDate;
        public DateTime? ScanDate { get { return _ScanDate; } set { _ScanDate = value; } }

        private cEnumsAll.eCleanStatus _CleanStatus;
        public cEnumsAll.eCleanStatus CleanStatus { get { return _CleanStatus; } set { _CleanStatus = value; } }

        private cEnumsAll.eFreeCleanSection _RecentCleanType;
        public cEnumsAll.eFreeCleanSection RecentCleanType { get { return _RecentCleanType; } set { _RecentCleanType = value; } }

        private cEnumsAll.eCompletePending _CompletePendingStatus;
        public cEnumsAll.eCompletePending CompletePendingStatus { get { return _CompletePendingStatus; } set { _CompletePendingStatus = value; } }
        #endregion

        #region Clean情報
        private int _CleanTotalCount;
        public int CleanTotalCount { get { return _CleanTotalCount; } set { _CleanTotalCount = value; } }
        private int _CleanRegCount;
        public int CleanRegCount { get { return _CleanRegCount; } set { _CleanRegCount = value; } }
        private int _CleanJunkCount;
        public int CleanJunkCount { get { return _CleanJunkCount; } set { _CleanJunkCount = value; } }
        private long _CleanJunkSize;
        public long CleanJunkSize { get { return _CleanJunkSize; } set { _CleanJunkSize = value; } }
        private int _CleanSecCount;
        public int CleanSecCount { get { return _CleanSecCount; } set { _CleanSecCount = value; } }

        private int _UpdateDriverCount;
        public int UpdateDriverCount { get { return _UpdateDriverCount; } set { _UpdateDriverCount = value; } }
        private int _CleanPrivacyCount;
        public int CleanPrivacyCount { get { return _CleanPrivacyCount; } set { _CleanPrivacyCount = value; } }
        private DateTime? _CleanDate;
        public DateTime? CleanDate { get { return _CleanDate; } set { _CleanDate = value; } }
        /// <summary>
        /// Stored per-category percentages. TotalPercent reads these four, not the ScanClean
        /// variants below.
        /// </summary>
        private int _SecurityPercent;
        public int SecurityPercent { get { return _SecurityPercent; } set { _SecurityPercent = value; } }
        private int _JunkPercent;
        public int JunkPercent { get { return _JunkPercent; } set { _JunkPercent = value; } }
        private int _RegPercent;
        public int RegPercent { get { return _RegPercent; } set { _RegPercent = value; } }
        private int _DriverPercent;
        public int DriverPercent { get { return _DriverPercent; } set { _DriverPercent = value; } }
        private int _ScanCleanFinalLevel;
        public int ScanCleanFinalLevel { get { return _ScanCleanFinalLevel; } set { _ScanCleanFinalLevel = value; } }
        private int _ScanCleanSecurityPercent;
        public int ScanCleanSecurityPercent { get { return _ScanCleanSecurityPercent; } set { _ScanCleanSecurityPercent = value; } }
        private int _ScanCleanJunkPercent;
        public int ScanCleanJunkPercent { get { return _ScanCleanJunkPercent; } set { _ScanCleanJunkPercent = value; } }
        private int _ScanCleanRegPercent;
        public int ScanCleanRegPercent { get { return _ScanCleanRegPercent; } set { _ScanCleanRegPercent = value; } }
        private int _ScanCleanDriverPercent;
        public int ScanCleanDriverPercent { get { return _ScanCleanDriverPercent; } set { _ScanCleanDriverPercent = value; } }

        /// <summary>
        /// Clean-side counterpart of JunkPrivCount that sums the cleaned junk and privacy counts.
        /// </summary>
        public int CleanJunkPrivCount { get { return CleanJunkCount + CleanPrivacyCount; } }
        #endregion

        /// <summary>
        /// Largest of the four category percentages, capped at 50.
        /// </summary>
        public int TotalPercent
        {
            get
            {
                // Max runs over a fixed four-element array, so it never throws for an empty
                // sequence, e.g. 20, 65, 10, 0 gives 65.
                int iPercent = new int[] { SecurityPercent, JunkPercent, RegPercent, DriverPercent }.Max();
                // Caps the result, so 65 becomes 50 while 30 stays 30. There is no lower bound, so
                // negative stored percentages pass through unchanged.
                if (iPercent >= 50)
                {
                    iPercent = 50;
                }
                return iPercent;
            }
        }
        /// <summary>
        /// Sum of errors found by scanning and items cleaned, e.g. 8 plus 5 gives 13.
        /// </summary>
        public int TotalTotalCount { get { return TotalErrorCount + CleanTotalCount; } }

        public string ScanDateString
        {
            get
            {
                // A null ScanDate yields an empty string rather than null.
                if (ScanDate.HasValue)
                {
                    // Custom format with literal year, month and day characters, a zero-padded
                    // month, day and minute, and 24-hour HH, formatted with the current culture.
                    return ScanDate.Value.ToString("yyyy年MM月dd日 HH:mm");
                }
                else
                {
                    return "";
                }
            }
        }

        private int _DriverOutdatedCount;
        public int DriverOutdatedCount { get { return _DriverOutdatedCount; } set { _DriverOutdatedCount = value; } }

        private bool _bDriverSeverity;
        public bool bDriverSeverity { get { return _bDriverSeverity; } set { _bDriverSeverity = value; } }

        private int _TotalDriverScanCount;
        public int TotalDriverScanCount { get { return _TotalDriverScanCount; } set { _TotalDriverScanCount = value; } }
        
    }
}
