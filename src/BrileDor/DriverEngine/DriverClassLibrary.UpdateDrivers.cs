/*
 * Downloads, checks, backs up and installs a chosen set of drivers in one blocking run, and
 * reports each stage through RaiseInstallProgressEvent. The selected ids are matched against
 * DriverList, and each package is obtained by reusing a file whose MD5 matches, copying or moving
 * an existing file, or downloading it. The run then backs up the drivers, optionally creates a
 * restore point, checks .cat trust, and sorts trusted drivers first. Each driver is then
 * extracted, passed to DPInst if trusted, its result code decoded, and UpdateDriver called. Pause
 * and stop flags are polled between stages, and instance fields carry counters, the current
 * driver, restore-log text and untrusted-prompt flags across the helper calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading;
using System.Windows;
using BrileDor.Upgrader;
using BrileDor.Base;
using BrileDor.DriverEngine.Helper;
using BrileDor.Settings;
using BrileDor.Utility;
using Microsoft.Win32;

namespace BrileDor.DriverEngine
{
    public partial class DriverClassLibrary
    {
        /// <summary>
        /// Using Device Coinstaller (DPInst.exe) Method
        /// </summary>
        public bool UpdateDrivers(IntPtr hwndParent, List<int> driverIds, ref BackgroundWorker workerThread)
        {
            // These are declared outside the try so the catch and finally can see them;
            // bTriggerRescan defaults to true in case reading the scan status throws.
            string appPath;
            ScanStatus ss = null;
            bool bTriggerRescan = true;
            try
            {
                InitialiseInstallVariables();
                bool bIsExitOnUser = false;
                // The keep-awake timer started here is stopped in the finally block, so every
                // return path, early stops included, turns it off.
                StartKeepAwakeTimer();

                ss = GlobalObjects.GENERAL_SETTINGS.GetLastScanStaus();
                // A rescan counts as pending when there is no stored scan status, it has no
                // UpdateDate, or that date is DateTime.MinValue; only then is a fresh install
                // summary begun and the log redirected.
                bTriggerRescan = ss == null || !ss.UpdateDate.HasValue || ss.UpdateDate.Value == DateTime.MinValue;
                if (bTriggerRescan)
                {
                    // The summary header lists system details and then opens a drivers section
                    // that later steps append to; _installSummaryPending marks that this text
                    // still has to be completed.
                    _installSummaryPending = true;

                    strInstallSummary = Environment.NewLine + "Installation Details" + Environment.NewLine;
                    strInstallSummary += "------------------------" + Environment.NewLine + Environment.NewLine;
                    strInstallSummary += $"{StringLoader.GetString("SystemDetails")} {Environment.NewLine}";
                    strInstallSummary += $"Computer Name: {GlobalObjects.oHardwareDetails.ComputerName}{Environment.NewLine}";
                    strInstallSummary += $"Operating System: {GlobalObjects.oHardwareDetails.OS}{Environment.NewLine}";
                    strInstallSummary += $"CPU: {GlobalObjects.oHardwareDetails.processorDetails.ProcessorName}{Environment.NewLine}";
                    strInstallSummary += $"{StringLoader.GetString("Memory")}: {GlobalObjects.oHardwareDetails.PhysicalMemory}";
                    strInstallSummary += Environment.NewLine + Environment.NewLine;
                    strInstallSummary += $"Driver_s_{Environment.NewLine}";
                    strInstallSummary += $"------------{Environment.NewLine}{Environment.NewLine}";

                    // For logging
                    GlobalObjects.AppLogger.SetLogPath(GlobalObjects.GetInstallLogPath());
                }

                // Logs the requested ids joined by ", ", so ids 3 and 7 are logged as "3, 7".
                GlobalObjects.AppLogger.WriteLogVerbose(string.Join(", ", driverIds.Select(z => $"{z}").ToArray()));

                // Both flags start true. The untrusted-driver prompt in the install loop waits
                // only when InstallUntrustedConfirmed is false at that point.
                InstallUntrustedConfirmed = true;
                InstallUntrustedDrivers = true;

                // These fields carry the run's state across the helpers called below. The stop
                // checks act only while backgroundWorkerRef is non-null, so a null worker disables
                // stopping.
                DriversCount = 0;
                strInstallRestoreLog = string.Empty;
                lSelectedDriversCount = driverIds.Count;
                backgroundWorkerRef = workerThread;
                // The first progress event reports the total as driverIds.Count, before the ids
                // are matched to DriverList.
                RaiseInstallProgressEvent(0, driverIds.Count, "", INSTALL_STAGES.CONNECT_TO_SERVER, 0, -1, 0, 0, 0, 0);

                // The DPInst executable is copied into the temporary install storage folder. If
                // that copy is refused with UnauthorizedAccessException, the storage folder
                // switches to a product-named folder under the user temp path and the copy is
                // retried there. The later dpinst.xml write and the final cleanup both use
                // whichever folder was chosen.
                string tempInstallStoragePath = GlobalObjects.GetInstallTempPath();
                appPath = GlobalObjects.GetDPInstallationPath();
                string destinationDPPath = GlobalObjects.GetDPDestinationPath(true, tempInstallStoragePath);
                if (File.Exists(appPath))
                {
                    try
                    {
                        Copy(appPath, destinationDPPath);
                        GlobalObjects.AppLogger.WriteLogVerbose($"Copied \"{appPath}\" to \"{destinationDPPath}\"");
                    }
                    catch (UnauthorizedAccessException uex)
                    {
                        GlobalObjects.AppLogger.LogException("", uex);
                        tempInstallStoragePath = Path.Combine(Path.GetTempPath(), GlobalObjects.GetProductName());
                        destinationDPPath = GlobalObjects.GetDPDestinationPath(true, tempInstallStoragePath);
                        if (File.Exists(appPath))
                        {
                            Copy(appPath, destinationDPPath);
                            GlobalObjects.AppLogger.WriteLogVerbose($"Copied \"{appPath}\" to \"{destinationDPPath}\"");
                        }
                    }
                }

                // Runs after the DPInst copy and before any driver is matched or downloaded.
                KillDriverPacks();

                GlobalObjects.AppLogger.WriteLogVerbose("DPInst Copied");

                // selected driver list
                List<OutdatedDriverInformation> DriversToUpdate = driverIds.Join(DriverList, id => id, driverInfo => driverInfo.DriverId, (id, driverInfo) => new OutdatedDriverInformation(id, driverInfo)).ToList();
                // DriversToUpdate comes from an inner join. It keeps the order of driverIds, drops
                // ids that have no DriverList entry, and yields one entry per match, so a
                // duplicated id or DriverId gives more than one entry.
                GlobalObjects.AppLogger.WriteLogVerbose($"Driver to update {DriversToUpdate.Count}");

                // This step only ensures that the download folder exists and collects candidate
                // zip files from it. Nothing is deleted here.
                GlobalObjects.AppLogger.WriteLogVerbose($"Cleaning of download path.");
                if (!Directory.Exists(GlobalObjects.GENERAL_SETTINGS.oDriverSetting.DriverDownloadFolder))
                {
                    GlobalObjects.AppLogger.WriteLogVerbose($"Directory \"{GlobalObjects.GENERAL_SETTINGS.oDriverSetting.DriverDownloadFolder}\" does not exists");
                    GlobalObjects.AppLogger.WriteLogVerbose($"Creating directory \"{GlobalObjects.GENERAL_SETTINGS.oDriverSetting.DriverDownloadFolder}\"");
                    Directory.CreateDirectory(GlobalObjects.GENERAL_SETTINGS.oDriverSetting.DriverDownloadFolder);
                }

                // Collects every .zip under the download folder, subfolders included, whose name
                // without extension appears case-insensitively inside some selected entry's
                // DriverKey. For example, "abc.zip" matches a key that contains "ABC". The value
                // of each pair is left empty.
                var filesInP2PFolder = Directory.GetFiles(GlobalObjects.GENERAL_SETTINGS.oDriverSetting.DriverDownloadFolder, "*.zip", SearchOption.AllDirectories)
                    .Where(o => DriversToUpdate.Any(p => p.DriverKey.ToLower().Contains(Path.GetFileNameWithoutExtension(o).ToLower()))).Select(q => new KeyValuePair<string, string>(q, string.Empty)).ToList();

                GlobalObjects.AppLogger.WriteLogVerbose("Cleaning done");

                // to know the downloaded progress
                fileDownloader = new DownloadManager();
                // The progress, completion and retry handlers are attached to a new manager for
                // this run only.
                fileDownloader.DownloadProgress += new DownloadManager.delDownloadProgress(fileDownloader_ProgressChanged);
                fileDownloader.DownloadCompleted += new DownloadManager.delDownloadCompleted(fileDownloader_DownloadCompleted);
                fileDownloader.DownloadRetry += new DownloadManager.delDownloadRetry(fileDownloader_FileDownloadSizeObtained);
                // The index is 1-based and feeds the percentage (index * 100) /
                // lSelectedDriversCount. With 4 selected drivers, the second one reports 50.
                nCompletedInstallIndex = 1;
                GlobalObjects.AppLogger.WriteLogVerbose($"Download initiated.");

                // list and try downloaded driver list
                foreach (OutdatedDriverInformation driverInformation in DriversToUpdate)
                {
                    #region Generate Unique Folder for each driver.

                    // DriversCount is reset before each driver is handled.
                    DriversCount = 0;
                    // When several selected entries share a DriverKey, the first of them renames
                    // all of their storage paths once with suffixes _1, _2, and so on. Three
                    // entries with key K and path P get P_1, P_2 and P_3, so their files and
                    // extractions do not collide. The later entries fail the First test and skip
                    // this step.
                    if (DriversToUpdate.Count(z => z.DriverKey == driverInformation.DriverKey) > 1 && DriversToUpdate.First(z => z.DriverKey == driverInformation.DriverKey) == driverInformation)
                    {
                        int nAppender = 1;

                        foreach (OutdatedDriverInformation oSameDriver in DriversToUpdate.Where(z => z.DriverKey == driverInformation.DriverKey).ToList())
                        {
                            oSameDriver.SetStoragePath(oSameDriver.GetStoragePath() + "_" + nAppender.ToString());
                            nAppender++;
                        }
                    }
                    #endregion

                    // A pause holds this loop in 250 ms sleeps before each driver, and the stop
                    // check then runs before any work on that driver.
                    GlobalObjects.AppLogger.WriteLogVerbose($"Trying to update driver {driverInformation.GetDriverInfo().DriverName}");

                    while (PauseInstall) Thread.Sleep(250);

                    // On stop, the message is added to the restore log, written in Unicode, and
                    // RestoreInstalledDrivers is told this was a user exit. The worker reference
                    // is cleared and the method returns false; the finally block still runs.
                    if ((backgroundWorkerRef != null) && StopInstall)
                    {
                        strInstallRestoreLog = strInstallRestoreLog + DateTime.Now.ToString() + " \t " + StringLoader.GetString("PROGRESS_STOP_INSTALL") + Environment.NewLine;

                        File.AppendAllText(GlobalObjects.GetInstallRestoreLogPath(), strInstallRestoreLog, Encoding.Unicode);

                        RestoreInstalledDrivers(DriversToUpdate, false, true);
                        backgroundWorkerRef = null;
                        GlobalObjects.AppLogger.WriteLogVerbose($"Install stopping by user and completing with driver {driverInformation.GetDriverInfo().DriverName}");
                        return false;
                    }

                    try
                    {
                        // These two fields are the driver id and name passed to the progress
                        // events for this driver.
                        lDriverIdBeingInstalled = driverInformation.GetDriverInfo().DriverId;
                        sDriversOriginalName = driverInformation.GetDriverInfo().DriverName;
                        cUpgrade oUpgrader = new cUpgrade
                        {
                            LocalSavePath = Path.Combine(driverInformation.GetStoragePath(), driverInformation.GetFileName()),
                            UpgradeUrl = driverInformation.GetDriverInfo().Url,
                            Md5Hash = driverInformation.GetDriverInfo().Md5
                        };

                        if (!Directory.Exists(driverInformation.GetStoragePath()))
                        {
                            Directory.CreateDirectory(driverInformation.GetStoragePath());
                        }

                        // A file already at the save path is reused only if its MD5 matches the
                        // catalogue MD5, compared ignoring case. Otherwise the code looks for
                        // another copy of the same package or downloads it.
                        if (File.Exists(oUpgrader.LocalSavePath) && string.Compare(oUpgrader.LocalSavePath.GetMD5Hash(), driverInformation.GetDriverInfo().Md5, true) == 0)
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose($"Found already downloaded file at \"{oUpgrader.LocalSavePath}\"");
                            driverInformation.SetDownloaded(true);
                            RaiseInstallProgressEvent(nCompletedInstallIndex, lSelectedDriversCount, sDriversOriginalName, INSTALL_STAGES.ALREADY_DOWNLOADED, (nCompletedInstallIndex * 100) / lSelectedDriversCount, lDriverIdBeingInstalled, 0, 0, 0, 0);
                            Thread.Sleep(500);
                        }
                        else
                        {
                            #region Copy from another driver
                            // SAME driver on another folder
                            OutdatedDriverInformation oSameDriverOnOtherFolders = DriversToUpdate.FirstOrDefault(z => z.Md5 == driverInformation.Md5 && z.GetStoragePath() != driverInformation.GetStoragePath());

                            // The first preference is another selected entry with the same Md5 in
                            // a different storage folder. If that entry's file is not on disk yet,
                            // the copy below throws, the exception is logged, and the code goes on
                            // to a normal download.
                            string sDownloadedExactFilePath = oSameDriverOnOtherFolders == null ? null : Path.Combine(oSameDriverOnOtherFolders.GetStoragePath(), oSameDriverOnOtherFolders.GetFileName());

                            // Check from any other folder of a driver
                            if (oSameDriverOnOtherFolders == null)
                            {
                                // When no matching entry exists, the code looks for a
                                // download-folder zip whose full path contains this DriverKey.
                                // FirstOrDefault on the KeyValuePair list yields a pair with a
                                // null Key when nothing matches, so the path stays null and this
                                // branch is skipped.
                                var otherFiles = filesInP2PFolder.FirstOrDefault(z => z.Key.ToLower().Contains(driverInformation.DriverKey.ToLower()));
                                sDownloadedExactFilePath = otherFiles.Key;
                            }

                            if (!string.IsNullOrEmpty(sDownloadedExactFilePath))
                            {
                                try
                                {
                                    // A file taken from another selected entry is copied, because
                                    // that entry still needs it. A file taken from the download
                                    // folder is moved.
                                    if (oSameDriverOnOtherFolders != null)
                                    {
                                        File.Copy(sDownloadedExactFilePath, oUpgrader.LocalSavePath, true);
                                    }
                                    else
                                    {
                                        MoveFile(sDownloadedExactFilePath, oUpgrader.LocalSavePath);
                                    }
                                    GlobalObjects.AppLogger.WriteLogVerbose($"Moved \"{sDownloadedExactFilePath}\" to \"{oUpgrader.LocalSavePath}\"");
                                    driverInformation.SetDownloaded(true);
                                    RaiseInstallProgressEvent(nCompletedInstallIndex, lSelectedDriversCount, sDriversOriginalName, INSTALL_STAGES.ALREADY_DOWNLOADED, (nCompletedInstallIndex * 100) / lSelectedDriversCount, lDriverIdBeingInstalled, 0, 0, 0, 0);
                                    Thread.Sleep(500);
                                    // The index is raised here because continue skips the
                                    // increment at the end of the loop body, so each driver
                                    // advances it once.
                                    nCompletedInstallIndex++;
                                    continue;
                                }
                                catch (Exception vEx)
                                {
                                    // Skiping any error as moving is not much important
                                    GlobalObjects.AppLogger.LogException("Skiping any error as moving is not much important", vEx);
                                }
                            }
                            #endregion

                            GlobalObjects.AppLogger.WriteLogVerbose($"Initiating Download \"{oUpgrader.UpgradeUrl}\" to \"{oUpgrader.LocalSavePath}\"");

                            // The driver counts as downloaded only when the download returns
                            // Success. Any other status leaves it out of backup and install.
                            eDownloadStatus iResult = fileDownloader.DownloadResumableFileWithRetry(oUpgrader, true, true, true);
                            driverInformation.SetDownloaded(iResult == eDownloadStatus.Success);
                        }

                    }
                    catch (Exception vEx)
                    {
                        // Any exception while fetching marks only this driver as not downloaded,
                        // and the loop moves on to the next one.
                        driverInformation.SetDownloaded(false);
                        GlobalObjects.AppLogger.LogException("fileDownloader.DownloadFiles", vEx);
                    }

                    nCompletedInstallIndex++;
                    GlobalObjects.AppLogger.WriteLogVerbose($"Resumable download callback completed for driver {driverInformation.GetDriverInfo().DriverName}");
                }

                GlobalObjects.AppLogger.WriteLogVerbose($"Download finished.");

                // to avoid memory leak and other issues
                fileDownloader.DownloadProgress -= new DownloadManager.delDownloadProgress(fileDownloader_ProgressChanged);
                // Removing the handlers works with new delegate instances because delegates
                // compare equal when they share a target and method. Only the progress and
                // completion handlers are detached before the manager reference is dropped.
                fileDownloader.DownloadCompleted -= new DownloadManager.delDownloadCompleted(fileDownloader_DownloadCompleted);
                fileDownloader = null;

                #region After downloading all drivers... may cancelled while/after downloading

                while (PauseInstall) Thread.Sleep(250);

                // This is the same stop sequence as inside the download loop, checked once all
                // downloads have ended.
                if ((backgroundWorkerRef != null) && this.StopInstall)
                {
                    strInstallRestoreLog = strInstallRestoreLog + DateTime.Now.ToString() + " \t " + StringLoader.GetString("PROGRESS_STOP_INSTALL") + Environment.NewLine;

                    File.AppendAllText(GlobalObjects.GetInstallRestoreLogPath(), strInstallRestoreLog, Encoding.Unicode);

                    RestoreInstalledDrivers(DriversToUpdate, false, true);
                    backgroundWorkerRef = null;
                    GlobalObjects.AppLogger.WriteLogVerbose($"Install stopping by user");
                    return false;
                }

                #endregion

                #region If not downloaded anyone / May consider as No internet connection
                // When no driver was fetched, the run ends before backup with reboot and user-exit
                // both false, and the method returns false.
                if (DriversToUpdate.Count(z => z.IsDownloaded()) == 0)
                {
                    RestoreInstalledDrivers(DriversToUpdate, false, false);
                    return false;
                }
                #endregion

                #region Backup process

                // Only drivers that were downloaded are backed up, and the backup stage is framed
                // by started and finished progress events.
                RaiseInstallProgressEvent(0, lSelectedDriversCount, "", INSTALL_STAGES.BACKUP_STARTED, 0, 0, 0, 0, 0, 0);
                BackupSelectedDrivers(ref backgroundWorkerRef, DriversToUpdate.Where(z => z.IsDownloaded()).Select(z=> z.GetDriverInfo()).ToList(), true);
                RaiseInstallProgressEvent(0, lSelectedDriversCount, "", INSTALL_STAGES.BACKUP_FINISHED, 0, 0, 0, 0, 0, 0);

                #region After taking backup of all drivers... may cancelled while/after backup
                while (PauseInstall) Thread.Sleep(250);

                if ((backgroundWorkerRef != null) && this.StopInstall)
                {
                    strInstallRestoreLog = strInstallRestoreLog + DateTime.Now.ToString() + " \t " + StringLoader.GetString("PROGRESS_STOP_INSTALL") + Environment.NewLine;

                    File.AppendAllText(GlobalObjects.GetInstallRestoreLogPath(), strInstallRestoreLog, Encoding.Unicode);

                    RestoreInstalledDrivers(DriversToUpdate, false, true);
                    backgroundWorkerRef = null;
                    GlobalObjects.AppLogger.WriteLogVerbose($"Install stopping by user");
                    return false;
                }
                #endregion

                #endregion

                #region System Restore
                // The restore point is optional. A failure is only reported through
                // FAILED_SYSTEM_RESTORE_POINT, and the install continues.
                if (GlobalObjects.GENERAL_SETTINGS.oDriverSetting.IsCreateSystemRestore)
                {
                    RaiseInstallProgressEvent(0, lSelectedDriversCount, "", INSTALL_STAGES.CREATING_SYSTEM_RESTORE_POINT, 0, 0, 0, 0, 0, 0);

                    SysRestore.EnableSystemResoreProtectionTime();

                    if (RestorePointCreation())
                    {
                        RaiseInstallProgressEvent(0, lSelectedDriversCount, "", INSTALL_STAGES.CREATED_SYSTEM_RESTORE_POINT, 0, 0, 0, 0, 0, 0);
                    }
                    else
                    {
                        RaiseInstallProgressEvent(0, lSelectedDriversCount, "", INSTALL_STAGES.FAILED_SYSTEM_RESTORE_POINT, 0, 0, 0, 0, 0, 0);
                    }
                }
                #endregion

                // Despite the log text, this stage only pulls .cat files out of each zip to judge
                // trust. The real extraction happens per driver in the install loop.
                GlobalObjects.AppLogger.WriteLogVerbose($"Extracting downloaded files.");
                RaiseInstallProgressEvent(0, lSelectedDriversCount, "", INSTALL_STAGES.INTEGRITY_CHECK_STARTED, 0, 0, 0, 0, 0, 0);

                try
                {
                    foreach (var driverInformation in DriversToUpdate.Where(z => z.IsDownloaded()))
                    {
                        #region To support Stop Install
                        while (PauseInstall) Thread.Sleep(250);
                        // A stop here clears backgroundWorkerRef, so later checks that require it
                        // are skipped. bIsExitOnUser is what carries the stop to the final
                        // RestoreInstalledDrivers call.
                        if (backgroundWorkerRef != null && StopInstall)
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose($"Install stopping by user while extracted driver {driverInformation.GetDriverInfo().DriverName}");
                            backgroundWorkerRef = null;
                            bIsExitOnUser = true;
                            break;
                        }
                        #endregion

                        // AvailableCatFile may name several catalogs separated by '|'. Each one
                        // that is found overwrites bTrustedPublisher, so the last catalog found
                        // decides. If none is found, the flag keeps its previous value.
                        string sCatFiles = driverInformation.GetDriverInfo().AvailableCatFile;
                        if (!string.IsNullOrEmpty(sCatFiles))
                        {
                            foreach (string sCatFile in sCatFiles.Split('|'))
                            {
                                // The relative folder is the INF path up to and including its last
                                // backslash. "x\\y\\a.inf" gives "x\\y\\", and an INF with no
                                // backslash gives "" because LastIndexOf returns -1.
                                string sRelativeInfPath = driverInformation.GetDriverInfo().AvailableInf.Substring(0, driverInformation.GetDriverInfo().AvailableInf.LastIndexOf("\\") + 1);

                                string extractPath = Path.Combine(GlobalObjects.GetInstallTempExtractPath(), "CATCHECK");
                                if (!Directory.Exists(extractPath))
                                {
                                    Directory.CreateDirectory(extractPath);
                                }

                                string downloadPath = Path.Combine(driverInformation.GetStoragePath(), driverInformation.GetFileName());
                                // Only the named catalog is requested from the zip into a shared
                                // CATCHECK folder. It is then expected at CATCHECK plus the INF's
                                // relative folder plus the catalog name.
                                FileExtractor oCatExtractor = new FileExtractor(sCatFile, downloadPath, extractPath);
                                oCatExtractor.Extract(null);

                                string sFullPath = Path.Combine(extractPath, Path.Combine(sRelativeInfPath, sCatFile));
                                if (File.Exists(sFullPath))
                                {
                                    bool bTrusted = oDriverHelper.bIsCatFileTrusted(sFullPath);
                                    driverInformation.GetDriverInfo().bTrustedPublisher = bTrusted;
                                    GlobalObjects.AppLogger.WriteLogVerbose($"{driverInformation.GetDriverInfo().DriverName} - bTrusted = {bTrusted.ToString()}");
                                }

                                try
                                {
                                    // The CATCHECK folder is removed after every catalog so the
                                    // next check starts empty. A failed delete is logged and
                                    // ignored.
                                    FileExtractor.DeleteDirectory(extractPath);
                                }
                                catch (Exception ex)
                                {
                                    GlobalObjects.AppLogger.LogException("", ex);
                                }
                            }
                        }
                        else
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose($"No cat file avilable to check");
                        }

                    }
                }
                catch (Exception ex)
                {
                    // An exception stops checking for all remaining drivers, which keep their
                    // current trust flags. The install still goes on.
                    GlobalObjects.AppLogger.LogException("", ex);
                }

                RaiseInstallProgressEvent(0, lSelectedDriversCount, "", INSTALL_STAGES.INTEGRITY_CHECK_FINISHED, 0, 0, 0, 0, 0, 0);

                // When sorting by a bool in descending order, true comes before false, so trusted
                // drivers install first. OrderBy is stable, so each group keeps its earlier order.
                DriversToUpdate = DriversToUpdate.OrderByDescending(z => z.GetDriverInfo().bTrustedPublisher).ToList();

                #region To support Stop Install
                while (PauseInstall) Thread.Sleep(250);
                if (backgroundWorkerRef != null && StopInstall)
                {
                    strInstallRestoreLog = strInstallRestoreLog + DateTime.Now.ToString() + " \t " + StringLoader.GetString("PROGRESS_STOP_INSTALL") + Environment.NewLine;

                    File.AppendAllText(GlobalObjects.GetInstallRestoreLogPath(), strInstallRestoreLog, Encoding.Unicode);

                    RestoreInstalledDrivers(DriversToUpdate, false, true);
                    backgroundWorkerRef = null;
                    GlobalObjects.AppLogger.WriteLogVerbose($"Install stopping by user");
                    return false;
                }
                #endregion

                // Before the install loop, the current DPInst log is moved aside to
                // treHandlerLogs.log in the same folder.
                string sDPInstLog = Path.Combine(oDriverHelper.GetDirectoryPath(10), GlobalObjects.GetDevoInstallLogFile());
                string sDPInstLatestLog = Path.Combine(oDriverHelper.GetDirectoryPath(10), "treHandlerLogs.log");

                GlobalObjects.oHelper.MoveFile(sDPInstLog, sDPInstLatestLog);

                Reinumerate_Device();

                nCompletedInstallIndex = 1;
                bool bIsRebootRequired = false;
                GlobalObjects.AppLogger.WriteLogVerbose("Started instltall");

                // This query is deferred and runs again each time it is enumerated, including the
                // two Count calls in the untrusted prompt.
                IEnumerable<OutdatedDriverInformation> downloadedDrivers = DriversToUpdate.Where(z => z.IsDownloaded());

                foreach (var driverInformation in downloadedDrivers)
                {
                    #region To support Stop Install
                    while (PauseInstall) Thread.Sleep(250);
                    if (backgroundWorkerRef != null && StopInstall)
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose($"Install stopping by user while installing driver {driverInformation.GetDriverInfo().DriverName}");
                        backgroundWorkerRef = null;
                        bIsExitOnUser = true;
                        break;
                    }
                    #endregion

                    GlobalObjects.AppLogger.WriteLogVerbose($"Installing {driverInformation.GetDriverInfo().DriverName}");

                    // For an untrusted driver without confirmation, the event reports the
                    // untrusted and trusted counts. The loop then sleeps in 250 ms steps until
                    // InstallUntrustedConfirmed turns true. If the answer rejects untrusted
                    // drivers, continue skips this driver, and the index increment at the end of
                    // the loop is skipped with it.
                    if (!driverInformation.GetDriverInfo().bTrustedPublisher && !InstallUntrustedConfirmed)
                    {
                        RaiseInstallUntrustedEvent(downloadedDrivers.Count(z => !z.GetDriverInfo().bTrustedPublisher), downloadedDrivers.Count(z => z.GetDriverInfo().bTrustedPublisher));
                        GlobalObjects.AppLogger.WriteLogVerbose($"InstallUntrustedDrivers = {InstallUntrustedDrivers}");
                        while (!InstallUntrustedConfirmed)
                        {
                            Thread.Sleep(250);
                        }
                        if(!InstallUntrustedDrivers)
                        {
                            continue;
                        }
                    }

                    if (driverInformation.IsDownloaded())
                    {
                        // Unique install of same driver
                        bool bAlreadyInstalled = false;
                        GlobalObjects.AppLogger.WriteLogVerbose($"Driver downloaded to {Path.Combine(driverInformation.GetStoragePath(), driverInformation.GetFileName())}");

                        // 1 means success in this loop. Each failure path sets it to 0, and a
                        // driver found to be already installed keeps 1.
                        int iRetVal = 1;

                        // When several selected entries share a key, an earlier one may already
                        // have installed the driver. DriverDate is read from HKEY_LOCAL_MACHINE
                        // joined with the key and parsed with the M/d/yyyy pattern; a match with
                        // AvailableDate skips installing. An unparsable value throws outside the
                        // per-driver try and ends the whole run through the outer catch.
                        if (DriversToUpdate.Where(z => z.DriverKey == driverInformation.DriverKey).ToList().Count > 1 && !string.IsNullOrEmpty(driverInformation.GetDriverInfo().DriverKey))
                        {
                            // This is to check whether the driver with different id already installed
                            GlobalObjects.AppLogger.WriteLogVerbose($"Checking whether the driver already installed");
                            GlobalObjects.AppLogger.WriteLogVerbose("Driver Key");

                            object vDriverDate = Registry.GetValue(Path.Combine("HKEY_LOCAL_MACHINE", driverInformation.GetDriverInfo().DriverKey), "DriverDate", null);
                            if (vDriverDate != null)
                            {
                                DateTimeFormatInfo dtFormat = new DateTimeFormatInfo();
                                dtFormat.ShortDatePattern = "M/d/yyyy";
                                DateTime driverDate = Convert.ToDateTime(vDriverDate, dtFormat);
                                if (driverDate == driverInformation.GetDriverInfo().AvailableDate)
                                {
                                    GlobalObjects.AppLogger.WriteLogVerbose($"Already installed skipping");
                                    bAlreadyInstalled = true;
                                }
                            }
                        }

                        lDriverIdBeingInstalled = driverInformation.GetDriverInfo().DriverId;

                        if (!bAlreadyInstalled)
                        {
                            try
                            {
                                // The extractor is given the INF's file name, so "x\\y\\a.inf"
                                // gives "a.inf", along with the package path and this driver's
                                // extract path.
                                RaiseInstallProgressEvent(nCompletedInstallIndex, lSelectedDriversCount, driverInformation.GetDriverInfo().DriverName, INSTALL_STAGES.INSTALLING, (nCompletedInstallIndex * 100) / lSelectedDriversCount, lDriverIdBeingInstalled, 0, 0, 0, 0);
                                string extractPath = Path.Combine(driverInformation.GetStoragePath(), driverInformation.GetFileName());
                                FileExtractor oZipX = new FileExtractor(driverInformation.GetDriverInfo().AvailableInf.Substring(driverInformation.GetDriverInfo().AvailableInf.LastIndexOf("\\") + 1), extractPath, driverInformation.GetExtractPath());

                                GlobalObjects.AppLogger.WriteLogVerbose($"Trying to Extracting the driver {driverInformation.GetDriverInfo().DriverName}");
                                // After a successful extraction, dpinst.xml in the install storage
                                // folder is rewritten with the title "Name (Id)", with '<' escaped
                                // as &lt; for XML.
                                if (oZipX.Extract(null))
                                {
                                    // Update dpinst.xml
                                    CreateDpInstXMlFile((driverInformation.GetDriverInfo().DriverName + $" ({driverInformation.GetDriverInfo().DriverId.ToString()})").Replace("<", "&lt;"), tempInstallStoragePath, false);

                                    // call dpinst
                                    string nRet = string.Empty;

                                    // Untrusted drivers never run DPInst. The forced result
                                    // "03000000" decodes below as a first pair of "03" and a state
                                    // of "00", so it goes down the success path to UpdateDriver
                                    // with trusted set to false.
                                    if (!driverInformation.GetDriverInfo().bTrustedPublisher)
                                    {
                                        GlobalObjects.AppLogger.WriteLogVerbose($"Skiping install because {driverInformation.GetDriverInfo().DriverName} is not signed.");
                                        GlobalObjects.AppLogger.WriteLogVerbose($"Custom install for not signed driver will be taken soon");
                                        nRet = "03000000";
                                    }
                                    else
                                    {
                                        // The earlier DPInst log is moved aside so this run writes
                                        // a fresh one. That fresh log then replaces the restore
                                        // log file, whose text is copied into the app log, and the
                                        // saved log is moved back.
                                        GlobalObjects.oHelper.MoveFile(sDPInstLog, sDPInstLatestLog);
                                        nRet = ExecuteDpInst(destinationDPPath, false);

                                        if (File.Exists(GlobalObjects.GetInstallRestoreLogPath()))
                                        {
                                            File.Delete(GlobalObjects.GetInstallRestoreLogPath());
                                        }

                                        GlobalObjects.oHelper.MoveFile(sDPInstLog, GlobalObjects.GetInstallRestoreLogPath());
                                        GlobalObjects.oHelper.MoveFile(sDPInstLatestLog, sDPInstLog);

                                        GlobalObjects.AppLogger.WriteLogVerbose($"ExecuteDpInst called for driver {driverInformation.GetDriverInfo().DriverName}");
                                        GlobalObjects.AppLogger.WriteLogVerbose(File.ReadAllText(GlobalObjects.GetInstallRestoreLogPath(), Encoding.Unicode));
                                        GlobalObjects.AppLogger.WriteLogVerbose($"ExecuteDpInst retured value for driver {driverInformation.GetDriverInfo().DriverName}");
                                        GlobalObjects.AppLogger.WriteLogVerbose($"{nRet}");

                                    }

                                    // nRet is read as four two-character fields. An nRet shorter
                                    // than eight characters makes Substring throw, which is caught
                                    // per driver and counted as a failure.
                                    string sInstallReturnValue = nRet.Substring(0, 2);
                                    nRet.Substring(2, 2);
                                    string sOemCodeTxt = nRet.Substring(4, 2);
                                    string sState = nRet.Substring(6, 2);

                                    // && binds tighter than ||, so this is success when the first
                                    // pair is "03" with state "00", when the OEM pair is not "00"
                                    // with state "00", or when nRet is "FFFFFFFF". For example,
                                    // "00010000" fails this test and is handled in the else
                                    // branch.
                                    if (sInstallReturnValue == "03" && sState == "00" || (sOemCodeTxt != "00" && sState == "00") || nRet == "FFFFFFFF")
                                    {
                                        GlobalObjects.AppLogger.WriteLogVerbose($"Driver install success for {driverInformation.GetDriverInfo().DriverName}");
                                        GlobalObjects.AppLogger.WriteLogVerbose("Treat as success");
                                        iRetVal = 0;

                                        // Get the path
                                        string sFullInfFilePath = Path.Combine(driverInformation.GetExtractPath(), driverInformation.GetDriverInfo().AvailableInf);
                                        bool bAlreadyProcessed = false;


                                        // If the INF exists at its catalogue path, a result of 1
                                        // from UpdateDriver settles the driver. The reboot flag is
                                        // only ever raised, never cleared, across drivers.
                                        if (File.Exists(sFullInfFilePath))
                                        {
                                            bool bRebootRequired = false;
                                            iRetVal = UpdateDriver(hwndParent, sFullInfFilePath, driverInformation.GetDriverInfo().AvailableHardwareId, ref bRebootRequired, true, driverInformation.GetDriverInfo().bTrustedPublisher);

                                            if (iRetVal == 1)
                                            {
                                                bAlreadyProcessed = true;
                                                if (!bIsRebootRequired)
                                                {
                                                    bIsRebootRequired = bRebootRequired;
                                                }
                                            }
                                        }

                                        // Otherwise each file from the extraction is tried, and
                                        // iRetVal ends as the last file's result. If the list is
                                        // empty, iRetVal stays at the 0 set above and the driver
                                        // counts as failed.
                                        if (!bAlreadyProcessed)
                                        {
                                            // Some drivers may be not present in root folder, so loop through each one of them
                                            foreach (string sInfPath in oZipX.Files)
                                            {
                                                RaiseInstallProgressEvent(nCompletedInstallIndex, lSelectedDriversCount, driverInformation.GetDriverInfo().DriverName, INSTALL_STAGES.INSTALLING, (nCompletedInstallIndex * 100) / lSelectedDriversCount, lDriverIdBeingInstalled, 0, 0, 0, 0);

                                                bool bRebootRequired = false;
                                                iRetVal = UpdateDriver(hwndParent, sInfPath, driverInformation.GetDriverInfo().AvailableHardwareId, ref bRebootRequired, true, driverInformation.GetDriverInfo().bTrustedPublisher);

                                                if (!bIsRebootRequired)
                                                {
                                                    bIsRebootRequired = bRebootRequired;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // "40" and "02" mean a reboot is needed and the driver
                                        // counts as installed. Any other first pair except "00" is
                                        // a failure, and "00" keeps success. For example,
                                        // "40000000" succeeds with a reboot, and "05000000" fails.
                                        if (sInstallReturnValue == "40" || sInstallReturnValue == "02")
                                        {
                                            bIsRebootRequired = true;
                                        }
                                        else if (sInstallReturnValue != "00")
                                        {
                                            iRetVal = 0;
                                        }
                                    }
                                }
                                else
                                {
                                    // Extraction errors are joined, one per line, into the restore
                                    // log under the localized skip message, and the driver is
                                    // marked failed.
                                    string sExtractionErrors = string.Empty;
                                    if (oZipX != null && oZipX.Errors != null && oZipX.Errors.Count > 0)
                                    {
                                        sExtractionErrors = string.Join(Environment.NewLine, oZipX.Errors.ToArray());
                                    }

                                    strInstallRestoreLog = strInstallRestoreLog + DateTime.Now.ToString() + " \t " + string.Format(StringLoader.GetString("FailedExtractSkippingInstall"), extractPath) + Environment.NewLine + $"{sExtractionErrors}{Environment.NewLine}";

                                    iRetVal = 0;
                                    GlobalObjects.AppLogger.WriteLogVerbose($"Failed to extract {extractPath}");
                                    GlobalObjects.AppLogger.WriteLogVerbose($"Retuned error message of extraction {sExtractionErrors}");
                                }

                                // Never try to pre check hardware id here
                                FileExtractor.DeleteDirectory(driverInformation.GetExtractPath().Substring(0, driverInformation.GetExtractPath().LastIndexOf("_")));
                            }
                            catch (Exception vEx)
                            {
                                // The full exception text goes into the restore log, and the
                                // driver counts as failed.
                                strInstallRestoreLog = strInstallRestoreLog + DateTime.Now.ToString() + " \t " + $"{vEx.ToString()}" + Environment.NewLine;
                                iRetVal = 0;
                                GlobalObjects.AppLogger.LogException("Driver installation exception", vEx);
                            }
                        }
                        else
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose($"Already installed, marked as success {driverInformation.GetDriverInfo().DriverName}");
                        }

                        // Everything is done
                        if (iRetVal == 1)
                        {
                            // On success the driver gets a 100% progress event and a history
                            // record, and is marked installed. Every DriverList entry with this id
                            // has the localized "[UPDATED]" marker appended to its name.
                            RaiseInstallProgressEvent(nCompletedInstallIndex, lSelectedDriversCount, driverInformation.GetDriverInfo().DriverName, INSTALL_STAGES.INSTALLING, 100, lDriverIdBeingInstalled, 0, 0, 0, 0);

                            AddInformationToHistory(driverInformation.GetDriverInfo(), OPERATION_TYPE.INSTALL);
                            driverInformation.SetInstalled(true);
                            DriverList.Where(z => z.DriverId == driverInformation.GetDriverInfo().DriverId).ToList().ForEach(z => z.DriverName = z.DriverName + " " + StringLoader.GetString("[UPDATED]"));

                            RaiseInstallProgressEvent(nCompletedInstallIndex, lSelectedDriversCount, driverInformation.GetDriverInfo().DriverName, INSTALL_STAGES.INSTALL_SUCCESS, 0, lDriverIdBeingInstalled, 0, 0, 0, 0);
                        }
                        else
                        {
                            // A failed untrusted driver sets bIsExitOnUser, which sends the final
                            // RestoreInstalledDrivers call down the user-exit path. A failed
                            // trusted driver instead records its Md5 as ExcludedMd5 on the first
                            // DriverList entry with that Md5.
                            if (!driverInformation.GetDriverInfo().bTrustedPublisher)
                            {
                                bIsExitOnUser = true;
                            }
                            strInstallRestoreLog = strInstallRestoreLog + DateTime.Now.ToString() + " \t " + StringLoader.GetString("INSTALL_FAILED_FOR") + driverInformation.GetDriverInfo().DriverName + Environment.NewLine;

                            if (driverInformation.GetDriverInfo().bTrustedPublisher)
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose($"ExcludedMd5 updated to {driverInformation.GetDriverInfo().DriverName}");
                                DriverList.FirstOrDefault(z => z.Md5 == driverInformation.GetDriverInfo().Md5).ExcludedMd5 = driverInformation.GetDriverInfo().Md5;
                            }

                            RaiseInstallProgressEvent(nCompletedInstallIndex, lSelectedDriversCount, driverInformation.GetDriverInfo().DriverName, INSTALL_STAGES.INSTALL_FAILURE, 0, lDriverIdBeingInstalled, 0, 0, 0, 0);
                        }

                        // Manual-install drivers have ExcludedMd5 recorded whether or not the
                        // install succeeded.
                        if (IsManualInstall(driverInformation))
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose($"ExcludedMd5 updated to {driverInformation.GetDriverInfo().DriverName}");
                            DriverList.FirstOrDefault(z => z.Md5 == driverInformation.Md5).ExcludedMd5 = driverInformation.GetDriverInfo().Md5;
                        }
                    }
                    else
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose($"Invalid zip, skipping at Extraction and Installation {driverInformation.GetDriverInfo().DriverName}");
                    }

                    // The index advances once per driver handled here, so the percentage counts
                    // installs rather than downloads.
                    nCompletedInstallIndex++;
                    GlobalObjects.AppLogger.WriteLogVerbose($"Install completed {driverInformation.GetDriverInfo().DriverName}");
                }
                // The DPInst log that was moved aside before the loop is moved back at the end.
                GlobalObjects.oHelper.MoveFile(sDPInstLatestLog, sDPInstLog);

                // Entries that were not downloaded go to MarkDriverNotInstalled only when no user
                // exit occurred and no entry at all is downloaded.
                if (!bIsExitOnUser)
                {
                    if (DriversToUpdate.Where(z => z.IsDownloaded()).Count() == 0)
                    {
                        DriversToUpdate.Where(z => !z.IsDownloaded()).ToList().ForEach(MarkDriverNotInstalled);
                    }
                }
                // After installing, the devices are enumerated again, the driver list is saved
                // along with a debug copy tagged "Install", and the scan status is updated before
                // cleanup.
                Reinumerate_Device();
                SaveDriverList();
                SaveDriverListForDebugOnly(@"Install");
                UpdateScanStausAfterUpdate();

                #region Cleanup of temporary folders

                RaiseInstallProgressEvent(0, 0, "", INSTALL_STAGES.CLEANING, 0, 0, 0, 0, 0, 0);

                // The install storage folder chosen at the start is deleted, which is the fallback
                // temp folder if the DPInst copy fell back there.
                if (Directory.Exists(tempInstallStoragePath))
                {
                    FileExtractor.DeleteDirectory(tempInstallStoragePath);
                }
                RaiseInstallProgressEvent(0, 0, "", INSTALL_STAGES.FINISHED, 0, 0, 0, 0, 0, 0);
                #endregion

                // True is returned once this point is reached, even when some drivers failed or a
                // stop happened during the trust check or install. The reboot and user-exit flags
                // go to RestoreInstalledDrivers.
                RestoreInstalledDrivers(DriversToUpdate, bIsRebootRequired, bIsExitOnUser);
                return true;
            }
            catch (Exception vEx)
            {
                // Any exception not handled inside a stage ends the run here. A completion event
                // is raised with zero progress, OutdatedDriversCount twice, all-false flags and an
                // empty id list, and the method returns false.
                List<int> driversList = new List<int>();
                RaiseInstallCompleteEvent(0, OutdatedDriversCount, OutdatedDriversCount, false, false, false, driversList);
                GlobalObjects.AppLogger.LogException("Installation exception", vEx);
                return false;
            }
            finally
            {
                // This runs on every exit, whether success, early stop or exception: it stops the
                // keep-awake timer and updates the rescan status.
                StopKeepAwakeTimer();
                UpdateRescanScanStaus();
            }
        }
    }

}
