/*
 * Lists the system restore points reported by SysRestore.GetAppCreatedSystenRestorePoint and lets
 * the user delete the checked ones or roll back to a single checked one, asking for confirmation
 * first. LoadRestoreInfo builds the list in oSystemRestoreModel, and both command handlers read
 * the IsSelected flags from the list it built last. RemoveRestore calls LoadRestoreInfo again once
 * its deletions are done, so the list shows the new state. Each handler catches and logs its
 * exceptions and does not rethrow them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using JALVEMEX.ViewModel.Dialogs;
using BrileDor.Base;
using System.Windows.Resources;
using BrileDor.Settings;
using JALVEMEX.UIClasses;
using JALVEMEX.ViewModel.Utils;
using JALVEMEX.Model;
using System.Security.Policy;
using System.Security;
using JALVEMEX.Model.NG;
using BrileDor.Utility;

namespace JALVEMEX.ViewModel.NG
{
    public class WindowSystemRestoreViewModel
    {
        #region Private Members
        #endregion

        #region Properties
        /// <summary>
        /// Model that holds the restore point list and the IsNoItemFound flag that the view binds
        /// to.
        /// </summary>
        private WindowSystemRestoreModel _oSystemRestoreModel;
        public WindowSystemRestoreModel oSystemRestoreModel
        {
            get { return this._oSystemRestoreModel; }
            set { _oSystemRestoreModel = value; }
        }
        /// <summary>
        /// Each read of a command property returns a new DelegateCommand that wraps the handler.
        /// </summary>
        public ICommand CloseThisCommand
        {
            get
            {
                return new DelegateCommand(CloseWindow);
            }
        }
        public ICommand RemoveRestoreCommand
        {
            get
            {
                return new DelegateCommand(RemoveRestore);
            }
        }
        public ICommand StartRestoreCommand
        {
            get
            {
                return new DelegateCommand(StartRestore);
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// The constructor only creates the model, so the list stays unloaded until LoadRestoreInfo
        /// is called.
        /// </summary>
        public WindowSystemRestoreViewModel()
        {
            try
            {
                oSystemRestoreModel = new WindowSystemRestoreModel();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowTraceCleanerViewModel.Constructor", ex);
            }
        }
        #endregion

        #region Methods
        internal void LoadRestoreInfo()
        {
            try
            {
                // Swaps in a new collection instead of editing the old one, so any earlier
                // IsSelected choices are lost on every reload.
                oSystemRestoreModel.LstSystemRestore = new ObservableCollection<SystemRestoreInfo>(SysRestore.GetAppCreatedSystenRestorePoint());
                // IsNoItemFound is true only when the list is empty: zero points gives true, and
                // three points gives false.
                if (oSystemRestoreModel.LstSystemRestore.Count > 0)
                {
                    oSystemRestoreModel.IsNoItemFound = false;
                }
                else
                {
                    oSystemRestoreModel.IsNoItemFound = true;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowTraceCleanerViewModel.UpdateTraceCleanerView", ex);
            }
        }
        /// <summary>
        /// Closes the window through the application dispatcher. Any other parameter is handed to
        /// cException.ThrowException, and whatever that throws is caught and logged, so nothing
        /// closes.
        /// </summary>
        void ClosePopup(object oCommandParameter)
        {
            try
            {
                if (oCommandParameter is System.Windows.Window)
                {
                    cUIThread.UIThread(Application.Current.Dispatcher, new Action(() => ((System.Windows.Window)oCommandParameter).Close()));
                }
                else
                {
                    cException.ThrowException(CommandParametersException.Code, CommandParametersException.Description);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowTraceCleanerViewModel.ClosePopup", ex);
            }
        }
        private void CloseWindow(object oCommandParameter)
        {
            try
            {
                // ClosePopup already logs its own failures, so this catch only handles what
                // escapes from it.
                ClosePopup(oCommandParameter);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowTraceCleanerViewModel.CloseWindow", ex);
            }
        }
        private void RemoveRestore(object oCommandParameter)
        {
            List<SystemRestoreInfo> oSelectedSysResoreList = null;
            try
            {
                // Copies the checked items into a separate list, so the loop below still works
                // after LoadRestoreInfo replaces the collection.
                oSelectedSysResoreList = new List<SystemRestoreInfo>(oSystemRestoreModel.LstSystemRestore.Where(X => X.IsSelected));
                if (oSelectedSysResoreList.Count > 0)
                {
                    // Nothing is removed unless the user answers Yes.
                    if (cDialogNotifier.InformDialog(StringLoader.GetString("RemoveAppCreatedRestore"), StringLoader.GetString("YesNoBtnContent_Option"), MessageDialogType.YesNo) == MessageDialogResult.Yes)
                    {
                        foreach (SystemRestoreInfo Restore in oSelectedSysResoreList)
                        {
                            // Each removal has its own try, so a failed point is logged and the
                            // remaining points are still attempted.
                            try
                            {
                                NativeWin32Calls.SRRemoveRestorePoint((int)Restore.SequenceNumber);
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException("WindowSystemRestoreViewModel.RemoveRestoreCommand", ex);
                            }
                        }
                        // Reloads after every removal has been attempted, whether or not it
                        // succeeded.
                        LoadRestoreInfo();
                    }
                }
                else
                {
                    // With nothing checked, the user is only told to select a point.
                    cDialogNotifier.InformDialog(StringLoader.GetString("WindowSystemRestoreTitle"), StringLoader.GetString("SelectAppCreatedRestoreToRemove"), MessageDialogType.OK);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowSystemRestoreViewModel.RemoveRestoreCommand", ex);
            }
            finally { oSelectedSysResoreList = null; }
        }
        private void StartRestore(object oCommandParameter)
        {
            List<SystemRestoreInfo> oSelectedSysResoreList = null;
            try
            {
                // Same snapshot of checked items as RemoveRestore uses.
                oSelectedSysResoreList = new List<SystemRestoreInfo>(oSystemRestoreModel.LstSystemRestore.Where(X => X.IsSelected));
                if (oSelectedSysResoreList.Count > 0)
                {
                    // A rollback needs exactly one point: with two checked, the user sees the
                    // OnlyOneSystemRestoreAllwd message and nothing is restored.
                    if (oSelectedSysResoreList.Count > 1)
                    {
                        cDialogNotifier.InformDialog(StringLoader.GetString("WindowSystemRestoreTitle"), StringLoader.GetString("OnlyOneSystemRestoreAllwd"), MessageDialogType.OK);
                    }
                    else
                    {
                        // Count is exactly 1 at this point, so this is the single checked item,
                        // and the null check skips it only if that element is null.
                        SystemRestoreInfo Restore = oSelectedSysResoreList.FirstOrDefault();
                        if (Restore != null)
                        {
                            if (MessageDialogResult.Yes == cDialogNotifier.InformDialog(StringLoader.GetString("StartRestoreTitle"),StringLoader.GetString("StartRestoreMsg"), MessageDialogType.YesNo))
                            {
                                // A false result from RestoreSystem shows the failure dialog,
                                // while a true result shows nothing here.
                                if (!SysRestore.RestoreSystem(Restore.SequenceNumber))
                                {
                                    cDialogNotifier.InformDialog(StringLoader.GetString("WindowSystemRestoreTitle"), StringLoader.GetString("RestoreFailed"), MessageDialogType.OK);
                                }
                            }
                        }
                    }
                }
                else
                {
                    cDialogNotifier.InformDialog(StringLoader.GetString("WindowSystemRestoreTitle"), StringLoader.GetString("SelectRestoreItemToRestore"), MessageDialogType.OK);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowSystemRestoreViewModel.StartRestoreCommand", ex);
            }
            finally { oSelectedSysResoreList = null; }
        }
        #endregion
    }
}
