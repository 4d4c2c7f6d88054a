/*
 * Turns a device-interface broadcast into an entry in the shared _uSBDeviceInfo list, and raises
 * the library's backup, restore, scan, install and image-download notifications.
 * GetDeviceInformation splits the broadcast name on '#' and builds a registry path and a device
 * path from its first three segments. When that key exists under HKEY_LOCAL_MACHINE, it hands both
 * paths to ReadRegistryDetails, which picks a display name and appends one USBDeviceInfo. Each
 * Raise method calls its event or delegate only when a handler is attached, and logs rather than
 * rethrows anything a handler throws, so callers never see handler failures.
 */
#region UsingDirectives
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using BrileDor.Base;
using BrileDor.Utility;
#endregion

namespace BrileDor.DriverEngine
{
    public partial class DriverClassLibrary
    {
        #region Driver Detection

        /// <Description>
        /// Get device description to show in the application.
        /// </Description>
        public bool GetDeviceInformation(SetupAPIDriver.DEV_BROADCAST_DEVICEINTERFACE dvi)
        {
            // Any exception from the split, substring or registry calls is logged in the catch
            // below, and the method then returns false.
            try
            {
                // A name such as "A#B#C#D" gives four segments. Only the first three are read, and
                // anything after them is ignored.
                string[] arrDeviceDescription = dvi.dbcc_name.Split('#');

                string usbPath;

                // With fewer than three segments nothing is logged or added, and control falls
                // through to return false.
                if (arrDeviceDescription.Length >= 3)
                {

                    // The class segment is the text starting two characters past the position of
                    // the decoded marker. If the marker is absent, IndexOf gives -1, so the
                    // substring starts at index 1.
                    string strClassGuid = arrDeviceDescription[0].Substring(arrDeviceDescription[0].IndexOf(FetchEncryptedData.ByPassSecurity("TAMH25JF8I0L28")) + 2);
                    string strProtocol = arrDeviceDescription[1];
                    string strDiskId = arrDeviceDescription[2];

                    // regPath is relative to HKEY_LOCAL_MACHINE. usbPath joins the same three
                    // segments with different decoded separators and becomes the stored
                    // DevicePath.
                    string regPath = FetchEncryptedData.ByPassSecurity("AGDLESJB44HOTGKLH8VO8PABADOM79RE5TUI0HVNBJ6HNDA8G1QERCEY3V8FP") + strClassGuid + FetchEncryptedData.ByPassSecurity("66SMOPO294SL6GU3QRNKTG") + strProtocol + FetchEncryptedData.ByPassSecurity("5195HJME7ATS2OJE") + strDiskId;
                    usbPath = strClassGuid + FetchEncryptedData.ByPassSecurity("3FQK08") + strProtocol + FetchEncryptedData.ByPassSecurity("8DCUN4O4053JFPOBBI") + strDiskId;

                    // OpenSubKey opens the key read-only and returns null when the key does not
                    // exist.
                    RegistryKey parentReg = Registry.LocalMachine.OpenSubKey(regPath);

                    if (parentReg != null)
                    {
                        // RegistryKey.Name is the full name including the HKEY_LOCAL_MACHINE root,
                        // which is the form Registry.GetValue below needs.
                        ReadRegistryDetails(parentReg.Name, usbPath);
                    }
                    // True only means the name had three segments; an entry may or may not have
                    // been added.
                    return true;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(FetchEncryptedData.ByPassSecurity("AD9SITA80I"), ex);
            }
            return false;
        }

        /// <Description>
        /// Get device description to show in the application.
        /// </Description>
        private void ReadRegistryDetails(string regPath, string usbPath)
        {
            // Any failure, including ToString on a null class value when that registry value is
            // missing, is caught and logged, and then no entry is added.
            try
            {
                string strDeviceName = string.Empty;
                string keyPath = regPath;
                string[] Names = null;
                // Registry.GetValue returns the null default when the value name is missing, and
                // also returns null when the key itself does not exist.
                object tmpClassGuid = Registry.GetValue(keyPath, FetchEncryptedData.ByPassSecurity("BLTT639NBEW8"), null);

                Names = Microsoft.Win32.Registry.GetValue(keyPath, FetchEncryptedData.ByPassSecurity("KFGI34K7HP3OFK"), null) as string[];
                keyPath += FetchEncryptedData.ByPassSecurity("HJ901L14DGE09SCG57") + (tmpClassGuid != null ? tmpClassGuid.ToString() : null);

                string devClassName = (tmpClassGuid).ToString();

                string strGuid = string.Empty;
                // Name lookup runs in this order: GetPortableSoundDevices with true, then with
                // false, then GetConnectDeviceInformation with the registry class value and
                // usbPath. strGuid is passed by ref so the sound lookups can hand back a GUID with
                // the name.
                strDeviceName = GetPortableSoundDevices(ref strGuid, true);

                if (string.IsNullOrEmpty(strDeviceName))
                {
                    strDeviceName = GetPortableSoundDevices(ref strGuid, false);
                }
                if (string.IsNullOrEmpty(strDeviceName))
                {
                    strDeviceName = GetConnectDeviceInformation((tmpClassGuid).ToString(), usbPath);
                }
                else
                {
                    // When a sound-device lookup supplied the name, its GUID replaces the registry
                    // class value as the stored ClassGuid.
                    tmpClassGuid = strGuid;
                }
                // Every successful call appends an entry, and nothing checks whether usbPath is
                // already in the list.
                _uSBDeviceInfo.Add(new USBDeviceInfo()
                {
                    ClassGuid = (tmpClassGuid).ToString(),
                    DeviceName = strDeviceName,
                    DevicePath = usbPath
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(FetchEncryptedData.ByPassSecurity("AD9SITA80I"), ex);
            }
        }

        #endregion

        #region Delegate And Events

        /// <summary>
        /// Forwards backup file counts and the current path to BackupProgress subscribers. Because
        /// the delegate is multicast, a throwing handler stops the handlers after it, and the
        /// exception is only logged.
        /// </summary>
        private void RaiseBackupProgressEvent(int noOfFilesBackedup, int noOfTotalFiles, string fullPath)
        {
            try
            {
                if (BackupProgress != null)
                {
                    BackupProgress(noOfFilesBackedup, noOfTotalFiles, fullPath);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(FetchEncryptedData.ByPassSecurity("Y0AHQGNAQF8O"), ex);
            }
        }

        /// <summary>
        /// Reports the finished backup's id, name, completed and failed counts, and whether issues
        /// were identified, in that argument order.
        /// </summary>
        private void RaiseBackupCompleteEvent(int iBackupId, string backupName, int iCompletedCount, int iFailedCount, bool bIssuesIdentified)
        {
            try
            {
                if (BackupComplete != null)
                {
                    BackupComplete(iBackupId, backupName, iCompletedCount, iFailedCount, bIssuesIdentified);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(FetchEncryptedData.ByPassSecurity("2AE0AAQUBAEOI"), ex);
            }
        }

        /// <summary>
        /// Same null-check-then-invoke pattern as backup progress, but for restore counts and the
        /// current path.
        /// </summary>
        private void RaiseRestoreProgressEvent(int noOfFilesRestored, int noOfFiles, string fullPath)
        {
            try
            {
                if (RestoreProgress != null)
                {
                    RestoreProgress(noOfFilesRestored, noOfFiles, fullPath);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(FetchEncryptedData.ByPassSecurity("3AEU8AE9A0AQOIO"), ex);
            }
        }

        /// <summary>
        /// The argument order differs from the backup counterpart: the count comes first, then the
        /// issue flag, then the restore id.
        /// </summary>
        private void RaiseRestoreCompleteEvent(int completedRestoreCount, bool isIssueIdentified, int iRestoreId)
        {
            try
            {
                if (RestoreComplete != null)
                {
                    RestoreComplete(completedRestoreCount, isIssueIdentified, iRestoreId);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(FetchEncryptedData.ByPassSecurity("49EB008H0E9GQ9KI34"), ex);
            }
        }

        /// <summary>
        /// Takes no arguments, so subscribers learn only that a scan began.
        /// </summary>
        private void RaiseScanStartEvent()
        {
            try
            {
                if (DriverScanStart != null)
                {
                    DriverScanStart();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(FetchEncryptedData.ByPassSecurity("4IE90Q9I use"), ex);
            }
        }

        /// <summary>
        /// Besides the file counts and path, passes the running number of issues found so far.
        /// </summary>
        private void RaiseScanProgressEvent(int noOfFilesScanned, int noOfTotalFiles, string fullPath, int noOfIssues)
        {
            try
            {
                if (DriverScanProgress != null)
                {
                    DriverScanProgress(noOfFilesScanned, noOfTotalFiles, fullPath, noOfIssues);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(FetchEncryptedData.ByPassSecurity("3AITAPKQIUF9NI9"), ex);
            }
        }

        /// <summary>
        /// Hands each ScanResult to OutdatedDriverItemFound as it is found, one call per item.
        /// </summary>
        private void RaiseItemFoundEvent(ScanResult scanResult)
        {
            try
            {
                if (OutdatedDriverItemFound != null)
                {
                    OutdatedDriverItemFound(scanResult);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(FetchEncryptedData.ByPassSecurity("49DTEJPG"), ex);
            }
        }

        /// <summary>
        /// Passes the overall ServiceReturnCode together with the flag for whether a parent
        /// recovery is available.
        /// </summary>
        private void RaiseScanCompleteEvent(ServiceReturnCode Result, bool isParentRecoveryAvailable)
        {
            try
            {
                if (DriverScanComplete != null)
                {
                    DriverScanComplete(Result, isParentRecoveryAvailable);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(FetchEncryptedData.ByPassSecurity("8EJcanSd3ed9cb"), ex);
            }
        }

        /// <summary>
        /// Parameterless start signal for installation, using the same logging on handler failure.
        /// </summary>
        private void RaiseInstallStartEvent()
        {
            try
            {
                if (DriverInstallStart != null)
                {
                    DriverInstallStart();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(FetchEncryptedData.ByPassSecurity("9ccd3USBod66"), ex);
            }
        }

        /// <summary>
        /// The download size, downloaded amount, speed and estimated seconds default to 0, so
        /// callers with no download to report can omit them. The call goes through the
        /// _driverInstallProgress field rather than a public event name.
        /// </summary>
        private void RaiseInstallProgressEvent(int taskStartId, int taskEndId, string customStatusMessage
                                    , INSTALL_STAGES currentInstallStage, int currentInstallStageProgress,
                                            int currentTaskProgressPercent, long currentTaskDownloadSize = 0
                                            , long currentDownloadedSize = 0, int currentDownloadSpeed = 0
                                            , int currentTaskEWTInSeconds = 0)
        {
            try
            {
                if (_driverInstallProgress != null)
                {
                    _driverInstallProgress(taskStartId, taskEndId, customStatusMessage, currentInstallStage
                        , currentInstallStageProgress, currentTaskProgressPercent
                        , currentTaskDownloadSize, currentDownloadedSize, currentDownloadSpeed
                        , currentTaskEWTInSeconds);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(FetchEncryptedData.ByPassSecurity("587ITA9QED745UG5U7J"), ex);
            }
        }

        /// <summary>
        /// installedDriversCodes is forwarded as the same list reference, so handlers see whatever
        /// the caller later does to it.
        /// </summary>
        private void RaiseInstallCompleteEvent(int iStatusCode, int taskCurrentState
            , int taskPreviousState, bool isIssuesFound, bool isWarningsFound
            , bool isErrorsFound, List<int> installedDriversCodes)
        {
            try
            {
                if (_driverInstallComplete != null)
                {
                    _driverInstallComplete(iStatusCode, taskCurrentState, taskPreviousState
                        , isIssuesFound, isWarningsFound, isErrorsFound
                        , installedDriversCodes);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(FetchEncryptedData.ByPassSecurity("4755TAB3J5465838JG5E"), ex);
            }
        }

        /// <summary>
        /// Forwards the total number of installations and the position of the current one.
        /// </summary>
        private void RaiseInstallUntrustedEvent(int totalInstallations, int
       currentInstallationNo)
        {
            try
            {
                if (_driverInstallUntrusted != null)
                {
                    _driverInstallUntrusted(totalInstallations, currentInstallationNo);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(FetchEncryptedData.ByPassSecurity("7755JU88J8INU88J8I4E"), ex);
            }
        }

        /// <summary>
        /// Invokes _imgDownloadComplete with no arguments when a handler is set.
        /// </summary>
        private void RaiseImageDownloadeCompleteEvent()
        {
            try
            {
                if (_imgDownloadComplete != null)
                {
                    _imgDownloadComplete();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(FetchEncryptedData.ByPassSecurity("575JUJ5UJNNJOOF"), ex);
            }
        }
        #endregion
    }
}
