/*
 * Supplies the data and commands behind a tray notification window that reports the last security
 * scan. UpdateScanResultDisplay reads the saved scan details and asks UpdateCategoriesAndCounts
 * for one row per malware id. It copies those rows into lstScanResultItems with a count colour,
 * then fills the titles, descriptions and visibility flags for one of two layouts: detected
 * threats or a cleaning summary. Each of the three commands closes the window through
 * MainWindowCloseDlg, records the tray notifier as the nag source and opens the main app on
 * Overview, and some also start the purchase flow. IsCleanNag links the two halves: the update
 * sets it and ExecuteViewScanResult reads it, so the display must be updated before that command
 * runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using JALVEMEX.Model.UC;
using JALVEMEX.UIClasses;
using JALVEMEX.ViewModel.FRMS;
using JALVEMEX.ViewModel.Utils;
using BrileDor.Base;
using BrileDor.Settings;
namespace JALVEMEX.ViewModel.TrayNG
{
    /// <summary>
    /// Bindable state for the tray security window; every property except IsCleanNag raises
    /// OnPropertyChanged with its own name, so the view refreshes on each assignment, even when the
    /// value has not changed.
    /// </summary>
    public class WindowTraySecutiryViewModel : cBaseNotifierModel
    {
        #region Properties
        private bool _IsTrialVersion;
        /// <summary>
        /// Set once in the constructor as the inverse of the license's IsRegistered flag; nothing
        /// in UpdateScanResultDisplay refreshes it.
        /// </summary>
        public bool IsTrialVersion
        {
            get
            {
                return _IsTrialVersion;
            }
            set
            {
                _IsTrialVersion = value;
                OnPropertyChanged("IsTrialVersion");
            }
        }

        private bool _IsShowUpgradeNow;
        /// <summary>
        /// True only after an update that took the detected-threat branch (SecCount above zero);
        /// the cleaning branch sets it false.
        /// </summary>
        public bool IsShowUpgradeNow
        {
            get
            {
                return _IsShowUpgradeNow;
            }
            set
            {
                _IsShowUpgradeNow = value;
                OnPropertyChanged("IsShowUpgradeNow");
            }
        }

        private string _UpgradeNowButtonText;
        /// <summary>
        /// Starts as the purchase text on every update; the detected-threat branch then switches it
        /// to the renew text when the subscription has expired.
        /// </summary>
        public string UpgradeNowButtonText
        {
            get
            {
                return _UpgradeNowButtonText;
            }
            set
            {
                _UpgradeNowButtonText = value;
                OnPropertyChanged("UpgradeNowButtonText");
            }
        }
        private bool _IsShowCleanStatus;
        /// <summary>
        /// Opposite of IsShowUpgradeNow after each update: true for the cleaning layout, false for
        /// the detected-threat layout.
        /// </summary>
        public bool IsShowCleanStatus
        {
            get
            {
                return _IsShowCleanStatus;
            }
            set
            {
                _IsShowCleanStatus = value;
                OnPropertyChanged("IsShowCleanStatus");
            }
        }

        private bool _bIsImgShield;
        /// <summary>
        /// Reset to false at the start of every update; no code here sets it to true.
        /// </summary>
        public bool bIsImgShield
        {
            get
            {
                return _bIsImgShield;
            }
            set
            {
                _bIsImgShield = value;
                OnPropertyChanged("bIsImgShield");
            }
        }
        private cUIEnum.eScanCompletedlevel _EFinalLevel;
        /// <summary>
        /// Assigned twice per update: first from the saved SecurityPercent, then from the highest
        /// threat level among the result rows, or again from SecurityPercent when there are no
        /// rows.
        /// </summary>
        public cUIEnum.eScanCompletedlevel EFinalLevel
        {
            get
            {
                return _EFinalLevel;
            }
            set
            {
                _EFinalLevel = value;
                OnPropertyChanged("EFinalLevel");
            }
        }
        private string _Title;
        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                _Title = value;
                OnPropertyChanged("Title");
            }
        }
        private string _SecurityTitle;
        public string SecurityTitle
        {
            get
            {
                return _SecurityTitle;
            }
            set
            {
                _SecurityTitle = value;
                OnPropertyChanged("SecurityTitle");
            }
        }

        private string _SecurityTitleColor;
        /// <summary>
        /// Holds an ARGB hex colour string chosen in UpdateScanResultDisplay; the detected branch
        /// picks between two colours based on IsPUAPIPItemFound, while the cleaning branch always
        /// uses the second one.
        /// </summary>
        public string SecurityTitleColor
        {
            get
            {
                return _SecurityTitleColor;
            }
            set
            {
                _SecurityTitleColor = value;
                OnPropertyChanged("SecurityTitleColor");
            }
        }
        private string _SecurityDescription;
        public string SecurityDescription
        {
            get
            {
                return _SecurityDescription;
            }
            set
            {
                _SecurityDescription = value;
                OnPropertyChanged("SecurityDescription");
            }
        }
        private string _ViewActiveThreat;
        public string ViewActiveThreat
        {
            get
            {
                return _ViewActiveThreat;
            }
            set
            {
                _ViewActiveThreat = value;
                OnPropertyChanged("ViewActiveThreat");
            }
        }
        private string _Threat;
        /// <summary>
        /// Column header text loaded once in the constructor.
        /// </summary>
        public string Threat
        {
            get
            {
                return _Threat;
            }
            set
            {
                _Threat = value;
                OnPropertyChanged("Threat");
            }
        }

        private string _ThreatName;
        /// <summary>
        /// Loaded in the constructor as the category header; the cleaning branch replaces it with
        /// the cleaner title, and the detected branch does not set it again.
        /// </summary>
        public string ThreatName
        {
            get
            {
                return _ThreatName;
            }
            set
            {
                _ThreatName = value;
                OnPropertyChanged("ThreatName");
            }
        }

        private BindingList<cTrayNagResult> _lstScanResultItems;
        /// <summary>
        /// Replaced by a new list at the start of each update, so bindings receive a fresh
        /// collection through the change notification rather than seeing the old items cleared.
        /// </summary>
        public BindingList<cTrayNagResult> lstScanResultItems
        {
            get
            {
                return _lstScanResultItems;
            }
            set
            {
                _lstScanResultItems = value;
                OnPropertyChanged("lstScanResultItems");
            }
        }

        private string _ViewUpgrade;
        public string ViewUpgrade
        {
            get
            {
                return _ViewUpgrade;
            }
            set
            {
                _ViewUpgrade = value;
                OnPropertyChanged("ViewUpgrade");
            }
        }
        private string _UpgradeNow;
        /// <summary>
        /// Text for the upgrade link; the detected branch always uses the upgrade string, while the
        /// cleaning branch picks the renew or full-cleaner text based on subscription status.
        /// </summary>
        public string UpgradeNow
        {
            get
            {
                return _UpgradeNow;
            }
            set
            {
                _UpgradeNow = value;
                OnPropertyChanged("UpgradeNow");
            }
        }

        private string _DiscountDescription;
        public string DiscountDescription
        {
            get
            {
                return _DiscountDescription;
            }
            set
            {
                _DiscountDescription = value;
                OnPropertyChanged("DiscountDescription");
            }
        }
        private bool _IsShowDiscount = true;
        /// <summary>
        /// Starts as true, so the discount area is visible until the first update checks whether
        /// AppDiscount is non-zero.
        /// </summary>
        public bool IsShowDiscount
        {
            get
            {
                return _IsShowDiscount;
            }
            set
            {
                _IsShowDiscount = value;
                OnPropertyChanged("IsShowDiscount");
            }
        }
        private bool _IsCleanNag=false;
        /// <summary>
        /// Its setter raises no change notification, because only ExecuteViewScanResult reads it.
        /// It defaults to false, so before any update that command opens the app without starting
        /// the purchase flow.
        /// </summary>
        public bool IsCleanNag
        {
            get
            {
                return _IsCleanNag;
            }
            set
            {
                _IsCleanNag = value;
            }
        }

        #endregion Properties
        #region ICommands
        /// <summary>
        /// Each get builds a new DelegateCommand, so a binding that reads the property again
        /// receives a different command instance.
        /// </summary>
        public ICommand AcceptCommand
        {
            get
            {
                return new DelegateCommand(ExecuteAccept);
            }
        }
        public ICommand ViewScanResultCommand
        {
            get
            {
                return new DelegateCommand(ExecuteViewScanResult);
            }
        }

        public ICommand UpgradeToProCommand
        {
            get
            {
                return new DelegateCommand(ExecuteUpgradeToPro);
            }
        }
        #endregion ICommands
        #region ExecuteCommands
        /// <summary>
        /// Closes the notifier and opens the app on Overview, then always starts the purchase flow
        /// with empty parameters. The nag source is set before ShowAppFromNags, so that value is
        /// already in place when the app is shown.
        /// </summary>
        private void ExecuteUpgradeToPro(object b)
        {
            try
            {
                MainWindowCloseDlg(b);
                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_TrayNotifierMalware;
                UIGlobalObjects.ShowAppFromNags(cEnumsAll.eMainScreen.Overview);
                UIGlobalObjects.BuyNow("", null, eUtmContentType.Unknown, AppPurchasePlan.None);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Exception In UpgradeToProCommand in WindowTraySecutiryViewModel", ex);
            }
        }

        /// <summary>
        /// Same close and show sequence as the upgrade command, but it passes
        /// IsOpenBuyNowWithTrialNag() to ShowAppFromNags and does not call BuyNow itself.
        /// </summary>
        private void ExecuteAccept(object b)
        {
            try
            {
                MainWindowCloseDlg(b);
                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_TrayNotifierMalware;
                UIGlobalObjects.ShowAppFromNags(cEnumsAll.eMainScreen.Overview, GlobalObjects.IsOpenBuyNowWithTrialNag());
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Exception In AcceptCommand in WindowTraySecutiryViewModel", ex);
            }
        }

        /// <summary>
        /// Opens the app on Overview and starts the purchase flow only when the last update chose
        /// the cleaning layout (IsCleanNag true); after a detected-threat update it only shows the
        /// app.
        /// </summary>
        private void ExecuteViewScanResult(object b)
        {
            try
            {
                MainWindowCloseDlg(b);
                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_TrayNotifierMalware;
                UIGlobalObjects.ShowAppFromNags(cEnumsAll.eMainScreen.Overview);
                if (IsCleanNag == true)
                {
                    UIGlobalObjects.BuyNow("", null, eUtmContentType.Unknown, AppPurchasePlan.None);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Exception In ViewScanResultCommand in WindowTraySecutiryViewModel", ex);
            }
        }

        #endregion
        #region Constructors

        /// <summary>
        /// Sets the static header texts and the trial flag and creates an empty result list, so
        /// bindings have a non-null collection before the first UpdateScanResultDisplay call. Any
        /// exception is logged and the remaining properties keep their defaults.
        /// </summary>
        public WindowTraySecutiryViewModel()
        {
            try
            {
                Threat = StringLoader.GetString("SysScanResult_Threat");
                ThreatName = StringLoader.GetString("SysScanResult_Catagory");
                IsTrialVersion = !GlobalObjects.LicManager.regDetails.IsRegistered;
                lstScanResultItems = new BindingList<cTrayNagResult>();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Exception In ViewActiveThreatCommand in WindowTraySecutiryViewModel", ex);
            }
        }
        #endregion Constructors

        #region PublicMethods

        /// <summary>
        /// Rebuilds all displayed scan state from the saved last-scan settings and the grouped
        /// result rows. An exception outside the per-row loop is logged, and any properties already
        /// assigned before it keep their new values.
        /// </summary>
        internal void UpdateScanResultDisplay()
        {
            cLastScanSettings oLastScanSettings = null;
            List<cTrayNagResult> oScanResultList = null;
            try
            {
                bIsImgShield = false;
                // A discount of 0 hides the discount area; any other value, including a negative
                // one, shows it.
                if (App.oAPPDiscount.AppDiscount != 0)
                {
                    IsShowDiscount = true;
                }
                else
                {
                    IsShowDiscount = false;
                }
                oLastScanSettings = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
                // Provisional level taken directly from the saved SecurityPercent; it is
                // overwritten further down once the rows are known.
                EFinalLevel = (cUIEnum.eScanCompletedlevel)oLastScanSettings.SecurityPercent;
                Title = string.Format(StringLoader.GetString("SysScanResult_Title"),GlobalObjects.oHardwareDetails.DisplayOS);
                // The discount is truncated to an int before formatting, so a value of 12.7 would
                // appear as 12.
                DiscountDescription = string.Format(StringLoader.GetString("Txt_ContinueAndSaveTemp"), (int)App.oAPPDiscount.AppDiscount);
                // Selects both the data source in UpdateCategoriesAndCounts and the layout below:
                // a SecCount of 3 gives the detected-threat layout, and 0 gives the cleaning
                // layout.
                bool IsScanedNotified = oLastScanSettings.SecCount > 0;
                lstScanResultItems = new BindingList<cTrayNagResult>();
                oScanResultList = new List<cTrayNagResult>(UpdateCategoriesAndCounts(IsScanedNotified));
                foreach (cTrayNagResult r in oScanResultList)
                {
                    try
                    {
                        // Each row is copied into a new item so that ItemCountColor can be added.
                        // A row that throws is logged and skipped, and the rows that follow are
                        // still added.
                        cTrayNagResult oScanResultItem = new cTrayNagResult();
                        oScanResultItem.IconFont = r.IconFont;
                        oScanResultItem.MalwareName = r.MalwareName;
                        oScanResultItem.MalwareCategory = r.MalwareCategory;
                        oScanResultItem.ScanCompletedlevel = r.ScanCompletedlevel;
                        oScanResultItem.MalwareThreatLevel = r.MalwareThreatLevel;
                        oScanResultItem.ItemCount = r.ItemCount;
                        // Categories that IsPUAPUPTraceFound reports as PUA or PUP get the first
                        // colour string; all others get the second.
                        if(GlobalObjects.IsPUAPUPTraceFound(r.MalwareCategory))
                        {
                            oScanResultItem.ItemCountColor = "#33ADFF";
                        }
                        else
                        {
                            oScanResultItem.ItemCountColor = "#FF0000";
                        }
                        lstScanResultItems.Add(oScanResultItem);
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("Exception In UpdateScanResultDisplay in WindowTraySecutiryViewModel", ex);
                    }
                }
                // With rows present, the highest MalwareThreatLevel among them is mapped through
                // GetScanCompletedLevel. For example, rows at levels 1 and 3 use 3. With no rows,
                // Max would throw on the empty list, so the saved SecurityPercent is used instead.
                EFinalLevel = oScanResultList.Count() > 0 ? (cUIEnum.eScanCompletedlevel)UIGlobalObjects.GetScanCompletedLevel(oScanResultList.Max(X => X.MalwareThreatLevel)) : (cUIEnum.eScanCompletedlevel)oLastScanSettings.SecurityPercent;
                ViewActiveThreat = StringLoader.GetString("SysScanResult_ViewActiveThreat");
                UpgradeNowButtonText = StringLoader.GetString("Txt_PuchaseNoww");
                // Detected-threat layout: the upgrade button is shown, and IsCleanNag is false so
                // the view-results command skips the purchase flow.
                if (IsScanedNotified)
                {
                    IsShowCleanStatus = false;
                    IsCleanNag = false;
                    IsShowUpgradeNow = true;
                    ViewUpgrade = StringLoader.GetString("SysScanResult_ViewUpgrade");
                    UpgradeNow = StringLoader.GetString("TXT_UpgradeNow");
                    // The format string is looked up through StringLoader, so the count and label
                    // appear where that text holds placeholders.
                    SecurityTitle = string.Format(StringLoader.GetString("Txt_DetetctedItems"), oLastScanSettings.SecCount, StringLoader.GetString("SC_TH"));
                    // Uses the first colour string when the saved settings flag a PUA or PUP item,
                    // and the second colour string otherwise.
                    SecurityTitleColor = oLastScanSettings.IsPUAPIPItemFound ? "#FFE01B24" : "#FF00AFE0";
                    // An expired subscription changes both the description and the button text to
                    // the renew versions; all other registration states use the standard threat
                    // text.
                    if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.SubscriptionExpired)
                    {
                        SecurityDescription = StringLoader.GetString("Txt_SoftwareSubscriptionExpired");
                        UpgradeNowButtonText = StringLoader.GetString("Txt_RenewNow");
                    }
                    else
                    {
                        SecurityDescription = StringLoader.GetString("NagMalwareThreat");
                        UpgradeNowButtonText = StringLoader.GetString("Txt_PuchaseNoww");
                    }
                }
                else
                {
                    // Total of ItemCount across all rows. For example, groups with 3 and 2 entries
                    // give 5, which is shown in the cleaning title.
                    int ScanCount = Convert.ToInt32(oScanResultList.Sum(X => X.ItemCount));
                    IsShowCleanStatus = true;
                    // Cleaning layout: IsCleanNag is true, so ExecuteViewScanResult will also
                    // start the purchase flow.
                    IsCleanNag = true;
                    IsShowUpgradeNow = false;
                    ThreatName = StringLoader.GetString("PCCleaner_Title");
                    ViewUpgrade = StringLoader.GetString("SysScanResult_ViewUpgrade_Upgrade");
                    SecurityTitle = string.Format(StringLoader.GetString("Txt_DetactedItemsForCleaning"), ScanCount, StringLoader.GetString("Txt_Found"));
                    SecurityTitleColor = "#FF00AFE0";
                    // On an expired subscription the upgrade link shows the renew text; otherwise
                    // it offers the full cleaner.
                    if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.SubscriptionExpired)
                    {
                        UpgradeNow= StringLoader.GetString("Txt_RenewNow");
                        SecurityDescription = StringLoader.GetString("Txt_CleanNagDesscription");
                    }
                    else
                    {
                        UpgradeNow = StringLoader.GetString("Txt_BestPCCleanerFull");
                        SecurityDescription = StringLoader.GetString("NagMalwareThreat_upgrade");
                    }
                }
   
             }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Exception In ViewActiveThreatCommand in WindowTraySecutiryViewModel", ex);
            }
            finally
            {
                // Only clears local references; the properties assigned above keep the values they
                // were given.
                oLastScanSettings = null;
                oScanResultList = null;
            }
        }
        #endregion PublicMethods

        #region PrivateMethods
        /// <summary>
        /// Closes the notifier window on the UI thread, whichever thread invoked the command.
        /// </summary>
        private void MainWindowCloseDlg(object b)
        {
            try
            {
                // Runs through the application dispatcher, so the Window.Close call happens on the
                // UI thread. Exceptions inside the delegate are logged by the inner catch.
                cUIThread.UIThread(Application.Current.Dispatcher, delegate ()
                {
                    try
                    {
                        // Only a Window command parameter is closed. Null or any other type writes
                        // just a debug line, and the dialog result is left unchanged.
                        if (b is Window)
                        {
                            // The dialog result is set to Close before Close() runs, so it is
                            // already in place when the window closes.
                            this._NotifierDlgResult = eNotifierDlgResult.Close;
                            ((Window)b).Close();
                        }
                        else
                        {
                            System.Diagnostics.Debug.WriteLine("b is null");
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("Exception In MainWindowCloseDlg in WindowTraySecutiryViewModel", ex);
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Exception In MainWindowCloseDlg in WindowTraySecutiryViewModel", ex);
            }
        }

        /// <summary>
        /// Builds one display row per distinct malware id among Security scan results. When b is
        /// true, the rows come from the live scanner data; otherwise they come from the results
        /// saved with the registration details.
        /// </summary>
        private BindingList<cTrayNagResult> UpdateCategoriesAndCounts(bool b)
        {
            BindingList<cTrayNagResult> lstResult = null;
            List<ScanResult> lstScanResult = null;
            MainWindowViewModel oMainWindowViewModel = null;
            try
            {
                // Created before any lookup that can fail, so the outer catch returns an empty
                // list rather than null.
                lstResult = new BindingList<cTrayNagResult>();
                // Assumes the main window's DataContext is a MainWindowViewModel; a failed cast is
                // caught below and yields the empty list.
                oMainWindowViewModel = (MainWindowViewModel)App.oMainWindowReference.DataContext;
                if (b == true)
                {
                    // Live path: keeps only entries whose subcategory maps to the Security super
                    // section. Entries with no security result are removed by the grouping step.
                    lstScanResult = new List<ScanResult>(oMainWindowViewModel.oMainScanner.Data.Where(x => oMainWindowViewModel.oMainScanner.GetSuperCategoryfomSubCategory(x.SubCategory) == eSuperSections.Security));
                }
                else
                {
                    // Saved path: filters on the Security super section and a non-null security
                    // result together.
                    lstScanResult = new List<ScanResult>(GlobalObjects.LicManager.regDetails.lstLastScanResult.Where(x => oMainWindowViewModel.oMainScanner.GetSuperCategoryfomSubCategory(x.SubCategory) == eSuperSections.Security && x.oSecurityScanResult != null));
                }
                // Groups by nMalwareId, so five entries sharing one id produce a single row with
                // ItemCount 5.
                foreach (var grouping in lstScanResult.Where(X => X.oSecurityScanResult != null).GroupBy(X => X.oSecurityScanResult.nMalwareId))
                {
                    List<ScanResult> groupedValues = null;
                    try
                    {
                        groupedValues = new List<ScanResult>(grouping.ToList());
                        if (groupedValues.Count > 0)
                        {
                            ScanResult first = null;
                            try
                            {
                                // The first entry of each group supplies the icon, name, category
                                // and threat level for the whole row, even if other entries in the
                                // group have a different subcategory.
                                first = groupedValues.FirstOrDefault();
                                string CategoryTitle = StringLoader.GetString(EnumHelper.TitleOf(first.SubCategory));
                                // Only the listed Security subcategories produce a row; a group
                                // whose first entry has any other subcategory is dropped without
                                // logging.
                                switch (first.SubCategory)
                                {
                                    case eSubTypes.Sec_File_Folders:
                                    case eSubTypes.Sec_Services:
                                    case eSubTypes.Sec_FF:
                                    case eSubTypes.Sec_GC:
                                        {
                                            try
                                            {
                                                cTrayNagResult oScanResultItem = new cTrayNagResult();
                                                oScanResultItem.IconFont = cUIConverters.GetCategoryIconFromSubCategory(first.SubCategory);
                                                oScanResultItem.MalwareName = first.oSecurityScanResult.sMalwareName;
                                                oScanResultItem.MalwareCategory = first.oSecurityScanResult.sMalwareCategory;
                                                // The count is the number of scan entries sharing
                                                // this malware id.
                                                oScanResultItem.ItemCount = groupedValues.Count;
                                                oScanResultItem.MalwareThreatLevel = UIGlobalObjects.GetMalwareThreatLevel(first.oSecurityScanResult.ThreatLevel);
                                                // The scan level is derived from the mapped threat
                                                // level rather than from the raw ThreatLevel value.
                                                oScanResultItem.ScanCompletedlevel = UIGlobalObjects.GetScanCompletedLevel(oScanResultItem.MalwareThreatLevel);
                                                lstResult.Add(oScanResultItem);
                                            }
                                            catch (Exception ex)
                                            {
                                                GlobalObjects.AppLogger.LogException("Exception In UpdateCategoriesAndCounts in WindowTraySecutiryViewModel", ex);
                                            }
                                        }
                                        break;
                                    // Startup entries are turned into rows the same way as the
                                    // other cases.
                                    case eSubTypes.Sec_Startup:
                                        {
                                            try
                                            {
                                                cTrayNagResult oScanResultItem = new cTrayNagResult();
                                                oScanResultItem.IconFont = cUIConverters.GetCategoryIconFromSubCategory(first.SubCategory);
                                                oScanResultItem.MalwareName = first.oSecurityScanResult.sMalwareName;
                                                oScanResultItem.MalwareCategory = first.oSecurityScanResult.sMalwareCategory;
                                                oScanResultItem.ItemCount = groupedValues.Count;
                                                oScanResultItem.MalwareThreatLevel = UIGlobalObjects.GetMalwareThreatLevel(first.oSecurityScanResult.ThreatLevel);
                                                oScanResultItem.ScanCompletedlevel = UIGlobalObjects.GetScanCompletedLevel(oScanResultItem.MalwareThreatLevel);
                                                lstResult.Add(oScanResultItem);
                                            }
                                            catch (Exception ex)
                                            {
                                                GlobalObjects.AppLogger.LogException("Exception In UpdateCategoriesAndCounts in WindowTraySecutiryViewModel", ex);
                                            }
                                        }
                                        break;
                                    // Registry, software and IE entries also use the same row
                                    // layout.
                                    case eSubTypes.Sec_Registry:
                                    case eSubTypes.Sec_Softwares:
                                    case eSubTypes.Sec_IE:
                                        {
                                            try
                                            {
                                                cTrayNagResult oScanResultItem = new cTrayNagResult();
                                                oScanResultItem.IconFont = cUIConverters.GetCategoryIconFromSubCategory(first.SubCategory);
                                                oScanResultItem.MalwareName = first.oSecurityScanResult.sMalwareName;
                                                oScanResultItem.MalwareCategory = first.oSecurityScanResult.sMalwareCategory;
                                                oScanResultItem.ItemCount = groupedValues.Count;
                                                oScanResultItem.MalwareThreatLevel = UIGlobalObjects.GetMalwareThreatLevel(first.oSecurityScanResult.ThreatLevel);
                                                oScanResultItem.ScanCompletedlevel = UIGlobalObjects.GetScanCompletedLevel(oScanResultItem.MalwareThreatLevel);
                                                lstResult.Add(oScanResultItem);
                                            }
                                            catch (Exception ex)
                                            {
                                                GlobalObjects.AppLogger.LogException("Exception In UpdateCategoriesAndCounts in WindowTraySecutiryViewModel", ex);
                                            }
                                        }
                                        break;
                                }
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException("Exception In UpdateCategoriesAndCounts in WindowTraySecutiryViewModel", ex);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("Exception In UpdateCategoriesAndCounts in WindowTraySecutiryViewModel", ex);
                    }
                }
                // The list reference is evaluated for return before the finally block runs, so
                // setting lstResult to null there does not change what the caller receives.
                return lstResult;
            }
            catch (Exception ex)
            {
                // On a failure outside the per-group handlers, the rows built so far are returned,
                // which may be an empty list.
                GlobalObjects.AppLogger.LogException("Exception In UpdateCategoriesAndCounts in WindowTraySecutiryViewModel", ex);
                return lstResult;
            }
            finally
            {
                // Clears local references only; it has no effect on the returned list or the main
                // window view model.
                oMainWindowViewModel = null;
                lstResult = null;
                lstScanResult = null;
            }
        }
        #endregion
    }
}
