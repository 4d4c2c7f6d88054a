/*
 * Backs the startup manager screen: a background worker gathers startup entries, can rescan and
 * sort them, and adds them one by one to the bound LsResults collection on the UI dispatcher.
 * While it runs, APP_BUSY is set and the main window's top menu is disabled. LoadStartupItemsData
 * chooses between a full rescan and a rebind of the list the manager already holds. The enable,
 * disable and delete commands run on the UI thread, show one of four confirmation dialogs
 * depending on the chosen entry, and act through the shared cStartupManager, whose
 * listStartupItems is the single source every load reads from.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using JALVEMEX.Model;
using JALVEMEX.Model.UC;
using JALVEMEX.ViewModel;
using JALVEMEX.ViewModel.Dialogs;
using JALVEMEX.ViewModel.FRMS;
using JALVEMEX.ViewModel.Utils;
using BrileDor.Base;
using BrileDor.StartupManager;
using BrileDor.Utility;

namespace JALVEMEX.ViewModel.UC
{
    public class StartupManagerViewModel : cBaseWindowModel
    {
        #region Variable Declarations
        /// <summary>
        /// Holds listStartupItems, the list that DoWork copies into LsResults and that
        /// LoadStartupItemsData checks to decide whether a rescan is needed.
        /// </summary>
        private cStartupManager oStartupManager;
        private ObservableCollection<cStartupItem> _lsResults;
        /// <summary>
        /// The single worker behind every load; its IsBusy flag is what keeps a refresh from
        /// starting a second run over the first.
        /// </summary>
        internal BackgroundWorker oBackgroundSMUpdate;
        private string _strItemFound;
        private bool _hastItemFound;
        private bool _isBusyLoader;
        ScanResultModel _oScanResults;
        private string _IconBase64;
        #endregion //End of Variable Declarations

        #region Public Properties
        public ObservableCollection<cStartupItem> LsResults
        {
            get
            {
                return _lsResults;
            }
            set
            {
                _lsResults = value;
                OnPropertyChanged("LsResults");
            }
        }

        public string ItemFoundText
        {
            get
            {
                return _strItemFound;
            }
            set
            {
                _strItemFound = value;
                OnPropertyChanged("ItemFoundText");
            }
        }

        /// <summary>
        /// True only when a completed load added no entries; DoWork sets it from the final count of
        /// LsResults.
        /// </summary>
        public bool IsNoItemFound
        {
            get
            {
                return _hastItemFound;
            }
            set
            {
                _hastItemFound = value;
                OnPropertyChanged("IsNoItemFound");
            }
        }

        public bool IsVisibleLoader
        {
            get { return _isBusyLoader; }
            set
            {
                _isBusyLoader = value;
                OnPropertyChanged("IsVisibleLoader");
            }
        }

        /// <summary>
        /// The setter raises no change notification, unlike the other properties here.
        /// </summary>
        public ScanResultModel oScanResultModel
        {
            get
            {
                return _oScanResults;
            }
            set
            {
                _oScanResults = value;
            }
        }

        public string IconBase64
        {
            get
            {
                return _IconBase64;
            }
            set
            {
                _IconBase64 = value;
                OnPropertyChanged("IconBase64");
            }
        }
        #endregion

        #region Constructors
        public StartupManagerViewModel()
        {
            try
            {
                // The worker handlers are wired only if this line and the next succeed; any
                // exception here is logged and construction still completes.
                oStartupManager = new cStartupManager(true);
                oScanResultModel = new ScanResultModel();
                IsVisibleLoader = false;
                oBackgroundSMUpdate = new BackgroundWorker();
                oBackgroundSMUpdate.DoWork += new DoWorkEventHandler(oBackgroundSMUpdate_DoWork);
                oBackgroundSMUpdate.RunWorkerCompleted += new RunWorkerCompletedEventHandler(oBackgroundSMUpdate_RunWorkerCompleted);
            }
            catch (Exception oException)
            {
                GlobalObjects.AppLogger.LogException("ViewModel_StartupManagerViewModel",oException);
            }
        }
        #endregion //End of Constructors

        #region Command_Bindings
        /// <summary>
        /// Each getter builds a new DelegateCommand, so every binding read gets a fresh command
        /// object wrapping the same handler.
        /// </summary>
        public ICommand StartupManagerShow
        {
            get
            {
                return new DelegateCommand(StartupManagerShow_Execute);
            }
        }

        public ICommand RefreshStartupCommand
        {
            get
            {
                return new DelegateCommand(RefreshStartupCommand_Execute);
            }
        }

        public ICommand EnableItemCommand
        {
            get
            {
                return new DelegateCommand(EnabledItemCommand_Execute);
            }
        }
        public ICommand DisableItemCommand
        {
            get
            {
                return new DelegateCommand(DisableItemCommand_Execute);
            }
        }
        public ICommand DeleteItemCommand
        {
            get
            {
                return new DelegateCommand(DeleteItemCommand_Execute);
            }
        }
        #endregion //End of Command_Bindings

        #region Event and Delegate Functions
        private void RefreshStartupCommand_Execute(object obj)
        {
            try
            {
                // RunWorkerAsync throws InvalidOperationException on a worker that is already
                // running, so this early return ignores a refresh click during a load.
                if (oBackgroundSMUpdate.IsBusy)
                    return;
                // Uses the default argument true, so a manual refresh always rescans instead of
                // rebinding the cached list.
                LoadStartupItems();
            }
            catch (Exception oException)
            {

                GlobalObjects.AppLogger.LogException("ViewModel_StartupManagerViewModel_RefreshStartupCommand_Execute", oException);
            }
        }

        /// <summary>
        /// BackgroundWorker raises this on the thread that started it, so when the load was started
        /// from the UI these property and menu updates happen there. DoWork catches its own
        /// exceptions, so this cleanup runs after failed loads too.
        /// </summary>
        private void oBackgroundSMUpdate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                IsVisibleLoader = false;
                // Clears the flag DoWork set at the start and re-enables the menu DoWork disabled,
                // so both stay off only while a load is running.
                GlobalObjects.APP_BUSY = false;
                MainWindowViewModel olstrtmgrvm = (MainWindowViewModel)((Window)App.oMainWindowReference).DataContext;
                olstrtmgrvm.EnableDisableTopMenuGrid(true);
            }
            catch (Exception oException)
            {
                GlobalObjects.AppLogger.LogException("WinPCKeeper_ViewModel_oBackgroundSMUpdate_RunWorkerCompleted", oException);
            }
            finally
            {
                // Runs in finally so it happens even when the cleanup above throws.
                MemoryManagement.FlushMemory();
            }
        }

        private void StartupManagerShow_Execute(object obj)
        {
            try
            {
                // Asks the base window model to switch the main window to the startup manager
                // screen; no extra data is passed.
                base.OnCallMainWindowEvent(cEnumsAll.eMainScreen.StartupManager, null);
            }
            catch (Exception oException)
            {

                GlobalObjects.AppLogger.LogException("ViewModel_StartupManagerViewModel_StartupManagerShow_Execute", oException);
            }

        }
        #endregion //End of Event and Delegate Functions

        #region Functions
        /// <summary>
        /// StartupItem
        /// </summary>
        /// <param name="bReloadResults"></param>
        /// <returns></returns>
        public void LoadStartupItems(bool bReloadResults = true)
        {
            try
            {
                // Throws if the worker is already busy; that exception is caught and logged below,
                // so overlapping calls are dropped.
                oBackgroundSMUpdate.RunWorkerAsync(bReloadResults);
            }
            catch (Exception oException)
            {

                GlobalObjects.AppLogger.LogException("WinPCKeeper_ViewModel_StartupManagerViewModel_LoadStartupItems", oException);
            }
        }

        public void LoadStartupItemsData()
        {
            try
            {
                //if we already have Startup manager detail then if seld is visited then just bind new list
                //Else reload new item
                if (oStartupManager != null && oStartupManager.listStartupItems.Count > 0)
                {
                    LoadStartupItems(false);
                }
                else { LoadStartupItems(); }
            }
            catch (Exception oException)
            {
                GlobalObjects.AppLogger.LogException("ViewModel_StartupManagerViewModel_LoadStartupItemsData", oException);
            }
        }
        /// <summary>
        /// To update startup data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void oBackgroundSMUpdate_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Set before any work so the rest of the application sees the busy state for the
                // whole load; RunWorkerCompleted clears it.
                GlobalObjects.APP_BUSY = true;
                MainWindowViewModel olstrtmgrvm = null;
                // The main window's DataContext is read through the UI dispatcher because the
                // window belongs to that thread; the helper is relied on to have filled
                // olstrtmgrvm before the next line uses it.
                JALVEMEX.ViewModel.Utils.cUIThread.UIThread(Application.Current.Dispatcher, () => olstrtmgrvm = (MainWindowViewModel)((Window)App.oMainWindowReference).DataContext);
                olstrtmgrvm.EnableDisableTopMenuGrid(false);
                // Clears the old rows and shows the loader before the possibly slow scan, so the
                // user sees an empty, busy list instead of stale entries.
                App.Current.Dispatcher.Invoke(DispatcherPriority.Background, (Action)delegate
                {
                    if (LsResults != null)
                        LsResults.Clear();
                    IsVisibleLoader = true;
                });
                bool bRecalculateScores = false;
                // A missing or non-bool argument leaves the flag false, which means no rescan,
                // only a rebind of the current list.
                if (e.Argument != null && e.Argument is bool)
                {
                    bRecalculateScores = (bool)e.Argument;
                }
                // Must run before the loop below, because it can replace and re-sort
                // oStartupManager.listStartupItems, and the loop has to read the final order.
                FillStartupList(bRecalculateScores);
                // A fresh collection is assigned instead of reusing the cleared one; its setter
                // raises the LsResults change so the view binds to it before items arrive.
                LsResults = new ObservableCollection<cStartupItem>();
                foreach (cStartupItem StartMgrItems in oStartupManager.listStartupItems)
                {
                    // Dispatcher.Invoke is synchronous, so each entry is added on the UI thread
                    // before the loop moves on, and the list fills in the manager's order.
                    App.Current.Dispatcher.Invoke(DispatcherPriority.Background,(Action)delegate{

                        LsResults.Add(StartMgrItems);
                        // Recomputed after every add, so the label follows the running count:
                        // exactly one entry selects the first text resource, any other count the
                        // second.
                        if (LsResults.Count == 1)
                            ItemFoundText = StringLoader.GetString("s_032734");//Item Found
                        else
                            ItemFoundText = StringLoader.GetString("s_009119");//Items Found
                    });
                }
                // Notifies once more after the loop so bindings read the filled collection.
                OnPropertyChanged("LsResults");
                // With zero entries the label text keeps whatever it last held; only IsNoItemFound
                // changes.
                if (LsResults.Count > 0)
                    IsNoItemFound = false;
                else
                    IsNoItemFound = true;
            }
            catch (Exception oException)
            {
                GlobalObjects.AppLogger.LogException("WinPCKeeper_ViewModel_StartupManagerViewModel_oBackgroundSMUpdate_DoWork", oException);
            }
        }

        /// <summary>
        /// Evaluates the Startup Items and fill the List
        /// </summary>
        /// <param name="bReloadResults">Retrive new Startup Manager list?</param>
        public void FillStartupList(bool bReloadResults = true)
        {
            try
            {
                if (bReloadResults)
                {
                    //Clear previously saved Icons
                    GlobalObjects.oHelper.ClearSavedIcons();
                    //Get latest Startup List
                    oStartupManager.Get_StartManagerDetails(true, true);

                    // Takes a reference to the freshly filled list; it is passed by ref below, so
                    // the scanner may hand back a different list object.
                    List<cStartupItem> lststartItems = oStartupManager.listStartupItems;
                    MainWindowViewModel olstrtmgrvm = null;
                    // Fetched on the UI thread for the same reason as in DoWork: the window's
                    // DataContext belongs to that thread.
                    JALVEMEX.ViewModel.Utils.cUIThread.UIThread(Application.Current.Dispatcher, () => olstrtmgrvm = (MainWindowViewModel)((Window)App.oMainWindowReference).DataContext);

                    // Order matters: the malware scanner loads its data first, and only then are
                    // its results passed to the security scanner that evaluates the startup
                    // entries.
                    olstrtmgrvm.oMainScanner.oMalwareScanner.LoadAppEsteemApiSafeData();
                    olstrtmgrvm.oMainScanner.oSecurityScanner.SetAppEsteemApiData(olstrtmgrvm.oMainScanner.oMalwareScanner.oAppEsteemJsonResults);
                    // Scans every entry of the list in place or by replacing it through ref; the
                    // result in lststartItems is what gets sorted next.
                    olstrtmgrvm.oMainScanner.oSecurityScanner.AllStartItemsScanner(ref lststartItems, false);
                    //Sort on the basis of state and impact
                    App.Current.Dispatcher.Invoke(DispatcherPriority.Background, (Action)delegate
                    {
                        // The sorted list is written back to both the local and the manager's
                        // list, so DoWork binds the sorted order. OrderBy on ItemEnabled puts
                        // false first, so disabled entries lead. With comparable impacts, entries
                        // A (enabled, 3), B (disabled, 1) and C (enabled, 5) come out as B, C, A.
                        oStartupManager.listStartupItems = lststartItems = lststartItems.OrderBy(x => x.ItemEnabled).ThenByDescending(X => X.StartupImpact).ToList();
                    });

                }
            }
            catch (Exception oException)
            {
                GlobalObjects.AppLogger.LogException("WinPCKeeper_ViewModel_StartupManagerViewModel_FillStartupList", oException);
            }
        }

        /// <summary>
        /// Runs on the UI thread through cUIThread because it shows modal dialogs and changes
        /// entries the view is bound to. Anything that is not a cStartupItem is ignored.
        /// </summary>
        private void EnabledItemCommand_Execute(object _object)
        {
            try
            {
                JALVEMEX.ViewModel.Utils.cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    if (_object is cStartupItem)
                    {
                        cStartupItem StartMgrItems = (cStartupItem)_object;
                        // Prefers DisplayName and falls back to Name when DisplayName is null or
                        // empty; this name is used for the self-logon and security-health checks
                        // and in the dialog text.
                        string strStartupItemName = string.IsNullOrEmpty(StartMgrItems.DisplayName) ? StartMgrItems.Name : StartMgrItems.DisplayName;

                        // The checks run in a fixed order: self-logon entry, then a Defender entry
                        // matched by Path, then a security-health entry matched by name. Each
                        // branch returns, so only one dialog is shown and a matching entry never
                        // reaches the generic prompt.
                        if (GlobalObjects.IsSelfLogonStartupItem(strStartupItemName))
                        {
                            if (MessageDialogResult.Yes == cDialogNotifier.InformDialog(StringLoader.GetString("s_045722"), StringLoader.GetString("s_045893"), MessageDialogType.YesNo))
                            {
                                // The last argument is true here and false in the disable handler;
                                // the list is not reloaded afterwards.
                                oStartupManager.EnableDisableItem(StartMgrItems, true, false, true);
                                // The AutoLaunch setting and its registry value are set to true
                                // here, the opposite of the disable and delete paths, so the
                                // stored setting is written only when it was false.
                                if (!GlobalObjects.GENERAL_SETTINGS.AutoLaunch)
                                {
                                    GlobalObjects.GENERAL_SETTINGS.AutoLaunch = true;
                                    GlobalObjects.SetCommonRegValue("AutoLaunch", Convert.ToInt32(GlobalObjects.GENERAL_SETTINGS.AutoLaunch), Microsoft.Win32.RegistryValueKind.DWord);
                                }
                            }
                            return;
                        }

                        // if defender startup item, ask user confirmation.
                        if (GlobalObjects.IsDefenderStartupItem(StartMgrItems.Path))
                        {
                            // The second format argument is a line break for the message text.
                            string strMessageToShow = string.Format(StringLoader.GetString("s_058415"), strStartupItemName, "\n");
                            if (MessageDialogResult.Yes == cDialogNotifier.InformDialog(StringLoader.GetString("s_000221"), strMessageToShow, MessageDialogType.YesNo))
                            {
                                oStartupManager.EnableDisableItem(StartMgrItems, true, false, true);
                            }
                            return;
                        }

                        //if securityhealth is not safe, ask user confirmation.
                        if (GlobalObjects.IsSecurityHealthStartupItem(strStartupItemName))
                        {
                            string strMessageToShow = string.Format(StringLoader.GetString("s_058416"), strStartupItemName, Environment.NewLine);
                            if (MessageDialogResult.Yes == cDialogNotifier.InformDialog(StringLoader.GetString("s_000222"), strMessageToShow, MessageDialogType.YesNo))
                            {
                                oStartupManager.EnableDisableItem(StartMgrItems, true, false, true);
                            }
                            return;

                        }
                        
                        //Show : Do you want to continue with the action to make "test" item as enabled?
                        if (MessageDialogResult.Yes == cDialogNotifier.InformDialog(StringLoader.GetString("s_039625"), string.Format(StringLoader.GetString("s_000223"), strStartupItemName), MessageDialogType.YesNo))
                        {
                            oStartupManager.EnableDisableItem(StartMgrItems, true, false, true);
                        }

                    }
                });
            }
            catch (Exception oException)
            {

                GlobalObjects.AppLogger.LogException("WinPCKeeper_ViewModel_StatartupManagerViewModel_EnabledItemCommand", oException);
            }
        }

        /// <summary>
        /// Mirrors the enable handler's branch order and name fallback, passing false as the last
        /// argument to EnableDisableItem.
        /// </summary>
        private void DisableItemCommand_Execute(object _object)
        {
            try
            {
                JALVEMEX.ViewModel.Utils.cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    if (_object is cStartupItem)
                    {
                        cStartupItem StartMgrItems = (cStartupItem)_object;
                        string strStartupItemName = string.IsNullOrEmpty(StartMgrItems.DisplayName) ? StartMgrItems.Name : StartMgrItems.DisplayName;
                        if (GlobalObjects.IsSelfLogonStartupItem(strStartupItemName))
                        {
                            if (MessageDialogResult.Yes == cDialogNotifier.InformDialog(StringLoader.GetString("s_046718"), StringLoader.GetString("s_046390"), MessageDialogType.YesNo))
                            {
                                oStartupManager.EnableDisableItem(StartMgrItems, true, false, false);
                                // Disabling the self-logon entry also turns AutoLaunch off. The
                                // stored setting and registry value are written only when they
                                // were true, so repeated disables do not write again.
                                if (GlobalObjects.GENERAL_SETTINGS.AutoLaunch)
                                {
                                    GlobalObjects.GENERAL_SETTINGS.AutoLaunch = false;
                                    GlobalObjects.SetCommonRegValue("AutoLaunch", Convert.ToInt32(GlobalObjects.GENERAL_SETTINGS.AutoLaunch), Microsoft.Win32.RegistryValueKind.DWord);
                                }
                            }
                            return;
                        }

                        // if defender startup item, ask user confirmation.
                        if (GlobalObjects.IsDefenderStartupItem(StartMgrItems.Path))
                        {
                            string strMessageToShow = string.Format(StringLoader.GetString("s_058415"), strStartupItemName, "\n");
                            if (MessageDialogResult.Yes == cDialogNotifier.InformDialog(StringLoader.GetString("s_000224"), strMessageToShow, MessageDialogType.YesNo))
                            {
                                oStartupManager.EnableDisableItem(StartMgrItems, true, false, false);
                            }
                            return;
                        }

                        //if securityhealth is not safe, ask user confirmation.
                        if (GlobalObjects.IsSecurityHealthStartupItem(strStartupItemName))
                        {
                            string strMessageToShow = string.Format(StringLoader.GetString("s_058418"), strStartupItemName, Environment.NewLine);
                            if (MessageDialogResult.Yes == cDialogNotifier.InformDialog(StringLoader.GetString("s_000225"), strMessageToShow, MessageDialogType.YesNo))
                            {
                                oStartupManager.EnableDisableItem(StartMgrItems, true, false, false);
                            }
                            return;
                        }
                        //Show : Do you want to continue with the action to make "test" item as disabled?
                        if (MessageDialogResult.Yes == cDialogNotifier.InformDialog(StringLoader.GetString("s_039626"), string.Format(StringLoader.GetString("s_000226"), strStartupItemName), MessageDialogType.YesNo))
                        {
                            oStartupManager.EnableDisableItem(StartMgrItems, true, false, false);
                        }

                    }
                });
            }
            catch (Exception oException)
            {
                GlobalObjects.AppLogger.LogException("WinPCKeeper_ViewModel_StatartupManagerViewModel_DisableItemCommand", oException);
            }
        }

        /// <summary>
        /// Same branch order as the enable and disable handlers. After a confirmed delete in any
        /// branch, the entry is removed from the manager and then from both lists.
        /// </summary>
        private void DeleteItemCommand_Execute(object _object)
        {
            try
            {
                JALVEMEX.ViewModel.Utils.cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    if (_object is cStartupItem)
                    {
                        cStartupItem StartMgrItems = (cStartupItem)_object;
                        string strStartupItemName = string.IsNullOrEmpty(StartMgrItems.DisplayName) ? StartMgrItems.Name : StartMgrItems.DisplayName;
                        if (GlobalObjects.IsSelfLogonStartupItem(strStartupItemName))
                        {
                            if (MessageDialogResult.Yes == cDialogNotifier.InformDialog(StringLoader.GetString("s_045909"), StringLoader.GetString("s_045812"), MessageDialogType.YesNo))
                            {
                                oStartupManager.DeleteItem(StartMgrItems, true, false);
                                // Also removing the entry from the manager's list keeps a later
                                // LoadStartupItemsData rebind, which skips the scanners, from
                                // showing it again.
                                DeleteStartupItem(StartMgrItems);
                                // Deleting the self-logon entry turns AutoLaunch off in the same
                                // way as disabling it.
                                if (GlobalObjects.GENERAL_SETTINGS.AutoLaunch)
                                {
                                    GlobalObjects.GENERAL_SETTINGS.AutoLaunch = false;
                                    GlobalObjects.SetCommonRegValue("AutoLaunch", Convert.ToInt32(GlobalObjects.GENERAL_SETTINGS.AutoLaunch), Microsoft.Win32.RegistryValueKind.DWord);
                                }
                            }
                            return;
                        }

                        // if defender startup item, ask user confirmation.
                        if (GlobalObjects.IsDefenderStartupItem(StartMgrItems.Path))
                        {
                            string strMessageToShow = string.Format(StringLoader.GetString("s_058415"), strStartupItemName, Environment.NewLine);
                            if (MessageDialogResult.Yes == cDialogNotifier.InformDialog(StringLoader.GetString("s_000227"), strMessageToShow, MessageDialogType.YesNo))
                            {
                                oStartupManager.DeleteItem(StartMgrItems, true, false);
                                DeleteStartupItem(StartMgrItems);
                            }
                            return;
                        }

                        //if securityhealth is not safe, ask user confirmation.
                        if (GlobalObjects.IsSecurityHealthStartupItem(strStartupItemName))
                        {
                            string strMessageToShow = string.Format(StringLoader.GetString("s_058415"), strStartupItemName, Environment.NewLine);
                            if (MessageDialogResult.Yes == cDialogNotifier.InformDialog(StringLoader.GetString("s_000228"), strMessageToShow, MessageDialogType.YesNo))
                            {
                                oStartupManager.DeleteItem(StartMgrItems, true, false);
                                DeleteStartupItem(StartMgrItems);
                            }
                            return;
                        }

                        //Show : Do you want to continue with the action to delete "test" item"?
                        if (MessageDialogResult.Yes == cDialogNotifier.InformDialog(StringLoader.GetString("s_039627"), string.Format(StringLoader.GetString("s_045994"), strStartupItemName), MessageDialogType.YesNo))
                        {
                            oStartupManager.DeleteItem(StartMgrItems, true, false);
                            DeleteStartupItem(StartMgrItems);
                        }

                    }

                });
            }
            catch (Exception oException)
            {

                GlobalObjects.AppLogger.LogException("WinPCKeeper_ViewModel_StatartupManagerViewModel_DeleteItemCommand", oException);
            }
        }

        /// <summary>
        /// Removes the same object from the bound collection and from the manager's list. List
        /// Remove returns false and leaves the list as it was when the item is absent, so a repeat
        /// call has no effect on the lists.
        /// </summary>
        private void DeleteStartupItem(cStartupItem sItem)
        {
            try
            {
                LsResults.Remove(sItem);
                oStartupManager.listStartupItems.Remove(sItem);
            }
            catch (Exception oException)
            {

                GlobalObjects.AppLogger.LogException("WinPCKeeper_ViewModel_StatartupManagerViewModel_DeleteStartupItem", oException);
            }
        }

        #endregion
    }
}
