namespace BrileDor.Base
{
    public partial class cEnumsAll
    {
        /// <summary>
        /// Names cHardwareManager uses in its WMI queries (classes, properties, queries, scopes)
        /// and as its log source.
        /// </summary>
        public static class AppTitleConstants
        {
            #region Log

            public const string Title = "cHardwareManager";
            public const string Unknown = "[Unknown]";

            #endregion

            #region Classes, scopes and queries

            public const string Win32SystemEnclosure = "Win32_SystemEnclosure";
            public const string BaseBoard = "Win32_BaseBoard";

            /// <summary>
            /// Full class path: serves as a ManagementClass path and, as a searcher scope, stands
            /// for its namespace root\CIMV2.
            /// </summary>
            public const string Win32BaseBoard = @"root\CIMV2:Win32_BaseBoard";

            public const string Win32ProductSELECT = "SELECT Product, SerialNumber FROM Win32_BaseBoard";
            public const string Win32Processor = "Win32_Processor";
            public const string ProcessorSerialNumber = "SELECT ProcessorId FROM Win32_Processor";
            public const string Win32ControllerUINT32 = "Win32_USBController";
            public const string WinOperatingSystemLastBootUpTimeWinOS = "Win32_OperatingSystem=@";
            public const string RootWMI_MSACPI = @"root\WMI";
            public const string RootCIMV2WMI_PerfFormattedData_Counters_ProcessorInformation = "SELECT * FROM Win32_PerfFormattedData_Counters_ProcessorInformation";

            #endregion

            #region Properties

            public const string ChassisTypes = "ChassisTypes";
            public const string Product = "Product";
            public const string Manufacturer = "Manufacturer";
            public const string ManufacturerString = "Manufacturer";
            public const string OrigmanufaCtuRer = "Manufacturer";
            public const string SerialNumber = "SerialNumber";
            public const string ProcessorId = "ProcessorId";
            public const string Status = "Status";
            public const string AndRow = "Status";
            public const string AndCol = "StatusInfo";
            public const string Name = "Name";
            public const string DeviceID = "DeviceID";
            public const string Hosting = "HostingBoard";

            #endregion
        }
    }
}
