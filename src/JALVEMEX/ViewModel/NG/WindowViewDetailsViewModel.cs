/*
 * Shows the individual items behind one scan section's results in a details window. A caller
 * passes a section, a count and a result list to UpdateDetails, which sets the header, title,
 * colour, description and table title, then starts a BackgroundWorker. That worker's DoWork turns
 * the stored results into ViewDetailItem rows through GetMalwareList, GetJunkPrivacyList or
 * GetRegistryList and pushes them into the bound collection on the UI dispatcher. The loader flag
 * is raised when DoWork starts and lowered when the worker completes. The shared state is the
 * section field, the copied result list and the current worker, which AsyncLoad disposes and
 * recreates before each run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JALVEMEX.Model.Common;
using JALVEMEX.ViewModel.Utils;
using JALVEMEX.ViewModel.NG;
using System.ComponentModel;
using BrileDor;
using BrileDor.Base;
using System.Windows;
using System.IO;
using System.Windows.Input;
using System.Security.Cryptography;
using BrileDor.Utility;
using StartupManager = BrileDor.StartupManager;
using JunkBase = BrileDor.JunkBase;

namespace JALVEMEX.ViewModel.NG
{
    public class WindowViewDetailsViewModel : cBaseWindowModel
    {
        /// <summary>
        /// Bound to the loading indicator; DoWork sets it to true through the dispatcher and
        /// RunWorkerCompleted sets it back to false.
        /// </summary>
        private bool _isVisibleLoader;
        /// <summary>
        /// These backing fields are public, so writing them directly instead of through their
        /// properties raises no PropertyChanged, and the view keeps showing the old text.
        /// </summary>
        public string _TitleHeader;
        public string _Title;
        public string _TitleColor;
        public string _Description;
        private string _TableTitle;
        /// <summary>
        /// DoWork and NotifyControlUpdation only clear this instance and add to it, never replace
        /// it, so the view's binding keeps pointing at the same collection across reloads.
        /// </summary>
        public SuspendableObservableCollection<ViewDetailItem> _lstDetailItem;
        /// <summary>
        /// Read by DoWork to choose the list builder, so it must hold the right section before the
        /// worker starts; UpdateDetails sets it first.
        /// </summary>
        private cEnumsAll.eAppScanSection _oAppScanSection;
        /// <summary>
        /// Private copy of the list given to UpdateDetails, so later adds or removes on the
        /// caller's list don't change the rows built from it; the ScanResult objects inside are
        /// still shared.
        /// </summary>
        private List<ScanResult> _lstItemResult;
        /// <summary>
        /// Current worker. AsyncLoad disposes it and creates a new one before each run, and the
        /// Disposed handler sets this field to null between those two steps.
        /// </summary>
        private BackgroundWorker _bwQuickScanWorker;
        /// <summary>
        /// CloseThis leaves this unchanged and only ManualFix sets it to Continue, so its value
        /// after the window closes tells which of the two exits was taken.
        /// </summary>
        internal eNotifierDlgResult oNotifierDlgResult;
        public bool IsVisibleLoader
        {
            get { return _isVisibleLoader; }
            set
            {
                _isVisibleLoader = value;
                OnPropertyChanged("IsVisibleLoader");
            }
        }

        public string TitleHeader
        {
            get { return _TitleHeader; }
            set
            {
                _TitleHeader = value;
                OnPropertyChanged("TitleHeader");
            }
        }

        public string Title
        {
            get { return _Title; }
            set
            {
                _Title = value;
                OnPropertyChanged("Title");
            }
        }

        public string TitleColor
        {
            get { return _TitleColor; }
            set
            {
                _TitleColor = value;
                OnPropertyChanged("TitleColor");
            }
        }
        public string Description
        {
            get { return _Description; }
            set
            {
                _Description = value;
                OnPropertyChanged("Description");
            }
        }

        public string TableTitle
        {
            get { return _TableTitle; }
            set
            {
                _TableTitle = value;
                OnPropertyChanged("TableTitle");
            }
        }

        public SuspendableObservableCollection<ViewDetailItem> lstDetailItem
        {
            get { return _lstDetailItem; }
            set
            {
                _lstDetailItem = value;
                OnPropertyChanged("lstDetailItem");
            }
        }

        public cEnumsAll.eAppScanSection oAppScanSection
        {
            get { return _oAppScanSection; }
            set { _oAppScanSection = value;
            OnPropertyChanged("oAppScanSection");
            }
        }
        /// <summary>
        /// Each read of these command properties builds a new DelegateCommand around the matching
        /// private method, and the command parameter is passed through as the object argument.
        /// </summary>
        public ICommand CloseThisCommand
        {
            get { return new DelegateCommand(o => CloseThis(o)); }
        }

        public ICommand GoToPathCommand
        {
            get { return new DelegateCommand(o => GoToPath(o)); }
        }

        public ICommand ManualFixCommand
        {
            get { return new DelegateCommand(o => ManualFix(o)); }
        }

        /// <summary>
        /// The worker built here is what the first UpdateDetails checks for IsBusy; that call then
        /// disposes it through AsyncLoad and runs a freshly created one instead.
        /// </summary>
        public WindowViewDetailsViewModel()
        {
            try
            {
                lstDetailItem = new SuspendableObservableCollection<ViewDetailItem>();
                _bwQuickScanWorker = new BackgroundWorker();
                _bwQuickScanWorker.WorkerSupportsCancellation = true;
                _bwQuickScanWorker.DoWork += BwQuickScanWorker_DoWork;
                _bwQuickScanWorker.RunWorkerCompleted += BwQuickScanWorker_RunWorkerCompleted;
                _bwQuickScanWorker.Disposed += _bwQuickScanWorker_Disposed;
            }
            catch (Exception ex)
            {

                GlobalObjects.AppLogger.LogException("Constructor", ex);
            }
        }

        /// <summary>
        /// UpdateDetails
        /// </summary>
        public void UpdateDetails(cEnumsAll.eAppScanSection oAppScanSection, int nTotalItemCount, List<ScanResult> lstItemResult)
        {
            // Exceptions are logged and swallowed. For example, a null lstItemResult makes the
            // List copy constructor throw, which leaves the titles unchanged and starts no load.
            try
            {
                this.oAppScanSection = oAppScanSection;
                this._lstItemResult = new List<ScanResult>(lstItemResult);
                // Default hex colour. Only the Malware case overrides it, so the junk, registry
                // and unhandled sections all keep this value.
                TitleColor = "#1AAC72";

                //Set message base on Category


                switch (oAppScanSection)
                {
                    case cEnumsAll.eAppScanSection.Malware:
                        TitleHeader = StringLoader.GetString("str_MalwareCaption");
                        // A count above 1 picks the plural format string and 0 or 1 picks the
                        // singular one; both are formatted with the same count.
                        if (nTotalItemCount > 1)
                        {
                            Title = string.Format(StringLoader.GetString("str_PUAItemsAlertTitle"), nTotalItemCount);
                        }
                        else
                        {
                            Title = string.Format(StringLoader.GetString("str_PUAItemAlertTitle"), nTotalItemCount);
                        }

                        //Set color
                        if (GlobalObjects.IsPUAPUPTraceFound(lstItemResult))
                        {
                            // The colour choice depends on GlobalObjects.IsPUAPUPTraceFound over
                            // the raw result list, not on the count.
                            TitleColor = "#ff7f00";
                        }
                        else
                        {
                            TitleColor = "#e3626b";
                        }

                        Description = StringLoader.GetString("str_ViewMareDesc");
                        TableTitle = StringLoader.GetString("str_TableNamePUA");

                        break;
                    case cEnumsAll.eAppScanSection.JunkPrivacy:
                        // Adds up the junk and the privacy sizes of every result, and a null found
                        // item adds 0. For example, result A has junk 100 and no privacy item, and
                        // result B has privacy 50 and no junk item, giving 150. A result that
                        // carries both items is counted twice, once in each sum.
                        long nSpaceToFree = _lstItemResult.Sum(X => (X.JunkFoundItem != null) ? X.JunkFoundItem.FileSize : 0) +
                                            _lstItemResult.Sum(X => (X.PrivacyFoundItem != null) ? X.PrivacyFoundItem.FileSize : 0);

                        TitleHeader = StringLoader.GetString("str_ViewJunkPrivacyCaption");
                        if (nTotalItemCount > 1)
                        {
                            // Both branches pass the count and the size text from
                            // NativeWin32Calls.GetFormattedSize; only the format string differs
                            // between plural and singular.
                            Title = string.Format(StringLoader.GetString("str_JunkItemsAlertTitleV2"), nTotalItemCount, NativeWin32Calls.GetFormattedSize(nSpaceToFree));
                        }
                        else
                        {
                            Title = string.Format(StringLoader.GetString("str_JunkItemAlertTitleV3"), nTotalItemCount, NativeWin32Calls.GetFormattedSize(nSpaceToFree));
                        }
                        Description = StringLoader.GetString("str_ViewJunkPrivacyDesc");
                        TableTitle = StringLoader.GetString("str_TableNameJunk");

                        break;
                    case cEnumsAll.eAppScanSection.InvalidRegistry:
                        TitleHeader = StringLoader.GetString("str_RegistryCaption");
                        // The registry section uses one format string whatever the count,
                        // including 0 and 1.
                        Title = string.Format(StringLoader.GetString("str_RegistryResult"), nTotalItemCount);
                        Description = StringLoader.GetString("str_ViewRegistryDesc");
                        TableTitle = StringLoader.GetString("str_TableNameJunk");
                        break;
                    // For None and DriverUpdater only the section and TitleColor change here. The
                    // header, title, description and table title keep their values from the
                    // previous call, or null on a fresh model, and DoWork builds no rows for them.
                    case cEnumsAll.eAppScanSection.None:
                        break;
                    case cEnumsAll.eAppScanSection.DriverUpdater:
                        break;
                }

                // While a run is still going, no new one starts. The fields set above are still
                // updated, and the running DoWork reads the section and list fields only when it
                // reaches its switch.
                if (!_bwQuickScanWorker.IsBusy)
                {
                    // AsyncLoad disposes the current worker and wires a fresh one, so
                    // RunWorkerAsync on the next line starts that new instance.
                    AsyncLoad();
                    _bwQuickScanWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UpdateDetails", ex);
            }
        }

        /// <summary>
        /// CloseThis
        /// </summary>
        /// <param name="b"></param>
        ///
        private void CloseThis(object b)
        {
            try
            {
                // CancelAsync only raises the worker's CancellationPending flag; it doesn't stop a
                // DoWork that is already running, so rows may still arrive after the close
                // command.
                CancelProcessAsync();
                CloseCommand.Execute(b);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CloseThis", ex);
            }
        }

        /// <summary>
        /// GoToPath
        /// </summary>
        /// <param name="b"></param>
        private void GoToPath(object b)
        {
            ViewDetailItem oViewDetailItem = null;
            cGoToPath oGotoPath = null;
            try
            {
                // The command parameter is expected to be the row itself. A null parameter throws
                // on IsRegistry and a different type throws on the cast; both are logged and
                // nothing opens.
                oViewDetailItem = (ViewDetailItem)b;
                oGotoPath = new cGoToPath();

                // Registry rows open sRegLocation, which is the key path without the value name.
                // File rows open Item, which holds the displayed path.
                if (oViewDetailItem.IsRegistry)
                {
                    oGotoPath.GoToPath(oViewDetailItem.sRegLocation, true, false);
                }
                else
                {
                    oGotoPath.GoToPath(oViewDetailItem.Item, false, false);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GoToPath", ex);
            }
            finally
            {
                oViewDetailItem = null;
                oGotoPath = null;
            }
        }

        /// <summary>
        /// Perform manual fix
        /// </summary>
        /// <param name="b"></param>
        private void ManualFix(object b)
        {
            try
            {
                // The close command runs before the result is set, so the field holds Continue
                // only once CloseCommand.Execute has returned without throwing.
                CloseCommand.Execute(b);
                this.oNotifierDlgResult = eNotifierDlgResult.Continue;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ManualFix", ex);
            }
        }

        /// <summary>
        /// Replaces the worker with a fresh one wired to the same three handlers; UpdateDetails
        /// calls this right before RunWorkerAsync.
        /// </summary>
        public void AsyncLoad()
        {
            try
            {
                // Disposing the old worker raises its Disposed event, and the handler unhooks the
                // work handlers and sets the field to null before the new worker is assigned
                // below.
                if (_bwQuickScanWorker != null)
                {
                    ResetAsync();
                }

                _bwQuickScanWorker = new BackgroundWorker();
                _bwQuickScanWorker.WorkerSupportsCancellation = true;
                _bwQuickScanWorker.DoWork += BwQuickScanWorker_DoWork;
                _bwQuickScanWorker.RunWorkerCompleted += BwQuickScanWorker_RunWorkerCompleted;
                _bwQuickScanWorker.Disposed += _bwQuickScanWorker_Disposed;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("AsyncLoad", ex);

            }
        }

        /// <summary>
        /// Disposes the current worker if there is one, and the Disposed handler then clears the
        /// field.
        /// </summary>
        public void ResetAsync()
        {
            try
            {
                if (_bwQuickScanWorker != null)
                {
                    _bwQuickScanWorker.Dispose();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ResetAsync", ex);

            }
        }

        /// <summary>
        /// Only requests cancellation; see CloseThis for how little that changes for a DoWork
        /// already in progress.
        /// </summary>
        public void CancelProcessAsync()
        {
            try
            {
                if (_bwQuickScanWorker != null)
                {
                    _bwQuickScanWorker.CancelAsync();
                }
            }
            catch (Exception ex)
            {

                GlobalObjects.AppLogger.LogException("CancelProcessAsync", ex);
            }
        }

        /// <summary>
        /// Clear variable when done
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _bwQuickScanWorker_Disposed(object sender, EventArgs e)
        {
            try
            {
                // When reached through ResetAsync the field still refers to the worker being
                // disposed, so the unhook applies to that instance. The Disposed subscription
                // itself is not removed.
                if (_bwQuickScanWorker != null)
                {
                    _bwQuickScanWorker.DoWork -= BwQuickScanWorker_DoWork;
                    _bwQuickScanWorker.RunWorkerCompleted -= BwQuickScanWorker_RunWorkerCompleted;
                }
                _bwQuickScanWorker = null;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("_bwQuickScanWorker_Disposed", ex);
            }
        }


        /// <summary>
        /// Runs on a worker thread, so every change to bound state goes through the application
        /// dispatcher, while the list builders themselves run off the UI thread.
        /// </summary>
        private void BwQuickScanWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            List<ViewDetailItem> lstViewDetailItem = null;
            try
            {
                lstViewDetailItem = new List<ViewDetailItem>();
                // The clear and the loader flag are sent to the dispatcher first, ahead of the add
                // dispatched by NotifyControlUpdation, so the old rows are removed before the new
                // ones come in.
                cUIThread.UIThread(Application.Current.Dispatcher, new Action(() =>
                {
                    lstDetailItem.Clear();
                    IsVisibleLoader = true;
                }));

                // The section field chooses the builder. For None and DriverUpdater the empty list
                // from above is passed on, so the view simply stays cleared.
                switch (oAppScanSection)
                {
                    case cEnumsAll.eAppScanSection.Malware:
                        lstViewDetailItem = GetMalwareList(_lstItemResult);
                        break;
                    case cEnumsAll.eAppScanSection.JunkPrivacy:
                        lstViewDetailItem = GetJunkPrivacyList(_lstItemResult);
                        break;
                    case cEnumsAll.eAppScanSection.InvalidRegistry:
                        lstViewDetailItem = GetRegistryList(_lstItemResult);
                        break;
                    case cEnumsAll.eAppScanSection.None:
                        break;
                    case cEnumsAll.eAppScanSection.DriverUpdater:
                        break;
                }


                // Hands the finished list to the UI thread in one step rather than adding rows
                // from this thread.
                NotifyControlUpdation(lstViewDetailItem);

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("BwQuickScanWorker_DoWork", ex);
            }
            finally
            {
                lstViewDetailItem = null;
                // Runs whether the build succeeded or was logged as failed. Since exceptions are
                // caught above, the completed event sees no error.
                MemoryManagement.FlushMemory();
            }
        }

        /// <summary>
        /// Raised through the synchronization context captured when RunWorkerAsync was called, so
        /// the loader flag is lowered after DoWork has returned, whatever the outcome.
        /// </summary>
        private void BwQuickScanWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                IsVisibleLoader = false;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("BwQuickScanWorker_RunWorkerCompleted", ex);
            }
            finally
            {
                MemoryManagement.FlushMemory();

            }
        }

        /// <summary>
        /// GetMalwareList
        /// </summary>
        /// <param name="lstItemResult"></param>
        /// <returns></returns>
        private List<ViewDetailItem> GetMalwareList(List<ScanResult> lstItemResult)
        {
            // Maps each malware result to at most one row. File, folder, service, FF and GC
            // results become path rows, and startup results become registry rows or path rows
            // depending on their startup type. Startup types not listed below give no row, and
            // every other subcategory becomes a registry row.
            List<ViewDetailItem> lstResult = null;
            try
            {
                lstResult = new List<ViewDetailItem>();
                // Each result has its own try, so one failing result is logged and skipped while
                // the rest still produce rows.
                foreach (ScanResult oMalwareResultItem in lstItemResult)
                {
                    try
                    {
                        switch (oMalwareResultItem.SubCategory)
                        {
                            // These subcategories give a plain path row from FullPath, with
                            // IsRegistry left at its default.
                            case eSubTypes.Sec_File_Folders:
                            case eSubTypes.Sec_Services:
                            case eSubTypes.Sec_FF:
                            case eSubTypes.Sec_GC:
                                try
                                {
                                    ViewDetailItem oViewDetailItem = new ViewDetailItem();
                                    oViewDetailItem.Guid = oMalwareResultItem.sGuid;
                                    oViewDetailItem.Item = oMalwareResultItem.FullPath;
                                    lstResult.Add(oViewDetailItem);
                                }
                                catch (Exception ex)
                                {
                                    GlobalObjects.AppLogger.LogException("GetMalwareList", ex);
                                }
                                break;
                            case eSubTypes.Sec_Startup:
                                switch (oMalwareResultItem.StartupType)
                                {
                                    case StartupManager.eStartupType.RegistryDefault_64_32_view:
                                    case StartupManager.eStartupType.Registry32View:

                                        try
                                        {
                                            ViewDetailItem oViewDetailItem = new ViewDetailItem();
                                            oViewDetailItem.IsRegistry = true;
                                            oViewDetailItem.Guid = oMalwareResultItem.sGuid;
                                            // When a security scan result is attached, its display
                                            // location is shown and sRegLocation is not set. Only
                                            // the fallback branch fills sRegLocation from Root and
                                            // Key.
                                            if (oMalwareResultItem.oSecurityScanResult != null)
                                            {
                                                oViewDetailItem.Item = oMalwareResultItem.oSecurityScanResult.sDisplayLocation;
                                            }
                                            else
                                            {
                                                oViewDetailItem.sRegLocation = String.Format(@"{0}\{1}", oMalwareResultItem.Root.ToString(), oMalwareResultItem.Key);
                                                // Item is lower-cased and adds the value name when
                                                // there is one. With Root text R, Key "Software\Foo"
                                                // and Value "Bar", Item is "r\software\foo\bar" and
                                                // sRegLocation is "R\Software\Foo". With an empty
                                                // Value, Item is "r\software\foo".
                                                oViewDetailItem.Item = (!String.IsNullOrEmpty(oMalwareResultItem.Value)) ? String.Format(@"{0}\{1}\{2}", oMalwareResultItem.Root.ToString(), oMalwareResultItem.Key, oMalwareResultItem.Value).ToLower() : String.Format(@"{0}\{1}", oMalwareResultItem.Root.ToString(), oMalwareResultItem.Key).ToLower();
                                            }

                                            lstResult.Add(oViewDetailItem);
                                        }
                                        catch (Exception ex)
                                        {
                                            GlobalObjects.AppLogger.LogException("GetMalwareList", ex);
                                        }
                                        break;
                                    // Scheduled task and startup folder entries are shown as file
                                    // paths from FullPath rather than as registry keys.
                                    case StartupManager.eStartupType.TaskSchedule:
                                    case StartupManager.eStartupType.StartupFolder:
                                        try
                                        {
                                            ViewDetailItem oViewDetailItem = new ViewDetailItem();
                                            oViewDetailItem.Guid = oMalwareResultItem.sGuid;
                                            oViewDetailItem.Item = oMalwareResultItem.FullPath;
                                            lstResult.Add(oViewDetailItem);
                                        }
                                        catch (Exception ex)
                                        {
                                            GlobalObjects.AppLogger.LogException("GetMalwareList", ex);
                                        }
                                        break;
                                }
                                break;
                            // Every other subcategory is treated as a registry key, built the same
                            // way as the startup fallback above.
                            default:
                                try
                                {
                                    ViewDetailItem oViewDetailItem = new ViewDetailItem();
                                    oViewDetailItem.Guid = oMalwareResultItem.sGuid;
                                    oViewDetailItem.IsRegistry = true;
                                    oViewDetailItem.sRegLocation = String.Format(@"{0}\{1}", oMalwareResultItem.Root.ToString(), oMalwareResultItem.Key);
                                    oViewDetailItem.Item = (!String.IsNullOrEmpty(oMalwareResultItem.Value)) ? String.Format(@"{0}\{1}\{2}", oMalwareResultItem.Root.ToString(), oMalwareResultItem.Key, oMalwareResultItem.Value).ToLower() : String.Format(@"{0}\{1}", oMalwareResultItem.Root.ToString(), oMalwareResultItem.Key).ToLower();
                                    lstResult.Add(oViewDetailItem);
                                }
                                catch (Exception ex)
                                {
                                    GlobalObjects.AppLogger.LogException("GetMalwareList", ex);
                                }
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("GetMalwareList", ex);
                    }
                }

                return lstResult;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GetMalwareList", ex);
                return lstResult;
            }
            finally
            {
                // The return expression has already been evaluated when the finally runs, so
                // clearing the local here doesn't affect the list the caller receives.
                lstResult = null;
            }
        }
        /// <summary>
        /// GetJunkPrivacyList
        /// </summary>
        /// <param name="lstItemResult"></param>
        /// <returns></returns>
        private List<ViewDetailItem> GetJunkPrivacyList(List<ScanResult> lstItemResult)
        {
            // A single result can expand into many rows, so the row count may be larger than the
            // count shown in the title. Privacy subcategories read PrivacyFoundItem and all others
            // read JunkFoundItem, and a null found item gives no row.
            List<ViewDetailItem> lstResult = null;
            try
            {
                lstResult = new List<ViewDetailItem>();
                foreach (ScanResult oMalwareResultItem in lstItemResult)
                {
                    try
                    {
                        switch (oMalwareResultItem.SubCategory)
                        {
                            case eSubTypes.CC_JunkPrivacy:
                            case eSubTypes.CC_JunkPrivacyFixedCounts:
                            case eSubTypes.BC_BrowsHistory:
                            case eSubTypes.BC_Cookies:

                                // Privacy results without a PrivacyFoundItem add nothing, and path
                                // types not handled below also add nothing.
                                if (oMalwareResultItem.PrivacyFoundItem != null)
                                {
                                    switch (oMalwareResultItem.PrivacyFoundItem.PathType)
                                    {
                                        case JunkBase.ePathType.ShellFolder:
                                            try
                                            {
                                                // For shell folder items, FileDetails holds an XML
                                                // collection of deleted recycle bin entries. Each
                                                // entry becomes a row showing its sDeletedPath, and
                                                // every row shares the result's Guid.
                                                List<JunkBase.cDeletedRecycleBinItem> lstDeletedRecycleBinItems = GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXMLColl<JunkBase.cDeletedRecycleBinItem>(oMalwareResultItem.PrivacyFoundItem.FileDetails).ToList<JunkBase.cDeletedRecycleBinItem>();
                                                // All is used as a loop here: the lambda always
                                                // returns true, so every element is visited.
                                                lstDeletedRecycleBinItems.All(oDRBItem => {
                                                    try
                                                    {
                                                        ViewDetailItem oViewDetailItem = new ViewDetailItem();
                                                        oViewDetailItem.Guid = oMalwareResultItem.sGuid;
                                                        oViewDetailItem.Item = oDRBItem.sDeletedPath;
                                                        lstResult.Add(oViewDetailItem);
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        GlobalObjects.AppLogger.LogException("GetJunkPrivacyList", ex);
                                                    }

                                                    return true;
                                                });
                                            }
                                            catch (Exception ex)
                                            {
                                                GlobalObjects.AppLogger.LogException("GetJunkPrivacyList", ex);
                                            }
                                            break;
                                        case JunkBase.ePathType.File:
                                        case JunkBase.ePathType.FileStartsWith:
                                            // For single-file path types, FileDetails is the path
                                            // itself and not XML. This branch has no try of its
                                            // own, so a failure falls through to the per-result
                                            // catch.
                                            ViewDetailItem oViewDetailItem1 = new ViewDetailItem();
                                            oViewDetailItem1.Guid = oMalwareResultItem.sGuid;
                                            oViewDetailItem1.Item = oMalwareResultItem.PrivacyFoundItem.FileDetails;
                                            lstResult.Add(oViewDetailItem1);
                                            break;
                                        case JunkBase.ePathType.Folder:
                                            // For folders, FileDetails is an XML list of paths.
                                            // Three paths give three rows with the same Guid. A
                                            // deserialization failure here is caught only by the
                                            // per-result catch, which skips the whole result.
                                            List<string> lstDetectedPathItems = GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXMLColl<string>(oMalwareResultItem.PrivacyFoundItem.FileDetails).ToList<string>();
                                            lstDetectedPathItems.All(sDetectedPath =>
                                            {
                                                try
                                                {
                                                    ViewDetailItem oViewDetailItem = new ViewDetailItem();
                                                    oViewDetailItem.Guid = oMalwareResultItem.sGuid;
                                                    oViewDetailItem.Item = sDetectedPath;
                                                    lstResult.Add(oViewDetailItem);
                                                }
                                                catch (Exception ex)
                                                {
                                                    GlobalObjects.AppLogger.LogException("GetJunkPrivacyList", ex);
                                                }

                                                return true;
                                            });
                                            break;
                                    }
                                    
                                }

                                break;
                            default:

                                // Junk results follow the same File and Folder rules as privacy
                                // results but have no shell folder case, so such items give no row
                                // here.
                                if (oMalwareResultItem.JunkFoundItem != null)
                                {
                                    switch (oMalwareResultItem.JunkFoundItem.PathType)
                                    {
                                        case JunkBase.ePathType.File:
                                        case JunkBase.ePathType.FileStartsWith:
                                            ViewDetailItem oViewDetailItem = new ViewDetailItem();
                                            oViewDetailItem.Guid = oMalwareResultItem.sGuid;
                                            oViewDetailItem.Item = oMalwareResultItem.JunkFoundItem.FileDetails;
                                            lstResult.Add(oViewDetailItem);
                                            break;
                                        case JunkBase.ePathType.Folder:
                                            List<string> lstDetectedPathItems = GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXMLColl<string>(oMalwareResultItem.JunkFoundItem.FileDetails).ToList<string>();
                                            lstDetectedPathItems.All(sDetectedPath =>
                                            {
                                                try
                                                {
                                                    ViewDetailItem oViewDetailItemInner = new ViewDetailItem();
                                                    oViewDetailItemInner.Guid = oMalwareResultItem.sGuid;
                                                    oViewDetailItemInner.Item = sDetectedPath;
                                                    lstResult.Add(oViewDetailItemInner);
                                                }
                                                catch (Exception ex)
                                                {
                                                    GlobalObjects.AppLogger.LogException("GetJunkPrivacyList", ex);
                                                }

                                                return true;
                                            });
                                            break;
                                    }
                                   
                                }
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("GetJunkPrivacyList", ex);
                    }
                }

                return lstResult;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GetJunkPrivacyList", ex);
                return lstResult;
            }
            finally
            {
                // As in GetMalwareList, clearing the local after the return value is taken leaves
                // the caller's list intact.
                lstResult = null;
            }
        }

        /// <summary>
        /// GetRegistryList
        /// </summary>
        /// <param name="lstItemResult"></param>
        /// <returns></returns>
        private List<ViewDetailItem> GetRegistryList(List<ScanResult> lstItemResult)
        {
            // Unlike GetMalwareList, every row built here has IsRegistry set, including rows that
            // come from FullPath, so GoToPath always opens them through sRegLocation.
            List<ViewDetailItem> lstResult = null;
            try
            {
                lstResult = new List<ViewDetailItem>();
                foreach (ScanResult oMalwareResultItem in lstItemResult)
                {
                    try
                    {
                       
                        switch (oMalwareResultItem.SubCategory)
                        {
                            case eSubTypes.Sec_File_Folders:
                            case eSubTypes.Sec_Services:
                            case eSubTypes.Sec_FF:
                            case eSubTypes.Sec_GC:

                                // For file, folder, service, FF and GC results, sRegLocation stays
                                // unset and only Item carries FullPath.
                                ViewDetailItem oViewDetailItem = new ViewDetailItem();
                                oViewDetailItem.IsRegistry = true;
                                oViewDetailItem.Guid = oMalwareResultItem.sGuid;
                                oViewDetailItem.Item = oMalwareResultItem.FullPath;
                                lstResult.Add(oViewDetailItem);
                                break;
                            case eSubTypes.Sec_Startup:

                                switch (oMalwareResultItem.StartupType)
                                {
                                    case StartupManager.eStartupType.RegistryDefault_64_32_view:
                                    case StartupManager.eStartupType.Registry32View:

                                        // Uses the same Root, Key and Value layout as
                                        // GetMalwareList, with Item lower-cased and sRegLocation
                                        // keeping the original case.
                                        ViewDetailItem oViewDetailItem2 = new ViewDetailItem();
                                        oViewDetailItem2.IsRegistry = true;
                                        oViewDetailItem2.Guid = oMalwareResultItem.sGuid;
                                        oViewDetailItem2.sRegLocation = String.Format(@"{0}\{1}", oMalwareResultItem.Root.ToString(), oMalwareResultItem.Key);
                                        oViewDetailItem2.Item = (!String.IsNullOrEmpty(oMalwareResultItem.Value)) ? String.Format(@"{0}\{1}\{2}", oMalwareResultItem.Root.ToString(), oMalwareResultItem.Key, oMalwareResultItem.Value).ToLower() : String.Format(@"{0}\{1}", oMalwareResultItem.Root.ToString(), oMalwareResultItem.Key).ToLower();
                                        lstResult.Add(oViewDetailItem2);
                                        break;
                                    case StartupManager.eStartupType.TaskSchedule:
                                    case StartupManager.eStartupType.StartupFolder:

                                        ViewDetailItem oViewDetailItem3 = new ViewDetailItem();
                                        oViewDetailItem3.IsRegistry = true;
                                        oViewDetailItem3.Guid = oMalwareResultItem.sGuid;
                                        // Task and startup folder entries reuse FullPath for both
                                        // the key location and the shown item.
                                        oViewDetailItem3.sRegLocation = oMalwareResultItem.FullPath;
                                        oViewDetailItem3.Item = oMalwareResultItem.FullPath;
                                        lstResult.Add(oViewDetailItem3);
                                        break;
                                }

                                break;
                            default:

                                // Every other subcategory becomes a registry row built from Root,
                                // Key and optional Value, the same way as the startup registry
                                // case.
                                ViewDetailItem oViewDetailItem1 = new ViewDetailItem();
                                oViewDetailItem1.IsRegistry = true;
                                oViewDetailItem1.Guid = oMalwareResultItem.sGuid;
                                oViewDetailItem1.sRegLocation = String.Format(@"{0}\{1}", oMalwareResultItem.Root.ToString(), oMalwareResultItem.Key);
                                oViewDetailItem1.Item = (!String.IsNullOrEmpty(oMalwareResultItem.Value)) ? String.Format(@"{0}\{1}\{2}", oMalwareResultItem.Root.ToString(), oMalwareResultItem.Key, oMalwareResultItem.Value).ToLower() : String.Format(@"{0}\{1}", oMalwareResultItem.Root.ToString(), oMalwareResultItem.Key).ToLower();
                                lstResult.Add(oViewDetailItem1);

                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("GetRegistryList", ex);
                    }
                }

                return lstResult;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GetRegistryList", ex);
                return lstResult;
            }
            finally
            {
                lstResult = null;
            }
        }

        /// <summary>
        /// Moves the finished rows into the bound collection on the UI thread. The adds are
        /// bracketed by SuspendNotifications and ResumeNotifications on the collection.
        /// </summary>
        private void NotifyControlUpdation(List<ViewDetailItem> lstResult)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, new Action(() =>
                {
                    try
                    {
                        lstDetailItem.SuspendNotifications();
                        foreach (ViewDetailItem oViewDetailItem in lstResult)
                        {
                            try
                            {
                                // Each add has its own try, so one failing row is logged and the
                                // remaining rows are still added before notifications resume.
                                this.lstDetailItem.Add(oViewDetailItem);
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException(" lstDetailItem", ex);
                            }

                        }
                        this.lstDetailItem.ResumeNotifications();
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("lstDetailItem", ex);

                    }
                }));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("NotifyControlUpdation", ex);

            }
        }
    }
}
