/*
 * Builds the list of applications shown in a toolbox panel and handles clicks on their buttons.
 * InitData reads the license state, loads downloaded data through GetActCenterDetail, filters it
 * through GetFilteredActCenterItems into display models and publishes them on the UI dispatcher.
 * GetActCount applies the same rules to count items not yet installed, without building models.
 * The button commands send a clicked model to one of three actions: start an installed executable,
 * open its link, or, after a confirmation dialog, download in the background. A finished or
 * declined download calls InitData again so install states refresh. Filtering trims blank entries
 * from each item's OS, inclusion and exclusion lists in place, so reading the data also changes
 * it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using JALVEMEX.ViewModel.Utils;

namespace JALVEMEX.ViewModel.UC
{
    /// <summary>
    /// IsRegistered is shared state: InitData sets it and PerformBtnInstallAction reads it, so a
    /// click behaves according to the mode that was last loaded.
    /// </summary>
    public class ToolBoxViewModel : cBaseWindowModel
    {
        private string heading;
        /// <summary>
        /// InitData picks this from the string table according to the license state; the setter
        /// raises the change notice that bound views need.
        /// </summary>
        public string Heading
        {
            get { return heading; }
            set { heading = value; OnPropertyChanged("Heading"); }
        }

        private string description;
        public string Description
        {
            get { return description; }
            set { description = value; OnPropertyChanged("Description"); }
        }

        private bool isRegistered;
        /// <summary>
        /// Only InitData sets this. Until InitData runs it stays false, so clicks take the
        /// unregistered path.
        /// </summary>
        public bool IsRegistered
        {
            get { return isRegistered; }
            set { isRegistered = value; OnPropertyChanged("IsRegistered"); }
        }

        private System.Collections.ObjectModel.ObservableCollection <ActDisplayModelBase> lstActItems;
        public System.Collections.ObjectModel.ObservableCollection<ActDisplayModelBase> LsActItems
        {
            get { return lstActItems; }
            set { lstActItems = value; OnPropertyChanged("LsActItems"); }
        }

        private System.Collections.ObjectModel.ObservableCollection<ActDisplayModelBase> lstActRegItems;
        /// <summary>
        /// Both license modes publish their filtered list here. InitData swaps in a whole new
        /// collection rather than editing the old one, and the setter's change notice is what makes
        /// the view rebind.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ActDisplayModelBase> LsActItemsReg
        {
            get { return lstActRegItems; }
            set { lstActRegItems = value; OnPropertyChanged("LsActItemsReg"); }
        }

        private string noItemFound;
        public string NoItemFound
        {
            get { return noItemFound; }
            set { noItemFound = value; OnPropertyChanged("NoItemFound"); }
        }

        private bool isNoItemFound;
        /// <summary>
        /// Set true when no data loaded or when filtering left zero items, and false when at least
        /// one item passed.
        /// </summary>
        public bool IsNoItemFound
        {
            get { return isNoItemFound; }
            set { isNoItemFound = value; OnPropertyChanged("IsNoItemFound"); }
        }

        /// <summary>
        /// Loads nothing, so the collections stay null and the flags stay false until InitData is
        /// called.
        /// </summary>
        public ToolBoxViewModel()
        {

        }

        #region Button Commands

        /// <summary>
        /// Each read of the property builds a new DelegateCommand, and both commands take their
        /// enabled state from the inherited CanExecute flag.
        /// </summary>
        public ICommand IsClickedInstalled { get { return new DelegateCommand(PerformBtnInstallAction, CanExecuteEvent); } }
        /// <summary>
        /// This variant skips the license check and always goes straight to
        /// PerformInstalledInstallAction.
        /// </summary>
        public ICommand RegisterClickedInstalled { get { return new DelegateCommand(PerformInstalledInstallAction, InstalledCanExecuteEvent); } }


        /// <summary>
        /// The order of checks decides the action. OpenInBrowser wins over install state, so an
        /// installed item flagged for the browser still opens SLinkUrl. Only installed items
        /// without the flag start locally, and every other case also starts SLinkUrl. Failures such
        /// as a Process.Start error are logged and swallowed.
        /// </summary>
        void PerformInstalledInstallAction(object b)
        {
            try
            {
                // A parameter that is not a display model, null included, fails this test and
                // nothing happens.
                if (b is ActDisplayModelBase)
                {
                    ActDisplayModelBase obj = (ActDisplayModelBase)b;
                    if (obj != null)
                    {
                        if (obj.OpenInBrowser)
                        {
                            System.Diagnostics.Process.Start(obj.SLinkUrl);
                        }
                        else if (obj.InstallStatus)
                        {
                            OpenApplicationfromPath(obj);
                        }
                        else
                        {
                            System.Diagnostics.Process.Start(obj.SLinkUrl);
                        }

                    }
                    
                  
                }
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("PerformInstalledInstallAction from Registered Page", ex);
            }
        }

        /// <summary>
        /// In registered mode every click goes to PerformInstalledInstallAction. In unregistered
        /// mode install state is checked before the browser flag, the reverse of that method. An
        /// installed item therefore starts locally even when flagged for the browser, a
        /// not-installed browser item opens its link, and any other item is offered for download.
        /// </summary>
        void PerformBtnInstallAction(object b)
        {
            try
            {
                if (b is ActDisplayModelBase)
                {
                    /* Try to open Installed App Only */
                    if (IsRegistered)
                    {
                        PerformInstalledInstallAction(b);
                    }
                    else
                    {
                        bool OpenInWeb = false;
                        ActDisplayModelBase obj = (ActDisplayModelBase)b;

                        if (obj != null)
                        {
                            OpenInWeb = obj.OpenInBrowser;

                            if (obj.InstallStatus)
                            {
                                OpenApplicationfromPath(obj);
                            }
                            else if (OpenInWeb)
                            {
                                System.Diagnostics.Process.Start(obj.SLinkUrl);
                            }
                            else
                            {
                                /* Show Confirmation Dialog to download */
                                if (JALVEMEX.ViewModel.Dialogs.cDialogNotifier.OfferApp(obj))
                                {
                                    // Marks the model busy while the download runs; the
                                    // continuation clears the flag whatever the outcome.
                                    obj.IsClickedButton = true;
                                    // The download runs on a task, so the command returns at once.
                                    // No scheduler is passed to ContinueWith, so the continuation
                                    // is not sent back to the UI thread; InitData moves its
                                    // collection updates onto the dispatcher itself.
                                    System.Threading.Tasks.Task.Factory.StartNew<BrileDor.Upgrader.eDownloadStatus>(() =>
                                    {
                                        // Hands the link URL and the prepared SLinkParams to the
                                        // download; the status it returns decides whether an error
                                        // dialog follows.
                                        return JALVEMEX.UIClasses.UIGlobalObjects.oNotificationManager.DowloadFile(obj.SLinkUrl, "", obj.SLinkParams);
                                    }).ContinueWith((res) =>
                                    {
                                        obj.IsClickedButton = false;
                                        // Reloads the lists so a newly installed product shows its
                                        // installed texts and button.
                                        InitData();
                                        // Every status other than Success, not only one particular
                                        // failure, shows the OK dialog.
                                        if (res.Result != BrileDor.Upgrader.eDownloadStatus.Success)
                                        {
                                            JALVEMEX.ViewModel.Dialogs.cDialogNotifier.InformDialog(BrileDor.Base.StringLoader.GetString("s93"), BrileDor.Base.StringLoader.GetString("s94"), JALVEMEX.ViewModel.Dialogs.MessageDialogType.OK);
                                        }
                                    });
                                }
                                else
                                {
                                    // Declining the offer also reloads the lists.
                                    InitData();
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("PerformBtnInstallAction from Actcenter", ex);
            }
        }

        /// <summary>
        /// Takes the first path in list order whose file exists and starts it; with none present it
        /// opens SWebsite. A null path list does nothing, and an empty list falls through to the
        /// website. For example, with [C:\A\x.exe, C:\B\x.exe] and only the second present, the
        /// second is started.
        /// </summary>
        void OpenApplicationfromPath(ActDisplayModelBase b)
        {
            try
            {
                if (b.AppExePath != null)
                {
                    string AppPAth = b.AppExePath.FirstOrDefault(X => BrileDor.Utility.cFileSystemHelper.FileExistsManaged(X));
                    if (!string.IsNullOrEmpty(AppPAth))
                    {
                        System.Diagnostics.Process.Start(AppPAth);
                    }
                    else
                    {
                        System.Diagnostics.Process.Start(b.SWebsite);
                    }
                }

            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("OpenApplicationfromPath", ex);
            }
        }

        #endregion

        #region InitDataAndMethods

        /// <summary>
        /// Number of items the Startup Manager lists, shown on its tab.
        /// </summary>
        internal int GetStartUpManagerDataCount()
        {
            // The count starts at 0, so any failure while building or loading the manager returns
            // 0 instead of throwing.
            int iCount = 0;
            try
            {
                // A new manager is built on each call and nothing is cached, so every count
                // reloads the startup details.
                BrileDor.StartupManager.cStartupManager oStartupManager = new BrileDor.StartupManager.cStartupManager(false);
                oStartupManager.Get_StartManagerDetails(false);
                iCount = oStartupManager.listStartupItems.Count;
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("ToolBoxViewModel.GetStartUpManagerDataCount", ex);
            }
            return iCount;
        }

        /// <summary>
        /// Must run before the lists show anything, and it runs again after each download attempt
        /// or declined offer. Heading and Description are set before the data loads, so they change
        /// even when no data comes back. Memory is flushed at the end whether or not loading
        /// succeeded.
        /// </summary>
        public void InitData()
        {
            System.Collections.ObjectModel.ObservableCollection<ActDisplayModelBase> lstResult = null;
            BrileDor.Upgrader.cActCenterDetails lst = null;
            try
            {
                // Only the Registered state counts as registered; every other license state takes
                // the trial texts and filters.
                if (BrileDor.Base.GlobalObjects.LicManager.regDetails.RegStatus == BrileDor.Base.eRegStats.Registered)
                {
                    IsRegistered = true;
                    Heading = BrileDor.Base.StringLoader.GetString("s95");
                    Description = BrileDor.Base.StringLoader.GetString("s96");

                }
                else
                {
                    IsRegistered = false;
                    Heading = BrileDor.Base.StringLoader.GetString("s97");
                    Description = BrileDor.Base.StringLoader.GetString("s98");
                }
                // Null means no data was loaded. In that case only IsNoItemFound is set and the
                // current list is left as it was.
                lst = GetActCenterDetail();
                if (lst != null)
                {
                    lstResult = new System.Collections.ObjectModel.ObservableCollection<ActDisplayModelBase>();
                    // Invoke waits until the dispatcher has run the delegate at Background
                    // priority. The collections are therefore replaced on the UI thread before the
                    // completion notice below is sent.
                    App.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
                    {
                        // isTrial is simply the inverse of IsRegistered. Both branches write to
                        // LsActItemsReg and differ only in that flag.
                        if (!IsRegistered)
                        {
                            lstResult = GetFilteredActCenterItems(lst, true);
                            if (lstResult.Count() > 0)
                            {
                                LsActItemsReg = new System.Collections.ObjectModel.ObservableCollection<ActDisplayModelBase>(lstResult);
                                IsNoItemFound = false;
                            }
                            else
                            {
                                // An empty result gets an empty collection rather than null, so
                                // the view binds to an empty list and shows the no-items state.
                                LsActItemsReg = new System.Collections.ObjectModel.ObservableCollection<ActDisplayModelBase>();
                                IsNoItemFound = true;
                            }

                        }
                        else
                        {
                            lstResult = GetFilteredActCenterItems(lst, false);
                            if (lstResult.Count() > 0)
                            {
                                LsActItemsReg = new System.Collections.ObjectModel.ObservableCollection<ActDisplayModelBase>(lstResult);
                                IsNoItemFound = false;
                            }
                            else
                            {
                                LsActItemsReg = new System.Collections.ObjectModel.ObservableCollection<ActDisplayModelBase>();
                                IsNoItemFound = true;
                            }
                        }

                    }));
                }
                else
                {
                    IsNoItemFound = true;
                }

                // Tells the main window's view model that loading has finished. The cast needs
                // App.oMainWindowReference to have a MainWindowViewModel as its DataContext;
                // otherwise it throws and the error is logged.
                JALVEMEX.ViewModel.Utils.cUIThread.UIThread(App.Current.Dispatcher, () =>
                {
                    ((JALVEMEX.ViewModel.FRMS.MainWindowViewModel)App.oMainWindowReference.DataContext).NotifyCompletedupgrade();
                });
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("InitData", ex);
            }
            finally
            {
                BrileDor.Utility.MemoryManagement.FlushMemory();
            }
        }

        /// <summary>
        /// Turns loaded items into display models. Each mode first drops items meant only for the
        /// other mode, then applies the OS, UTM-source and language rules, and registered mode also
        /// needs a price entry. An item that fails a rule is skipped, and an exception on one item
        /// is logged without stopping the rest. Returns an empty collection when nothing passes.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<ActDisplayModelBase> GetFilteredActCenterItems(BrileDor.Upgrader.cActCenterDetails oItems, bool isTrial = false)
        {
            System.Collections.ObjectModel.ObservableCollection<ActDisplayModelBase> lstResult = null;
            try
            {
                lstResult = new System.Collections.ObjectModel.ObservableCollection<ActDisplayModelBase>();
                if (isTrial)
                {
                    // All is used only to walk every item. Each path in the lambda returns true,
                    // so a skip acts like continue and the walk never stops early.
                    oItems.LsItems.Where(X => X.oNotiferType != BrileDor.Upgrader.eNotifyType.ShowInRegisterOnly).All(X =>
                    {
                        try
                        {
                            bool OSMatch = true;
                            bool InclusionCheck = true;
                            bool ExclusionCheck = true;

                            if (X.LsOSList != null)
                            {
                                // Blank and whitespace-only entries are removed from the item's
                                // own lists. The loaded data is therefore changed in place, and
                                // later passes such as GetActCount see the trimmed lists.
                                X.LsOSList.RemoveAll(X2 => string.IsNullOrEmpty(X2.Trim()));
                            }
                            if (X.InclusioncSrc != null)
                            {
                                X.InclusioncSrc.RemoveAll(X2 => string.IsNullOrEmpty(X2.Trim()));
                            }
                            if (X.ExclusionSrc != null)
                            {
                                X.ExclusionSrc.RemoveAll(X2 => string.IsNullOrEmpty(X2.Trim()));
                            }

                            // A list that is empty after trimming turns that rule off. For
                            // example, an OS list holding only " " becomes empty, and the item
                            // then shows on any OS.
                            OSMatch = X.LsOSList.Count > 0;
                            InclusionCheck = X.InclusioncSrc.Count > 0;
                            ExclusionCheck = X.ExclusionSrc.Count > 0;

                            if (OSMatch)
                            {
                                // The OS rule is a case-insensitive substring test against the
                                // machine's OS name. For example, the entry "windows 10" matches
                                // "Microsoft Windows 10 Pro". If no entry matches, the item is
                                // skipped.
                                if (X.LsOSList.FirstOrDefault(X2 => BrileDor.Base.GlobalObjects.oHardwareDetails.OS.ToLower().Contains(X2.ToLower())) == null)
                                {
                                    return true;
                                }
                            }

                            // When inclusion entries exist, the lowercased UTM source must equal
                            // one of them exactly. Entries are compared as stored, so an entry
                            // with capitals never matches. The exclusion rule skips the item when
                            // the source is listed.
                            if (InclusionCheck && !X.InclusioncSrc.Contains(BrileDor.Base.GlobalObjects.GetUTMSource().ToLower()))
                            {
                                return true;
                            } 
                            if (ExclusionCheck && X.ExclusionSrc.Contains(BrileDor.Base.GlobalObjects.GetUTMSource().ToLower()))
                            {
                                return true;
                            }

                            ActDisplayModelBase oModel = new ActDisplayModelBase();
                            oModel.ProductId = X.ProductID;
                            oModel.ProductName = X.ProductName;
                            oModel.DisplayIcon = X.IconUrl;
                            // Install status is read once here. It decides which texts are chosen
                            // below and which action a later click takes.
                            oModel.InstallStatus = BrileDor.Base.GlobalObjects.oHelper.CheckPathInstalled(X.InstalledPath, X.InstallTypeReg, false);
                            // Trial mode links to DownloadURL, while the registered branch links
                            // to BuyNowUrl.
                            oModel.SLinkUrl = X.DownloadURL;
                            oModel.STrackURL = X.TrackUrl;
                            oModel.SLinkParams = BrileDor.Base.GlobalObjects.PrepaireExeParam(X.ExeParams);
                            oModel.OpenInBrowser = X.DownloadURLIsWeb;
                            oModel.SWebsite = X.WebsiteUrl;
                            oModel.SEula = X.ProductEula;
                            oModel.SPrivacyPolicy = X.ProductPrivacy;
                            // A new list is built from AppExePathList, so the model and the item
                            // do not share one list.
                            oModel.AppExePath = new List<string>(X.AppExePathList);

                            // Text is looked up by the current language code, ignoring case. Only
                            // when bShowEnglish is set does it fall back to "en", and an item with
                            // no text at all is skipped.
                            BrileDor.Upgrader.cActTextItem oText = X.TextDetails.FirstOrDefault(Y => Y.LangCode.ToLower() == BrileDor.Base.GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.ShortNameAbv.ToLower());
                            if (oText == null && X.bShowEnglish)
                            {//For Local
                                oText = X.TextDetails.FirstOrDefault(Y => Y.LangCode.ToLower() == "en");
                            }
                            if (oText != null)
                            {
                                // Installed and not-installed items get different description and
                                // button texts.
                                oModel.DescHead1 = oModel.InstallStatus ? oText.InstalledDesc : oText.NotInstalledDesc;
                                oModel.DescHead2 = oModel.InstallStatus ? oText.InstalledDesc2 : oText.NotInstalledDesc2;
                                oModel.SLinkText = oModel.InstallStatus ? oText.DlBtnInstalledText : oText.DlBtnNotInstalledText;
                            }
                            else
                            {
                                return true;
                            }
                            lstResult.Add(oModel);
                        }
                        catch (Exception ex)
                        {
                            BrileDor.Base.GlobalObjects.AppLogger.LogException("GetActCenterItems", ex);
                        }
                        return true;
                    });
                }
                else
                {
                    // The rules run in the same sequence as the trial branch, except that
                    // trial-only items are dropped and exclusion is checked before inclusion.
                    // Either failure skips the item, so this order does not change which items
                    // pass.
                    oItems.LsItems.Where(X => X.oNotiferType != BrileDor.Upgrader.eNotifyType.ShowInTrialOnly).All(X =>
                    {
                        try
                        {
                            bool OSMatch = true;
                            bool InclusionCheck = true;
                            bool ExclusionCheck = true;

                            if (X.LsOSList != null)
                            {
                                X.LsOSList.RemoveAll(X2 => string.IsNullOrEmpty(X2.Trim()));
                            }
                            if (X.InclusioncSrc != null)
                            {
                                X.InclusioncSrc.RemoveAll(X2 => string.IsNullOrEmpty(X2.Trim()));
                            }
                            if (X.ExclusionSrc != null)
                            {
                                X.ExclusionSrc.RemoveAll(X2 => string.IsNullOrEmpty(X2.Trim()));
                            }

                            OSMatch = X.LsOSList.Count > 0;
                            InclusionCheck = X.InclusioncSrc.Count > 0;
                            ExclusionCheck = X.ExclusionSrc.Count > 0;

                            if (OSMatch)
                            {
                                if (X.LsOSList.FirstOrDefault(X2 => BrileDor.Base.GlobalObjects.oHardwareDetails.OS.ToLower().Contains(X2.ToLower())) == null)
                                {
                                    return true;
                                }
                            }
                            if (ExclusionCheck && X.ExclusionSrc.Contains(BrileDor.Base.GlobalObjects.GetUTMSource().ToLower()))
                            {
                                return true;
                            } 
                            if (InclusionCheck && !X.InclusioncSrc.Contains(BrileDor.Base.GlobalObjects.GetUTMSource().ToLower()))
                            {
                                return true;
                            } 
                            ActDisplayModelBase oModel = new ActDisplayModelBase();
                            oModel.ProductId = X.ProductID;
                            oModel.ProductName = X.ProductName;
                            oModel.DisplayIcon = X.IconUrl;
                            oModel.InstallStatus = BrileDor.Base.GlobalObjects.oHelper.CheckPathInstalled(X.InstalledPath, X.InstallTypeReg, false);
                            oModel.SLinkUrl = X.BuyNowUrl;
                            oModel.STrackURL = X.TrackUrl;
                            oModel.SLinkParams = BrileDor.Base.GlobalObjects.PrepaireExeParam(X.ExeParams);
                            oModel.OpenInBrowser = X.DownloadURLIsWeb;
                            oModel.SWebsite = X.WebsiteUrl;
                            oModel.SEula = X.ProductEula;
                            oModel.SPrivacyPolicy = X.ProductPrivacy;
                            oModel.AppExePath = new List<string>(X.AppExePathList);

                            // The price is matched, ignoring case, against the country code from
                            // GetCountryCodeForPrice(true).
                            BrileDor.Upgrader.cPriceDetail oPrice = X.LsPriceDetails.FirstOrDefault(Y => Y.CountryCode.ToLower() == BrileDor.Base.GlobalObjects.GetCountryCodeForPrice(true).ToLower());
                            BrileDor.Upgrader.cActTextItem oText = X.TextDetails.FirstOrDefault(Y => Y.LangCode.ToLower() == BrileDor.Base.GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.ShortNameAbv.ToLower());
                            if (oText == null && X.bShowEnglish)
                            {//For Local
                                oText = X.TextDetails.FirstOrDefault(Y => Y.LangCode.ToLower() == "en");
                                if (oPrice == null)
                                {
                                    X.LsPriceDetails.FirstOrDefault(Y => Y.CountryCode.ToLower() == "us");
                                }
                            }
                            if (oText != null)
                            {
                                // With no local price, items that allow English fall back to the
                                // "us" entry. If there is still no price the item is skipped, so
                                // every registered-mode model has a price.
                                if (oPrice == null && X.bShowEnglish)
                                {//For Local
                                    oPrice = X.LsPriceDetails.FirstOrDefault(Y =>Y.CountryCode.ToLower() == "us");
                                }
                                if (oPrice == null)
                                {
                                    return true;
                                }
                                // Registered mode uses the Url variants of the button texts.
                                oModel.SLinkText = oModel.InstallStatus ? oText.DlBtnInstalledUrlText : oText.DlBtnNotInstalledUrlText;
                                // Installed items show SalePriceFoundDesc when it is set and
                                // SalePriceDesc otherwise; not-installed items always show
                                // SalePriceDesc.
                                oModel.DescHead1 = oModel.InstallStatus?(oPrice.SalePriceFoundDesc == null? oPrice.SalePriceDesc : oPrice.SalePriceFoundDesc) : oPrice.SalePriceDesc;
                                oModel.DescHead2 = oModel.InstallStatus ? oText.InstalledDesc2 : oText.NotInstalledDesc2;
                            }
                            else
                            {
                                return true;
                            }
                            lstResult.Add(oModel);
                        }
                        catch (Exception ex)
                        {
                            BrileDor.Base.GlobalObjects.AppLogger.LogException("GetActCenterItems", ex);
                        }
                        return true;
                    });
                }
                return lstResult;
            }
            catch (Exception ex)
            {
                // On failure, returns the models gathered before the exception.
                BrileDor.Base.GlobalObjects.AppLogger.LogException("GetActCenterItems", ex);
                return lstResult;
            }
            finally
            {
                lstResult = null;
            }
        }

        /// <summary>
        /// Counts items that would be listed and are not installed, using the same mode, OS,
        /// UTM-source, language and, in registered mode, price rules as GetFilteredActCenterItems,
        /// but without building models. Returns 0 when no data loads or everything is filtered out.
        /// </summary>
        internal int GetActCount()
        {
            int lstCount=0;
            BrileDor.Upgrader.cActCenterDetails lst = null;
            try
            {
                // This local flag reads the license state directly, so the count does not depend
                // on whether InitData has run.
                bool IsRegistered = BrileDor.Base.GlobalObjects.LicManager.regDetails.RegStatus == BrileDor.Base.eRegStats.Registered;
                lst = GetActCenterDetail();
                if (lst != null)
                {
                    if (!IsRegistered)
                    {
                        // Installed items are removed in the Where before the other rules run,
                        // whereas the display list keeps them with their installed texts.
                        lst.LsItems.Where(X => X.oNotiferType != BrileDor.Upgrader.eNotifyType.ShowInRegisterOnly && !BrileDor.Base.GlobalObjects.oHelper.CheckPathInstalled(X.InstalledPath, X.InstallTypeReg, false)).All(X =>
                          {
                              try
                              {
                                  bool OSMatch = true;
                                  bool InclusionCheck = true;
                                  bool ExclusionCheck = true;

                                  if (X.LsOSList != null)
                                  {
                                      X.LsOSList.RemoveAll(X2 => string.IsNullOrEmpty(X2.Trim()));
                                  }
                                  if (X.InclusioncSrc != null)
                                  {
                                      X.InclusioncSrc.RemoveAll(X2 => string.IsNullOrEmpty(X2.Trim()));
                                  }
                                  if (X.ExclusionSrc != null)
                                  {
                                      X.ExclusionSrc.RemoveAll(X2 => string.IsNullOrEmpty(X2.Trim()));
                                  }

                                  OSMatch = X.LsOSList.Count > 0;
                                  InclusionCheck = X.InclusioncSrc.Count > 0;
                                  ExclusionCheck = X.ExclusionSrc.Count > 0;

                                  if (OSMatch)
                                  {
                                      if (X.LsOSList.FirstOrDefault(X2 => BrileDor.Base.GlobalObjects.oHardwareDetails.OS.ToLower().Contains(X2.ToLower())) == null)
                                      {
                                          return true;
                                      }
                                  }
                                  if (ExclusionCheck && X.ExclusionSrc.Contains(BrileDor.Base.GlobalObjects.GetUTMSource().ToLower()))
                                  {
                                      return true;
                                  } 
                                  if (InclusionCheck && !X.InclusioncSrc.Contains(BrileDor.Base.GlobalObjects.GetUTMSource().ToLower()))
                                  {
                                      return true;
                                  } 
                                  BrileDor.Upgrader.cActTextItem oText = X.TextDetails.FirstOrDefault(Y => Y.LangCode.ToLower() == BrileDor.Base.GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.ShortNameAbv.ToLower());
                                  if (oText == null && X.bShowEnglish)
                                  {//For Local
                                      oText = X.TextDetails.FirstOrDefault(Y => Y.LangCode.ToLower() == "en");
                                  }
                                  if (oText != null)
                                  {
                                      // In unregistered mode an item is counted as soon as a text
                                      // exists; no price is needed.
                                      lstCount++;
                                  }
                              }
                              catch (Exception ex)
                              {
                                  BrileDor.Base.GlobalObjects.AppLogger.LogException("GetActCount", ex);
                              }
                              return true;
                          });
                    }
                    else
                    {
                        lst.LsItems.Where(X => X.oNotiferType != BrileDor.Upgrader.eNotifyType.ShowInTrialOnly && !BrileDor.Base.GlobalObjects.oHelper.CheckPathInstalled(X.InstalledPath, X.InstallTypeReg, false)).All(X =>
                          {
                              try
                              {
                                  bool OSMatch = true;
                                  bool InclusionCheck = true;
                                  bool ExclusionCheck = true;

                                  if (X.LsOSList != null)
                                  {
                                      X.LsOSList.RemoveAll(X2 => string.IsNullOrEmpty(X2.Trim()));
                                  }
                                  if (X.InclusioncSrc != null)
                                  {
                                      X.InclusioncSrc.RemoveAll(X2 => string.IsNullOrEmpty(X2.Trim()));
                                  }
                                  if (X.ExclusionSrc != null)
                                  {
                                      X.ExclusionSrc.RemoveAll(X2 => string.IsNullOrEmpty(X2.Trim()));
                                  }

                                  OSMatch = X.LsOSList.Count > 0;
                                  InclusionCheck = X.InclusioncSrc.Count > 0;
                                  ExclusionCheck = X.ExclusionSrc.Count > 0;

                                  if (OSMatch)
                                  {
                                      if (X.LsOSList.FirstOrDefault(X2 => BrileDor.Base.GlobalObjects.oHardwareDetails.OS.ToLower().Contains(X2.ToLower())) == null)
                                      {
                                          return true;
                                      }
                                  }
                                  if (ExclusionCheck && X.ExclusionSrc.Contains(BrileDor.Base.GlobalObjects.GetUTMSource().ToLower()))
                                  {
                                      return true;
                                  } 
                                  if (InclusionCheck && !X.InclusioncSrc.Contains(BrileDor.Base.GlobalObjects.GetUTMSource().ToLower()))
                                  {
                                      return true;
                                  } 
                                  BrileDor.Upgrader.cActTextItem oText = X.TextDetails.FirstOrDefault(Y => Y.LangCode.ToLower() == BrileDor.Base.GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.ShortNameAbv.ToLower());
                                  if (oText == null && X.bShowEnglish)
                                  {//For Local
                                      oText = X.TextDetails.FirstOrDefault(Y => Y.LangCode.ToLower() == "en");
                                  }
                                  if (oText != null)
                                  {
                                      // In registered mode an item also needs a price, with the
                                      // same "us" fallback, before it is counted.
                                      BrileDor.Upgrader.cPriceDetail oPrice = X.LsPriceDetails.FirstOrDefault(Y => Y.CountryCode.ToLower() == BrileDor.Base.GlobalObjects.GetCountryCodeForPrice(true).ToLower());
                                      if (oPrice == null && X.bShowEnglish)
                                      {//For Local
                                          oPrice = X.LsPriceDetails.FirstOrDefault(Y => Y.CountryCode.ToLower() == "us");
                                      }
                                      if (oPrice != null)
                                      {
                                          lstCount++;
                                      }
                                  }
                              }
                              catch (Exception ex)
                              {
                                  BrileDor.Base.GlobalObjects.AppLogger.LogException("GetActCount", ex);
                              }
                              return true;
                          });
                    }
                }
                return lstCount;
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("GetActCount", ex);
                return lstCount;
            }
            finally
            {
                lst=null;
            }
        }

        /// <summary>
        /// Loads the downloaded data and removes every item whose ProductID is in the list from
        /// GetOfferExcuionProducts. Returns null when nothing was downloaded or loading failed, and
        /// callers treat null as no items.
        /// </summary>
        BrileDor.Upgrader.cActCenterDetails GetActCenterDetail()
        {
            BrileDor.Upgrader.cActCenterDetails oRes = null;
            try
            {
                var objUpgrader = new BrileDor.Upgrader.UpgradeManager();
                oRes = objUpgrader.GetDownloadedActData();
                var lstProdID = BrileDor.Base.GlobalObjects.GetOfferExcuionProducts();
                if(lstProdID.Count() >0 && oRes != null)
                {
                    // RemoveAll edits the loaded object's own list in place.
                    oRes.LsItems.RemoveAll(X => lstProdID.Contains(X.ProductID));
                }
                return oRes;
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("GetActCenterDetail", ex);
                return oRes;
            }
            finally
            {
                oRes = null;
            }
        }

        #endregion
        #region "Can Execute Methods"

        /// <summary>
        /// Both commands share the inherited CanExecute flag, so they are enabled and disabled
        /// together; the parameter is ignored.
        /// </summary>
        private bool CanExecuteEvent(object b)
        {
            return CanExecute;
        }
        
        private bool InstalledCanExecuteEvent(object b)
        {
            return CanExecute;
        }

        #endregion
    }
}
