using System;
using System.Runtime.InteropServices;
using System.Text;

namespace BrileDor.DriverEngine
{
    /// <summary>
    /// Windows device installation calls the driver engine makes (setupapi.dll, newdev.dll,
    /// DIFxAPI.dll, cfgmgr32.dll), with the structures, flags and constants they take.
    /// </summary>
    public static class SetupAPIDriver
    {
        #region Constants

        public const int SPDIT_COMPATDRIVER = 2;
        public const int INSTALLFLAG_FORCE = 1;
        public const int LINE_LEN = 256;
        public const int MAX_PATH = 260;

        #endregion

        #region Enums

        /// <summary>
        /// DIGCF_* flags of SetupDiGetClassDevs.
        /// </summary>
        [Flags]
        public enum ClassDevsFlags : int
        {
            DIGCF_PRESENT = 0x00000002,
            DIGCF_ALLCLASSES = 0x00000004,
            DIGCF_PROFILE = 0x00000008,
            DIGCF_DEVICEINTERFACE = 0x00000010
        }

        /// <summary>
        /// SPDRP_* device registry properties of SetupDiGetDeviceRegistryProperty.
        /// </summary>
        public enum RegPropertyType : uint
        {
            SPDRP_DEVICEDESC = 0x00000000,
            SPDRP_HARDWAREID = 0x00000001,
            SPDRP_COMPATIBLEIDS = 0x00000002,
            SPDRP_CLASSGUID = 0x00000008,
            SPDRP_DRIVER = 0x00000009,
            SPDRP_FRIENDLYNAME = 0x0000000C
        }

        /// <summary>
        /// INSTALLFLAG_* flags of UpdateDriverForPlugAndPlayDevices and DiRollbackDriver.
        /// </summary>
        public enum InstallFlags : int
        {
            INSTALLFLAG_FORCE = 0x00000001
        }

        /// <summary>
        /// DIF_* class installer functions.
        /// </summary>
        public enum DiFunction : uint
        {
            PropertyChange = 0x00000012
        }

        /// <summary>
        /// DICS_FLAG_* scopes of a property change.
        /// </summary>
        public enum Scopes : uint
        {
            Global = 0x00000001
        }

        /// <summary>
        /// DICS_* state changes of a property change.
        /// </summary>
        public enum StateChangeAction : uint
        {
            Enable = 0x00000001
        }

        /// <summary>
        /// CM_LOCATE_DEVNODE_* flags of CM_Locate_DevNode.
        /// </summary>
        public enum CM_LOCATE_DEVNODE_FLAGS : int
        {
            CM_LOCATE_DEVNODE_NORMAL = 0x00000000
        }

        /// <summary>
        /// CONFIGRET results of the configuration manager.
        /// </summary>
        public enum CR_RESULTS : int
        {
            CR_SUCCESS = 0x00000000
        }

        #endregion

        #region Structures

        [StructLayout(LayoutKind.Sequential)]
        public struct SP_DEVINFO_DATA
        {
            public uint cbSize;
            public Guid ClassGuid;
            public uint DevInst;
            public IntPtr Reserved;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SP_DRVINFO_DATA
        {
            public int cbSize;
            public uint DriverType;
            public UIntPtr Reserved;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = LINE_LEN)]
            public string Description;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = LINE_LEN)]
            public string MfgName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = LINE_LEN)]
            public string ProviderName;
            public System.Runtime.InteropServices.ComTypes.FILETIME DriverDate;
            public long DriverVersion;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SP_DRVINFO_DETAIL_DATA
        {
            public int cbSize;
            public System.Runtime.InteropServices.ComTypes.FILETIME InstallDate;
            public int CompatIDsOffset;
            public int CompatIDsLength;
            public IntPtr Reserved;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = LINE_LEN)]
            public string SectionName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
            public string InfFileName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = LINE_LEN)]
            public string DrvDescription;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
            public string HardwareID;
        }

        /// <summary>
        /// The same detail record packed on byte boundaries, as the 32-bit setupapi of older
        /// Windows versions lays it out.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        public struct SP_DRVINFO_DETAIL_DATA_XP
        {
            public int cbSize;
            public System.Runtime.InteropServices.ComTypes.FILETIME InstallDate;
            public int CompatIDsOffset;
            public int CompatIDsLength;
            public IntPtr Reserved;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = LINE_LEN)]
            public string SectionName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
            public string InfFileName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = LINE_LEN)]
            public string DrvDescription;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
            public string HardwareID;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SP_DRVINSTALL_PARAMS
        {
            public int cbSize;
            public int Rank;
            public int Flags;
            public IntPtr PrivateData;
            public int Reserved;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SP_INF_SIGNER_INFO
        {
            public int cbSize;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
            public string CatalogFile;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
            public string DigitalSigner;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
            public string DigitalSignerVersion;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SP_ALTPLATFORM_INFO_V2
        {
            public int cbSize;
            public int Platform;
            public int MajorVersion;
            public int MinorVersion;
            public ushort ProcessorArchitecture;
            public ushort Flags;
            public int FirstValidatedMajorVersion;
            public int FirstValidatedMinorVersion;
        }

        /// <summary>
        /// SP_PROPCHANGE_PARAMS: the class install header (Size, DiFunction) followed by the
        /// property change itself.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct PropertyChangeParameters
        {
            public int Size;
            public DiFunction DiFunction;
            public StateChangeAction StateChange;
            public Scopes Scope;
            public int HwProfile;
        }

        /// <summary>
        /// Receives a device registry property as text.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct DATA_BUFFER
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
            public string Buffer;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct DEV_BROADCAST_HDR
        {
            public uint dbch_Size;
            public uint dbch_DeviceType;
            public uint dbch_Reserved;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct DEV_BROADCAST_DEVICEINTERFACE
        {
            public int dbcc_size;
            public int dbcc_devicetype;
            public int dbcc_reserved;
            public Guid dbcc_classguid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
            public string dbcc_name;
        }

        /// <summary>
        /// DEV_BROADCAST_DEVICEINTERFACE as a notification filter, with an empty name.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct DevBroadcastDeviceinterface
        {
            public int Size;
            public int DeviceType;
            public int Reserved;
            public Guid ClassGuid;
            public short Name;
        }

        #endregion

        #region setupapi.dll

        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr SetupDiGetClassDevs(ref Guid ClassGuid, IntPtr Enumerator, IntPtr hwndParent, ClassDevsFlags Flags);

        [DllImport("setupapi.dll", EntryPoint = "SetupDiGetClassDevs", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr SetupDiGetClassDevsWithEnum(ref Guid ClassGuid, string Enumerator, IntPtr hwndParent, ClassDevsFlags Flags);

        [DllImport("setupapi.dll", EntryPoint = "SetupDiGetClassDevs", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr SetupDiGetClassDevsWithoutEnum(ref Guid ClassGuid, IntPtr Enumerator, IntPtr hwndParent, ClassDevsFlags Flags);

        [DllImport("setupapi.dll", SetLastError = true)]
        public static extern IntPtr SetupDiCreateDeviceInfoList(IntPtr ClassGuid, IntPtr hwndParent);

        [DllImport("setupapi.dll", SetLastError = true)]
        public static extern IntPtr SetupDiEnumDeviceInfo(IntPtr DeviceInfoSet, int MemberIndex, ref SP_DEVINFO_DATA DeviceInfoData);

        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool SetupDiOpenDeviceInfo(IntPtr DeviceInfoSet, string DeviceInstanceId, IntPtr hwndParent, int OpenFlags, ref SP_DEVINFO_DATA DeviceInfoData);

        [DllImport("setupapi.dll", SetLastError = true)]
        public static extern bool SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);

        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr SetupDiClassNameFromGuid(ref Guid ClassGuid, StringBuilder ClassName, uint ClassNameSize, ref int RequiredSize);

        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool SetupDiGetDeviceInstanceId(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, StringBuilder DeviceInstanceId, int DeviceInstanceIdSize, out int RequiredSize);

        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool SetupDiGetDeviceRegistryProperty(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, RegPropertyType Property, IntPtr PropertyRegDataType, ref DATA_BUFFER PropertyBuffer, int PropertyBufferSize, int RequiredSize);

        [DllImport("setupapi.dll", SetLastError = true)]
        public static extern bool SetupDiBuildDriverInfoList(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, int DriverType);

        [DllImport("setupapi.dll", SetLastError = true)]
        public static extern bool SetupDiDestroyDriverInfoList(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, int DriverType);

        [DllImport("setupapi.dll", CharSet = CharSet.Unicode, EntryPoint = "SetupDiEnumDriverInfoW", SetLastError = true)]
        public static extern bool SetupDiEnumDriverInfo(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, int DriverType, int MemberIndex, ref SP_DRVINFO_DATA DriverInfoData);

        [DllImport("setupapi.dll", CharSet = CharSet.Unicode, EntryPoint = "SetupDiGetDriverInfoDetailW", SetLastError = true)]
        public static extern bool SetupDiGetDriverInfoDetail(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, ref SP_DRVINFO_DATA DriverInfoData, ref SP_DRVINFO_DETAIL_DATA DriverInfoDetailData, int DriverInfoDetailDataSize, ref IntPtr RequiredSize);

        [DllImport("setupapi.dll", CharSet = CharSet.Unicode, EntryPoint = "SetupDiGetDriverInfoDetailW", SetLastError = true)]
        public static extern bool SetupDiGetDriverInfoDetailXP(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, ref SP_DRVINFO_DATA DriverInfoData, ref SP_DRVINFO_DETAIL_DATA_XP DriverInfoDetailData, int DriverInfoDetailDataSize, ref IntPtr RequiredSize);

        [DllImport("setupapi.dll", CharSet = CharSet.Unicode, EntryPoint = "SetupDiGetDriverInstallParamsW", SetLastError = true)]
        public static extern bool SetupDiGetDriverInstallParams(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, ref SP_DRVINFO_DATA DriverInfoData, ref SP_DRVINSTALL_PARAMS DriverInstallParams);

        [DllImport("setupapi.dll", CharSet = CharSet.Unicode, EntryPoint = "SetupVerifyInfFileW", SetLastError = true)]
        public static extern bool SetupVerifyInfFile(string InfName, ref SP_ALTPLATFORM_INFO_V2 AltPlatformInfo, ref SP_INF_SIGNER_INFO InfSignerInfo);

        [DllImport("setupapi.dll", SetLastError = true)]
        public static extern bool SetupDiSetClassInstallParams(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, ref PropertyChangeParameters ClassInstallParams, int ClassInstallParamsSize);

        [DllImport("setupapi.dll", SetLastError = true)]
        public static extern bool SetupDiCallClassInstaller(DiFunction InstallFunction, IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData);

        [DllImport("setupapi.dll", SetLastError = true)]
        public static extern uint SetupDiLoadClassIcon(ref Guid ClassGuid, out IntPtr LargeIcon, out int MiniIconIndex);

        #endregion

        #region newdev.dll

        // DiRollbackDriver and DiUninstallDevice take the device data by pointer; "in" passes it
        // by reference while the callers hand it over without "ref".

        [DllImport("newdev.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool UpdateDriverForPlugAndPlayDevices(IntPtr hwndParent, string HardwareId, string FullInfPath, int InstallFlags, ref bool bRebootRequired);

        [DllImport("newdev.dll", EntryPoint = "DiRollbackDriver", SetLastError = true)]
        public static extern bool DiRollbackDriver32(IntPtr DeviceInfoSet, in SP_DEVINFO_DATA DeviceInfoData, IntPtr hwndParent, int Flags, out bool NeedReboot);

        [DllImport("newdev.dll", EntryPoint = "DiRollbackDriver", SetLastError = true)]
        public static extern bool DiRollbackDriver64(IntPtr DeviceInfoSet, in SP_DEVINFO_DATA DeviceInfoData, IntPtr hwndParent, int Flags, out bool NeedReboot);

        [DllImport("newdev.dll", EntryPoint = "DiUninstallDevice", SetLastError = true)]
        public static extern bool DiUninstallDevice32(IntPtr hwndParent, IntPtr DeviceInfoSet, in SP_DEVINFO_DATA DeviceInfoData, int Flags, out bool NeedReboot);

        [DllImport("newdev.dll", EntryPoint = "DiUninstallDevice", SetLastError = true)]
        public static extern bool DiUninstallDevice64(IntPtr hwndParent, IntPtr DeviceInfoSet, in SP_DEVINFO_DATA DeviceInfoData, int Flags, out bool NeedReboot);

        #endregion

        #region DIFxAPI.dll

        [DllImport("DIFxAPI.dll", EntryPoint = "DriverPackageInstallW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int DriverPackageInstall32(string DriverPackageInfPath, int Flags, IntPtr pInstallerInfo, out bool pNeedReboot);

        [DllImport("DIFxAPI.dll", EntryPoint = "DriverPackageInstallW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int DriverPackageInstall64(string DriverPackageInfPath, int Flags, IntPtr pInstallerInfo, out bool pNeedReboot);

        #endregion

        #region cfgmgr32.dll

        [DllImport("cfgmgr32.dll", SetLastError = true)]
        public static extern int CM_Get_DevNode_Status(out uint pulStatus, out uint pulProblemNumber, uint dnDevInst, int ulFlags);

        [DllImport("cfgmgr32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int CM_Locate_DevNode(ref int pdnDevInst, string pDeviceID, int ulFlags);

        [DllImport("cfgmgr32.dll", SetLastError = true)]
        public static extern int CM_Reenumerate_DevNode(int dnDevInst, int ulFlags);

        #endregion
    }
}
