/*
 * The main window's view model reads the launch switches, wires the scanners, workers, timers and
 * screens, and then picks what the user sees first. The constructor sets silent mode from the
 * command-line switches and handles the one-shot modes that call ShutdownMe: the country-code
 * fetch, the setup parameter download and the uninstall nag. It then subscribes handlers to the
 * main scanner and to its junk, security, driver, malware and cleaner sub-objects. It also creates
 * background workers and disabled Windows Forms timers, plus the screen controls whose view models
 * all report back through Event_MessageChanged. MainWindow_Loaded runs afterwards to sync the
 * logon task schedule, show or minimise the window, choose the first screen and start the
 * update/activation worker. Both methods log any exception and flush memory in their finally
 * blocks.
 */
using System;
using System.Windows.Interop;
using System.Windows.Forms;
using System.ComponentModel;

using System.Threading;
using BrileDor;
using System.Timers;


using System.Media;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using JALVEMEX.ViewModel.FRMS;
using JALVEMEX.UIClasses;
using JALVEMEX.ViewModel.UC;
using JALVEMEX.ViewModel.Utils;
using BrileDor.Base;
using BrileDor.Utility;
using BrileDor.Settings;
using BrileDor.Upgrader;
using BrileDor.Shield;
using BrileDor.NagBase;

namespace JALVEMEX.ViewModel.FRMS
{
    public partial class MainWindowViewModel : cBaseWindowModel
    {
        #region Global

        int iCurrentLanguageIndex = 1;

        public int MaxNOOfNotifications = 5;

        /// <summary>
        /// Starts at None, so no main-menu tab counts as visited until code in the class assigns
        /// one.
        /// </summary>
        private BrileDor.Base.cEnumsAll.eMainMenuTabs eMainMenuTabVisited = BrileDor.Base.cEnumsAll.eMainMenuTabs.None;

        #endregion

        public MainWindowViewModel()
            : base()
        {
            try
            {
                // Runs with true on every launch, before any switch is read; the silent branches
                // below call it again with false after SILENT_APP has been set to true.
                CheckForAdminPrivilege(true);

                // Reset first so that only a matching switch below can turn silent mode on.
                GlobalObjects.SILENT_APP = false;
                // Materialised once so the Contains checks below test the same list.
                List<string> oCLArgs = GlobalObjects.GetCommandLineParams().ToList();
                if (oCLArgs.Contains(BrileDor.Base.GlobalObjects.CMDLINE_GET_COUNTRY_CODE)) //GetCountryCodeAndPhone
                {
                    cParamManager oParamManager = new cParamManager();
                    oParamManager.SetCountryCodeAndPhoneFromWeb();
                    // One-shot mode: the country code and phone are saved from the web, then a
                    // normal-close shutdown is requested.
                    ShutdownMe(cEnumsAll.ShutDownReason.eNormalClose);
                }
                else if (oCLArgs.Contains(BrileDor.Base.GlobalObjects.CMDLINE_SILENT_LOGON) || oCLArgs.Contains(BrileDor.Base.GlobalObjects.CMDLINE_REBOOT))
                {
                    GlobalObjects.SILENT_APP = true;
                    CheckForAdminPrivilege(false);
                }

                // This chain is evaluated independently of the one above, so a launch that already
                // matched there is still tested here. For example, a reboot launch that also
                // carries the startup switch sets _isStartupLaunch as well.
                if (oCLArgs.Contains(BrileDor.Base.GlobalObjects.CMDLINE_SILENT_AUTORUN) || oCLArgs.Contains(BrileDor.Base.GlobalObjects.CMDLINE_SILENT_DD_NOTIFIER) || oCLArgs.Contains(BrileDor.Base.GlobalObjects.CMDLINE_INSTALL))
                {
                    if (oCLArgs.Contains(BrileDor.Base.GlobalObjects.CMDLINE_SILENT_AUTORUN))
                    {
                        GlobalObjects.SILENT_APP = true;
                        CheckForAdminPrivilege(false);
                    }

                    // TrackInstallForSilent and SetDelay run for any of the three switches,
                    // including the install switch, which does not set silent mode.
                    TrackInstallForSilent();
                    SetDelay();
                }
                else if (BrileDor.Base.GlobalObjects.GetCommandLineParams().Contains(BrileDor.Base.GlobalObjects.CMDLINE_STARTUP))
                {
                    GlobalObjects.SILENT_APP = true;
                    // Read again in MainWindow_Loaded, where it makes the logon schedule get
                    // recreated and UpdateNotifierSettings run.
                    _isStartupLaunch = true;
                    CheckForAdminPrivilege(false);
                }
                else if (oCLArgs.Contains(BrileDor.Base.GlobalObjects.CMDLINE_UNINSTALL))
                {
                    // Uninstall mode only shows the nag and then asks for a normal close.
                    UIGlobalObjects.oNotificationManager.ShowUninstallNag();
                    ShutdownMe(cEnumsAll.ShutDownReason.eNormalClose);
                }
                else if (oCLArgs.Contains(BrileDor.Base.GlobalObjects.CMDLINE_SETUP))
                {
                    cParamManager oParamManager = new cParamManager();
                    // Setup mode downloads every runtime parameter and then asks for a normal
                    // close.
                    oParamManager.DownloadAllRuntimeParams();
                    ShutdownMe(cEnumsAll.ShutDownReason.eNormalClose);
                }
                else if (oCLArgs.Contains(BrileDor.Base.GlobalObjects.CMDLINE_SILENT_AUTORUN))
                {
                    GlobalObjects.SILENT_APP = true;
                    CheckForAdminPrivilege(false);
                }
                else if (oCLArgs.Contains(BrileDor.Base.GlobalObjects.CMDLINE_SILENT_DD_NOTIFIER))
                {
                    CheckForAdminPrivilege(false);
                }

                // Sizing runs before the splash decision, and IsShowWindow is asked again in
                // MainWindow_Loaded to close the splash.
                WindowSizeManager();
                if (IsShowWindow())
                {
                    JALVEMEX.Views.Splash.cSplash.ShowSplashScreen();
                }

                #region Main Scanner
                // Every handler is attached here, before MainWindow_Loaded can start a scan
                // through ProceedToSfPorcess, so the first scan events already reach this view
                // model.
                oMainScanner = new MainScanner();
                oMainScanner.MainScanInitiated += new MainScanner.MainScanInitiatedDelegate(oMainScanner_OnScanStartedEvent);
                oMainScanner.RegScanInitiated += new MainScanner.RegScanInitiatedDelegate(OnRegistryScanStarted);
                oMainScanner.KeyCount += new MainScanner.KeyCountDelegate(UpdateStatus);
                oMainScanner.LabelChange += new MainScanner.LabelChangeDelegate(OnFileFound);
                oMainScanner.MatchItem += new MainScanner.MatchItemDelegate(OnRegFound);
                oMainScanner.ProcessChange += new MainScanner.ProcessChangeDelegate(_oMainScannerObj_StatusChanged);
                oMainScanner.ProcessCompleted += new MainScanner.ProcessCompletedEventHandler(OnComplete);
                oMainScanner.CurrentPath += new MainScanner.CurrentPathDelegate(UpdateStringScannerCurrentPath);
                oMainScanner.StatusChange += new MainScanner.StatusChangeDelegate(OnStart);
                oMainScanner.RegScanComplete += new MainScanner.RegScanCompleteDelegate(OnRegistryScanComplete);
                oMainScanner.SubScanComplete += new MainScanner.SubScanCompleteDelegate(OnPlatformScanComplete);
                oMainScanner.ScanCount += new MainScanner.ScanCountDelegate(OnScanStarting);
                oMainScanner.ScanComplete += new MainScanner.ScanCompleteDelegate(OnScanComplete);
                oMainScanner.StartClean += new MainScanner.delInitCleanErrors(cMainScanner_OnCleanSectionStart);
                oMainScanner.CleanInProgress += new MainScanner.delCleanErrorsProgress(cMainScanner_OnRegCleanProgress);
                oMainScanner.CompleteCleanAll += new MainScanner.delCompleteCleanErrors(CleanWorker_ScanWorker_Complete);
                oMainScanner.StartRegClean += new MainScanner.delInitRegCleanErrors(cMainScanner_OnRegCleanStart);
                oMainScanner.RegCleanComplete += new MainScanner.delRegCompleteCleanErrors(cMainScanner_OnRegCleanComplete);

                #region Junk Scanner Events
                // The junk scanner is reached through the main scanner, and its scan and clean
                // phases each report initiated, progress and completed to separate handlers.
                oMainScanner.JunkScanner.JunkPrivScanInitiated += new BrileDor.JunkBase.cJunkPrivacyScanner.delScanInitiated(OnJunkScanStarted);
                oMainScanner.JunkScanner.JunkPrivSectionScanChanged += new BrileDor.JunkBase.cJunkPrivacyScanner.delSectionScanChanged(OnScanSectionChanged);
                oMainScanner.JunkScanner.JunkPrivSectionScanCompleted += new BrileDor.JunkBase.cJunkPrivacyScanner.delSectionScanCompleted(OnResultSelected);
                oMainScanner.JunkScanner.JunkPrivScanProgress += new BrileDor.JunkBase.cJunkPrivacyScanner.delScanProgress(OnScanPathFound);
                oMainScanner.JunkScanner.JunkPrivScanCompleted += new BrileDor.JunkBase.cJunkPrivacyScanner.delScanCompleted(OnJunkScanComplete);
                oMainScanner.JunkScanner.JunkPrivItemFound += new BrileDor.JunkBase.cJunkPrivacyScanner.delItemFound(OnDiskResultFound);
                oMainScanner.JunkScanner.JunkPrivCleanInitiated += new BrileDor.JunkBase.cJunkPrivacyScanner.delCleanInitialized(cMainScanner_OnDiskCleanStart);
                oMainScanner.JunkScanner.JunkPrivCleanProgress += new BrileDor.JunkBase.cJunkPrivacyScanner.delCleanProgress(cMainScanner_OnDiskCleanProgress);
                oMainScanner.JunkScanner.JunkPrivCleanCompleted += new BrileDor.JunkBase.cJunkPrivacyScanner.delCleanCompleted(cMainScanner_OnDiskCleanComplete);
                #endregion

                #region Security Scanner Events
                // Security scanner events mirror the junk ones: scan initiated, section changed or
                // completed, progress, item found, then the three clean events.
                oMainScanner.oSecurityScanner.ScanInitiated += new BrileDor.SecBase.SecurityScanner.delScanInitiated(oMainScanner_ScanCategoryStarted);
                oMainScanner.oSecurityScanner.SectionScanChanged += new BrileDor.SecBase.SecurityScanner.delSectionScanChanged(oMainScanner_ScanCategoryProgress);
                oMainScanner.oSecurityScanner.SectionScanCompleted += new BrileDor.SecBase.SecurityScanner.delSectionScanCompleted(oMainScanner_ScanCategoryCompleted);
                oMainScanner.oSecurityScanner.ScanProgress += new BrileDor.SecBase.SecurityScanner.delScanProgress(oMainScanner_ScanCurrentPath);
                oMainScanner.oSecurityScanner.ScanCompleted += new BrileDor.SecBase.SecurityScanner.delScanCompleted(oMainScanner_OnSecurityScanCompleted);
                oMainScanner.oSecurityScanner.ItemFound += new BrileDor.SecBase.SecurityScanner.delItemFound(oMainScanner_OnScanProgressSecurity);
                oMainScanner.oSecurityScanner.CleanInitiated += new BrileDor.SecBase.SecurityScanner.delCleanInitialized(cMainScanner_OnSecCleanStart);
                oMainScanner.oSecurityScanner.CleanProgress += new BrileDor.SecBase.SecurityScanner.delCleanProgress(cMainScanner_OnSecCleanProgress);
                oMainScanner.oSecurityScanner.CleanCompleted += new BrileDor.SecBase.SecurityScanner.delCleanCompleted(cMainScanner_OnSecCleanComplete);
                #endregion

                #region Driver Scanner Events
                // Driver events cover both the scan and the install phase; an untrusted driver
                // install goes to its own handler instead of the progress or complete handler.
                oMainScanner.oDriverScanner.DriverScanStart += new BrileDor.DriverEngine.DriverClassLibrary.ScanStartDelegate(oMainScanner_OnDriverScanStarted);
                oMainScanner.oDriverScanner.DriverScanProgress += new BrileDor.DriverEngine.DriverClassLibrary.ScanProgressDelegate(oMainScanner_GenOptProgress);
                oMainScanner.oDriverScanner.DriverScanComplete += new BrileDor.DriverEngine.DriverClassLibrary.ScanCompleteDelegate(oMainScanner_OnDriverScanCompleted);
                oMainScanner.oDriverScanner.DriverInstallStart += new BrileDor.DriverEngine.DriverClassLibrary.DriverInstallStartDelegate(oMainScanner_OnDriverUpdationStarted);
                oMainScanner.oDriverScanner.DriverInstallProgress += new BrileDor.DriverEngine.DriverClassLibrary.InstallProgressDelegate(OnDriverUpdateProgress);
                oMainScanner.oDriverScanner.DriverInstallUntrusted += new BrileDor.DriverEngine.DriverClassLibrary.InstallUntrustedDelegate(DriverScanner_DriverInstallUntrusted);
                oMainScanner.oDriverScanner.DriverInstallComplete += new BrileDor.DriverEngine.DriverClassLibrary.InstallCompleteDelegate(OnDriverUpdateComplete);
                #endregion

                #region Malware Scanner Events
                // Malware scanner events also include DisplayScanItem and SecurityThreatFound,
                // which go to handlers separate from the section events.
                oMainScanner.oMalwareScanner.ScanInitiated += new BrileDor.Base.SecScanner.cMalwareScanner.delScanInitiated(oMainScanner_SecurityScanCategoryStarted);
                oMainScanner.oMalwareScanner.SectionScanChanged += new BrileDor.Base.SecScanner.cMalwareScanner.delSectionScanChanged(oMainScanner_OnFoundItemSecurity);
                oMainScanner.oMalwareScanner.SectionScanCompleted += new BrileDor.Base.SecScanner.cMalwareScanner.delSectionScanCompleted(oMainScanner_SecurityScanCategoryCompleted);
                oMainScanner.oMalwareScanner.DisplayScanItem += new BrileDor.Base.SecScanner.cMalwareScanner.delDisplayScanItem(oMainScanner_ScanStructedProgress);
                oMainScanner.oMalwareScanner.SecurityThreatFound += new BrileDor.Base.SecScanner.cMalwareScanner.delSecurityThreatFound(oGenScanner_OnSecurityFoundItem);
                oMainScanner.oMalwareScanner.ScanCompleted += new BrileDor.Base.SecScanner.cMalwareScanner.delScanCompleted(oMainScanner_OnScanSecuritySummary);
                #endregion
                #region Security Cleaner Events
                // The malware cleaner is a separate object from the malware scanner, so its clean
                // events are wired on their own.
                oMainScanner.oMalwareCleaner.CleanInitiated += new BrileDor.Base.SecCleaner.cMalwareCleaner.delCleanInitialized(oMainScanner_SecCleanStartStatus);
                oMainScanner.oMalwareCleaner.CleanProgress += new BrileDor.Base.SecCleaner.cMalwareCleaner.delCleanProgress(oMainScanner_SecCleanCurrentValue);
                oMainScanner.oMalwareCleaner.CleanCompleted += new BrileDor.Base.SecCleaner.cMalwareCleaner.delCleanCompleted(oMainScanner_SecCleanComplete);
                #endregion
                #endregion

                _regMainLight = new BrileDor.Base.cRegMainLight();
                _upgradeManager = new BrileDor.Upgrader.UpgradeManager();

                ///Driver Init
                oMainScanner.oDriverScanner.LoadDriverList();
                // The driver list is loaded and then refreshed here, so driver data is in place
                // before the last-scan details are set.
                oMainScanner.oDriverScanner.RefreshDrivers();
                // A start for the tray ("/systray") stores the last-scan summary.
                SetLastScanDetails();

                ShowUserControl = new List<object>();
                // Cached in a global so later price or offer text can read it without looking it
                // up again.
                GlobalObjects.sCurrencySymbol = GlobalObjects.GetCurrencySymbol();

                #region BackgroundWorker

                // TsBgWDL215 runs CheckUpdateAndActivation and reports back to
                // CheckUpdateAndActivationWorkerCompleted; MainWindow_Loaded starts it only when
                // it is not already busy.
                TsBgWDL215 = new BackgroundWorker();
                // Only DoWork is attached, so this worker reports no completion to the view model;
                // MainWindow_Loaded runs it unless PREREGISTEREDBUILD is set.
                _uninstallFeedbackWorker = new BackgroundWorker();
                _autoRunWorker = new BackgroundWorker();

                TsBgWDL215.DoWork += new DoWorkEventHandler(CheckUpdateAndActivation);
                TsBgWDL215.RunWorkerCompleted += new RunWorkerCompletedEventHandler(CheckUpdateAndActivationWorkerCompleted);

                _uninstallFeedbackWorker.DoWork += new DoWorkEventHandler(bwUninstallationFeedbackWorker_DoWork);

                _autoRunWorker.DoWork += new DoWorkEventHandler(bwAutoRunWorker_DoWork);
                _cleanWorker = new BackgroundWorker();

                // The clean worker: MainScreenOpener starts it for the Cleaning and PurchaseNag screens.
                _cleanWorker.DoWork += new DoWorkEventHandler(CleanWorker_DoWork);
                _cleanWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(CleanWorker_RunWorkerCompleted);

                // The restore-point worker gets both a work handler and a completion handler.
                _restorePointWorker = new BackgroundWorker();
                _restorePointWorker.DoWork += new DoWorkEventHandler(RestorePointWorker_DoWork);
                _restorePointWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RestorePointWorker_RunWorkerCompleted);

                #endregion BackgroundWorker

                #region Timer Control

                // This System.Timers.Timer raises Elapsed on a thread-pool thread. The Windows
                // Forms timers below tick on the UI thread through the message loop.
                _trayAnimationTimer = new System.Timers.Timer();
                IHLgtA24qe = new System.Windows.Forms.Timer();
                P3UgiNrx4e = new System.Windows.Forms.Timer();
                _deviceDetectTimer = new System.Windows.Forms.Timer();

                P3UgiNrx4e.Tick += new EventHandler(m_tmrSmartReminder_Tick);
                P3UgiNrx4e.Enabled = false;
                // The interval is in milliseconds: 10,800,000 / 3,600,000 = 3 hours. The timer
                // stays disabled until MainWindow_Loaded sets Enabled.
                P3UgiNrx4e.Interval = 10800000;

                // Tag starts as a boxed int 0 before the first tick.
                IHLgtA24qe.Tag = 0;
                IHLgtA24qe.Tick += new EventHandler(timerIntialAppNags_Tick);
                IHLgtA24qe.Enabled = false;
                // 7,200,000 ms = 2 hours between initial-app nag ticks, once something enables the
                // timer.
                IHLgtA24qe.Interval = 7200000;

                _deviceDetectTimer.Tick += new EventHandler(DeviceDetectTimer_Tick);
                _deviceDetectTimer.Enabled = false;
                // 12,000 ms = 12 seconds between device-detect ticks; the timer is created
                // disabled.
                _deviceDetectTimer.Interval = 12000;

                Y5DgM4KQMd = new System.Windows.Forms.Timer();
                Y5DgM4KQMd.Tick += new EventHandler(timerSmartNags_Elapsed);
                Y5DgM4KQMd.Enabled = false;
                // Tag is seeded with an empty List<cNagTimerTag>, so code that reads it finds a
                // list rather than null.
                Y5DgM4KQMd.Tag = new List<cNagTimerTag>();
                // 1,800,000 ms = 30 minutes between smart-nag ticks.
                Y5DgM4KQMd.Interval = 1800000;

                #endregion Timer Control

                // InitializeControls runs before the screen controls below are created.
                InitializeControls();

                #region UserControl

                _ucOverview = new JALVEMEX.Views.UC.ucOverview();
                _ucScanning = new JALVEMEX.Views.UC.ucScaning();
                _ucBackupRestore = new JALVEMEX.Views.UC.ucBackupRestore();
                _ucScanResult = new JALVEMEX.Views.UC.ucScanResult();
                _ucFinish = new JALVEMEX.Views.UC.ucFinish();
                QytgTG4ObQ = new JALVEMEX.Views.UC.ucActivateNow();
                _ucAboutUs = new JALVEMEX.Views.UC.ucAboutUs();
                _ucCleaning = new JALVEMEX.Views.UC.ucCleaning();
                _ucToolBox = new JALVEMEX.Views.UC.ucToolBox();
                _ucStartupManager = new JALVEMEX.Views.UC.ucStartupManager();

                #endregion

                #region Event Handlers
                // Each DataContext is cast to a concrete view model type. A control whose
                // DataContext is another type throws InvalidCastException, which the outer catch
                // logs, and the rest of the construction is skipped.
                _overviewViewModel = (OverviewViewModel)_ucOverview.DataContext;
                // All screens route navigation requests through Event_MessageChanged.
                _overviewViewModel.CallMainWindowEvent += new EventHandler(Event_MessageChanged);
                _scanViewModel = (ScanViewModel)_ucScanning.DataContext;
                _scanViewModel.CallMainWindowEvent += new EventHandler(Event_MessageChanged);
                _backupRestoreViewModel = (BackupRestoreViewModel)_ucBackupRestore.DataContext;
                _backupRestoreViewModel.CallMainWindowEvent += new EventHandler(Event_MessageChanged);

                _scanResultViewModel = (ScanResultViewModel)_ucScanResult.DataContext;
                _scanResultViewModel.CallMainWindowEvent += new EventHandler(Event_MessageChanged);
                // The result screen also reports manual driver updates, the end of a trial clean
                // and ignore-list changes, so the main view model can refresh its own result
                // state.
                _scanResultViewModel.eManualDriverUpdated += new ScanResultViewModel.delManualDriverUpdated(MarkDriverResultCleaned);
                _scanResultViewModel.eTrialCleanCompleted += new JALVEMEX.ViewModel.UC.ScanResultViewModel.delTrialCleanCompleted(RefreshLastScanResults);
                _scanResultViewModel.eIgnoreDriverComplete += new JALVEMEX.ViewModel.UC.ScanResultViewModel.delIgnoreDriverComplete(HandleUserIgnoreListScenario);

                _aboutUsViewModel = (AboutUsViewModel)_ucAboutUs.DataContext;
                _aboutUsViewModel.CallMainWindowEvent += new EventHandler(Event_MessageChanged);
                _toolBoxViewModel = (ToolBoxViewModel)_ucToolBox.DataContext;
                _toolBoxViewModel.CallMainWindowEvent += new EventHandler(Event_MessageChanged);
                nBQgnOyjHn = (ActivateNowViewModel)QytgTG4ObQ.DataContext;
                nBQgnOyjHn.CallMainWindowEvent += new EventHandler(Event_MessageChanged);
                _startupManagerViewModel = (StartupManagerViewModel)_ucStartupManager.DataContext;
                _startupManagerViewModel.CallMainWindowEvent += new EventHandler(Event_MessageChanged);
                _cleaningViewModel = (CleaningViewModel)_ucCleaning.DataContext;
                // The cleaning screen can ask to stop an active clean through eStopCleaning, in
                // addition to normal navigation messages.
                _cleaningViewModel.eStopCleaning += new CleaningViewModel.delStopCleaning(CB_objCleaningModel_eStopCleaning);
                _cleaningViewModel.CallMainWindowEvent += new EventHandler(Event_MessageChanged);
                _finishViewModel = (FinishViewModel)_ucFinish.DataContext;
                _finishViewModel.CallMainWindowEvent += new EventHandler(Event_MessageChanged);

                // These are static events, so the subscription keeps this instance reachable from
                // UIGlobalObjects; nags can reopen the app or start a scan through them.
                UIGlobalObjects.eShowAppFromNags += new UIGlobalObjects.delShowAppFromNags(HandleUserSelectedSectionAfterResetAction);
                UIGlobalObjects.eStartScanFromNag += new UIGlobalObjects.delStartScanFromNag(UIGlobalObjects_eStartScanFromNag);
                #endregion

                // The tray icon is set up before the shell tray animation that uses it.
                InitTrayIcon();
                InitializeShellTrayForAnimation();
                oMainWindowModel = new JALVEMEX.Model.FRMS.MainWindowModel();

                // Built from the current language setting, so the selector opens on the active
                // language.
                SelectedLanguage = new JALVEMEX.Model.Common.CountryNameModel
                {
                    ID = (int)GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.eLangId,
                    CountryLogo = GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.sLangIconPath,
                    CountryName = GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.FullName
                };

                // Single throws InvalidOperationException if zero or two or more entries have the
                // current language ID. The outer catch would then log it and skip the remaining
                // setup steps.
                oMainWindowModel.LangIndex = this.oMainWindowModel.LangCollection.IndexOf(this.oMainWindowModel.LangCollection.Single(item => item.ID == (int)GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.eLangId));

                // Hardware details are gathered only once per process; a later construction reuses
                // the global value.
                if (GlobalObjects.oHardwareDetails == null)
                {
                    GlobalObjects.oHardwareDetails = new cHardwareManager().GetAllSystemDetails();
                }

                // Only a stored value of exactly 1 sets SkipNotifierIfVM. Values of 0 or 2 leave
                // it false.
                GlobalObjects.SkipNotifierIfVM = (GlobalObjects.GetCommonRegValue<int>(GlobalObjects.IGNORE_VM_DETECTION) == 1);

                GlobalObjects.oShields = new cShields();
                // Subscribe before MainWindow_Loaded can call StartAllRealTimeMonitor, so the first items
                // found are delivered.
                GlobalObjects.oShields.RealTimeMonitorItemFound += new cShields.delMonitorItemFound(OnRealtimeMonitorNotify);

                HandleOfferNotificationDetails(cEnumsAll.ePhoneTabStatus.None);
                CheckRedIconInStartupManager();

                // KJBg8db5MB gets a new cNagBase as the final construction step.
                KJBg8db5MB = new cNagBase();
            }
            catch (Exception ex)
            {
                // The view model stays in place after logging, so anything not yet created remains
                // in its default state.
                GlobalObjects.AppLogger.LogException(eMessageId.eAppError, ex);
            }
            finally
            {
                // Runs after success or failure alike.
                MemoryManagement.FlushMemory();
            }
        }

        #region Public Methods
        internal void MainWindow_Loaded()
        {
            try
            {
                bool bIsShutdown = false;
                bool bShowTotorial = false;
                BrileDor.Utility.NativeWin32Calls.RefreshTaskbarArea();
                List<string> lstCmdArgs = BrileDor.Base.GlobalObjects.GetCommandLineParams().ToList();

                // Returning here still runs the finally block, but skips the schedule sync, the
                // screen choice and the worker start.
                if (GlobalObjects.SCAN_RUNNING || GlobalObjects.APP_BUSY)
                {
                    return;
                }

                // The minimum disk space is fetched before any screen is opened.
                GlobalObjects.oHelper.FetchMinDiskSpace(true);
                // Starts the 3-hour reminder timer.
                P3UgiNrx4e.Enabled = true;
                if (BrileDor.Base.GlobalObjects.GENERAL_SETTINGS.AutoLaunch)
                {
                    // On a startup launch the logon task is deleted, the thread sleeps for 1
                    // second, and the existence check below then finds the task absent, so it is
                    // recreated with current settings.
                    if (_isStartupLaunch)
                    {
                        BrileDor.Base.GlobalObjects.oTaskScheduler.DeleteSchedule(GlobalObjects.GetLogonScheduleName(), true);
                        System.Threading.Thread.Sleep(1000);
                    }

                    // The recreated task runs the monitor executable with the silent-logon switch,
                    // which the constructor maps to SILENT_APP = true.
                    if (!BrileDor.Base.GlobalObjects.oTaskScheduler.IsScheduleExist(GlobalObjects.GetLogonScheduleName()))
                    {
                        cTaskScheduleSettngs SchedulerEntry = new cTaskScheduleSettngs
                        {
                            FileName = GlobalObjects.GetMonitorExePath(),
                            Args = BrileDor.Base.GlobalObjects.CMDLINE_SILENT_LOGON,
                            oScheduleType = Microsoft.Win32.TaskScheduler.TaskTriggerType.Logon
                        };
                        BrileDor.Base.GlobalObjects.oTaskScheduler.SetSchedule(SchedulerEntry);
                    }
                }
                else
                {
                    // With AutoLaunch off, any existing logon task is removed.
                    BrileDor.Base.GlobalObjects.oTaskScheduler.DeleteSchedule(GlobalObjects.GetLogonScheduleName(), true);
                }

                // Uses the same test as the constructor, so the splash is closed only when it was
                // shown.
                if (IsShowWindow())
                {
                    JALVEMEX.Views.Splash.cSplash.CloseSplashScreen();
                    ShowMainWindow();
                }

                // The unikey trial switch takes priority over the silent, reboot and auto-scan
                // paths, and acts only when the app is not busy.
                if (lstCmdArgs.Contains(BrileDor.Base.GlobalObjects.CMDLINE_AUTOMATED_SHOW_UNIKEY_TRIAL_WINDOW))
                {
                    if (!GlobalObjects.IsAppBusy())
                    {
                        UIHelper.ActivateUnikeyTrialWindow();
                        ProceedToSfPorcess(cEnumsAll.eMainScreen.Scan, JALVEMEX.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview);
                    }
                }
                else
                {
                    if (GlobalObjects.SILENT_APP)
                    {
                        MinimizeToShellTray(false);
                    }

                    // A reboot launch deletes its reboot task and sets bIsShutdown, so
                    // RebootMyMachineSilently runs only after the workers and monitors below have
                    // been handled. If deleting the task throws, the error is logged and no reboot
                    // follows.
                    if (GlobalObjects.GetCommandLineParams().Contains(BrileDor.Base.GlobalObjects.CMDLINE_REBOOT))
                    {
                        try
                        {
                            BrileDor.Base.GlobalObjects.oTaskScheduler.DeleteSchedule(GlobalObjects.GetLogonRebbotScheduleName(), true);
                            bIsShutdown = true;
                        }
                        catch (Exception ex)
                        {
                            BrileDor.Base.GlobalObjects.AppLogger.LogException(eMessageId.eAppError, ex);
                        }
                    }
                    else if (BrileDor.Base.GlobalObjects.GENERAL_SETTINGS.AutoScan || GlobalObjects.GetCommandLineParams().Contains(BrileDor.Base.GlobalObjects.CMDLINE_SILENT_DD_NOTIFIER)
                        || GlobalObjects.GetCommandLineParams().Contains(BrileDor.Base.GlobalObjects.CMDLINE_SILENT_AUTORUN))
                    {
                        // The DD notifier switch opens Overview when a tutorial is pending;
                        // bShowTotorial then opens the tutorial further down. Otherwise it goes
                        // straight to the scan screen.
                        if (GlobalObjects.GetCommandLineParams().Contains(BrileDor.Base.GlobalObjects.CMDLINE_SILENT_DD_NOTIFIER))
                        {
                            bShowTotorial = GlobalObjects.IsShowTotorial;
                            if (bShowTotorial)
                            {
                                ProceedToSfPorcess(cEnumsAll.eMainScreen.Overview, JALVEMEX.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview);
                            }
                            else
                            {
                                ProceedToSfPorcess(cEnumsAll.eMainScreen.Scan, JALVEMEX.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview);
                            }
                        }
                        else
                        {
                            // The AutoScan setting alone, or the silent autorun switch, opens the
                            // scan screen.
                            ProceedToSfPorcess(cEnumsAll.eMainScreen.Scan, JALVEMEX.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview);
                        }
                    }
                    else if (_showRegistryCleanerOnLoad)
                    {
                        // Without auto-scan or scan switches, the registry cleaner flag decides
                        // between that screen and Overview.
                        ShowRegsitryCleaner();
                    }
                    else
                    {
                        ShowOverview();
                    }
                }
                // RunWorkerAsync throws InvalidOperationException on a busy worker, hence the
                // IsBusy check.
                if (!TsBgWDL215.IsBusy)
                {
                    TsBgWDL215.RunWorkerAsync();
                }
                if (!GlobalObjects.PREREGISTEREDBUILD)
                {
                    _uninstallFeedbackWorker.RunWorkerAsync();
                }
                HandleIconDisplayOperations();

                // The tutorial is opened after the first screen is chosen, and only on the DD
                // notifier path.
                if (bShowTotorial)
                {
                    UIHelper.SetSmartCareValues();
                    UIHelper.SetAppTutorialStatus(false);
                    ProceedToSfPorcess(cEnumsAll.eMainScreen.Tutorial, JALVEMEX.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview, isInstall: false, strPage: BrileDor.Base.GlobalObjects.CMDLINE_SPLASH_TUTORIAL);
                }

                // Real-time monitors start only when SystemCare is on and the registration status
                // is Trial. Their item events were already subscribed in the constructor.
                if (GlobalObjects.GENERAL_SETTINGS.SystemCare && GlobalObjects.LicManager.regDetails.RegStatus == BrileDor.Base.eRegStats.Trial)
                {
                    GlobalObjects.oShields.StartAllRealTimeMonitor();
                }

                if (bIsShutdown)
                {
                    RebootMyMachineSilently();
                }
                // Notifier settings are updated only on a startup launch, after the logon task has
                // been recreated above.
                if (_isStartupLaunch)
                {
                    UpdateNotifierSettings();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(eMessageId.eAppError, ex);
            }
            finally
            {
                MemoryManagement.FlushMemory();
            }
        }
        #endregion
    }
}
