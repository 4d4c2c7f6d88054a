namespace BrileDor
{
    /// <summary>
    /// Texts of the driver scan (DriverClassLibrary.ScanDrivers): registry paths and value names,
    /// formats, language keys (upper case, as StringLoader keeps them), log texts and the
    /// App.config key of the "enable all devices" switch.
    /// </summary>
    public static class Resources
    {
        #region Registry paths and value names

        public const string DriverClassLibrary_ScanDrivers_SYSTEM_CurrentControlSet_Control_Class_ = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Class\";
        public const string Class1_DownloadDriverCABGivenID_SYSTEM_CurrentControlSet_Enum_ = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Enum\";
        public const string Class1_DownloadDriverCABFromGuid_SYSTEM_CurrentControlSet_Enum_ = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Enum\";
        public const string Class1_PopulateInstalledDriversFromRegKeys_HardwareID = "HardwareID";
        public const string DriverClassLibrary_ScanDrivers_CompatibleIDs = "CompatibleIDs";
        public const string DriverClassLibrary_ScanDrivers_MatchingDeviceId = "MatchingDeviceId";
        public const string DriverClassLibrary_ScanDrivers__ServiceName_ = "ServiceName";
        public const string DriverClassLibrary_ScanDrivers__AutoSelectAll_ = "AutoSelectAll";
        public const string DriverClassLibrary_ScanDrivers__DeduplicationChoice_ = "DeduplicationChoice";
        public const string DriverClassLibrary_ScanDrivers__Port_ = "Port";

        #endregion

        #region Formats and compared names

        public const string Class1_PopulateInstalledDriversFromRegKey_M_d_yyyy = "M/d/yyyy";
        public const string DriverClassLibrary_ScanDrivers_D6 = "D6";
        public const string Class1_PopulateInstalledDriversFromRegKeys_Other_HIDcompliant_ = "Other HID-compliant device";

        #endregion

        #region Language keys

        public const string DriverClassLibrary_ScanDrivers_n_a_ = "N_A";
        public const string DriverClassLibrary_ScanDrivers_Other_hardware_devices_ = "OTHER_HARDWARE_DEVICES";
        public const string DriverClassLibrary_ScanDrivers_ZenleRen = "ZENLEREN";
        public const string DriverClassLibrary_ScanDrivers_ZenleRen_Drivers = "ZENLEREN_DRIVERS";

        #endregion

        #region App.config key

        public const string BrileDor_DriverEngine_DriverClassLibrary_ScanDrivers_EnableAllDevicesInFilteredList_ = "EnableAllDevicesInFilteredList";

        #endregion

        #region Log texts

        public const string DriverClassLibrary_ScanDrivers_ScanDrivers_ = "ScanDrivers()";
        public const string DriverClassLibrary_ScanDrivers_SetupDiGetClassDevs_returns_0____1_ = "SetupDiGetClassDevs returns {0}";
        public const string Class1_ScanDrivers_Cancelled_by_user_ = "Cancelled by user.";
        public const string Class1_ScanDrivers_Number_of_installed_devices__0_ = "Number of installed devices: {0}";
        public const string Class1_ScanDrivers_One_or_more_required_parameters_are_missing_ = "One or more required parameters are missing.";
        public const string Class1_ScanDrivers_Selecting_SYSTEM_CurrentControlSet_Control_Class_For_Registry_Read_ = @"Selecting SYSTEM\CurrentControlSet\Control\Class\{0} for registry read";
        public const string NewDriverOnly = "New driver only";
        public const string Class1_PopulateInstalledDriversFromRegKeys_Done = "Done";
        public const string Class1_PopulateInstalledDriversFromRegKeys_Running_the_Driver_Compare_ = "Running the driver compare";
        public const string Class1_PopulateInstalledDriversFromRegKeys_DriverCompare0 = "Driver compare {0}: installed date {1}, available date {2}";
        public const string Class1_PopulateInstalledDriversFromRegKeys_DriverCompare1 = "Driver compare {0}: installed version {1}, available version {2}";
        public const string Class1_PopulateInstalledDriversFromRegKeys_REJECTED_THE_INSTALLED_VERSION_IS_CLASSIFIED__ = "REJECTED: THE INSTALLED VERSION IS CLASSIFIED ";
        public const string Class1_PopulateInstalledDriversFromRegKeys_SEE_UPDATE_CANDIDATES_ = " SEE UPDATE CANDIDATES.";
        public const string BrileDor_DriverEngine_DriverClassLibrary_ScanDrivers_PopulateInstalledDriversFromRegKeys__ex = "ScanDrivers: PopulateInstalledDriversFromRegKeys";
        public const string DriverClassLibrary_ScanDrivers_Error = "ScanDrivers: error";

        #endregion
    }
}
