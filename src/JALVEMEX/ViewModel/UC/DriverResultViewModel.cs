/*
 * Builds the driver-updater result list from a scan on a background worker, and passes the user's
 * actions on that list to whoever subscribes to its events. LoadResult copies the scan results
 * into m_lastSource, replaces the worker through AsyncLoad and starts it. DoWork hands the copy to
 * LoadResult_BackGroundThread, which filters and sorts the entries, turns each usable one into a
 * DriverResultItems and adds it to oDriverResultModel.lstResult on the UI dispatcher. m_lastSource
 * is the shared state that tells a running load whether it is still the newest one. The command
 * properties map view, manual update, ignore, fix-all, export and back actions onto the events;
 * apart from removing ignored items and clearing the list, the actions are carried out by the
 * subscribers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using JALVEMEX.ViewModel.Utils;
using BrileDor.Base;

namespace JALVEMEX.ViewModel.UC
{
    /// <summary>
    /// View model for Result Page of Driver Updater Section
    /// </summary>
    public class DriverResultViewModel
    {
        #region Delegates
        /// <summary>
        /// Raised by ViewDetail with IsOnlyView true and by ManualUpdate with false. Both pass
        /// DriverUpdater as the section, 1 as the total item count and the clicked
        /// DriverResultItems as oResult.
        /// </summary>
        public delegate void delViewAndFix(BrileDor.Base.cEnumsAll.eAppScanSection oAppScanSection, int nTotalItemCount, object oResult, bool IsOnlyView);
        public delegate void delBackToResult();
        /// <summary>
        /// Receives the item that AddToIgnore has already removed from lstResult.
        /// </summary>
        public delegate void delIgnoreDriver(Model.UC.DriverResultItems oDriverResultItems);
        /// <summary>
        /// Delegate for Triggering Fix Issue
        /// </summary>
        public delegate void delFixAllIssues(object oCommandParameter);
        /// <summary>
        /// ExportLog passes DriverUpdater as the section.
        /// </summary>
        public delegate void delExportLog(BrileDor.Base.cEnumsAll.eAppScanSection oAppScanSection);
        #endregion Delegates

        #region Events
        /// <summary>
        /// Raised by BackToResult after a running load is cancelled and before lstResult is
        /// cleared.
        /// </summary>
        public event delBackToResult eBackToResult;
        public event delExportLog eExportLog;
        /// <summary>
        /// Raised by StartCleanCommand with its command parameter passed on unchanged.
        /// </summary>
        public event delFixAllIssues eFixAllIssues;
        public event delViewAndFix eViewAndFix;
        public event delIgnoreDriver eIgnoreDriver;
        #endregion Events

        #region Variables

        /// <summary>
        /// Created in the constructor. LoadResult_BackGroundThread replaces its lstResult but never
        /// the model itself.
        /// </summary>
        private Model.UC.DriverResultModel _oDriverResultModel;
        /// <summary>
        /// Replaced on every LoadResult by AsyncLoad. The Disposed handler sets it to null, so it
        /// is null between ResetAsync and the new assignment.
        /// </summary>
        private BackgroundWorker m_oDriverScanResultWorker = null;
        /// <summary>
        /// To store the last Source
        /// </summary>
        private List<ScanResult> m_lastSource;
        #endregion Variables
        #region Properties
        public Model.UC.DriverResultModel oDriverResultModel
        {
            get { return _oDriverResultModel; }
            set { _oDriverResultModel = value; }
        }
        #endregion
        #region Constructor
        /// <summary>
        /// The worker created here is disposed and replaced by AsyncLoad when LoadResult first
        /// runs. Any failure during setup is only logged.
        /// </summary>
        public DriverResultViewModel()
        {
            try
            {
                this.oDriverResultModel = new Model.UC.DriverResultModel();

                m_oDriverScanResultWorker = new BackgroundWorker();
                m_oDriverScanResultWorker.WorkerSupportsCancellation = true;
                m_oDriverScanResultWorker.DoWork += m_oDriverScanResultWorker_DoWork;
                m_oDriverScanResultWorker.RunWorkerCompleted += m_oDriverScanResultWorker_RunWorkerCompleted;
                m_oDriverScanResultWorker.Disposed += m_oDriverScanResultWorker_Disposed;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("DriverResultViewModel.New", ex);
            }
        }
        #endregion Constructor
        #region All Commands
        /// <summary>
        /// Each command getter builds a new DelegateCommand on every read. This one forwards its
        /// parameter to eFixAllIssues.
        /// </summary>
        public ICommand StartCleanCommand
        {
            get
            {
                return new DelegateCommand(DriverResultViewModel_StartClean);
            }
        }

        /// <summary>
        /// Opens the clicked item for fixing (IsOnlyView false), while ViewDetailCommand opens the
        /// same item view-only.
        /// </summary>
        public ICommand ManualUpdateCommand
        {
            get
            {
                return new DelegateCommand(ManualUpdate);
            }
        }

        public ICommand ViewDetailCommand
        {
            get
            {
                return new DelegateCommand(ViewDetail);
            }
        }

        public ICommand AddToIgnoreCommand
        {
            get
            {
                return new DelegateCommand(AddToIgnore);
            }
        }

        public ICommand BackToResultCommand
        {
            get
            {
                return new DelegateCommand(BackToResult);
            }
        }
        public ICommand ExportLogCommand
        {
            get
            {
                return new DelegateCommand(ExportLog);
            }
        }
        #endregion All Commands
        #region All Background Methods

        /// <summary>
        /// To handle performance load
        /// </summary>
        public void AsyncLoad()
        {
            try
            {
                // ResetAsync disposes the old worker. Component.Dispose raises Disposed, whose
                // handler unsubscribes DoWork and RunWorkerCompleted and nulls the field, before a
                // fresh worker is wired with the same handlers.
                if (m_oDriverScanResultWorker != null)
                {
                    ResetAsync();
                }
                // The new worker must be in the field before LoadResult calls RunWorkerAsync on
                // it. A fresh worker is never busy, so starting it cannot fail because of an
                // earlier run.
                m_oDriverScanResultWorker = new BackgroundWorker();
                m_oDriverScanResultWorker.WorkerSupportsCancellation = true;
                m_oDriverScanResultWorker.DoWork += m_oDriverScanResultWorker_DoWork;
                m_oDriverScanResultWorker.RunWorkerCompleted += m_oDriverScanResultWorker_RunWorkerCompleted;
                m_oDriverScanResultWorker.Disposed += m_oDriverScanResultWorker_Disposed;

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("DriverResultViewModel.AsyncLoad", ex);
            }
        }
        /// <summary>
        /// To reset background worker
        /// </summary>
        public void ResetAsync()
        {
            try
            {
                if (m_oDriverScanResultWorker != null)
                {
                    // Dispose raises the Disposed event, so the field is already null once this
                    // call returns.
                    m_oDriverScanResultWorker.Dispose();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("DriverResultViewModel-->ResetAsync", ex);
            }
        }
        /// <summary>
        /// To cancel process async
        /// </summary>
        public void CancelProcessAsync()
        {
            try
            {
                if (m_oDriverScanResultWorker != null)
                {
                    // Because WorkerSupportsCancellation is true, CancelAsync only sets
                    // CancellationPending. LoadResult_BackGroundThread runs its loop to the end,
                    // and whether its items reach the list depends on its m_lastSource check.
                    m_oDriverScanResultWorker.CancelAsync();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("DriverResultViewModel-->RepairResultViewModel_BackToResult", ex);
            }
        }
        /// <summary>
        /// Dispose Event
        /// </summary>
        void m_oDriverScanResultWorker_Disposed(object sender, EventArgs e)
        {
            try
            {
                // Unsubscribes through the field rather than through sender, so it acts on
                // whatever worker the field holds at that moment; when called from ResetAsync,
                // that is the worker being disposed.
                m_oDriverScanResultWorker.DoWork -= m_oDriverScanResultWorker_DoWork;
                m_oDriverScanResultWorker.RunWorkerCompleted -= m_oDriverScanResultWorker_RunWorkerCompleted;
                // The field stays null until AsyncLoad assigns the replacement.
                m_oDriverScanResultWorker = null;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("DriverResultViewModel-->m_DriverContentScanWorker_Disposed", ex);
            }
        }
        /// <summary>
        /// DoWork EventHandler
        /// </summary>
        void m_oDriverScanResultWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            List<ScanResult> lstScanResult = null;
            try
            {
                // An argument of any other type, or null, makes the worker finish without touching
                // the model.
                if (e.Argument is List<ScanResult>)
                {
                    lstScanResult = (List<ScanResult>)e.Argument;

                    LoadResult_BackGroundThread(lstScanResult);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("DriverResultViewModel-->m_bw_DoWork", ex);
            }
        }

        /// <summary>
        /// RunWorkerCompleted Event Handler
        /// </summary>
        void m_oDriverScanResultWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Runs after each completed load; DoWork catches its own exceptions, so this step
                // is reached even when loading failed.
                BrileDor.Utility.MemoryManagement.FlushMemory();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("JALVEMEXViewModel-->m_bw_RunWorkerCompleted", ex);
            }
        }
        /// <summary>
        /// To load result in background thread
        /// </summary>
        /// <param name="oList">List to scan result</param>
        private void LoadResult_BackGroundThread(object oList)
        {
            List<ScanResult> lstScanResult = null;
            try
            {
                // These two model properties are set on the worker thread, not through the
                // dispatcher.
                this.oDriverResultModel.IsTrialVersion = GlobalObjects.IsShowManualCleanContent();
                this.oDriverResultModel.FixItemsNow = StringLoader.GetString("str_fix_items_now");

                // A fresh BindingList replaces the old one only when lstResult already exists and
                // this run is still the newest load, so items from an earlier result set do not
                // stay mixed in.
                if (oDriverResultModel.lstResult != null && ReferenceEquals(oList, m_lastSource))
                {
                    oDriverResultModel.lstResult = new BindingList<Model.UC.DriverResultItems>();
                }
                // Entries without a DriverFoundItem are dropped, then outdated drivers come first
                // (true sorts above false when descending), then lower AgeDifference, then name.
                // Example: A(outdated, 5, "Net"), B(up to date, 0, "Audio"), C(outdated, 2,
                // "Video") gives C, A, B.
                lstScanResult = ((List<ScanResult>)oList)
                                    .Where(X => X.DriverFoundItem != null)
                                    .OrderByDescending(X => X.DriverFoundItem.IsOutdated)
                                    .ThenBy(X => X.DriverFoundItem.AgeDifference)
                                    .ThenBy(X => X.DriverFoundItem.DriverName).ToList();

                if (lstScanResult != null)
                {
                    foreach (ScanResult oScanResult in lstScanResult)
                    {
                        try
                        {
                            // Entries with a non-empty ExcludedMd5 or marked IsIgnored are
                            // skipped, so ignored or excluded drivers never reach the list. The
                            // null check repeats the Where filter.
                            if (oScanResult.DriverFoundItem != null && string.IsNullOrEmpty(oScanResult.DriverFoundItem.ExcludedMd5) &&
                                    !oScanResult.DriverFoundItem.IsIgnored)
                            {
                                JALVEMEX.Model.UC.DriverResultItems oDriverResultItem = new JALVEMEX.Model.UC.DriverResultItems();
                                oDriverResultItem.DriverId = oScanResult.DriverFoundItem.DriverId;
                                oDriverResultItem.DriverResultID = oScanResult.DriverFoundItem.DriverId;
                                oDriverResultItem.ClassGuid = oScanResult.DriverFoundItem.ClassGUID;
                                oDriverResultItem.DriverName = oScanResult.DriverFoundItem.DriverName;
                                oDriverResultItem.CategoryName = oScanResult.DriverFoundItem.CategoryName;
                                oDriverResultItem.CategoryImage = cUIConverters.GetCategoryIconString(oScanResult.DriverFoundItem.ClassGUID);
                                oDriverResultItem.IsOutdated = oScanResult.DriverFoundItem.IsOutdated;

                                // Outdated drivers show the available version and publisher from
                                // the scan. Up-to-date drivers get the same localized "unknown"
                                // text in both fields.
                                if (oScanResult.DriverFoundItem.IsOutdated)
                                {
                                    oDriverResultItem.AvailbleVersion = oScanResult.DriverFoundItem.AvailableVersion;
                                    oDriverResultItem.AvailblePublisher = oScanResult.DriverFoundItem.AvailablePublisher;
                                    oDriverResultItem.DriverStatus = StringLoader.GetString("str_driver_status_outdated");
                                }
                                else
                                {
                                    oDriverResultItem.DriverStatus = StringLoader.GetString("str_driver_status_up_to_date");
                                    oDriverResultItem.AvailbleVersion = StringLoader.GetString("str_driver_Latest_availble_Version_unknown");
                                    oDriverResultItem.AvailblePublisher = StringLoader.GetString("str_driver_Latest_availble_Version_unknown");
                                }
                                oDriverResultItem.InstalledVersion = oScanResult.DriverFoundItem.InstalledVersion;
                                oDriverResultItem.InstalledPublisher = oScanResult.DriverFoundItem.InstalledPublisher;
                                oDriverResultItem.DeviceInstanceId = oScanResult.DriverFoundItem.InstallId;

                                // Dates and installed details are copied in both cases, whatever
                                // the status.
                                oDriverResultItem.AvailableDate = oScanResult.DriverFoundItem.AvailableDate;
                                oDriverResultItem.InstalledDate = oScanResult.DriverFoundItem.InstalledDate;

                                // The item is built on the worker thread but added on
                                // Application.Current.Dispatcher. The m_lastSource check is
                                // repeated there, so if a newer LoadResult has replaced
                                // m_lastSource, this run's remaining items are not added.
                                cUIThread.UIThread(Application.Current.Dispatcher, () => { if (ReferenceEquals(oList, m_lastSource)) oDriverResultModel.lstResult.Add(oDriverResultItem); });
                            }
                        }
                        catch (Exception ex)
                        {
                            // The catch inside the loop means one failing entry is logged and the
                            // rest continue.
                            GlobalObjects.AppLogger.LogException("DriverResultViewModel-->LoadResult_BackGroundThread", ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("DriverResultViewModel-->LoadResult_BackGroundThread", ex);
            }
            finally
            {
                lstScanResult = null;
            }
        }
        #endregion All Background Methods

        #region Public Methods
        /// <summary>
        /// To load result
        /// </summary>
        /// <param name="lstScanResult">Scan result</param>
        public void LoadResult(List<ScanResult> lstScanResult)
        {
            try
            {
                // The copy gives each load its own list reference for ReferenceEquals to compare.
                // A null argument makes the List constructor throw ArgumentNullException, which is
                // logged, and nothing is loaded.
                m_lastSource = new List<ScanResult>(lstScanResult);

                // AsyncLoad must run before RunWorkerAsync because it replaces the worker that the
                // next line starts.
                AsyncLoad();
                oDriverResultModel.IsAppEsteemFlow = GlobalObjects.IsAppEsteemFlow();
                // The copy is passed to the worker, so a load whose source is no longer the last
                // one stops adding items. DoWork ignores any argument that is not a List<ScanResult>.
                m_oDriverScanResultWorker.RunWorkerAsync(m_lastSource);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("DriverResultViewModel-->LoadResult", ex);
            }
        }
        #endregion Public Methods

        #region Private Methods
        private void BackToResult(object oCommandParameter)
        {
            try
            {
                // Cancels only while a load is still running.
                if (m_oDriverScanResultWorker.IsBusy)
                {
                    this.CancelProcessAsync();
                }
                if (eBackToResult != null)
                {
                    eBackToResult();
                }
                // Clearing runs on the dispatcher after subscribers have been notified. The
                // finally flushes memory even if an earlier step throws.
                cUIThread.UIThread(Application.Current.Dispatcher, () => oDriverResultModel.lstResult.Clear());
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("DriverResultViewModel-->BackToResult", ex);
            }
            finally
            {
                BrileDor.Utility.MemoryManagement.FlushMemory();
            }
        }

        private void ExportLog(object oCommandParameter)
        {
            try
            {
                if (eExportLog != null)
                {
                    eExportLog(BrileDor.Base.cEnumsAll.eAppScanSection.DriverUpdater);
                }
            }
            catch (Exception ex)
            { GlobalObjects.AppLogger.LogException("DriverResultViewModel-->ExportLog", ex); }
        }

        private void DriverResultViewModel_StartClean(object oCommandParameter)
        {
            try
            {
                if (eFixAllIssues != null)
                {
                    eFixAllIssues(oCommandParameter);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("DriverResultViewModel-->DriverResultViewModel_StartClean", ex);
            }
        }

        private void ViewDetail(object oCommandParameter)
        {
            Model.UC.DriverResultItems oDriverResultItems = null;
            try
            {
                if (eViewAndFix != null)
                {
                    // The cast happens only when a subscriber exists. A parameter that is not a
                    // DriverResultItems throws InvalidCastException, which is logged, and no event
                    // is raised.
                    oDriverResultItems = (Model.UC.DriverResultItems)oCommandParameter;
                    eViewAndFix(BrileDor.Base.cEnumsAll.eAppScanSection.DriverUpdater, 1, oDriverResultItems, true);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("DriverResultViewModel-->ViewDetail", ex);
            }
        }

        private void AddToIgnore(object oCommandParameter)
        {
            Model.UC.DriverResultItems oDriverResultItems = null;
            try
            {
                // The item is removed from the visible list before subscribers are told. A wrong
                // parameter type is logged, and then neither the removal nor the event happens.
                oDriverResultItems = (Model.UC.DriverResultItems)oCommandParameter;
                oDriverResultModel.lstResult.Remove(oDriverResultItems);
                if (eIgnoreDriver != null)
                {
                    eIgnoreDriver.Invoke(oDriverResultItems);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("DriverResultViewModel-->AddToIgnore", ex);
            }
            finally
            {
                oDriverResultItems = null;
            }
        }

        private void ManualUpdate(object oCommandParameter)
        {
            Model.UC.DriverResultItems oDriverResultItems = null;
            try
            {
                if (eViewAndFix != null)
                {
                    oDriverResultItems = (Model.UC.DriverResultItems)oCommandParameter;
                    // Same as ViewDetail except IsOnlyView is false, so the subscriber gets the
                    // item for fixing rather than view-only.
                    eViewAndFix(BrileDor.Base.cEnumsAll.eAppScanSection.DriverUpdater, 1, oDriverResultItems, false);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("DriverResultViewModel-->ManualUpdate", ex);
            }
        }
        #endregion Private Methods
    }
}
