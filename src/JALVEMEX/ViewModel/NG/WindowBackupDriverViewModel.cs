/*
 * Backs a driver-backup window: it groups the connected drivers into check-box categories, keeps
 * the category and "check all" boxes and the window title in step with the item selections, and
 * runs the backup of the checked drivers on a BackgroundWorker. init_oBackupDriverModel must run
 * before any selection or backup command, since every later step reads
 * oBackupDriverModel.LsBackUpDrivers and the driver totals it records. StartBackup validates the
 * folder and disk, then BackupSelectedDrivers creates a fresh worker whose DoWork hands the list
 * to the DriverClassLibrary engine. The engine's progress and completion events update the model
 * through the application dispatcher, and RunWorkerCompleted moves the status to Finish.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using JALVEMEX.Model.NG;
using JALVEMEX.Model.Common;
using JALVEMEX.ViewModel.Dialogs;
using JALVEMEX.ViewModel.Utils;
using BrileDor.Base;
using BrileDor.DriverEngine;
using BrileDor.DriverEngine.Helper;
using BrileDor.Utility;

namespace JALVEMEX.ViewModel.NG
{
    public class WindowBackupDriverViewModel
    {
        #region Properties

        private bool _IsRefresh;
        /// <summary>
        /// Plain flag with no change notification; it starts false and is set to true only when a
        /// backup worker completes, so a reader can tell that the driver state may have changed.
        /// </summary>
        public bool IsRefresh
        {
            get { return _IsRefresh; }
            set { _IsRefresh = value; }
        }

        private WindowBackupDriverModel _oBackupDriverModel;
        /// <summary>
        /// Model bound by the window; the constructor creates it, and all title, list, status and
        /// count updates go through it.
        /// </summary>
        public WindowBackupDriverModel oBackupDriverModel
        {
            get { return _oBackupDriverModel; }
            set { _oBackupDriverModel = value; }
        }

        /// <summary>
        /// Name of the driver last reported by the engine's progress event, reused in the
        /// completion message because that event does not carry a driver name.
        /// </summary>
        private string strCurrentBackupFile = "";

        #region Command

        /// <summary>
        /// Each command getter builds a new DelegateCommand on every read, and the command
        /// parameter arrives as the sender argument of the wrapped method.
        /// </summary>
        public ICommand CloseThisCommand
        {
            get
            {
                return new DelegateCommand(CloseThis);
            }
        }

        public ICommand CheckAllBackupItemsCommand
        {
            get
            {
                return new DelegateCommand(SelectAllItems);
            }
        }

        public ICommand CheckAllCommand_BackupTreeBrowser
        {
            get
            {
                return new DelegateCommand(SelectAllChildItems);
            }
        }

        public ICommand CheckAllCommand_BackupDriverItem
        {
            get
            {
                return new DelegateCommand(SelectSingleBackupItem);
            }
        }


        public ICommand ChangeBackupFolderCommand
        {
            get
            {
                return new DelegateCommand(ChangeBackupFolder);
            }
        }

        public ICommand StartBackupCommand
        {
            get
            {
                return new DelegateCommand(StartBackup);
            }
        }

        public ICommand CancelBackupCommand
        {
            get
            {
                return new DelegateCommand(CancelBackup);
            }
        }

        public ICommand FinishBackupCommand
        {
            get
            {
                return new DelegateCommand(FinishBackup);
            }
        }

        public ICommand CloseBackupCommand
        {
            get
            {
                return new DelegateCommand(CloseBackup);
            }
        }

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Sets up the model in its "driver list" state with a zero-of-zero title and subscribes
        /// the engine's backup events once for the lifetime of this view model.
        /// </summary>
        public WindowBackupDriverViewModel()
        {
            try
            {
                IsRefresh = false;

                this.oBackupDriverModel = new WindowBackupDriverModel();
                this.oBackupDriverModel.Title = string.Format(StringLoader.GetString("DriverBackupManagerTitle"), 0, 0);
                // One engine instance is shared by every backup started from this window, so its
                // events are subscribed here and not per run.
                driverObj = new DriverClassLibrary();
                driverObj.StopInstall = false;
                driverObj.BackupProgress += DriverObj_BackupProgress;
                driverObj.BackupComplete += DriverObj_BackupComplete;
                this.oBackupDriverModel.IsBackupProcess = false;
                this.oBackupDriverModel.BackupStatus = cEnumsAll.eDriverBackupStatus.Drivers;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowBackupDriverViewModel::New::", ex);
            }
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Count of every driver passed to init_oBackupDriverModel, connected or not; it is the
        /// second number in the title.
        /// </summary>
        int intTotalDrivers = 0;
        /// <summary>
        /// Count of checked driver items, refreshed by CalculateSelectedItem and reported as the
        /// selected count when a backup completes.
        /// </summary>
        int intSelectedItems = 0;
        /// <summary>
        /// Builds the category tree from a copy of the driver list and then checks everything.
        /// </summary>
        internal void init_oBackupDriverModel(List<DriverInformation> driverInfo)
        {
            List<DriverInformation> BackupDrivers = null;
            try
            {
                BackupDrivers = new List<DriverInformation>(driverInfo);
                // Taken before the IsConnected filter, so disconnected drivers still count toward
                // the total even though they never appear in the tree.
                intTotalDrivers = BackupDrivers.Count;
                // One category per distinct CategoryName among connected drivers; its GUID comes
                // from the first driver seen with that name.
                oBackupDriverModel.LsBackUpDrivers = new ObservableCollection<DriverCategoryModel>(BackupDrivers.Where(x => x.IsConnected).DistinctBy(x => x.CategoryName)
                                .Select(x => new DriverCategoryModel() { strCategorySections = x.CategoryName, strCategoryGuid = x.ClassGUID }));
                // All is used only to visit each connected driver; the lambda always returns true
                // so no driver is skipped.
                BackupDrivers.Where(x => x.IsConnected).All(x =>
               {
                   // The lookup always finds a category because the categories were built from the
                   // same connected drivers by the same name.
                   var oItemTobeAdded = oBackupDriverModel.LsBackUpDrivers.FirstOrDefault(y => y.strCategorySections == x.CategoryName);
                   oItemTobeAdded.Members.Add(new DriverItemModel()
                   {
                       Item = x,
                       Parent = oItemTobeAdded
                   });
                   return true;
               });

                // An empty tree, such as when no driver is connected, shows the "no items" state
                // and leaves every check box untouched.
                if(oBackupDriverModel.LsBackUpDrivers.Count > 0)
                {
                    oBackupDriverModel.IsNoItemFound = false;
                    oBackupDriverModel.IsBackupCheckAll = true;
                    // Checks every category and item and sets the title; with 12 drivers passed
                    // in, 9 of them connected, the title receives 9 and 12.
                    SelectAllItems(null);
                }
                else
                {
                    oBackupDriverModel.IsNoItemFound = true;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowBackupDriverViewModel::LoadLstDriversFromDictionary::", ex);
            }
            finally
            {
                BackupDrivers = null;
            }
        }

        /// <summary>
        /// Closes the sender only when it is a Window; any other parameter, including null, is
        /// logged and ignored.
        /// </summary>
        private void CloseWindow(object sender)
        {
            try
            {
                if (sender is Window)
                {
                    // The close is run through cUIThread.UIThread with the application dispatcher,
                    // since a Window may only be closed from its own thread.
                    cUIThread.UIThread(Application.Current.Dispatcher, () => ((Window)sender).Close());
                }
                else
                {
                    BrileDor.Utility.Logger.Log("WindowBackupDriverViewModel::CloseWindow::Error while closing");
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowBackupDriverViewModel::CloseWindow::", ex);
            }
        }

        /// <summary>
        /// Close command handler; the command parameter is expected to be the window itself.
        /// </summary>
        private void CloseThis(object sender)
        {
            try
            {
                CloseWindow(sender);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowBackupDriverViewModel::CloseThis::", ex);
            }
        }

        /// <summary>
        /// Handler of the header "check all" box: copies its current value to every category and
        /// every item, then recounts the title.
        /// </summary>
        private void SelectAllItems(object sender)
        {
            try
            {
                foreach (var cDriverCategory in oBackupDriverModel.LsBackUpDrivers)
                {
                    if (cDriverCategory != null)
                    {
                        // The value is copied as it stands, so the category boxes end up matching
                        // the header exactly.
                        cDriverCategory.bIsSelected = oBackupDriverModel.IsBackupCheckAll;
                        foreach (var oDriverItem in cDriverCategory.Members)
                        {
                            if (oDriverItem != null)
                            {
                                oDriverItem.bIsSelected = oBackupDriverModel.IsBackupCheckAll;
                            }
                        }
                    }
                }
                // The header is the source here, so only the item count and title are refreshed,
                // not the header state.
                CalculateSelectedItem();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowBackupDriverViewModel::CheckUncheckFunc::", ex);
            }
        }

        /// <summary>
        /// Handler of a category check box; the command parameter must be the DriverCategoryModel
        /// that was clicked.
        /// </summary>
        private void SelectAllChildItems(object sender)
        {
            try
            {
                DriverCategoryModel driverCategoryModel = sender as DriverCategoryModel;
                // A category box can be left indeterminate by a click; that is treated as
                // unchecked so every member receives a definite value.
                if (!driverCategoryModel.bIsSelected.HasValue)
                {
                    driverCategoryModel.bIsSelected = false;
                }
                foreach (DriverItemModel oDriverItem in driverCategoryModel.Members)
                {
                    // Every member takes the category value, so a category click never leaves a
                    // partial selection inside that category.
                    oDriverItem.bIsSelected = driverCategoryModel.bIsSelected;
                }
                CalculateSelectedDriver();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowBackupDriverViewModel::SelectAllChildItems::", ex);
            }
        }

        /// <summary>
        /// Handler of an item check box; it derives the parent category state from all of its
        /// members.
        /// </summary>
        private void SelectSingleBackupItem(object sender)
        {
            try
            {
                DriverItemModel driverItemModel = sender as DriverItemModel;
                // An indeterminate item is treated as unchecked before the parent is recomputed.
                if (!driverItemModel.bIsSelected.HasValue)
                {
                    driverItemModel.bIsSelected = false;
                }
                DriverCategoryModel driverCategoryModel = driverItemModel.Parent as DriverCategoryModel;
                // The parent is checked only when every member is checked, and cleared only when
                // every member is clear; with 3 members and 2 checked it becomes indeterminate.
                if (driverCategoryModel.Members.All(c => c.bIsSelected.HasValue && c.bIsSelected.Value))
                {
                    driverCategoryModel.bIsSelected = true;
                }
                else if (driverCategoryModel.Members.All(c => c.bIsSelected.HasValue && !c.bIsSelected.Value))
                {
                    driverCategoryModel.bIsSelected = false;
                }
                else
                {
                    driverCategoryModel.bIsSelected = null;
                }
                CalculateSelectedDriver();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowBackupDriverViewModel::SelectSingleBackupItem::", ex);
            }
        }

        /// <summary>
        /// Derives the header "check all" state from the category boxes, then refreshes the item
        /// count and title.
        /// </summary>
        private void CalculateSelectedDriver()
        {
            try
            {
                // Convert.ToBoolean turns a null category value into false, so partly checked
                // categories do not count as checked.
                int intCheckedCategory = oBackupDriverModel.LsBackUpDrivers.Where(x => Convert.ToBoolean(x.bIsSelected)).Count();
                // With one partly checked category and all others clear, the count is 0 and the
                // header becomes unchecked rather than indeterminate.
                if (intCheckedCategory == 0)
                {
                    oBackupDriverModel.IsBackupCheckAll = false;
                }
                else if (intCheckedCategory == oBackupDriverModel.LsBackUpDrivers.Count())
                {
                    oBackupDriverModel.IsBackupCheckAll = true;
                }
                else
                {
                    oBackupDriverModel.IsBackupCheckAll = null;
                }
                CalculateSelectedItem();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowBackupDriverViewModel::CalculateSelectedDriver::", ex);
            }
        }

        /// <summary>
        /// Counts checked items across all categories and writes the title as selected count over
        /// total drivers.
        /// </summary>
        private void CalculateSelectedItem()
        {
            try
            {
                // Only items whose box is exactly true are counted; null and false are both left
                // out.
                intSelectedItems = oBackupDriverModel.LsBackUpDrivers.Sum(X => X.Members.Where(Y => Y.bIsSelected == true).Count());
                oBackupDriverModel.Title = string.Format(StringLoader.GetString("DriverBackupManagerTitle"), intSelectedItems, intTotalDrivers);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowBackupDriverViewModel::CalculateSelectedItem::", ex);
            }
        }

        #region Backup

        /// <summary>
        /// Lets the user pick a new backup folder with the Windows Forms folder dialog and saves it
        /// in the global driver settings.
        /// </summary>
        private void ChangeBackupFolder(object sender)
        {
            System.Windows.Forms.FolderBrowserDialog oFolderDial = null;
            try
            {
                oFolderDial = new System.Windows.Forms.FolderBrowserDialog();
                oFolderDial.Reset();
                // Browsing is rooted at My Computer, and the new-folder button is hidden, so only
                // an existing folder can be chosen.
                oFolderDial.RootFolder = Environment.SpecialFolder.MyComputer;
                oFolderDial.ShowNewFolderButton = false;
                System.Windows.Forms.DialogResult result = oFolderDial.ShowDialog();
                if (System.Windows.Forms.DialogResult.OK == result)
                {
                    // The setting changes only on OK; cancelling the dialog leaves the previous
                    // folder in place and shows no message.
                    GlobalObjects.GENERAL_SETTINGS.oDriverSetting.DriverBackupFolder = oFolderDial.SelectedPath;
                    cDialogNotifier.InformDialog(StringLoader.GetString("DLG_Title_Information"), StringLoader.GetString("OperationSuccess"), MessageDialogType.OK, null);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowBackupDriverViewModel::ChangeBackupFolder::", ex);
            }
            finally
            {
                oFolderDial = null;
            }
        }

        /// <summary>
        /// Asks for confirmation and, on Yes, requests cancellation of a backup that is running.
        /// </summary>
        private void CancelBackup(object sender)
        {
            try
            {
                var result = cDialogNotifier.InformDialog(StringLoader.GetString("DLG_Title_Question"), StringLoader.GetString("BackupCloseConfirmation"), MessageDialogType.YesNo, null);
                if (result == MessageDialogResult.Yes)
                {
                    if (driverBackup.IsBusy)
                    {
                        // CancelAsync only raises the worker's cancellation request; the backup
                        // stops only if the work running in DoWork checks for it.
                        CancelBackupAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowBackupDriverViewModel::CancelBackup::", ex);
            }
        }

        /// <summary>
        /// Returns the view to the driver list, but refuses while the worker is still busy.
        /// </summary>
        private void CloseBackup(object sender)
        {
            try
            {
                if (driverBackup.IsBusy)
                {
                    cDialogNotifier.InformDialog(StringLoader.GetString("DLG_Title_Information"), StringLoader.GetString("TaskRunning"), MessageDialogType.OK, null);
                }
                else
                {
                    oBackupDriverModel.IsBackupProcess = false;
                    oBackupDriverModel.BackupStatus = cEnumsAll.eDriverBackupStatus.Drivers;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowBackupDriverViewModel::CancelBackup::", ex);
            }
        }

        /// <summary>
        /// Returns the view to the driver list without checking the worker.
        /// </summary>
        private void FinishBackup(object sender)
        {
            try
            {
                oBackupDriverModel.IsBackupProcess = false;
                oBackupDriverModel.BackupStatus = cEnumsAll.eDriverBackupStatus.Drivers;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowBackupDriverViewModel::FinishBackup::", ex);
            }
        }

        /// <summary>
        /// Validates the backup target and then starts a backup of the checked drivers, showing a
        /// message and returning at the first failed check.
        /// </summary>
        private void StartBackup(object sender)
        {
            List<DriverInformation> SelectedDrivers = null;
            try
            {
                // Minimum free space passed to the disk check, in the units the variable name
                // states.
                UInt64 minFreeDiskSpaceMB = 600;

                // The folder from the settings must already exist; no folder is created here.
                if (!Directory.Exists(GlobalObjects.GENERAL_SETTINGS.oDriverSetting.DriverBackupFolder))
                {
                    cDialogNotifier.InformDialog(StringLoader.GetString("DLG_Title_Error"), StringLoader.GetString("LBL_FOLDER_NOT_EXIST"), MessageDialogType.OK, null);
                    return;
                }

                // Free space is checked on the root of the drive holding the backup folder.
                if (!NativeWin32Calls.IsMinDiskAvalaible(Directory.GetDirectoryRoot(GlobalObjects.GENERAL_SETTINGS.oDriverSetting.DriverBackupFolder), minFreeDiskSpaceMB))
                {
                    cDialogNotifier.InformDialog(StringLoader.GetString("DLG_Title_Error"), StringLoader.GetString("LowDiskSpace"), MessageDialogType.OK, null);
                    return;
                }

                // A member counts as selected only when its check box is true, matching the
                // title count.
                SelectedDrivers = new List<DriverInformation>(oBackupDriverModel.LsBackUpDrivers
                                                        .SelectMany<DriverCategoryModel, DriverItemModel>(d => d.Members)
                                                        .Where(c => c.bIsSelected == true)
                                                        .Select(x => x.Item));
                // With no item checked a hint is shown and no worker is created.
                if (SelectedDrivers.Count > 0)
                {
                    BackupSelectedDrivers(SelectedDrivers);
                }
                else
                {
                    cDialogNotifier.InformDialog(StringLoader.GetString("DLG_Title_Information"), StringLoader.GetString("PleaseSelectAtleastOne"), MessageDialogType.OK, null);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowBackupDriverViewModel::StartBackup::", ex);
            }
            finally
            {
                SelectedDrivers = null;
            }

        }

        /// <summary>
        /// Switches the view into its running state and starts a new worker with the chosen
        /// drivers.
        /// </summary>
        private void BackupSelectedDrivers(List<DriverInformation> driverInfoForBaceup)
        {
            try
            {
                // The model switches to the running view before the worker starts, so progress
                // updates have a visible target.
                oBackupDriverModel.IsBackupProcess = true;
                oBackupDriverModel.BackupStatus = cEnumsAll.eDriverBackupStatus.Started;
                CreateBackupWorker();
                // The list is passed as the worker argument and read back from
                // DoWorkEventArgs.Argument in driverBackup_DoWork.
                driverBackup.RunWorkerAsync(driverInfoForBaceup);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowBackupDriverViewModel::BackupSelectedDrivers::", ex);
            }
        }

        #region Background Worker
        /// <summary>
        /// Replaces any previous worker with a new one that supports cancellation and has its
        /// handlers attached.
        /// </summary>
        private void CreateBackupWorker()
        {
            try
            {
                // Disposing the old worker raises its Disposed event, which unhooks its handlers
                // and clears the field before the new worker is assigned.
                if (driverBackup != null)
                {
                    DisposeBackupWorker();
                }
                // The new worker is assigned only after the Disposed handler has run, so that
                // handler cannot clear the new instance.
                driverBackup = new BackgroundWorker();
                driverBackup.WorkerSupportsCancellation = true;
                driverBackup.DoWork += new DoWorkEventHandler(driverBackup_DoWork);
                driverBackup.RunWorkerCompleted += new RunWorkerCompletedEventHandler(driverBackup_RunWorkerCompleted);
                driverBackup.Disposed += new EventHandler(driverBackup_Disposed);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowBackupDriverViewModel::CreateBackupWorker::", ex);
            }
        }

        /// <summary>
        /// Disposes the current worker if one exists; the cleanup itself happens in
        /// driverBackup_Disposed.
        /// </summary>
        private void DisposeBackupWorker()
        {
            try
            {
                if (driverBackup != null)
                {
                    driverBackup.Dispose();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowBackupDriverViewModel::DisposeBackupWorker::", ex);
            }
        }

        #region driverBackup
        /// <summary>
        /// Current backup worker; it is null until the first backup and again after disposal, and
        /// CancelBackup and CloseBackup read its IsBusy state.
        /// </summary>
        BackgroundWorker driverBackup;

        /// <summary>
        /// Requests cancellation of the current worker when one exists.
        /// </summary>
        private void CancelBackupAsync()
        {
            try
            {
                if (driverBackup != null)
                {
                    driverBackup.CancelAsync();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowBackupDriverViewModel::CancelBackupAsync::", ex);
            }
        }

        /// <summary>
        /// Runs when the worker is disposed; it detaches the work and completion handlers and drops
        /// the reference to the worker.
        /// </summary>
        void driverBackup_Disposed(object sender, EventArgs e)
        {
            try
            {
                if (driverBackup != null)
                {
                    driverBackup.DoWork -= driverBackup_DoWork;
                    driverBackup.RunWorkerCompleted -= driverBackup_RunWorkerCompleted;
                }
                // Clearing the field lets CreateBackupWorker assign a new worker right after
                // disposal.
                driverBackup = null;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowBackupDriverViewModel::driverBackup_Disposed::", ex);
            }
        }

        /// <summary>
        /// Driver engine created in the constructor; it performs the backup and raises the progress
        /// and completion events handled below.
        /// </summary>
        DriverClassLibrary driverObj;
        /// <summary>
        /// Runs on the worker's background thread and hands the chosen drivers to the engine.
        /// </summary>
        void driverBackup_DoWork(object sender, DoWorkEventArgs e)
        {
            List<DriverInformation> oDriverInfo = null;
            try
            {
                // Marks the application busy for the duration of the backup; RunWorkerCompleted
                // clears it.
                GlobalObjects.APP_BUSY = true;
                oDriverInfo = (List<DriverInformation>)e.Argument;
                // The worker field is passed by reference together with the list, and false is
                // passed as the third argument.
                driverObj.BackupSelectedDrivers(ref driverBackup, oDriverInfo, false);
            }
            catch (Exception ex)
            {

                GlobalObjects.AppLogger.LogException("WindowBackupDriverViewModel::driverBackup_DoWork::", ex);
            }
            finally
            {
                oDriverInfo = null;
            }
        }

        /// <summary>
        /// Completion handler: it sets the refresh flag, clears the busy flag and moves the status
        /// to Finish whether the run ended normally, was cancelled or threw.
        /// </summary>
        void driverBackup_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Set on every completion, so the flag reports that a backup ran even if no driver
                // was saved.
                IsRefresh = true;
                GlobalObjects.APP_BUSY = false;
                oBackupDriverModel.BackupStatus = cEnumsAll.eDriverBackupStatus.Finish;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowBackupDriverViewModel::driverBackup_RunWorkerCompleted::", ex);
            }
        }

        /// <summary>
        /// Engine progress callback: it records the current driver and publishes a progress line on
        /// the UI thread.
        /// </summary>
        void DriverObj_BackupProgress(int intDoneCount, int intTotalCount, string CurrentDriver)
        {
            try
            {
                // Stored for the completion message, which otherwise has no driver name to show.
                strCurrentBackupFile = CurrentDriver;
                string strProgressText = string.Format("Driver: {0}/{1} [{2}] Task: Backing up driver", intDoneCount.ToString(), intTotalCount.ToString(), CurrentDriver);
                // The model update goes through the application dispatcher because the callback
                // can arrive off the UI thread; with 3, 10 and a driver name the line reads
                // "Driver: 3/10 [name] Task: Backing up driver".
                cUIThread.UIThread(Application.Current.Dispatcher, () => oBackupDriverModel.BackupStatusProgress = strProgressText);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowBackupDriverViewModel::DriverObj_BackupProgress::", ex);
            }
        }

        /// <summary>
        /// Engine completion callback: it writes the final status line and the summary counts to
        /// the model on the UI thread.
        /// </summary>
        void DriverObj_BackupComplete(int intTotalCount, string BackupDriverPAth, int intTotalSelectedDriverCount, int intTotalBackupDriver, bool StopInstall)
        {
            try
            {
                // The second number is the total of all drivers passed to init_oBackupDriverModel,
                // and the name is the last one reported by a progress event.
                string strFinalBackupStatus = string.Format("Driver: {0}/{1} [{2}] Task: Backup Complete", intTotalCount.ToString(), intTotalDrivers.ToString(), strCurrentBackupFile);
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    oBackupDriverModel.BackupStatusProgress = strFinalBackupStatus;
                    oBackupDriverModel.TotalDriverCount = intTotalDrivers;
                    oBackupDriverModel.DriverSelectedCount = intSelectedItems;
                    oBackupDriverModel.DriverBackupCount = intTotalBackupDriver;
                    // Set from the engine's selected-driver count first, then possibly replaced
                    // just below.
                    oBackupDriverModel.DriverFailedCount = intTotalSelectedDriverCount;
                    // Failed count starts as the engine's failure count and is replaced by the
                    // difference between items checked in this view and drivers actually backed up
                    // whenever the two differ; with 10 checked and 8 backed up it shows 2.
                    if(intSelectedItems != intTotalBackupDriver)
                    {
                        oBackupDriverModel.DriverFailedCount = intSelectedItems - intTotalBackupDriver;
                    }
                    
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowBackupDriverViewModel::DriverObj_BackupComplete::", ex);
            }
        }

        #endregion

        #endregion
        #endregion

        #endregion
    }
}
