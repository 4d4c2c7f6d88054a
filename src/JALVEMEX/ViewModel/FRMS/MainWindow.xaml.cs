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

        private BrileDor.Base.cEnumsAll.eMainMenuTabs eMainMenuTabVisited = BrileDor.Base.cEnumsAll.eMainMenuTabs.None;

        #endregion

        public MainWindowViewModel()
            : base()
        {
            try
            {
                // The privilege check runs once with true before any arguments are read. The
                // silent branches below call it again with false once SILENT_APP is set.
                CheckForAdminPrivilege(true);

                // Reset first so that only the argument branches below can turn silent mode on.
                GlobalObjects.SILENT_APP = false;
                List<string> oCLArgs = GlobalObjects.GetCommandLineParams().ToList();
                // This is a one-shot run: it fetches the country code and phone, then asks for
                // shutdown without showing any window.
                if (oCLArgs.Contains(BrileDor.Base.GlobalObjects.CMDLINE_GET_COUNTRY_CODE)) //GetCountryCodeAndPhone
                {
                    cParamManager oParamManager = new cParamManager();
                    oParamManager.SetCountryCodeAndPhoneFromWeb();
                    ShutdownMe(cEnumsAll.ShutDownReason.eNormalClose);
                }
                else if (oCLArgs.Contains(BrileDor.Base.GlobalObjects.CMDLINE_SILENT_LOGON) || oCLArgs.Contains(BrileDor.Base.GlobalObjects.CMDLINE_REBOOT))
                {
                    GlobalObjects.SILENT_APP = true;
                    CheckForAdminPrivilege(false);
                }

                // This chain is separate from the one above, so a command line carrying both a
                // silent logon or reboot argument and one of these arguments takes effect in both
                // chains.
                if (oCLArgs.Contains(BrileDor.Base.GlobalObjects.CMDLINE_SILENT_AUTORUN) || oCLArgs.Contains(BrileDor.Base.GlobalObjects.CMDLINE_SILENT_DD_NOTIFIER) || oCLArgs.Contains(BrileDor.Base.GlobalObjects.CMDLINE_INSTALL))
                {
                    if (oCLArgs.Contains(BrileDor.Base.GlobalObjects.CMDLINE_SILENT_AUTORUN))
                    {
                        GlobalObjects.SILENT_APP = true;
                        CheckForAdminPrivilege(false);
                    }

                    // Runs for autorun, notifier and install launches alike, not only silent ones.
                    TrackInstallForSilent();
                    SetDelay();
                }
                else if (BrileDor.Base.GlobalObjects.GetCommandLineParams().Contains(BrileDor.Base.GlobalObjects.CMDLINE_STARTUP))
                {
                    GlobalObjects.SILENT_APP = true;
                    // Marks a startup launch. MainWindow_Loaded reads this flag to recreate the
                    // logon task and to listen for the trial pop-up.
                    u3PZWia6Hb = true;
                    CheckForAdminPrivilege(false);
                }
                else if (oCLArgs.Contains(BrileDor.Base.GlobalObjects.CMDLINE_UNINSTALL))
                {
                    // The uninstall launch only shows the pop-up and then closes. No scanner or
                    // window is prepared.
                    UIGlobalObjects.ShowPopUp("", null, GALogManager.eUtmContentType.Unknown, BrileDor.Base.cEnumsAll.AppPurchasePlan.None);
                    ShutdownMe(cEnumsAll.ShutDownReason.eNormalClose);
                }
                else if (oCLArgs.Contains(BrileDor.Base.GlobalObjects.CMDLINE_SETUP))
                {
                    // The setup launch downloads the runtime parameters and exits.
                    cParamManager oParamManager = new cParamManager();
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

                // Size the window before the splash is shown. The splash appears only when the
                // window is going to be visible.
                WindowSizeManager();
                if (IsShowWindow())
                {
                    JALVEMEX.Views.Splash.cSplash.ShowSplashScreen();
                }

                #region Main Scanner
                // Every scanner event must be wired before the first scan starts, otherwise early
                // progress and results are not reported to the screens.
                oMainScanner = new MainScanner();
                oMainScanner.MainScanInitiated += new MainScanner.MainScanInitiatedDelegate(CB_oMainScanner_MainScanInitiated);
                oMainScanner.RegScanInitiated += new MainScanner.RegScanInitiatedDelegate(CB_oMainScanner_RegScanInitiated);
                oMainScanner.KeyCount += new MainScanner.KeyCountDelegate(CB_oMainScanner_KeyCount);
                oMainScanner.LabelChange += new MainScanner.LabelChangeDelegate(CB_oMainScanner_LabelChange);
                oMainScanner.MatchItem += new MainScanner.MatchItemDelegate(CB_oMainScanner_MatchItem);
                oMainScanner.ProcessChange += new MainScanner.ProcessChangeDelegate(CB_oMainScanner_ProcessChange);
                oMainScanner.ProcessCompleted += new MainScanner.ProcessCompletedEventHandler(CB_oMainScanner_ProcessCompleted);
                oMainScanner.CurrentPath += new MainScanner.CurrentPathDelegate(CB_oMainScanner_CurrentPath);
                oMainScanner.StatusChange += new MainScanner.StatusChangeDelegate(CB_oMainScanner_StatusChange);
                oMainScanner.RegScanComplete += new MainScanner.RegScanCompleteDelegate(CB_oMainScanner_RegScanComplete);
                oMainScanner.SubScanComplete += new MainScanner.SubScanCompleteDelegate(CB_oMainScanner_SubScanComplete);
                oMainScanner.ScanCount += new MainScanner.ScanCountDelegate(CB_oMainScanner_ScanCount);
                oMainScanner.ScanComplete += new MainScanner.ScanCompleteDelegate(CB_oMainScanner_ScanComplete);
                oMainScanner.StartClean += new MainScanner.delInitCleanErrors(CB_CleaningProcess_StartClean);
                oMainScanner.CleanInProgress += new MainScanner.delCleanErrorsProgress(CB_CleaningProcess_CleanInProgress);
                oMainScanner.CompleteCleanAll += new MainScanner.delCompleteCleanErrors(CB_CleaningProcess_CompleteCleanAll);
                oMainScanner.StartRegClean += new MainScanner.delInitRegCleanErrors(CB_CleaningProcess_StartRegClean);
                oMainScanner.RegCleanComplete += new MainScanner.delRegCompleteCleanErrors(CB_CleaningProcess_RegCleanComplete);

                #region Junk Scanner Events
                oMainScanner.JunkScanner.JunkPrivScanInitiated += new BrileDor.JunkBase.cJunkPrivacyScanner.delScanInitiated(Junk_JunkPrivScanInitiated);
                oMainScanner.JunkScanner.JunkPrivSectionScanChanged += new BrileDor.JunkBase.cJunkPrivacyScanner.delSectionScanChanged(Junk_JunkPrivSectionScanChanged);
                oMainScanner.JunkScanner.JunkPrivSectionScanCompleted += new BrileDor.JunkBase.cJunkPrivacyScanner.delSectionScanCompleted(Junk_JunkPrivSectionScanCompleted);
                oMainScanner.JunkScanner.JunkPrivScanProgress += new BrileDor.JunkBase.cJunkPrivacyScanner.delScanProgress(Junk_JunkPrivScanProgress);
                oMainScanner.JunkScanner.JunkPrivScanCompleted += new BrileDor.JunkBase.cJunkPrivacyScanner.delScanCompleted(Junk_JunkPrivScanCompleted);
                oMainScanner.JunkScanner.JunkPrivItemFound += new BrileDor.JunkBase.cJunkPrivacyScanner.delItemFound(Junk_JunkPrivItemFound);
                oMainScanner.JunkScanner.JunkPrivCleanInitiated += new BrileDor.JunkBase.cJunkPrivacyScanner.delCleanInitialized(Junk_JunkPrivCleanInitiated);
                oMainScanner.JunkScanner.JunkPrivCleanProgress += new BrileDor.JunkBase.cJunkPrivacyScanner.delCleanProgress(Junk_JunkPrivCleanProgress);
                oMainScanner.JunkScanner.JunkPrivCleanCompleted += new BrileDor.JunkBase.cJunkPrivacyScanner.delCleanCompleted(Junk_JunkPrivCleanCompleted);
                #endregion

                #region Security Scanner Events
                oMainScanner.oSecurityScanner.ScanInitiated += new BrileDor.SecBase.SecurityScanner.delScanInitiated(SecurityScanner_ScanInitiated);
                oMainScanner.oSecurityScanner.SectionScanChanged += new BrileDor.SecBase.SecurityScanner.delSectionScanChanged(SecurityScanner_SectionScanChanged);
                oMainScanner.oSecurityScanner.SectionScanCompleted += new BrileDor.SecBase.SecurityScanner.delSectionScanCompleted(SecurityScanner_SectionScanCompleted);
                oMainScanner.oSecurityScanner.ScanProgress += new BrileDor.SecBase.SecurityScanner.delScanProgress(SecurityScanner_ScanProgress);
                oMainScanner.oSecurityScanner.ScanCompleted += new BrileDor.SecBase.SecurityScanner.delScanCompleted(SecurityScanner_ScanCompleted);
                oMainScanner.oSecurityScanner.ItemFound += new BrileDor.SecBase.SecurityScanner.delItemFound(SecurityScanner_ItemFound);
                oMainScanner.oSecurityScanner.CleanInitiated += new BrileDor.SecBase.SecurityScanner.delCleanInitialized(SecurityScanner_CleanInitiated);
                oMainScanner.oSecurityScanner.CleanProgress += new BrileDor.SecBase.SecurityScanner.delCleanProgress(SecurityScanner_CleanProgress);
                oMainScanner.oSecurityScanner.CleanCompleted += new BrileDor.SecBase.SecurityScanner.delCleanCompleted(SecurityScanner_CleanCompleted);
                #endregion

                #region Driver Scanner Events
                oMainScanner.oDriverScanner.DriverScanStart += new BrileDor.DriverEngine.DriverClassLibrary.ScanStartDelegate(DriverScanner_DriverScanStart);
                oMainScanner.oDriverScanner.DriverScanProgress += new BrileDor.DriverEngine.DriverClassLibrary.ScanProgressDelegate(DriverScanner_DriverScanProgress);
                oMainScanner.oDriverScanner.DriverScanComplete += new BrileDor.DriverEngine.DriverClassLibrary.ScanCompleteDelegate(DriverScanner_DriverScanComplete);
                oMainScanner.oDriverScanner.DriverInstallStart += new BrileDor.DriverEngine.DriverClassLibrary.DriverInstallStartDelegate(DriverScanner_DriverInstallStart);
                oMainScanner.oDriverScanner.DriverInstallProgress += new BrileDor.DriverEngine.DriverClassLibrary.InstallProgressDelegate(DriverScanner_DriverInstallProgress);
                oMainScanner.oDriverScanner.DriverInstallUntrusted += new BrileDor.DriverEngine.DriverClassLibrary.InstallUntrustedDelegate(DriverScanner_DriverInstallUntrusted);
                oMainScanner.oDriverScanner.DriverInstallComplete += new BrileDor.DriverEngine.DriverClassLibrary.InstallCompleteDelegate(DriverScanner_DriverInstallComplete);
                #endregion

                #region Malware Scanner Events
                oMainScanner.oMalwareScanner.ScanInitiated += new BrileDor.Base.SecScanner.cMalwareScanner.delScanInitiated(MalwareScanner_ScanInitiated);
                oMainScanner.oMalwareScanner.SectionScanChanged += new BrileDor.Base.SecScanner.cMalwareScanner.delSectionScanChanged(MalwareScanner_SectionScanChanged);
                oMainScanner.oMalwareScanner.SectionScanCompleted += new BrileDor.Base.SecScanner.cMalwareScanner.delSectionScanCompleted(MalwareScanner_SectionScanCompleted);
                oMainScanner.oMalwareScanner.DisplayScanItem += new BrileDor.Base.SecScanner.cMalwareScanner.delDisplayScanItem(MalwareScanner_DisplayScanItem);
                oMainScanner.oMalwareScanner.SecurityThreatFound += new BrileDor.Base.SecScanner.cMalwareScanner.delSecurityThreatFound(MalwareScanner_SecurityThreatFound);
                oMainScanner.oMalwareScanner.ScanCompleted += new BrileDor.Base.SecScanner.cMalwareScanner.delScanCompleted(MalwareScanner_ScanCompleted);
                #endregion
                #region Security Cleaner Events
                oMainScanner.oMalwareCleaner.CleanInitiated += new BrileDor.Base.SecCleaner.cMalwareCleaner.delCleanInitialized(MalwareCleaner_CleanInitiated);
                oMainScanner.oMalwareCleaner.CleanProgress += new BrileDor.Base.SecCleaner.cMalwareCleaner.delCleanProgress(MalwareCleaner_CleanProgress);
                oMainScanner.oMalwareCleaner.CleanCompleted += new BrileDor.Base.SecCleaner.cMalwareCleaner.delCleanCompleted(MalwareCleaner_CleanCompleted);
                #endregion
                #endregion

                sdsgFjwkDu = new BrileDor.Base.cRegMainLight();
                vPwg9CnVmZ = new BrileDor.Upgrader.UpgradeManager();

                ///Driver Init
                oMainScanner.oDriverScanner.LoadDriverList();
                oMainScanner.oDriverScanner.RefreshDrivers();

                ShowUserControl = new List<object>();
                GlobalObjects.sCurrencySymbol = GlobalObjects.GetCurrencySymbol();

                #region BackgroundWorker

                TsBgWDL215 = new BackgroundWorker();
                XeQgUt6E6V = new BackgroundWorker();
                IMjgmyxHSG = new BackgroundWorker();

                // The upgrade worker is the only one with a completion handler for upgrades.
                // MainWindow_Loaded starts it only while it is idle.
                TsBgWDL215.DoWork += new DoWorkEventHandler(bwUpgradeWorker_DoWork);
                TsBgWDL215.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwUpgradeWorker_RunWorkerCompleted);

                XeQgUt6E6V.DoWork += new DoWorkEventHandler(bwUninstallationFeedbackWorker_DoWork);

                IMjgmyxHSG.DoWork += new DoWorkEventHandler(bwAutoRunWorker_DoWork);
                IhdgwKUbDt = new BackgroundWorker();

                IhdgwKUbDt.DoWork += new DoWorkEventHandler(bwAutoLogonWorker_DoWork);
                // The logon worker reports completion through the autorun completion handler.
                IhdgwKUbDt.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwAutoRunWorker_RunWorkerCompleted);

                tGtgrlf7Hh = new BackgroundWorker();
                tGtgrlf7Hh.DoWork += new DoWorkEventHandler(bwUninstallInstructorWorker_DoWork);
                tGtgrlf7Hh.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwUninstallInstructorWorker_RunWorkerCompleted);

                #endregion BackgroundWorker

                #region Timer Control

                mrQNzrcIk6 = new System.Timers.Timer();
                IHLgtA24qe = new System.Windows.Forms.Timer();
                P3UgiNrx4e = new System.Windows.Forms.Timer();
                zDqgv7xH06 = new System.Windows.Forms.Timer();

                P3UgiNrx4e.Tick += new EventHandler(tmInstallCompleteTimer_Tick);
                P3UgiNrx4e.Enabled = false;
                // 10800000 ms is 3 hours. The timer stays off until MainWindow_Loaded enables it.
                P3UgiNrx4e.Interval = 10800000;

                // The Tag starts as an int of 0, so the tick handler can keep a count in it.
                IHLgtA24qe.Tag = 0;
                IHLgtA24qe.Tick += new EventHandler(tmRebbotCloseTimer_Tick);
                IHLgtA24qe.Enabled = false;
                // 7200000 ms is 2 hours.
                IHLgtA24qe.Interval = 7200000;

                zDqgv7xH06.Tick += new EventHandler(tmNoWiFiTimer_Tick);
                zDqgv7xH06.Enabled = false;
                // 12000 ms is 12 seconds.
                zDqgv7xH06.Interval = 12000;

                Y5DgM4KQMd = new System.Windows.Forms.Timer();
                Y5DgM4KQMd.Tick += new EventHandler(tmProductExpiryTimer_Tick);
                Y5DgM4KQMd.Enabled = false;
                // The Tag holds the list of cNagTimerTag entries the tick handler works through.
                // It starts empty.
                Y5DgM4KQMd.Tag = new List<cNagTimerTag>();
                // 1800000 ms is 30 minutes.
                Y5DgM4KQMd.Interval = 1800000;

                #endregion Timer Control

                // Controls are initialised before the user controls are created below.
                InitializeControls();

                #region UserControl

                ewWgoJnEtO = new JALVEMEX.Views.UC.ucOverview();
                yisg3ENjtA = new JALVEMEX.Views.UC.ucScaning();
                zDJglXFdAU = new JALVEMEX.Views.UC.ucBackupRestore();
                RXTgJu463b = new JALVEMEX.Views.UC.ucScanResult();
                BQSgeYGhDJ = new JALVEMEX.Views.UC.ucFinish();
                QytgTG4ObQ = new JALVEMEX.Views.UC.ucActivateNow();
                S0IgbWJ1hJ = new JALVEMEX.Views.UC.ucAboutUs();
                zCBg2C8PDZ = new JALVEMEX.Views.UC.ucCleaning();
                E6agPTohJM = new JALVEMEX.Views.UC.ucToolBox();
                nNkg5nJ2Tn = new JALVEMEX.Views.UC.ucStartupManager();

                #endregion

                #region Event Handlers
                // Each user control's DataContext is cast to its view model. The cast throws if a
                // view sets a different type, and that ends construction in the catch below.
                JqUg7Qra4w = (OverviewViewModel)ewWgoJnEtO.DataContext;
                // All screens route navigation requests through GoToAnotherScreen.
                JqUg7Qra4w.CallMainWindowEvent += new EventHandler(GoToAnotherScreen);
                iCJgxHEY2c = (ScanViewModel)yisg3ENjtA.DataContext;
                iCJgxHEY2c.CallMainWindowEvent += new EventHandler(GoToAnotherScreen);
                rUUg47631y = (BackupRestoreViewModel)zDJglXFdAU.DataContext;
                rUUg47631y.CallMainWindowEvent += new EventHandler(GoToAnotherScreen);

                yhdgRolypU = (ScanResultViewModel)RXTgJu463b.DataContext;
                yhdgRolypU.CallMainWindowEvent += new EventHandler(GoToAnotherScreen);
                yhdgRolypU.eManualDriverUpdated += new ScanResultViewModel.delManualDriverUpdated(CB_objScanResultModel_eManualDriverUpdated);
                yhdgRolypU.eTrialCleanCompleted += new JALVEMEX.ViewModel.UC.ScanResultViewModel.delTrialCleanCompleted(CB_objScanResultModel_eTrialCleanCompleted);
                yhdgRolypU.eIgnoreDriverComplete += new JALVEMEX.ViewModel.UC.ScanResultViewModel.delIgnoreDriverComplete(CB_objScanResultModel_eIgnoreDriverComplete);

                Asrg1tsoUk = (AboutUsViewModel)S0IgbWJ1hJ.DataContext;
                Asrg1tsoUk.CallMainWindowEvent += new EventHandler(GoToAnotherScreen);
                x5EgNPaFOO = (ToolBoxViewModel)E6agPTohJM.DataContext;
                x5EgNPaFOO.CallMainWindowEvent += new EventHandler(GoToAnotherScreen);
                nBQgnOyjHn = (ActivateNowViewModel)QytgTG4ObQ.DataContext;
                nBQgnOyjHn.CallMainWindowEvent += new EventHandler(GoToAnotherScreen);
                VZBggfJFkc = (StartupManagerViewModel)nNkg5nJ2Tn.DataContext;
                VZBggfJFkc.CallMainWindowEvent += new EventHandler(GoToAnotherScreen);
                DdLgqTlaDi = (CleaningViewModel)zCBg2C8PDZ.DataContext;
                DdLgqTlaDi.eStopCleaning += new CleaningViewModel.delStopCleaning(CB_objCleaningModel_eStopCleaning);
                DdLgqTlaDi.CallMainWindowEvent += new EventHandler(GoToAnotherScreen);
                cbagZ7c5IS = (FinishViewModel)BQSgeYGhDJ.DataContext;
                cbagZ7c5IS.CallMainWindowEvent += new EventHandler(GoToAnotherScreen);

                // These are static events, so this instance stays subscribed for the life of the
                // process.
                UIGlobalObjects.eShowAppFromNags += new UIGlobalObjects.delShowAppFromNags(CB_UIGlobalObjects_eShowAppFromNags);
                UIGlobalObjects.eStartScanFromNag += new UIGlobalObjects.delStartScanFromNag(UIGlobalObjects_eStartScanFromNag);
                #endregion

                InitializeShellTrayForAnimation();
                oMainWindowModel = new JALVEMEX.Model.FRMS.MainWindowModel();

                SelectedLanguage = new JALVEMEX.Model.Common.CountryNameModel
                {
                    ID = (int)GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.eLangId,
                    CountryLogo = GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.sLangIconPath,
                    CountryName = GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.FullName
                };

                // Single throws if no language, or more than one, matches the current language ID.
                // The catch below then logs it, and everything after this line in the constructor
                // is skipped, so the shields, the menu tabs and the nag base stay unset.
                oMainWindowModel.LangIndex = this.oMainWindowModel.LangCollection.IndexOf(this.oMainWindowModel.LangCollection.Single(item => item.ID == (int)GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.eLangId));

                // Hardware details are gathered only once and reused if they are already present.
                if (GlobalObjects.oHardwareDetails == null)
                {
                    GlobalObjects.oHardwareDetails = new cHardwareManager().GetAllSystemDetails();
                }

                // Only a stored value of exactly 1 turns on skipping the notifier under a VM. Any
                // other value leaves it off.
                GlobalObjects.SkipNotifierIfVM = (UIGlobalObjects.GetSaveNagFlagByKey<int>(GlobalObjects.IGNORE_VM_DETECTION) == 1);

                GlobalObjects.oShields = new cShields();
                // Subscribe before MainWindow_Loaded can call StartMonitoring, so the first items
                // found are delivered.
                GlobalObjects.oShields.RealTimeMonitorItemFound += new cShields.delMonitorItemFound(CB_oShields_RealTimeMonitorItemFound);

                InitMenuTabButtons(cEnumsAll.ePhoneTabStatus.None);
                // Runs after the menu tabs are set up.
                StartupManagerOnLogon();

                KJBg8db5MB = new cNagBase();
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so the window can open with a partly built
                // model.
                GlobalObjects.AppLogger.LogException(eMessageId.eAppError, ex);
            }
            finally
            {
                // Memory is flushed whether construction succeeded or failed.
                MemoryManagement.FlushMemory();
            }
        }

        #region Public Methods
        /// <summary>
        /// Sets up the logon task, opens the first screen, starts the background workers and may
        /// reboot the machine.
        /// </summary>
        internal void MainWindow_Loaded()
        {
            try
            {
                bool bIsShutdown = false;
                bool bShowTotorial = false;
                BrileDor.Utility.NativeWin32Calls.RefreshTaskbarArea();
                List<string> lstCmdArgs = BrileDor.Base.GlobalObjects.GetCommandLineParams().ToList();

                // Nothing is done while a scan is running or the app is busy. The finally block
                // still flushes memory.
                if (GlobalObjects.SCAN_RUNNING || GlobalObjects.APP_BUSY)
                {
                    return;
                }

                GlobalObjects.oHelper.FetchMinDiskSpace(true);
                // Starts the 3-hour install-complete timer.
                P3UgiNrx4e.Enabled = true;
                if (BrileDor.Base.GlobalObjects.GENERAL_SETTINGS.AutoLaunch)
                {
                    // On a startup launch the logon task is always deleted, so the check below
                    // finds no task and recreates it from the current settings.
                    if (u3PZWia6Hb)
                    {
                        BrileDor.Base.GlobalObjects.oTaskScheduler.DeleteSchedule(GlobalObjects.GetLogonScheduleName(), true);
                        // The one-second pause gives the deletion time to take effect before the
                        // existence check below.
                        System.Threading.Thread.Sleep(1000);
                    }

                    // The task relaunches the monitor executable at logon with the silent logon
                    // argument, which sends it down the silent branch of the constructor.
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
                    // With auto launch off, the logon task is removed every time the window loads.
                    BrileDor.Base.GlobalObjects.oTaskScheduler.DeleteSchedule(GlobalObjects.GetLogonScheduleName(), true);
                }

                // Close the splash only in the same case in which the constructor showed it.
                if (IsShowWindow())
                {
                    JALVEMEX.Views.Splash.cSplash.CloseSplashScreen();
                    ShowMainWindow();
                }

                // This launch shows the trial window and then the scan, unless the app is busy. In
                // that case nothing is opened.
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
                        MinimizeMainWondow(false);
                    }

                    // The reboot is only flagged after the reboot task has been deleted. If the
                    // deletion fails, the error is logged and no reboot happens.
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
                        if (GlobalObjects.GetCommandLineParams().Contains(BrileDor.Base.GlobalObjects.CMDLINE_SILENT_DD_NOTIFIER))
                        {
                            // For the notifier launch, the overview is opened instead of a scan
                            // when the tutorial is due to be shown.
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
                            ProceedToSfPorcess(cEnumsAll.eMainScreen.Scan, JALVEMEX.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview);
                        }
                    }
                    else if (u6AZU48vWQ)
                    {
                        ShowRegsitryCleaner();
                    }
                    else
                    {
                        ShowOverview();
                    }
                }
                // RunWorkerAsync throws on a worker that is already busy, so the upgrade worker is
                // only started while it is idle.
                if (!TsBgWDL215.IsBusy)
                {
                    TsBgWDL215.RunWorkerAsync();
                }
                // The uninstall feedback worker is only run when the build is not preregistered.
                if (!GlobalObjects.PREREGISTEREDBUILD)
                {
                    XeQgUt6E6V.RunWorkerAsync();
                }
                HandleIconDisplayOperations();

                // The tutorial is opened after the first screen, so it replaces that screen. The
                // tutorial status is cleared first, so it is not shown again.
                if (bShowTotorial)
                {
                    UIHelper.SetSmartCareValues();
                    UIHelper.SetAppTutorialStatus(false);
                    ProceedToSfPorcess(cEnumsAll.eMainScreen.Tutorial, JALVEMEX.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview, isInstall: false, strPage: BrileDor.Base.GlobalObjects.CMDLINE_SPLASH_TUTORIAL);
                }

                // Real-time monitoring starts only when SystemCare is on and the licence status is
                // Trial.
                if (GlobalObjects.GENERAL_SETTINGS.SystemCare && GlobalObjects.LicManager.regDetails.RegStatus == BrileDor.Base.eRegStats.Trial)
                {
                    GlobalObjects.oShields.StartMonitoring();
                }

                // The reboot comes last, after the workers and the monitoring have been started.
                if (bIsShutdown)
                {
                    RebootMyMachineSilently();
                }
                // Only a startup launch listens for the trial pop-up.
                if (u3PZWia6Hb)
                {
                    ListenForDDTrialPopUp();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed. If a step fails, the steps after it do not run.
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
