/*
 * Drives a manual-clean window through its steps: an intro step, a detail grid of found items, a
 * cleaning step, and a finish step that can start a countdown to a system reboot. LoadManualClean
 * receives the scan results for one section (malware, junk/privacy or invalid registry) and picks
 * the matching model content and clean option. The loading worker turns each ScanResult into one
 * or more preselected grid rows, and the cleaning worker hands the selected rows and their
 * matching ScanResults to the section cleaner. Both workers update the model through the UI
 * dispatcher. When cleaning completes, trial statistics are saved, listeners are notified and the
 * finish step is shown. The user's selection count, nCleanCount, is shared by progress text,
 * statistics and the finish view.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Collections.Generic;
using System.ComponentModel;

using JALVEMEX.Model.NG;
using JALVEMEX.Model.Common;
using JALVEMEX.ViewModel.Utils;
using JALVEMEX.ViewModel.Dialogs;

using BrileDor.Base;
using BrileDor.JunkBase;
using BrileDor.Settings;
using BrileDor.Utility;
using BrileDor.StartupManager;

namespace JALVEMEX.ViewModel.NG
{
    public class WindowManualCleanViewModel
    {
        #region DataMembers

        #region Delegates

        /// <summary>
        /// Signature of eCleanCompleted; it carries the result screen that matches the section
        /// cleaned, as chosen in LoadManualClean.
        /// </summary>
        public delegate void delCleanCompleted(cEventHandler.eResultChildScreen oResultChildScreen);

        /// <summary>
        /// Signature of eFinishToOverview, which takes no arguments and is raised when the user
        /// leaves the finish step or cancels the reboot.
        /// </summary>
        public delegate void delFinishToOverview();

        #endregion Delegates

        #region Private Variables

        /// <summary>
        /// Section given to LoadManualClean. The loader, stop dialog caption and statistics all
        /// switch on this value.
        /// </summary>
        private cEnumsAll.eAppScanSection oScreenAppScanSection;

        /// <summary>
        /// Clean option passed to the section cleaner for both cleaning and stopping. It is set
        /// only in LoadManualClean, so an unmatched section keeps the previous value.
        /// </summary>
        private cEnumsAll.eFreeCleanSection _oCleanOption;

        /// <summary>
        /// Result screen reported through eCleanCompleted once cleaning finishes.
        /// </summary>
        private cEventHandler.eResultChildScreen _oActiveResultChildScreen;

        /// <summary>
        /// Worker that builds the detail grid. AsyncLoad replaces it before every run, and its
        /// Disposed handler nulls this field.
        /// </summary>
        private BackgroundWorker loadingWorker;

        /// <summary>
        /// Worker that runs the clean. It is created once and never replaced, so its IsBusy flag
        /// blocks closing the window and starting a second clean.
        /// </summary>
        private BackgroundWorker cleaningWorker;

        /// <summary>
        /// Cleaner that does the actual removal. Its progress event feeds the status text while
        /// cleaningWorker runs.
        /// </summary>
        private cSectionCleaner oSectionCleaner;

        /// <summary>
        /// Private copy of the scan results from LoadManualClean. The loader reads it to build
        /// rows, and the cleaner filters it by Guid.
        /// </summary>
        private List<ScanResult> lstScanResult;

        /// <summary>
        /// Countdown timer for the reboot. It exists only between CountdownForRestart and
        /// DeactivateRestartTimer and is null otherwise.
        /// </summary>
        private System.Windows.Forms.Timer oRestartTimer;

        /// <summary>
        /// _oRestartTimeActual holds the time left before the reboot and is decreased by one second
        /// on each tick.
        /// </summary>
        private TimeSpan _oRestartInterval, _oRestartTimeActual;

        /// <summary>
        /// Number of rows selected when cleaning was started. It is the denominator in the progress
        /// text, the amount added to trial statistics, and the value published as the last clean
        /// count.
        /// </summary>
        private int nCleanCount;

        /// <summary>
        /// Model bound by the window. Most state changes in this class set its properties so the
        /// view can switch steps and controls.
        /// </summary>
        private WindowManualCleanModel _oWindowManualCleanModel;

        #endregion Private Variables

        #region Public Properties

        /// <summary>
        /// Bindable access to the model. The constructor assigns it, and nothing in this class
        /// replaces it afterwards.
        /// </summary>
        public WindowManualCleanModel oWindowManualCleanModel
        {
            get { return _oWindowManualCleanModel; }
            set { _oWindowManualCleanModel = value; }
        }

        #endregion Public Properties

        #region Events

        /// <summary>
        /// Raised on the UI thread after cleaning completes, after trial statistics are saved and
        /// before the finish step is shown.
        /// </summary>
        public event delCleanCompleted eCleanCompleted;

        /// <summary>
        /// Raised when the user moves from the finish step (or a cancelled reboot) back to the
        /// overview.
        /// </summary>
        public event delFinishToOverview eFinishToOverview;

        #endregion Events

        #region Commands

        /// <summary>
        /// Each command getter builds a new DelegateCommand around a private handler on every read.
        /// The handlers receive the view's command parameter as an object.
        /// </summary>
        public System.Windows.Input.ICommand ActiveGridCommand
        {
            get { return new DelegateCommand(this.ActiveGrid); }
        }

        public System.Windows.Input.ICommand CloseManualCleanCommand
        {
            get { return new DelegateCommand(this.CloseManualClean); }
        }
        public System.Windows.Input.ICommand ManualCleanContinueCommand
        {
            get { return new DelegateCommand(this.ManualCleanContinue); }
        }
        public System.Windows.Input.ICommand ManualCleanDetailUpgradeCommand
        {
            get { return new DelegateCommand(this.ManualCleanDetailUpgrade); }
        }
        public System.Windows.Input.ICommand ManualCleanDetailContinueCommand
        {
            get { return new DelegateCommand(this.ManualCleanDetailContinue); }
        }

        public System.Windows.Input.ICommand GoToPathCommand
        {
            get { return new DelegateCommand(this.GoToPath); }
        }
        public System.Windows.Input.ICommand ManualCleaningUpgradeCommand
        {
            get { return new DelegateCommand(this.ManualCleaningUpgrade); }
        }
        public System.Windows.Input.ICommand ManualCleaningStopCommand
        {
            get { return new DelegateCommand(this.ManualCleaningStop); }
        }
        public System.Windows.Input.ICommand ManualFinishActivateCommand
        {
            get { return new DelegateCommand(this.ManualFinishActivate); }
        }
        public System.Windows.Input.ICommand ManualFinishUpgradeCommand
        {
            get { return new DelegateCommand(this.ManualFinishUpgrade); }
        }
        public System.Windows.Input.ICommand ManualFinishContinueCommand
        {
            get { return new DelegateCommand(this.ManualFinishContinue); }
        }
        public System.Windows.Input.ICommand CancelRestartCommand
        {
            get { return new DelegateCommand(this.CancelRestart); }
        }

        public System.Windows.Input.ICommand RestartNowCommand
        {
            get { return new DelegateCommand(this.RestartNow); }
        }
        #endregion Commands

        #region CTRL

        /// <summary>
        /// Builds the model and wires both workers and the cleaner. Because the loading worker's
        /// Disposed handler is attached here, later calls to AsyncLoad can dispose and replace it
        /// cleanly. Any failure is logged, which leaves the instance partly wired.
        /// </summary>
        public WindowManualCleanViewModel()
        {
            try
            {
                oWindowManualCleanModel = new WindowManualCleanModel();

                loadingWorker = new BackgroundWorker();
                loadingWorker.WorkerSupportsCancellation = true;
                loadingWorker.DoWork += this.loadingWorker_DoWork;
                loadingWorker.RunWorkerCompleted += this.loadingWorker_RunWorkerCompleted;
                loadingWorker.Disposed += this.loadingWorker_Disposed;

                cleaningWorker = new BackgroundWorker();
                cleaningWorker.DoWork += this.cleaningWorker_DoWork;
                cleaningWorker.RunWorkerCompleted += this.cleaningWorker_RunWorkerCompleted;

                oSectionCleaner = new cSectionCleaner();
                oSectionCleaner.eCleaningStarted += this.oSectionCleaner_CleaningStarted;
                oSectionCleaner.eCleaningProgress += this.oSectionCleaner_CleaningProgress;
                oSectionCleaner.eCleaningCompleted += this.oSectionCleaner_CleaningCompleted;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
            }
        }
        #endregion CTRL

        #region Public Methods

        /// <summary>
        /// Entry point called with one section's results. It sets trial status from the license
        /// registration, keeps a copy of the list and selects the model content. Registered users
        /// skip the intro step and go straight to the detail grid.
        /// </summary>
        public void LoadManualClean(cEnumsAll.eAppScanSection oAppScanSection, int nTotalItemCount, List<ScanResult> lstItemResult)
        {
            try
            {
                // Trial status decides, in ManualCleanContinue, whether AutoClean leads to
                // purchase or to the detail grid.
                oWindowManualCleanModel.IsTrialVersion = !GlobalObjects.LicManager.regDetails.IsRegistered;
                oWindowManualCleanModel.IsEnabledControl = true;

                oScreenAppScanSection = oAppScanSection;
                // A new list is made so that later changes to the caller's list do not alter which
                // results the loader and cleaner see.
                lstScanResult = new List<ScanResult>(lstItemResult);

                // Each case sets three related values together: the result screen to report, the
                // cleaner option, and the model's section plus its intro content sized by
                // nTotalItemCount. A section not listed here changes none of them.
                switch (oAppScanSection)
                {
                    case (cEnumsAll.eAppScanSection.Malware):
                        _oActiveResultChildScreen = cEventHandler.eResultChildScreen.Malware;
                        _oCleanOption = cEnumsAll.eFreeCleanSection.Security;

                        oWindowManualCleanModel.oAppScanSection = cEnumsAll.eAppScanSection.Malware;

                        oWindowManualCleanModel.LoadMalware(nTotalItemCount);
                        break;
                    case (cEnumsAll.eAppScanSection.JunkPrivacy):
                        _oActiveResultChildScreen = cEventHandler.eResultChildScreen.DiskSpeedup;
                        _oCleanOption = cEnumsAll.eFreeCleanSection.DiskSpeedup;

                        oWindowManualCleanModel.oAppScanSection = cEnumsAll.eAppScanSection.JunkPrivacy;

                        oWindowManualCleanModel.LoadJunkPrivacy(nTotalItemCount);
                        break;
                    case (cEnumsAll.eAppScanSection.InvalidRegistry):
                        _oActiveResultChildScreen = cEventHandler.eResultChildScreen.SystemSpeedup;
                        _oCleanOption = cEnumsAll.eFreeCleanSection.SystemSpeedup;

                        oWindowManualCleanModel.oAppScanSection = cEnumsAll.eAppScanSection.InvalidRegistry;

                        oWindowManualCleanModel.LoadInvalidRegistry(nTotalItemCount);
                        break;
                }

                // For registered users the intro step is skipped. ManualCleanContinue is called
                // with a null parameter, which is only used if it must close the window.
                if(!oWindowManualCleanModel.IsTrialVersion)
                    ManualCleanContinue(null);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
            }
        }

        #region Bind-Button Events

        /// <summary>
        /// Shared closing step used by several commands. It always stops any reboot countdown
        /// first, then closes only when no clean is running. The window is passed as the command
        /// parameter and closed on the UI dispatcher. Any other parameter, including null, is only
        /// traced.
        /// </summary>
        private void CloseForm(object oCommandParameter)
        {
            try
            {
                DeactivateRestartTimer();

                if (!cleaningWorker.IsBusy)
                {
                    if (oCommandParameter is Window)
                    {
                        cUIThread.UIThread(Application.Current.Dispatcher, () =>
                        {
                            ((Window)oCommandParameter).Close();
                        });
                    }
                    else
                    {
                        System.Diagnostics.Trace.WriteLine("CloseForm: command parameter is not a window.");
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
            }
        }

        /// <summary>
        /// Handler for the close button. While cleaning runs, the user is told to wait and nothing
        /// closes. Otherwise the window is closed, and if the finish step was showing,
        /// eFinishToOverview is raised as well.
        /// </summary>
        private void CloseManualClean(object oCommandParameter)
        {
            try
            {
                if (cleaningWorker.IsBusy)
                {
                    cDialogNotifier.InformDialog(StringLoader.GetString("CleaningProcessWaitMessage"), StringLoader.GetString("General"), MessageDialogType.OK);
                }
                else
                {
                    CloseForm(oCommandParameter);

                    // The event is raised even if CloseForm did not close the window, because only
                    // the finish step is checked here.
                    if (oWindowManualCleanModel.ManualAction == cEnumsAll.eManualAction.Finish)
                    {
                        if (eFinishToOverview != null)
                            eFinishToOverview();
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
            }
        }

        #region ActiveGridCommand
        /// <summary>
        /// Handles choices in the intro grid. The parameter's string form must be an
        /// eUserManualAction member name; any other value, including null (which becomes an empty
        /// string), makes Enum.Parse throw, and the exception is logged.
        /// </summary>
        private void ActiveGrid(object b)
        {
            try
            {
                switch ((cEnumsAll.eUserManualAction)Enum.Parse(typeof(cEnumsAll.eUserManualAction), Convert.ToString(b)))
                {
                    // None only disables the continue button and leaves the stored
                    // UserManualAction unchanged.
                    case (cEnumsAll.eUserManualAction.None):
                        oWindowManualCleanModel.IsMSContinueEnable = false;
                        break;
                    case (cEnumsAll.eUserManualAction.AutoUpdate):
                        oWindowManualCleanModel.UserManualAction = cEnumsAll.eUserManualAction.AutoUpdate;
                        break;
                    case (cEnumsAll.eUserManualAction.ManualUpdate):
                        oWindowManualCleanModel.UserManualAction = cEnumsAll.eUserManualAction.ManualUpdate;
                        break;
                    // Only the two clean choices enable continue. The update and install choices
                    // record the action but leave IsMSContinueEnable as it was.
                    case (cEnumsAll.eUserManualAction.AutoClean):
                        oWindowManualCleanModel.UserManualAction = cEnumsAll.eUserManualAction.AutoClean;
                        oWindowManualCleanModel.IsMSContinueEnable = true;
                        break;
                    case (cEnumsAll.eUserManualAction.ManualClean):
                        oWindowManualCleanModel.UserManualAction = cEnumsAll.eUserManualAction.ManualClean;
                        oWindowManualCleanModel.IsMSContinueEnable = true;
                        break;
                    case (cEnumsAll.eUserManualAction.AutoInstall):
                        oWindowManualCleanModel.UserManualAction = cEnumsAll.eUserManualAction.AutoInstall;
                        break;
                    case (cEnumsAll.eUserManualAction.ManualInstall):
                        oWindowManualCleanModel.UserManualAction = cEnumsAll.eUserManualAction.ManualInstall;
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
            }
        }
        #endregion ActiveGridCommand

        #region ManualCleanContinueCommand
        /// <summary>
        /// Moves from the intro step to the detail grid. A trial user who picked AutoClean is sent
        /// to purchase and the window closes. Every other path switches the model to the
        /// item-details step and starts the loader, unless a load is already running.
        /// </summary>
        private void ManualCleanContinue(object b)
        {
            try
            {
                if (oWindowManualCleanModel.IsTrialVersion)
                {
                    if (oWindowManualCleanModel.UserManualAction == cEnumsAll.eUserManualAction.AutoClean)
                    {
                        UIClasses.UIGlobalObjects.BuyNow("", null, eUtmContentType.Unknown, AppPurchasePlan.None);
                        CloseForm(b);
                    }
                    else
                    {
                        //Goto Detailed Manual Clean
                        oWindowManualCleanModel.ManualAction = cEnumsAll.eManualAction.ManualCleanItemDetails;

                        // AsyncLoad must run before RunWorkerAsync: it disposes the old worker and
                        // attaches handlers to a fresh one, so the call below starts that new
                        // worker.
                        if (!loadingWorker.IsBusy)
                        {
                            AsyncLoad();
                            loadingWorker.RunWorkerAsync(lstScanResult);
                        }
                    }
                }
                else
                {
                    //Goto Detailed Manual Clean
                    oWindowManualCleanModel.ManualAction = cEnumsAll.eManualAction.ManualCleanItemDetails;

                    if (!loadingWorker.IsBusy)
                    {
                        AsyncLoad();
                        loadingWorker.RunWorkerAsync(lstScanResult);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
            }
        }
        #endregion ManualCleanContinueCommand

        #region ManualCleanDetailUpgradeCommand
        /// <summary>
        /// Upgrade from the detail step: opens the purchase flow with default arguments, then
        /// closes the window unless a clean is running.
        /// </summary>
        private void ManualCleanDetailUpgrade(object b)
        {
            try
            {
                UIClasses.UIGlobalObjects.BuyNow("", null, eUtmContentType.Unknown, AppPurchasePlan.None);
                CloseForm(b);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
            }
        }
        #endregion ManualCleanDetailUpgradeCommand

        #region ManualCleanDetailContinueCommand
        /// <summary>
        /// Starts cleaning from the detail grid. The selected-row count is stored in nCleanCount
        /// first, because progress, statistics and the finish view all read it later.
        /// </summary>
        private void ManualCleanDetailContinue(object b)
        {
            try
            {
                nCleanCount = oWindowManualCleanModel.lstDSDetailItem.Count(X => X.IsSelected);

                // With nothing selected, the step stays as it is and an information dialog is
                // shown instead.
                if (nCleanCount > 0)
                {
                    oWindowManualCleanModel.ManualAction = cEnumsAll.eManualAction.ManualCleaning;

                    List<ViewDetailItem> lstViewDetailItem = null;
                    try
                    {
                        // Only the selected rows are copied into a plain list, so the worker never
                        // enumerates the bound collection while the UI may change it.
                        lstViewDetailItem = new List<ViewDetailItem>(oWindowManualCleanModel.lstDSDetailItem.Where(X => X.IsSelected));

                        // If a clean is already running, the step has still switched to cleaning
                        // but no second run is started.
                        if (!cleaningWorker.IsBusy)
                            cleaningWorker.RunWorkerAsync(lstViewDetailItem);
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
                    }
                }
                else
                {
                    cDialogNotifier.InformDialog(StringLoader.GetString("ManualCleanMessageCaption"), StringLoader.GetString("ManualCleanMessage"), MessageDialogType.OK);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
            }
        }
        #endregion ManualCleanDetailContinueCommand

        #region GoToPathCommand

        /// <summary>
        /// Opens the location of one grid row. Registry rows open sRegLocation with the first flag
        /// set, and other rows open Item as a file system path. A parameter that is not a
        /// ViewDetailItem throws on the cast, and the exception is logged.
        /// </summary>
        private void GoToPath(object b)
        {
            ViewDetailItem oViewDetailItem = null;
            cGoToPath oGoToPath = null;
            try
            {
                oViewDetailItem = (ViewDetailItem)b;
                oGoToPath = new cGoToPath();

                if (oViewDetailItem.IsRegistry)
                    oGoToPath.GoToPath(oViewDetailItem.sRegLocation, true, false);
                else
                    oGoToPath.GoToPath(oViewDetailItem.Item, false, false);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
            }
            finally
            {
                oViewDetailItem = null;
                oGoToPath = null;
            }
        }

        #endregion GoToPathCommand

        #region ManualCleaningUpgradeCommand
        /// <summary>
        /// Upgrade button during cleaning. It only opens the purchase flow and leaves the running
        /// clean and the window alone.
        /// </summary>
        private void ManualCleaningUpgrade(object b)
        {
            try
            {
                UIClasses.UIGlobalObjects.BuyNow("", null, eUtmContentType.Unknown, AppPurchasePlan.None);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
            }
        }
        #endregion ManualCleaningUpgradeCommand

        #region ManualCleaningStopCommand
        /// <summary>
        /// Asks the user to confirm stopping the clean. The dialog caption names the kind of items
        /// for the current section, and the privacy caption is used when the section matches no
        /// case.
        /// </summary>
        private void ManualCleaningStop(object b)
        {
            try
            {
                string sChildItemCaption = StringLoader.GetString("PrivacyScanItemsPlural");

                switch (oScreenAppScanSection)
                {
                    case cEnumsAll.eAppScanSection.Malware:
                        sChildItemCaption = StringLoader.GetString("SecurityItemsScan");
                        break;
                    case cEnumsAll.eAppScanSection.JunkPrivacy:
                        sChildItemCaption = StringLoader.GetString("PrivacyScanItemsPlural");
                        break;
                    case cEnumsAll.eAppScanSection.InvalidRegistry:
                        sChildItemCaption = StringLoader.GetString("RegistryItemsPlural");
                        break;
                }

                // Only Yes stops the cleaner, using the same clean option the clean was started
                // with. The worker itself is not cancelled; it finishes when the cleaner returns.
                switch (cDialogNotifier.InformDialog(StringLoader.GetString("StopCleanBtn"), sChildItemCaption, MessageDialogType.YesNo))
                {
                    case MessageDialogResult.Yes:
                        {
                            oSectionCleaner.StopClean(_oCleanOption);
                            break;
                        }
                    case MessageDialogResult.No:
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
            }
        }
        #endregion ManualCleaningStopCommand

        #region ManualFinishActivateCommand
        /// <summary>
        /// Activate button on the finish step. It opens the purchase flow with default arguments.
        /// </summary>
        private void ManualFinishActivate(object b)
        {
            try
            {
                UIClasses.UIGlobalObjects.BuyNow("", null, eUtmContentType.Unknown, AppPurchasePlan.None);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
            }
        }
        #endregion ManualFinishActivateCommand

        #region ManualFinishUpgradeCommand
        /// <summary>
        /// Upgrade button on the finish step. It behaves the same as the activate button.
        /// </summary>
        private void ManualFinishUpgrade(object b)
        {
            try
            {
                UIClasses.UIGlobalObjects.BuyNow("", null, eUtmContentType.Unknown, AppPurchasePlan.None);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
            }
        }
        #endregion ManualFinishUpgradeCommand

        #region ManualFinishContinueCommand
        /// <summary>
        /// Leaves the finish step. It closes the window through CloseForm and then always raises
        /// eFinishToOverview.
        /// </summary>
        private void ManualFinishContinue(object b)
        {
            try
            {
                CloseForm(b);

                if (eFinishToOverview != null)
                    eFinishToOverview();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
            }
        }
        #endregion ManualFinishContinueCommand

        #region CancelRestartCommand
        /// <summary>
        /// Cancels the pending reboot: the timer is stopped before the window closes, so the
        /// countdown cannot fire a restart after the user returns to the overview.
        /// </summary>
        private void CancelRestart(object oCommandParameter)
        {
            try
            {
                DeactivateRestartTimer();

                CloseForm(oCommandParameter);
                if (eFinishToOverview != null)
                    eFinishToOverview();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
            }
        }
        #endregion CancelRestartCommand

        #region RestartNowCommand
        /// <summary>
        /// Restarts now from the button. It stops the countdown, then calls the parameterless
        /// overload, which stops the timer again (a no-op) and forces the reboot.
        /// </summary>
        private void RestartNow(object oCommandParameter)
        {
            try
            {
                DeactivateRestartTimer();

                RestartNow();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
            }
        }
        #endregion RestartNowCommand

        #endregion Bind-Button Events

        /// <summary>
        /// Replaces the loading worker with a fresh one. Disposing the old worker raises its
        /// Disposed event, whose handler unhooks it and sets the field to null before the new
        /// worker is assigned. This lets each run start on a worker that is not busy and has only
        /// one set of handlers.
        /// </summary>
        public void AsyncLoad()
        {
            try
            {
                // The null check covers the case where the Disposed handler has already cleared
                // the field.
                if (loadingWorker != null)
                {
                    ResetAsync();
                }

                loadingWorker = new BackgroundWorker();
                loadingWorker.WorkerSupportsCancellation = true;
                loadingWorker.DoWork += this.loadingWorker_DoWork;
                loadingWorker.RunWorkerCompleted += this.loadingWorker_RunWorkerCompleted;
                loadingWorker.Disposed += this.loadingWorker_Disposed;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("i3GiCNUm1iTXmJQSvRFB"), ex);
            }
        }

        /// <summary>
        /// Disposes the current loading worker. The Disposed handler then detaches it and nulls the
        /// field.
        /// </summary>
        public void ResetAsync()
        {
            try
            {
                if (loadingWorker != null)
                {
                    loadingWorker.Dispose();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
            }
        }

        /// <summary>
        /// Requests cancellation of the loading worker. The loading DoWork never reads
        /// CancellationPending, so a running load still runs to the end.
        /// </summary>
        public void CancelProcessAsync()
        {
            try
            {
                if (loadingWorker != null)
                {
                    loadingWorker.CancelAsync();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Runs when the loading worker is disposed. It removes the work and completion handlers
        /// from the worker held in the field, then clears the field. AsyncLoad depends on this to
        /// avoid leaving a worker still wired to this instance.
        /// </summary>
        private void loadingWorker_Disposed(object sender, EventArgs e)
        {
            try
            {
                if (loadingWorker != null)
                {
                    loadingWorker.DoWork -= this.loadingWorker_DoWork;
                    loadingWorker.RunWorkerCompleted -= this.loadingWorker_RunWorkerCompleted;
                }

                loadingWorker = null;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
            }
        }

        /// <summary>
        /// Builds grid rows on a background thread. Every model change is posted to the UI
        /// dispatcher: the loader is shown, controls are disabled and the grid is cleared before
        /// the rows for the current section are built and added.
        /// </summary>
        private void loadingWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            List<ViewDetailItem> lstViewDetailItems = null;
            try
            {
                lstViewDetailItems = new List<ViewDetailItem>();

                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    oWindowManualCleanModel.IsVisibleLoader = true;
                    oWindowManualCleanModel.IsEnabledControl = false;
                    oWindowManualCleanModel.lstDSDetailItem.Clear();
                });

                // A section with no case leaves the list empty, so the grid stays cleared.
                switch (oScreenAppScanSection)
                {
                    case cEnumsAll.eAppScanSection.Malware:
                        // For malware, the title color is set on the UI thread before the rows are
                        // built.
                        if (GlobalObjects.IsPUAPUPTraceFound(lstScanResult))
                        {
                            cUIThread.UIThread(Application.Current.Dispatcher, () =>
                            {
                                oWindowManualCleanModel.DSTitleColor = "#FFFF00";
                            });
                        }
                        else
                        {
                            cUIThread.UIThread(Application.Current.Dispatcher, () =>
                            {
                                oWindowManualCleanModel.DSTitleColor = "#FFFF00";
                            });
                        }

                        lstViewDetailItems = LoadSecurityRegItems(lstScanResult);
                        break;
                    case cEnumsAll.eAppScanSection.JunkPrivacy:
                        lstViewDetailItems = LoadJunkPrivacyItems(lstScanResult);
                        break;
                    case cEnumsAll.eAppScanSection.InvalidRegistry:
                        lstViewDetailItems = LoadInvalidRegItems(lstScanResult);
                        break;
                }

                // Rows are built off the UI thread and handed over in one batch; that method
                // marshals the adds itself.
                LoadManualClean_DataGrid(lstViewDetailItems);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
            }
            finally
            {
                // The local is released and a memory flush is requested whether or not building
                // succeeded.
                lstViewDetailItems = null;

                MemoryManagement.FlushMemory();
            }
        }

        /// <summary>
        /// Runs after the load finishes, whether it succeeded or not, so the loader is always
        /// hidden and controls are enabled again. DoWork catches its own exceptions, so the result
        /// is not checked here.
        /// </summary>
        private void loadingWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                oWindowManualCleanModel.IsVisibleLoader = false;
                oWindowManualCleanModel.IsEnabledControl = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
            }
        }

        /// <summary>
        /// Sets the section title text. The plural resource is used only when the count is above
        /// one, so 0 and 1 both use the singular form; for example, a count of 3 formats the plural
        /// template with 3.
        /// </summary>
        private void DisplayMessage(int nTotalItemCount)
        {
            try
            {
                switch (oScreenAppScanSection)
                {
                    case cEnumsAll.eAppScanSection.Malware:
                        oWindowManualCleanModel.DSTitle = String.Format(nTotalItemCount > 1 ? StringLoader.GetString("DS_Sec_Reg_Title") : StringLoader.GetString("DS_Sec_Reg_Title_s"), nTotalItemCount);
                        break;
                    case cEnumsAll.eAppScanSection.JunkPrivacy:
                        oWindowManualCleanModel.DSTitle = String.Format(nTotalItemCount > 1 ? StringLoader.GetString("DS_Privacy_Title") : StringLoader.GetString("DS_Privacy_Title_s"), nTotalItemCount);
                        break;
                    case cEnumsAll.eAppScanSection.InvalidRegistry:
                        oWindowManualCleanModel.DSTitle = String.Format(nTotalItemCount > 1 ? StringLoader.GetString("DS_Reg_Title") : StringLoader.GetString("DS_Reg_Title_s"), nTotalItemCount);
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
            }
        }

        /// <summary>
        /// Adds prepared rows to the bound collection in one dispatcher call. Notifications are
        /// suspended during the adds so the view refreshes once instead of once per row.
        /// </summary>
        private void LoadManualClean_DataGrid(List<ViewDetailItem> lstViewDetailItem)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    oWindowManualCleanModel.lstDSDetailItem.SuspendNotifications();
                    foreach (ViewDetailItem item in lstViewDetailItem)
                    {
                        // A failure on one row is logged and the remaining rows are still added,
                        // and ResumeNotifications is still reached.
                        try
                        {
                            oWindowManualCleanModel.lstDSDetailItem.Add(item);
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
                        }
                    }
                    oWindowManualCleanModel.lstDSDetailItem.ResumeNotifications();
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
            }
        }

        /// <summary>
        /// Maps security results to grid rows, all preselected and tagged with the result's Guid.
        /// File, service and browser-related subtypes show the result's full path. Startup entries
        /// depend on their type. Every other subtype becomes a registry row built from root, key
        /// and optional value. Each result has its own try block, so one bad entry is logged and
        /// skipped.
        /// </summary>
        private List<ViewDetailItem> LoadSecurityRegItems(List<ScanResult> lstSecRegResult)
        {
            List<ViewDetailItem> lstViewDetailItems = null;
            try
            {
                lstViewDetailItems = new List<ViewDetailItem>();

                foreach (ScanResult X in lstSecRegResult)
                {
                    try
                    {
                        switch (X.SubCategory)
                        {
                            case eSubTypes.Sec_File_Folders:
                            case eSubTypes.Sec_Services:
                            case eSubTypes.Sec_FF:
                            case eSubTypes.Sec_GC:
                                try
                                {
                                    ViewDetailItem oVDItem = new ViewDetailItem()
                                    {
                                        IsSelected = true,
                                        Guid = X.sGuid,
                                        Item = X.FullPath
                                    };

                                    lstViewDetailItems.Add(oVDItem);
                                }
                                catch (Exception ex)
                                {
                                    GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
                                }
                                break;
                            // Only the registry-view and file-based startup types produce a row;
                            // any other startup type adds nothing for that result.
                            case eSubTypes.Sec_Startup:
                                switch (X.StartupType)
                                {
                                    case eStartupType.RegistryDefault_64_32_view:
                                    case eStartupType.Registry32View:
                                        try
                                        {
                                            ViewDetailItem oVDItem = new ViewDetailItem()
                                            {
                                                IsSelected = true,
                                                IsRegistry = true,
                                                Guid = X.sGuid
                                            };

                                            // When a security result is attached, its display
                                            // location is shown and sRegLocation stays unset.
                                            // Otherwise the location and the lower-cased display
                                            // text are formatted from root, key and, when present,
                                            // the value.
                                            if (X.oSecurityScanResult != null)
                                                oVDItem.Item = X.oSecurityScanResult.sDisplayLocation;
                                            else
                                            {
                                                oVDItem.sRegLocation = String.Format(StringCipher.Decipher("XDICWpq0mknwqvHU4yT0C354T87QASkP1lFu46LOsDk="), X.Root.ToString(), X.Key);
                                                oVDItem.Item = !String.IsNullOrEmpty(X.Value) ? String.Format(StringCipher.Decipher("cQhZLe1y5oc7EpcDVUaT9+2nNVDaBF4cu/wiky9YXi0="), X.Root.ToString(), X.Key, X.Value).ToLower() : String.Format(StringCipher.Decipher("sfNV3Vl9X6Q2d4338UaT9+2nNVDaBF4cu/wiky9YXi0="), X.Root.ToString(), X.Key).ToLower();
                                            }

                                            lstViewDetailItems.Add(oVDItem);
                                        }
                                        catch (Exception ex)
                                        {
                                            GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
                                        }
                                        break;
                                    // Task and startup-folder entries are shown by path and are
                                    // not marked as registry rows, so the go-to-path command opens
                                    // them as files.
                                    case eStartupType.TaskSchedule:
                                    case eStartupType.StartupFolder:
                                        try
                                        {
                                            ViewDetailItem oVDItem = new ViewDetailItem()
                                            {
                                                IsSelected = true,
                                                Guid = X.sGuid,
                                                Item = X.FullPath
                                            };

                                            lstViewDetailItems.Add(oVDItem);
                                        }
                                        catch (Exception ex)
                                        {
                                            GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
                                        }
                                        break;
                                }
                                break;
                            // Every other security subtype is treated as a registry entry. The
                            // value name is included in the lower-cased text only when it is
                            // non-empty.
                            default:
                                try
                                {
                                    ViewDetailItem oVDItem = new ViewDetailItem()
                                    {
                                        IsSelected = true,
                                        IsRegistry = true,
                                        Guid = X.sGuid,
                                        sRegLocation = String.Format(StringCipher.Decipher("v2Qd/9S/y+g2d4338UaT9+2nNVDaBF4cu/wiky9YXi0="), X.Root.ToString(), X.Key),
                                        Item = !String.IsNullOrEmpty(X.Value) ? String.Format(StringCipher.Decipher("bOA3j2UYOcM2d4338UaT9+2nNVDaBF4cu/wiky9YXi0="), X.Root.ToString(), X.Key, X.Value).ToLower() : String.Format(StringCipher.Decipher("FrwFyyUbmdE2d4338UaT9+2nNVDaBF4cu/wiky9YXi0="), X.Root.ToString(), X.Key).ToLower()
                                    };

                                    lstViewDetailItems.Add(oVDItem);
                                }
                                catch (Exception ex)
                                {
                                    GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
                                }
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
                    }
                }

                // The list reference is taken as the return value before the finally block runs,
                // so nulling the local there does not affect what the caller receives.
                return lstViewDetailItems;
            }
            catch (Exception ex)
            {
                // If an outer failure happens, the rows built so far are still returned. Only a
                // failure before the list is created would return null.
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
                return lstViewDetailItems;
            }
            finally
            {
                lstViewDetailItems = null;
            }
        }

        /// <summary>
        /// Maps junk and privacy results to rows. A single result can give several rows, all
        /// sharing its Guid. That is why the cleaner later selects ScanResults by Guid: a result is
        /// included if any of its rows is selected.
        /// </summary>
        private List<ViewDetailItem> LoadJunkPrivacyItems(List<ScanResult> lstJunkPrivacyResult)
        {
            List<ViewDetailItem> lstResult = null;
            try
            {
                lstResult = new List<ViewDetailItem>();

                foreach (ScanResult X in lstJunkPrivacyResult)
                {
                    try
                    {
                        switch (X.SubCategory)
                        {
                            case (eSubTypes.Jnk_Airspace_Ad):
                            case (eSubTypes.Jnk_Airspace_Suspicious_Site):
                            case (eSubTypes.Jnk_Airspace_Suspicious_Download):
                            case (eSubTypes.Jnk_Airspace_Tracking_Cookie):
                                // Privacy subtypes need a privacy item. When it is null the result
                                // adds no rows.
                                if (X.PrivacyFoundItem != null)
                                {
                                    switch (X.PrivacyFoundItem.PathType)
                                    {
                                        // For shell-folder entries, FileDetails holds an XML
                                        // collection of deleted recycle-bin items, and each gives
                                        // one row with its deleted path. All is used only to visit
                                        // every element, because the lambda always returns true.
                                        case ePathType.ShellFolder:
                                            try
                                            {
                                                GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXMLColl<cDeletedRecycleBinItem>(X.PrivacyFoundItem.FileDetails).ToList().All(oDRBItem =>
                                                    {
                                                        try
                                                        {
                                                            ViewDetailItem oInnerVDItem = new ViewDetailItem()
                                                            {
                                                                IsSelected = true,
                                                                Guid = X.sGuid,
                                                                Item = oDRBItem.sDeletedPath,
                                                            };

                                                            lstResult.Add(oInnerVDItem);
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            GlobalObjects.AppLogger.LogException(StringCipher.Decipher("zc3QgJEb79js4SgdEKrxwr0EiJ8OnIs2/XLvVRRsfAo="), ex);
                                                        }
                                                        return true;
                                                    });
                                            }
                                            catch (Exception ex)
                                            {
                                                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("zc3QgJEb79js4SgdEKrxwr0EiJ8OnIs2/XLvVRRsfAo="), ex);
                                            }
                                            finally
                                            {
                                            }
                                            break;
                                        // For single files and file-prefix matches, FileDetails is
                                        // itself the path shown.
                                        case ePathType.File:
                                        case ePathType.FileStartsWith:
                                            ViewDetailItem oVDItem = new ViewDetailItem()
                                            {
                                                IsSelected = true,
                                                Guid = X.sGuid,
                                                Item = X.PrivacyFoundItem.FileDetails
                                            };

                                            lstResult.Add(oVDItem);
                                            break;
                                        // For folders, FileDetails holds an XML list of detected
                                        // paths, one row each. A deserialization failure here is
                                        // caught by the per-result block, which skips the whole
                                        // result.
                                        case ePathType.Folder:
                                            GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXMLColl<String>(X.PrivacyFoundItem.FileDetails).ToList().All(sDetectedPath =>
                                                {
                                                    try
                                                    {
                                                        ViewDetailItem oInnerVDItem = new ViewDetailItem()
                                                        {
                                                            IsSelected = true,
                                                            Guid = X.sGuid,
                                                            Item = sDetectedPath
                                                        };

                                                        lstResult.Add(oInnerVDItem);
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        GlobalObjects.AppLogger.LogException(StringCipher.Decipher("zc3QgJEb79js4SgdEKrxwr0EiJ8OnIs2/XLvVRRsfAo="), ex);
                                                    }
                                                    return true;
                                                });
                                            break;
                                    }
                                }
                                break;
                            // Temp, log, dump and cache subtypes read the junk item instead. They
                            // have no shell-folder case, so any other path type adds nothing.
                            case (eSubTypes.Jnk_Windows_Temp):
                            case (eSubTypes.Jnk_User_Temp):
                            case (eSubTypes.Jnk_Log_Files):
                            case (eSubTypes.Jnk_Memory_Dumps):
                            case (eSubTypes.Jnk_Browser_Cache):
                            case (eSubTypes.Jnk_App_Cache):
                                // A null junk item adds no rows for this result.
                                if (X.JunkFoundItem != null)
                                {
                                    switch (X.JunkFoundItem.PathType)
                                    {
                                        case (ePathType.File):
                                        case (ePathType.FileStartsWith):
                                            ViewDetailItem oVDItem = new ViewDetailItem()
                                            {
                                                IsSelected = true,
                                                Guid = X.sGuid,
                                                Item = X.JunkFoundItem.FileDetails
                                            };
                                            lstResult.Add(oVDItem);
                                            break;
                                        case (ePathType.Folder):
                                            GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXMLColl<String>(X.JunkFoundItem.FileDetails).ToList().All(sDetectedPath =>
                                                {
                                                    try
                                                    {
                                                        ViewDetailItem oInnerVDItem = new ViewDetailItem()
                                                        {
                                                            IsSelected = true,
                                                            Guid = X.sGuid,
                                                            Item = sDetectedPath
                                                        };

                                                        lstResult.Add(oInnerVDItem);
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        GlobalObjects.AppLogger.LogException(StringCipher.Decipher("zc3QgJEb79js4SgdEKrxwr0EiJ8OnIs2/XLvVRRsfAo="), ex);
                                                    }
                                                    return true;
                                                });
                                            break;
                                    }
                                }
                                // Subtypes not listed in either group produce no rows, so they do
                                // not appear in the grid.
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException(StringCipher.Decipher("zc3QgJEb79js4SgdEKrxwr0EiJ8OnIs2/XLvVRRsfAo="), ex);
                    }
                }

                // As in the security loader, the finally block only clears the local after the
                // return value is taken.
                return lstResult;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
                return lstResult;
            }
            finally
            {
                lstResult = null;
            }
        }

        /// <summary>
        /// Maps invalid-registry results to rows, every one marked as a registry row so go-to-path
        /// opens them in the registry. Path-based subtypes use the full path for both location and
        /// text. Other entries format a location from root and key, and a lower-cased text that
        /// adds the value when present.
        /// </summary>
        private List<ViewDetailItem> LoadInvalidRegItems(List<ScanResult> lstInvalidRegResult)
        {
            List<ViewDetailItem> lstViewDetailItems = null;
            try
            {
                lstViewDetailItems = new List<ViewDetailItem>();

                foreach (ScanResult X in lstInvalidRegResult)
                {
                    try
                    {
                        switch (X.SubCategory)
                        {
                            case eSubTypes.Sec_File_Folders:
                            case eSubTypes.Sec_Services:
                            case eSubTypes.Sec_FF:
                            case eSubTypes.Sec_GC:
                                // The row variable declared in this case is in scope for the whole
                                // switch, and the later cases reuse it by assignment.
                                ViewDetailItem oVDItem = new ViewDetailItem()
                                {
                                    IsSelected = true,
                                    IsRegistry = true,
                                    Guid = X.sGuid,
                                    sRegLocation = X.FullPath,
                                    Item = X.FullPath
                                };

                                lstViewDetailItems.Add(oVDItem);
                                break;
                            case eSubTypes.Sec_Startup:
                                // Startup types other than the four handled here add no row for
                                // the result.
                                switch (X.StartupType)
                                {
                                    case eStartupType.RegistryDefault_64_32_view:
                                    case eStartupType.Registry32View:
                                        {
                                            oVDItem = new ViewDetailItem()
                                            {
                                                IsSelected = true,
                                                IsRegistry = true,
                                                Guid = X.sGuid,
                                                sRegLocation = String.Format(StringCipher.Decipher("Vy3RtCvwNVU2d4338UaT9+2nNVDaBF4cu/wiky9YXi0="), X.Root.ToString(), X.Key),
                                                Item = !String.IsNullOrEmpty(X.Value) ? String.Format(StringCipher.Decipher("3Kx9HERRQwo2d4338UaT9+2nNVDaBF4cu/wiky9YXi0="), X.Root.ToString(), X.Key, X.Value).ToLower() : String.Format(StringCipher.Decipher("JRKNWoygh446d4338UaT9+2nNVDaBF4cu/wiky9YXi0="), X.Root.ToString(), X.Key).ToLower()
                                            };

                                            lstViewDetailItems.Add(oVDItem);
                                        }
                                        break;
                                    case eStartupType.TaskSchedule:
                                    case eStartupType.StartupFolder:
                                        oVDItem = new ViewDetailItem()
                                        {
                                            IsSelected = true,
                                            IsRegistry = true,
                                            Guid = X.sGuid,
                                            sRegLocation = X.FullPath,
                                            Item = X.FullPath
                                        };

                                        lstViewDetailItems.Add(oVDItem);
                                        break;
                                }
                                break;
                            // Every unlisted subtype is treated as a plain registry entry.
                            default:
                                {
                                    oVDItem = new ViewDetailItem()
                                    {
                                        IsSelected = true,
                                        IsRegistry = true,
                                        Guid = X.sGuid,
                                        sRegLocation = String.Format(StringCipher.Decipher("t2rQY/9tJ/Q2d4338UaT9+2nNVDaBF4cu/wiky9YXi0="), X.Root.ToString(), X.Key),
                                        Item = !String.IsNullOrEmpty(X.Value) ? String.Format(StringCipher.Decipher("QcU6ZokhyEE2d4338UaT9+2nNVDaBF4cu/wiky9YXi0="), X.Root.ToString(), X.Key, X.Value).ToLower() : String.Format(StringCipher.Decipher("zB2FpyWeflU2d4338UaT9+2nNVDaBF4cu/wiky9YXi0="), X.Root.ToString(), X.Key).ToLower()
                                    };

                                    lstViewDetailItems.Add(oVDItem);
                                }
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
                    }
                }

                // An empty input list returns an empty list, not null.
                return lstViewDetailItems;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
                return lstViewDetailItems;
            }
            finally
            {
                lstViewDetailItems = null;
            }
        }

        #region Clean Handler

        /// <summary>
        /// Runs the clean on a background thread. Any argument that is not a list of rows is
        /// ignored, and the completion handler still runs, so the finish step appears without
        /// cleaning.
        /// </summary>
        private void cleaningWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            List<String> lstObjects = null;

            try
            {
                if (e.Argument is List<ViewDetailItem>)
                {
                    List<ViewDetailItem> lstDetailViewItems = (List<ViewDetailItem>)e.Argument;

                    // The selected paths are passed to the cleaner alongside the ScanResults they
                    // came from.
                    lstObjects = new List<String>(lstDetailViewItems.Where(X => X.IsSelected).Select(X => X.Item));

                    // A ScanResult is kept if any passed row has its Guid. For example, with rows
                    // tagged g1, g1 and g3 and results g1, g2 and g3, the cleaner receives g1 and
                    // g3 plus all three row paths. The Count inside Where checks every row for
                    // every result.
                    List<ScanResult> lstResult = new List<ScanResult>(lstScanResult.Where(X => lstDetailViewItems.Count(Y => Y.Guid == X.sGuid) > 0));
                    oSectionCleaner.CleanFoundItems(_oCleanOption, lstResult, lstObjects);
                    // Waits two seconds after the cleaner returns, which holds the cleaning step
                    // on screen before completion.
                    System.Threading.Thread.Sleep(2000);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("zc3QgJEb79js4SgdEKrxwr0EiJ8OnIs2/XLvVRRsfAo="), ex);
            }
            finally
            {
                // The path list is released and a memory flush is requested even if cleaning
                // failed.
                lstObjects = null;

                MemoryManagement.FlushMemory();
            }
        }

        /// <summary>
        /// Runs after the clean, on the thread that started the worker. Statistics are saved before
        /// eCleanCompleted fires, and the finish step is shown last, possibly starting the reboot
        /// countdown.
        /// </summary>
        private void cleaningWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                SaveTrialCleanData();

                if (eCleanCompleted != null)
                    eCleanCompleted(_oActiveResultChildScreen);

                DisplayCleanCompletedView();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
            }
        }

        #region On Clean Handlers

        /// <summary>
        /// The cleaner's start notification needs no action here.
        /// </summary>
        private void oSectionCleaner_CleaningStarted()
        {
        }

        /// <summary>
        /// Turns cleaner progress into the status line. The count of processed items and
        /// nCleanCount fill the template, so 3 of 10 formats it with 3 and 10. The security and
        /// disk templates replace the default one, and any other section keeps the default. The
        /// text is set on the UI dispatcher because the cleaner reports from the worker thread.
        /// </summary>
        private void oSectionCleaner_CleaningProgress(string sCurrentPath, int nCount, cEnumsAll.eFreeCleanSection oFreeCleanSection)
        {
            try
            {
                string sCSProcessStatus = String.Format(StringLoader.GetString("CurrentCleaningProcessStepOne"), nCount, nCleanCount);

                if (oFreeCleanSection == cEnumsAll.eFreeCleanSection.Security)
                    sCSProcessStatus = String.Format(StringLoader.GetString("CurrentCleaningProcessStep"), nCount, nCleanCount);
                else if (oFreeCleanSection == cEnumsAll.eFreeCleanSection.DiskSpeedup)
                    sCSProcessStatus = String.Format(StringLoader.GetString("CurrentCleaningProcessStepTwo"), nCount, nCleanCount);

                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    oWindowManualCleanModel.CSProcessStatus = sCSProcessStatus;
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("zc3QgJEb79js4SgdEKrxwr0EiJ8OnIs2/XLvVRRsfAo="), ex);
            }
        }

        /// <summary>
        /// The cleaner's completion notification needs no action; cleaningWorker_RunWorkerCompleted
        /// handles the end of the clean.
        /// </summary>
        private void oSectionCleaner_CleaningCompleted()
        {
        }

        #endregion On Clean Handlers

        #endregion Clean Handler

        #endregion Private Methods

        #region Save Stats
        /// <summary>
        /// Adds this clean to the stored trial statistics. It is called after every clean, but
        /// skipped when nCleanCount is 0. The stored stats are read, changed and written back in
        /// one pass.
        /// </summary>
        private void SaveTrialCleanData()
        {
            cTrialCleanStats oTrialCleanStats = null;
            try
            {
                if (nCleanCount > 0)
                {
                    oTrialCleanStats = GlobalObjects.GENERAL_SETTINGS.GetTrialCleanStats();
                    oTrialCleanStats.IsTrialClean = true;
                    // The recent-security status is reset on every clean and set back to true only
                    // for a malware clean.
                    oTrialCleanStats.IsRecentSecurity_Status = false;

                    // nCleanCount counts selected rows, not ScanResults, so a result shown as four
                    // folder rows counts four. A section with no case updates only the shared
                    // flags and the total.
                    switch (oScreenAppScanSection)
                    {
                        case cEnumsAll.eAppScanSection.Malware:
                            oTrialCleanStats.CleanSecurityCount += nCleanCount;
                            oTrialCleanStats.IsRecentSecurityClean = true;
                            oTrialCleanStats.IsRecentSecurity_Status = true;
                            break;
                        case cEnumsAll.eAppScanSection.JunkPrivacy:
                            oTrialCleanStats.CleanJunkPrivacyCount += nCleanCount;
                            oTrialCleanStats.CleanJunkPrivacySize += nCleanCount;
                            oTrialCleanStats.IsRecentJunkPrivacyClean = true;
                            break;
                        case cEnumsAll.eAppScanSection.InvalidRegistry:
                            oTrialCleanStats.CleanRegistryCount += nCleanCount;
                            oTrialCleanStats.IsRecentRegistryClean = true;
                            break;
                    }
                    // The total is recomputed from the four counters rather than incremented. For
                    // example, security 5, registry 2, junk 7 and driver 0 before a 3-item malware
                    // clean gives security 8 and a total of 17.
                    oTrialCleanStats.CleanTotalCount = oTrialCleanStats.CleanSecurityCount + oTrialCleanStats.CleanRegistryCount + oTrialCleanStats.CleanJunkPrivacyCount + oTrialCleanStats.CleanDriverUpdateCount;
                    GlobalObjects.GENERAL_SETTINGS.SetTrialCleanStats(oTrialCleanStats);

                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
            }
            finally
            {
                oTrialCleanStats = null;
            }
        }
        #endregion Save Stats

        #region Completed View

        /// <summary>
        /// Switches to the finish step. If the global reboot flag is set, the restart banner is
        /// shown and the one-minute countdown starts; otherwise the banner is hidden. The last
        /// clean count is also published globally as a string.
        /// </summary>
        private void DisplayCleanCompletedView()
        {
            try
            {
                GlobalObjects.LASTCLEANCOUNT = nCleanCount.ToString();
                if (GlobalObjects.ISREBOOTCLEANINGREQUIRED)
                {
                    oWindowManualCleanModel.IsRestartRequired = true;
                    CountdownForRestart();
                }
                else
                {
                    oWindowManualCleanModel.IsRestartRequired = false;
                }

                oWindowManualCleanModel.ManualAction = cEnumsAll.eManualAction.Finish;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
            }
        }

        #endregion Completed View

        #region Restart Methods

        /// <summary>
        /// Runs once a second on the thread that created the timer. While time remains, it removes
        /// one second and shows the remaining minutes and seconds on the button. Once zero is
        /// reached, the timer is torn down and the reboot starts. From one minute that takes 60
        /// ticks to reach zero, and the restart happens on the next tick.
        /// </summary>
        private void oRestartTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (_oRestartTimeActual > TimeSpan.Zero)
                {
                    _oRestartTimeActual = _oRestartTimeActual.Subtract(TimeSpan.FromSeconds(1));
                    oWindowManualCleanModel.RestartNow = String.Format(StringLoader.GetString("ButtonText_CancelRestart"), String.Format(StringCipher.Decipher("xKVT/dph5DP1FlMNf4zJ7CzECT+4iH9qPWOzDRng8YM="), _oRestartTimeActual.Minutes, _oRestartTimeActual.Seconds));
                }
                else
                {
                    // The timer is stopped, unhooked and disposed before the reboot call, so it
                    // cannot tick again while the restart is under way.
                    if (oRestartTimer != null)
                    {
                        oRestartTimer.Enabled = false;
                        oRestartTimer.Tick -= this.oRestartTimer_Tick;
                        oRestartTimer.Dispose();
                        oRestartTimer = null;
                    }

                    RestartNow();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
            }
        }
        #endregion Restart Methods

        #region Restart

        /// <summary>
        /// Starts the one-minute reboot countdown. Any existing timer is removed first, so only one
        /// countdown runs at a time. The timer uses a 1000 ms interval and starts as soon as it is
        /// enabled.
        /// </summary>
        private void CountdownForRestart()
        {
            try
            {
                DeactivateRestartTimer();

                _oRestartInterval = TimeSpan.FromSeconds(1.0);
                // Sixty seconds is the starting value that the tick handler counts down and shows
                // as 1:00 style minutes and seconds.
                _oRestartTimeActual = TimeSpan.FromMinutes(1.0);

                oRestartTimer = new System.Windows.Forms.Timer();
                oRestartTimer.Tick += new EventHandler(oRestartTimer_Tick);
                oRestartTimer.Interval = 1000;
                oRestartTimer.Enabled = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
            }
        }

        /// <summary>
        /// Stops the countdown and forces a system reboot. Both the tick handler at zero and the
        /// restart button end here.
        /// </summary>
        private void RestartNow()
        {
            try
            {
                DeactivateRestartTimer();
                UIClasses.UIGlobalObjects.ForceRebootSystem(false);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
            }
        }

        /// <summary>
        /// Stops and disposes the countdown timer, if one exists, and clears the field. Calling it
        /// again does nothing. It is internal so the rest of the assembly can cancel a pending
        /// reboot, for example when the window goes away.
        /// </summary>
        internal void DeactivateRestartTimer()
        {
            try
            {
                if (oRestartTimer != null)
                {
                    oRestartTimer.Enabled = false;
                    oRestartTimer.Tick -= this.oRestartTimer_Tick;
                    oRestartTimer.Dispose();
                    oRestartTimer = null;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringCipher.Decipher("nf6JhiieKAHTBbDgE1qe"), ex);
            }
        }
        #endregion Restart

        #endregion DataMembers
    }


}
