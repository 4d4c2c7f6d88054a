/*
 * View model behind a driver-restore window: it lists saved driver backups as a three-level tree
 * of backup date, category and driver, runs a restore of the checked drivers on a
 * BackgroundWorker, and can count down to a reboot. LoadRestoreSettings builds the tree from every
 * backup.xml under the backup folder into oRestoreDriverModel, which the window binds to. The
 * check handlers keep one backup selected at a time and derive each parent's tri-state check from
 * its children. The start command collects the checked drivers and passes them to the worker,
 * which calls DriverClassLibrary.RestoreDriver; that library's progress and completion events
 * update the model through the application dispatcher. If completion reports that a reboot is
 * needed, a one-second WinForms timer counts down one minute and then forces the reboot unless the
 * user restarts now, cancels or closes the window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using JALVEMEX.Model.Common;
using JALVEMEX.Model.NG;
using JALVEMEX.UIClasses;
using JALVEMEX.ViewModel.Dialogs;
using JALVEMEX.ViewModel.Utils;
using BrileDor.Base;
using BrileDor.DriverEngine;
using BrileDor.Utility;
using Button = System.Windows.Controls.Button;
using Application = System.Windows.Application;

namespace JALVEMEX.ViewModel.NG
{
    public class WindowRestoreDriverViewModel
    {
        /// <summary>
        /// Same object as the oMBackupRestore field; the window's bindings read this model and the
        /// handlers below write status, counts and the tree into it.
        /// </summary>
        public WindowRestoreDriverModel oRestoreDriverModel
        {
            get => oMBackupRestore;
            set => oMBackupRestore = value;
        }

        /// <summary>
        /// Each command getter builds a new DelegateCommand on every read. The odd handler names
        /// are mapped here: StartRestoreCommand runs the restore, CancelRestoreCommand asks the
        /// worker to cancel, and FinishRestoreCommand and CloseRestoreCommand return the model to
        /// the driver list.
        /// </summary>
        public ICommand CloseThisCommand => new DelegateCommand(WindowClose_Click);
        public ICommand CheckAllCommand_RestoreTreeBrowser => new DelegateCommand(RestoreDates_IsChecked);
        public ICommand DeleteBacupCommand => new DelegateCommand(DeleteBackup_Click);
        public ICommand CheckAllCommand_RestoreCategory => new DelegateCommand(RestoreCategory_IsChecked);
        public ICommand CheckAllCommand_RestoreItems => new DelegateCommand(RestoreDriver_IsChecked);
        public ICommand StartRestoreCommand => new DelegateCommand(PagePostSysSoftware_Click);
        public ICommand CancelRestoreCommand => new DelegateCommand(PagePostBackupDriver_Click);
        public ICommand FinishRestoreCommand => new DelegateCommand(ContRestore_Click);
        public ICommand CloseRestoreCommand => new DelegateCommand(ContBackup_Click);
        public ICommand CancelRestartCommand => new DelegateCommand(CancelRestart);
        public ICommand RestartNowCommand => new DelegateCommand(RestartNow);

        #region Variable

        /// <summary>
        /// Set to true once a restore worker completes; nothing in this class reads it.
        /// </summary>
        public bool IsRefresh = false;
        string CurrentDriverProgress = "";
        /// <summary>
        /// TotalRestoreDriver counts drivers across all loaded backups and is refreshed on each
        /// load; TotalSelectedDriver is fixed when a restore starts and is used to work out the
        /// restored count on completion.
        /// </summary>
        int TotalRestoreDriver, TotalSelectedDriver;
        WindowRestoreDriverModel oMBackupRestore;
        BackgroundWorker bwRestoreDriver = null;
        DriverClassLibrary oBAL = null;
        /// <summary>
        /// Created only while a reboot countdown runs and set back to null whenever it is stopped,
        /// so a null value means no countdown is pending.
        /// </summary>
        System.Windows.Forms.Timer restartTimer = null;
        TimeSpan oSecond;
        TimeSpan restartCountDown;
        #endregion

        /// <summary>
        /// The tree is loaded before the driver library is created and its events are wired. Any
        /// exception is logged and the view model is still returned, possibly without a library.
        /// </summary>
        public WindowRestoreDriverViewModel()
        {
            try
            {
                IsRefresh = false;
                oRestoreDriverModel = new WindowRestoreDriverModel();
                LoadRestoreSettings();

                oBAL = new DriverClassLibrary();
                oBAL.StopInstall = false;
                oBAL.RestoreProgress += OBAL_RestoreProgress;
                oBAL.RestoreComplete += OBAL_RestoreComplete;

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Localization.RestoreDriver_LoadRestoreSettings_Fail, ex);
            }
        }

        /// <summary>
        /// The restart timer is cancelled first so that closing the window during a countdown does
        /// not lead to a later reboot. The parameter must be the Window itself; anything else is
        /// only logged and nothing closes.
        /// </summary>
        void WindowClose(object oCommandParameter)
        {
            try
            {
                CancelRestartTimer();
                if (oCommandParameter is Window)
                {
                    cUIThread.UIThread(Application.Current.Dispatcher, delegate { ((Window)oCommandParameter).Close(); });
                }
                else
                {
                    cDriverDALayer.Instance.LogDebugMessage(Localization.RestoreDriver_WindowClose_CurrentPaneNull);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Localization.RestoreDriver_WindowClose_Fail, ex);
            }
        }

        void WindowClose_Click(object oCommandParameter)
        {
            try
            {
                WindowClose(oCommandParameter);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Localization.RestoreDriver_WindowClose_Fail, ex);
            }
        }

        /// <summary>
        /// The button's Tag carries the backup folder path. The name shown in the confirmation is
        /// the text after the last backslash, so "...\Backup\Set1" shows "Set1"; a path with no
        /// backslash gives index -1 + 1 = 0 and shows the whole string.
        /// </summary>
        void DeleteBackup_Click(object oObject)
        {
            try
            {
                if (oObject is Button oButton)
                {
                    var strPath = oButton.Tag.ToString();

                    var strDeleteItem = strPath.Substring(strPath.LastIndexOf('\\') + 1);
                    if (MessageDialogResult.Yes == cDialogNotifier.InformDialog(StringLoader.GetString("AppMsgboxText_ConfDelBackup"), string.Format(StringLoader.GetString("AppRestBackup_ConfirmationMsgDel"), strDeleteItem), MessageDialogType.YesNo))
                    {
                        // Deletes the folder and everything in it. The tree is then rebuilt from
                        // disk through the dispatcher, so the deleted backup leaves the list.
                        Directory.Delete(strPath.ToString(), true);
                        cUIThread.UIThread(Application.Current.Dispatcher, _doRefresh);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Localization.DeleteBackup_Click_Fail, ex);
            }
        }

        /// <summary>
        /// Handles a click on a backup-date node. An indeterminate (null) state is treated as
        /// unchecked. Other backups are cleared first, then the date's value is pushed down to
        /// every category and every driver, so checking a date selects its whole backup.
        /// </summary>
        void RestoreDates_IsChecked(object oParameter)
        {
            try
            {
                if (oParameter is RestoreDriverDateModel oRestoreDriverItemsModel)
                {
                    if (!oRestoreDriverItemsModel.bIsSelected.HasValue)
                        oRestoreDriverItemsModel.bIsSelected = false;

                    UnselectOtherBackups(oRestoreDriverItemsModel);

                    foreach (var sCategoryItem in oRestoreDriverItemsModel.ParentMembers)
                    {
                        sCategoryItem.bIsSelected = oRestoreDriverItemsModel.bIsSelected.Value;
                        foreach (var sDriverItem in sCategoryItem.Members)
                            sDriverItem.bIsSelected = oRestoreDriverItemsModel.bIsSelected.Value;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Localization.RestoreBackup_SelectionChanged_Fail, ex);
            }
        }

        /// <summary>
        /// Handles a click on a category node. It clears other backups, copies the category's value
        /// to its drivers, then recomputes the date's tri-state: true when all categories are true,
        /// false when all are false, otherwise null. For example, categories [true, false] leave
        /// the date indeterminate.
        /// </summary>
        void RestoreCategory_IsChecked(object oParameter)
        {
            try
            {
                if (oParameter is RestoreDriverModel oCategoryItemsModel)
                {
                    if (!oCategoryItemsModel.bIsSelected.HasValue)
                        oCategoryItemsModel.bIsSelected = false;

                    // Parent is expected to be a RestoreDriverDateModel, because
                    // LoadRestoreSettings attaches every category to a date entry.
                    var parent = oCategoryItemsModel.Parent as RestoreDriverDateModel;
                    UnselectOtherBackups(parent);
                    foreach (var sDriverItem in oCategoryItemsModel.Members)
                        sDriverItem.bIsSelected = oCategoryItemsModel.bIsSelected.Value;

                    var data = oCategoryItemsModel.Parent as RestoreDriverDateModel;
                    data.bIsSelected = data.ParentMembers.All(c => c.bIsSelected == true) ? true : (data.ParentMembers.All(c => c.bIsSelected == false) ? false : (bool?)null);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Localization.RestoreCategory_SelectionChanged_Fail, ex);
            }
        }

        /// <summary>
        /// Handles a click on a single driver. The driver's own flag has already been changed by
        /// the binding, so this only recomputes the parents. With three drivers of which two are
        /// checked, the category becomes null. The date is then derived from its categories the
        /// same way. If the driver's category or date is missing, nothing changes.
        /// </summary>
        void RestoreDriver_IsChecked(object oParameter)
        {
            try
            {
                if (oParameter is DriverRestoreItemModel oDriverItemsModel)
                {
                    var parent = oDriverItemsModel.Parent as RestoreDriverModel;
                    if (parent != null)
                    {
                        var parent1 = parent.Parent as RestoreDriverDateModel;
                        if (parent1 != null)
                        {
                            UnselectOtherBackups(parent1);
                            var bvSelectedData = parent.Members.All(c => c.bIsSelected == true) ? true : (parent.Members.All(c => c.bIsSelected == false) ? false : (bool?)null);
                            parent.bIsSelected = bvSelectedData;
                            var data = parent.Parent as RestoreDriverDateModel;
                            data.bIsSelected = data.ParentMembers.All(c => c.bIsSelected == true) ? true : (data.ParentMembers.All(c => c.bIsSelected == false) ? false : (bool?)null);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Localization.RestoreDriver_SelectionChanged_Fail, ex);
            }
        }

        /// <summary>
        /// Keeps the selection inside a single backup. Every other backup that is checked or
        /// indeterminate is cleared down to its drivers. Backups are matched by their date string,
        /// so two backups with the same date string count as the current one and are left alone.
        /// </summary>
        void UnselectOtherBackups(RestoreDriverDateModel oCurrentBackup)
        {
            try
            {
                foreach (var sItem in oRestoreDriverModel.LsRestoreDrivers)
                {
                    if (sItem != null && sItem.strDriverBackupDate != oCurrentBackup.strDriverBackupDate &&
                        (sItem.bIsSelected == true || !sItem.bIsSelected.HasValue))
                    {
                        sItem.bIsSelected = false;
                        foreach (var sCategoryItem in sItem.ParentMembers)
                        {
                            if (sCategoryItem != null)
                            {
                                sCategoryItem.bIsSelected = false;
                                foreach (var sDriverItem in sCategoryItem.Members)
                                {
                                    if (sDriverItem != null)
                                        sDriverItem.bIsSelected = false;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Localization.RestoreBackup_SelectionChanged_Fail, ex);
            }
        }

        /// <summary>
        /// Starts a restore. It takes every category that is checked or indeterminate across all
        /// backups, then the checked drivers inside them. A category that is false is skipped; it
        /// has no checked drivers because of the rules above. The BackupDriver items are passed to
        /// the worker. With zero drivers only a notice is shown, and nothing runs unless the user
        /// confirms.
        /// </summary>
        void PagePostSysSoftware_Click(object oParameter)
        {
            List<BackupDriver> oAvailDriverPathsList = null;
            try
            {
                oAvailDriverPathsList = oRestoreDriverModel.LsRestoreDrivers.SelectMany(c => c.ParentMembers).Where(c => c.bIsSelected == true || !c.bIsSelected.HasValue).SelectMany(p => p.Members).Where(p => p.bIsSelected).Select(x => x.Item).ToList();
                TotalSelectedDriver = oAvailDriverPathsList.Count;

                if (TotalSelectedDriver > 0)
                {
                    if (MessageDialogResult.Yes == cDialogNotifier.InformDialog(Localization.Restore_AskToRestorePopupCaption, Localization.Restore_AskToRestorePopupMsg, MessageDialogType.YesNo))
                    {
                        // The model is switched into its restore state before the worker starts,
                        // and each click creates a new worker through InitializeBackgroundWorker.
                        oRestoreDriverModel.IsRestoreProcess = true;
                        oRestoreDriverModel.RestoreStatus = cEnumsAll.eDriverBackupStatus.Started;
                        InitializeBackgroundWorker();
                        bwRestoreDriver.RunWorkerAsync(oAvailDriverPathsList);
                    }
                }
                else
                {
                    cDialogNotifier.InformDialog(Localization.Restore_NoDriverMsgCaption, Localization.Restore_NoDriverErrMsg, MessageDialogType.OK);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Localization.Restore_PostPlatformSoftware_Fail, ex);
            }
            finally
            {
                oAvailDriverPathsList = null;
            }
        }

        /// <summary>
        /// This only asks the running worker to cancel through CancelAsync. It does not wait, and
        /// it does nothing when the user declines or no restore is running.
        /// </summary>
        void PagePostBackupDriver_Click(object oParameter)
        {
            try
            {
                if (MessageDialogResult.Yes == cDialogNotifier.InformDialog(Localization.RestoreDriver_CancelMsgCaption, Localization.RestoreDriver_CancelMsg, MessageDialogType.YesNo))
                {
                    if (bwRestoreDriver.IsBusy == true)
                    {
                        CancellationPending();
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Localization.Restore_PostBackupDriver_Fail, ex);
            }
        }

        /// <summary>
        /// Returns the model to the driver list without checking the worker, unlike
        /// ContBackup_Click below.
        /// </summary>
        void ContRestore_Click(object oParameter)
        {
            try
            {
                oRestoreDriverModel.IsRestoreProcess = false;
                oRestoreDriverModel.RestoreStatus = cEnumsAll.eDriverBackupStatus.Drivers;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Localization.ContRestore_Click_Fail, ex);
            }
        }

        /// <summary>
        /// Refuses to leave the restore view while the worker is busy and shows a notice instead,
        /// so a running restore can't be hidden from the user.
        /// </summary>
        void ContBackup_Click(object oParameter)
        {
            try
            {
                if (bwRestoreDriver.IsBusy)
                {
                    cDialogNotifier.InformDialog(Localization.Restore_PendingRestoreMsgCaption, Localization.Restore_PendingRestoreErrMsg, MessageDialogType.OK);
                }
                else
                {
                    oRestoreDriverModel.IsRestoreProcess = false;
                    oRestoreDriverModel.RestoreStatus = cEnumsAll.eDriverBackupStatus.Drivers;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Localization.ContBackup_Click_Fail, ex);
            }
        }

        /// <summary>
        /// Stops the countdown and then closes the window passed as the parameter. WindowClose
        /// stops the timer again, which does no harm because the timer is null by then.
        /// </summary>
        void CancelRestart(object oCommandParameter)
        {
            try
            {
                CancelRestartTimer();
                WindowClose(oCommandParameter);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Localization.RestoreDriver_CancelRestart, ex);
            }
        }
        void RestartNow(object oCommandParameter)
        {
            try
            {
                CancelRestartTimer();
                RestartNow();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Localization.RestoreDriver_RestartNow, ex);
            }
        }

        /// <summary>
        /// Rebuilds the tree from disk. It finds every backup.xml at any depth under
        /// "&lt;DriverBackupFolder&gt;\Backup" and deserializes each one. A file that fails to
        /// deserialize is skipped. If the folder does not exist, the existing collection is kept
        /// and only the counts below are recomputed.
        /// </summary>
        public void LoadRestoreSettings()
        {
            try
            {
                string strBackupLocation = GlobalObjects.GENERAL_SETTINGS.oDriverSetting.DriverBackupFolder + @"\Backup";

                if (Directory.Exists(strBackupLocation))
                {

                    // Replaced rather than cleared, so a reload from _doRefresh gives the bindings
                    // a new collection.
                    oRestoreDriverModel.LsRestoreDrivers = new ObservableCollection<RestoreDriverDateModel>();
                    var files = Directory.GetFiles(strBackupLocation, "backup.xml", SearchOption.AllDirectories);
                    foreach (var file in files)
                    {
                        Backup oBackup = new Backup();
                        if (GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML(ref oBackup, file))
                        {
                            // One category per distinct CatgryDesc. For example, drivers described
                            // Display, Display and Network give two categories, and the next step
                            // puts two members into Display.
                            var lsRestoreDriverModels =
                                new List<RestoreDriverModel>(
                                    oBackup.Drivers.DistinctBy(c => c.CatgryDesc)
                                        .Select(x => new RestoreDriverModel
                                        {
                                            strCategoryDesc = x.CatgryDesc,
                                            strCategoryGuid = x.ClassGUID,
                                            bIsSelected = false
                                        }));

                            // All is used here as a loop: the lambda always returns true, so every
                            // driver is visited and added under the category whose description
                            // matches, with a back-reference to that category.
                            oBackup.Drivers.All(x =>
                            {
                                var oCategoryItem =
                                    lsRestoreDriverModels.FirstOrDefault(y => y.strCategoryDesc == x.CatgryDesc);
                                if (oCategoryItem != null)
                                    oCategoryItem.Members.Add(new DriverRestoreItemModel
                                    {
                                        Item = x,
                                        Parent = oCategoryItem,
                                        bIsSelected = false
                                    });
                                return true;
                            });
                            // The date node stores the folder holding backup.xml. The categories
                            // are attached to it in the next step.
                            oRestoreDriverModel.LsRestoreDrivers.Add(new RestoreDriverDateModel
                            {
                                strDriverBackupDate = oBackup.BackupDate,
                                strFolderLocation = new FileInfo(file).DirectoryName
                            });
                            // Each category is attached to the first date entry whose date string
                            // equals this backup's date. If two files share a date string, the
                            // second file's categories go under the first entry and the second
                            // entry stays empty.
                            lsRestoreDriverModels.All(x =>
                            {
                                var item = oRestoreDriverModel.LsRestoreDrivers.Where(y => y.strDriverBackupDate == oBackup.BackupDate).FirstOrDefault();
                                if (item != null)
                                {
                                    x.Parent = item;
                                    item.ParentMembers.Add(x);
                                }
                                return true;
                            });
                        }
                    }
                }
                // Counts drivers across every backup, for example 3 in one backup and 5 in another
                // gives 8. A total of zero switches the model to its "no items" state.
                TotalRestoreDriver = oRestoreDriverModel.LsRestoreDrivers.Sum(X => X.ParentMembers.Sum(Y => Y.Members.Count()));
                if (TotalRestoreDriver > 0)
                    oRestoreDriverModel.IsNoItemFound = false;
                else
                    oRestoreDriverModel.IsNoItemFound = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Localization.RestoreDriver_LoadRestoreSettings_Fail, ex);
            }
        }

        #region Restore driver using background worker
        /// <summary>
        /// Any earlier worker is disposed first. Its Disposed handler nulls the field, and then a
        /// new cancellable worker is assigned with fresh DoWork and RunWorkerCompleted handlers.
        /// </summary>
        void InitializeBackgroundWorker()
        {
            try
            {
                if (null != bwRestoreDriver)
                {
                    DisposeBackGroundWorker();
                }
                bwRestoreDriver = new BackgroundWorker();
                bwRestoreDriver.WorkerSupportsCancellation = true;
                bwRestoreDriver.DoWork += new DoWorkEventHandler(bwRestoreDriver_DoWork);
                bwRestoreDriver.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwRestoreDriver_RunWorkerCompleted);
                bwRestoreDriver.Disposed += bwRestoreDriver_Disposed;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Localization.RestoreDriver_InitializeBackgroundWorker_Fail, ex);
            }
        }

        void DisposeBackGroundWorker()
        {
            try
            {
                if (null != bwRestoreDriver)
                {
                    bwRestoreDriver.Dispose();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Localization.RestoreDriver_DisposeBackGroundWorker_Fail, ex);
            }
        }

        void CancellationPending()
        {
            try
            {
                if (null != bwRestoreDriver)
                {
                    bwRestoreDriver.CancelAsync();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Localization.RestoreDriver_CancellationPending_Fail, ex);
            }
        }

        /// <summary>
        /// Raised by Dispose. It unhooks the work handlers and drops the field so that the old
        /// worker is not reused.
        /// </summary>
        void bwRestoreDriver_Disposed(object sender, EventArgs e)
        {
            try
            {
                if (null != bwRestoreDriver)
                {
                    bwRestoreDriver.DoWork -= new DoWorkEventHandler(bwRestoreDriver_DoWork);
                    bwRestoreDriver.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bwRestoreDriver_RunWorkerCompleted);
                }
                bwRestoreDriver = null;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Localization.RestoreDriver_DisposeBackGroundWorker_Fail, ex);
            }
        }

        /// <summary>
        /// Runs on the worker thread. It marks the application busy and hands the driver list and
        /// the worker field, passed by reference, to the library with a zero window handle.
        /// Exceptions are logged here, so completion still follows normally.
        /// </summary>
        void bwRestoreDriver_DoWork(object sender, DoWorkEventArgs e)
        {
            List<BackupDriver> oDriversPaths = null;
            try
            {
                GlobalObjects.APP_BUSY = true;
                oDriversPaths = (List<BackupDriver>)e.Argument;
                oBAL.RestoreDriver(ref bwRestoreDriver, IntPtr.Zero, oDriversPaths, false);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Localization.RestoreDriver_InitializeBackgroundWorker_Fail, ex);
            }
            finally
            {
                oDriversPaths = null;
            }
        }

        /// <summary>
        /// BackgroundWorker raises this on the context that called RunWorkerAsync. It clears the
        /// busy flag set in DoWork and moves the status to Finish, whether the restore succeeded,
        /// failed or was cancelled.
        /// </summary>
        void bwRestoreDriver_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                IsRefresh = true;
                GlobalObjects.APP_BUSY = false;
                oRestoreDriverModel.RestoreStatus = cEnumsAll.eDriverBackupStatus.Finish;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Localization.RestoreDriver_RunWorkerCompleted_Fail, ex);
            }
        }

        /// <summary>
        /// Raised by the driver library during the restore. The message is built on the calling
        /// thread, and only the model update goes through the dispatcher. For example, arguments 2,
        /// 5 and a driver name give "Installing 2 of 5 - &lt;name&gt;".
        /// </summary>
        void OBAL_RestoreProgress(int progressPercentage, int totalPercentage, string currentDriverProgress)
        {
            try
            {
                CurrentDriverProgress = currentDriverProgress;
                var sbMsg =  $"Installing {progressPercentage} of {totalPercentage} - {currentDriverProgress}";
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    oRestoreDriverModel.RestoreStatusProgress = sbMsg;
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Localization.RestoreDriver_ProgressChanged_Fail, ex);
            }
        }

        /// <summary>
        /// The restored count is the number selected at start minus the failures. For example, 10
        /// selected with 2 failed shows "Installed 2 error(s) out of &lt;TotalDrivers&gt; Drivers -
        /// Total Drivers Restored: 8". The summary counts and the restart flag are all set inside
        /// the dispatcher delegate.
        /// </summary>
        void OBAL_RestoreComplete(int TotalDrivers, bool IsRebootRequired, int FailedCount)
        {
            try
            {
                string status = $"Installed {FailedCount} error(s) out of {TotalDrivers} Drivers - " +
                                $"Total Drivers Restored: {this.TotalSelectedDriver - FailedCount}";

                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    oRestoreDriverModel.RestoreStatusProgress = status;

                    oRestoreDriverModel.TotalDriverCount = this.TotalRestoreDriver;
                    oRestoreDriverModel.DriverSelectedCount = this.TotalSelectedDriver;
                    oRestoreDriverModel.DriverRestoreCount = this.TotalSelectedDriver - FailedCount;
                    oRestoreDriverModel.DriverFailedCount = FailedCount;
                    if (IsRebootRequired)
                    {
                        oRestoreDriverModel.IsRestartRequired = true;
                        // The timer is started inside the dispatcher delegate, so the WinForms
                        // timer belongs to the UI thread and ticks there.
                        StartRestartTimer();
                    }
                    else
                    {
                        oRestoreDriverModel.IsRestartRequired = false;
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Localization.RestoreDriver_RestoreComplete_Fail, ex);
            }
        }
        #endregion 

        /// <summary>
        /// Each tick takes one second off the countdown and shows it as minutes:seconds without
        /// padding, so 60 s becomes "0:59". The tick that takes it to zero shows "0:0". The next
        /// tick finds it at zero, tears the timer down and reboots, about 61 seconds after the
        /// start.
        /// </summary>
        void restartTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (restartCountDown > TimeSpan.Zero)
                {
                    restartCountDown = restartCountDown.Subtract(TimeSpan.FromSeconds(1));
                    oRestoreDriverModel.RestartNow = string.Format(StringLoader.GetString("Restart_DueInCaption"), $"{restartCountDown.Minutes}:{restartCountDown.Seconds}");
                }
                else
                {
                    if (restartTimer != null)
                    {
                        restartTimer.Enabled = false;
                        restartTimer.Tick -= restartTimer_Tick;
                        restartTimer.Dispose();
                        restartTimer = null;
                    }
                    RestartNow();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Localization.RestoreDriver_restartTimer_Tick, ex);
            }
        }

        /// <summary>
        /// Any earlier countdown is stopped first, so a repeated completion can't leave two timers
        /// running. The countdown starts at one minute.
        /// </summary>
        void StartRestartTimer()
        {
            try
            {
                CancelRestartTimer();
                oSecond = TimeSpan.FromSeconds(1);
                restartCountDown = TimeSpan.FromMinutes(1);
                restartTimer = new System.Windows.Forms.Timer();
                restartTimer.Tick += restartTimer_Tick;
                restartTimer.Interval = 1000; // 1 second
                restartTimer.Enabled = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Localization.RestoreDriver_StartRestartTimer_Fail, ex);
            }
        }

        /// <summary>
        /// The timer is stopped before rebooting, so a pending tick can't ask for a second reboot.
        /// </summary>
        void RestartNow()
        {
            try
            {
                CancelRestartTimer();
                UIGlobalObjects.ForceRebootSystem(true);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Localization.RestoreDriver_RestartNow_Fail, ex);
            }
        }

        /// <summary>
        /// Stops, unhooks and disposes the timer, then nulls it. Calling it again, or calling it
        /// when no countdown runs, does nothing.
        /// </summary>
        internal void CancelRestartTimer()
        {
            try
            {
                if (restartTimer != null)
                {
                    restartTimer.Enabled = false;
                    restartTimer.Tick -= restartTimer_Tick;
                    restartTimer.Dispose();
                    restartTimer = null;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Localization.RestoreDriver_CancelRestartTimer_Fail, ex);
            }
        }

        /// <summary>
        /// Called through the dispatcher after a backup folder is deleted, so the tree is rebuilt
        /// from what remains on disk.
        /// </summary>
        void _doRefresh()
        {
            LoadRestoreSettings();
        }
    }
}
