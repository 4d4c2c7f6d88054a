/*
 * Backs up a chosen list of drivers into one folder per run, named after the current time, and
 * writes an index of them that a restore can read. For each driver it waits while paused, stops on
 * cancellation and reports progress. It refreshes the driver's INF details, has BackupDriver copy
 * its files, packs the copied folder into a ".cpt" archive and records the entry. The shared
 * DriverList entry gets the archive's INF path, and the run ends with one summary event. Success
 * and failure each feed the history, the error count and the cleanup of the per-driver folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BrileDor.Base;
using BrileDor.DriverEngine.Helper;

namespace BrileDor.DriverEngine
{
    /// <summary>
    /// This is the driver class library where all the driver core logic has been defined.
    /// </summary>
    public partial class DriverClassLibrary
    {
        #region BACKUP DRIVERS


        /// <summary>
        /// This function backs up the selected drivers
        /// </summary>
        /// <param name="workerThread">Background Worker Instance</param>
        /// <param name="driverInformationList">List of drivers which need to be backedup</param>
        /// <param name="bSilentBackup">Indicated if the backup needs to be silent or not</param>
        public void BackupSelectedDrivers(ref BackgroundWorker workerThread, List<DriverInformation> driverInformationList, bool bSilentBackup = false)
        {
            // Any exception outside the per-driver handler, including one from loading the list or
            // writing setup, ends the run in the outer catch, which only logs it; no completion
            // event is raised then.
            try
            {
                if (GlobalObjects.GENERAL_SETTINGS.oDriverSetting.IsCreateFullDriverBackup)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("List of Drivers: {0}", string.Join(Environment.NewLine, driverInformationList.Select(x => x.DriverName).ToArray()));
                    // The time uses hyphens instead of colons because it becomes a folder name
                    // under DriverBackupFolder\Backup, and colons are not allowed in Windows path
                    // names.
                    Backup oBackup = new Backup { BackupDate = DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") };
                    string backupFolderWithDate = Path.Combine(GlobalObjects.GENERAL_SETTINGS.oDriverSetting.DriverBackupFolder, "Backup", oBackup.BackupDate);
                    string backupFile = System.Windows.Forms.Application.StartupPath;
                    // The helper run for each driver is StartupPath\backup\ plus the file named by
                    // irvtyWjOQEr; it is used only if that file exists.
                    backupFile = Path.Combine(Path.Combine(backupFile, "backup"), this.irvtyWjOQEr);
                    int counter = 1;
                    int errorCounter = 0;
                    // The list is loaded here because every driver is later looked up in
                    // DriverList to store its backup INF path.
                    if (DriverList == null || DriverList.Count == 0)
                    {
                        LoadDriverList();
                        RefreshDrivers();
                    }
                    // Each pass handles one driver with its own try/catch/finally, so one failure
                    // is counted and the loop goes on to the next driver.
                    for (int i = 0; i < driverInformationList.Count; i++)
                    {
                        var selDriverInformation = driverInformationList[i];
                        String backupFolderPath = String.Empty;
                        bool logFailEvt = false;
                        bool bSkipped = false;
                        try
                        {
                            // Pause is polled every 250 ms before the cancellation check, so a
                            // cancel request takes effect only once the pause is lifted.
                            while(Pause) { Thread.Sleep(250); }
                            // bSkipped keeps the finally block from writing history or raising a
                            // success event for a driver that was never processed; the finally
                            // still runs after the break.
                            if (workerThread != null && workerThread.CancellationPending)
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose("Cancellation Pending, exiting the loop");
                                bSkipped = true;
                                break;
                            }
                            GlobalObjects.AppLogger.WriteLogVerbose("Backing up Driver Id: {0},Name: {1} InstallId: {2}", selDriverInformation.DriverId, selDriverInformation.DriverName, selDriverInformation.InstallId);
                            // A normal backup reports progress against the list's own count, while
                            // a silent one reports against the shared _progressTotal as a
                            // BACKUP_PROGRESS install stage.
                            if (!bSilentBackup)
                            {
                                RaiseBackupProgressEvent(counter++, driverInformationList.Count(), selDriverInformation.DriverName);
                            }
                            else
                            {
                                RaiseInstallProgressEvent(counter++, _progressTotal, selDriverInformation.DriverName, INSTALL_STAGES.BACKUP_PROGRESS, 0, selDriverInformation.DriverId, 0, 0, 0, 0);
                            }

                            if (!string.IsNullOrEmpty(selDriverInformation.ClassGUID))
                            {
                                // Fresh details replace the selected ones only when they carry an
                                // INF and the driver name matches case-insensitively; otherwise
                                // the values already in the list are used unchanged.
                                DriverInformation detailedDriverInformation = GetDriverInformation(selDriverInformation.ClassGUID, selDriverInformation.DriverId, selDriverInformation.IsConnected);
                                if (!string.IsNullOrEmpty(detailedDriverInformation.InstalledInf) && string.Compare(selDriverInformation.DriverName, detailedDriverInformation.DriverName, true) == 0)
                                {
                                    GlobalObjects.AppLogger.WriteLogVerbose("Clearing driver info DeviceId: {0}", selDriverInformation.DriverId);
                                    GlobalObjects.AppLogger.WriteLogVerbose("Before - DeviceId: {0} INF: {1} key: {2} Dev: {3} Name: {4} GUID: {5}", selDriverInformation.DriverId,
                                        selDriverInformation.InstalledInf, selDriverInformation.DriverKey, selDriverInformation.IsConnected,
                                        selDriverInformation.DriverName, selDriverInformation.ClassGUID);
                                    selDriverInformation.InstalledInf = detailedDriverInformation.InstalledInf;
                                    selDriverInformation.InstalledInfSection = detailedDriverInformation.InstalledInfSection;
                                    selDriverInformation.InstalledDate = detailedDriverInformation.InstalledDate;
                                    selDriverInformation.InstalledVersion = detailedDriverInformation.InstalledVersion;
                                    selDriverInformation.InstalledPublisher = detailedDriverInformation.InstalledPublisher;
                                    selDriverInformation.HardwareIds = detailedDriverInformation.HardwareIds;
                                    selDriverInformation.CompatibleIds = detailedDriverInformation.CompatibleIds;
                                    GlobalObjects.AppLogger.WriteLogVerbose("After - DeviceId: {0} INF: {1} key: {2} Dev: {3} Name: {4} GUID: {5}", detailedDriverInformation.DriverId,
                                        detailedDriverInformation.InstalledInf, detailedDriverInformation.DriverKey, detailedDriverInformation.IsConnected,
                                        detailedDriverInformation.DriverName, detailedDriverInformation.ClassGUID);
                                    GlobalObjects.AppLogger.WriteLogVerbose("Cleared driver info DeviceId: {0}", selDriverInformation.DriverId);
                                }
                                else
                                {
                                    GlobalObjects.AppLogger.WriteLogVerbose("Not Connected Driver DeviceId: {0}", selDriverInformation.DriverId);
                                }
                            }
                            else
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose("Not Connected Driver DeviceId as ClassGUID is blank: {0}", selDriverInformation.DriverId);
                            }
                            GlobalObjects.AppLogger.WriteLogVerbose("Backup Driver - 0 Dev Id: {0}", selDriverInformation.DriverId);
                            // The BackupDriver record is what goes into backup.xml; it is built
                            // for every driver but added to the index only after a successful
                            // compression.
                            BackupDriver driverInfo = new BackupDriver();
                            driverInfo.DriverName = selDriverInformation.DriverName;
                            driverInfo.CatgryDesc = selDriverInformation.CategoryName;
                            driverInfo.Provider = selDriverInformation.InstalledPublisher;
                            // The first hardware id is recorded; if there is none or it is empty,
                            // the first compatible id is used instead, and otherwise the field
                            // stays unset.
                            if (selDriverInformation.HardwareIds.Count > 0)
                            {
                                driverInfo.HardwareId = selDriverInformation.HardwareIds[0].ToString();
                            }
                            if (string.IsNullOrEmpty(driverInfo.HardwareId) && selDriverInformation.CompatibleIds.Count > 0)
                            {
                                driverInfo.HardwareId = selDriverInformation.CompatibleIds[0].ToString();
                            }
                            driverInfo.DriverDate = selDriverInformation.InstalledDate.ToString(GlobalObjects.oCultureInfo);
                            driverInfo.DriverVersion = selDriverInformation.InstalledVersion;
                            driverInfo.ClassGUID = selDriverInformation.ClassGUID;
                            driverInfo.Index = selDriverInformation.IconIndex;
                            driverInfo.DriverKey = selDriverInformation.DriverKey;
                            driverInfo.InstId = selDriverInformation.InstallId;
                            driverInfo.ID = selDriverInformation.DriverId;
                            String sBackupIndexFile = string.Empty;
                            // The helper is run only on Windows with major version 6 or later and
                            // only when its file exists; its output is passed on to BackupDriver,
                            // and it stays empty when the helper is not run.
                            if (Environment.OSVersion.Version.Major >= 6 && File.Exists(backupFile))
                            {
                                sBackupIndexFile = ExecuteCommandAndGetOutput(backupFile, selDriverInformation.InstalledInf);
                            }
                            if (!string.IsNullOrEmpty(sBackupIndexFile))
                            {
                                // The backup folder name is taken from the helper's output: the
                                // text before the last "INF" is kept, and then only the part after
                                // its last backslash.
                                string sFolder = sBackupIndexFile.Substring(0, sBackupIndexFile.LastIndexOf("INF"));
                                driverInfo.BkpFolder = sFolder.Substring(sFolder.LastIndexOf("\\") + 1);
                            }
                            else
                            {
                                driverInfo.BkpFolder = string.Empty;
                            }
                            GlobalObjects.AppLogger.WriteLogVerbose("Before backup Driver Id: {0} InstalledInf: {1} driverKey: {2} IsConnected: {3} State: {4}",
                                    selDriverInformation.DriverId, selDriverInformation.InstalledInf, selDriverInformation.DriverKey, selDriverInformation.IsConnected, selDriverInformation.nodeStatus);
                            // BackupDriver is called only for a driver with a known INF and a
                            // valid driver key and node status; otherwise backupFolderPath stays
                            // empty and the driver counts as failed.
                            if (!string.IsNullOrEmpty(selDriverInformation.InstalledInf) && IsValidDriverKeyAndNodeStatus(selDriverInformation.DriverKey, selDriverInformation.IsConnected, selDriverInformation.nodeStatus))
                            {
                                backupFolderPath = BackupDriver(selDriverInformation, backupFolderWithDate, driverInformationList.Count(), sBackupIndexFile);
                            }
                            if (!string.IsNullOrEmpty(backupFolderPath))
                            {
                                // A silent backup marks the recorded driver as out of date, and a
                                // normal one does not.
                                if (bSilentBackup)
                                {
                                    driverInfo.bDriverOutDate = true;
                                }
                                else
                                {
                                    driverInfo.bDriverOutDate = false;
                                }
                                GlobalObjects.AppLogger.WriteLogVerbose("Backup Successful for - 1 Dev Id: {0} Path: {1}", selDriverInformation.DriverId, backupFolderPath);
                                // The archive sits beside the copied folder. For a folder "X\Drv\"
                                // it becomes "X\Drv.cpt", or "X\Drv_<new guid>.cpt" if that name
                                // is taken, so an earlier archive is never overwritten.
                                String zipFileName = backupFolderPath.TrimEnd('\\') + ".cpt";
                                if (File.Exists(zipFileName))
                                {
                                    zipFileName = backupFolderPath.TrimEnd('\\') + "_" + Guid.NewGuid().ToString() + ".cpt";
                                }
                                // CompressBackup is given the archive path without its ".cpt"
                                // extension.
                                oDriverHelper.CompressBackup(zipFileName.Substring(0, zipFileName.LastIndexOf('.')), backupFolderPath);
                                GlobalObjects.AppLogger.WriteLogVerbose("Compression Successful for - 1 Dev Id: {0} Zip File Path: {1}", selDriverInformation.DriverId, zipFileName);
                                // The recorded INF path is the INF inside the folder the archive
                                // extracts to, from which the restore finds the archive again.
                                driverInfo.InfFile = Path.Combine(zipFileName.Substring(0, zipFileName.LastIndexOf('.')), Path.GetFileName(selDriverInformation.InstalledInf));
                                oBackup.Drivers.Add(driverInfo);
                            }
                            else
                            {
                                // An exception in this block is counted as a failure by the catch
                                // below.
                                errorCounter = errorCounter + 1;
                                logFailEvt = true;
                            }
                            // The shared list entry gets the recorded INF path; after a failed
                            // backup it gets whatever InfFile holds, since InfFile was never set.
                            DriverList.Where(p => p.DriverId == selDriverInformation.DriverId).FirstOrDefault().backupInfPath = driverInfo.InfFile;
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException(string.Format("Error occured bacup Driver Id: {0}", selDriverInformation.DriverId), ex);
                            if (!logFailEvt)
                            {
                                errorCounter = errorCounter + 1;
                                logFailEvt = true;
                            }
                        }
                        finally
                        {
                            // On failure, the per-driver folder path is rebuilt from
                            // RetrieveDriverNameWithDevID with backslashes and asterisks replaced
                            // by underscores, so a partly copied folder can still be found and
                            // deleted below.
                            if (logFailEvt)
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose("Backup Driver - 2 Dev Id: {0}", selDriverInformation.DriverId);
                                string driverPath = RetrieveDriverNameWithDevID(selDriverInformation.DriverName, selDriverInformation.DriverId.ToString());
                                backupFolderPath = Path.Combine(backupFolderWithDate, driverPath.Replace(@"\", "_"));
                                backupFolderPath = backupFolderPath.Replace(@"*", "_");
                                // In a silent run each failed or successful driver raises a second
                                // event, so counter goes up by two for that driver instead of one.
                                if (bSilentBackup)
                                {
                                    RaiseInstallProgressEvent(counter++, _progressTotal, selDriverInformation.DriverName, INSTALL_STAGES.BACKUP_FAILURE, 0, selDriverInformation.DriverId, 0, 0, 0, 0);
                                }
                            }
                            else if (!bSkipped)
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose("Backup Driver - 3 Dev Id: {0}", selDriverInformation.DriverId);
                                // Only a driver that was neither skipped nor failed is added to
                                // the backup history.
                                AddInformationToHistory(selDriverInformation, OPERATION_TYPE.BACKUP);
                                if (bSilentBackup)
                                {
                                    RaiseInstallProgressEvent(counter++, _progressTotal, selDriverInformation.DriverName, INSTALL_STAGES.BACKUP_SUCCESS, 0, selDriverInformation.DriverId, 0, 0, 0, 0);
                                }
                            }
                            // The folder is deleted after success too, since its contents are by
                            // then in the archive; after a failure this removes partial copies.
                            if (System.IO.Directory.Exists(backupFolderPath))
                            {
                                FileExtractor.DeleteDirectory(backupFolderPath);
                            }
                        }
                        GlobalObjects.AppLogger.WriteLogVerbose("Done - 4 Dev Id:{0} {1}", selDriverInformation.DriverId, Environment.NewLine);
                    }
                    // counter - 1 counts the progress reports sent; the index is written only when
                    // that is greater than the failure count. It is backup.xml, which the restore
                    // window reads.
                    if (counter - 1 > errorCounter)
                    {
                        try
                        {
                            if (System.IO.Directory.Exists(backupFolderWithDate))
                            {
                                // The index is written only if the dated folder exists, and a
                                // write failure is logged without stopping the run.
                                File.WriteAllText(Path.Combine(backupFolderWithDate, "backup.xml"), InfFileParser.XmlSerialize(oBackup));
                            }
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException("backup.infs - 5", ex);
                        }
                    }
                    // A dated folder with no files at its top level is removed so an empty backup
                    // is not left behind; Directory.GetFiles does not count files in subfolders.
                    if (System.IO.Directory.Exists(backupFolderWithDate) && System.IO.Directory.GetFiles(backupFolderWithDate).Length == 0)
                    {
                        FileExtractor.DeleteDirectory(backupFolderWithDate);
                    }
                    // Only a normal backup raises the completion event; a silent run has already
                    // reported each driver through install-stage events.
                    if (!bSilentBackup)
                    {
                        bool bCanceled = false;
                        if (workerThread != null && workerThread.CancellationPending)
                        {
                            bCanceled = true;
                        }
                        // The event carries the list size, the dated folder, the failure count and
                        // counter - 1 as the processed count, plus whether cancellation was
                        // requested.
                        RaiseBackupCompleteEvent(driverInformationList.Count(), backupFolderWithDate, errorCounter, (counter - 1), bCanceled);
                    }
                    GlobalObjects.AppLogger.WriteLogVerbose("return from BackupSelectedDrivers");
                    return;
                }
                // This is reached only when IsCreateFullDriverBackup is off, in which case nothing
                // is backed up and no event is raised.
                GlobalObjects.AppLogger.WriteLogVerbose("Seems like the backup configuration is not correct, returning from BackupSelectedDrivers");
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("BackupSelectedDrivers", ex);
            }
        }
        #endregion
    }


}
