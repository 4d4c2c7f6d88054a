using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Timers;
using BrileDor.Base;
using BrileDor.DriverEngine.Helper;
using BrileDor.Utility;

namespace BrileDor.DriverEngine
{
    /// <summary>
    /// The private state and helpers the other parts of the driver engine use: event backing
    /// fields, the install progress shared by the two install paths and the download handlers,
    /// file helpers for backup and install, the DPInst settings and the keep-awake timer.
    /// </summary>
    public partial class DriverClassLibrary
    {
        #region Event backing fields

        private InstallProgressDelegate _driverInstallProgress;
        private InstallCompleteDelegate _driverInstallComplete;
        private InstallUntrustedDelegate _driverInstallUntrusted;
        private ImageDownloadComplete _imgDownloadComplete;

        #endregion

        #region Install state

        private bool _installUntrustedConfirmed;
        private bool _installUntrustedDrivers;

        /// <summary>
        /// Set when an install run starts a new install summary; the first progress report after
        /// it writes the summary and uploads the logs once.
        /// </summary>
        private bool _installSummaryPending;
        private BackgroundWorker _logWorker;

        /// <summary>
        /// Progress of the running install: the number of the current driver, the number of
        /// drivers, the current driver's name and id, the retry count of its download and the
        /// worker of the run. The download handlers read these fields; UpdateDrivers and
        /// InstallSelectedDrivers write them under their own names below.
        /// </summary>
        private int _progressCurrent;
        private int _progressTotal;
        private string _progressDriverName = string.Empty;
        private int _progressDriverId;
        private int _progressDownloadSize;
        private BackgroundWorker _progressWorker;

        private ref int nCompletedInstallIndex => ref _progressCurrent;
        private ref int iTaskCompleted => ref _progressCurrent;
        private ref int lSelectedDriversCount => ref _progressTotal;
        private ref int TotalToInstall => ref _progressTotal;
        private ref string sDriversOriginalName => ref _progressDriverName;
        private ref string currentDriverName => ref _progressDriverName;
        private ref int lDriverIdBeingInstalled => ref _progressDriverId;
        private ref int installCardId => ref _progressDriverId;
        private ref BackgroundWorker backgroundWorkerRef => ref _progressWorker;
        private ref BackgroundWorker currentWorker => ref _progressWorker;

        private string strInstallRestoreLog = string.Empty;
        private string InstallStatus = string.Empty;
        private int DriversCount;
        private int UpdateStatusBarTextDelegate;

        /// <summary>
        /// Set when a file an INF names could not be copied.
        /// </summary>
        private bool isConfigSetupError;

        #endregion

        #region Helpers and history

        private DriverHelper oDriverHelper = new DriverHelper();
        private DriverHelper wgetinfo = new DriverHelper();
        private cDriverDALayer oDriverDALayer = cDriverDALayer.Instance;

        /// <summary>
        /// File name of the helper, beside the program, that prints where the driver store keeps
        /// an installed INF. Its value is not in the source, so it holds its own name.
        /// </summary>
        private string irvtyWjOQEr = nameof(irvtyWjOQEr);

        #endregion

        #region DPInst

        private const string ExeCreateXMLStart = "<?xml version=\"1.0\" ?>\r\n<dpinst>\r\n  <search>\r\n";
        private const string exeCreateXmlLine1NewLine1 = "    <subDirectory>";
        private const string exeCreateXmlLine1NewLine2 = "</subDirectory>\r\n";
        private const string ExeCreateXMLEnd = "  </search>\r\n  <suppressWizard/>\r\n  <quietInstall/>\r\n  <forceIfDriverIsNotBetter/>\r\n</dpinst>\r\n";
        private const string exeArgSilent = "/S /SA /SE /F";
        private const string exeArgMultiMonitor = "/SW /SA /SE /F";
        private const string driverBackupRestoreTimerStarted = "Driver Backup Restore timer started";

        /// <summary>
        /// Time a restore run of DPInst may take before it is killed.
        /// </summary>
        private TimeSpan _restoreTimeLeft = TimeSpan.FromMinutes(10);
        private Timer _restoreProcessTimer;

        #endregion

        #region Keep awake

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern uint SetThreadExecutionState(EXECUTION_STATE esFlags);

        private Timer _keepAwakeTimer;

        /// <summary>
        /// Resets the system idle timer, so the machine does not sleep during a long run.
        /// </summary>
        private void KeepAwakeTimer_Tick(object sender, ElapsedEventArgs e)
        {
            try
            {
                SetThreadExecutionState(EXECUTION_STATE.ES_SYSTEM_REQUIRED);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CLibDriver.KeepAwakeTimer_Tick", ex);
            }
        }

        #endregion

        #region Log names

        internal static string LogSourceName()
        {
            return "class_38f384bd_28f7_4221_8ed8_4134e7b03ab5";
        }

        #endregion

        #region Install

        /// <summary>
        /// Clears what a previous install run left: the pause and stop requests and the progress
        /// of the last driver.
        /// </summary>
        private void InitialiseInstallVariables()
        {
            PauseInstall = false;
            StopInstall = false;
            _progressCurrent = 0;
            _progressDriverName = string.Empty;
            _progressDriverId = 0;
            _progressDownloadSize = 0;
        }

        /// <summary>
        /// Install progress of InstallSelectedDrivers, which passes the driver id as a long (-1
        /// before a driver is chosen).
        /// </summary>
        private void UpdateProgress(int iCurrent, int iTotal, string sDriverName, INSTALL_STAGES eStage, int iStagePercent, long lDriverId,
                                    long lTotalFileSize, long lDownloadedSize, int iRetry, int iErrorCode)
        {
            RaiseInstallProgressEvent(iCurrent, iTotal, sDriverName, eStage, iStagePercent, (int)lDriverId, lTotalFileSize, lDownloadedSize, iRetry, iErrorCode);
        }

        /// <summary>
        /// Ends DPInst processes still running from an earlier run.
        /// </summary>
        private void KillDriverPacks()
        {
            try
            {
                foreach (Process oProcess in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(GlobalObjects.GetDPInstallationPath())))
                {
                    oProcess.Kill();
                    GlobalObjects.AppLogger.WriteLogVerbose("Ended running {0}", oProcess.ProcessName);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CLibDriver.KillDriverPacks", ex);
            }
        }

        /// <summary>
        /// Install status of each driver of an UpdateDrivers run (1 installed, 2 downloaded but
        /// not installed, 0 not reached), handed to DriverDownloadProgress to report the end of the run.
        /// </summary>
        private void RestoreInstalledDrivers(List<OutdatedDriverInformation> lsDrivers, bool bRebootRequired, bool bStopped)
        {
            try
            {
                List<SelectedBackupDriver> lsStatus = lsDrivers.Select(x => new SelectedBackupDriver
                {
                    BackupDriver = x.GetDriverInfo(),
                    InstallStatus = x.IsInstalled() ? 1 : (x.IsDownloaded() ? 2 : 0)
                }).ToList();
                DriverDownloadProgress(lsStatus, bRebootRequired, bStopped);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CLibDriver.RestoreInstalledDrivers", ex);
            }
        }

        /// <summary>
        /// The same end-of-run report for the cards of an InstallSelectedDrivers run.
        /// </summary>
        private void SaveDriverList(List<InstallCard> lsCards, bool bRebootRequired, bool bStopped)
        {
            try
            {
                List<SelectedBackupDriver> lsStatus = lsCards.Select(x => new SelectedBackupDriver
                {
                    BackupDriver = x.ThisDriver,
                    InstallStatus = x.IsInstalled() ? 1 : (x.IsDownloaded() ? 2 : 0)
                }).ToList();
                DriverDownloadProgress(lsStatus, bRebootRequired, bStopped);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CLibDriver.SaveDriverList", ex);
            }
        }

        /// <summary>
        /// A driver whose package could not be had stays not installed and outdated.
        /// </summary>
        private void MarkDriverNotInstalled(OutdatedDriverInformation oDriver)
        {
            oDriver.SetInstalled(false);
            oDriver.GetDriverInfo().IsOutdated = true;
        }

        /// <summary>
        /// The installed driver is up to date from now on.
        /// </summary>
        private void UpdateInstalledDriver(InstallCard oCard)
        {
            DriverInformation oDriver = DriverList.FirstOrDefault(x => x.DriverId == oCard.ThisDriver.DriverId);
            if (oDriver != null)
            {
                oDriver.IsOutdated = false;
                oDriver.LastUpdateDate = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// True when drivers are to be installed by hand and this one was not installed, so its
        /// package is not offered again.
        /// </summary>
        private bool IsManualInstall(OutdatedDriverInformation oDriver)
        {
            return GlobalObjects.IsInstallDriverManually() && !oDriver.IsInstalled();
        }

        /// <summary>
        /// True when a downloaded package from a trusted publisher did not install; it would fail
        /// the same way again, so it is not offered again.
        /// </summary>
        private bool hasPermanentFailed(InstallCard oCard)
        {
            return oCard.IsDownloaded() && !oCard.IsInstalled() && oCard.ThisDriver.bTrustedPublisher;
        }

        #endregion

        #region Scan progress

        /// <summary>
        /// Shows the scan progress at its start again.
        /// </summary>
        private void ResetTrackProgress()
        {
            RaiseScanProgressEvent(0, 0, string.Empty, 0);
        }

        /// <summary>
        /// Progress of the device enumeration (stage 1); when bCompleted, the whole total is done.
        /// </summary>
        private void OnTrackProgress(int iCurrent, int iTotal, string sDriverName, bool bCompleted = false)
        {
            RaiseScanProgressEvent(bCompleted ? iTotal : iCurrent, iTotal, sDriverName, 1);
        }

        #endregion

        #region Files

        /// <summary>
        /// Name of the folder a driver's files are kept in: "name (id)", with characters a file
        /// name cannot hold replaced by "_". A name that already ends in " (id)" keeps it once.
        /// </summary>
        public string RetrieveDriverNameWithDevID(string sDriverName, string sDriverId)
        {
            return DriverFolderName(sDriverName, sDriverId);
        }

        internal static string DriverFolderName(string sDriverName, string sDriverId)
        {
            string sSuffix = " (" + sDriverId + ")";
            string sName = sDriverName.EndsWith(sSuffix) ? sDriverName : sDriverName + sSuffix;
            foreach (char cInvalid in Path.GetInvalidFileNameChars())
            {
                sName = sName.Replace(cInvalid, '_');
            }
            return sName;
        }

        /// <summary>
        /// Copies a file over any file of the same name, creating the destination folder.
        /// </summary>
        private void Copy(string sSource, string sDestination)
        {
            string sFolder = Path.GetDirectoryName(sDestination);
            if (!string.IsNullOrEmpty(sFolder) && !Directory.Exists(sFolder))
            {
                Directory.CreateDirectory(sFolder);
            }
            File.Copy(sSource, sDestination, true);
        }

        /// <summary>
        /// Moves a file, replacing any file at the destination and creating its folder. Errors
        /// reach the caller.
        /// </summary>
        private void MoveFile(string sSource, string sDestination)
        {
            string sFolder = Path.GetDirectoryName(sDestination);
            if (!string.IsNullOrEmpty(sFolder) && !Directory.Exists(sFolder))
            {
                Directory.CreateDirectory(sFolder);
            }
            if (File.Exists(sDestination))
            {
                File.SetAttributes(sDestination, FileAttributes.Normal);
                File.Delete(sDestination);
            }
            File.Move(sSource, sDestination);
        }

        /// <summary>
        /// Removes the folder sFolderName from sParentPath with all it holds. Errors reach the
        /// caller.
        /// </summary>
        private void DeleteDirectory(string sFolderName, string sParentPath)
        {
            if (!string.IsNullOrEmpty(sFolderName))
            {
                string sPath = Path.Combine(sParentPath, sFolderName);
                if (Directory.Exists(sPath))
                {
                    Directory.Delete(sPath, true);
                }
            }
        }

        #endregion
    }
}
