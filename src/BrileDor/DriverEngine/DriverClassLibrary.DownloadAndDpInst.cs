/*
 * Handles the download and install stage of driver updating: it refreshes signed download URLs
 * before they expire, restores a backed-up driver when its device reports a problem, and relays
 * download and install progress to listeners. It also writes the Dpinst.xml file and runs DPInst,
 * putting a ten-minute limit on restore runs. URL refreshes send the outdated drivers' names and
 * versions, encrypted, to the client API. The decrypted reply updates matching entries in
 * DriverList, which is then saved. Stop requests live in StopInstall and are copied into
 * fileDownloader from its event handlers. _installSummaryPending makes the summary log write and
 * log upload happen once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;
using System.Timers;
using System.Windows;
using BrileDor.Base;
using BrileDor.DriverEngine.Helper;
using BrileDor.Upgrader;
using BrileDor.Utility;
using Microsoft.Win32;
using System.IO.Compression;
using System.Web;
using Newtonsoft.Json;

namespace BrileDor.DriverEngine
{
    public partial class DriverClassLibrary
    {
        /// <summary>
        /// Only the first outdated driver's URL is read to decide whether a refresh is needed; when
        /// it is, every outdated driver is sent. There is no try/catch here, so parse or network
        /// exceptions reach the caller.
        /// </summary>
        private void CheckDriversUrlValidityMetadata()
        {
            // A null or empty OutdatedDrivers list means there is nothing to refresh, so nothing
            // is sent.
            if (OutdatedDrivers != null && OutdatedDrivers.Count > 0)
            {
                string driverUrl = OutdatedDrivers.First().Url;
                // Takes everything after the first '?'. If the URL has no '?', IndexOf returns -1
                // and the whole URL is used.
                string queryString = driverUrl.Substring(driverUrl.IndexOf('?') + 1);
                // Keeps the first parameter up to the first '&', then drops its first two
                // characters; "e=1000&x=1" becomes "e=1000" and then 1000. Remove throws when the
                // query has no '&'.
                int epochSeconds = Convert.ToInt32(queryString.Remove(queryString.IndexOf('&')).Substring(2));
                // Refreshes when the timestamp falls before now plus 900 seconds, meaning it has
                // passed or is within 15 minutes. With now at 5000, a value of 5800 refreshes and
                // 6000 does not.
                if (epochSeconds < ((int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds + 900))
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("Validating drivers metadata", null);
                    // The request lists each outdated driver by name and available version, with a
                    // file name formed as name, dot, version, such as "Net.1.2".
                    string newUpdatedList = InfFileParser.XmlSerialize(new DriverUrlsViewModel
                    {
                        DriverUrls = OutdatedDrivers.Select(x => new DriverUrl
                        {
                            DriverName = x.DriverName,
                            DriverVersion = x.AvailableVersion,
                            DriverFileName = x.DriverName + "." + x.AvailableVersion,
                        }).ToList()
                    });

                    // The XML is encrypted before it is posted, and the reply is decrypted with
                    // the same CryptographyHelper.
                    var driverStr = GlobalObjects.CryptographyHelper.EncryptText(newUpdatedList);

                    string requestURL = GlobalObjects.GetKeyFromConfig<string>("ClientApiURL") + "/browsebranch/metadata";

                    DriversModel driverResponse = new DriversModel { Drivers = driverStr };
                    NetHelper netHlpr = new NetHelper();
                    ServiceReturnCode serviceResponseCode;
                    // The service replies with a DriversModel whose Drivers string holds the
                    // encrypted XML list of new URLs.
                    DriversModel encryptedDriversModel = netHlpr.PostDataToWeb<DriversModel, DriversModel>(requestURL, driverResponse, out serviceResponseCode);

                    // A failed call or an empty reply leaves every URL unchanged and skips the
                    // save.
                    if (serviceResponseCode == ServiceReturnCode.Success && !String.IsNullOrEmpty(encryptedDriversModel.Drivers))
                    {
                        // Surrounding double quotes are trimmed first, because the reply can
                        // arrive as a quoted JSON string.
                        String decryptedURLsString = GlobalObjects.CryptographyHelper.DecryptText(encryptedDriversModel.Drivers.Trim('"'));
                        var tableData = InfFileParser.XmlUpdateDeSerialize<DriverUrlsViewModel>(decryptedURLsString);
                        DriverInformation driver = null;
                        foreach (DriverUrl itemUpdatedUrl in tableData.DriverUrls)
                        {
                            // Matches are looked up in DriverList, not OutdatedDrivers, by both
                            // name and version. Reply entries with no match are skipped.
                            driver = DriverList.FirstOrDefault(a => a.DriverName == itemUpdatedUrl.DriverName && a.AvailableVersion == itemUpdatedUrl.DriverVersion);
                            if (driver != null)
                            {
                                driver.Url = itemUpdatedUrl.Url;
                            }
                        }
                        // The updated URLs are saved only after all matches have been applied.
                        SaveDriverList();
                        GlobalObjects.AppLogger.WriteLogVerbose("Validating drivers metadata...success", null);
                    }
                }
            }
        }
        /// <summary>
        /// Does the same refresh as CheckDriversUrlValidityMetadata but parses the query parameters
        /// by name and posts to a different endpoint. All exceptions are logged rather than thrown.
        /// </summary>
        private void CheckDriversUrlValidity()
        {
            try
            {
                // Only the first outdated driver's URL is inspected; a malformed URL makes the Uri
                // constructor throw, which the catch below logs.
                if (OutdatedDrivers != null && OutdatedDrivers.Count > 0)
                {
                    // "se" is checked first as an expiry time; "ts" is used only when "se" is
                    // absent.
                    var expiresString = "se";
                    var timeStampString = "ts";

                    var driverUrl = OutdatedDrivers.First().Url;
                    var uri = new Uri(driverUrl);
                    var queryString = uri.Query;



                    // The parsed map is checked below with ContainsKey and read by key.
                    var queryParameters = oDriverHelper.ParseQueryString2(queryString);

                    bool needRefresh = false;
                    // The "se" value is read as Unix seconds and refreshed once it is in the past.
                    // Unlike the "ts" branch, it gets no 15-minute margin.
                    if (queryParameters.ContainsKey(expiresString))
                    {
                        var se = Convert.ToDouble(queryParameters[expiresString]);

                        var utcDateTime = oDriverHelper.UnixTimeStampToDateTime(se);
                        if (DateTime.UtcNow > utcDateTime) // generate url
                        {
                            needRefresh = true;
                        }
                    }
                    else if (queryParameters.ContainsKey(timeStampString))
                    {
                        // With now at 5000, a "ts" of 5800 is within the 900-second window and
                        // triggers a refresh.
                        int epochSeconds = Convert.ToInt32(queryParameters[timeStampString]);
                        if (epochSeconds < ((int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds + 900))
                        {
                            needRefresh = true;
                        }
                    }
                    else
                    {
                        // A URL carrying neither parameter is always refreshed.
                        needRefresh = true;
                    }


                    if (needRefresh)
                    {

                        GlobalObjects.AppLogger.WriteLogVerbose("Validating drivers metadata", null);
                        string newUpdatedList = InfFileParser.XmlSerialize(new DriverUrlsViewModel
                        {
                            DriverUrls = OutdatedDrivers.Select(x => new DriverUrl
                            {
                                DriverName = x.DriverName,
                                DriverVersion = x.AvailableVersion,
                                DriverFileName = x.DriverName + "." + x.AvailableVersion,
                            }).ToList()
                        });

                        var driverStr = GlobalObjects.CryptographyHelper.EncryptText(newUpdatedList);

                        // This path posts to "/configuration/update", while
                        // CheckDriversUrlValidityMetadata posts to "/browsebranch/metadata"; the
                        // request and reply formats are the same.
                        string requestURL = GlobalObjects.GetKeyFromConfig<string>("ClientApiURL") + "/configuration/update";

                        DriversModel driverResponse = new DriversModel { Drivers = driverStr };
                        NetHelper netHlpr = new NetHelper();
                        ServiceReturnCode serviceResponseCode;
                        DriversModel encryptedDriversModel = netHlpr.PostDataToWeb<DriversModel, DriversModel>(requestURL, driverResponse, out serviceResponseCode);

                        // Without success and a non-empty reply, no URL changes and nothing is
                        // saved.
                        if (serviceResponseCode == ServiceReturnCode.Success && !String.IsNullOrEmpty(encryptedDriversModel.Drivers))
                        {
                            String decryptedURLsString = GlobalObjects.CryptographyHelper.DecryptText(encryptedDriversModel.Drivers.Trim('"'));
                            var tableData = InfFileParser.XmlUpdateDeSerialize<DriverUrlsViewModel>(decryptedURLsString);
                            DriverInformation driver = null;
                            foreach (DriverUrl itemUpdatedUrl in tableData.DriverUrls)
                            {
                                // Only DriverList entries whose name and version both match get
                                // the new URL.
                                driver = DriverList.FirstOrDefault(a => a.DriverName == itemUpdatedUrl.DriverName && a.AvailableVersion == itemUpdatedUrl.DriverVersion);
                                if (driver != null)
                                {
                                    driver.Url = itemUpdatedUrl.Url;
                                }
                            }
                            SaveDriverList();
                            GlobalObjects.AppLogger.WriteLogVerbose("Validating drivers metadata...success", null);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in parsing, the request or decryption ends here, and the existing
                // URLs stay in place.
                GlobalObjects.AppLogger.LogException("Validating the url metadata", ex);
            }
        }

        /// <summary>
        /// Restores the backed up driver when the device reports a problem
        /// </summary>
        private bool DriverDownloadDownload(SelectedBackupDriver selectedDriver)
        {
            // Stays false unless the device has a problem code and a restore was started; any
            // exception also leaves it false.
            bool status = false;
            try
            {
                // A DriverRescan setting of 0 narrows the enumeration to devices present in the
                // current hardware profile. Any other value enumerates all devices, including
                // absent ones.
                int rescan = GlobalObjects.GetKeyFromConfig<int>("DriverRescan");
                SetupAPIDriver.ClassDevsFlags flags = SetupAPIDriver.ClassDevsFlags.DIGCF_ALLCLASSES;
                if (rescan == 0)
                {
                    flags |= (SetupAPIDriver.ClassDevsFlags.DIGCF_PRESENT | SetupAPIDriver.ClassDevsFlags.DIGCF_PROFILE);
                }
                // The backed-up driver's ClassGUID string must parse as a Guid, or the constructor
                // throws and the method returns false.
                Guid guid = new Guid(selectedDriver.SelectedBackUpDriver().ClassGUID);
                IntPtr infoSet = SetupAPIDriver.SetupDiGetClassDevs(ref guid, IntPtr.Zero, IntPtr.Zero, flags);
                // -1 is INVALID_HANDLE_VALUE, which SetupDiGetClassDevs returns on failure.
                if (infoSet.ToInt64() == -1L)
                {
                    return status;
                }
                SetupAPIDriver.SP_DEVINFO_DATA devInfo = new SetupAPIDriver.SP_DEVINFO_DATA();
                devInfo.cbSize = (uint)Marshal.SizeOf(devInfo);
                // DriverId is passed as the member index into the info set, so it must match the
                // index the device had when it was enumerated.
                SetupAPIDriver.SetupDiEnumDeviceInfo(infoSet, selectedDriver.SelectedBackUpDriver().DriverId, ref devInfo);
                uint status1;
                uint problem;
                // CM_Get_DevNode_Status reports the device's problem code; 0 means no problem, so
                // no restore is done.
                SetupAPIDriver.CM_Get_DevNode_Status(out status1, out problem, devInfo.DevInst, 0);
                if (problem != 0)
                {
                    List<BackupDriver> restoreDriverList = new List<BackupDriver>();
                    BackupDriver restoreDriver = new BackupDriver();
                    restoreDriver.DriverName = selectedDriver.SelectedBackUpDriver().DriverName;
                    restoreDriver.CatgryDesc = selectedDriver.SelectedBackUpDriver().CategoryName;
                    restoreDriver.Provider = selectedDriver.SelectedBackUpDriver().InstalledPublisher;
                    // Uses the first hardware ID and falls back to the first compatible ID when it
                    // is empty. An empty HardwareIds list throws here and is caught below.
                    restoreDriver.HardwareId = selectedDriver.SelectedBackUpDriver().HardwareIds[0].ToString();
                    if (string.IsNullOrEmpty(restoreDriver.HardwareId))
                    {
                        restoreDriver.HardwareId = selectedDriver.SelectedBackUpDriver().CompatibleIds[0].ToString();
                    }
                    restoreDriver.DriverDate = selectedDriver.SelectedBackUpDriver().InstalledDate.ToShortDateString();
                    restoreDriver.DriverVersion = selectedDriver.SelectedBackUpDriver().InstalledVersion;
                    restoreDriver.ClassGUID = selectedDriver.SelectedBackUpDriver().ClassGUID;
                    restoreDriver.Index = selectedDriver.SelectedBackUpDriver().IconIndex;
                    restoreDriver.InfFile = selectedDriver.SelectedBackUpDriver().backupInfPath;

                    string installLocation = System.Windows.Forms.Application.StartupPath;
                    // The helper tool is expected in the DriverBackup folder under the
                    // application's startup path. Its output is used below to find the backup
                    // folder.
                    installLocation = Path.Combine(Path.Combine(installLocation, "DriverBackup"), irvtyWjOQEr);
                    string output = string.Empty;
                    // The tool runs only on Windows NT 6.0 or later and only if the file exists;
                    // otherwise output stays empty.
                    if (Environment.OSVersion.Version.Major >= 6 && File.Exists(installLocation))
                    {
                        output = ExecuteCommandAndGetOutput(installLocation, selectedDriver.SelectedBackUpDriver().InstalledInf);
                    }

                    // An empty output leaves BkpFolder empty rather than null.
                    if (!String.IsNullOrEmpty(output))
                    {
                        // Cuts off the last path segment and keeps the folder name before it:
                        // "C:\B\X12\oem1.inf" gives "C:\B\X12" and then "X12". Output with no
                        // backslash makes Substring throw.
                        string folder = output.Substring(0, output.LastIndexOf(@"\"));
                        restoreDriver.BkpFolder = folder.Substring(folder.LastIndexOf(@"\") + 1);
                    }
                    else
                    {
                        restoreDriver.BkpFolder = String.Empty;
                    }



                    restoreDriverList.Add(restoreDriver);
                    // No worker or window handle is passed, so RestoreDriver runs synchronously,
                    // with the last argument set to true.
                    BackgroundWorker worker = null;
                    RestoreDriver(ref worker, IntPtr.Zero, restoreDriverList, true);
                    // True means a restore was started, whatever RestoreDriver achieved.
                    status = true;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Exception in DriverDownloadDownload", ex);
            }
            return status;
        }
        /// <summary>
        /// Counts drivers by InstallStatus (0 still to install, 1 installed, 2 failed) and raises
        /// the completion event with those counts.
        /// </summary>
        private void DriverDownloadProgress(List<SelectedBackupDriver> drivers, bool isRestore, bool isStopped)
        {
            try
            {
                int driversToInstallCount = drivers.Count(n => n.InstallStatus == 0);
                int completedInstallCount = drivers.Count(n => n.InstallStatus == 1);
                int failedInstallCount = drivers.Count(n => n.InstallStatus == 2);
                // A one-shot flag: the summary is written to the install log and the log upload is
                // started only once. After that, the logger writes to the error log path.
                if (_installSummaryPending)
                {
                    _installSummaryPending = false;
                    GlobalObjects.AppLogger.WriteToFile(strInstallSummary, GlobalObjects.GetInstallLogPath(), true);
                    GlobalObjects.AppLogger.SetLogPath(GlobalObjects.GetErrorLogPath());
                    // The upload runs on a BackgroundWorker, so the completion event below is not
                    // held up by it.
                    _logWorker = new System.ComponentModel.BackgroundWorker();
                    _logWorker.DoWork += logWorker_DoWork;
                    _logWorker.RunWorkerAsync();
                }
                // A stop that leaves drivers uninstalled updates the rescan scan status.
                if (isStopped && driversToInstallCount > 0)
                {
                    UpdateRescanScanStaus();
                }
                bool rescanDriver = false;
                // A rescan is requested only when every driver has been tried, at least one
                // failed, and the user did not stop. For example, 0 pending, 2 failed and not
                // stopped gives true.
                if (failedInstallCount != 0 && driversToInstallCount == 0 && !isStopped)
                {
                    rescanDriver = true;
                }
                List<int> installedDrivers = new List<int>();
                // All is used only to visit every element; the lambda always returns true, so none
                // is skipped.
                drivers.All(n =>
                {
                    if (n.InstallStatus == 1)
                    {
                        installedDrivers.Add(n.BackupDriver.DriverId);
                    }
                    return true;
                });
                // OutdatedDriversCount is passed as the total, not drivers.Count.
                RaiseInstallCompleteEvent(driversToInstallCount, OutdatedDriversCount, failedInstallCount, isRestore, isStopped, rescanDriver, installedDrivers);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("DriverClassLibrary 22", ex);
            }
        }
        /// <summary>
        /// Uploads the driver logs
        /// </summary>
        void logWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The upload is skipped if a stop was requested before the worker ran.
                if (!StopInstall)
                {
                    UploadDriverLogs();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("logWorker_DoWork", ex);
            }
        }

        /// <summary>
        /// Pause or Resume the download status
        /// </summary>
        /// <param name="pause"></param>
        public void PauseDownload(bool pause)
        {
            try
            {
                // Before any download has created fileDownloader, pausing does nothing.
                if (fileDownloader != null)
                {
                    fileDownloader.PauseDownload = pause;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Exception PauseDownload()", ex);
            }
        }

        /// <summary>
        /// Stop the driver install or download
        /// </summary>
        /// <param name="IsStop"></param>
        public void StopDownload(bool IsStop)
        {
            try
            {
                // Sets both flags so that install loops reading StopInstall and a running download
                // both see the stop.
                StopInstall = IsStop;
                if (fileDownloader != null)
                {
                    fileDownloader.StopDownload = IsStop;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Exception StopDownload()", ex);
            }
        }
        /// <summary>
        /// Is Download stoped or not
        /// </summary>
        /// <returns></returns>
        public bool IsStopDownload()
        {
            bool isStop = false;
            try
            {
                // StopInstall takes priority; the downloader's own flag is read only when
                // StopInstall is false.
                if (StopInstall)
                {
                    isStop = StopInstall;
                }
                else if (fileDownloader != null)
                {
                    isStop = fileDownloader.StopDownload;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Exception StopDownload()", ex);
            }
            return isStop;
        }

        /// <summary>
        /// Stop Install
        /// </summary>
        /// <param name="IsStop"></param>
        public void StopDriverInstall(bool IsStop)
        {
            try
            {
                // Only StopInstall is set; a running download picks it up in the next
                // fileDownloader event handler while _progressWorker is set.
                StopInstall = IsStop;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("StopDriverInstall", ex);
            }
        }
        /// <summary>
        /// Reports the download percentage with long arithmetic before the int cast: 512 of 2048
        /// bytes gives 25. A zero totalBytes would throw.
        /// </summary>
        private void fileDownloader_ProgressChanged(long totalBytes, long recievedBytes)
        {
            RaiseInstallProgressEvent(_progressCurrent, _progressTotal, _progressDriverName, INSTALL_STAGES.DOWNLOADING, (int)(recievedBytes * 100 / totalBytes), _progressDriverId, totalBytes, recievedBytes, _progressDownloadSize, 0);
            // This is where a stop set through StopDriverInstall reaches the downloader, on the
            // next progress callback.
            if (_progressWorker != null)
            {
                if (StopInstall)
                {
                    fileDownloader.StopDownload = StopInstall;
                }
            }
        }

        /// <summary>
        /// Raises a success or failure progress event for the finished download, then passes any
        /// pending stop on to the downloader.
        /// </summary>
        private void fileDownloader_DownloadCompleted(cUpgrade iupdate, eDownloadStatus downloadResult)
        {
            // Success also requires the file to exist at LocalSavePath. A reported success with no
            // file is raised as DOWNLOAD_FAILURE.
            if (downloadResult == eDownloadStatus.Success && File.Exists(iupdate.LocalSavePath))
            {
                // Overall percentage is the done count over the total, for example 3 of 8 gives
                // 37; a zero _progressTotal would throw.
                RaiseInstallProgressEvent(_progressCurrent, _progressTotal, _progressDriverName, INSTALL_STAGES.DOWNLOAD_SUCCESS, (_progressCurrent * 100) / _progressTotal, _progressDriverId, 0, 0, _progressDownloadSize, 0);
            }
            else
            {
                // Any failure after a stop request is reported as DownloadAborted instead of its
                // real status, so listeners can tell a cancel from an error.
                if (StopInstall)
                {
                    downloadResult = eDownloadStatus.DownloadAborted;
                }
                RaiseInstallProgressEvent(_progressCurrent, _progressTotal, _progressDriverName, INSTALL_STAGES.DOWNLOAD_FAILURE, (_progressCurrent * 100) / _progressTotal, _progressDriverId, 0, 0, _progressDownloadSize, (int)downloadResult);
            }
            if (_progressWorker != null)
            {
                if (StopInstall)
                {
                    fileDownloader.StopDownload = StopInstall;
                }
            }
        }

        /// <summary>
        /// Only records the file size, which later progress and completion events pass along as
        /// _progressDownloadSize.
        /// </summary>
        private void fileDownloader_FileDownloadSizeObtained(cUpgrade iupdate, eDownloadStatus downloadResult, int totalSize)
        {
            _progressDownloadSize = totalSize;
            if (_progressWorker != null)
            {
                if (StopInstall)
                {
                    fileDownloader.StopDownload = StopInstall;
                }
            }
        }

        /// <summary>
        /// Returns false only when creating the restore point throws; finding an app restore point
        /// already in place counts as success.
        /// </summary>
        private bool RestorePointCreation()
        {
            try
            {
                // A restore point is created only if the app has not made one already; otherwise
                // the method waits one second and returns true.
                if (!SysRestore.IsAppCreatedSystemRestorePoint())
                {
                    SysRestore.EnableSystemResoreProtectionTime();
                    SysRestore.CreateSystemRestorePoint(GlobalObjects.GetAppRestorePointName());
                }
                else
                    Thread.Sleep(1000);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Creating SR Point", ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Creates Dpinst.XML file
        /// </summary>
        /// <param name="DriverFolderName">Driver Folder full name</param>
        /// <param name="strXMLPath">Folder path where XML have to be created</param>
        public void CreateDpInstXMlFile(string DriverFolderName, string strXMLPath, bool bRestore = false)
        {
            try
            {
                // The file is built as the start fragment, one line naming the driver folder, then
                // the end fragment.
                string myXMLString = ExeCreateXMLStart;


                string newLine = string.Empty;
                string strXmlFilePath = Path.Combine(strXMLPath, "Dpinst.xml");
                // The old file is deleted first because AppendAllText would otherwise add to its
                // contents.
                if (File.Exists(strXmlFilePath))
                {
                    File.Delete(strXmlFilePath);
                }

                newLine += exeCreateXmlLine1NewLine1 + DriverFolderName + exeCreateXmlLine1NewLine2;
                myXMLString += (newLine + ExeCreateXMLEnd);

                GlobalObjects.AppLogger.WriteLogVerbose("Writing Dpinst.xml to {0}", strXmlFilePath);
                // AppendAllText creates the file, since it was just removed. Errors here, such as
                // a missing folder, are logged and not thrown.
                File.AppendAllText(strXmlFilePath, myXMLString);
                GlobalObjects.AppLogger.WriteLogVerbose("Completed Writing Dpinst.xml to {0}", strXmlFilePath);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Driver Installation Creating XML Exception", ex);
            }
        }

        /// <summary>
        /// Returns output of the command
        /// </summary>
        /// <param name="command"></param>
        /// <param name="arg"></param>
        /// <returns></returns>
        private string ExecuteCommandAndGetOutput(string command, string arg)
        {
            GlobalObjects.AppLogger.WriteLogVerbose("Command {0}", command);
            // Shell execution is off so output can be redirected; the window is hidden and none is
            // created.
            Process proc = new Process
            {
                StartInfo =
                    {
                        FileName = command,
                        Arguments = arg,
                        WindowStyle = ProcessWindowStyle.Hidden,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true,
                        UseShellExecute = false,
                        CreateNoWindow = true
                    }
            };
            proc.Start();
            // No ErrorDataReceived handler is attached here, so error lines are read and dropped.
            // Reading them keeps the error pipe from filling up.
            proc.BeginErrorReadLine();
            // Standard output is read to the end before waiting, so a full output pipe cannot
            // block the child while this waits for it to exit; standard error is drained in the
            // background.
            string output = proc.StandardOutput.ReadToEnd();
            proc.WaitForExit();
            GlobalObjects.AppLogger.WriteLogVerbose("Arguments {0} Output={1}", arg, output);
            return output;
        }
        /// <summary>
        /// Execute DpInst.exe and returns the exit code
        /// </summary>
        /// <param name="strExeLocation"></param>
        /// <returns></returns>
        public string ExecuteDpInst(string strExeLocation, bool bRestore = false)
        {
            GlobalObjects.AppLogger.WriteLogVerbose("\n\nStarted Executing Dpinst\n\n", null);
            GlobalObjects.AppLogger.WriteLogVerbose("dpinst exe location {0}", strExeLocation);

            // Standard output is read to the end and thrown away, for the same pipe reason as in
            // ExecuteCommandAndGetOutput; only the exit code is used.
            Process proc = new Process();
            proc.StartInfo.FileName = strExeLocation;
            // A restore run uses the silent arguments and gets a fresh ten-minute budget. A normal
            // install uses the multi-monitor arguments and has no time limit.
            if (bRestore)
            {
                _restoreTimeLeft = TimeSpan.FromMinutes(10);
                proc.StartInfo.Arguments = exeArgSilent;
            }
            else
            {
                proc.StartInfo.Arguments = exeArgMultiMonitor;
            }

            proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            proc.StartInfo.RedirectStandardOutput = true;
            proc.StartInfo.RedirectStandardError = true;
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.CreateNoWindow = true;
            proc.Start();
            proc.BeginErrorReadLine();
            // The timer ticks every second on a pool thread and counts down _restoreTimeLeft. When
            // it reaches zero, currentRestoreProcess is killed, which ends the waits below.
            if (bRestore)
            {
                GlobalObjects.AppLogger.WriteLogVerbose(driverBackupRestoreTimerStarted, null);
                _restoreProcessTimer = new System.Timers.Timer()
                {
                    Enabled = true,
                    Interval = 1000
                };
                _restoreProcessTimer.Elapsed += new ElapsedEventHandler(_restoreProcessTimer_Elapsed);
                _restoreProcessTimer.Start();
                // Stored so the timer handler can kill this process.
                currentRestoreProcess = proc;

            }
            // Blocks until DPInst closes its output, which happens when it exits or is killed.
            proc.StandardOutput.ReadToEnd();
            proc.WaitForExit();
            // Stops the timer and resets the budget so the next restore run starts with the full
            // ten minutes.
            if (bRestore)
            {
                _restoreProcessTimer.Stop();
                _restoreTimeLeft = TimeSpan.FromMinutes(10);
            }
            // Eight hexadecimal digits, two per field of the DPInst exit code, as the callers
            // read it: exit code 256 becomes "00000100".
            string strReturnCode = proc.ExitCode.ToString("X8");
            GlobalObjects.AppLogger.WriteLogVerbose("{0} exit code :{1}", strExeLocation, strReturnCode);
            GlobalObjects.AppLogger.WriteLogVerbose("\n\nCompleted Executing Dpinst\n\n", null);
            if (proc != null)
            {
                proc.Close();
            }
            return strReturnCode;
        }
        /// <summary>
        /// Each tick takes one second off the budget, so ten minutes lasts 600 ticks. The tick
        /// after that stops the timer, detaches this handler, resets the budget and kills the
        /// process.
        /// </summary>
        public void _restoreProcessTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The budget only reaches zero exactly because it starts at whole minutes and goes
            // down in one-second steps.
            if (_restoreTimeLeft > TimeSpan.Zero)
            {
                _restoreTimeLeft = _restoreTimeLeft.Subtract(TimeSpan.FromSeconds(1));
            }
            else
            {
                GlobalObjects.AppLogger.WriteLogVerbose("Stopping Driver Backup Restore timer", null);
                GlobalObjects.AppLogger.WriteLogVerbose("Time Limit Exceeded... Killing the process", null);
                // The handler is detached as well as the timer stopped, so a later restore does
                // not keep this subscription on a timer that is no longer used.
                _restoreProcessTimer.Stop();
                _restoreProcessTimer.Elapsed -= new ElapsedEventHandler(_restoreProcessTimer_Elapsed);
                _restoreTimeLeft = TimeSpan.FromMinutes(10);
                if (currentRestoreProcess != null)
                {
                    // Killing the process lets ReadToEnd and WaitForExit in ExecuteDpInst return,
                    // so the restore reports its exit code instead of hanging.
                    currentRestoreProcess.Kill();
                    GlobalObjects.AppLogger.WriteLogVerbose("Driver Backup Restore process killed", null);
                }
            }
        }
    }
}
