/*
 * Restores drivers from backup archives, keeps the ignore list, and records scan status figures
 * and the driver list on disk. RestoreDriver walks the backup list one entry at a time. For each
 * entry it checks the registry for a change, extracts the archive, runs the copied installer tool
 * and falls back to UpdateDriver when the tool's result code calls for it. The in-memory
 * DriverList is shared by every method here, and changes to it are written out with
 * SaveDriverList. Each scan-status helper reads the stored ScanStatus, changes some fields and
 * stores it again.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Timers;
using System.Xml.Serialization;
using BrileDor.Base;
using static BrileDor.Base.cEnumsAll;
using BrileDor.DriverEngine.Helper;
using BrileDor.Settings;
using BrileDor.Utility;

namespace BrileDor.DriverEngine
{
    public partial class DriverClassLibrary
    {
        #region Restore

        /// <summary>
        /// Returns true if at least one backup entry ended installed, by either the installer tool
        /// or UpdateDriver. A keep-awake timer runs for the whole restore and is stopped in the
        /// finally block, even when an exception ends the loop early.
        /// </summary>
        public bool RestoreDriver(ref BackgroundWorker workerThread, IntPtr hwndParent, List<BackupDriver> driverBackupList, bool bSilent)
        {
            int failedCount = 0;
            bool DriverINstalled = false;
            try
            {
                // An empty or missing list is first loaded from the saved scan result and then
                // refreshed, so the driver lookups after each entry have data to search.
                if (DriverList == null || DriverList.Count == 0)
                {
                    LoadDriverList();
                    RefreshDrivers();
                }
                StartKeepAwakeTimer();

                // The tool is copied to its destination only when the source exists. ExecuteDpInst
                // later runs it from dpdestinationPath either way.
                string dpinst32InstallationPath = GlobalObjects.GetDPInstallationPath();
                string dpdestinationPath = GlobalObjects.GetDPDestinationPath(false, string.Empty);
                if (File.Exists(dpinst32InstallationPath))
                {
                    this.Copy(dpinst32InstallationPath, dpdestinationPath);
                    GlobalObjects.AppLogger.WriteLogVerbose("COPIED- DP File :" + dpinst32InstallationPath + " > " + dpdestinationPath);
                }

                // Sets Rescan to 1 before any driver is touched, so an interrupted restore still
                // leaves the stored status asking for a rescan.
                this.UpdateRescanScanStaus();
                int iDriver = 0;

                foreach (BackupDriver backup in driverBackupList)
                {
                    // While paused, the loop polls every 250 ms. Cancellation is only checked
                    // after the pause is lifted.
                    while (this.Pause == true)
                    {
                        System.Threading.Thread.Sleep(250);
                    }
                    if (workerThread != null && workerThread.CancellationPending)
                    {
                        this.UpdateRescanScanStaus();
                        GlobalObjects.AppLogger.WriteLogVerbose("cancellation Pending");
                        break;
                    }
                    // iDriver is 1-based, so progress for a three-item list reports 1, 2 and 3 of
                    // 3.
                    iDriver = iDriver + 1;
                    if (bSilent == false)
                    {
                        RestoreProgress(iDriver, driverBackupList.Count(), backup.DriverName);
                    }


                    bool bProceed = true;
                    // The registry comparison runs only for entries that have a DriverKey and are
                    // not flagged outdated. Every other entry goes ahead with the restore.
                    if (string.IsNullOrEmpty(backup.DriverKey) == false && backup.bDriverOutDate == false)
                    {
                        bProceed = this.CheckDriverForChange(backup);
                    }

                    if (bProceed == true)
                    {
                        string infFile = backup.InfFile;
                        FileInfo infFileInfo = new FileInfo(infFile);
                        string cptPath = string.Empty;
                        // The archive path is the inf file's folder plus ".cpt". For example,
                        // C:\Bkp\HW1\drv\x.inf gives C:\Bkp\HW1\drv.cpt. A path with no backslash
                        // just has ".cpt" appended.
                        if (infFile.Contains("\\") == true)
                        {
                            cptPath = infFile.Substring(0, infFile.LastIndexOf('\\')) + ".cpt";
                        }
                        else
                        {
                            cptPath = infFile + ".cpt";
                        }
                        if (File.Exists(cptPath) == true)
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose("CPT File : " + cptPath);
                            // The extension is stripped before extraction, so the example extracts
                            // C:\Bkp\HW1\drv.
                            oDriverHelper.ExtractBackup(cptPath.Substring(0, cptPath.LastIndexOf('.')));
                            GlobalObjects.AppLogger.WriteLogVerbose("Restoring driverfile :" + cptPath);

                            // An inf path with no dot is treated as a directory, and the first
                            // *.inf found in it is used. If none is found, the path stays
                            // unchanged.
                            if (infFile.Contains(".") == false)
                            {
                                string[] infFiles = Directory.GetFiles(infFile, "*.inf");
                                if (infFiles.Count() > 0)
                                {
                                    infFile = infFiles[0];
                                }
                            }

                            // The hardware ID is the name of the folder holding the archive.
                            // C:\Bkp\HW1\drv.cpt gives HW1.
                            string hardwareID = cptPath.Substring(0, cptPath.LastIndexOf('\\'));
                            hardwareID = hardwareID.Substring(hardwareID.LastIndexOf('\\') + 1);

                            string zipDriverDirectory = cptPath.Substring(0, cptPath.LastIndexOf('.'));
                            // Failures from DeleteDirectory are logged and swallowed, so the
                            // restore of this entry carries on.
                            try
                            {
                                this.DeleteDirectory(backup.BkpFolder, zipDriverDirectory);
                            }
                            catch (UnauthorizedAccessException ex)
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose("DeleteDirectory: UnauthorizedAccessException- " + ex.ToString());
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose("DeleteDirectory: Exception- " + ex.ToString());
                            }

                            bool dpInstall = false;
                            int installCount = 1;
                            // Invalid file-name characters are replaced with '_' before the ID is
                            // used by CreateDpInstXMlFile, which writes its file before the tool
                            // is run on the next line.
                            hardwareID = this.RemoveInvalidCharsFromFileName(hardwareID, "");
                            this.CreateDpInstXMlFile(hardwareID, GlobalObjects.GENERAL_SETTINGS.oDriverSetting.DriverBackupFolder, true);
                            string execResult = this.ExecuteDpInst(dpdestinationPath, true);
                            // The tool's result is read as four two-character fields, so it must
                            // be at least eight characters long. For example, "03000000" splits
                            // into 03, 00, 00 and 00.
                            string result = execResult.Substring(0, 2);
                            string result2 = execResult.Substring(2, 2);
                            string result3 = execResult.Substring(4, 2);
                            string result4 = execResult.Substring(6, 2);
                            // These result patterns, or the all-F value, send the driver to
                            // DPInstException for another install attempt; a successful attempt
                            // replaces the default count of 1 with 0.
                            if ((result == "03" && result4 == "00") || ((result3 != "00" && result4 == "00")
                                || (execResult == "FFFFFFFF")))
                            {
                                installCount = 0;
                                // UpdateDriver returning 1 counts as success (installCount 0). Any
                                // other value counts as one failure. DriverINstalled only takes
                                // dpInstall while it is still false, so an earlier success is
                                // never cleared.
                                installCount = UpdateDriver(hwndParent, infFile, backup.HardwareId, ref dpInstall, false, false) == 1 ? 0 : 1;

                                if (DriverINstalled == false)
                                    DriverINstalled = dpInstall;
                            }
                            else if (result == "00")
                            {
                                // A leading field of "00" marks the driver installed and adds
                                // nothing to failedCount; any other result adds one.
                                installCount = 0;
                                DriverINstalled = true;
                            }
                            else
                            {
                                installCount = 1;
                            }
                            // This removes the inf file's parent folder. In the example that is
                            // C:\Bkp\HW1\drv, the same folder the archive was extracted to.
                            FileExtractor.DeleteDirectory(infFile.Substring(0, infFile.LastIndexOf('\\')));
                            failedCount = failedCount + installCount;
                        }
                        else
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose("CPT File not exists.");
                        }
                    }
                    else
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose("No change in driver info");
                        // An unchanged driver is skipped but still counted toward failedCount, so
                        // it is among the failed drivers reported to RestoreComplete.
                        failedCount = failedCount + 1;
                    }

                    // History is recorded for every processed entry, whether it was restored,
                    // unchanged or had no archive.
                    this.AddInformationToHistory(DriverList.FirstOrDefault(d => d.DriverId == backup.ID), OPERATION_TYPE.RESTORE);

                    if (DriverList != null && DriverList.Count > 0)
                    {
                        DriverInformation driverInfo = DriverList.FirstOrDefault(d => d.DriverId == backup.ID);
                        // A driver whose installed date is on or before its known available date
                        // is marked outdated again, and its last-update date is cleared. An
                        // AvailableDate of DateTime.MinValue means no date is known, so the driver
                        // is left alone.
                        if (driverInfo != null && driverInfo.AvailableDate != DateTime.MinValue && driverInfo.InstalledDate <= driverInfo.AvailableDate)
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose("InstalledDate is less/equal then AvailableDate. Making driver outdated");
                            driverInfo.IsOutdated = true;
                            driverInfo.LastUpdateDate = DateTime.MinValue;
                        }
                    }
                }

                // After the loop the order matters: the rescan flag is set, then the changed
                // outdated flags are saved, then the counts stored in ScanStatus are updated from
                // the list.
                this.UpdateRescanScanStaus();

                this.SaveDriverList();
                this.SaveDriverListForDebugOnly("D");
                this.UpdateScanStausAfterRestore();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CLibDriver.RestoreDriver: ", ex);
            }
            finally
            {
                this.StopKeepAwakeTimer();
                if (bSilent == false)
                {
                    // The reported failed count leaves out drivers skipped by cancellation, because
                    // skipped items never add to failedCount.
                    RestoreComplete(driverBackupList.Count(), true, failedCount);
                }
            }

            return DriverINstalled;
        }


        /// <summary>
        /// Returns false only when DriverDate, DriverVersion and ProviderName under the driver's
        /// Class key all match the backup. Version and provider are compared ignoring case. Any
        /// value that is missing or different returns true, so the restore goes ahead.
        /// </summary>
        bool CheckDriverForChange(BackupDriver d)
        {
            GlobalObjects.AppLogger.WriteLogVerbose("CheckDriverForChange :" + d.DriverName);
            // Path.Combine is used here only to join the Class key and DriverKey with a backslash
            // into a registry path.
            string strDriverRegPath = Path.Combine(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Class", d.DriverKey);
            object oDriverDate = Registry.GetValue(strDriverRegPath, "DriverDate", null);
            if (oDriverDate != null)
            {
                // Both dates go through the same string-to-DateTime conversion, so the registry
                // text and the stored text are compared as dates and not as strings.
                DateTime dtNewDriverDate = oDriverDate.ToString().GetStringToDateTime();
                DateTime dtOldDriverDate = d.DriverDate.GetStringToDateTime();
                if (dtOldDriverDate == dtNewDriverDate)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose(" DriverDate matched");
                    GlobalObjects.AppLogger.WriteLogVerbose("Checking Driver Version and Provider");
                    object oDriverVersion = Registry.GetValue(strDriverRegPath, "DriverVersion", null);
                    if (oDriverVersion != null && string.Compare(oDriverVersion.ToString(), d.DriverVersion, true) == 0)
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose("DriverVersion matched");
                        object oDriverProvider = Registry.GetValue(strDriverRegPath, "ProviderName", null);
                        if (oDriverProvider != null && string.Compare(oDriverProvider.ToString(), d.Provider, true) == 0)
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose("Provider matched");
                            return false;
                        }
                    }
                }
            }

            GlobalObjects.AppLogger.WriteLogVerbose("Change detected in driver :" + d.DriverName);
            return true;
        }

        #endregion


        #region IgnoreList

        /// <summary>
        /// Returns true only when the driver exists and was not already ignored. In that case the
        /// list is saved and the stored ignored and outdated counts are updated. An unknown ID or
        /// an already ignored driver returns false with nothing written.
        /// </summary>
        public bool AddDriverToIgnoreList(int driverId)
        {
            try
            {
                // If DriverList is null, the lookup throws. The catch logs it and the method
                // returns false.
                DriverInformation driverInfromation = DriverList.FirstOrDefault(d => d.DriverId == driverId);
                if (driverInfromation != null && driverInfromation.IsIgnored == false)
                {
                    driverInfromation.IsIgnored = true;
                    this.SaveDriverList();
                    this.UpdateScanStausAfterAddToIgnoreList();
                    return true;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CLibDriver.AddDriverToIgnoreList()", ex);
            }
            return false;
        }

        /// <summary>
        /// For example, with two ignored drivers and driverIds {0, 5}, only row 0 is un-ignored,
        /// because row 5 does not exist.
        /// </summary>
        public bool RemoveDriversFromIgnoreList(List<int> driverIds)
        {
            bool res = false;
            try
            {
                // Each number is a zero-based row of IgnoredDrivers (the settings page's list);
                // unknown rows are dropped, and a duplicate row updates the same driver twice.
                foreach (var driver in from i in driverIds join d in IgnoredDrivers.Select((x, n) => new { x, n }) on i equals d.n select d.x)
                {
                    driver.IsIgnored = false;
                    res = true;
                }
                // Saving, the status update and RefreshScanResult happen only if at least one
                // driver changed. When no IDs match, nothing is written.
                if (res == true)
                {
                    this.SaveDriverList();
                    UpdateScanStausAfterRemoveFromIgnoreList();
                    RefreshScanResult = true;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CLibDriver.RemoveDriversFromIgnoreList", ex);
            }

            return res;
        }

        #endregion

        #region Scan Status Update

        /// <summary>
        /// Stores the full set of counts from the finished scan, marks updates as CompletePending,
        /// stamps ScanDate in UTC and clears Rescan. If no status is stored, nothing is written and
        /// null is returned. Errors are logged and also return null.
        /// </summary>
        public ScanStatus UpdateScanStausAfterScan()
        {
            ScanStatus scanStatus = null;
            try
            {
                scanStatus = GlobalObjects.GENERAL_SETTINGS.GetLastScanStaus();

                if (scanStatus != null)
                {
                    scanStatus.DevicesScanned = DeviceCount;

                    scanStatus.IgnoredDrivers = IgnoredDriversCount;

                    scanStatus.OldMissingDrivers = OutdatedDriversCount;

                    scanStatus.UpToDateDrivers = UpToDateDriversCount;

                    scanStatus.DriverUpdateStatus = DriverUpdateStatus.CompletePending;

                    scanStatus.ScanDate = DateTime.UtcNow;

                    scanStatus.Rescan = 0;

                    GlobalObjects.GENERAL_SETTINGS.SetLastScanStatus(scanStatus);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CLibDriver.UpdateResultAfterScan", ex);
            }
            return scanStatus;
        }

        /// <summary>
        /// Refreshes only the outdated and up-to-date counts, marks the status UpdateComplete and
        /// stamps UpdateDate in UTC. ScanDate and Rescan are left as they were.
        /// </summary>
        public ScanStatus UpdateScanStausAfterUpdate()
        {
            ScanStatus scanStatus = null;
            try
            {
                scanStatus = GlobalObjects.GENERAL_SETTINGS.GetLastScanStaus();

                if (scanStatus != null)
                {
                    scanStatus.OldMissingDrivers = OutdatedDriversCount;

                    scanStatus.UpToDateDrivers = UpToDateDriversCount;

                    scanStatus.DriverUpdateStatus = DriverUpdateStatus.UpdateComplete;
                    scanStatus.UpdateDate = DateTime.UtcNow;

                    GlobalObjects.GENERAL_SETTINGS.SetLastScanStatus(scanStatus);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CLibDriver.UpdateScanStatusAfterUpdate", ex);
            }
            return scanStatus;
        }

        /// <summary>
        /// Only the ignored and outdated counts change. Rescan is not set here, unlike the
        /// remove-from-ignore path.
        /// </summary>
        public ScanStatus UpdateScanStausAfterAddToIgnoreList()
        {
            ScanStatus scanStatus = null;
            try
            {
                scanStatus = GlobalObjects.GENERAL_SETTINGS.GetLastScanStaus();


                if (scanStatus != null)
                {
                    scanStatus.IgnoredDrivers = IgnoredDriversCount;

                    scanStatus.OldMissingDrivers = OutdatedDriversCount;

                    GlobalObjects.GENERAL_SETTINGS.SetLastScanStatus(scanStatus);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CLibDriver.UpdateScanStatusAfterAddToIgnore", ex);
            }
            return scanStatus;
        }

        /// <summary>
        /// Removing a driver from the ignore list can move it back into the outdated or up-to-date
        /// counts, so all three counts are refreshed and Rescan is set to 1.
        /// </summary>
        public ScanStatus UpdateScanStausAfterRemoveFromIgnoreList()
        {
            ScanStatus scanStatus = null;
            try
            {
                scanStatus = GlobalObjects.GENERAL_SETTINGS.GetLastScanStaus();

                if (scanStatus != null)
                {
                    scanStatus.IgnoredDrivers = IgnoredDriversCount;

                    scanStatus.OldMissingDrivers = OutdatedDriversCount;

                    scanStatus.UpToDateDrivers = UpToDateDriversCount;

                    scanStatus.Rescan = 1;

                    GlobalObjects.GENERAL_SETTINGS.SetLastScanStatus(scanStatus);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CLibDriver.UpdateScanStatusAfterRemoveFromIgnoreList", ex);
            }
            return scanStatus;
        }

        /// <summary>
        /// Changes only the Rescan flag to 1, leaving every count and date as stored. RestoreDriver
        /// calls it before, during cancellation and after the loop.
        /// </summary>
        public ScanStatus UpdateRescanScanStaus()
        {
            ScanStatus scanStatus = null;
            try
            {
                scanStatus = GlobalObjects.GENERAL_SETTINGS.GetLastScanStaus();

                if (scanStatus != null)
                {
                    scanStatus.Rescan = 1;

                    GlobalObjects.GENERAL_SETTINGS.SetLastScanStatus(scanStatus);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CLibDriver.UpdateRescanScanStaus", ex);
            }
            return scanStatus;
        }

        /// <summary>
        /// Updates the counts a restore can change, outdated and up-to-date, and sets Rescan to 1.
        /// Ignored and device counts are left unchanged.
        /// </summary>
        public ScanStatus UpdateScanStausAfterRestore()
        {
            ScanStatus scanStatus = null;
            try
            {
                scanStatus = GlobalObjects.GENERAL_SETTINGS.GetLastScanStaus();

                if (scanStatus != null)
                {
                    scanStatus.OldMissingDrivers = OutdatedDriversCount;

                    scanStatus.UpToDateDrivers = UpToDateDriversCount;

                    scanStatus.Rescan = 1;

                    GlobalObjects.GENERAL_SETTINGS.SetLastScanStatus(scanStatus);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CLibDriver.UpdateScanStausAfterRestore", ex);
            }
            return scanStatus;
        }



        #endregion


        #region Scan Result Serialization

        /// <summary>
        /// Returns false without touching DriverList when no scan status is stored or the status is
        /// NotScanned. It returns true at once if a list is already in memory and DeviceCount is
        /// above zero. Otherwise it reads the encrypted scan-result file.
        /// </summary>
        public bool LoadDriverList()
        {
            bool bRet = false;
            try
            {
                ScanStatus scanStatus = GlobalObjects.GENERAL_SETTINGS.GetLastScanStaus();
                if (scanStatus == null || scanStatus.DriverUpdateStatus == DriverUpdateStatus.NotScanned)
                {
                    return false;
                }
                if (DriverList != null && DeviceCount > 0)
                {
                    return true;
                }

                ICollection<DriverInformation> driverInformationList = null;
                if (GlobalObjects.SERIALIZE_DATA.DeserializeDataEnc<DriverInformation>(ref driverInformationList, GlobalObjects.GetDriverScanResultPath()))
                {
                    // DriverList is replaced by whatever was read, even an empty collection. The
                    // method then returns true only if at least one driver was loaded.
                    DriverList = driverInformationList.ToList();
                    bRet = driverInformationList.Count > 0;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CLibDriver.LoadDriverList", ex);
            }
            return bRet;
        }

        /// <summary>
        /// Writes the whole in-memory DriverList to the encrypted scan-result file that
        /// LoadDriverList reads. A null list writes nothing. Errors are logged and not rethrown.
        /// </summary>
        public void SaveDriverList()
        {
            try
            {
                if (DriverList != null)
                {
                    // The local copy exists because SerializeDataEnc takes its list by ref and a
                    // property cannot be passed that way. It refers to the same list object.
                    List<DriverInformation> DriverInformationList = DriverList;
                    GlobalObjects.SERIALIZE_DATA.SerializeDataEnc<DriverInformation>(ref DriverInformationList, GlobalObjects.GetDriverScanResultPath());
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CLibDriver.SaveDriverList", ex);
            }
        }

        public void SaveDriverListForDebugOnly(string id)
        {
        }

        /// <summary>
        /// Creates a System.Timers.Timer that raises Elapsed every 10,000 ms and calls
        /// KeepAwakeTimer_Tick on a thread-pool thread. Setting Enabled to true already starts it,
        /// and Start keeps it running.
        /// </summary>
        public void StartKeepAwakeTimer()
        {
            try
            {
                GlobalObjects.AppLogger.WriteLogVerbose("CLibDriver.StartKeepAwakeTimer");
                _keepAwakeTimer = new Timer()
                {
                    Enabled = true,
                    Interval = 10 * 1000
                };
                _keepAwakeTimer.Elapsed += new ElapsedEventHandler(KeepAwakeTimer_Tick);
                _keepAwakeTimer.Start();
                GlobalObjects.AppLogger.WriteLogVerbose("CLibDriver.KeepAwakeTimer started");
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CLibDriver.StartKeepAwakeTimer", ex);
            }
        }

        /// <summary>
        /// Stops and disposes the timer and sets the field to null, so a later start creates a new
        /// one. When no timer exists it only logs.
        /// </summary>
        public void StopKeepAwakeTimer()
        {
            try
            {
                GlobalObjects.AppLogger.WriteLogVerbose("CLibDriver.StopKeepAwakeTimer");
                if (_keepAwakeTimer != null)
                {
                    _keepAwakeTimer.Stop();
                    _keepAwakeTimer.Dispose();
                    _keepAwakeTimer = null;
                    GlobalObjects.AppLogger.WriteLogVerbose("CLibDriver.KeepAwakeTimer stopped");
                }
                else
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("CLibDriver.StopKeepAwakeTimer KeepAwakeTimer is null");
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CLibDriver.StopKeepAwakeTimer", ex);
            }
        }

        #endregion
        #region private functions

        /// <summary>
        /// Returns the icon for a device setup class, or null when SetupDiLoadClassIcon returns
        /// zero. Exceptions are logged with the class GUID and then rethrown to the caller.
        /// </summary>
        private Icon GetClassIcon(ref Guid guid)
        {
            try
            {
                Icon oClsIcon = null;
                IntPtr iHndIcon;
                int iIconIndex;
                if (SetupAPIDriver.SetupDiLoadClassIcon(ref guid, out iHndIcon, out iIconIndex) != 0)
                {
                    // Icon.FromHandle wraps the native handle returned by SetupDiLoadClassIcon.
                    oClsIcon = Icon.FromHandle(iHndIcon);
                }

                return oClsIcon;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(string.Format("CLibDriver.GetClassIcon({0})", guid.ToString()), ex);
                throw;
            }
        }
        /// <summary>
        /// Reads one device registry property through SetupDiGetDeviceRegistryProperty, passing
        /// 1024 as the size, and returns the Buffer field of the DATA_BUFFER after the call.
        /// </summary>
        internal static string GetDeviceRegistryProperty(IntPtr deviceInfo, ref SetupAPIDriver.SP_DEVINFO_DATA strctDevInfo, SetupAPIDriver.RegPropertyType type)
        {
            int tmpResult = 0;
            SetupAPIDriver.DATA_BUFFER data = new SetupAPIDriver.DATA_BUFFER();
            data = default(SetupAPIDriver.DATA_BUFFER);
            SetupAPIDriver.SetupDiGetDeviceRegistryProperty(deviceInfo, ref strctDevInfo, type, IntPtr.Zero, ref data, 1024, tmpResult);
            Marshal.GetLastWin32Error();
            return (data.Buffer);
        }

        /// <summary>
        /// Each character that Path.GetInvalidFileNameChars lists is replaced with '_'. For
        /// example, PCI\VEN_1 becomes PCI_VEN_1.
        /// </summary>
        internal string RemoveInvalidCharsFromFileName(string sFileName, string strReplace)
        {
            string result = System.IO.Path.GetInvalidFileNameChars().Aggregate(sFileName, (current, c) => current.Replace(c, '_'));
            // If the cleaned name still fails IsValidFileName, "_" plus strReplace is appended.
            // RestoreDriver passes an empty strReplace, so only "_" is added.
            if (IsValidFileName(result) == false)
            {
                result = result + "_" + strReplace;
            }

            return result;
        }


        #endregion
    }
}
