/*
 * Downloads and then installs a chosen set of driver packages in two optional phases, driven from
 * a background worker. The download phase joins the requested ids to `DriverList` to build install
 * cards. For each card it reuses a file whose MD5 already matches, either from another card or
 * from the download folder, and otherwise fetches the file through a `DownloadManager` whose
 * events report progress. The install phase builds the cards again, backs up the drivers, can
 * create a restore point and checks catalog trust. It then installs trusted cards first, asks once
 * about untrusted ones, and runs the DP installer and/or `UpdateDriver` for each card, recording
 * results in `DriverList` and the history. `PauseInstall` and `StopInstall` are polled between
 * stages, `iTaskCompleted` over `TotalToInstall` drives the progress percentages, and the finally
 * block always stops the keep-awake timer and updates the rescan status.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Windows;
using System.Threading;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using BrileDor.DriverEngine.Helper;
using BrileDor.Base;
using BrileDor.Settings;
using BrileDor.Utility;
using Microsoft.Win32;
using System.Globalization;
using BrileDor.Upgrader;
using System.Management;
using System.Diagnostics;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels;

namespace BrileDor.DriverEngine
{
    public partial class DriverClassLibrary
    {
        /// <summary>
        /// The ids in `iListOfIndex` are matched against `DriverInformation.DriverId`, not list
        /// positions. Returns true when the selected phases run to their end, including a
        /// download-only run. Returns false when the user stops, when the install phase finds
        /// nothing downloaded, or when an exception escapes. `sCurWorker` is stored in
        /// `currentWorker` only inside the download branch, so an install-only run uses whatever
        /// worker the field already holds.
        /// </summary>
        internal bool InstallSelectedDrivers(List<int> iListOfIndex, bool bDownloadSelected, bool bInstallSelected, ref BackgroundWorker sCurWorker)
        {

            // Any exception that escapes reaches the catch below, which reports an empty
            // completion and returns false. The finally block runs on every exit, including the
            // early returns after a stop.
            try
            {
                string downloadPath;
                // Never reassigned here, so `UpdateDriver` always receives a zero window handle.
                IntPtr handle = IntPtr.Zero;
                InitialiseInstallVariables();
                bool installStarted = false;
                // Both untrusted-driver flags are cleared on every run, so the confirmation prompt
                // further down can appear at most once per call.
                this.InstallUntrustedConfirmed = false;
                this.InstallUntrustedDrivers = false;
                this.StartKeepAwakeTimer();
                downloadPath = GlobalObjects.GetInstallTempPath();
                string dpInstallationPath = GlobalObjects.GetDPInstallationPath();
                // The installer destination is derived from `downloadPath`, so the two must be
                // recomputed together if the temp path changes.
                string dpDestinationPath = GlobalObjects.GetDPDestinationPath(true, downloadPath);
                if (bDownloadSelected)
                {

                    ScanStatus lastScanStaus = GlobalObjects.GENERAL_SETTINGS.GetLastScanStaus();
                    // The summary header is built only when no earlier scan date is recorded: the
                    // status is null, has no `UpdateDate`, or holds `DateTime.MinValue`. In that
                    // case logging is also redirected to the install log path.
                    if (lastScanStaus == null || !lastScanStaus.UpdateDate.HasValue || lastScanStaus.UpdateDate.Value == DateTime.MinValue)
                    {
                        this._installSummaryPending = true;
                        this.strInstallSummary = Environment.NewLine + "Driver auto update started" + Environment.NewLine;
                        this.strInstallSummary = this.strInstallSummary + "The following driver packs needed updating" + Environment.NewLine + Environment.NewLine;
                        this.strInstallSummary = this.strInstallSummary + StringLoader.GetString("SYSTEM_SUMMARY_BEFORE_UPDATE_STRING") + "Computer Name: " + GlobalObjects.oHardwareDetails.ComputerName + Environment.NewLine;
                        this.strInstallSummary = this.strInstallSummary + "Windows Version: " + GlobalObjects.oHardwareDetails.OS + Environment.NewLine;
                        this.strInstallSummary = this.strInstallSummary + "CPU Model: " + GlobalObjects.oHardwareDetails.processorDetails.ProcessorName + Environment.NewLine;
                        this.strInstallSummary = this.strInstallSummary + StringLoader.GetString("TOTAL_INSTALLED_RAM") + ": " + GlobalObjects.oHardwareDetails.PhysicalMemory + Environment.NewLine + Environment.NewLine;
                        this.strInstallSummary = this.strInstallSummary + "Before system update" + Environment.NewLine;
                        this.strInstallSummary = this.strInstallSummary + "===================================" + Environment.NewLine + Environment.NewLine;
                        GlobalObjects.AppLogger.SetLogPath(GlobalObjects.GetInstallLogPath());
                    }



                    GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> iListOfIndex : [{0}]", new object[]
                    {
                        string.Join(", ", from str in iListOfIndex
                                          select str.ToString())
                    });
                    this.UpdateStatusBarTextDelegate = 0;
                    this.InstallStatus = string.Empty;
                    // Counts requested ids, not matched cards. Ids with no driver still raise the
                    // denominator used in every `iTaskCompleted * 100 / TotalToInstall`
                    // percentage.
                    this.TotalToInstall = iListOfIndex.Count;
                    this.currentWorker = sCurWorker;
                    this.UpdateProgress(0, iListOfIndex.Count, "", INSTALL_STAGES.CONNECT_TO_SERVER, 0, -1L, 0L, 0L, 0, 0);
                    // Copies the installer into the download area. If access is denied, the
                    // fallback replaces `downloadPath` with a product-named folder under the user
                    // temp path and recomputes `dpDestinationPath`. Every card built afterwards,
                    // `CreateDpInstXMlFile` and the final cleanup all use that replaced path.
                    if (File.Exists(dpInstallationPath))
                    {
                        try
                        {
                            this.Copy(dpInstallationPath, dpDestinationPath);
                            GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> Copied DPinstaller from {0} to {1}", new object[]
                            {
                            dpInstallationPath,
                            dpDestinationPath
                            });
                        }
                        catch (UnauthorizedAccessException accessException)
                        {
                            GlobalObjects.AppLogger.LogException("InstallSelectedDrivers.ExtractDriverPacks", accessException);
                            downloadPath = Path.Combine(Path.GetTempPath(), GlobalObjects.GetProductName());
                            dpDestinationPath = GlobalObjects.GetDPDestinationPath(true, downloadPath);
                            if (File.Exists(dpInstallationPath))
                            {
                                this.Copy(dpInstallationPath, dpDestinationPath);
                                GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers: Copied DPinstaller from {0} to {1}", new object[]
                                {
                                dpInstallationPath,
                                dpDestinationPath
                                });
                            }
                        }
                    }
                    this.KillDriverPacks();
                    GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers: After driverpack run process and copy", new object[0]);
                    // The Join keeps the order of `iListOfIndex`. It drops ids with no matching
                    // driver, and an id that matches several drivers yields one card per match.
                    // Each card is rooted at the current `downloadPath`.
                    List<InstallCard> installCards = Enumerable.ToList<InstallCard>(Enumerable.Join<int, DriverInformation, int, InstallCard>(iListOfIndex, this.DriverList, index => index, driver => driver.DriverId, (index, driver) => new InstallCard(driver, downloadPath)));
                    GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> InstallCard array formed from driverlist . Count : {0}", new object[]
                    {
                    installCards.Count
                    });
                    GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> Before downloads .....", new object[0]);
                    // The folder must exist before `Directory.GetFiles` below, which would
                    // otherwise throw.
                    if (!Directory.Exists(GlobalObjects.GENERAL_SETTINGS.oDriverSetting.DriverDownloadFolder))
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose("DriverDownloadFolder not exists. Create folder , name ----{0}", new object[]
                        {
                        GlobalObjects.GENERAL_SETTINGS.oDriverSetting.DriverDownloadFolder
                        });
                        GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> InstallCard array formed from driverlist . Count : {0}", new object[0]);
                        Directory.CreateDirectory(GlobalObjects.GENERAL_SETTINGS.oDriverSetting.DriverDownloadFolder);
                    }
                    // Recursively lists the download folder, keeps only names ending in EXE, ZIP
                    // or CAB (compared upper-cased), and pairs each path with its MD5. These pairs
                    // let a card reuse an earlier download whose hash matches its expected MD5
                    // without fetching it again.
                    List<KeyValuePair<string, string>> downloadedFiles = Enumerable.ToList<KeyValuePair<string, string>>(Enumerable.Select<string, KeyValuePair<string, string>>(Enumerable.Where<string>(Directory.GetFiles(GlobalObjects.GENERAL_SETTINGS.oDriverSetting.DriverDownloadFolder, "*.exe*.zip*.cab*.*", SearchOption.AllDirectories), fname => !string.IsNullOrEmpty(fname) && (fname.ToUpper().EndsWith("EXE") || fname.ToUpper().EndsWith("ZIP") || fname.ToUpper().EndsWith("CAB"))), fname => new KeyValuePair<string, string>(fname, ControlExtensions.GetMD5Hash(fname))));
                    GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> prefinal list (checked all files in download folder) . Count : {0}", new object[0]);
                    // A new manager is created for each download phase. Its progress, completion
                    // and retry events are routed to this class's handlers.
                    this.fileDownloader = new DownloadManager();
                    this.fileDownloader.DownloadProgress += new DownloadManager.delDownloadProgress(this.fileDownloader_ProgressChanged);
                    this.fileDownloader.DownloadCompleted += new DownloadManager.delDownloadCompleted(this.fileDownloader_DownloadCompleted);
                    this.fileDownloader.DownloadRetry += new DownloadManager.delDownloadRetry(this.fileDownloader_FileDownloadSizeObtained);
                    // Starts at 1, so the first card reports step 1. For example, the second of
                    // four cards gives 2 * 100 / 4 = 50 percent.
                    this.iTaskCompleted = 1;
                    GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> Going to start downloading .. ", new object[0]);

                    foreach (InstallCard installCard in installCards)
                    {
                        this.UpdateStatusBarTextDelegate = 0;
                        // When several cards share a download folder, each of them gets a space
                        // and a running number appended in list order. For example, two cards on
                        // "X" become "X 1" and "X 2". After that they no longer match, so later
                        // iterations do not rename them again.
                        if (Enumerable.Count<InstallCard>(installCards, card => card.GetDownloadFolder() == installCard.GetDownloadFolder()) > 1)
                        {
                            List<InstallCard> duplicates = Enumerable.ToList<InstallCard>(Enumerable.Where<InstallCard>(installCards, card => card.GetDownloadFolder() == installCard.GetDownloadFolder()));
                            int suffix = 1;
                            foreach (InstallCard duplicateCard in duplicates)
                            {
                                duplicateCard.SetDownloadFolder(duplicateCard.GetDownloadFolder() + " " + suffix.ToString());
                                suffix++;
                            }
                        }
                        GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> InstallCard Name : {0}", new object[]
                        {
                        installCard.ThisDriver.DriverName
                        });
                        // Pause blocks the loop by polling every 250 ms. The stop test only fires
                        // while `currentWorker` is non-null.
                        while (this.PauseInstall)
                        {
                            Thread.Sleep(250);
                        }
                        if (this.currentWorker != null && this.StopInstall)
                        {
                            // A stop appends the status to the restore log file, saves the card
                            // list with the stop flag set, clears the worker and returns. The
                            // finally block still runs.
                            this.InstallStatus = this.InstallStatus + DateTime.Now.ToString() + "\t" + StringLoader.GetString("USER_CLICKED_ON_STOP_BUTTON") + "\r\n";
                            File.AppendAllText(GlobalObjects.GetInstallRestoreLogPath(), this.InstallStatus, Encoding.Unicode);
                            this.SaveDriverList(installCards, false, true);
                            this.currentWorker = null;
                            GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> User Stopped Install on downloadmode : {0}", new object[]
                            {
                            installCard.ThisDriver.DriverName
                            });
                            return false;
                        }
                        try
                        {
                            // Both fields are updated for each card, alongside the progress calls
                            // that pass them.
                            this.installCardId = installCard.ThisDriver.DriverId;
                            this.currentDriverName = installCard.ThisDriver.DriverName;
                            // Describes one download: the target is the card's folder plus file
                            // name, and the expected hash is the driver's MD5.
                            cUpgrade upgradeInformation = new cUpgrade
                            {
                                LocalSavePath = Path.Combine(installCard.GetDownloadFolder(), installCard.GetFileName()),
                                UpgradeUrl = installCard.ThisDriver.Url,
                                Md5Hash = installCard.ThisDriver.Md5
                            };
                            if (!Directory.Exists(installCard.GetDownloadFolder()))
                            {
                                Directory.CreateDirectory(installCard.GetDownloadFolder());
                            }

                            // The MD5 comparison ignores case. The download step runs when the
                            // file is missing or its hash differs; a matching file goes to the
                            // else branch and is not fetched.
                            if (!File.Exists(upgradeInformation.LocalSavePath) || string.Compare(ControlExtensions.GetMD5Hash(upgradeInformation.LocalSavePath), installCard.ThisDriver.Md5, true) != 0)
                            {
                                // Looks first for another card already marked downloaded with the
                                // same MD5, then for a pre-scanned file with that hash. When no
                                // pair matches, `FirstOrDefault` returns a default pair whose
                                // `Key` is null, so `existingFile` stays empty and the download
                                // runs.
                                InstallCard sameDownload = Enumerable.FirstOrDefault<InstallCard>(installCards, card => card != installCard && card.IsDownloaded() && string.Compare(card.ThisDriver.Md5, installCard.ThisDriver.Md5, true) == 0);
                                string existingFile = sameDownload == null ? null : Path.Combine(sameDownload.GetDownloadFolder(), sameDownload.GetFileName());
                                if (sameDownload == null)
                                {
                                    existingFile = Enumerable.FirstOrDefault<KeyValuePair<string, string>>(downloadedFiles, file => string.Compare(file.Value, installCard.ThisDriver.Md5, true) == 0).Key;
                                }
                                if (!string.IsNullOrEmpty(existingFile))
                                {
                                    try
                                    {
                                        // A successful copy marks the card downloaded and reports
                                        // `ALREADY_DOWNLOADED`. The increment just below is needed
                                        // because `continue` skips the shared increment at the end
                                        // of the loop. A failed copy is only logged and falls
                                        // through to a real download.
                                        this.Copy(existingFile, upgradeInformation.LocalSavePath);
                                        GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> Copied existing download from {0} to {1}", new object[]
                                        {
                                            existingFile,
                                            upgradeInformation.LocalSavePath
                                        });
                                        installCard.SetDownloaded(true);
                                        this.UpdateProgress(this.iTaskCompleted, this.TotalToInstall, this.currentDriverName, INSTALL_STAGES.ALREADY_DOWNLOADED, this.iTaskCompleted * 100 / this.TotalToInstall, this.installCardId, 0L, 0L, 0, 0);
                                        Thread.Sleep(500);
                                        this.iTaskCompleted++;
                                        continue;
                                    }
                                    catch (Exception copyException)
                                    {
                                        GlobalObjects.AppLogger.LogException("InstallSelectedDrivers -> FileMD5", copyException);
                                    }
                                }
                                GlobalObjects.AppLogger.WriteLogVerbose("Downloading driver ---{0} to {1}", new object[]
                                {
                                upgradeInformation.UpgradeUrl,
                                upgradeInformation.LocalSavePath
                                });
                                // The card counts as downloaded only when the status is `Success`.
                                // Any other status leaves it out of the install phase.
                                eDownloadStatus downloadStatus = this.fileDownloader.DownloadResumableFileWithRetry(upgradeInformation, true, true, true);
                                installCard.SetDownloaded(downloadStatus == eDownloadStatus.Success);
                            }
                            else
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose("File exists. Skipping Download. Path : {0}", new object[]
                                {
                                upgradeInformation.LocalSavePath
                                });
                                // Marks the card downloaded when the file already on disk has the
                                // expected hash. The shared increment after the try still runs for
                                // this path.
                                installCard.SetDownloaded(true);
                                this.UpdateProgress(this.iTaskCompleted, this.TotalToInstall, this.currentDriverName, INSTALL_STAGES.ALREADY_DOWNLOADED, this.iTaskCompleted * 100 / this.TotalToInstall, this.installCardId, 0L, 0L, 0, 0);
                            }
                        }
                        catch (Exception downloadException)
                        {
                            // Any exception during this card's download leaves it marked not
                            // downloaded and moves on to the next card.
                            installCard.SetDownloaded(false);
                            GlobalObjects.AppLogger.LogException("InstallSelectedDrivers DownloadTask", downloadException);
                        }
                        // One step per card for every path except the copy path above, which
                        // counts itself before continuing.
                        this.iTaskCompleted++;
                        GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> Downloaded for Driver Name  : {0}", new object[]
                        {
                        installCard.ThisDriver.DriverName
                        });
                    }
                    GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> Finished Downloading All ", new object[0]);
                    // The handlers are detached and the manager is dropped once every card has
                    // been processed.
                    this.fileDownloader.DownloadProgress -= new DownloadManager.delDownloadProgress(this.fileDownloader_ProgressChanged);
                    this.fileDownloader.DownloadCompleted -= new DownloadManager.delDownloadCompleted(this.fileDownloader_DownloadCompleted);
                    this.fileDownloader = null;
                }
                if (bInstallSelected)
                {
                    if (bDownloadSelected)
                    {
                        Thread.Sleep(100);
                    }
                    // Fresh `InstallCard` objects are built here. What `IsDownloaded` and
                    // `GetDownloadFolder` report on them comes from these new instances, not from
                    // the download-loop cards that were marked and renamed.
                    List<InstallCard> selectedCards = Enumerable.ToList<InstallCard>(Enumerable.Join<int, DriverInformation, int, InstallCard>(iListOfIndex, this.DriverList, index => index, driver => driver.DriverId, (index, driver) => new InstallCard(driver, downloadPath)));
                    GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> InstallCard array formed from driverlist. Count : {0}", new object[]
                    {
                    selectedCards.Count
                    });
                    while (this.PauseInstall)
                    {
                        Thread.Sleep(250);
                    }
                    if (this.currentWorker != null && this.StopInstall)
                    {
                        this.InstallStatus = this.InstallStatus + DateTime.Now.ToString() + "\t" + StringLoader.GetString("INSTALLED_ABORTED_FOR_DEBUGGING") + "\r\n";
                        File.AppendAllText(GlobalObjects.GetInstallRestoreLogPath(), this.InstallStatus, Encoding.Unicode);
                        this.SaveDriverList(selectedCards, false, true);
                        this.currentWorker = null;
                        GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> User Stopped Install on Debug Mode............", new object[0]);
                        return false;
                    }
                    // With nothing downloaded, the list is saved without the reboot or stop flags
                    // and the method returns before any backup or restore point.
                    if (Enumerable.Count<InstallCard>(selectedCards, card => card.IsDownloaded()) == 0)
                    {
                        this.SaveDriverList(selectedCards, false, false);
                        return false;
                    }
                    this.UpdateProgress(0, this.TotalToInstall, "", INSTALL_STAGES.BACKUP_STARTED, 0, 0L, 0L, 0L, 0, 0);
                    // Only drivers of downloaded cards are backed up. The worker field is passed
                    // by reference.
                    this.BackupSelectedDrivers(ref this.currentWorker, Enumerable.ToList<DriverInformation>(Enumerable.Select<InstallCard, DriverInformation>(Enumerable.Where<InstallCard>(selectedCards, card => card.IsDownloaded()), card => card.ThisDriver)), true);
                    this.UpdateProgress(0, this.TotalToInstall, "", INSTALL_STAGES.BACKUP_FINISHED, 0, 0L, 0L, 0L, 0, 0);

                    while (this.PauseInstall)
                    {
                        Thread.Sleep(250);
                    }
                    if (this.currentWorker != null && this.StopInstall)
                    {
                        this.InstallStatus = this.InstallStatus + DateTime.Now.ToString() + "\t" + StringLoader.GetString("USER_CICKED_ON_STOP_BUTTON_AFTER_BACKUP") + "\r\n";
                        File.AppendAllText(GlobalObjects.GetInstallRestoreLogPath(), this.InstallStatus, Encoding.Unicode);
                        this.SaveDriverList(selectedCards, false, true);
                        this.currentWorker = null;
                        GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> User Stopped Install after Backup............. ", new object[0]);
                        return false;
                    }
                    // The restore point is optional, and a failure only changes the reported
                    // stage; installation continues either way.
                    if (GlobalObjects.GENERAL_SETTINGS.oDriverSetting.IsCreateSystemRestore)
                    {
                        this.UpdateProgress(0, this.TotalToInstall, "", INSTALL_STAGES.CREATING_SYSTEM_RESTORE_POINT, 0, 0L, 0L, 0L, 0, 0);
                        if (this.RestorePointCreation())
                        {
                            this.UpdateProgress(0, this.TotalToInstall, "", INSTALL_STAGES.CREATED_SYSTEM_RESTORE_POINT, 0, 0L, 0L, 0L, 0, 0);
                        }
                        else
                        {
                            this.UpdateProgress(0, this.TotalToInstall, "", INSTALL_STAGES.FAILED_SYSTEM_RESTORE_POINT, 0, 0L, 0L, 0L, 0, 0);
                        }
                    }
                    GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> Preparing to install.........", new object[0]);
                    this.UpdateProgress(0, this.TotalToInstall, "", INSTALL_STAGES.INTEGRITY_CHECK_STARTED, 0, 0L, 0L, 0L, 0, 0);
                    try
                    {
                        // `AvailableCatFile` may list several catalogs separated by '|'. Each
                        // catalog is extracted from the package into a shared temp folder, checked
                        // for trust, and the folder is deleted. With "a.cat|b.cat" the result for
                        // b.cat overwrites the one for a.cat. A catalog missing after extraction
                        // leaves `bTrustedPublisher` at its earlier value.
                        foreach (InstallCard integrityCard in Enumerable.Where<InstallCard>(selectedCards, card => card.IsDownloaded()))
                        {
                            while (this.PauseInstall)
                            {
                                Thread.Sleep(250);
                            }
                            // Unlike the other stop checks, this one only breaks out of the loop.
                            // It also clears `currentWorker`, so the later stop checks, which
                            // require a non-null worker, no longer fire.
                            if (this.currentWorker != null && this.StopInstall)
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> Stopping Install hit by the user for driver : {0}", new object[]
                                {
                                integrityCard.ThisDriver.DriverName
                                });
                                this.currentWorker = null;
                                installStarted = true;
                                break;
                            }
                            string catFiles = integrityCard.ThisDriver.AvailableCatFile;
                            if (!string.IsNullOrEmpty(catFiles))
                            {
                                foreach (string catFile in catFiles.Split(new char[] { '|' }))
                                {
                                    // Keeps the INF's folder up to and including the last
                                    // backslash: "x\y\a.inf" gives "x\y\". With no backslash,
                                    // `LastIndexOf` returns -1, so the length is 0 and the result
                                    // is empty.
                                    string infFolder = integrityCard.ThisDriver.AvailableInf.Substring(0, integrityCard.ThisDriver.AvailableInf.LastIndexOf("\\") + 1);
                                    string extractPath = Path.Combine(GlobalObjects.GetInstallTempExtractPath(), "JALVEMEX_Updates");
                                    if (!Directory.Exists(extractPath))
                                    {
                                        Directory.CreateDirectory(extractPath);
                                    }
                                    string packagePath = Path.Combine(integrityCard.GetDownloadFolder(), integrityCard.GetFileName());
                                    FileExtractor catExtractor = new FileExtractor(catFile, packagePath, extractPath);
                                    catExtractor.Extract(null);
                                    // The catalog is expected beside the INF, under the same
                                    // relative folder inside the extraction root.
                                    string catPath = Path.Combine(extractPath, Path.Combine(infFolder, catFile));
                                    if (File.Exists(catPath))
                                    {
                                        bool isTrusted = this.wgetinfo.bIsCatFileTrusted(catPath);
                                        integrityCard.ThisDriver.bTrustedPublisher = isTrusted;
                                        GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> {0} bTrustedPublisher : {1}", new object[]
                                        {
                                        integrityCard.ThisDriver.DriverName,
                                        isTrusted.ToString()
                                        });
                                    }
                                    try
                                    {
                                        FileExtractor.DeleteDirectory(extractPath);
                                    }
                                    catch (Exception deleteException)
                                    {
                                        GlobalObjects.AppLogger.LogException("InstallSelectedDrivers.DeleteIntegrityCheckFolder", deleteException);
                                    }
                                }
                            }
                            else
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers  -> Null installCard.ThisDriver.driverCatFile", new object[0]);
                            }
                        }
                    }
                    catch (Exception integrityException)
                    {
                        GlobalObjects.AppLogger.LogException("InstallSelectedDrivers.TrustedPublisher", integrityException);
                    }
                    this.UpdateProgress(0, this.TotalToInstall, "", INSTALL_STAGES.INTEGRITY_CHECK_FINISHED, 0, 0L, 0L, 0L, 0, 0);

                    // Descending on a bool puts trusted cards first. `OrderByDescending` is
                    // stable, so the original order holds within each group.
                    selectedCards = Enumerable.ToList<InstallCard>(Enumerable.OrderByDescending<InstallCard, bool>(selectedCards, card => card.ThisDriver.bTrustedPublisher));
                    while (this.PauseInstall)
                    {
                        Thread.Sleep(250);
                    }
                    if (this.currentWorker != null && this.StopInstall)
                    {
                        this.InstallStatus = this.InstallStatus + DateTime.Now.ToString() + "\t" + StringLoader.GetString("INSTALLATION_STOPPED_AFTER_INTEGRITY_CHECK") + "\r\n";
                        File.AppendAllText(GlobalObjects.GetInstallRestoreLogPath(), this.InstallStatus, Encoding.Unicode);
                        this.SaveDriverList(selectedCards, false, true);
                        this.currentWorker = null;
                        GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> User Stopped Install after Integrity........ ", new object[0]);
                        return false;
                    }
                    // The `drvload.exe` in the folder returned by `GetDirectoryPath(10)` is moved
                    // aside to a .bak name for the install loop and moved back after it.
                    string originalFile = Path.Combine(this.wgetinfo.GetDirectoryPath(10), "drvload.exe");
                    string backupFile = Path.Combine(this.wgetinfo.GetDirectoryPath(10), "drvload.exe.bak");
                    GlobalObjects.oHelper.MoveFile(originalFile, backupFile);
                    this.Reinumerate_Device();
                    // Progress counting restarts at 1 for the install steps.
                    this.iTaskCompleted = 1;
                    bool needsReboot = false;
                    GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> preparing to install", new object[0]);
                    // This is a deferred query over `selectedCards`, so it is evaluated again by
                    // each enumeration, including the two counts passed to the prompt.
                    IEnumerable<InstallCard> readyCards = Enumerable.Where<InstallCard>(selectedCards, card => card.IsDownloaded());
                    foreach (InstallCard installCard in readyCards)
                    {
                        while (this.PauseInstall)
                        {
                            Thread.Sleep(250);
                        }
                        if (this.currentWorker != null && this.StopInstall)
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> Stopping Install hit by the user for driver : {0}", new object[]
                            {
                            installCard.ThisDriver.DriverName
                            });
                            this.currentWorker = null;
                            installStarted = true;
                            break;
                        }
                        GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> Fetching {0}", new object[]
                        {
                        installCard.ThisDriver.DriverName
                        });
                        // The first untrusted card raises the prompt with the untrusted and
                        // trusted counts among ready cards. The thread then polls every 250 ms,
                        // with no timeout, until `InstallUntrustedConfirmed` is set. The flag
                        // stays set, so later untrusted cards go straight to the decision in
                        // `InstallUntrustedDrivers`.
                        if (!installCard.ThisDriver.bTrustedPublisher && !this.InstallUntrustedConfirmed)
                        {
                            this.RaiseInstallUntrustedEvent(Enumerable.Count<InstallCard>(readyCards, card => !card.ThisDriver.bTrustedPublisher), Enumerable.Count<InstallCard>(readyCards, card => card.ThisDriver.bTrustedPublisher));
                            GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> Invoke returned: {0}", new object[]
                            {
                            this.InstallUntrustedDrivers
                            });
                            while (!this.InstallUntrustedConfirmed)
                            {
                                Thread.Sleep(250);
                            }
                        }
                        // Declined untrusted cards are skipped. `continue` also skips the step
                        // increment, so they do not advance progress.
                        if (!installCard.ThisDriver.bTrustedPublisher && !this.InstallUntrustedDrivers)
                        {
                            continue;
                        }
                        if (installCard.IsDownloaded())
                        {
                            bool alreadyInstalled = false;
                            GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> Driver path to install ------{0}", new object[]
                            {
                            Path.Combine(installCard.GetDownloadFolder(), installCard.GetFileName())
                            });
                            // Starts as success. Only the failure paths reset it, so a pack found
                            // already installed counts as a success below.
                            int installResult = 1;
                            // The registry check runs only when more than one selected card shares
                            // a non-empty `DriverKey`. The `InstallationDate` value is parsed as
                            // yyyyMMdd in the invariant culture and compared to `AvailableDate`. A
                            // value in another format makes `ParseExact` throw outside the
                            // per-card try, which ends the whole run through the outer catch.
                            if (Enumerable.ToList<InstallCard>(Enumerable.Where<InstallCard>(selectedCards, card => card.ThisDriver.DriverKey == installCard.ThisDriver.DriverKey)).Count > 1 && !string.IsNullOrEmpty(installCard.ThisDriver.DriverKey))
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> Duplicate driver pack found", new object[0]);
                                GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> Checking if it was installed", new object[0]);
                                object value = Registry.GetValue(Path.Combine("HKEY_LOCAL_MACHINE\\SOFTWARE\\JALVEMEX_Driverpack", installCard.ThisDriver.DriverKey), "InstallationDate", null);
                                if (value != null)
                                {
                                    if (DateTime.ParseExact(Convert.ToString(value), "yyyyMMdd", CultureInfo.InvariantCulture) == installCard.ThisDriver.AvailableDate)
                                    {
                                        GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> Already Installed", new object[0]);
                                        alreadyInstalled = true;
                                    }
                                }
                            }
                            this.installCardId = installCard.ThisDriver.DriverId;
                            if (!alreadyInstalled)
                            {
                                try
                                {
                                    this.UpdateProgress(this.iTaskCompleted, this.TotalToInstall, installCard.ThisDriver.DriverName, INSTALL_STAGES.INSTALLING, this.iTaskCompleted * 100 / this.TotalToInstall, this.installCardId, 0L, 0L, 0, 0);
                                    string packagePath = Path.Combine(installCard.GetDownloadFolder(), installCard.GetFileName());
                                    // Extracts the package into the card's extract path, naming
                                    // the INF by its file name after the last backslash.
                                    FileExtractor extractor = new FileExtractor(installCard.ThisDriver.AvailableInf.Substring(installCard.ThisDriver.AvailableInf.LastIndexOf("\\") + 1), packagePath, installCard.GetExtractPath());
                                    GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> Trying to install : {0}", new object[]
                                    {
                                    installCard.ThisDriver.DriverName
                                    });
                                    if (extractor.Extract(null))
                                    {
                                        string key = installCard.ThisDriver.DriverName;
                                        int driverId = installCard.ThisDriver.DriverId;
                                        this.CreateDpInstXMlFile(RetrieveDriverNameWithDevID(key, driverId.ToString()).Replace("\\r?\\n(?!\\:)|(?<!(\\n|\\r)\\:.*)\\n|\\r(?!\\:)", ""), downloadPath, false);
                                        string installStatus = string.Empty;
                                        // Untrusted cards skip the DP installer. The "Nonetrusted"
                                        // status sends them straight to the manual INF install
                                        // below.
                                        if (!installCard.ThisDriver.bTrustedPublisher)
                                        {
                                            GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> Untrusted - calling Extract for {0}", new object[]
                                            {
                                            installCard.ThisDriver.DriverName
                                            });
                                            GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> ExtractAndInstall", new object[0]);
                                            installStatus = "Nonetrusted";
                                        }
                                        else
                                        {
                                            GlobalObjects.oHelper.MoveFile(originalFile, backupFile);
                                            // The installer returns a status string. Its first
                                            // eight characters are read below as four
                                            // two-character codes.
                                            installStatus = this.ExecuteDpInst(dpDestinationPath, false);
                                            if (File.Exists(GlobalObjects.GetInstallRestoreLogPath()))
                                            {
                                                File.Delete(GlobalObjects.GetInstallRestoreLogPath());
                                            }
                                            GlobalObjects.oHelper.MoveFile(originalFile, GlobalObjects.GetInstallRestoreLogPath());
                                            GlobalObjects.oHelper.MoveFile(backupFile, originalFile);
                                            GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> Called Stage Of installSelected {0}", new object[]
                                            {
                                            installCard.ThisDriver.DriverName
                                            });
                                            GlobalObjects.AppLogger.WriteLogVerbose(File.ReadAllText(GlobalObjects.GetInstallRestoreLogPath(), Encoding.Unicode), new object[0]);
                                            GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> Install Status of {0}", new object[]
                                            {
                                            installCard.ThisDriver.DriverName
                                            });
                                            GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> Install Status : {0}", new object[]
                                            {
                                            installStatus
                                            });
                                        }
                                        // Characters 0-1 give `a`, 4-5 give `strStatus` and 6-7
                                        // give `strStatus2`; characters 2-3 are read but not used.
                                        // "Nonetrusted" has 11 characters, so it parses. A string
                                        // shorter than eight characters throws, which the catch
                                        // below records as a failure.
                                        string a = installStatus.Substring(0, 2);
                                        installStatus.Substring(2, 2);
                                        string strStatus = installStatus.Substring(4, 2);
                                        string strStatus2 = installStatus.Substring(6, 2);
                                        // Examples: "03000000" or "00000100" go to the manual
                                        // install. "40000000" or "E2000000" keep success and
                                        // request a reboot. "00000000" keeps success. "01000000"
                                        // is a failure.
                                        if ((a == "03" && strStatus2 == "00") || (strStatus != "00" && strStatus2 == "00") || installStatus == "Nonetrusted")
                                        {
                                            GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> ExitCodeBasedLogic was OK in {0}", new object[]
                                            {
                                            installCard.ThisDriver.DriverName
                                            });
                                            GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> Now Manually Installing using OEM INF files.", new object[0]);
                                            // The manual path first assumes failure, then tries
                                            // `UpdateDriver` with the extracted INF and the
                                            // hardware id. A result of 1 counts as installed, and
                                            // its callback flag can request a reboot. Once
                                            // `needsReboot` is true it stays true for the rest of
                                            // the run.
                                            installResult = 0;
                                            string infFile = Path.Combine(installCard.GetExtractPath(), installCard.ThisDriver.AvailableInf);
                                            bool installedFromInf = false;
                                            if (File.Exists(infFile))
                                            {
                                                bool scsCallback = false;
                                                installResult = UpdateDriver(handle, infFile, installCard.ThisDriver.AvailableHardwareId, ref scsCallback, true, installCard.ThisDriver.bTrustedPublisher);
                                                if (installResult == 1)
                                                {
                                                    installedFromInf = true;
                                                    if (!needsReboot)
                                                    {
                                                        needsReboot = scsCallback;
                                                    }
                                                }
                                            }
                                            if (!installedFromInf)
                                            {
                                                // Fallback when the INF route did not succeed: every
                                                // extracted file is tried in turn. `installResult`
                                                // ends as the last file's result, while a reboot
                                                // request from any file is kept.
                                                foreach (string extractedFile in extractor.Files)
                                                {
                                                    this.UpdateProgress(this.iTaskCompleted, this.TotalToInstall, installCard.ThisDriver.DriverName, INSTALL_STAGES.INSTALLING, this.iTaskCompleted * 100 / this.TotalToInstall, this.installCardId, 0L, 0L, 0, 0);
                                                    bool fileCallback = false;
                                                    installResult = UpdateDriver(handle, extractedFile, installCard.ThisDriver.AvailableHardwareId, ref fileCallback, true, installCard.ThisDriver.bTrustedPublisher);
                                                    if (!needsReboot)
                                                    {
                                                        needsReboot = fileCallback;
                                                    }
                                                }
                                            }
                                        }
                                        else if (a == "40" || a == "E2")
                                        {
                                            needsReboot = true;
                                        }
                                        else if (a != "00")
                                        {
                                            installResult = 0;
                                        }
                                    }
                                    else
                                    {
                                        // Extraction errors, joined one per line, are added to the
                                        // status text, and the card is counted as failed without
                                        // attempting an install.
                                        string extractErrors = string.Empty;
                                        if (extractor != null && extractor.Errors != null && extractor.Errors.Count > 0)
                                        {
                                            extractErrors = string.Join(Environment.NewLine, extractor.Errors.ToArray());
                                        }
                                        this.InstallStatus = this.InstallStatus + DateTime.Now.ToString() + "\t" + string.Format(StringLoader.GetString("INSTALLED_ABORTED_FOR_EXTRACTION"), packagePath) + "\r\n" + extractErrors + "\r\n";
                                        installResult = 0;
                                        GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> Extraction failed for {0}", new object[]
                                        {
                                        packagePath
                                        });
                                        GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> Not attempting install as Extraction failed. Errors: {0}", new object[]
                                        {
                                        extractErrors
                                        });
                                    }
                                    // Deletes the parent of the extract path, everything before
                                    // its last backslash. For example, "C:\T\pack\inf" removes
                                    // "C:\T\pack". The delete is skipped when an exception occurs
                                    // earlier in the try.
                                    FileExtractor.DeleteDirectory(installCard.GetExtractPath().Substring(0, installCard.GetExtractPath().LastIndexOf("\\")));
                                }
                                catch (Exception installException)
                                {
                                    // Any exception during this card's install is appended to the
                                    // status text and counted as a failure. The loop then
                                    // continues with the next card.
                                    this.InstallStatus = this.InstallStatus + DateTime.Now.ToString() + "\t" + installException.ToString() + "\r\n";
                                    installResult = 0;
                                    GlobalObjects.AppLogger.LogException("InstallSelectedDrivers.MainInstall", installException);
                                }
                            }
                            else
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> Already Installed {0} ...", new object[]
                                {
                                installCard.ThisDriver.DriverName
                                });
                            }

                            // On success the card is recorded in the history and marked installed,
                            // and every `DriverList` entry with the same id is flagged as updated.
                            if (installResult == 1)
                            {
                                this.UpdateProgress(this.iTaskCompleted, this.TotalToInstall, installCard.ThisDriver.DriverName, INSTALL_STAGES.INSTALLING, 100, this.installCardId, 0L, 0L, 0, 0);
                                this.AddInformationToHistory(installCard.ThisDriver, OPERATION_TYPE.INSTALL);
                                installCard.SetInstalled(true);
                                Enumerable.ToList<DriverInformation>(Enumerable.Where<DriverInformation>(this.DriverList, driver => driver.DriverId == installCard.ThisDriver.DriverId)).ForEach(driver => driver.bIsUpdated = true);
                                this.UpdateProgress(this.iTaskCompleted, this.TotalToInstall, installCard.ThisDriver.DriverName, INSTALL_STAGES.INSTALL_SUCCESS, 0, this.installCardId, 0L, 0L, 0, 0);
                            }
                            else
                            {
                                // A failed untrusted card sets `installStarted`. That blocks the
                                // final `UpdateInstalledDriver` pass and is passed to the final
                                // save.
                                if (!installCard.ThisDriver.bTrustedPublisher)
                                {
                                    installStarted = true;
                                }
                                this.InstallStatus = this.InstallStatus + DateTime.Now.ToString() + "\t" + StringLoader.GetString("CATEGORY_ERROR_STRING") + installCard.ThisDriver.DriverName + "\r\n";
                                // A failed trusted card stores its MD5 as `ExcludedMd5` on the
                                // first driver with the same id.
                                if (installCard.ThisDriver.bTrustedPublisher)
                                {
                                    GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> Install Failed for {0}. Marking TrustedPublisher = false.", new object[]
                                    {
                                    installCard.ThisDriver.DriverName
                                    });
                                    Enumerable.FirstOrDefault<DriverInformation>(Enumerable.Where<DriverInformation>(this.DriverList, driver => driver.DriverId == installCard.ThisDriver.DriverId)).ExcludedMd5 = installCard.ThisDriver.Md5;
                                }
                                this.UpdateProgress(this.iTaskCompleted, this.TotalToInstall, installCard.ThisDriver.DriverName, INSTALL_STAGES.INSTALL_FAILURE, 0, this.installCardId, 0L, 0L, 0, 0);
                            }
                            // Cards that `hasPermanentFailed` reports as failing permanently also
                            // get their MD5 stored as `ExcludedMd5`.
                            if (this.hasPermanentFailed(installCard))
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> Exclliding {0} from AvailableDriver. Install permanently failed.", new object[]
                                {
                                installCard.ThisDriver.DriverName
                                });
                                Enumerable.FirstOrDefault<DriverInformation>(Enumerable.Where<DriverInformation>(this.DriverList, driver => driver.DriverId == installCard.ThisDriver.DriverId)).ExcludedMd5 = installCard.ThisDriver.Md5;
                            }
                        }
                        else
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> File downloaded is not valid {0}", new object[]
                            {
                            installCard.ThisDriver.DriverName
                            });
                        }
                        this.iTaskCompleted++;
                        GlobalObjects.AppLogger.WriteLogVerbose("InstallSelectedDrivers -> Completed Installation for {0}", new object[]
                        {
                        installCard.ThisDriver.DriverName
                        });
                    }
                    // Puts `drvload.exe` back from the .bak name once the loop ends, whether it
                    // completed or was stopped.
                    GlobalObjects.oHelper.MoveFile(backupFile, originalFile);
                    // Runs only when no stop or untrusted failure was recorded and every selected
                    // card reports installed. A single undownloaded or skipped card prevents it.
                    if (!installStarted && Enumerable.Count<InstallCard>(selectedCards, card => !card.IsInstalled()) == 0)
                    {
                        Enumerable.ToList<InstallCard>(Enumerable.Where<InstallCard>(selectedCards, card => card.IsInstalled())).ForEach(new Action<InstallCard>(this.UpdateInstalledDriver));
                    }
                    // Devices are enumerated again after installation, then the list and scan
                    // status are saved.
                    this.Reinumerate_Device();
                    this.SaveDriverList();
                    this.SaveDriverListForDebugOnly("LastSaveInDriverListCalled");
                    this.UpdateScanStausAfterUpdate();
                    this.UpdateProgress(0, 0, "", INSTALL_STAGES.CLEANING, 0, 0L, 0L, 0L, 0, 0);
                    // Removes the whole download path, including the fallback temp folder when the
                    // copy earlier switched to it.
                    if (Directory.Exists(downloadPath))
                    {
                        FileExtractor.DeleteDirectory(downloadPath);
                    }
                    this.UpdateProgress(0, 0, "", INSTALL_STAGES.FINISHED, 0, 0L, 0L, 0L, 0, 0);
                    // The final save carries whether any install asked for a reboot and whether
                    // the run was stopped or had an untrusted failure.
                    this.SaveDriverList(selectedCards, needsReboot, installStarted);
                }
                return true;
            }
            catch (Exception ex)
            {
                // A failure anywhere reports completion with zero installed, the outdated count
                // for both totals, all flags false and an empty id list.
                List<int> listOfIndex = new List<int>();
                this.RaiseInstallCompleteEvent(0, this.OutdatedDriversCount, this.OutdatedDriversCount, false, false, false, listOfIndex);
                GlobalObjects.AppLogger.LogException("InstallSelectedDrivers", ex);
                return false;
            }
            finally
            {
                // Runs after every return, success, stop or failure.
                this.StopKeepAwakeTimer();
                this.UpdateRescanScanStaus();
            }
        }
    }
}
