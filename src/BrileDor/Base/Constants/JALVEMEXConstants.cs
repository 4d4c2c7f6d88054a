namespace BrileDor.Base
{
    /// <summary>
    /// Value names under the common application key where GeneralSettings keeps the general
    /// options, the driver scan status and the serialized setting blobs.
    /// </summary>
    public static class JALVEMEXConstants
    {
        #region General options (DWORD / string values)

        /// <summary>Start with Windows. StartupManagerViewModel writes the same value as "AutoLaunch".</summary>
        public const string AutoStartRegValue = "AutoLaunch";
        public const string AutoScanRegValue = "AutoScan";
        public const string CloseOnExitRegValue = "CloseOnExit";
        public const string ScanComprFileRegValue = "ScanCompressedFiles";
        public const string ScanUnknownFileTypeRegValue = "ScanUnknownFileType";
        public const string PlaySoundRegValue = "PlaySound";
        public const string SystemCareRegValue = "SystemCare";
        public const string TurnOfNotificattionRegValue = "TurnOffNotification";

        /// <summary>The startup monitor tray alert saves its flag under the same name (UIConstants).</summary>
        public const string StartupShowRegValue = "StartupShow";

        /// <summary>The recycle bin tray alert saves its flag under the same name.</summary>
        public const string RecycleBinShowRegValue = "RecycleBin";

        /// <summary>The application event tray alert saves its flag under the same name.</summary>
        public const string AppCrashShowRegValue = "AppCrashShow";
        public const string DeviceDetectedShowRegValue = "DeviceDetectedShow";
        public const string LanguageID_RegValue = "LanguageID";
        public const string LanguageAbv_RegValue = "LanguageAbv";

        #endregion

        #region Serialized settings (binary values)

        public const string UpdateSettingsRegSubKey = "UpdateSettings";
        public const string LastScanDetailsRegSubKey = "LastScanDetails";
        public const string TrialCleanStatsRegSubKey = "TrialCleanStats";
        public const string MalwareSettingsRegSubKey = "MalwareSettings";
        public const string DriverSettingsRegSubKey = "DriverSettings";

        #endregion

        #region Driver scan status

        public const string SSOldMissingDriverCount = "SSOldMissingDriverCount";
        public const string SSIgnoreDriverCount = "SSIgnoreDriverCount";
        public const string SSUpToDateDriverCount = "SSUpToDateDriverCount";
        public const string SSDevicesScanned = "SSDevicesScanned";
        public const string SSScanDate = "SSScanDate";
        public const string SSUpdateStatus = "SSUpdateStatus";
        public const string SSUpdateDate = "SSUpdateDate";
        public const string SSRescan = "SSRescan";

        #endregion
    }
}
