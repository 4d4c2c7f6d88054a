/*
 * Builds the list of devices on the local machine through the SetupAPI device-installation
 * functions and registry reads, then merges it with the result of GetLatestDrivers and stores it
 * in the DriverList property. ScanDrivers walks the device information set by index and fills one
 * DriverInformation per device. It takes that data from the compatible-driver list, keeping the
 * entry with the newest date, or from the device's class registry key when that list is empty. It
 * adds a device only when it has driver data and FindMatchingDriverId returns -1. Ignore state and
 * some available-update fields are carried over from the previous DriverList by InstallId before
 * the list is replaced. The keep-awake timer is started at entry and stopped in the finally block,
 * the Pause flag and the worker's cancellation flag are polled once per device, and progress,
 * start and complete events are raised only when a worker is passed in.
 */
namespace BrileDor.DriverEngine
{
    using System;
    using System.Collections.Generic;
    using System.Dynamic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Management;
    using System.Windows;
    using System.Collections;
    using System.ComponentModel;
    using System.Data;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;
    using System.Text;
    using System.Threading;
    using System.Xml.Serialization;
    using Base;
    using Helper;
    using Microsoft.Win32;
    using BrileDor;
    using Utility;

    /// <summary>
    ///     This class uses native Windows methods to search for driver information on the local system.
    /// </summary>
    public partial class DriverClassLibrary
    {
        /// <summary>
        ///     Scans all drivers and retrieves the current versions.
        /// </summary>
        /// <returns>Returns a list of DriverInformation holding the driver information on the local system.</returns>
        public List<DriverInformation> ScanDrivers(ref BackgroundWorker workerThread)
        {
            // Stays Error unless GetLatestDrivers is reached and returns another code, so a
            // cancelled scan or a failure before that call reports Error to
            // RaiseScanCompleteEvent.
            var lSrvRtn = ServiceReturnCode.Error;
            // Set only when the worker requests cancellation; it skips GetLatestDrivers and the
            // list replacement, and it is passed to the completion event.
            var lCancelled = false;

            try
            {
                // Started before anything else because the finally block stops it on every exit
                // path, including the early null return when the device set cannot be opened.
                StartKeepAwakeTimer();
                ResetTrackProgress();
                ClearDriversFoundItems();
                GlobalObjects.AppLogger.WriteLogVerbose(BrileDor.Resources.DriverClassLibrary_ScanDrivers_ScanDrivers_, new object[] { });
                // Events are raised only when a worker is supplied; a null worker runs the same
                // scan without events, and cancellation can then never be requested.
                if (workerThread != null)
                {
                    RaiseScanStartEvent();
                }

                // A config value of 0 limits the set to devices present in the current hardware
                // profile; any other value lists every device of every class, including ones not
                // attached. Example: a value of 1 gives DIGCF_ALLCLASSES alone, so disconnected
                // devices are enumerated too and get their IsConnected value from
                // CM_Get_DevNode_Status.
                var classDevsFlags = (int)GlobalObjects.GetKeyFromConfig<int>(BrileDor.Resources.BrileDor_DriverEngine_DriverClassLibrary_ScanDrivers_EnableAllDevicesInFilteredList_) == 0
                                        ? SetupAPIDriver.ClassDevsFlags.DIGCF_ALLCLASSES | SetupAPIDriver.ClassDevsFlags.DIGCF_PRESENT | SetupAPIDriver.ClassDevsFlags.DIGCF_PROFILE
                                        : SetupAPIDriver.ClassDevsFlags.DIGCF_ALLCLASSES;

                // With DIGCF_ALLCLASSES the class GUID argument is ignored by SetupDiGetClassDevs,
                // so an empty GUID is passed.
                var nGuid = new Guid();
                var devInfoSet = SetupAPIDriver.SetupDiGetClassDevs(ref nGuid, IntPtr.Zero, IntPtr.Zero, classDevsFlags);
                // SetupDiGetClassDevs signals failure with INVALID_HANDLE_VALUE, which is -1 as a
                // 64-bit integer; the method then returns null without raising the complete event,
                // though the finally block still stops the keep-awake timer.
                if (devInfoSet.ToInt64() == -1L)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose(BrileDor.Resources.DriverClassLibrary_ScanDrivers_SetupDiGetClassDevs_returns_0____1_, new object[] { (-1).ToString() });
                    return null;
                }

                // Loop state: bMoreItems ends the walk when enumeration reports no item, and
                // lDriverId is the SetupDiEnumDeviceInfo index that also becomes DriverId. The
                // increment variable counts devices reported to progress, and driverList collects
                // this scan's results apart from the DriverList property.
                var bMoreItems = true;
                var lDriverId = 0;
                var increment = 0;
                var driverList = new List<DriverInformation>();

                while (bMoreItems)
                {
                    // Waits in 250 ms steps while Pause is set; cancellation is not checked until
                    // Pause clears, so a paused scan cannot be cancelled until it is resumed.
                    while (Pause)
                    {
                        Thread.Sleep(250);
                    }

                    // Checked once per device before enumeration; breaking here skips the index
                    // increment, and the device set is still released after the loop.
                    if (workerThread != null && workerThread.CancellationPending)
                    {
                        lCancelled = true;
                        GlobalObjects.AppLogger.WriteLogVerbose(BrileDor.Resources.Class1_ScanDrivers_Cancelled_by_user_, new object[] { });
                        workerThread.CancelAsync();
                        break;
                    }

                    try
                    {
                        // Each SetupAPI structure needs cbSize set to its marshalled size before
                        // the call, otherwise the API rejects the structure.
                        var deviceInfoData = new SetupAPIDriver.SP_DEVINFO_DATA();
                        deviceInfoData.cbSize = (UInt32)Marshal.SizeOf(deviceInfoData);

                        //SP_ALTPLATFORM_INFO_V2
                        var _Platform = new SetupAPIDriver.SP_ALTPLATFORM_INFO_V2();
                        // The platform and signer structures are created fresh for each device but
                        // shared by every compatible driver entry of that device, so a later
                        // SetupVerifyInfFile call overwrites the signer name left by an earlier
                        // one.
                        _Platform.cbSize = Marshal.SizeOf(_Platform);

                        var _SignerInfo = new SetupAPIDriver.SP_INF_SIGNER_INFO();
                        _SignerInfo.cbSize = Marshal.SizeOf(_SignerInfo);

                        // The result is compared with 1; any other value, whether from the first
                        // index past the end of the set or from a failure, takes the else branch
                        // and stops the loop.
                        var lErr = SetupAPIDriver.SetupDiEnumDeviceInfo(devInfoSet, lDriverId, ref deviceInfoData);
                        if (lErr.ToInt32() == 1)
                        {
                            // The class name buffer holds 260 characters; neither the return value
                            // nor the required size is checked, so a failed lookup leaves an empty
                            // name that the fallback category below replaces.
                            var guidString = new StringBuilder(260);
                            var sz = 0;

                            lErr = SetupAPIDriver.SetupDiClassNameFromGuid(ref deviceInfoData.ClassGuid, guidString, 260u, ref sz);

                            var categoryName = guidString.ToString();
                            // Devices whose class name contains this text, compared
                            // case-sensitively, are skipped entirely: no entry and no progress
                            // step, though the index still advances.
                            if (!categoryName.ToString().Contains("JALVEMEX"))
                            {
                                // One DriverInformation per device; it is discarded unless
                                // hasDriver ends up true and FindMatchingDriverId returns -1 for
                                // it.
                                var driver = new DriverInformation();
                                // DriverKey is appended to the class registry path for every
                                // class-key read below; an empty key makes the registry-only
                                // branch unreachable.
                                driver.DriverKey = GetDeviceRegistryProperty(devInfoSet, ref deviceInfoData, SetupAPIDriver.RegPropertyType.SPDRP_DRIVER);
                                driver.DriverName = GetDeviceRegistryProperty(devInfoSet, ref deviceInfoData, SetupAPIDriver.RegPropertyType.SPDRP_FRIENDLYNAME);

                                // Name fallback chain: friendly name first, then the device
                                // description, then the localized resource string.
                                if (string.IsNullOrEmpty(driver.DriverName))
                                {
                                    driver.DriverName = GetDeviceRegistryProperty(devInfoSet, ref deviceInfoData, SetupAPIDriver.RegPropertyType.SPDRP_DEVICEDESC);
                                }

                                if (string.IsNullOrEmpty(driver.DriverName))
                                {
                                    driver.DriverName = StringLoader.GetString(BrileDor.Resources.DriverClassLibrary_ScanDrivers_n_a_);
                                }

                                // The instance ID buffer is fixed at 256 characters; requiredSize
                                // is returned but not used, and the call's result is not checked.
                                var nodeIdcCapacity = 256;
                                int requiredSize;
                                var nodeId = new StringBuilder(nodeIdcCapacity);
                                SetupAPIDriver.SetupDiGetDeviceInstanceId(devInfoSet, ref deviceInfoData, nodeId, nodeIdcCapacity, out requiredSize);
                                // InstallId is what the merge step uses to match this device with
                                // entries of the previous DriverList, and it is appended to the
                                // Enum registry path to read the ID lists.
                                driver.InstallId = nodeId.ToString();
                                driver.ClassGUID = GetDeviceRegistryProperty(devInfoSet, ref deviceInfoData, SetupAPIDriver.RegPropertyType.SPDRP_CLASSGUID);
                                driver.CategoryName = categoryName;

                                // Empty class names, including those left by a failed class-name
                                // lookup, fall back to the resource category string that the
                                // recommendation walk later compares against.
                                if (string.IsNullOrEmpty(driver.CategoryName))
                                {
                                    driver.CategoryName = StringLoader.GetString(BrileDor.Resources.DriverClassLibrary_ScanDrivers_Other_hardware_devices_);
                                }


                                uint status, problems;
                                // IsConnected is false only when the configuration manager reports
                                // CR_NO_SUCH_DEVINST; any other result, including other errors,
                                // counts as connected. The problem code goes into nodeStatus and
                                // the status flags are dropped.
                                driver.IsConnected = SetupAPIDriver.CM_Get_DevNode_Status(out status, out problems, deviceInfoData.DevInst, 0) != CR_NO_SUCH_DEVINST;
                                driver.nodeStatus = (int)problems;

                                // hasDriver decides whether the device is kept. It becomes true
                                // when a compatible entry passes the date check, when the
                                // registry-only branch runs, or in the category special case
                                // further down.
                                var hasDriver = false;
                                // Builds the compatible-driver list for this device; if the build
                                // fails, the device can only be kept through the category special
                                // case after this block.
                                if (SetupAPIDriver.SetupDiBuildDriverInfoList(devInfoSet, ref deviceInfoData, SetupAPIDriver.SPDIT_COMPATDRIVER))
                                {
                                    // One SP_DRVINFO_DATA is reused across the enumeration;
                                    // SetupDiEnumDriverInfo refills it for each index until it
                                    // returns false.
                                    var driverInfoData = new SetupAPIDriver.SP_DRVINFO_DATA();
                                    driverInfoData.cbSize = Marshal.SizeOf(driverInfoData);

                                    // isInstalled becomes true as soon as any entry is enumerated,
                                    // even if each entry is then skipped, so the registry-only
                                    // branch runs only for devices whose compatible list is empty.
                                    var isInstalled = false;
                                    for (var i = 0; SetupAPIDriver.SetupDiEnumDriverInfo(devInfoSet, ref deviceInfoData, SetupAPIDriver.SPDIT_COMPATDRIVER, i, ref driverInfoData); i++)
                                    {
                                        //check if the driver is installed
                                        isInstalled = true;

                                        // The fixed-size detail structure is passed with its own
                                        // size as the buffer size; requiredDataItems receives the
                                        // size the API needed, and the return value is not
                                        // checked.
                                        var driverInfoDataDetail = new SetupAPIDriver.SP_DRVINFO_DETAIL_DATA();
                                        driverInfoDataDetail.cbSize = Marshal.SizeOf(driverInfoDataDetail);

                                        var requiredDataItems = new IntPtr(0);
                                        SetupAPIDriver.SetupDiGetDriverInfoDetail(devInfoSet, ref deviceInfoData, ref driverInfoData, ref driverInfoDataDetail, driverInfoDataDetail.cbSize, ref requiredDataItems);

                                        var drvDesc = driverInfoDataDetail.DrvDescription;
                                        var infFile = driverInfoDataDetail.InfFileName;
                                        var infSection = driverInfoDataDetail.SectionName;

                                        // When the first detail query yields an empty INF name,
                                        // the query is repeated with the SP_DRVINFO_DETAIL_DATA_XP
                                        // structure, and description, INF file and section are all
                                        // taken from that second result instead.
                                        if (infFile == string.Empty)
                                        {
                                            var driverInfoDataDetailXp = new SetupAPIDriver.SP_DRVINFO_DETAIL_DATA_XP();
                                            driverInfoDataDetailXp.cbSize = Marshal.SizeOf(driverInfoDataDetailXp);
                                            SetupAPIDriver.SetupDiGetDriverInfoDetailXP(devInfoSet, ref deviceInfoData, ref driverInfoData, ref driverInfoDataDetailXp, driverInfoDataDetailXp.cbSize, ref requiredDataItems);

                                            drvDesc = driverInfoDataDetailXp.DrvDescription;
                                            infFile = driverInfoDataDetailXp.InfFileName;
                                            infSection = driverInfoDataDetailXp.SectionName;
                                        }

                                        //to account for any changes to driver name between database and this
                                        if ((i > 0 && String.Compare(driver.DriverName, drvDesc, true) != 0)) continue;

                                        // The name check above never skips the first entry; later
                                        // entries pass it only when their description matches
                                        // DriverName ignoring case. Entries whose INF path is
                                        // empty or does not exist on disk are skipped here.
                                        var fileName = infFile;
                                        if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName)) continue;

                                        // Registry.GetValue needs a full key path that begins with
                                        // a root hive name; with a null default it returns null
                                        // both when the key is missing and when the value is
                                        // missing, and the null checks below rely on that.
                                        var regInstallDateStr = Path.Combine(BrileDor.Resources.DriverClassLibrary_ScanDrivers_SYSTEM_CurrentControlSet_Control_Class_, driver.DriverKey);

                                        // When this value is present and is not already part of
                                        // the INF path, the path is rebuilt as that value inside
                                        // the directory GetDirectoryPath(17) returns. Example: an
                                        // INF path ending in a.inf and a value of b.inf give that
                                        // directory plus b.inf, while a value of a.inf leaves the
                                        // path unchanged.
                                        var nodeVal = Registry.GetValue(regInstallDateStr, BrileDor.Resources.DriverClassLibrary_ScanDrivers__ServiceName_, null);
                                        if (nodeVal != null)
                                        {
                                            var shortFileName = nodeVal.ToString();
                                            if (!fileName.Contains(shortFileName))
                                            {
                                                fileName = Path.Combine(oDriverHelper.GetDirectoryPath(17), shortFileName);
                                            }
                                        }

                                        DateTime date;
                                        var nodeKey = string.Empty;
                                        // The date comes from a registry value parsed with the
                                        // resource short-date pattern when present, otherwise from
                                        // the INF file through InfFileParser.GetInfDateVer. A
                                        // registry value that does not parse throws, and the
                                        // per-device catch logs the exception and drops this
                                        // device.
                                        nodeVal = Registry.GetValue(regInstallDateStr, BrileDor.Resources.DriverClassLibrary_ScanDrivers__AutoSelectAll_, null);
                                        if (nodeVal != null)
                                        {
                                            date =
                                                Convert.ToDateTime(
                                                    nodeVal,
                                                    new DateTimeFormatInfo { ShortDatePattern = BrileDor.Resources.Class1_PopulateInstalledDriversFromRegKey_M_d_yyyy });
                                        }
                                        else
                                        {
                                            date = InfFileParser.GetInfDateVer(fileName, ref nodeKey);
                                        }

                                        // The version likewise prefers the registry value and only
                                        // otherwise formats SP_DRVINFO_DATA.DriverVersion through
                                        // oDriverHelper.GetVersion.
                                        var version = string.Empty;
                                        nodeVal = Registry.GetValue(regInstallDateStr, BrileDor.Resources.DriverClassLibrary_ScanDrivers__DeduplicationChoice_, null);
                                        if (nodeVal != null)
                                        {
                                            version = nodeVal.ToString();
                                        }
                                        else
                                        {
                                            version = oDriverHelper.GetVersion(driverInfoData.DriverVersion).ToString();
                                        }


                                        // Keeps the newest entry: an entry whose date is not
                                        // earlier than the current InstalledDate overwrites all
                                        // installed fields. Because the test is <=, entries dated
                                        // D1 then D2 with D2 later leave D2's values, and two
                                        // entries both dated D leave the second one's. When the
                                        // registry date exists, every entry reads the same date,
                                        // so the last entry that passes the checks above wins.
                                        if (driver.InstalledDate <= date)
                                        {
                                            driver.InstalledDate = date;
                                            driver.InstalledVersion = version;
                                            driver.InstalledInf = fileName;
                                            driver.InstalledInfSection = infSection;

                                            // The publisher prefers the registry value read here
                                            // and falls back to the entry's ProviderName.
                                            var nodeProvider = Registry.GetValue(regInstallDateStr, BrileDor.Resources.DriverClassLibrary_ScanDrivers__Port_, null);
                                            if (nodeProvider != null)
                                            {
                                                driver.InstalledPublisher = nodeProvider.ToString();
                                            }
                                            else
                                            {
                                                driver.InstalledPublisher = driverInfoData.ProviderName;
                                            }

                                            // Both ID lists are cleared and reloaded from the
                                            // device's Enum key each time an entry wins, so they
                                            // do not accumulate across entries. The casts expect
                                            // multi-string values, and a value of another type
                                            // throws into the per-device catch.
                                            driver.HardwareIds.Clear();
                                            driver.CompatibleIds.Clear();
                                            var regInstallDevice = Path.Combine(BrileDor.Resources.Class1_DownloadDriverCABGivenID_SYSTEM_CurrentControlSet_Enum_, driver.InstallId);
                                            if (Registry.GetValue(regInstallDevice, BrileDor.Resources.Class1_PopulateInstalledDriversFromRegKeys_HardwareID, null) != null)
                                            {
                                                driver.HardwareIds.AddRange((string[])Registry.GetValue(regInstallDevice, BrileDor.Resources.Class1_PopulateInstalledDriversFromRegKeys_HardwareID, null));
                                            }

                                            if (Registry.GetValue(regInstallDevice, BrileDor.Resources.DriverClassLibrary_ScanDrivers_CompatibleIDs, null) != null)
                                            {
                                                driver.CompatibleIds.AddRange((string[])Registry.GetValue(regInstallDevice, BrileDor.Resources.DriverClassLibrary_ScanDrivers_CompatibleIDs, null));
                                            }


                                            // Rank and Flags are read from this entry's install
                                            // parameters; the call's result is not checked.
                                            var driverInstallParams = new SetupAPIDriver.SP_DRVINSTALL_PARAMS();
                                            driverInstallParams.cbSize = Marshal.SizeOf(driverInstallParams);

                                            SetupAPIDriver.SetupDiGetDriverInstallParams(devInfoSet, ref deviceInfoData, ref driverInfoData, ref driverInstallParams);
                                            // The rank is formatted with the resource format
                                            // string and then cut to its last six characters.
                                            // Example: a seven-character result such as 1234567
                                            // becomes 234567, and shorter results are kept as they
                                            // are.
                                            driver.InstalledRank = driverInstallParams.Rank.ToString(BrileDor.Resources.DriverClassLibrary_ScanDrivers_D6);
                                            if (driver.InstalledRank.Length > 6)
                                            {
                                                driver.InstalledRank = driver.InstalledRank.Substring(driver.InstalledRank.Length - 6);
                                            }

                                            // If SetupVerifyInfFile succeeds, the INF counts as
                                            // signed when a signer name was returned; if it fails,
                                            // the DNF_INF_IS_SIGNED bit of the install flags
                                            // decides.
                                            driver.IsInstalledSigned = SetupAPIDriver.SetupVerifyInfFile(fileName, ref _Platform, ref _SignerInfo) ? !string.IsNullOrEmpty(_SignerInfo.DigitalSigner) : (driverInstallParams.Flags & DNF_INF_IS_SIGNED) != 0;
                                            hasDriver = true;
                                        }
                                    }

                                    // Registry-only path, reached when the compatible list was
                                    // built but held no entries and the device has a software key.
                                    // Each field is set only if its registry value exists, so
                                    // missing values leave whatever DriverInformation already
                                    // holds.
                                    if ((!isInstalled) && (!string.IsNullOrEmpty(driver.DriverKey)))
                                    {
                                        GlobalObjects.AppLogger.WriteLogVerbose(BrileDor.Resources.NewDriverOnly, new object[] { });

                                        GlobalObjects.AppLogger.WriteLogVerbose(BrileDor.Resources.Class1_ScanDrivers_Selecting_SYSTEM_CurrentControlSet_Control_Class_For_Registry_Read_, new object[] { driver.DriverKey });

                                        // Same class key path as in the entry loop; here the date
                                        // has no INF-file fallback, so InstalledDate is left as it
                                        // is when the registry value is absent.
                                        var regInstallDateStr = Path.Combine(BrileDor.Resources.DriverClassLibrary_ScanDrivers_SYSTEM_CurrentControlSet_Control_Class_, driver.DriverKey);

                                        string nodeKey = string.Empty;
                                        var nodeVal = Registry.GetValue(regInstallDateStr, BrileDor.Resources.DriverClassLibrary_ScanDrivers__AutoSelectAll_, null);
                                        if (nodeVal != null)
                                        {
                                            driver.InstalledDate = Convert.ToDateTime(
                                                nodeVal,
                                                new DateTimeFormatInfo { ShortDatePattern = BrileDor.Resources.Class1_PopulateInstalledDriversFromRegKey_M_d_yyyy });
                                        }

                                        // InstalledVersion is read from a single registry value.
                                        nodeVal = Registry.GetValue(regInstallDateStr, BrileDor.Resources.DriverClassLibrary_ScanDrivers__DeduplicationChoice_, null);
                                        if (nodeVal != null)
                                        {
                                            driver.InstalledVersion = nodeVal.ToString();
                                        }

                                        // The INF path is built from the registry value inside the
                                        // GetDirectoryPath(17) directory, without the
                                        // file-existence check that the entry loop applies.
                                        nodeVal = Registry.GetValue(regInstallDateStr, BrileDor.Resources.DriverClassLibrary_ScanDrivers__ServiceName_, null);
                                        if (nodeVal != null)
                                        {
                                            driver.InstalledInf = Path.Combine(oDriverHelper.GetDirectoryPath(17), nodeVal.ToString());
                                        }

                                        nodeVal = Registry.GetValue(regInstallDateStr, BrileDor.Resources.DriverClassLibrary_ScanDrivers__Port_, null);
                                        if (nodeVal != null)
                                        {
                                            driver.InstalledPublisher = nodeVal.ToString();
                                        }

                                        // This value is only written to the log.
                                        nodeVal = Registry.GetValue(regInstallDateStr, BrileDor.Resources.DriverClassLibrary_ScanDrivers_MatchingDeviceId, null);
                                        if (nodeVal != null)
                                        {
                                            GlobalObjects.AppLogger.WriteLogVerbose(string.Format("MATCHING DEVICE ID : {0}", nodeVal));
                                        }

                                        // The result of SetupVerifyInfFile is not used; the signed
                                        // status depends only on whether a signer name was filled
                                        // in.
                                        SetupAPIDriver.SetupVerifyInfFile(driver.InstalledInf, ref _Platform, ref _SignerInfo);
                                        driver.IsInstalledSigned = !string.IsNullOrEmpty(_SignerInfo.DigitalSigner);


                                        // The Enum path here comes from a different resource entry
                                        // than the one used in the entry loop; the lists are
                                        // cleared before loading, so only registry IDs remain.
                                        var regInstallDevice = Path.Combine(BrileDor.Resources.Class1_DownloadDriverCABFromGuid_SYSTEM_CurrentControlSet_Enum_, driver.InstallId);
                                        driver.HardwareIds.Clear();
                                        if (Registry.GetValue(regInstallDevice, BrileDor.Resources.Class1_PopulateInstalledDriversFromRegKeys_HardwareID, null) != null)
                                        {
                                            driver.HardwareIds.AddRange((string[])Registry.GetValue(regInstallDevice, BrileDor.Resources.Class1_PopulateInstalledDriversFromRegKeys_HardwareID, null));
                                        }

                                        driver.CompatibleIds.Clear();
                                        if (Registry.GetValue(regInstallDevice, BrileDor.Resources.DriverClassLibrary_ScanDrivers_CompatibleIDs, null) != null)
                                        {
                                            driver.CompatibleIds.AddRange((string[])Registry.GetValue(regInstallDevice, BrileDor.Resources.DriverClassLibrary_ScanDrivers_CompatibleIDs, null));
                                        }

                                        // Any device reaching this branch is kept, whether or not
                                        // its registry values were found.
                                        hasDriver = true;
                                    }
                                }

                                // Fallback for devices whose list is still empty: the SetupAPI
                                // hardware ID property is added as one element, in whatever
                                // single-string form GetDeviceRegistryProperty returns, and an
                                // empty result adds nothing.
                                if (driver.HardwareIds.Count == 0)
                                {
                                    var hardwareId = GetDeviceRegistryProperty(devInfoSet, ref deviceInfoData, SetupAPIDriver.RegPropertyType.SPDRP_HARDWAREID);
                                    if (hardwareId != string.Empty)
                                    {
                                        driver.HardwareIds.Add(hardwareId);
                                    }
                                }

                                // The same fallback for compatible IDs.
                                if (driver.CompatibleIds.Count == 0)
                                {
                                    var compatIds = GetDeviceRegistryProperty(devInfoSet, ref deviceInfoData, SetupAPIDriver.RegPropertyType.SPDRP_COMPATIBLEIDS);
                                    if (compatIds != string.Empty)
                                    {
                                        driver.CompatibleIds.Add(compatIds);
                                    }
                                }

                                //Try to use any hardware or compatible ids as a last resort for ZenleRen drives.
                                if ((driver.CategoryName == StringLoader.GetString(BrileDor.Resources.DriverClassLibrary_ScanDrivers_ZenleRen_Drivers)) && (hasDriver == false) && (driver.HardwareIds.Count > 0))
                                {
                                    // Runs only for the category named by the resource string,
                                    // when no driver was found and at least one hardware ID
                                    // exists. The registry IDs are appended to the IDs already
                                    // present without clearing them, and setting hasDriver keeps
                                    // the device.
                                    var regInstallDevice = Path.Combine(BrileDor.Resources.Class1_DownloadDriverCABGivenID_SYSTEM_CurrentControlSet_Enum_, driver.InstallId);
                                    if (Registry.GetValue(regInstallDevice, BrileDor.Resources.Class1_PopulateInstalledDriversFromRegKeys_HardwareID, null) != null)
                                    {
                                        driver.HardwareIds.AddRange((string[])Registry.GetValue(regInstallDevice, BrileDor.Resources.Class1_PopulateInstalledDriversFromRegKeys_HardwareID, null));
                                    }

                                    if (Registry.GetValue(regInstallDevice, BrileDor.Resources.DriverClassLibrary_ScanDrivers_CompatibleIDs, null) != null)
                                    {
                                        driver.CompatibleIds.AddRange((string[])Registry.GetValue(regInstallDevice, BrileDor.Resources.DriverClassLibrary_ScanDrivers_CompatibleIDs, null));
                                    }

                                    hasDriver = true;
                                }

                                // Devices without driver data, and devices FindMatchingDriverId
                                // reports as already present, are not added.
                                if (hasDriver && FindMatchingDriverId(driverList, driver) == -1)
                                {
                                    // DriverId is the device's index in the SetupAPI set, so the
                                    // IDs have gaps where devices were skipped. Example: devices
                                    // at indexes 0 to 3 with index 2 skipped get DriverIds 0, 1
                                    // and 3.
                                    driver.DriverId = lDriverId;
                                    driverList.Add(driver);

                                    if (workerThread != null)
                                    {
                                        // The total passed here comes from the DriverList
                                        // property, not the local driverList; DriverList is only
                                        // replaced after GetLatestDrivers succeeds.
                                        OnTrackProgress(++increment, DriverList.Count, driver.DriverName);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // This is the only place bMoreItems is cleared, so only a failed
                            // device enumeration or a cancellation ends the walk.
                            bMoreItems = false;
                            SetupAPIDriver.SetupDiDestroyDriverInfoList(devInfoSet, ref deviceInfoData, SetupAPIDriver.SPDIT_COMPATDRIVER);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure for one device is logged, and the loop moves on to the next
                        // index because the increment below sits outside this try.
                        GlobalObjects.AppLogger.LogException(BrileDor.Resources.BrileDor_DriverEngine_DriverClassLibrary_ScanDrivers_PopulateInstalledDriversFromRegKeys__ex, ex);
                    }

                    // Advanced after both success and failure; only the cancellation break leaves
                    // the loop without it.
                    lDriverId++;
                }

                // Released once after the loop, whether the loop ended by cancellation or by
                // reaching the end of the set.
                SetupAPIDriver.SetupDiDestroyDeviceInfoList(devInfoSet);
                GlobalObjects.AppLogger.WriteLogVerbose(BrileDor.Resources.Class1_ScanDrivers_Number_of_installed_devices__0_, new object[] { lDriverId });
                if (workerThread != null)
                {
                    // Final progress call with the last flag set, reporting the size of the local
                    // list.
                    OnTrackProgress(0, driverList.Count(), string.Empty, true);
                }

                if (!lCancelled)
                {
                    try
                    {
                        // GetLatestDrivers can change driverList through the ref parameter. Only a
                        // Success result leads to merging and saving; any other code leaves
                        // DriverList untouched and is reported by the complete event.
                        lSrvRtn = GetLatestDrivers(ref driverList, ref workerThread);

                        if (lSrvRtn == ServiceReturnCode.Success)
                        {
                            // get the ignored LIST
                            var idxList = DriverList.Where(_ => _.IsIgnored == true).ToList();
                            var md5List = DriverList.Where(_ => _.IsIgnored == true).Select(_ => new {IID = _.InstallId, ExcludedMd5 = _.Md5}).ToList();
                            var sigList = DriverList.Where(_ => _.IsIgnored == true).Select(_ => new { DriverName = _.DriverName, LastUpdateDate = _.LastUpdateDate, AvailableDate = _.AvailableDate, InstallId = _.InstallId, AvailablePublisher = _.AvailablePublisher }).ToList();

                            // save the new driver information here and also transfer the driver ignore status back to the list
                            // first backup and save the LIST
                            DriverList = driverList;

                            // For each ignored old item with a matching InstallId, the new item is
                            // marked ignored again and its available-update fields are overwritten
                            // with the old values, so ignored devices keep the update data they
                            // had in the previous list. Only the first match per InstallId is
                            // updated.
                            foreach (var di in idxList)
                            {
                                var drvItem = DriverList.FirstOrDefault(_ => _.InstallId == di.InstallId);
                                if (drvItem != null)
                                {
                                    drvItem.IsIgnored = true;
                                    drvItem.AvailableDate = di.AvailableDate;
                                    drvItem.AvailableVersion = di.AvailableVersion;
                                    drvItem.AvailablePublisher = di.AvailablePublisher;
                                    drvItem.AvailableInf = di.AvailableInf;
                                    drvItem.AvailableCatFile = di.AvailableCatFile;
                                    drvItem.AvailableRank = di.AvailableRank;
                                    drvItem.AvailableHardwareId = di.AvailableHardwareId;
                                    drvItem.Url = di.Url;
                                    drvItem.Md5 = di.Md5;
                                    // AgeDifference is recomputed from the old item's two dates,
                                    // not from the new item's InstalledDate.
                                    drvItem.AgeDifference = di.AvailableDate - di.InstalledDate;
                                    drvItem.IsOutdated = di.IsOutdated;
                                    drvItem.bTrustedPublisher = di.bTrustedPublisher;
                                    drvItem.LastUpdateDate = di.LastUpdateDate;
                                }
                            }

                            // Each ignored InstallId is compared again by Md5. ExcludedMd5 is set
                            // when the current Md5 equals the old one ignoring case, or when the
                            // current Md5 is empty and the old one is not. Example: an old value
                            // of ABC matches a current abc, and a current null with an old ABC
                            // also sets it. The log line prints the whole list count on each pass.
                            foreach (var di in md5List)
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose(string.Format("Temp Driver List INSTALLID Ignored counter : {0}", md5List.Count));
                                DriverInformation driverI = DriverList.FirstOrDefault(_ => _.InstallId == di.IID);
                                if (driverI != null)
                                {
                                    GlobalObjects.AppLogger.WriteLogVerbose(string.Format("FOUND DRIVER NAME : {0}", driverI.DriverName));
                                    GlobalObjects.AppLogger.WriteLogVerbose(string.Format("FOUND DRIVER INSTALLID : {0}", driverI.InstallId));
                                    if (string.Compare(driverI.Md5, di.ExcludedMd5, true) == 0 || 
                                        (string.IsNullOrEmpty(driverI.Md5) && !string.IsNullOrEmpty(di.ExcludedMd5)))
                                    {
                                        driverI.ExcludedMd5 = di.ExcludedMd5;
                                        GlobalObjects.AppLogger.WriteLogVerbose(string.Format("No new update for this ignored file NOT REMOVED FROM LIST!!!"));
                                    }
                                }
                            }

                        // The list is sorted by AgeDifference descending, then by name.
                        // Enumerable.All stops at the first element for which the lambda returns
                        // false, so the elements after it are not visited and get no
                        // Recommendation from this pass; the call is made for the logging and
                        // field assignments inside the lambda.
                        DriverList.OrderByDescending(_ => _.AgeDifference).ThenBy(_ => _.DriverName).All(_ =>
                                                                                                   {
                                                                                                       GlobalObjects
                                                                                                           .AppLogger
                                                                                                           .WriteLogVerbose(
                                                                                                               string
                                                                                                                   .Format(
                                                                                                                       BrileDor
                                                                                                                           .Resources
                                                                                                                           .Class1_PopulateInstalledDriversFromRegKeys_DriverCompare0,
                                                                                                                       _.DriverName,
                                                                                                                       _.InstalledDate,
                                                                                                                       _.AvailableDate));

                                                                                                       // An installed date earlier than the available date
                                                                                                       // leaves the item unchanged, and the walk continues.
                                                                                                       if (
                                                                                                           Comparer<
                                                                                                               DateTime>
                                                                                                               .Default
                                                                                                               .Compare(
                                                                                                                   _.InstalledDate,
                                                                                                                   _.
                                                                                                                       AvailableDate) <
                                                                                                           0)
                                                                                                           return
                                                                                                               true;
                                                                                                       // An installed date later than the available date
                                                                                                       // stops the walk here.
                                                                                                       if (
                                                                                                           Comparer<
                                                                                                               DateTime>
                                                                                                               .Default
                                                                                                               .Compare(
                                                                                                                   _.InstalledDate,
                                                                                                                   _.
                                                                                                                       AvailableDate) >
                                                                                                           0)
                                                                                                           return
                                                                                                               false;

                                                                                                       // Only items with equal dates reach the version
                                                                                                       // comparison.
                                                                                                       GlobalObjects
                                                                                                           .AppLogger
                                                                                                           .WriteLogVerbose(
                                                                                                               BrileDor
                                                                                                                   .Resources
                                                                                                                   .Class1_PopulateInstalledDriversFromRegKeys_Running_the_Driver_Compare_);

                                                                                                       if (
                                                                                                           string.Compare(
                                                                                                               _.
                                                                                                                   InstalledVersion,
                                                                                                               _.
                                                                                                                   AvailableVersion,
                                                                                                               true) !=
                                                                                                           0)
                                                                                                       {
                                                                                                           if (
                                                                                                               !string.
                                                                                                                    IsNullOrEmpty(
                                                                                                                        _
                                                                                                                            .
                                                                                                                            InstalledVersion) &&
                                                                                                               !string.
                                                                                                                    IsNullOrEmpty(
                                                                                                                        _
                                                                                                                            .
                                                                                                                            AvailableVersion))
                                                                                                           {
                                                                                                               if (
                                                                                                                   Comparer
                                                                                                                       <
                                                                                                                           string
                                                                                                                       >.
                                                                                                                       Default
                                                                                                                       .
                                                                                                                       Compare(
                                                                                                                           _
                                                                                                                               .
                                                                                                                               InstalledVersion
                                                                                                                               .ToLower(),
                                                                                                                           _
                                                                                                                               .
                                                                                                                               AvailableVersion
                                                                                                                               .ToLower()) ==
                                                                                                                   0)
                                                                                                               {
                                                                                                                   // For the resource "other hardware devices"
                                                                                                                   // category, a version match stops the walk without
                                                                                                                   // setting a recommendation; other categories fall
                                                                                                                   // through.
                                                                                                                   if (
                                                                                                                       _.CategoryName ==
                                                                                                                       StringLoader
                                                                                                                           .GetString(
                                                                                                                               BrileDor.Resources.DriverClassLibrary_ScanDrivers_Other_hardware_devices_))
                                                                                                                   {
                                                                                                                       // Return if first is othe rdevice and version number the same
                                                                                                                       return false;
                                                                                                                   }
                                                                                                               }
                                                                                                               else
                                                                                                           // try brute force match
                                                                                                               if (
                                                                                                                   _.
                                                                                                                       AvailableVersion.ToLower()
                                                                                                                   .Replace(".", "")
                                                                                                                   .Contains(
                                                                                                                       _.
                                                                                                                           InstalledVersion.ToLower
                                                                                                                           ()
                                                                                                                           .Replace(".", ""))
                                                                                                                   ||
                                                                                                                   _
                                                                                                                       .
                                                                                                                       InstalledVersion
                                                                                                                       .ToLower()
                                                                                                                       .Replace(
                                                                                                                           ".",
                                                                                                                           "")
                                                                                                                       .Contains(
                                                                                                                           _.
                                                                                                                               AvailableVersion
                                                                                                                               .ToLower
                                                                                                                               ()
                                                                                                                               .Replace(
                                                                                                                                   ".", "")
                                                                                                               ))
                                                                                                               {
                                                                                                                   // The same stop as for the exact match, here for the
                                                                                                                   // dot-stripped containment match.
                                                                                                                   if (
                                                                                                                       _.CategoryName ==
                                                                                                                       StringLoader
                                                                                                                           .GetString(
                                                                                                                               BrileDor.Resources.DriverClassLibrary_ScanDrivers_Other_hardware_devices_))
                                                                                                                   {
                                                                                                                       // Return if first is othe rdevice and version number the same
                                                                                                                       return
                                                                                                                           false;
                                                                                                                   }
                                                                                                               }
                                                                                                           }
                                                                                                       }

                                                                                                       // Items reaching this point get the same text in
                                                                                                       // Recommendation and CleanRecommendation: two
                                                                                                       // resource strings with the installed version
                                                                                                       // between them.
                                                                                                       var retVal =
                                                                                                           BrileDor
                                                                                                               .Resources
                                                                                                               .Class1_PopulateInstalledDriversFromRegKeys_REJECTED_THE_INSTALLED_VERSION_IS_CLASSIFIED__ +
                                                                                                           _.InstalledVersion +
                                                                                                           BrileDor.Resources.
                                                                                                           Class1_PopulateInstalledDriversFromRegKeys_SEE_UPDATE_CANDIDATES_;
                                                                                                       _.Recommendation =
                                                                                                           retVal;
                                                                                                       _.CleanRecommendation =
                                                                                                           retVal;

                                                                                                       // Special case Other HID-compliant
                                                                                                       if (
                                                                                                           _.DriverName ==
                                                                                                           BrileDor
                                                                                                               .Resources
                                                                                                               .Class1_PopulateInstalledDriversFromRegKeys_Other_HIDcompliant_)
                                                                                                       {
                                                                                                           // For the HID name in the resource, the walk
                                                                                                           // continues only when bTrustedPublisher is true.
                                                                                                           return _
                                                                                                               .bTrustedPublisher;
                                                                                                       }

                                                                                                       // Special Home/Personal case
                                                                                                       if (_.VendorName !=
                                                                                                           null &&
                                                                                                           (_.VendorName.Contains
                                                                                                                ("Microsoft") ||
                                                                                                            _.VendorName.Contains
                                                                                                                (StringLoader
                                                                                                                     .GetString(
                                                                                                                         BrileDor.Resources.DriverClassLibrary_ScanDrivers_ZenleRen)))
                                                                                                           &&
                                                                                                           !_.InstalledInf.
                                                                                                               Contains
                                                                                                                ("user"))
                                                                                                           return _
                                                                                                               .bTrustedPublisher;

                                                                                                       // Reached when neither special case returned: the
                                                                                                       // name differs from the HID resource string, and
                                                                                                       // VendorName is null, contains neither vendor
                                                                                                       // string, or InstalledInf contains "user". The item
                                                                                                       // is logged and the walk continues.
                                                                                                       GlobalObjects
                                                                                                           .AppLogger
                                                                                                           .WriteLogVerbose(
                                                                                                               string
                                                                                                                   .Format(
                                                                                                                       BrileDor
                                                                                                                           .Resources
                                                                                                                           .Class1_PopulateInstalledDriversFromRegKeys_DriverCompare1,
                                                                                                                       _.DriverName,
                                                                                                                       _.InstalledVersion,
                                                                                                                       _.AvailableVersion));

                                                                                                       return true;
                                                                                                   });

                            // special case for drivers without update vendors
                            foreach (var dl in sigList)
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose(string.Format("Evaluating empty update vendor list..."));
                                DriverInformation driversExists = DriverList.FirstOrDefault(x => x.InstallId == dl.InstallId);
                                if (driversExists != null && string.IsNullOrEmpty(dl.AvailablePublisher))
                                {
                                    driversExists.AvailableDate = dl.AvailableDate;
                                    driversExists.AvailableVersion = null;
                                    driversExists.AvailablePublisher = null;
                                    driversExists.AvailableInf = null;
                                    driversExists.AvailableCatFile = null;
                                    driversExists.AvailableRank = null;
                                    driversExists.AvailableHardwareId = null;
                                    driversExists.Url = null;
                                    driversExists.Md5 = null;
                                    driversExists.AgeDifference = new TimeSpan();
                                    driversExists.IsOutdated = false;
                                    driversExists.bTrustedPublisher = false;
                                    driversExists.LastUpdateDate = dl.LastUpdateDate;
                                }
                            }


                            GlobalObjects.AppLogger.WriteLogVerbose(BrileDor.Resources.Class1_PopulateInstalledDriversFromRegKeys_Done);
                            // Saving happens only after the merges above, so the stored list holds
                            // the carried-over ignore state; the debug save, the scan-status
                            // update and the addItem pass follow in that order.
                            SaveDriverList();
                            SaveDriverListForDebugOnly("PrintCabDriverList.bat");
                            UpdateScanStausAfterScan();
                            // Count calls addItem as its predicate for each element that passes
                            // isNodeGood; the count itself is discarded.
                            DriverList.Where(isNodeGood).Count(addItem);
                            // Set only on the success path.
                            RefreshScanResult = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Catches failures from GetLatestDrivers and from the merge; if the
                        // failure comes after the assignment to DriverList, the property already
                        // holds the new list.
                        GlobalObjects.AppLogger.LogException(BrileDor.Resources.Class1_ScanDrivers_One_or_more_required_parameters_are_missing_, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other exception is logged, including one raised while the device set is
                // opened or walked, and the method still returns DriverList.
                GlobalObjects.AppLogger.LogException(BrileDor.Resources.DriverClassLibrary_ScanDrivers_Error, ex);
            }
            finally
            {
                // Pairs with StartKeepAwakeTimer and runs on every exit, including the early null
                // return.
                StopKeepAwakeTimer();
            }

            // Not reached after the early null return, so that case raises no complete event.
            if (workerThread != null)
            {
                RaiseScanCompleteEvent(lSrvRtn, lCancelled);
            }

            // Returns the property, not the local list: after a cancellation or a non-Success
            // result, this is the list from before this scan.
            return DriverList;
        }
    }
}
