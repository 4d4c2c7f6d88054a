/*
 * Turns a list of scan results into per-category summary rows for the invalid-registry results
 * screen, and passes the user's actions on that screen to whoever listens to its events.
 * LoadResult starts a fresh BackgroundWorker whose DoWork runs LoadInvalidRegistryResult off the
 * UI thread. That method filters and groups the results by SubCategory and adds one
 * InvalidRegistryResultItem per group to the model's lstResult through the application dispatcher.
 * The command properties bind buttons to private handlers, which do no cleaning or exporting
 * themselves: each raises one of the four events. The worker field is shared by loading,
 * cancellation and the back-navigation handler, which checks IsBusy and can cancel a running load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using JALVEMEX.Model.UC;
using JALVEMEX.ViewModel.Utils;
using BrileDor.Base;
using BrileDor.Utility;
using static BrileDor.Base.cEnumsAll;

namespace JALVEMEX.ViewModel.UC
{
    /// <summary>
    /// Holds the bound model and the single background worker; every public and private method
    /// catches its own exceptions and logs them under the InvalidRegistryResultViewModel module
    /// instead of rethrowing.
    /// </summary>
    public class InvalidRegistryResultViewModel
    {
        /// <summary>
        /// Signatures for the four outward events; each handler below checks its event for null
        /// before raising it, so having no subscriber is a no-op.
        /// </summary>
        public delegate void delBackToResult();
        public delegate void delFixAllIssues(Object oCommandParameter);
        /// <summary>
        /// nTotalItemCount receives the item's DelectedItems count; IsOnlyView is true from
        /// ViewDetail and false from FixManual.
        /// </summary>
        public delegate void delViewAndFix(eAppScanSection oAppScanSection, int nTotalItemCount, List<ScanResult> lstResult, bool IsOnlyView);
        public delegate void delExportLog(eAppScanSection oAppScanSection);

        /// <summary>
        /// Raised by BackToApplication after any running load has been asked to cancel and before
        /// the result list is cleared.
        /// </summary>
        public event delBackToResult eBackToResult;
        public event delExportLog eExportLog;
        public event delFixAllIssues eFixAllIssues;
        public event delViewAndFix eViewAndFix;

        /// <summary>
        /// Replaced on every LoadResult call; set to null only inside its own Disposed handler, and
        /// a new worker is assigned immediately after in AsyncLoad.
        /// </summary>
        private BackgroundWorker _APILoader;
        /// <summary>
        /// lstResult on this model is the BindingList the screen binds to; it is filled from the
        /// worker thread via the dispatcher and cleared on back navigation.
        /// </summary>
        private InvalidRegistryResultModel _oInvalidRegistryResultModel;
        public InvalidRegistryResultModel oInvalidRegistryResultModel
        {
            get { return _oInvalidRegistryResultModel; }
            set { _oInvalidRegistryResultModel = value; }
        }


        /// <summary>
        /// Creates the model and a first worker so that _APILoader is not null before the first
        /// LoadResult, for example when BackToApplication reads IsBusy.
        /// </summary>
        public InvalidRegistryResultViewModel()
        {
            try
            {
                oInvalidRegistryResultModel = new InvalidRegistryResultModel();

                // Cancellation support is needed because CancelProcessAsync calls CancelAsync,
                // which requires WorkerSupportsCancellation to be true.
                _APILoader = new BackgroundWorker();
                _APILoader.WorkerSupportsCancellation = true;
                _APILoader.DoWork += _APILoader_DoWork;
                _APILoader.RunWorkerCompleted += _APILoader_RunWorkerCompleted;
                // The Disposed handler unhooks DoWork and RunWorkerCompleted, so a worker
                // discarded by ResetAsync no longer calls back into this view model.
                _APILoader.Disposed += _APILoader_Disposed;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(eAppModules.InvalidRegistryResultViewModel.ToString(), ex);
            }
        }

        ///<summary>
        /// Apply Fix Now Command
        ///</summary>
        public ICommand StartCleanCommand
        {
            get
            {
                // Each read of the property builds a new DelegateCommand around the same handler,
                // so the command object is not kept between reads.
                return new DelegateCommand(StartClean);
            }
        }

        /// <summary>
        /// Command : View Detail
        /// </summary>
        public ICommand ViewDetailCommand
        {
            get
            {
                return new DelegateCommand(ViewDetail);
            }
        }

        /// <summary>
        /// Binds the per-row manual fix button; the row's InvalidRegistryResultItem is expected as
        /// the command parameter.
        /// </summary>
        public ICommand FixManualCommand
        {
            get
            {
                return new DelegateCommand(FixManual);
            }
        }

        ///<summary>
        /// Back To Application Command
        ///</summary>
        public ICommand BackToResultCommand
        {
            get
            {
                return new DelegateCommand(BackToApplication);
            }
        }

        ///<summary>
        ///Export Log file Command
        ///</summary>
        public ICommand ExportLogCommand
        {
            get
            {
                return new DelegateCommand(ExportLog);
            }
        }

        ///<summary>
        ///Async load api feed data
        ///</summary>        
        public void AsyncLoad()
        {
            // Run by LoadResult before each load: it throws away the previous worker and wires up
            // a new one the same way the constructor does.
            try
            {
                // Disposing raises Disposed, whose handler unhooks the events and sets _APILoader
                // to null before the new worker below is assigned.
                if (_APILoader != null)
                    ResetAsync();

                _APILoader = new BackgroundWorker();
                _APILoader.WorkerSupportsCancellation = true;
                _APILoader.DoWork += _APILoader_DoWork;
                _APILoader.RunWorkerCompleted += _APILoader_RunWorkerCompleted;
                _APILoader.Disposed += _APILoader_Disposed;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(eAppModules.InvalidRegistryResultViewModel.ToString(), ex);
            }
        }

        ///<summary>
        ///Reset Api Load Background worker
        ///</summary>
        public void ResetAsync()
        {
            try
            {
                // Dispose on a BackgroundWorker raises its Disposed event, which runs
                // _APILoader_Disposed on the calling thread.
                if (_APILoader != null)
                    _APILoader.Dispose();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(eAppModules.InvalidRegistryResultViewModel.ToString(), ex);
            }
        }

        ///<summary>
        ///Cancel Api Load Background worker
        ///</summary>
        public void CancelProcessAsync()
        {
            try
            {
                // CancelAsync only sets CancellationPending; the loop in LoadInvalidRegistryResult
                // checks that flag once per group and stops there, so rows already added stay in
                // the list.
                if (_APILoader != null)
                    _APILoader.CancelAsync();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(eAppModules.InvalidRegistryResultViewModel.ToString(), ex);
            }
        }

        ///<summary>
        ///Backgroundwork dispose event
        ///</summary>
        private void _APILoader_Disposed(object sender, EventArgs e)
        {
            try
            {
                // Only DoWork and RunWorkerCompleted are removed here; the worker itself is
                // dropped by clearing the field.
                _APILoader.DoWork -= _APILoader_DoWork;
                _APILoader.RunWorkerCompleted -= _APILoader_RunWorkerCompleted;
                _APILoader = null;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(eAppModules.InvalidRegistryResultViewModel.ToString(), ex);
            }
        }

        ///<summary>
        ///Do work by background worker thread
        ///</summary>
        private void _APILoader_DoWork(object sender, DoWorkEventArgs e)
        {
            List<ScanResult> InvalidRegistryScanResult = null;
            try
            {
                // A null argument or any other type fails this test, so DoWork ends without
                // touching the model.
                if (e.Argument is List<ScanResult>)
                {
                    InvalidRegistryScanResult = (List<ScanResult>)e.Argument;
                    LoadInvalidRegistryResult(InvalidRegistryScanResult);
                    
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(eAppModules.InvalidRegistryResultViewModel.ToString(), ex);
            }
        }

        ///<summary>
        ///Backgroundworker worker completed event
        ///</summary>
        private void _APILoader_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs after DoWork returns, whether or not the load was cancelled, and requests a
            // memory flush.
            try
            {
                //Release Memory
                MemoryManagement.FlushMemory();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(eAppModules.InvalidRegistryResultViewModel.ToString(), ex);
            }
        }

        ///<summary>
        /// Load Invalid Registry Result
        ///</summary>
        ///<param name="lstScanResult"></param>
        private void LoadInvalidRegistryResult(List<ScanResult> lstScanResult)
        {
            try
            {
                // These two model values are refreshed on every load, before any rows are built.
                oInvalidRegistryResultModel.IsTrialVersion = GlobalObjects.IsShowManualCleanContent();
                oInvalidRegistryResultModel.FixItemsNow = StringLoader.GetString("strFixItemsNow");

                // When a list already exists it is replaced by a new empty BindingList instead of
                // being cleared, so rows from an earlier load do not carry over.
                if (_oInvalidRegistryResultModel.lstResult != null)
                    _oInvalidRegistryResultModel.lstResult = new BindingList<InvalidRegistryResultItem>();

                // Only results where IsNoDetectedItems is true are kept, grouped by SubCategory
                // with the largest group first. For example, 5 results in one subcategory and 2 in
                // another give two rows, the 5-item row first.
                foreach (var group in (from X in lstScanResult where (IsNoDetectedItems(X)) group X by X.SubCategory into G orderby G.Count() descending select G))
                {
                    List<ScanResult> regfindings = null;
                    try
                    {
                        // The group is copied into a list so that its Count and first element can
                        // be read and the items passed on as a separate list.
                        regfindings = new List<ScanResult>(group.ToList());
                        if (regfindings.Count > 0)
                        {
                            ScanResult oScanResult = null;
                            try
                            {
                                oScanResult = regfindings.FirstOrDefault();
                                string strCategoryTitle = StringLoader.GetString(EnumHelper.TitleOf(oScanResult.SubCategory));
                                // Checked once per group, before its row is built; break leaves
                                // the whole foreach, so later groups are skipped.
                                if (_APILoader.CancellationPending)
                                    break;

                                // Every branch builds the row with the same fields: the localized
                                // title, the icon for the subcategory, the group size as
                                // DelectedItems and a copy of the group's results.
                                switch (oScanResult.SubCategory)
                                {
                                    case eSubTypes.Sec_File_Folders:
                                    case eSubTypes.Sec_Services:
                                    case eSubTypes.Sec_FF:
                                    case eSubTypes.Sec_GC:
                                        try
                                        {
                                            var oInvalidRegistryResultItem = new InvalidRegistryResultItem()
                                            {
                                                IsItemDetected = true,
                                                eDetectionSubType = oScanResult.SubCategory,
                                                CategoryName = strCategoryTitle,
                                                CategoryImage = cUIConverters.GetCategoryIconFromSubCategory(oScanResult.SubCategory),
                                                DelectedItems = regfindings.Count,
                                                lstCategoriesResult = new List<ScanResult>(regfindings)
                                            };

                                            // The BindingList is bound to the UI, so the add is
                                            // passed with the application dispatcher to
                                            // cUIThread.UIThread instead of being done directly on
                                            // the worker thread.
                                            cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, new Action(() =>
                                                {
                                                    oInvalidRegistryResultModel.lstResult.Add(oInvalidRegistryResultItem);
                                                }
                                            ));
                                        }
                                        catch (Exception ex)
                                        {
                                            GlobalObjects.AppLogger.LogException(eAppModules.InvalidRegistryResultViewModel.ToString(), ex);
                                        }
                                        break;
                                    case eSubTypes.Sec_Startup:
                                        try
                                        {
                                            var oInvalidRegistryResultItem = new InvalidRegistryResultItem()
                                            {
                                                IsItemDetected = true,
                                                eDetectionSubType = oScanResult.SubCategory,
                                                CategoryName = strCategoryTitle,
                                                CategoryImage = cUIConverters.GetCategoryIconFromSubCategory(oScanResult.SubCategory),
                                                DelectedItems = regfindings.Count,
                                                lstCategoriesResult = new List<ScanResult>(regfindings)
                                            };

                                            cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, new Action(() =>
                                                {
                                                    oInvalidRegistryResultModel.lstResult.Add(oInvalidRegistryResultItem);
                                                }
                                            ));
                                        }
                                        catch (Exception ex)
                                        {
                                            GlobalObjects.AppLogger.LogException(eAppModules.InvalidRegistryResultViewModel.ToString(), ex);
                                        }
                                        break;

                                    // Subcategories not named in the cases above get their row
                                    // here.
                                    default:
                                        try
                                        {
                                            InvalidRegistryResultItem oInvalidRegistryResultItem = new InvalidRegistryResultItem()
                                            {
                                                IsItemDetected = true,
                                                eDetectionSubType = oScanResult.SubCategory,
                                                CategoryName = strCategoryTitle,
                                                CategoryImage = cUIConverters.GetCategoryIconFromSubCategory(oScanResult.SubCategory),
                                                DelectedItems = regfindings.Count,
                                                lstCategoriesResult = new List<ScanResult>(regfindings)
                                            };

                                            cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, new Action(() =>
                                                {
                                                    oInvalidRegistryResultModel.lstResult.Add(oInvalidRegistryResultItem);
                                                }
                                            ));
                                        }
                                        catch (Exception ex)
                                        {
                                            GlobalObjects.AppLogger.LogException(eAppModules.InvalidRegistryResultViewModel.ToString(), ex);
                                        }
                                        break;
                                }
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException(eAppModules.InvalidRegistryResultViewModel.ToString(), ex);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException(eAppModules.InvalidRegistryResultViewModel.ToString(), ex);
                    }
                }

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(eAppModules.InvalidRegistryResultViewModel.ToString(), ex);
            }
        }

        /// <summary>
        /// Returns true only when all four found-item references on the result are null; if reading
        /// them throws, for example on a null result, the exception is logged and false is
        /// returned, which drops that result from the grouping.
        /// </summary>
        private bool IsNoDetectedItems(ScanResult oScanResult)
        {
            bool IsNoDetectedItems = false;
            try
            {
                // A result that has any of these four set does not pass the filter in
                // LoadInvalidRegistryResult.
                if (oScanResult.oSecurityScanResult == null && oScanResult.DriverFoundItem == null && oScanResult.JunkFoundItem == null && oScanResult.PrivacyFoundItem == null)
                {
                    IsNoDetectedItems = true;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(eAppModules.InvalidRegistryResultViewModel.ToString(), ex);
            }
            return IsNoDetectedItems;
        }

        ///<summary>
        /// Load Result
        ///</summary>
        ///<param name="lstScanResult"></param>
        public void LoadResult(List<ScanResult> lstScanResult)
        {
            try
            {
                // AsyncLoad must run first: it replaces the old worker, so RunWorkerAsync below is
                // called on a worker that is not already running.
                AsyncLoad();
                // The list is passed as the DoWork argument and reaches LoadInvalidRegistryResult
                // on the worker thread; this call returns before any rows are added.
                _APILoader.RunWorkerAsync(lstScanResult);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(eAppModules.InvalidRegistryResultViewModel.ToString(), ex);
            }
        }

        /// <summary>
        /// Start clean command handler
        /// </summary>
        /// <param name="oCommandParameter"></param>
        private void StartClean(object oCommandParameter)
        {
            try
            {
                // The command parameter is forwarded unchanged to the listener.
                if (eFixAllIssues != null)
                    eFixAllIssues(oCommandParameter);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(eAppModules.InvalidRegistryResultViewModel.ToString(), ex);
            }
        }

        /// <summary>
        /// Back To Application command handler
        /// </summary>
        /// <param name="oCommandParameter"></param>
        private void BackToApplication(object oCommandParameter)
        {
            try
            {
                // IsBusy is true while DoWork runs; the cancel request only stops the loop at its
                // next group check.
                if (_APILoader.IsBusy)
                    CancelProcessAsync();

                if (eBackToResult != null)
                    eBackToResult();

                // The clear goes through the dispatcher, the same path used for the adds, so the
                // bound list changes on the UI thread.
                cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, new Action(() =>
                {
                    oInvalidRegistryResultModel.lstResult.Clear();
                }
            ));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(eAppModules.InvalidRegistryResultViewModel.ToString(), ex);
            }
            finally
            {
                // In finally, so the flush runs even if raising the event or clearing the list
                // throws.
                MemoryManagement.FlushMemory();
            }
        }

        ///<summary>
        /// Export Log file handler
        ///</summary>
        ///<param name="oCommandParameter"></param>
        private void ExportLog(object oCommandParameter)
        {
            try
            {
                // The section is fixed to InvalidRegistry; the command parameter is not used.
                if (eExportLog != null)
                    eExportLog(eAppScanSection.InvalidRegistry);

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(eAppModules.InvalidRegistryResultViewModel.ToString(), ex);
            }
        }

        /// <summary> 
        /// ViewDetail  Button event handler
        /// </summary>
        /// <param name="oCommandParameter">Command Parameter</param>
        private void ViewDetail(Object oCommandParameter)
        {
            InvalidRegistryResultItem oInvalidRegistryResultItem = null;
            List<ScanResult> lstScanResult = null;

            try
            {
                if (eViewAndFix != null)
                {
                    // A parameter that is not an InvalidRegistryResultItem makes this cast throw,
                    // which is caught and logged, and no event is raised.
                    oInvalidRegistryResultItem = (InvalidRegistryResultItem)oCommandParameter;
                    // The listener receives a new list, so changes it makes to the list do not
                    // change the row's lstCategoriesResult.
                    lstScanResult = new List<ScanResult>(oInvalidRegistryResultItem.lstCategoriesResult);

                    // true marks a view-only request; FixManual raises the same event with false.
                    eViewAndFix(eAppScanSection.InvalidRegistry, oInvalidRegistryResultItem.DelectedItems, lstScanResult, true);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(eAppModules.InvalidRegistryResultViewModel.ToString(), ex);
            }
            finally
            {
                // Clearing the locals does not affect the list already handed to the listener.
                oInvalidRegistryResultItem = null;
                lstScanResult = null;
            }
        }

        /// <summary> 
        /// Fix Now  Button event handler
        /// </summary>
        /// <param name="oCommandParameter">Command Parameter</param>
        private void FixManual(Object oCommandParameter)
        {
            InvalidRegistryResultItem oInvalidRegistryResultItem = null;
            List<ScanResult> lstScanResult = null;

            try
            {
                if (eViewAndFix != null)
                {
                    oInvalidRegistryResultItem = (InvalidRegistryResultItem)oCommandParameter;
                    lstScanResult = new List<ScanResult>(oInvalidRegistryResultItem.lstCategoriesResult);

                    // Same as ViewDetail except IsOnlyView is false, which marks the request as a
                    // fix rather than a view.
                    eViewAndFix(eAppScanSection.InvalidRegistry, oInvalidRegistryResultItem.DelectedItems, lstScanResult, false);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(eAppModules.InvalidRegistryResultViewModel.ToString(), ex);
            }
            finally
            {
                oInvalidRegistryResultItem = null;
                lstScanResult = null;
            }
        }
    }
}
