/*
 * Builds and refreshes the in-memory device list from the Windows SetupAPI and the registry, and
 * exposes installation and image-download events. RefreshDrivers enumerates the devices in a
 * device information set and skips filtered classes and nameless classless devices. For each
 * remaining device it either creates a DriverInformation entry keyed by device instance id or
 * updates the matching one in DriverList. New entries also get the installed INF path, date,
 * version, hardware ids and compatible ids from the driver and enum registry keys. Afterwards the
 * set is destroyed, entries in the excluded category are removed, the list is saved and
 * RefreshScanResult is set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.IO;
using System.Linq;
using BrileDor.Utility;
using BrileDor.DriverEngine.Helper;
using System.Globalization;
using BrileDor.Base;

namespace BrileDor.DriverEngine
{
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public partial class DriverClassLibrary
    {

        #region Declaration

        /// <summary>
        /// Each event accessor forwards subscriptions to a private delegate field, so code
        /// elsewhere in the class raises the event through that field. A handler added twice is
        /// invoked twice, and removing it once leaves one copy.
        /// </summary>
        [System.ComponentModel.Description("Installation Progress")]
        public event InstallProgressDelegate DriverInstallProgress
        {
            add { _driverInstallProgress += value; }
            remove { _driverInstallProgress -= value; }
        }

        [System.ComponentModel.Description("Installation Complete")]
        public event InstallCompleteDelegate DriverInstallComplete
        {
            add { _driverInstallComplete += value; }
            remove { _driverInstallComplete -= value; }
        }

        [System.ComponentModel.Description("Install Untrusted")]
        public event InstallUntrustedDelegate DriverInstallUntrusted
        {
            add { _driverInstallUntrusted += value; }
            remove { _driverInstallUntrusted -= value; }
        }
        #region Declaration added 17/11/11

        [System.ComponentModel.Description("Image Download Complete")]
        public event ImageDownloadComplete ImgDownloadComplete
        {
            add { _imgDownloadComplete += value; }
            remove { _imgDownloadComplete -= value; }
        }

        #endregion
        #endregion

        #region Helper Functions

        /// <summary>
        /// Returns true only when nodeStatus is zero and either the device's driver key under
        /// SetupAPIDriverString holds a DriverDesc value or the device is connected. For example, a
        /// key with DriverDesc but nodeStatus 28 passes the first test and is then turned back to
        /// false. An empty key on a connected device with nodeStatus 0 is valid. Any exception,
        /// such as a registry access failure, is logged and yields false.
        /// </summary>
        public bool IsValidDriverKeyAndNodeStatus(string DriverKey, bool bIsconnected, int nodeStatus)
        {
            bool lbIsvalid = false;
            try
            {
                if (!string.IsNullOrEmpty(DriverKey))
                {
                    if (Microsoft.Win32.Registry.GetValue(Path.Combine(GlobalObjects.SetupAPIDriverString, DriverKey), GlobalObjects.DriverDesc, null) != null)
                    {
                        lbIsvalid = true;
                    }
                    else if (bIsconnected && nodeStatus == 0)
                    {
                        lbIsvalid = true;
                    }
                }
                else if (bIsconnected && nodeStatus == 0)
                {
                    lbIsvalid = true;
                }

                // A non-zero problem code overrides both acceptance paths above, so a registered
                // driver that reports a problem is still invalid.
                if (lbIsvalid && nodeStatus != 0)
                {
                    lbIsvalid = false;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(string.Format("Error in IsConnectedAndValidDriverKey: DriverKey={0},IsConnected={1},nodeStatus={2}", DriverKey, bIsconnected, nodeStatus), ex);
            }

            return lbIsvalid;
        }

        #endregion

        #region Get Driver Objects only call when we need this method s list

        /// <summary>
        /// Refreshes the device list show.
        /// </summary>
        public void RefreshDrivers()
        {
            // The outer try logs and swallows any failure, so callers never receive an exception.
            // If the refresh aborts early, RefreshScanResult is left unchanged.
            try
            {
                int deviceIndex;
                GlobalObjects.AppLogger.WriteLogVerbose("RefreshDrivers started", new object[] { });
                // PreDetermined flag from config, 1 - get all devices.
                int igetAllDeviceStatus = GlobalObjects.GetKeyFromConfig<int>(Literals.IGET_ALL_DEVICE_STATUS);

                // With a zero Guid and DIGCF_ALLCLASSES the set spans every setup class. When the
                // config flag is 0, DIGCF_PRESENT and DIGCF_PROFILE narrow it to devices present
                // in the current hardware profile. Any other value keeps non-present devices too.
                SetupAPIDriver.ClassDevsFlags _flags = SetupAPIDriver.ClassDevsFlags.DIGCF_ALLCLASSES;

                // If 0, only present devices of the current profile.
                if (igetAllDeviceStatus == 0)
                {
                    _flags = _flags | SetupAPIDriver.ClassDevsFlags.DIGCF_PRESENT | SetupAPIDriver.ClassDevsFlags.DIGCF_PROFILE;
                }

                // Get the list
                Guid g = new Guid();
                IntPtr deviceInfoSet = SetupAPIDriver.SetupDiGetClassDevs(
                    ref g,
                    IntPtr.Zero,
                    IntPtr.Zero,
                    _flags);
                // -1 is the invalid handle value SetupDiGetClassDevs returns on failure. Since no
                // set was created, the method returns without destroying anything, touching
                // DriverList or setting RefreshScanResult.
                if (deviceInfoSet.ToInt64() == -1)
                {

                    GlobalObjects.AppLogger.WriteLogVerbose("Exiting RefreshDrivers", new object[] { (-1).ToString() });
                    return;
                }

                bool success = true;
                deviceIndex = 0;
                int sDeviceCount = DeviceCount;

                // Enumeration walks indexes from 0 until SetupDiEnumDeviceInfo reports failure,
                // which happens after the last device. The per-device catch logs the index, and
                // the loop then moves on to the next index.
                while (success)
                {
                    try
                    {
                        SetupAPIDriver.SP_DEVINFO_DATA deviceInfoData = new SetupAPIDriver.SP_DEVINFO_DATA();
                        // cbSize must hold the marshalled structure size before the call, or
                        // SetupAPI rejects the structure.
                        deviceInfoData.cbSize = (uint)Marshal.SizeOf(deviceInfoData);

                        SetupAPIDriver.SP_ALTPLATFORM_INFO_V2 altPlatformInfo = new SetupAPIDriver.SP_ALTPLATFORM_INFO_V2();
                        altPlatformInfo.cbSize = Marshal.SizeOf(altPlatformInfo);

                        SetupAPIDriver.SP_INF_SIGNER_INFO deviceInfoSignerInfo = new SetupAPIDriver.SP_INF_SIGNER_INFO();
                        deviceInfoSignerInfo.cbSize = Marshal.SizeOf(deviceInfoSignerInfo);

                        success = SetupAPIDriver.SetupDiEnumDeviceInfo(deviceInfoSet, deviceIndex, ref deviceInfoData).ToInt32() == 1;
                        if (success)
                        {
                            StringBuilder sbDeviceClassName = new StringBuilder(260);
                            int length = 0;
                            // The class name is resolved from the device's class GUID into a
                            // 260-character buffer. A device without a class leaves it empty and
                            // is labelled with the s2783_Other string below.
                            SetupAPIDriver.SetupDiClassNameFromGuid(ref deviceInfoData.ClassGuid, sbDeviceClassName, 260u, ref length);
                            String sCategoryName = sbDeviceClassName.ToString();

                            // Devices whose class name contains the s2840_Category text are
                            // skipped entirely here. A separate clean-up after the loop also
                            // removes entries by category.
                            if (!sCategoryName.ToString().Contains(GlobalObjects.s2840_Category))
                            {
                                if (string.IsNullOrEmpty(sCategoryName))
                                {
                                    sCategoryName = StringLoader.GetString(GlobalObjects.s2783_Other);
                                }

                                String sClassGuid = GetDeviceRegistryProperty(
                                        deviceInfoSet,
                                        ref deviceInfoData,
                                        SetupAPIDriver.RegPropertyType.SPDRP_CLASSGUID);

                                // The display name prefers the friendly name and falls back to the
                                // device description.
                                string sDeviceName = GetDeviceRegistryProperty(
                                            deviceInfoSet,
                                            ref deviceInfoData,
                                            SetupAPIDriver.RegPropertyType.SPDRP_FRIENDLYNAME);

                                if (string.IsNullOrEmpty(sDeviceName))
                                {
                                    sDeviceName = GetDeviceRegistryProperty(deviceInfoSet, ref deviceInfoData, SetupAPIDriver.RegPropertyType.SPDRP_DEVICEDESC);
                                } 
                                bool bAddDevice = true;
                                // A device with no name at all is still listed under the
                                // s2714_Unknown string. The exception is a device that is also
                                // classless (its category equals the s2783_Other string) and
                                // reports an empty hardware id; that device is dropped.
                                if (string.IsNullOrEmpty(sDeviceName))
                                {
                                    sDeviceName = StringLoader.GetString(GlobalObjects.s2714_Unknown);
                                    if (sCategoryName == StringLoader.GetString(GlobalObjects.s2783_Other) && GetDeviceRegistryProperty(deviceInfoSet, ref deviceInfoData, SetupAPIDriver.RegPropertyType.SPDRP_HARDWAREID) == string.Empty)
                                    {
                                        bAddDevice = false;
                                    }
                                }

                                if (bAddDevice)
                                {
                                    uint pulStatus;
                                    uint pulProblemNumber;
                                    // CR_NO_SUCH_DEVINST means the devnode is not in the device
                                    // tree, so any other result counts as connected. The problem
                                    // number returned alongside becomes nodeStatus, where 0 means
                                    // no problem.
                                    bool isConnected = !(SetupAPIDriver.CM_Get_DevNode_Status(out pulStatus, out pulProblemNumber, deviceInfoData.DevInst, 0) == CR_NO_SUCH_DEVINST);

                                    int requiredSize = 256;
                                    int requiredSize2 = 0;
                                    StringBuilder devIDStr = new StringBuilder(requiredSize);
                                    // The device instance id is the identity used to match
                                    // existing DriverList entries across refreshes.
                                    SetupAPIDriver.SetupDiGetDeviceInstanceId(deviceInfoSet, ref deviceInfoData, devIDStr, requiredSize, out requiredSize2);
                                    string deviceInstanceId = devIDStr.ToString();

                                    // Matching by InstallId keeps one entry per device. DriverId
                                    // is overwritten with the current enumeration index each time,
                                    // so it reflects the position in the latest enumeration.
                                    DriverInformation di = DriverList.FirstOrDefault(x => x.InstallId == deviceInstanceId);
                                    if (di == null)
                                    {
                                        di = new DriverInformation();

                                        di.DriverId = deviceIndex;
                                        di.DriverKey = GetDeviceRegistryProperty(deviceInfoSet, ref deviceInfoData, SetupAPIDriver.RegPropertyType.SPDRP_DRIVER);
                                        di.DriverName = sDeviceName;
                                        di.InstallId = deviceInstanceId;
                                        di.ClassGUID = sClassGuid;
                                        di.CategoryName = sCategoryName;
                                        di.IsConnected = isConnected;
                                        di.nodeStatus = (int)pulProblemNumber;
                                        // Installation details come from the driver's registry
                                        // key. A device without a driver key keeps an entry with
                                        // only the identity and status fields set.
                                        if (!string.IsNullOrEmpty(di.DriverKey))
                                        {
                                            string sDriverKey = Path.Combine(GlobalObjects.SetupAPIDriverString, di.DriverKey);

                                            object oInfPath = Microsoft.Win32.Registry.GetValue(sDriverKey, GlobalObjects.InfPath, null);
                                            if (oInfPath != null)
                                            {
                                                string sInfFileName = oInfPath.ToString();
                                                // The InfPath value is a bare file name, joined here
                                                // to the directory oDriverHelper returns for the
                                                // value 17.
                                                di.InstalledInf = Path.Combine(oDriverHelper.GetDirectoryPath(17), sInfFileName);
                                            }

                                            string sInfVersion = null;

                                            object oInfDate = Microsoft.Win32.Registry.GetValue(sDriverKey, GlobalObjects.DriverDate, null);
                                            // A registry DriverDate is parsed with the configured
                                            // short date pattern. Without it, the date is read
                                            // from the installed INF, and the same call fills
                                            // sInfVersion for the version fallback on the next
                                            // step.
                                            di.InstalledDate = oInfDate != null ? Convert.ToDateTime(oInfDate, new DateTimeFormatInfo
                                            {
                                                ShortDatePattern = GlobalObjects.ShortDatePattern
                                            }) : InfFileParser.GetInfDateVer(di.InstalledInf, ref sInfVersion);

                                            object oDriverVer = Microsoft.Win32.Registry.GetValue(sDriverKey, GlobalObjects.DriverVersion, null);
                                            di.InstalledVersion = oDriverVer != null ? oDriverVer.ToString() : sInfVersion;

                                            // If neither the registry nor the earlier INF read
                                            // produced a version, the INF is parsed again for it.
                                            // This covers the case where the date came from the
                                            // registry, so the INF was never read above.
                                            if (string.IsNullOrEmpty(di.InstalledVersion))
                                            {
                                                InfFileParser.GetInfDateVer(di.InstalledInf, ref sInfVersion);
                                                di.InstalledVersion = sInfVersion;
                                            }

                                            // The id lists are cleared before filling so they hold
                                            // only the enum key's current values.
                                            di.HardwareIds.Clear();
                                            di.CompatibleIds.Clear();

                                            string sRegKeyName;
                                            sRegKeyName = Path.Combine(GlobalObjects.SetupAPIEnum, di.InstallId);

                                            if (Microsoft.Win32.Registry.GetValue(sRegKeyName, GlobalObjects.HardwareID, null) != null)
                                            {
                                                // HardwareID and CompatibilityID are multi-string
                                                // registry values, read as string arrays from the
                                                // device's key under SetupAPIEnum. Each value is
                                                // fetched once to test for null and again to copy.
                                                di.HardwareIds.AddRange((string[])Microsoft.Win32.Registry.GetValue(sRegKeyName, GlobalObjects.HardwareID, null));
                                            }

                                            if (Microsoft.Win32.Registry.GetValue(sRegKeyName, GlobalObjects.CompatibilityID, null) != null)
                                            {
                                                di.CompatibleIds.AddRange((string[])Microsoft.Win32.Registry.GetValue(sRegKeyName, GlobalObjects.CompatibilityID, null));
                                            }
                                        }


                                        if (DriverList.IndexOf(di) == -1)
                                        {
                                            DriverList.Add(di);
                                        }
                                    }
                                    else
                                    {
                                        // Every entry sharing this instance id, di included, has
                                        // Reset called before di's identity and status fields are
                                        // rewritten. This branch does not re-read the INF path,
                                        // date, version or id lists.
                                        DriverList.Where(x => x.InstallId.ToString() == deviceInstanceId.ToString()).ToList().ForEach(x =>
                                        {
                                            x.Reset();
                                        });

                                        di.DriverId = deviceIndex;
                                        di.DriverKey = GetDeviceRegistryProperty(deviceInfoSet, ref deviceInfoData, SetupAPIDriver.RegPropertyType.SPDRP_DRIVER);
                                        di.DriverName = sDeviceName;
                                        di.InstallId = deviceInstanceId;
                                        di.ClassGUID = sClassGuid;
                                        di.CategoryName = sCategoryName;
                                        di.IsConnected = isConnected;
                                        di.nodeStatus = (int)pulProblemNumber;
                                    }
                                }
                            }
                        }
                        else
                        {
                            success = false;
                            SetupAPIDriver.SetupDiDestroyDriverInfoList(deviceInfoSet, ref deviceInfoData, 2);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException(string.Format("Exception in RefreshDrivers loop:{0}", deviceIndex), ex);
                    }

                    // The index advances even after a caught exception, so a failing device is
                    // skipped rather than retried.
                    deviceIndex += 1;
                }
                // The device information set is destroyed once, after the loop, releasing the
                // handle obtained from SetupDiGetClassDevs.
                SetupAPIDriver.SetupDiDestroyDeviceInfoList(deviceInfoSet);
                // Removal iterates a ToList snapshot, so deleting from DriverList does not disturb
                // the loop over the matched entries.
                var item = DriverList.Where(x => x.CategoryName == StringLoader.GetString(GlobalObjects.s2840_Category)).ToList();
                for (int i = 0; i < item.Count(); i++)
                {
                    DriverList.Remove(item[i]);
                }

                // The list is saved before RefreshScanResult is set, so the flag becomes true only
                // after a refresh that reached the save.
                SaveDriverList();

                SaveDriverListForDebugOnly("Device List");

                this.RefreshScanResult = true;

                GlobalObjects.AppLogger.WriteLogVerbose("Exiting RefreshDrivers", new object[] { });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("RefreshDrivers", ex);
            }
        }
        #endregion

        #region Helper Fucntions
        /// <summary>
        /// Leaves LsDriversFoundItems as an empty list, creating it when it is null. An existing
        /// instance is reused, so any other holder of that reference sees it emptied.
        /// </summary>
        private void ClearDriversFoundItems()
        {
            if (LsDriversFoundItems != null)
            {
                LsDriversFoundItems.Clear();
            }
            else
            {
                LsDriversFoundItems = new List<Base.ScanResult>();
            }
        }


        #endregion
    }
}
