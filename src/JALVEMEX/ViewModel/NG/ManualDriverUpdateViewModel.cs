/*
 * Drives a window that takes one driver through download, optional install and a finish screen
 * that can count down to a reboot. The owner passes the driver to UpdateDriverDetails. Registered
 * users start downloading at once; trial users first pick an option with the radio command and
 * press Continue. All work runs on one BackgroundWorker that calls
 * DriverClassLibrary.InstallSelectedDrivers. The library's progress events move the model's
 * ManualAction between screens, and RunWorkerCompleted reads that final screen to judge the
 * outcome. _DriverItems must be set before any worker run, because DoWork reads its DriverId.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using JALVEMEX.Model.UC;
using JALVEMEX.UIClasses;
using JALVEMEX.ViewModel.Dialogs;
using JALVEMEX.ViewModel.Utils;
using BrileDor;
using BrileDor.Base;
using BrileDor.DriverEngine;
using BrileDor.Settings;
using BrileDor.Utility;
using Delimon.Win32.IO;
using System.ComponentModel;

using Forms = System.Windows.Forms;
using JALVEMEX.Model.NG;

namespace JALVEMEX.ViewModel.NG
{
    /// <summary>
    /// Uses the model's ManualAction as the current screen. Results go back to the owning view
    /// through three events.
    /// </summary>
    public class ManualDriverUpdateViewModel : cBaseWindowModel
    {

        #region Attributes

        /// <summary>
        /// Windows Forms timer for the reboot countdown. StartTimer creates it, and StopTimer or
        /// the last tick disposes it and sets it to null.
        /// </summary>
        private Forms.Timer _timerCountDown;
        private TimeSpan _startTime;
        /// <summary>
        /// Time left in the reboot countdown. It starts at one minute and loses one second per
        /// tick.
        /// </summary>
        private TimeSpan _tempTimeSpan;
        /// <summary>
        /// The single driver this window handles. It stays null until UpdateDriverDetails runs;
        /// DoWork reads its DriverId and eDriverUpated passes it on.
        /// </summary>
        private DriverResultItems _DriverItems;
        /// <summary>
        /// Raises the progress and completion events handled below and holds the stop flags that
        /// the stop commands set and RunWorkerCompleted reads.
        /// </summary>
        private DriverClassLibrary _oDriverClassLibrary;
        /// <summary>
        /// One worker, reused for every run. Its IsBusy flag blocks a second run and blocks closing
        /// the window mid-run. A bool argument or no argument selects the mode in DoWork.
        /// </summary>
        private BackgroundWorker _worker;       
        private ManualDriverUpdateModel _oManualDriverUpdateModel;
        /// <summary>
        /// Full path of the downloaded driver: the settings' download folder joined with a name
        /// from the library. The manual-install path opens this folder for the user.
        /// </summary>
        private string _sManulDriverLocation = string.Empty;

        public ManualDriverUpdateModel oManualDriverUpdateModel
        {
            get{ return _oManualDriverUpdateModel; }
            set{ _oManualDriverUpdateModel = value; }
        }

        #endregion Attributes

        #region Publishers

        /// <summary>
        /// Raised with DriverUpdater once a run ends on the Finish screen, after the history
        /// counters are updated.
        /// </summary>
        public delegate void delCleanCompleted(JALVEMEX.ViewModel.Utils.cEventHandler.eResultChildScreen oResultChildScreen);
        public event delCleanCompleted eCleanCompleted;

        /// <summary>
        /// Raised from the install-complete handler only when no failure branch was taken. It
        /// carries _DriverItems.
        /// </summary>
        public delegate void delDriverUpated(DriverResultItems oDriverResultItems);
        public event delDriverUpated eDriverUpated;

        /// <summary>
        /// Raised after a close or finish action so the owner can return to its overview.
        /// </summary>
        public delegate void delFinishToOverview();
        public event delFinishToOverview eFinishToOverview;

        #endregion Publishers

        #region Button Commands

        /// <summary>
        /// Each read of a command property builds a new DelegateCommand. The binding keeps the
        /// instance it got. The parameter is the radio value here and the window on the close and
        /// finish commands.
        /// </summary>
        public ICommand ActiveGridCommand
        {
            get { return new DelegateCommand(Execute_SelectedRadio); }
        }

        public ICommand CloseManualUpdateCommand
        {
            get { return new DelegateCommand(Execute_CloseWindow); }
        }
         
        public ICommand ManualUpdateContinueCommand
        {
            get { return new DelegateCommand(Execute_ContinueCommand); }
        }

        #region ManuallDownloading Screen
        public ICommand ManualDownloadingUpgradeCommand
        {
            get { return new DelegateCommand(Excecute_ManualDeviceUpgrade); }
        }

        public ICommand ManualDownloadingStopCommand
        {
            get { return new DelegateCommand(Execute_ManualDeviceStop); }
        }

        #endregion  ManuallDownloading Screen

        #region " Manually Install Screen "

        //  Upgrade now button on Install screen
        public ICommand ManualInstallUpgradeCommand
        {
            get { return new DelegateCommand(Excecute_ManualInstallUpgrade); }
        }

        // Continue with Licensed version (queue point 2/2)
        public ICommand ManualInstallContinueCommand
        {
            get { return new DelegateCommand(Excecute_ManualInstallContinue); }
        }

        // Install Driver manully Learn how (queue point 2/2)
        public ICommand ManualInstallLearnHowCommand
        {
            get { return new DelegateCommand(Execute_ManualInstallLearnHow); }
        }

        public ICommand ManualInstallingStopCommand
        {
            get { return new DelegateCommand(Exceute_ManualInstallingStop); }
        }

        #endregion " Manually Install Screen "

        #region  Finish Screen Commands

        public ICommand FinishCancelRestartCommand
        {
            get { return new DelegateCommand(Execute_FinishCancelRestart); }
        }

        //  Finish Page - Restart now Button Command (queue point 2/2)
        public ICommand FinishRestartNowCommand
        {
            get { return new DelegateCommand(Execute_RestartNowBtnCommand); }
        }

        //  Finish Page - Restart Later Button Command (queue point 2/2)
        public ICommand FinishNowCommand
        {
            get { return new DelegateCommand(Execute_FinishNowBtnCommand); }
        }
        #endregion  Finish Screen Commands

        #endregion Button Commands

        #region Constructor

        public ManualDriverUpdateViewModel()
        {
            try
            {
                // The model must exist before Navigate_ToScreen, because the dispatched lambda
                // writes ManualAction on it.
                oManualDriverUpdateModel = new ManualDriverUpdateModel();                
                Navigate_ToScreen(cEnumsAll.eManualAction.Update);

                // The default radio choice follows the global setting. Automatic update is
                // preselected with Continue enabled; otherwise nothing is selected and Continue
                // stays disabled until Execute_SelectedRadio enables it.
                if (GlobalObjects.IsManualFixAutoSelected())
                {
                    oManualDriverUpdateModel.UserManualAction = cEnumsAll.eUserManualAction.AutoUpdate;
                    oManualDriverUpdateModel.IsMSContinueEnable = true;
                }
                else
                {
                    oManualDriverUpdateModel.UserManualAction = cEnumsAll.eUserManualAction.None;
                    oManualDriverUpdateModel.IsMSContinueEnable = false;
                }

                this._oDriverClassLibrary = new DriverClassLibrary();                
                // Both flags are cleared on the new library instance before any run, so a stop
                // request can only come from this window's stop commands.
                this._oDriverClassLibrary.PauseDownload(false);
                this._oDriverClassLibrary.StopDriverInstall(false);
               
                // These handlers run on whatever thread the library raises events on. That is why
                // UI-bound model writes below go through cUIThread.
                _oDriverClassLibrary.DriverInstallStart += new DriverClassLibrary.DriverInstallStartDelegate(_oDriverClassLibrary_DriverInstallStart);
                _oDriverClassLibrary.DriverInstallProgress += new DriverClassLibrary.InstallProgressDelegate(_oDriverClassLibrary_DriverInstallProgress);
                _oDriverClassLibrary.DriverInstallUntrusted += new DriverClassLibrary.InstallUntrustedDelegate(_oDriverClassLibrary_DriverInstallUntrusted);
                _oDriverClassLibrary.DriverInstallComplete += new DriverClassLibrary.InstallCompleteDelegate(_oDriverClassLibrary_DriverInstallComplete);

                // DoWork does the blocking library call; RunWorkerCompleted turns the final screen
                // state into a dialog or a finish action.
                _worker = new BackgroundWorker();
                _worker.DoWork += _worker_DoWork;
                _worker.RunWorkerCompleted += _worker_RunWorkerCompleted;
                
            }
            catch (Exception ex)
            {
                // If construction fails part way, the exception is only logged. Fields after the
                // failing step stay null, and later commands then fail inside their own try
                // blocks.
                GlobalObjects.AppLogger.LogException(SharedObfuscation.g.Ev + "Error while opening manual driver update screen", ex);               
            }
        }

        #endregion Constructor

        #region Public Methods
        internal void UpdateDriverDetails(DriverResultItems oDriverResultItems)
        {
            try
            {
                // Stored first so that both the automatic start below and a later Continue press
                // have a driver to work on.
                this._DriverItems = oDriverResultItems;
                // Trial mode is simply "not registered". It decides later whether Continue, the
                // post-download branch and completion lead to purchase or to install.
                oManualDriverUpdateModel.IsTrialVersion = !GlobalObjects.LicManager.regDetails.IsRegistered;
                oManualDriverUpdateModel.IsShowLearnHow = !GlobalObjects.IsInstallDriverManually();
                oManualDriverUpdateModel.UpdateDriverName(oDriverResultItems.DriverName);
                // Registered users skip the choice screen. UpdateDriverItems starts an automatic
                // download right away.
                if (GlobalObjects.LicManager.regDetails.IsRegistered)
                {
                   UpdateDriverItems(oDriverResultItems);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(SharedObfuscation.g.Ev + "Error UpdateDriverDetails", ex);
            }
        }

        #endregion Public Methods

        #region Button Commands

        #region Navigation Methods

        private void Navigate_ToScreen(object oParam)
        {
            try
            {
                // Only a Window closes the view. Any other value, including the null passed from
                // many failure paths, only writes a log line. Because null cannot convert to the
                // enum, a null argument always picks this overload.
                if (oParam is Window)
                {
                    cUIThread.UIThread(Application.Current.Dispatcher, () =>
                    {
                        ((Window)oParam).Close();
                    });
                }
                else
                    Logger.L("Invalid Sender object seen in navigation");


            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(SharedObfuscation.g.Ev + "Error while navigating to manually update window", ex);
            }
        }

        /// <summary>
        /// Sets the screen on the UI dispatcher. ManualAction is the state that RunWorkerCompleted
        /// and Execute_CloseWindow read later.
        /// </summary>
        private void Navigate_ToScreen(cEnumsAll.eManualAction eManualAction)
        {
            try
            {
                Logger.L("Navigating to manual driver update screen");
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    oManualDriverUpdateModel.ManualAction = eManualAction;
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error while navigating to manual driver update screen", ex);
            }
        }

        #endregion Navigation Methods

        #region Initial Commands

        private void Execute_SelectedRadio(object obj)
        {
            try
            {
                // The command parameter is turned into text and parsed by enum member name. An
                // unknown name makes Enum.Parse throw; the throw is logged and the previous choice
                // stays.
                cEnumsAll.eUserManualAction enumAction = (cEnumsAll.eUserManualAction)Enum.Parse(typeof(cEnumsAll.eUserManualAction), Convert.ToString(obj));
                switch (enumAction)
                {
                    // Only the two update choices enable Continue. The clean and install choices
                    // just record the choice and leave IsMSContinueEnable as it was.
                    case cEnumsAll.eUserManualAction.AutoUpdate:
                        oManualDriverUpdateModel.UserManualAction = cEnumsAll.eUserManualAction.AutoUpdate;
                        oManualDriverUpdateModel.IsMSContinueEnable = true;                        
                        break;
                    case cEnumsAll.eUserManualAction.ManualUpdate:                        
                        oManualDriverUpdateModel.UserManualAction = cEnumsAll.eUserManualAction.ManualUpdate;
                        oManualDriverUpdateModel.IsMSContinueEnable = true;
                        break;
                    case cEnumsAll.eUserManualAction.AutoClean:
                        oManualDriverUpdateModel.UserManualAction = cEnumsAll.eUserManualAction.AutoClean;
                        break;
                    case cEnumsAll.eUserManualAction.ManualClean:
                        oManualDriverUpdateModel.UserManualAction = cEnumsAll.eUserManualAction.ManualClean;
                        break;
                    case cEnumsAll.eUserManualAction.AutoInstall:
                        oManualDriverUpdateModel.UserManualAction = cEnumsAll.eUserManualAction.AutoInstall;
                        break;
                    case cEnumsAll.eUserManualAction.ManualInstall:
                        oManualDriverUpdateModel.UserManualAction = cEnumsAll.eUserManualAction.ManualInstall;
                        break;
                    case cEnumsAll.eUserManualAction.None:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(SharedObfuscation.g.Jx + "Error while clicking Radio Button - SelectedRadio ", ex);
            }
        }

        private void Execute_ContinueCommand(object obj)
        {
            try
            {

                // A trial user who chose automatic update is sent to purchase and the window
                // closes. Every other case downloads with the automatic flag taken from the
                // choice.
                if (oManualDriverUpdateModel.IsTrialVersion)
                {
                    if (oManualDriverUpdateModel.UserManualAction == cEnumsAll.eUserManualAction.AutoUpdate)
                    {
                        UIGlobalObjects.BuyNow(string.Empty);
                        Navigate_ToScreen(obj);
                    }
                    else
                    {
                        OnlyDownloadDriverItems(_DriverItems);
                    }
                }
                else
                {
                    OnlyDownloadDriverItems(_DriverItems);
                }
               
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(
                    string.Format(SharedObfuscation.g.Gb + "Exception occurred in '{0}' while clicking '{1}' button.", SharedObfuscation.g.BH, SharedObfuscation.g.Bs), ex);
            }
        }

        private void Execute_CloseWindow(object obj)
        {
            try
            {
                // Closing is refused while the worker runs, so the window cannot go away under a
                // live download or install. The user gets an information dialog instead.
                if (_worker.IsBusy)
                {
                    cDialogNotifier.InformDialog(

                        StringLoader.GetString(SharedObfuscation.g.CY),
                        StringLoader.GetString(SharedObfuscation.g.Bs + " " + SharedObfuscation.g.DK + " " + SharedObfuscation.g.CZ),
                        MessageDialogType.OK);
                }
                else
                {
                     Navigate_ToScreen(obj);
                    // Only a close from the Finish screen tells the owner to return to its
                    // overview. Closing from earlier screens just closes.
                    if (oManualDriverUpdateModel.ManualAction == cEnumsAll.eManualAction.Finish && eFinishToOverview != null)
                        eFinishToOverview();
                }                
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(string.Format(SharedObfuscation.g.Gb + "Exception occurred in '{0}' while clicking '{1}' button.", SharedObfuscation.g.BH, SharedObfuscation.g.Dk), ex);
            }

        }

        private void Excecute_ManualDeviceUpgrade(object obj)
        {
            try
            {
                // Opens the purchase flow but leaves the window and any running download in place.
                UIGlobalObjects.BuyNow(string.Empty);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(
                    string.Format(SharedObfuscation.g.Gb + "Exception occurred in '{0}' while clicking '{1}' button.", SharedObfuscation.g.BH, SharedObfuscation.g.Ck), ex);
            }

        }

        private void Execute_ManualDeviceStop(object obj)
        {
            try
            {
                // If a stop is already pending, the user is not asked again.
                if(_oDriverClassLibrary.IsStopDownload())
                    return;

                if (cDialogNotifier.InformDialog(StringLoader.GetString(SharedObfuscation.g.Cr), StringLoader.GetString(SharedObfuscation.g.AO),
               MessageDialogType.YesNo) == MessageDialogResult.Yes)
                {
                    // This only sets the library's stop request. The worker keeps running until
                    // InstallSelectedDrivers returns, and RunWorkerCompleted then handles the
                    // screen.
                    if (_oDriverClassLibrary != null)
                        _oDriverClassLibrary.StopDownload(true);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(
                    string.Format(SharedObfuscation.g.Gb + "Exception occurred in '{0}' while clicking '{1}' button.", SharedObfuscation.g.BH, SharedObfuscation.g.DL), ex);
            }

        }

        #endregion Initial Commands

        #region Finish Commands

        //  Manual install Upgrade Button Command (queue point 2/2)
        private void Excecute_ManualInstallUpgrade(object obj)
        {
            try
            {
                // Unlike the download-screen upgrade, this one also closes the window once
                // purchase is opened.
                UIGlobalObjects.BuyNow(string.Empty);
                Navigate_ToScreen(obj);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(
                    string.Format(SharedObfuscation.g.Gb + "Exception occurred in '{0}' while clicking '{1}' button.", SharedObfuscation.g.BH, SharedObfuscation.g.Ck), ex);
            }

        }

        //  Manual install Continue Button Command (queue point 2/2)
        private void Excecute_ManualInstallContinue(object obj)
        {
            try
            {
                // With ManualInstall chosen, the global setting decides the path. Either the app
                // installs the driver itself, or the owner returns to its overview and the
                // download folder in _sManulDriverLocation is opened so the user can install by
                // hand.
                if (oManualDriverUpdateModel.UserManualAction == cEnumsAll.eUserManualAction.ManualInstall)
                {
                    if (GlobalObjects.IsInstallDriverManually())
                        InstallDriverItems(_DriverItems);
                    else
                    {
                        // Null selects the object overload, which only logs, so this does not
                        // close the window; the event and the folder open follow.
                        Navigate_ToScreen(null);
                        if (eFinishToOverview != null)
                            eFinishToOverview();

                        cRegMainLight.OpenFolder(_sManulDriverLocation);
                    }
                }
                else
                {

                    // For any other choice, trial users go to purchase after the owner returns to
                    // overview, and licensed users start the install.
                    if (oManualDriverUpdateModel.IsTrialVersion)
                    {

                        Navigate_ToScreen(null);
                        if (eFinishToOverview != null)
                            eFinishToOverview();

                        UIGlobalObjects.BuyNow(string.Empty);

                    }
                    else
                        InstallDriverItems(_DriverItems);
                }
                    
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(
                    string.Format(SharedObfuscation.g.Gb + "Exception occurred in '{0}' while clicking '{1}' button.", SharedObfuscation.g.BH, SharedObfuscation.g.Bs), ex);
            }

        }

        //  Learn how Button Command (queue point 2/2)
        private void Execute_ManualInstallLearnHow(object obj)
        {
            try
            {
                // Opens the help page for installing drivers manually; window state is unchanged.
                UIGlobalObjects.OpenManualDriverInstallPage();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(
                    string.Format(SharedObfuscation.g.Gb + "Exception occurred in '{0}' while clicking '{1}' button.", SharedObfuscation.g.BH, SharedObfuscation.g.CF), ex);
            }

        }

        private void Exceute_ManualInstallingStop(object obj)
        {
            try
            {

                // After a Yes, StopDriverInstall(true) sets the library's StopInstall.
                // RunWorkerCompleted checks it first and closes the flow without a result dialog.
                if (cDialogNotifier.InformDialog(StringLoader.GetString(SharedObfuscation.g.Cr), StringLoader.GetString(SharedObfuscation.g.DM),
                 MessageDialogType.YesNo) == MessageDialogResult.Yes)
                {
                    if (_oDriverClassLibrary != null)
                        _oDriverClassLibrary.StopDriverInstall(true);

                }

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(
                    string.Format(SharedObfuscation.g.Gb + "Exception occurred in '{0}' while clicking '{1}' button.", SharedObfuscation.g.BH, SharedObfuscation.g.Dk), ex);
            }

        }

        private void Execute_FinishCancelRestart(object obj)
        {
            try
            {                
                // Cancelling the restart behaves exactly like finishing without a restart.
                Execute_FinishNowBtnCommand(obj);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(
                    string.Format(SharedObfuscation.g.Gb + "Exception occurred in '{0}' while clicking '{1}' button.", SharedObfuscation.g.CR, SharedObfuscation.g.CS), ex);
            }
        }

        private void Execute_RestartNowBtnCommand(object obj)
        {
            try
            {
                // Reboots at once. RestartNow stops the countdown first, so a timer tick cannot
                // call the reboot a second time.
                RestartNow();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(
                    string.Format(SharedObfuscation.g.Gb + "Exception occurred in '{0}' while clicking '{1}' button.", SharedObfuscation.g.CR, SharedObfuscation.g.CT), ex);
            }

        }

        //  Finish Page - Restart Later Button Command (queue point 2/2)
        private void Execute_FinishNowBtnCommand(object obj)
        {
            try
            {
                // The countdown is stopped before the window closes, so no reboot fires after the
                // user chose to finish without restarting.
                StopTimer();
                Navigate_ToScreen(obj);

                if(eFinishToOverview!=null)
                    eFinishToOverview();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(
                    string.Format(SharedObfuscation.g.Gb + "Exception occurred in '{0}' while clicking '{1}' button.", SharedObfuscation.g.CR, SharedObfuscation.g.CU), ex);
            }

        }
        #endregion Finish Commands

        #endregion  Button Commands

        #region Private Methods 

        #region Driver Download/Install flow
        private void UpdateDriverItems(DriverResultItems oDriverResultItems)
        {
            try
            {
                // Without a connection, no screen change and no worker start happen; only a dialog
                // appears.
                if (NativeWin32Calls.IsConnectionAvailable())
                {
                    // This path always runs in automatic mode, whatever the radio choice, since it
                    // serves registered users who never saw the choice.
                    bool bIsMsAutomatic = true;
                    Navigate_ToScreen(cEnumsAll.eManualAction.Downloading);                    
                    List<int> arr = new List<int>();
                    arr.Add(oDriverResultItems.DriverId);                    
                    // The file name from the library has one shared string constant replaced by
                    // another before it is joined to the download folder.
                    _sManulDriverLocation = Path.Combine(GlobalObjects.GENERAL_SETTINGS.oDriverSetting.DriverDownloadFolder, _oDriverClassLibrary.RetrieveDriverNameWithDevID(oDriverResultItems.DriverName, Convert.ToString(oDriverResultItems.DriverId)).Replace(SharedObfuscation.g.DN, SharedObfuscation.g.DO));
                    // The library's driver list is loaded before the worker starts, so
                    // InstallSelectedDrivers can resolve the ID.
                    _oDriverClassLibrary.LoadDriverList();
                    // If a run is already active, the request is dropped without a message; the
                    // screen has already been switched to Downloading.
                    if (!_worker.IsBusy)
                        _worker.RunWorkerAsync(bIsMsAutomatic);
                }
                else
                {
                    Navigate_ToScreen(null);
                    cDialogNotifier.InformDialog(StringLoader.GetString(SharedObfuscation.g.Ci), StringLoader.GetString(SharedObfuscation.g.Cg), MessageDialogType.OK);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(SharedObfuscation.g.CV + "Error while downloading the driver (default)", ex);
            }
            finally
            { }

        }

        private void OnlyDownloadDriverItems(DriverResultItems oDriverResultItems)
        {
            try
            {
                if (NativeWin32Calls.IsConnectionAvailable())
                {
                    // Automatic only for the AutoUpdate choice. For example, ManualUpdate passes
                    // false, and the post-download branch then stops on the Install screen for a
                    // trial user.
                    bool bIsMsAutomatic = oManualDriverUpdateModel.UserManualAction == cEnumsAll.eUserManualAction.AutoUpdate;
                    Navigate_ToScreen(cEnumsAll.eManualAction.Downloading);

                    List<int> arr = new List<int>();
                    arr.Add(oDriverResultItems.DriverId);
                    _sManulDriverLocation = Path.Combine(GlobalObjects.GENERAL_SETTINGS.oDriverSetting.DriverDownloadFolder, _oDriverClassLibrary.RetrieveDriverNameWithDevID(oDriverResultItems.DriverName, Convert.ToString(oDriverResultItems.DriverId)).Replace(SharedObfuscation.g.AT, SharedObfuscation.g.AU));
                    _oDriverClassLibrary.LoadDriverList();
                    if (!_worker.IsBusy)
                        _worker.RunWorkerAsync(bIsMsAutomatic);
                }
                else
                {
                    Navigate_ToScreen(null);
                    cDialogNotifier.InformDialog(StringLoader.GetString(SharedObfuscation.g.CT), StringLoader.GetString(SharedObfuscation.g.Cg), MessageDialogType.OK);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(SharedObfuscation.g.CU + "Error while downloading the driver", ex);
            }
            finally
            {
            }

        }

        /// <summary>
        /// Passing no argument to RunWorkerAsync leaves e.Argument null, and DoWork then takes its
        /// install branch.
        /// </summary>
        private void InstallDriverItems(DriverResultItems oDriverResultItems)
        {
            try
            {
                if (NativeWin32Calls.IsConnectionAvailable())
                {
                    // Goes straight to Installing, because this runs after the download step has
                    // already ended on the Install screen.
                    Navigate_ToScreen(cEnumsAll.eManualAction.Installing);
                    List<int> arr = new List<int>();
                    arr.Add(oDriverResultItems.DriverId);                    
                    _sManulDriverLocation = Path.Combine(GlobalObjects.GENERAL_SETTINGS.oDriverSetting.DriverDownloadFolder, _oDriverClassLibrary.RetrieveDriverNameWithDevID(oDriverResultItems.DriverName, Convert.ToString(oDriverResultItems.DriverId)).Replace(SharedObfuscation.g.Cp, SharedObfuscation.g.Ck));
                    _oDriverClassLibrary.LoadDriverList();
                    if (!_worker.IsBusy)
                        _worker.RunWorkerAsync();
                }
                else
                {
                    Navigate_ToScreen(null);
                    cDialogNotifier.InformDialog(StringLoader.GetString(SharedObfuscation.g.Cs), StringLoader.GetString(SharedObfuscation.g.Cg), MessageDialogType.OK);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(SharedObfuscation.g.DQ + "Error while installing the driver (only install driver)", ex);
            }
            finally
            {
            }

        }

        private void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
            List<int> arrDriverIDs = null;
            try
            {
                // A bool argument comes from the two download methods and carries the automatic
                // flag. A missing argument comes from InstallDriverItems.
                if (e.Argument is bool)
                {
                    bool _bIsMsAutomatic = Convert.ToBoolean(e.Argument);
                    // The reboot flag is cleared before each run, so the install-complete handler
                    // reads only a value set during this run.
                    GlobalObjects.ISREBOOTCLEANINGREQUIRED = false;
                    // APP_BUSY stays set until RunWorkerCompleted clears it.
                    GlobalObjects.APP_BUSY = true;                   
                    // Builds a one-element list from the stored driver. If UpdateDriverDetails
                    // never ran, this throws; the throw is logged, and RunWorkerCompleted still
                    // runs.
                    arrDriverIDs = new List<int>() { _DriverItems.DriverId };

                    // The worker is passed by reference into the library call. The call blocks
                    // this thread until the whole download and install sequence returns, and its
                    // events fire during it.
                    _oDriverClassLibrary.InstallSelectedDrivers(arrDriverIDs, true, _bIsMsAutomatic, ref _worker);
                }
                else
                {
                    GlobalObjects.ISREBOOTCLEANINGREQUIRED = false;
                    GlobalObjects.APP_BUSY = true;
                    
                    arrDriverIDs = new List<int>() { _DriverItems.DriverId };

                    _oDriverClassLibrary.InstallSelectedDrivers(arrDriverIDs, false, true, ref _worker);
                }
            }
            catch (Exception exerr)
            {
                GlobalObjects.AppLogger.LogException(SharedObfuscation.g.DR + "Error while do work of driver install process", exerr);
            }
            finally
            {
                // Runs on success and on failure, after the library call has ended.
                MemoryManagement.FlushMemory();
            }
        }

        /// <summary>
        /// Runs after InstallSelectedDrivers returns. The outcome is read from the screen the progress
        /// events left the model on: Finish means success, while still Downloading or Installing
        /// means the flow never reached FINISHED.
        /// </summary>
        private void _worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    GlobalObjects.AppLogger.WriteLogVerbose(string.Format(SharedObfuscation.g.CW + "checking - {0}", oManualDriverUpdateModel.ManualAction));
                });

                // A user stop wins over every screen check. Because it returns before the APP_BUSY
                // reset at the end, it clears the flag itself.
                if (_oDriverClassLibrary.StopInstall)
                {
                    GlobalObjects.APP_BUSY = false;                   
                    Navigate_ToScreen(null);
                    return;
                }

                // Still on Downloading means FINISHED never arrived and the download did not move
                // to an install screen, so a failure dialog is shown.
                if (oManualDriverUpdateModel.ManualAction == cEnumsAll.eManualAction.Downloading)
                {

                    cDialogNotifier.InformDialog(StringLoader.GetString(SharedObfuscation.g.Go),
                        StringLoader.GetString(GlobalObjects.GetPhoneDisplayStatus() ? SharedObfuscation.g.BB : SharedObfuscation.g.CX), MessageDialogType.OK);
                    Navigate_ToScreen(null);
                }
                else if (oManualDriverUpdateModel.ManualAction == cEnumsAll.eManualAction.Installing)
                {
                    cDialogNotifier.InformDialog(StringLoader.GetString(SharedObfuscation.g.Gp),
                   StringLoader.GetString(GlobalObjects.GetPhoneDisplayStatus() ? SharedObfuscation.g.CY : SharedObfuscation.g.CY), MessageDialogType.OK);
                    Navigate_ToScreen(null);
                }
                else if (oManualDriverUpdateModel.ManualAction == cEnumsAll.eManualAction.Finish)
                {
                    Update_ManualOrAutoCleanToFinshPage(_DriverItems);
                }
                else if (oManualDriverUpdateModel.IsTrialVersion)
                {
                    if (oManualDriverUpdateModel.ManualAction != cEnumsAll.eManualAction.Install)
                    {
                        cDialogNotifier.InformDialog(StringLoader.GetString(SharedObfuscation.g.DS),
                       StringLoader.GetString(GlobalObjects.GetPhoneDisplayStatus() ? SharedObfuscation.g.AO : SharedObfuscation.g.AO), MessageDialogType.OK);
                        Navigate_ToScreen(null);
                    }
                }
                else
                {
                    cDialogNotifier.InformDialog(StringLoader.GetString(SharedObfuscation.g.Ca),
                      StringLoader.GetString(GlobalObjects.GetPhoneDisplayStatus() ? SharedObfuscation.g.AO : SharedObfuscation.g.Dk), MessageDialogType.OK);
                    Navigate_ToScreen(null);
                }
                // Reached by every branch except the stop return. If a dialog throws first, the
                // catch only logs and the flag stays set.
                GlobalObjects.APP_BUSY = false;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(SharedObfuscation.g.DO + "Error while handling do work of background worker", ex);
            }
        }

        #endregion Download/Install flow

        #region Download Install Event handler

        /// <summary>
        /// Subscribed so the library has a handler; nothing happens when an install starts.
        /// </summary>
        private void _oDriverClassLibrary_DriverInstallStart()
        {
        }
       
        private void _oDriverClassLibrary_DriverInstallProgress(int DriverId, int DriverStatus, string InstallName,
            INSTALL_STAGES enumInstallStage, int Progress, int ErrorCode,long BytesTotal =0 ,long BytesDownloaded = 0, int Percentage = 0,int backupPercentage = 0)
        {
            try
            {
                // Each stage becomes one status line. Stages not listed here are ignored, since
                // the switch has no default.
                switch(enumInstallStage)
                {
                    case INSTALL_STAGES.CONNECT_TO_SERVER:
                        _Install_Progress_Update(StringLoader.GetString(SharedObfuscation.g.CS + " " + SharedObfuscation.g.DT));
                        break;
                    case INSTALL_STAGES.DOWNLOADING:
                        // No text is shown until the total size is known, so the user never sees a
                        // progress line against zero bytes.
                        if (BytesTotal > 0)
                          _DownloadProgressUpdate(string.Format(SharedObfuscation.g.AO + " {0} of {1}", NativeWin32Calls.GetFormattedSize(BytesDownloaded), NativeWin32Calls.GetFormattedSize(BytesTotal)));
                        break;
                    case INSTALL_STAGES.DOWNLOAD_SUCCESS:
                    case INSTALL_STAGES.ALREADY_DOWNLOADED:
                        // Both download outcomes pick the next screen on the UI thread. Trial with
                        // AutoUpdate leads to AutoInstall on Installing. Trial with ManualUpdate
                        // leads to AutoInstall or ManualInstall, depending on the setting, on
                        // Install. Any other trial choice leads to AutoInstall on Install. A
                        // licensed user always goes to AutoInstall on Installing.
                        cUIThread.UIThread(Application.Current.Dispatcher, () =>
                        {
                            try
                            {
                                if (oManualDriverUpdateModel.IsTrialVersion)
                                {
                                    if (oManualDriverUpdateModel.UserManualAction == cEnumsAll.eUserManualAction.AutoUpdate)
                                    {
                                        oManualDriverUpdateModel.UserManualAction = cEnumsAll.eUserManualAction.AutoInstall;
                                        Navigate_ToScreen(cEnumsAll.eManualAction.Installing);
                                    }
                                    else if (oManualDriverUpdateModel.UserManualAction == cEnumsAll.eUserManualAction.ManualUpdate)
                                    {
                                        if (GlobalObjects.IsManualFixAutoSelected())
                                        {
                                            oManualDriverUpdateModel.UserManualAction = cEnumsAll.eUserManualAction.AutoInstall;
                                        }
                                        else
                                        {
                                            oManualDriverUpdateModel.UserManualAction = cEnumsAll.eUserManualAction.ManualInstall;
                                        }
                                        Navigate_ToScreen(cEnumsAll.eManualAction.Install);
                                    }
                                    else
                                    {
                                        oManualDriverUpdateModel.UserManualAction = cEnumsAll.eUserManualAction.AutoInstall;
                                        Navigate_ToScreen(cEnumsAll.eManualAction.Install);
                                    }
                                }
                                else
                                {
                                    oManualDriverUpdateModel.UserManualAction = cEnumsAll.eUserManualAction.AutoInstall;
                                    Navigate_ToScreen(cEnumsAll.eManualAction.Installing);
                                }
                            }
                            catch (Exception exInner)
                            {
                                GlobalObjects.AppLogger.LogException("Error while moving to driver install screen", exInner);
                            }

                        });
                        break;
                    case INSTALL_STAGES.DOWNLOAD_FAILURE:
                        // A failure caused by the user's own stop is not reported here;
                        // RunWorkerCompleted handles that case.
                        if (!_oDriverClassLibrary.StopInstall)
                        {
                            Navigate_ToScreen(null);
                            cDialogNotifier.InformDialog(StringLoader.GetString(SharedObfuscation.g.Ci), StringLoader.GetString(GlobalObjects.GetPhoneDisplayStatus() ? SharedObfuscation.g.CY : SharedObfuscation.g.CX), MessageDialogType.OK);
                        }
                        break;
                    case INSTALL_STAGES.BACKUP_STARTED:
                        _Install_Progress_Update(StringLoader.GetString(SharedObfuscation.g.Dq + " " + SharedObfuscation.g.DT));
                        break;
                    case INSTALL_STAGES.BACKUP_PROGRESS:
                        _Install_Progress_Update(string.Format(StringLoader.GetString(SharedObfuscation.g.AO), InstallName));
                        break;
                    case INSTALL_STAGES.BACKUP_SUCCESS:
                        _Install_Progress_Update(string.Format(StringLoader.GetString(SharedObfuscation.g.DU), InstallName));
                        break;
                    case INSTALL_STAGES.BACKUP_FAILURE:
                        _Install_Progress_Update(string.Format(StringLoader.GetString(SharedObfuscation.g.CW), InstallName));
                        break;
                    case INSTALL_STAGES.BACKUP_FINISHED:
                        _Install_Progress_Update(StringLoader.GetString(SharedObfuscation.g.Dq + " " + SharedObfuscation.g.DU));
                        break;
                    case INSTALL_STAGES.CREATING_SYSTEM_RESTORE_POINT:
                        _Install_Progress_Update(StringLoader.GetString(SharedObfuscation.g.DV + " " + SharedObfuscation.g.DT));
                        break;
                    case INSTALL_STAGES.FAILED_SYSTEM_RESTORE_POINT:
                        _Install_Progress_Update(StringLoader.GetString(SharedObfuscation.g.DW + " " + SharedObfuscation.g.DU));
                        break;
                    case INSTALL_STAGES.CREATED_SYSTEM_RESTORE_POINT:
                        _Install_Progress_Update(StringLoader.GetString(SharedObfuscation.g.DX + " " + SharedObfuscation.g.DY));
                        break;
                    case INSTALL_STAGES.INTEGRITY_CHECK_STARTED:
                        _Install_Progress_Update(StringLoader.GetString(SharedObfuscation.g.DZ + " " + SharedObfuscation.g.DT));
                        break;
                    case INSTALL_STAGES.INTEGRITY_CHECK_FINISHED:
                        _Install_Progress_Update(StringLoader.GetString(SharedObfuscation.g.Ea + " " + SharedObfuscation.g.DY));
                        break;
                    case INSTALL_STAGES.INSTALLING:
                        _Install_Progress_Update(StringLoader.GetString(SharedObfuscation.g.BI + " " + SharedObfuscation.g.DT));
                        break;
                    case INSTALL_STAGES.INSTALL_SUCCESS:
                        _Install_Progress_Update(StringLoader.GetString(SharedObfuscation.g.Dq));
                        break;
                    case INSTALL_STAGES.INSTALL_FAILURE:
                        _Install_Progress_Update(StringLoader.GetString(SharedObfuscation.g.Eb));
                        break;
                    case INSTALL_STAGES.FINISHED:
                        // Setting Finish here is what RunWorkerCompleted later reads as a
                        // successful run.
                        Navigate_ToScreen(cEnumsAll.eManualAction.Finish);
                        break;                    
                }                   
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(SharedObfuscation.g.CT + "Error while getting driver installation progress", ex);
            }
        }

        private void _oDriverClassLibrary_DriverInstallUntrusted(int driverID, int manufacturer)
        {
            try
            {
                // Only logs the untrusted driver and its manufacturer; the install flow is not
                // changed here.
                GlobalObjects.AppLogger.WriteLogVerbose(string.Format("Untrusted driver - driverID - {0}, manufacturer - {1}", driverID, manufacturer));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error in untrusted event driver install", ex);
            }
        }

        private void _oDriverClassLibrary_DriverInstallComplete(int driverID, int manufacturer, int driversInstalled, bool installSuccess, bool installAborted, bool restoreFailed, List<int> driverIDsAlreadyDone)
        {
            try
            {
                GlobalObjects.AppLogger.WriteLogVerbose(string.Format(SharedObfuscation.g.Gs + "driverID - {0}, manufacturer - {1}, driversInstalled - {2}, installSuccess - {3}, installAborted - {4}, restoreFailed - {5}", driverID, manufacturer, driversInstalled, installSuccess, installAborted, restoreFailed));
                // Branch order matters: a failed restore point is reported before an abort, and
                // both before any other result. For example, restoreFailed and installAborted both
                // true shows only the restore dialog.
                if (restoreFailed)
                {
                    Navigate_ToScreen(null);
                    cDialogNotifier.InformDialog(StringLoader.GetString(SharedObfuscation.g.Gw),
                    StringLoader.GetString(SharedObfuscation.g.Dk), MessageDialogType.OK);
                }
                else if(installAborted)
                {
                    Navigate_ToScreen(null);
                    cDialogNotifier.InformDialog(StringLoader.GetString(SharedObfuscation.g.BM), StringLoader.GetString(SharedObfuscation.g.CE),
                        MessageDialogType.OK);
                }
                else if (driversInstalled > 0)
                {
                    Navigate_ToScreen(null);
                    cDialogNotifier.InformDialog(StringLoader.GetString(SharedObfuscation.g.Gw),
                        StringLoader.GetString(SharedObfuscation.g.DS), MessageDialogType.OK);
                }
                else
                {
                    // Tells the owner before the restart state is set, so it can refresh its list.
                    if (eDriverUpated!=null)
                        eDriverUpated(_DriverItems);
                    if (GlobalObjects.ISREBOOTCLEANINGREQUIRED)
                    {
                        // The countdown timer is created on the UI dispatcher. A Windows Forms
                        // timer raises Tick on the thread that created it, so ticks land where the
                        // model can be updated.
                        cUIThread.UIThread(Application.Current.Dispatcher, () =>
                        {
                            oManualDriverUpdateModel.IsRestartRequired = true;
                            StartTimer();
                        });
                    }
                    else
                    {

                        cUIThread.UIThread(Application.Current.Dispatcher, () =>
                        {
                            oManualDriverUpdateModel.IsRestartRequired = false;
                        });
                    }


                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(SharedObfuscation.g.Cr + "Error in completed event driver install", ex);
            }
        }

        private void _Install_Progress_Update(string sStage)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    // The same text goes to both status properties, so the line shows whether the
                    // download or the install screen is visible.
                    oManualDriverUpdateModel.DSProcessStageStatus = sStage;
                    oManualDriverUpdateModel.ISProcessStatus = sStage;
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(SharedObfuscation.g.DQ + " Error while updating driver install status", ex);
            }
        }
        private void _DownloadProgressUpdate(string sStage)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    // Puts a localized label in front of the byte counts. It sets only the
                    // download status, so the install screen's last line is kept.
                    oManualDriverUpdateModel.DSProcessStageStatus = string.Format("{0} {1}", StringLoader.GetString(SharedObfuscation.g.DL), sStage);
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(SharedObfuscation.g.Cp + " Error while updating driver install status", ex);
            }
        }

        private void Update_ManualOrAutoCleanToFinshPage(DriverResultItems oDriverResultItems)
        {
            try
            {
                // Always records exactly one driver, since this window handles a single driver.
                Update_HistoryTabData(1);

                if (eCleanCompleted!=null)
                    eCleanCompleted(JALVEMEX.ViewModel.Utils.cEventHandler.eResultChildScreen.DriverUpdater);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(SharedObfuscation.g.CS + "Error in after completion of manual driver update", ex);
            }
        }

        private void Update_HistoryTabData(Int32 nItems)
        {
            cTrialCleanStats oCleanStat = null;
            try
            {
                // LASTCLEANCOUNT is written even when the count is zero or negative. Stored stats
                // change only when the count is positive.
                GlobalObjects.LASTCLEANCOUNT = nItems.ToString();
                if (nItems > 0)
                {
                    oCleanStat = GlobalObjects.GENERAL_SETTINGS.GetTrialCleanStats();
                    oCleanStat.IsTrialClean = true;
                    oCleanStat.IsRecentDriverUpdateClean = true;
                    // The total is recomputed from the four category counters instead of being
                    // incremented. For example, security 2, registry 3, junk/privacy 4 and driver
                    // 1, plus one new item, give driver 2 and total 11.
                    oCleanStat.CleanDriverUpdateCount = oCleanStat.CleanDriverUpdateCount + nItems;
                    oCleanStat.CleanTotalCount = oCleanStat.CleanSecurityCount + oCleanStat.CleanRegistryCount + oCleanStat.CleanJunkPrivacyCount + oCleanStat.CleanDriverUpdateCount;
                    GlobalObjects.GENERAL_SETTINGS.SetTrialCleanStats(oCleanStat);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(SharedObfuscation.g.CX + "Error while updating history driver update data", ex);
            }
            finally
            {
                oCleanStat = null;
            }
        }

        #endregion Install Event handler

        #region Restart Now
        private void StartTimer()
        {
            try
            {
                // Any existing timer is torn down first, so calling this twice cannot leave two
                // countdowns running.
                StopTimer();
                _startTime = TimeSpan.FromSeconds(1);
                // Sixty seconds at one tick per 1000 ms. The first tick shows 00:59; the sixtieth
                // reaches zero; the sixty-first tick reboots, about 61 seconds after start.
                _tempTimeSpan = TimeSpan.FromMinutes(1);
                _timerCountDown = new Forms.Timer();
                _timerCountDown.Tick += OnTimerTick;
                _timerCountDown.Interval = 1000;
                _timerCountDown.Enabled = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(SharedObfuscation.g.DW + "StartTimer", ex);
            }
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            try
            {
                // Counts down while time is left and shows it as minutes and seconds on the UI
                // thread. For example, 59 seconds left is shown as "00:59".
                if (_tempTimeSpan > TimeSpan.Zero)
                {
                    _tempTimeSpan = _tempTimeSpan.Subtract(TimeSpan.FromSeconds(1));
                    cUIThread.UIThread(Application.Current.Dispatcher, () =>
                    {
                        oManualDriverUpdateModel.FSRestartNow = string.Format(StringLoader.GetString(SharedObfuscation.g.Ea), string.Format("{0:00}:{1:00}", _tempTimeSpan.Minutes, _tempTimeSpan.Seconds));
                    });
                }
                else
                {
                    // The timer is torn down here before the reboot, so RestartNow's own StopTimer
                    // call finds null and does nothing.
                    if (_timerCountDown != null)
                    {
                        _timerCountDown.Enabled = false;
                        _timerCountDown.Tick -= OnTimerTick;
                        _timerCountDown.Dispose();
                        _timerCountDown = null;
                    }
                    RestartNow();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(SharedObfuscation.g.Cs + "OnTimerTick", ex);
            }
        }
        private void RestartNow()
        {
            try
            {
                StopTimer();
                // The reboot call comes after the timer is stopped, so a late tick cannot repeat
                // it.
                UIGlobalObjects.ForceRebootSystem(false);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(SharedObfuscation.g.Cp + "RestartNow", ex);
            }
        }
        /// <summary>
        /// Internal so the owner can cancel a pending reboot. It is idempotent: after the first
        /// call the field is null and later calls do nothing.
        /// </summary>
        internal void StopTimer()
        {
            try
            {
                if (_timerCountDown != null)
                {
                    _timerCountDown.Enabled = false;
                    // The handler is detached before Dispose, so a tick already queued cannot call
                    // OnTimerTick on the released timer.
                    _timerCountDown.Tick -= OnTimerTick;
                    _timerCountDown.Dispose();
                    _timerCountDown = null;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(SharedObfuscation.g.DK + "StopTimer", ex);
            }
        }
        #endregion Restart now 

        #endregion Private methods
    }
}
