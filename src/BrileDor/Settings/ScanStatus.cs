/*
 * Stores the results of one driver scan: how many devices were scanned, how many drivers are up to
 * date, ignored or missing, a rescan value, an update status and the scan and update times. Every
 * property wraps its own field with no validation and no derived values.
 */
using System;
using BrileDor.Base;

namespace BrileDor.Settings
{
    public class ScanStatus
    {
        #region Scan情報
        private int _OldMissingDrivers;
        public int OldMissingDrivers { get { return _OldMissingDrivers; } set { _OldMissingDrivers = value; } }

        private int _IgnoredDrivers;
        public int IgnoredDrivers { get { return _IgnoredDrivers; } set { _IgnoredDrivers = value; } }

        private int _UpToDateDrivers;
        public int UpToDateDrivers { get { return _UpToDateDrivers; } set { _UpToDateDrivers = value; } }

        private int _DevicesScanned;
        public int DevicesScanned { get { return _DevicesScanned; } set { _DevicesScanned = value; } }

        /// <summary>
        /// Nullable, so a status that was never filled in has no scan time at all rather than
        /// DateTime.MinValue.
        /// </summary>
        private DateTime? _ScanDate;
        public DateTime? ScanDate { get { return _ScanDate; } set { _ScanDate = value; } }

        private cEnumsAll.DriverUpdateStatus _DriverUpdateStatus;
        public cEnumsAll.DriverUpdateStatus DriverUpdateStatus { get { return _DriverUpdateStatus; } set { _DriverUpdateStatus = value; } }

        private DateTime? _UpdateDate;
        public DateTime? UpdateDate { get { return _UpdateDate; } set { _UpdateDate = value; } }

        private int _Rescan;
        public int Rescan { get { return _Rescan; } set { _Rescan = value; } }

        #endregion
    }
}
