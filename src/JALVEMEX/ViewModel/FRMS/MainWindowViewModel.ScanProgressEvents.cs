/*
 * Turns callbacks from driver updates, the junk/privacy disk scan, the registry scan and the
 * overall scan into localized status text, counters and progress values on the scan view model and
 * the shared clean-progress arguments. Each driver install stage yields a fuller log line and a
 * shorter summary. Non-download stages are appended to the driver scanner's install summary, and
 * each install success or failure advances the driver counter before a DriverUpdate_Progress
 * refresh. Disk results build running junk and privacy sums that feed the disk speedup card. A
 * scan resets progress to zero of totalItems, each platform completion adds one, and
 * OnScanComplete saves results, opens the result overview and picks which window or nag to show.
 * Most handlers catch and log their own exceptions, so a failure skips the rest of that handler
 * without reaching the caller.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace JALVEMEX.ViewModel.FRMS
{
    public partial class MainWindowViewModel : cBaseWindowModel
    {
        /// <summary>
        /// Maps one install-stage event to two texts: logdata, the fuller line, and summary, which
        /// becomes CurrentScanPath on the clean progress. For most stages the two are equal.
        /// DriverUpdateProgress is the percent shown in the downloading and installing texts.
        /// driverUpdateTotal is the denominator for the per-row percent. downloadStatus is read
        /// only for DOWNLOAD_FAILURE, and versionCheckFailCount only for the three download stages.
        /// </summary>
        private void OnDriverUpdateProgress(int driverIndex,
                                        int driverCount,
                     string installMsg,
                                BrileDor.DriverEngine.INSTALL_STAGES stage,
           int DriverUpdateProgress,
                  int driverUpdateTotal,
                                     long totalDownloadSize = 0,
                                           long bytesDownloaded = 0,
                           int versionCheckFailCount = 0, int downloadStatus = 0)
        {

            try
            {
                // Both texts start empty, so a stage that falls to the default case still shows an
                // empty line and appends an empty line to the install summary rather than failing
                // on null.
                string logdata = string.Empty;
                string summary = string.Empty; ;
                switch (stage)
                {
                    case BrileDor.DriverEngine.INSTALL_STAGES.CONNECT_TO_SERVER:
                        logdata = BrileDor.Base.StringLoader.GetString("DriverScanLabelInitiatingUpdates");
                        summary = logdata;
                        break;
                    case BrileDor.DriverEngine.INSTALL_STAGES.DOWNLOADING:
                        string strDownloadDetails = string.Format(BrileDor.Base.StringLoader.GetString("DriverUpdateScanDescDownloadingSizeFormat"),
                            BrileDor.Utility.NativeWin32Calls.GetFormattedSize(bytesDownloaded), BrileDor.Utility.NativeWin32Calls.GetFormattedSize(totalDownloadSize));
                        // The download text is installMsg, a line break, then the localized format
                        // with the percent as argument 0 and the formatted downloaded and total
                        // sizes as arguments 1 and 2. For example, 40 percent with 4194304 of
                        // 10485760 bytes passes 40 and the two GetFormattedSize strings.
                        summary = logdata = installMsg + " \r\n" + string.Format(BrileDor.Base.StringLoader.GetString("DriverScanDescDownloadingFormat"), DriverUpdateProgress,
                           BrileDor.Utility.NativeWin32Calls.GetFormattedSize(bytesDownloaded), BrileDor.Utility.NativeWin32Calls.GetFormattedSize(totalDownloadSize));

                        // When some version checks failed, each text is wrapped into the version
                        // format with the count as argument 0 and the earlier text as argument 1.
                        // With a count of 0 the texts stay unwrapped; the same rule repeats for
                        // DOWNLOAD_SUCCESS and DOWNLOAD_FAILURE.
                        if (versionCheckFailCount > 0)
                        {
                            logdata = string.Format(BrileDor.Base.StringLoader.GetString("DriverScanDescDownloadingVersionFormat"),
                                versionCheckFailCount, logdata);
                            summary = string.Format(BrileDor.Base.StringLoader.GetString("DriverScanDescDownloadingVersionFormat"),
                                versionCheckFailCount, summary);
                        }
                        break;
                    case BrileDor.DriverEngine.INSTALL_STAGES.DOWNLOAD_SUCCESS:
                        logdata = installMsg + "\r\n" + BrileDor.Base.StringLoader.GetString("DriverScanDescDownloaded");
                        summary = logdata;
                        if (versionCheckFailCount > 0)
                        {
                            logdata = string.Format(BrileDor.Base.StringLoader.GetString("DriverScanDescDownloadingVersionFormat"),
                            versionCheckFailCount, logdata);
                            summary = string.Format(BrileDor.Base.StringLoader.GetString("DriverScanDescDownloadingVersionFormat"),
                                versionCheckFailCount, summary);
                        }
                        break;
                    case BrileDor.DriverEngine.INSTALL_STAGES.DOWNLOAD_FAILURE:


                        // The integer status is cast to the download-status enum; a value with no
                        // named member prints as its number through ToString.
                        BrileDor.Upgrader.eDownloadStatus status = (BrileDor.Upgrader.eDownloadStatus)downloadStatus;

                        string strError = status.ToString();

                        // Only an aborted download and the five server-file problems below get
                        // localized wording. Any other status keeps the enum name taken from
                        // ToString just above.
                        switch ((BrileDor.Upgrader.eDownloadStatus)downloadStatus)
                        {
                            case BrileDor.Upgrader.eDownloadStatus.DownloadAborted:
                                strError = BrileDor.Base.StringLoader.GetString("DriverUpdateScanDescDownloadAbortedNetworkFailure");
                                break;
                            case BrileDor.Upgrader.eDownloadStatus.MD5OrFileSizeMismatch:
                            case BrileDor.Upgrader.eDownloadStatus.MD5DownloadOrSaveFailed:
                            case BrileDor.Upgrader.eDownloadStatus.DecompressionFailed:
                            case BrileDor.Upgrader.eDownloadStatus.DriverCentralFileNotFound:
                            case BrileDor.Upgrader.eDownloadStatus.ProcessFailed:
                                strError = BrileDor.Base.StringLoader.GetString("DriverUpdateScanDescDownloadAbortedServerFile");
                                break;
                        }

                        // The failure text passes installMsg as argument 0 and the chosen error
                        // text as argument 1 of the localized format.
                        logdata = string.Format(BrileDor.Base.StringLoader.GetString("DriverScanDescDownloadFailed"), installMsg, strError);
                        summary = logdata;
                        if (versionCheckFailCount > 0)
                        {
                            logdata = string.Format(BrileDor.Base.StringLoader.GetString("DriverScanDescDownloadingVersionFormat"),
                            versionCheckFailCount, logdata);
                            summary = string.Format(BrileDor.Base.StringLoader.GetString("DriverScanDescDownloadingVersionFormat"),
                                versionCheckFailCount, summary);
                        }
                        break;
                    case BrileDor.DriverEngine.INSTALL_STAGES.ALREADY_DOWNLOADED:
                        logdata = installMsg + ": " + BrileDor.Base.StringLoader.GetString("DriverUpdateScanDescDownloadsavedLocal");
                        summary = logdata;
                        break;
                    case BrileDor.DriverEngine.INSTALL_STAGES.BACKUP_STARTED:
                        logdata = BrileDor.Base.StringLoader.GetString("DriverScanLabelBackupEarlierDrivers");
                        summary = logdata;
                        break;
                    case BrileDor.DriverEngine.INSTALL_STAGES.BACKUP_PROGRESS:
                        logdata = string.Format(BrileDor.Base.StringLoader.GetString("DriverScanDescBackingUp"), installMsg);
                        summary = logdata;
                        break;
                    case BrileDor.DriverEngine.INSTALL_STAGES.BACKUP_SUCCESS:
                        logdata = string.Format(BrileDor.Base.StringLoader.GetString("DriverScanDescBackupSucceededForDriver"), installMsg);
                        summary = logdata;
                        break;
                    case BrileDor.DriverEngine.INSTALL_STAGES.BACKUP_FAILURE:
                        logdata = string.Format(BrileDor.Base.StringLoader.GetString("DriverScanDescBackupFailedForDriver"), installMsg);
                        summary = logdata;
                        break;
                    case BrileDor.DriverEngine.INSTALL_STAGES.BACKUP_FINISHED:
                        logdata = BrileDor.Base.StringLoader.GetString("DriverScanDescBackupFinished");
                        summary = logdata;
                        break;
                    case BrileDor.DriverEngine.INSTALL_STAGES.CREATING_SYSTEM_RESTORE_POINT:
                        logdata = BrileDor.Base.StringLoader.GetString("DriverScanDescCreatingRestorePoint");
                        summary = logdata;
                        break;
                    case BrileDor.DriverEngine.INSTALL_STAGES.CREATED_SYSTEM_RESTORE_POINT:
                        logdata = BrileDor.Base.StringLoader.GetString("DriverScanDescRestorePointCreated");
                        summary = logdata;
                        break;
                    case BrileDor.DriverEngine.INSTALL_STAGES.FAILED_SYSTEM_RESTORE_POINT:
                        logdata = BrileDor.Base.StringLoader.GetString("DriverScanDescRestorePointFailed");
                        summary = logdata;
                        break;
                    case BrileDor.DriverEngine.INSTALL_STAGES.INTEGRITY_CHECK_STARTED:
                        logdata = BrileDor.Base.StringLoader.GetString("DriverScanDescIntegrityCheckStart");
                        summary = logdata;
                        break;
                    case BrileDor.DriverEngine.INSTALL_STAGES.INTEGRITY_CHECK_FINISHED:
                        logdata = BrileDor.Base.StringLoader.GetString("DriverScanDescIntegrityCheckComplete");
                        summary = logdata;
                        break;
                    case BrileDor.DriverEngine.INSTALL_STAGES.INSTALLING:
                        // While installing, logdata carries the localized text, a line break,
                        // installMsg and the percent in parentheses, e.g. "…\r\nname(60)". summary
                        // holds only the localized text, without name or percent.
                        logdata = BrileDor.Base.StringLoader.GetString("DriverScanDescInstalling") + "\r\n" + installMsg + "(" + DriverUpdateProgress.ToString() + ")";
                        summary = BrileDor.Base.StringLoader.GetString("DriverScanDescInstalling");
                        break;
                    case BrileDor.DriverEngine.INSTALL_STAGES.INSTALL_SUCCESS:
                        logdata = installMsg + ": " + BrileDor.Base.StringLoader.GetString("DriverScanDescInstallSuccess");
                        summary = logdata;
                        break;
                    case BrileDor.DriverEngine.INSTALL_STAGES.INSTALL_FAILURE:
                        logdata = installMsg + ": " + BrileDor.Base.StringLoader.GetString("DriverScanDescInstallFailure");
                        summary = logdata;
                        break;
                    case BrileDor.DriverEngine.INSTALL_STAGES.CLEANING:
                        logdata = BrileDor.Base.StringLoader.GetString("DriverScanDescCleaningup");
                        summary = logdata;
                        break;
                    case BrileDor.DriverEngine.INSTALL_STAGES.FINISHED:
                        logdata = BrileDor.Base.StringLoader.GetString("DriverScanDescInstallationComplete");
                        summary = logdata;
                        break;
                    default:
                        break;
                }
                // Every stage except DOWNLOADING adds exactly one line to the driver scanner's
                // strInstallSummary. Download progress updates only the on-screen text below.
                if (stage != BrileDor.DriverEngine.INSTALL_STAGES.DOWNLOADING)
                {
                    string installSummary = logdata;
                    // For a download failure the summary line is the raw enum name rather than the
                    // localized message. For an install failure a fixed localized text replaces
                    // the driver-specific line.
                    if (stage == BrileDor.DriverEngine.INSTALL_STAGES.DOWNLOAD_FAILURE)
                    {
                        BrileDor.Upgrader.eDownloadStatus status = (BrileDor.Upgrader.eDownloadStatus)downloadStatus;
                        installSummary = status.ToString();
                    }
                    else if (stage == BrileDor.DriverEngine.INSTALL_STAGES.INSTALL_FAILURE)
                    {
                        installSummary = BrileDor.Base.StringLoader.GetString("DriverScanDescDriverInstallFailed");
                    }
                    // With no driver scanner the summary line is dropped, but CurrentScanPath and
                    // the progress refresh below still run.
                    if (oMainScanner.oDriverScanner != null)
                        oMainScanner.oDriverScanner.strInstallSummary += installSummary + Environment.NewLine;
                }
                // Formatting with "{0}" returns summary unchanged, including an empty summary from
                // the default case.
                _cleanProgressArgs.CurrentScanPath = string.Format("{0}", summary);
                // Only install success and install failure count as a finished driver. The counter
                // is incremented once per such event, and the overall progress value is set to
                // match it.
                if (stage == BrileDor.DriverEngine.INSTALL_STAGES.INSTALL_SUCCESS ||
                    stage == BrileDor.DriverEngine.INSTALL_STAGES.INSTALL_FAILURE)
                {
                    _cleanProgressArgs.DriverCurrentValue++;
                    _cleanProgressArgs.CurrentProgressValue = _cleanProgressArgs.DriverCurrentValue;
                    // All is used as a loop here: the lambda always returns true, so every row
                    // with a DriverFoundItem is visited. Each row gets the same percent,
                    // DriverCurrentValue * 100 / driverUpdateTotal; for example, 2 of 4 gives 50.
                    // A total of zero or less gives 100 and avoids a division by zero.
                    oMainScanner.Data.Where(x => x.DriverFoundItem != null).All(e =>
                    {
                        e.CurrentProgress = driverUpdateTotal > 0 ? (int)(_cleanProgressArgs.DriverCurrentValue * 100 / driverUpdateTotal) : 100;
                        return true;
                    });
                }
                // The refresh is raised for every stage, including stages with no case above.
                UpdateCleanProgress(
                    eClProgType.DriverUpdate_Progress);
            }
            catch (Exception ex)
            {
                // An exception skips the refresh for that event only; later events are still
                // handled.
                BrileDor.Base.GlobalObjects.AppLogger.LogException("OnProgress", ex);
            }
        }

        /// <summary>
        /// Records the outcome of a whole driver update: it sets the global reboot flags, marks
        /// whether any driver failed, flags the updated rows as cleaned and then raises
        /// DriverUpdate_Complete. The reboot decision comes from rebootStatus alone, and any
        /// nonzero value counts as required.
        /// </summary>
        private void OnDriverUpdateComplete(int rebootStatus,
                                     int successCount,
                            int failedCount,
                               bool updatedNone,
                                            bool updatedSuccess,
                                               bool rebootRequired,
                        System.Collections.Generic.List<int> ids)
        {
            try
            {
                BrileDor.Base.GlobalObjects.IsDriverUpdateRebootRequired = (rebootStatus != 0);
                // The cleaning-reboot flag is only raised here, never cleared. Once true it stays
                // true even when this update needs no reboot; otherwise it takes the driver reboot
                // value.
                if (!BrileDor.Base.GlobalObjects.ISREBOOTCLEANINGREQUIRED)
                {
                    BrileDor.Base.GlobalObjects.ISREBOOTCLEANINGREQUIRED = BrileDor.Base.GlobalObjects.IsDriverUpdateRebootRequired;
                }
                // A single failed driver marks the whole update as failed.
                oMainScanner.IsDriverUpdateFailed = failedCount > 0;

                // Driver rows are matched by their DriverId against the ids list.
                // A null ids list throws and is caught below, which also skips the completion
                // notification.
                oMainScanner.Data.Where(t => t.DriverFoundItem != null).All(e => { if (ids.Contains(e.DriverFoundItem.DriverId)) { e.Cleaned = 1; } return true; });
                // The completion refresh is raised only after the rows have been marked, so it
                // sees their Cleaned values.
                UpdateCleanProgress(eClProgType.DriverUpdate_Complete);
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("DriverUpdate_Complete", ex);
            }
        }

        private void OnItemClick(int click, int pos)
        {
        }


        private void OnJunkScanStarted()
        {
            try
            {
                // Switches the main section to the junk cleaner and sets the junk status to
                // started before the old logs are removed.
                _scanViewModel.MainScanSection = BrileDor.Base.eBaseSections.Disk_Junk_Cleaner;
                _scanViewModel.eJunkScanStatus = JALVEMEX.ViewModel.Utils.cUIEnum.eScanStatus.ScanStarted;
                // Need to clear the junk logs before a new scan is started.
                System.IO.Directory.GetFiles(BrileDor.Base.GlobalObjects.GetJunkLogPath()).ToList().ForEach(File.Delete);
                // This step is reached only if every junk log file was listed and deleted. A
                // failure in GetFiles or Delete goes to the catch and leaves the status text and
                // the scan-details start undone.
                _scanViewModel.DiskSpeedupStatusText = BrileDor.Base.StringLoader.GetString("Header_Scanning_JunkFile");
                _scanViewModel.SetScanDetailsStart(BrileDor.Base.cEnumsAll.eFreeCleanSection.DiskSpeedup);
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("OnJunkScanStarted", ex);
            }
        }


        private void OnJunkScanComplete()
        {
            try
            {
                // Marks the junk scan as completed with findings, then fixes the clean level and
                // status text for the disk speedup card.
                _scanViewModel.eJunkScanStatus = JALVEMEX.ViewModel.Utils.cUIEnum.eScanStatus.ScanCompletedFound;
                _scanViewModel.JunkTotalSize = _scanViewModel.JunkTotalSize;

                // A registered license makes junk and privacy results ReadOnly; any other
                // registration status disables them.
                _scanViewModel.JunkPrivacyScanCleanLevel = BrileDor.Base.GlobalObjects.LicManager.regDetails.RegStatus == BrileDor.Base.eRegStats.Registered ?
                   JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.ReadOnly : JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.Disabled;

                _scanViewModel.DiskSpeedupStatusText = BrileDor.Base.StringLoader.GetString("Level_Card_Manual_Clean");

                // Any nonzero total junk size counts as an error for the card, while a total of
                // zero bytes reports none even if items were counted.
                bool hasError = false;
                if (_scanViewModel.JunkTotalSize > 0)
                {
                    hasError = true;
                }

                // Pushes the final count and formatted size to the card before it is stopped on
                // the next line.
                _scanViewModel.SetScanDetailsUpdate(
               BrileDor.Base.cEnumsAll.eFreeCleanSection.DiskSpeedup,
               _scanViewModel.JunkTotalValue,
               BrileDor.Utility.NativeWin32Calls.GetFormattedSize(
            _scanViewModel.JunkTotalSize), hasError);
                _scanViewModel.SetScanDetailsStop(BrileDor.Base.cEnumsAll.eFreeCleanSection.DiskSpeedup);

            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("OnJunkScanComplete", ex);
            }
        }

        private void OnResultSelected(object fooId)
        {
            try
            {
            }
            catch (Exception)
            {
            }
        }
        private void OnScanSectionChanged(BrileDor.Base.eBaseSections sections)
        {
            try
            {
                // The section enum is turned into its title through EnumHelper, and that title is
                // then used as the key for the localized text.
                _scanViewModel.ScanSectionText = BrileDor.Base.StringLoader.GetString(BrileDor.Base.EnumHelper.TitleOf(sections));
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("oMainScanner_DiskResultsEvent", ex);
            }
        }

        private void OnScanPathFound(string path, object UId)
        {
            try
            {
                _scanViewModel.CurrentScanPath = path;
            }
            catch (Exception ex)
            {
                // A null UId adds nothing to the log label, so the label is just the fixed prefix.
                BrileDor.Base.GlobalObjects.AppLogger.LogException("OScanner_FoundEvent " + (UId == null? null:UId.ToString()), ex);
            }
        }

        /// <summary>
        /// Adds one disk result to the running junk or privacy sums and refreshes the disk speedup
        /// card.
        /// </summary>
        private void OnDiskResultFound(BrileDor.Base.ScanResult sResult)
        {
            try
            {
                // Each result counts as junk when JunkFoundItem is set and as privacy otherwise.
                // If both items are null, the privacy branch throws before any counter changes,
                // and the result is logged and skipped.
                if (sResult.JunkFoundItem != null)
                {
                    _scanViewModel.JunkValue += (int)sResult.JunkFoundItem.TotalItem;
                    _scanViewModel.JunkSize += sResult.JunkFoundItem.FileSize;
                }
                else
                {
                    _scanViewModel.PrivValue += (int)sResult.PrivacyFoundItem.TotalItem;
                    _scanViewModel.PrivSize += sResult.PrivacyFoundItem.FileSize;
                }
                // The totals are recomputed from the four running sums rather than incremented.
                // For example, junk 120 items and 50 MB plus privacy 30 items and 2 MB gives 150
                // items and 52 MB.
                _scanViewModel.JunkTotalValue = _scanViewModel.JunkValue + _scanViewModel.PrivValue;
                _scanViewModel.JunkTotalSize = _scanViewModel.JunkSize + _scanViewModel.PrivSize;

                // As on junk completion, any nonzero total size flags the card as having errors.
                bool hasError = false;
                if (_scanViewModel.JunkTotalSize > 0)
                {
                    hasError = true;
                }
                _scanViewModel.SetScanDetailsUpdate(BrileDor.Base.cEnumsAll.eFreeCleanSection.DiskSpeedup,
               _scanViewModel.JunkTotalValue, BrileDor.Utility.NativeWin32Calls.GetFormattedSize(_scanViewModel.JunkTotalSize), hasError);

                // The result counter advances only when every step above succeeded.
                _diskResultCount++;
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("oMainScanner_DiskResultsEvent", ex);
            }
        }
        private void OnRegistryScanStarted()
        {
            try
            {
                _scanViewModel.eRegScanStatus = JALVEMEX.ViewModel.Utils.cUIEnum.eScanStatus.ScanStarted;
                _scanViewModel.RegistryStatusText = BrileDor.Base.StringLoader.GetString("Header_Scanning_InResgy");
                // The registry scan reports on the SystemSpeedup details card, while the junk scan
                // uses DiskSpeedup.
                _scanViewModel.SetScanDetailsStart(BrileDor.Base.cEnumsAll.eFreeCleanSection.SystemSpeedup);
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("OnRegistryScanStarted", ex);
            }
        }


        /// <summary>
        /// Starts the overall progress range at 0 out of totalItems and sets all four section
        /// headers to the same scanning text. OnPlatformScanComplete then adds one per finished
        /// platform; with totalItems of 4, four completions reach the end.
        /// </summary>
        private void OnScanStarting(int totalItems)
        {
            try
            {
                Trace.WriteLine("ScanPercentValue Starting: " + totalItems.ToString());
                _scanViewModel.CurrentProgressValue = 0;
                _scanViewModel.TotalProgressValue = totalItems;

                _scanViewModel.SecurityStatusText = BrileDor.Base.StringLoader.GetString("Header_Scanning");
                //Disk
                _scanViewModel.DiskSpeedupStatusText = BrileDor.Base.StringLoader.GetString("Header_Scanning");
                //Registry
                _scanViewModel.RegistryStatusText = BrileDor.Base.StringLoader.GetString("Header_Scanning");
                _scanViewModel.WebProtectionStatusText = BrileDor.Base.StringLoader.GetString("Header_Scanning");

            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("OscanPercentValue", ex);
            }
        }

        private void OnPlatformScanComplete(string obj)
        {
            try
            {
                // Each platform completion moves progress by exactly one. The platform name is
                // used only in the log label.
                _scanViewModel.CurrentProgressValue += 1;
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("OnPlatformScanComplete for:" + obj, ex);
            }
        }
        private void OnRegistryScanComplete()
        {
            try
            {
                _scanViewModel.eRegScanStatus = JALVEMEX.ViewModel.Utils.cUIEnum.eScanStatus.ScanCompletedFound;
                _scanViewModel.RegTotalValue = _scanViewModel.RegTotalValue;

                // Same license rule as the junk scan: ReadOnly when registered, Disabled
                // otherwise.
                _scanViewModel.RegistryScanCleanLevel = BrileDor.Base.GlobalObjects.LicManager.regDetails.RegStatus == BrileDor.Base.eRegStats.Registered ?
                   JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.ReadOnly : JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.Disabled;

                _scanViewModel.RegistryStatusText = BrileDor.Base.StringLoader.GetString("Level_Card_Manual_Clean");
                // Stops the SystemSpeedup card opened by OnRegistryScanStarted.
                _scanViewModel.SetScanDetailsStop(BrileDor.Base.cEnumsAll.eFreeCleanSection.SystemSpeedup);
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("OnRegistryScanComplete", ex);
            }
        }

        /// <summary>
        /// Ends a scan in a fixed order: stop the tray animation and clear SCAN_RUNNING, save the
        /// results, show error details, open the result overview, then read the last scan details
        /// to drive the sound, tray balloon and window choice.
        /// </summary>
        private void OnScanComplete()
        {
            BrileDor.Settings.cLastScanSettings Scan = null;
            string strTrayInfoText = string.Empty;
            try
            {
                StopShellTrayAnimation();
                BrileDor.Base.GlobalObjects.SCAN_RUNNING = false;
                System.Threading.Thread.Sleep(107);
                // Results are saved before the last-scan details are read back near the end of the
                // try block.
                SaveLastScanResults(true, false);
                // Only ShowErrorDetails is marshaled to the application dispatcher. The other
                // steps run on the thread that raised this event.
                JALVEMEX.ViewModel.Utils.cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, new Action(ShowErrorDetails));
                _scanViewModel.OnScanFinished();
                oMainWindowModel.oFooterModel.ToggleFooter(true);
                MainScreenOpener(BrileDor.Base.cEnumsAll.eMainScreen.ScanResult, JALVEMEX.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview, true, null, true);
                Scan = BrileDor.Base.GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();

                // The sound and tray message happen only when scan data exists and the error count
                // is positive. If GetLastScanDetails returns null, the property access throws, and
                // the catch skips every window display below.
                if (oMainScanner.Data != null && Scan.TotalErrorCount > 0)
                {

                    StartSound(Scan.TotalErrorCount, Scan.DriverOutdatedCount);
                    strTrayInfoText = string.Format(BrileDor.Base.StringLoader.GetString("TrayInfo_Text_ScanComplete_Msg"), Scan.TotalErrorCount);

                    // The tray balloon is shown only when the flow check returns false; the sound
                    // has already played either way.
                    if (!BrileDor.Base.GlobalObjects.IsAppEsteemFlow())
                        ShowShellTrayIcon(3, BrileDor.Base.GlobalObjects.GetProductNameDesc(), strTrayInfoText, System.Windows.Forms.ToolTipIcon.Info, strTrayInfoText);
                }
                // A nag can replace the main window only for a silent app with t8DgCjfjZs false,
                // an "ftscan" command-line parameter and at least one error. Every other
                // combination just shows the main window.
                if (BrileDor.Base.GlobalObjects.SILENT_APP && !t8DgCjfjZs)
                {
                    if (BrileDor.Base.GlobalObjects.GetCommandLineParams().Contains("ftscan") && Scan.TotalErrorCount > 0)
                    {
                        // The None type and any unlisted type show the main window. TrayNag and
                        // CenterNag both call PrepareNagPopup and then differ only in the popup
                        // type shown.
                        switch (BrileDor.Base.GlobalObjects.GetShowPPINagType())
                        {

                            case BrileDor.Base.cEnumsAll.ePPINagType.None:
                                ShowMainWindow();
                                break;

                            case BrileDor.Base.cEnumsAll.ePPINagType.TrayNag:
                                PrepareNagPopup();
                                JALVEMEX.UIClasses.UIGlobalObjects.oNotificationManager.ShowPopup(JALVEMEX.UIClasses.cNotificationManager.ePopupType.TrayNotifierNew, null, true);
                                break;
                            case BrileDor.Base.cEnumsAll.ePPINagType.CenterNag:
                                PrepareNagPopup();
                                JALVEMEX.UIClasses.UIGlobalObjects.oNotificationManager.ShowPopup(JALVEMEX.UIClasses.cNotificationManager.ePopupType.PPINag, null, true);

                                break;
                            default:
                                ShowMainWindow();
                                break;

                        }
                        // remove the ppi nag count display and reset value                                            

                        BrileDor.Base.GlobalObjects.SetCommonRegValue<int>("ppinag", 0, Microsoft.Win32.RegistryValueKind.DWord);
                    }
                    else
                        ShowMainWindow();
                }
                else
                    ShowMainWindow();

            }
            catch (Exception ex)
            {
                // An exception anywhere above ends the sequence, so later steps, including showing
                // any window, are skipped for this scan.
                BrileDor.Base.GlobalObjects.AppLogger.LogException(string.Format(""), ex);
            }
            finally
            {
                Scan = null;
                strTrayInfoText = null;
            }

        }


    }
}
