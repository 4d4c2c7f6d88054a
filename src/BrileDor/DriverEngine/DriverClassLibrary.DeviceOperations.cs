/*
 * Maps Windows device class GUIDs to icon-font glyph names and runs Setup API operations on single
 * devices: roll back a driver, uninstall a device, and enable devices. The rollback and uninstall
 * paths follow the same sequence. They open the device by instance ID in a fresh device info set,
 * build its driver list, and call the 32- or 64-bit entry point that matches the platform. On
 * success they record a snapshot in history through oDriverDALayer. Found drivers are collected
 * into LsDriversFoundItems and announced through an item-found event. Failures are logged and
 * turned into false, null or empty results rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using BrileDor.DriverEngine.Helper;
using Microsoft.Win32;
using BrileDor.Base;
using System.Linq.Expressions;
using System.Security.Cryptography;
using BrileDor.Utility;
using BrileDor.DBObjects;
using System.Data;
using System.Data.SQLite;
using Newtonsoft.Json.Linq;
using BrileDor.DriverEngine;

namespace BrileDor.DriverEngine
{
    public partial class DriverClassLibrary
    {
        /// <summary>
        /// Returns the glyph name for a device class GUID and falls back to SPK-PC-21 for any GUID
        /// not listed. A C# string switch compares ordinally and is case-sensitive, so the
        /// uppercase and lowercase spellings of the same GUID are separate cases. The uppercase
        /// form gives SPK-PC-15 and the lowercase form gives SPK-PC-18. The mixed-case entry
        /// matches only that exact spelling.
        /// </summary>
        public string GetCategoryIconFont(string strClassGuid)
        {
            string strFontIconName = "SPK-PC-21";

            switch (strClassGuid)
            {
                case "{4D36E972-E325-11CE-BFC1-08002BE10318}":
                case "{36BC08CC-9FA7-489B-84E2-C02683694CA8}":

                    strFontIconName = "SPK-PC-04"; //Monitors
                    break;

                case "{4D36E96B-E325-11CE-BFC1-08002BE10318}":

                    strFontIconName = "SPK-PC-09"; //CD/DVD-ROM and Floppy drives
                    break;

                case "{4D36E967-E325-11CE-BFC1-08002BE10318}":

                    strFontIconName = "SPK-PC-08"; //Hard Drives
                    break;

                case "{4D36E965-E325-11CE-BFC1-08002BE10318}":

                    strFontIconName = "SPK-PC-01"; //CPU icon
                    break;

                case "{4D36E96F-E325-11CE-BFC1-08002BE10318}":

                    strFontIconName = "SPK-PC-20"; //PC Mouses icon
                    break;

                case "{4D36E966-E325-11CE-BFC1-08002BE10318}":

                    strFontIconName = "SPK-PC-11"; //Power Source icon
                    break;

                case "{4D36E978-E325-11CE-BFC1-08002BE10318}":
                case "{A965845F-B8CB-49A7-9479-96D63C7B9D01}":
                case "{4D36E97B-E325-11CE-BFC1-08002BE10318}":

                    strFontIconName = "SPK-PC-10"; //eNet icon
                    break;

                case "{50127DC3-0F36-415E-A6CC-4CB3BE910B65}":
                case "{161D5D37-F95E-4F34-A71F-E80D18CAF7A6}":
                case "{025A5937-A6BE-4686-A844-36FE4BEC8B6D}":
                case "{5175D334-C371-4806-B3BA-71FD53C9258D}":

                    strFontIconName = "SPK-PC-14"; //Device Software Driver icon
                    break;

                case "{9ADF960B-0473-4F4B-8FEC-D1B3A248B7A2}":
                case "{4D36E96C-E325-11CE-BFC1-08002BE10318}":

                    strFontIconName = "SPK-PC-06"; //Audio icon
                    break;
                case "{74EF2C94-AE68-46E1-8D84-5E95C37097D8}":

                    strFontIconName = "SPK-PC-08"; //Disk Drive icon icon
                    break;

                case "{4D36E96D-E325-11CE-BFC1-08002BE10318}":

                    strFontIconName = "SPK-PC-10"; //SCSI/RAID Controller icon
                    break;

                case "{4D36E96E-E325-11CE-BFC1-08002BE10318}":

                    strFontIconName = "SPK-PC-10"; //Device Icon (all device without icon)
                    break;
                case "{4D36E968-E325-11CE-BFC1-08002BE10318}":

                    strFontIconName = "SPK-PC-15"; //Network Card icon
                    break;
                case "{4d36e968-e325-11ce-bfc1-08002be10318}":
                case "{08805CEF-8F19-45A3-97E2-8E90C3FC58A5}":
                case "{407e0a20-42c4-45e2-94e6-e87b82d3ae66}":

                    strFontIconName = "SPK-PC-18"; //Background
                    break;

                case "{4D36E97D-E325-11ce-BFC1-08002BE10318}":

                    strFontIconName = "SPK-PC-12"; //Soundcard icon icon
                    break;

                case "{4D36E971-E325-11CE-BFC1-08002BE10318}":

                    strFontIconName = "SPK-PC-24"; //Ports icon icon
                    break;

                case "{4D36E977-E325-11CE-BFC1-08002BE10318}":

                    strFontIconName = "SPK-PC-16"; //Graphics Card icon
                    break;
            }
            return strFontIconName;
        }

        /// <summary>
        /// Handles only T equal to DriverInformation; any other type is ignored. A null item causes
        /// a NullReferenceException on the SubType assignment, which is caught and logged.
        /// </summary>
        public void AddFoundItems<T>(T oFoundItem)
        {
            var tType = typeof(T);

            try
            {
                if (tType == typeof(DriverInformation))
                {
                    DriverInformation drInfo = oFoundItem as DriverInformation;
                    // The SubType is overwritten before the lookup, so every driver passed in is
                    // grouped under Driver_Updater.
                    drInfo.SubType = eSubTypes.Driver_Updater;

                    // LsDriversFoundItems keeps one ScanResult per subcategory from this method.
                    // The first driver found creates the entry and later drivers do not replace
                    // it.
                    ScanResult oScanResult = LsDriversFoundItems.FirstOrDefault(o => o.SubCategory.Equals(drInfo.SubType));

                    if (oScanResult == null)
                    {

                        LsDriversFoundItems.Add(oScanResult = new ScanResult()
                        {
                            SubCategory = drInfo.SubType,
                            DriverFoundItem = drInfo,
                        });

                    }

                    // A new ScanResult is raised on every call, even when the list entry already
                    // existed, so listeners hear about each driver.
                    RaiseItemFoundEvent(new ScanResult()
                    {
                        SubCategory = drInfo.SubType,
                        DriverFoundItem = drInfo,
                    });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(DriverClassLibrary.LogSourceName(), ex);
            }
        }

        /// <summary>
        /// Returns true only when the native rollback succeeds. Once retVal is true, an exception
        /// in the follow-up steps is logged and true is still returned.
        /// </summary>
        public bool RollbackDriver(string deviceInstanceID, ref bool bRebootRequired)
        {
            bool retVal = false;

            try
            {
                SetupAPIDriver.SP_DEVINFO_DATA lpDeviceInfoData = new SetupAPIDriver.SP_DEVINFO_DATA();
                // Setup API requires cbSize to be set before SP_DEVINFO_DATA is passed in.
                lpDeviceInfoData.cbSize = (uint)Marshal.SizeOf(lpDeviceInfoData);
                IntPtr deviceInfoSet = SetupAPIDriver.SetupDiCreateDeviceInfoList(IntPtr.Zero, IntPtr.Zero);

                // The device is opened into the empty set created above. An unknown instance ID
                // makes this return false, and the method returns false without attempting
                // anything.
                if (SetupAPIDriver.SetupDiOpenDeviceInfo(deviceInfoSet, deviceInstanceID, IntPtr.Zero, 0, ref lpDeviceInfoData))
                {
                    if (SetupAPIDriver.SetupDiBuildDriverInfoList(deviceInfoSet, ref lpDeviceInfoData, 2))
                    {
                        // The rollback entry point is chosen by process architecture; both
                        // variants take the same arguments and also fill bRebootRequired.
                        if (NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.X86)
                        {
                            retVal = SetupAPIDriver.DiRollbackDriver32(deviceInfoSet, lpDeviceInfoData, IntPtr.Zero, (int)SetupAPIDriver.InstallFlags.INSTALLFLAG_FORCE, out bRebootRequired);
                        }
                        else
                        {
                            retVal = SetupAPIDriver.DiRollbackDriver64(deviceInfoSet, lpDeviceInfoData, IntPtr.Zero, (int)SetupAPIDriver.InstallFlags.INSTALLFLAG_FORCE, out bRebootRequired);
                        }

                        if (retVal)
                        {
                            // The lookup runs before the null check on DriverList below. A null
                            // list therefore throws here and skips the refresh and save steps. A
                            // device missing from the list passes null on, and
                            // AddInformationToHistory catches and logs that itself.
                            AddInformationToHistory(DriverList.FirstOrDefault(o => o.DriverKey.Equals(deviceInstanceID)), OPERATION_TYPE.ROLLBACK);

                            if(DriverList != null && DriverList.Count > 0)
                            {
                                var driver = DriverList.FirstOrDefault(o => o.DriverKey.Equals(deviceInstanceID));
                                if(driver != null)
                                {
                                    // Marks the device outdated again when a newer driver date is
                                    // known and the rolled-back install is not later than it. For
                                    // example, an AvailableDate two months after the new
                                    // InstalledDate sets IsOutdated and clears LastUpdateDate. A
                                    // MinValue AvailableDate means no date is known and leaves the
                                    // flags alone.
                                    if(driver.AvailableDate != DateTime.MinValue && driver.InstalledDate <= driver.AvailableDate)
                                    {
                                        GlobalObjects.AppLogger.WriteLogVerbose(DriverClassLibrary.LogSourceName());
                                        driver.IsOutdated = true;
                                        driver.LastUpdateDate = DateTime.MinValue;
                                    }
                                }
                            }

                            // The list is refreshed after the flags are set and then saved, so the
                            // persisted list reflects both the rollback and the outdated mark
                            // before the scan status is updated.
                            RefreshDrivers();
                            SaveDriverList();
                            UpdateScanStausAfterRestore();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(DriverClassLibrary.LogSourceName(), ex);
                return retVal;
            }

            return retVal;
        }

        /// <summary>
        /// Uses the same open and build sequence as RollbackDriver, but passes 0 as flags to the
        /// uninstall entry point.
        /// </summary>
        public bool UninstallDriver(string deviceInstanceID, ref bool bRebootRequired, bool bDisconnected = false)
        {
            bool retVal = false;

            try
            {
                SetupAPIDriver.SP_DEVINFO_DATA lpDeviceInfoData = new SetupAPIDriver.SP_DEVINFO_DATA();
                lpDeviceInfoData.cbSize = (uint)Marshal.SizeOf(lpDeviceInfoData);
                IntPtr deviceInfoSet = SetupAPIDriver.SetupDiCreateDeviceInfoList(IntPtr.Zero, IntPtr.Zero);

                if (SetupAPIDriver.SetupDiOpenDeviceInfo(deviceInfoSet, deviceInstanceID, IntPtr.Zero, 0, ref lpDeviceInfoData))
                {
                    if (SetupAPIDriver.SetupDiBuildDriverInfoList(deviceInfoSet, ref lpDeviceInfoData, 2))
                    {
                        if (NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.X86)
                        {
                            retVal = SetupAPIDriver.DiUninstallDevice32(IntPtr.Zero, deviceInfoSet, lpDeviceInfoData, 0, out bRebootRequired);
                        }
                        else
                        {
                            retVal = SetupAPIDriver.DiUninstallDevice64(IntPtr.Zero, deviceInfoSet, lpDeviceInfoData, 0, out bRebootRequired);
                        }

                        if (retVal)
                        {
                            AddInformationToHistory(DriverList.FirstOrDefault(o => o.DriverKey.Equals(deviceInstanceID)), OPERATION_TYPE.UNINSTALL);

                            // The driver list is refreshed only for disconnected devices;
                            // otherwise DriverList still holds the uninstalled device when this
                            // returns.
                            if (bDisconnected)
                            {                              
                                RefreshDrivers();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(DriverClassLibrary.LogSourceName(), ex);
                return retVal;
            }

            return retVal;
        }

        /// <summary>
        /// Writes two rows, a driver snapshot first and then a history entry linked to it by
        /// InstallId. If the first write throws, the history row is skipped. Errors are only
        /// logged, so callers cannot tell whether history was recorded.
        /// </summary>
        public void AddInformationToHistory(DriverInformation driver, OPERATION_TYPE type)
        {
            try
            {
                DriverHistoryInfo info = new DriverHistoryInfo
                {
                    CategoryName = driver.CategoryName,
                    ClassGUID = driver.ClassGUID,
                    Date = DateTime.Now.ToString(),
                    DriverId = driver.DriverId,
                    DriverKey = driver.DriverKey,
                    DriverName = driver.DriverName,
                    ExcludedMd5 = driver.ExcludedMd5,
                    IconIndex = driver.IconIndex,
                    InstalledDate = driver.InstalledDate.ToString(),
                    InstalledPublisher = driver.InstalledPublisher,
                    InstalledRank = driver.InstalledRank,
                    InstalledVersion = driver.InstalledVersion,
                    InstallId = driver.InstallId,
                    IsConnected = driver.IsConnected.ToString(),
                    IsIgnored = driver.IsIgnored.ToString(),
                    IsInstalledSigned = driver.IsInstalledSigned.ToString(),
                    IsOutdated = driver.IsOutdated.ToString(),
                    NodeStatus = driver.nodeStatus
                };

                // Each ID is followed by a comma, so ["A","B"] becomes "A,B,". Appending to a null
                // string treats it as empty, and an empty list leaves the field unset.
                foreach (string hardware in driver.HardwareIds)
                {
                    info.HardwareId += string.Format("{0},", hardware);
                }

                foreach (string compatibleID in driver.CompatibleIds)
                {
                    info.CompatibleId += string.Format("{0},", compatibleID);
                }

                oDriverDALayer.AddDriverInformation(info);

                DriverHistory history = new DriverHistory
                {
                    Type = type.ToString(),
                    Date = DateTime.Now.ToString(),
                    InstallId = driver.InstallId,                
                };

                oDriverDALayer.AddHistory(history);

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(DriverClassLibrary.LogSourceName(), ex);
            }
        }

        /// <summary>
        /// Returns null when the read throws, which callers must tell apart from an empty history
        /// list.
        /// </summary>
        public List<DriverHistoryDetails> GetDriverHistoryData()
        {
            try
            {
                return oDriverDALayer.GetDriverHistory();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(DriverClassLibrary.LogSourceName(), ex);
            }
            return null;
        }

        /// <summary>
        /// Refreshes the list first, so results reflect current device state. Returns an empty
        /// list, never null, when nothing matches, the list is empty, or an error occurs.
        /// </summary>
        public List<DriverInformation> ScanDeviceErrors()
        {
            List<DriverInformation> driverInfo = new List<DriverInformation>();

            try
            {
                RefreshDrivers();
                if (DriverList != null && DriverList.Count() > 0)
                {
                    // A device is reported only when it is both Incompatible and in the
                    // DriverMissing node state.
                    driverInfo = DriverList.Where(d => d.CompatibleType == eCompatibleType.Incompatible && d.nodeStatus == NODE_STATUS.DriverMissing).ToList();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(DriverClassLibrary.LogSourceName(), ex);
            }

            return driverInfo;
        }

        /// <summary>
        /// All stops at the first device whose EnableDevice returns false, so later instances in
        /// the list are not tried. The combined result is discarded, and a null list is caught and
        /// logged.
        /// </summary>
        public void RepairDisableDevices(List<string> strDeviceInstances)
        {
            try
            {
                strDeviceInstances.All(k => EnableDevice(k));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(DriverClassLibrary.LogSourceName(), ex);
            }
        }

        /// <summary>
        /// Returns true only when the device opens, its driver list builds, and both the parameter
        /// set and the class installer call succeed.
        /// </summary>
        public bool EnableDevice(string deviceInstanceId)
        {
            bool success = false;
            try
            {
                SetupAPIDriver.SP_DEVINFO_DATA lpDeviceInfoData = new SetupAPIDriver.SP_DEVINFO_DATA();
                lpDeviceInfoData.cbSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(lpDeviceInfoData);
                var deviceInfoSet = SetupAPIDriver.SetupDiCreateDeviceInfoList(IntPtr.Zero, IntPtr.Zero);

                if (SetupAPIDriver.SetupDiOpenDeviceInfo(deviceInfoSet, deviceInstanceId, IntPtr.Zero, 0, ref lpDeviceInfoData))
                {
                    if (SetupAPIDriver.SetupDiBuildDriverInfoList(deviceInfoSet, ref lpDeviceInfoData, 2))
                    {
                        // These parameters ask for a global-scope enable. They must be attached to
                        // the device before the class installer runs, because
                        // SetupDiCallClassInstaller with PropertyChange applies whatever
                        // parameters were set.
                        SetupAPIDriver.PropertyChangeParameters properties = new SetupAPIDriver.PropertyChangeParameters();
                        properties.Size = 8;
                        properties.DiFunction = SetupAPIDriver.DiFunction.PropertyChange;
                        properties.Scope = SetupAPIDriver.Scopes.Global;
                        properties.StateChange = SetupAPIDriver.StateChangeAction.Enable;

                        // The Size field carries the header value assigned above, while the total
                        // structure size is passed separately from Marshal.SizeOf.
                        if (SetupAPIDriver.SetupDiSetClassInstallParams(deviceInfoSet, ref lpDeviceInfoData, ref properties, Marshal.SizeOf(properties)))
                        {
                            if (SetupAPIDriver.SetupDiCallClassInstaller(SetupAPIDriver.DiFunction.PropertyChange, deviceInfoSet, ref lpDeviceInfoData))
                            {
                                success = true;
                            }
                             
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(DriverClassLibrary.LogSourceName(), ex);
            }

            return success;
        }
    }
}
