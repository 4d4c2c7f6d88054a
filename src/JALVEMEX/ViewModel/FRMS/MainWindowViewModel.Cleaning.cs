/*
 * Runs a cleaning pass on a background worker and turns the scanner's per-section callbacks into
 * progress for the cleaning screen. CleanWorker_DoWork picks the section from the worker argument,
 * marks the app busy, resets scanner and progress state, may create a restore point, then calls
 * ScanAll. CleanWorker_RunWorkerCompleted clears the busy state again. The registry, security and
 * disk handlers write counts, categories and the current path into the shared _cleanProgressArgs
 * and pass a step type to UpdateCleanProgress. CleanWorker_ScanWorker_Complete saves the results
 * and picks the next screen. Most handlers do nothing until DoWork has created _cleanProgressArgs.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Shell;
using System.Windows.Threading;

using Microsoft.Win32;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using TAFactory.IconPack;

using JALVEMEX.UIClasses;
using JALVEMEX.ViewModel;
using JALVEMEX.ViewModel.FRMS;
using JALVEMEX.ViewModel.UC;
using JALVEMEX.ViewModel.Utils;
using JALVEMEX.Views;
using JALVEMEX.Views.UC;

using BrileDor;
using BrileDor.Base;
using BrileDor.Settings;
using BrileDor.Upgrader;
using BrileDor.Utility;

namespace JALVEMEX.ViewModel.FRMS
{
    public partial class MainWindowViewModel : cBaseWindowModel
    {
        #region Cleaning...

        /// <summary>
        /// Runs on the worker thread. Exceptions are logged here and not rethrown, so the worker
        /// still finishes normally and RunWorkerCompleted still clears the busy state.
        /// </summary>
        private void CleanWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Falls back to All when the argument is null or not this enum type. For example,
                // a boxed int fails the type test and is ignored rather than cast.
                cEnumsAll.eFreeCleanSection oCleanSection = cEnumsAll.eFreeCleanSection.All;
                if (e.Argument != null && (e.Argument is cEnumsAll.eFreeCleanSection))
                {
                    oCleanSection = (cEnumsAll.eFreeCleanSection)e.Argument;
                }

                // The busy pair set here is reversed in CleanWorker_RunWorkerCompleted (APP_BUSY
                // false, SetIsBusyProperty(true)), so any change on one side must be mirrored on
                // the other.
                GlobalObjects.ISREBOOTCLEANINGREQUIRED = false;
                GlobalObjects.APP_BUSY = true;
                GlobalObjects.CURRENT_DISPATCHER.SetIsBusyProperty(false);
                cSoundManager.StopSystemSound();

                this.oMainScanner.ResetScanOptions();

                // A new args object each run means counts and paths from an earlier run do not
                // carry over. Its creation also lets the handlers below get past their null
                // checks.
                this._cleanProgressArgs = new cProgressArgs();

                //reset values...
                this._cleaningViewModel.ResetStateCleanning();

                // The restore point is reported to the screen as a start step and a complete step
                // around the call, so the progress view shows this phase even though no items are
                // cleaned in it.
                if (GlobalObjects.GENERAL_SETTINGS.oDriverSetting.IsCreateSystemRestore)
                {
                    UpdateCleanProgress(eClProgType.SysRest_Start);
                    CreateSystemRestorePoint(false);
                    UpdateCleanProgress(eClProgType.SysRest_Complete);

                    // When the restore-point settings are to be opened, no cleaning happens in
                    // this run. The user is sent to the scan result overview instead, and
                    // ScanAll is reached only in the other two branches.
                    if (this.IsOpenSystemRestoreSetting() == true)
                    {
                        // A failure to open the settings is only logged, and the scan result
                        // overview below still opens.
                        try
                        {
                            BrileDor.Base.SysRestore.OpenMSSetting();
                        }
                        catch (Exception err)
                        {
                            GlobalObjects.AppLogger.LogException("Problem On OpenSystemRestoreSetting in CleanWorker_DoWork", err);
                        }

                        //open scan result summary screen
                        MainScreenOpener(cEnumsAll.eMainScreen.ScanResult, JALVEMEX.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview,
                                     false, null, false);
                    }
                    else
                    {
                        // The restore point has been made and settings are not being opened, so
                        // cleaning of the chosen section goes ahead on this worker thread.
                        oMainScanner.ScanAll(oCleanSection);
                    }
                }
                else
                {
                    oMainScanner.ScanAll(oCleanSection);
                }

            }
            catch (Exception err)
            {
                GlobalObjects.AppLogger.LogException("Problem On CleanWorker_DoWork in cMainWindowViewModel", err);
            }
        }

        /// <summary>
        /// FlushMemory sits in finally, so it runs even if resetting the busy flags throws.
        /// </summary>
        private void CleanWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                GlobalObjects.APP_BUSY = false;
                GlobalObjects.CURRENT_DISPATCHER.SetIsBusyProperty(true);
            }
            catch (Exception err)
            {
                GlobalObjects.AppLogger.LogException("Problem On CleanWorker_RunWorkerCompleted in cMainWindowViewModel", err);
            }
            finally
            {
                MemoryManagement.FlushMemory();
            }
        }

        /// <summary>
        /// Called when a new section starts. It zeroes the per-section progress value and path so
        /// the new section starts at 0 with no stale path shown. The section count argument is not
        /// used in the calculation.
        /// </summary>
        private void cMainScanner_OnCleanSectionStart(int nSectionCount)
        {
            try
            {
                if (_cleanProgressArgs == null)
                    return;

                this._cleanProgressArgs.CurrentProgressValue = 0;
                this._cleanProgressArgs.CurrentScanPath = string.Empty;

                // The refresh is marshalled to the application dispatcher because this handler can
                // be reached from the worker thread, and the refresh must touch screen state on
                // the UI thread.
                cUIThread.UIThread(Application.Current.Dispatcher, new Action(RefreshCleaningProgress));
            }
            catch (Exception err)
            {
                GlobalObjects.AppLogger.LogException("Problem On cMainScanner_OnCleanSectionStart", err);
            }
        }

        #endregion

        #region Reg Clean...

        /// <summary>
        /// Sets the registry total and restarts the current count at 0. For example, a total of 40
        /// followed by a progress call with 10 leaves the args at 10 of 40.
        /// </summary>
        private void cMainScanner_OnRegCleanStart(int nTotalCount)
        {
            try
            {
                if (_cleanProgressArgs == null)
                    return;

                this._cleanProgressArgs.RegTotaltValue = nTotalCount;
                this._cleanProgressArgs.RegCurrentValue = 0;

                UpdateCleanProgress(eClProgType.RegClean_Start);
            }
            catch (Exception err)
            {
                GlobalObjects.AppLogger.LogException("Problem On cMainScanner_OnRegCleanStart", err);
            }
        }

        private void cMainScanner_OnRegCleanProgress(int nCurrentCount, ScanResult oScanResult)
        {
            try
            {
                if (_cleanProgressArgs == null)
                    return;

                // The count comes straight from the scanner and is not incremented here, so a
                // repeated count is shown unchanged.
                this._cleanProgressArgs.RegCurrentValue = nCurrentCount;

                this._cleanProgressArgs.ScanSubSection = oScanResult.SubCategory;
                // Main and super categories are looked up from the item's subcategory on every
                // item, so the screen's section labels follow the item being cleaned.
                this._cleanProgressArgs.MainScanSection = oMainScanner.GetMainCategoryfomSubCategory(oScanResult.SubCategory);
                this._cleanProgressArgs.SuperScanSection = oMainScanner.GetSuperCategoryfomSubCategory(oScanResult.SubCategory);

                // Builds a registry-style path from root, key and value. For example, root "A",
                // key "B\C" and value "D" give "A\B\C\D".
                this._cleanProgressArgs.CurrentScanPath = string.Format(@"{0}\{1}\{2}", oScanResult.Root.ToString(), oScanResult.Key, oScanResult.Value);

                UpdateCleanProgress(eClProgType.RegClean_Progress);
            }
            catch (Exception err)
            {
                GlobalObjects.AppLogger.LogException("Problem On cMainScanner_OnRegCleanProgress", err);
            }
        }

        void cMainScanner_OnRegCleanComplete(bool br)
        {
            try
            {
                if (_cleanProgressArgs == null)
                    return;

                UpdateCleanProgress(eClProgType.RegClean_Complete);
            }
            catch (Exception err)
            {
                GlobalObjects.AppLogger.LogException("Problem On cMainScanner_OnRegCleanComplete", err);
            }
        }

        #endregion

        #region Security Clean...

        /// <summary>
        /// Only the total is set here. Unlike the registry start, the current count is not reset,
        /// so it keeps its previous value until the first progress call.
        /// </summary>
        private void cMainScanner_OnSecCleanStart(bool br, int nTotalCount)
        {
            try
            {
                if (_cleanProgressArgs == null)
                    return;

                this._cleanProgressArgs.SecurityTotalValue = nTotalCount;

                UpdateCleanProgress(eClProgType.SecClean_Start);
            }
            catch (Exception err)
            {
                GlobalObjects.AppLogger.LogException("Problem On cMainScanner_OnSecCleanStart", err);
            }
        }

        private void cMainScanner_OnSecCleanProgress(int nCurrentCount, ScanResult oScanResult)
        {
            try
            {
                if (_cleanProgressArgs == null)
                    return;

                this._cleanProgressArgs.SecurityCurrentValue = nCurrentCount;

                // Security progress also drives CurrentProgressValue, which OnCleanSectionStart
                // zeroes at each new section.
                this._cleanProgressArgs.CurrentProgressValue = nCurrentCount;
                this._cleanProgressArgs.ScanSubSection = oScanResult.SubCategory;
                this._cleanProgressArgs.MainScanSection = oMainScanner.GetMainCategoryfomSubCategory(oScanResult.SubCategory);
                this._cleanProgressArgs.SuperScanSection = oMainScanner.GetSuperCategoryfomSubCategory(oScanResult.SubCategory);

                // Path format depends on the subcategory: the six listed file-type subcategories
                // show FullPath, while software and registry items use the root\key\value form.
                // Any other subcategory leaves CurrentScanPath as it was for the previous item.
                switch (oScanResult.SubCategory)
                {
                    case eSubTypes.Sec_File_Folders:
                    case eSubTypes.Sec_Services:
                    case eSubTypes.Sec_Startup:
                    case eSubTypes.Sec_IE:
                    case eSubTypes.Sec_FF:
                    case eSubTypes.Sec_GC:
                        this._cleanProgressArgs.CurrentScanPath = string.Format(@"{0}", oScanResult.FullPath);
                        break;

                    case eSubTypes.Sec_Softwares:
                    case eSubTypes.Sec_Registry:
                        this._cleanProgressArgs.CurrentScanPath = string.Format(@"{0}\{1}\{2}", oScanResult.Root.ToString(), oScanResult.Key, oScanResult.Value);
                        break;
                }

                UpdateCleanProgress(eClProgType.SecClean_Progress);
            }
            catch (Exception err)
            {
                GlobalObjects.AppLogger.LogException("Problem On cMainScanner_OnSecCleanProgress", err);
            }
        }

        void cMainScanner_OnSecCleanComplete(bool br)
        {
            try
            {
                UpdateCleanProgress(eClProgType.SecClean_Complete);
            }
            catch (Exception err)
            {
                GlobalObjects.AppLogger.LogException("Problem On cMainScanner_OnSecCleanComplete", err);
            }
        }
        #endregion

        #region Disk Clean...

        /// <summary>
        /// No try/catch here, so an exception from UpdateCleanProgress reaches the caller. Only the
        /// byte size is reset; the item count is rebuilt from the view-model totals on each
        /// progress call.
        /// </summary>
        private void cMainScanner_OnDiskCleanStart(bool br, long TotalSize)
        {
            if (this._cleanProgressArgs != null)
            {
                this._cleanProgressArgs.JunkTotaltSize = TotalSize;

                this._cleanProgressArgs.JunkCurrentSize = 0;

                UpdateCleanProgress(eClProgType.DiskClean_Start);
            }
        }

        private void cMainScanner_OnDiskCleanProgress(int nCurrentCount, ScanResult oScanResult)
        {
            try
            {
                if (this._cleanProgressArgs != null)
                {
                    this._cleanProgressArgs.ScanSubSection = oScanResult.SubCategory;
                    this._cleanProgressArgs.MainScanSection = oMainScanner.GetMainCategoryfomSubCategory(oScanResult.SubCategory);
                    this._cleanProgressArgs.SuperScanSection = oMainScanner.GetSuperCategoryfomSubCategory(oScanResult.SubCategory);

                    // An item counts as junk when JunkFoundItem is set and otherwise as privacy.
                    // If both are null, the privacy access throws, the error is logged, and this
                    // item's progress is not reported.
                    if (oScanResult.JunkFoundItem != null)
                    {
                        this._cleanProgressArgs.CurrentScanPath = oScanResult.JunkFoundItem.FileDetails;

                        // Running totals live on _cleaningViewModel, which ResetStateCleanning
                        // clears at the start of DoWork. TotalItem is cast to int before it is
                        // added.
                        _cleaningViewModel.JunkValue += (int)oScanResult.JunkFoundItem.TotalItem;
                        _cleaningViewModel.JunkSize += oScanResult.JunkFoundItem.FileSize;
                    }
                    else
                    {
                        this._cleanProgressArgs.CurrentScanPath = oScanResult.PrivacyFoundItem.FileDetails;

                        _cleaningViewModel.PrivValue += (int)oScanResult.PrivacyFoundItem.TotalItem;
                        _cleaningViewModel.PrivSize += oScanResult.PrivacyFoundItem.FileSize;
                    }

                    // The bar shows junk and privacy combined. For example, junk 5 items of 2000
                    // bytes plus privacy 3 items of 500 bytes gives 8 items and 2500 bytes.
                    this._cleanProgressArgs.JunkCurrentValue = _cleaningViewModel.JunkValue + _cleaningViewModel.PrivValue;
                    this._cleanProgressArgs.JunkCurrentSize = _cleaningViewModel.JunkSize + _cleaningViewModel.PrivSize;

                    UpdateCleanProgress(eClProgType.DiskClean_Progress);
                }
            }
            catch (Exception err)
            {
                GlobalObjects.AppLogger.LogException("Problem On cMainScanner_OnDiskCleanProgress", err);
            }
        }

        void cMainScanner_OnDiskCleanComplete(bool br)
        {
            UpdateCleanProgress(eClProgType.DiskClean_Complete);
        }
        #endregion

        #region End 02 Scanning...

        /// <summary>
        /// Runs after the scanner finishes. Any exception is logged, and no further screen is
        /// opened from this method.
        /// </summary>
        private void CleanWorker_ScanWorker_Complete(bool br)
        {
            cLastScanSettings oLastScanSet = null;
            try
            {
                // Results are saved and loaded back before the last-scan details are read below.
                SaveLastScanResults(false, false);

                LoadLastScanResults();

                oLastScanSet = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();

                // The recent clean type is recorded as All whatever section DoWork was given.
                oLastScanSet.RecentCleanType = cEnumsAll.eFreeCleanSection.All;

                SetSelectedPanelAfterScanning();

                // Registered users go to the Finish screen when CleanStatus is CleanComplete, and
                // to Overview otherwise.
                if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered)
                {
                    if (oLastScanSet.CleanStatus == cEnumsAll.eCleanStatus.CleanComplete)
                    {
                        //open clean complete screen
                        MainScreenOpener(cEnumsAll.eMainScreen.Finish, JALVEMEX.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview,
                                                          false, null, false);
                    }
                    else
                    {
                        //Display overview screen
                        MainScreenOpener(cEnumsAll.eMainScreen.Overview, JALVEMEX.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview,
                                                          false, null, false);
                    }
                }
                else//trail
                {
                    // This value is written for every trial completion, before the trial flow is
                    // checked.
                    GlobalObjects.SetCommonRegValue<int>(cAnalyticsKeys.DN_SHOW_APP_LIMIT, 1, RegistryValueKind.DWord); //after cleaning complete should display limit popup

                    // Only the ShowPricePlan flow opens anything here. Any other trial flow leaves
                    // the current screen as it is.
                    if (GlobalObjects.TrialCleanFlow == cEnumsAll.eTrialCleanFlow.ShowPricePlan)
                    {
                        // With errors remaining, the error details are refreshed and the purchase
                        // flow is opened. With a count of 0, the Overview screen opens instead.
                        if (oLastScanSet.TotalErrorCount > 0)
                        {
                            // SetSelectedPanelAfterScanning has already called SetErrorDetails
                            // without this null check. If _scanResultViewModel were null, that call would
                            // have been caught and logged there.
                            if (this._scanResultViewModel != null)
                            {
                                this._scanResultViewModel.SetErrorDetails(JALVEMEX.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview);
                            }

                            UIGlobalObjects.BuyNow("", null, eUtmContentType.Unknown, AppPurchasePlan.None);
                        }
                        else
                        {
                            MainScreenOpener(cEnumsAll.eMainScreen.Overview, JALVEMEX.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview,
                                                              false, null, false);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                GlobalObjects.AppLogger.LogException("Problem On CleanWorker_ScanWorker_Complete in cMainWindowViewModel", err);
            }
            finally
            {
                oLastScanSet = null;
            }
        }

        /// <summary>
        /// Clears the normal-scan selection, then refreshes error details for the Overview child
        /// screen. A failure is logged and the caller carries on, so the screen choice in
        /// CleanWorker_ScanWorker_Complete still happens.
        /// </summary>
        void SetSelectedPanelAfterScanning()
        {
            try
            {
                this._overviewViewModel.IsNormalScanSelected = false;

                this._scanResultViewModel.SetErrorDetails(JALVEMEX.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview);
            }
            catch (Exception err)
            {
                GlobalObjects.AppLogger.LogException("Problem On SetSelectedPanelAfterScanning in cMainWindowViewModel", err);
            }
        }
        #endregion
    }
}
