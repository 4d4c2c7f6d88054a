/*
 * A view model for a tray notification about junk and privacy items. Initialize must be called
 * before the window is shown, because the constructor only sets two labels and an empty list.
 * Initialize reads the last-scan settings and picks one of two flows based on whether that record
 * counts any junk or privacy items. GetJunkPrivacyItems builds one summary row per Disk Speedup
 * subcategory, taken either from the live scanner data or from the stored last-scan results, and
 * Initialize copies those rows into the bound list. Each of the three commands first closes the
 * window passed as its parameter through UpdateController, then sets the nag tracking source and
 * opens the main app on the Overview screen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Input;
using JALVEMEX.Model.UC;
using JALVEMEX.UIClasses;
using JALVEMEX.ViewModel.FRMS;
using JALVEMEX.ViewModel.Utils;
using BrileDor.Base;
using BrileDor.JunkBase;
using BrileDor.Settings;
using BrileDor.Utility;

namespace JALVEMEX.ViewModel.TrayNG
{
    /**
     *  The Junk survey view model
     */

    public class WindowTrayJunkPrivacyViewModel : cBaseNotifierModel
    {
        #region Properties


        /// <summary>
        /// Tells the flows apart: true only in the branch where the last scan counted no junk or
        /// privacy items. ExecuteViewScanResultCommand reads it to decide whether to start the
        /// purchase flow. The setter raises no change notification, so bindings do not see updates.
        /// </summary>
        private bool _IsCleanNag = false;
        public bool IsCleanNag
        {
            get { return _IsCleanNag; }
            set { _IsCleanNag = value; }
        }

        /// <summary>
        /// Initialize resets this to false. The setter raises a change notification for EFinalLevel
        /// rather than for this property.
        /// </summary>
        private bool _bIsImgShield = false;
        public bool bIsImgShield
        {
            get
            {
                return _bIsImgShield;
            }
            set
            {
                _bIsImgShield = value;
                OnPropertyChanged("EFinalLevel");
            }
        }

        /// <summary>
        /// Gauge level for the window, cast straight from the stored junk percentage in Initialize
        /// with no range check.
        /// </summary>
        private cUIEnum.eScanCompletedlevel _EFinalLevel;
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

        /// <summary>
        /// Initialize sets this to true only when the last-scan record counts junk or privacy
        /// items. Otherwise it is false.
        /// </summary>
        private bool _IsShowUpgradeNow = false;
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



        /// <summary>
        /// Starts as true so the banner shows by default. Initialize then sets it from the current
        /// app discount.
        /// </summary>
        private bool _IsShowDiscount = true;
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


        /// <summary>
        /// Caption for the upgrade button in the flow where items were found. It switches between a
        /// renew text and an upgrade text depending on whether the subscription has expired.
        /// </summary>
        private string _UpgradeNowButtonText;
        public string UpgradeNowButtonText
        {
            get { return _UpgradeNowButtonText; }
            set
            {
                _UpgradeNowButtonText = value;
                OnPropertyChanged("UpgradeNowButtonText");
            }
        }

        /// <summary>
        /// The opposite of IsShowUpgradeNow in both Initialize branches: true only when the last
        /// scan counted no items.
        /// </summary>
        private bool _IsShowCleanStatus = false;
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

        /// <summary>
        /// Count-prefixed heading, such as the count followed by a localized phrase. It is built
        /// from the last-scan count in one branch and from the summed row counts in the other.
        /// </summary>
        private string _JunkPrivacyTitle;
        public string JunkPrivacyTitle
        {
            get { return _JunkPrivacyTitle; }
            set
            {
                _JunkPrivacyTitle = value;
                OnPropertyChanged("JunkPrivacyTitle");
            }
        }

        /// <summary>
        /// Localized sentence that takes a file count and a formatted size. Each branch uses a
        /// different template for expired and non-expired subscriptions.
        /// </summary>
        private string _JunkPrivacyDescription;
        public string JunkPrivacyDescription
        {
            get { return _JunkPrivacyDescription; }
            set
            {
                _JunkPrivacyDescription = value;
                OnPropertyChanged("JunkPrivacyDescription");
            }

        }

        private string _ViewJunkPrivacy;
        public string ViewJunkPrivacy
        {
            get { return _ViewJunkPrivacy; }
            set
            {
                _ViewJunkPrivacy = value;
                OnPropertyChanged("ViewJunkPrivacy");
            }
        }

        private string _ScanArea;
        public string ScanArea
        {
            get { return _ScanArea; }
            set
            {
                _ScanArea = value;
                OnPropertyChanged("ScanArea");
            }

        }

        private string _DetectedItem;
        public string DetectedItem
        {
            get { return _DetectedItem; }
            set
            {
                _DetectedItem = value;
                OnPropertyChanged("DetectedItem");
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

        /// <summary>
        /// Collection the window binds to. Initialize replaces it with a new instance, which raises
        /// a change notification, then fills it one item at a time so the BindingList raises an
        /// event for each added row.
        /// </summary>
        private BindingList<cTrayNagResult> _lstScanResultItems;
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

        /// <summary>
        /// Set once early in Initialize and then overwritten in each branch. The value from the
        /// branch that runs is the one that stays.
        /// </summary>
        private string _UpgradeNow;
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
        #endregion

        #region Commands
        /// <summary>
        /// Accept command
        /// </summary>
        public ICommand AcceptCommand { get { return new DelegateCommand(ExecuteAcceptCommand); } }
        /// <summary>
        /// View report
        /// </summary>
        public ICommand ViewScanResultCommand { get { return new DelegateCommand(ExecuteViewScanResultCommand); } }
        /// <summary>
        /// Upgrade to Pro
        /// </summary>
        public ICommand UpgradeToProCommand { get { return new DelegateCommand(ExecuteUpgradeToProCommand); } }

        #endregion

        /**
         *  Default constructor
         */
        public WindowTrayJunkPrivacyViewModel()
        {
            // Exceptions while loading strings are logged rather than thrown, so the window can
            // still be built with missing labels.
            try
            {
                // Initialize the properties
                ScanArea = StringLoader.GetString("NagScanArea");
                // This default is overwritten by Initialize in the flow where nothing was counted.
                DetectedItem = StringLoader.GetString("NagDetectedItem");
                

                // List of Stat details
                lstScanResultItems = new BindingList<cTrayNagResult>();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Constructor::", ex);
            }
        }

        #region Public Methods
        /// <summary>
        /// Initialize and Start the Survey 
        /// </summary>
        internal void Initialize()
        {
            // Declared outside the try so the finally block can reach them.
            cLastScanSettings oLastScanSettings = null;
            List<cTrayNagResult> lstJunkResults = null;

            // If anything in the sequence below throws, the outer catch logs it, and every
            // property already assigned keeps its new value while later ones keep their old ones.
            try
            {
                // Set defaults
                bIsImgShield = false;
                // The discount banner is shown for any discount type except None.
                IsShowDiscount = (App.oAPPDiscount.AppDiscount == BrileDor.NagBase.eAppDiscount.None) ? false : true;

                // Load latest details from last scan results and Get Last Scan details 
                oLastScanSettings = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();

                // Initialize SimpleGauge
                EFinalLevel = (JALVEMEX.ViewModel.Utils.cUIEnum.eScanCompletedlevel)(oLastScanSettings.JunkPercent);

                // Initialize the proper text for the status labels
                Title = string.Format(StringLoader.GetString("Str_TrayNoJunkPrivacyHeading"), GlobalObjects.oHardwareDetails.DisplayOS);
                
                // Always the same string, whichever branch runs below.
                ViewJunkPrivacy = StringLoader.GetString("Str_TrayNotifierViewUpgrade");

                // The enum's underlying integer is inserted into the message. For example, a
                // discount member with underlying value 30 makes {0} render as "30".
                DiscountDescription = string.Format(StringLoader.GetString("Str_DiscountMsg"), (int)(App.oAPPDiscount.AppDiscount));
                UpgradeNow = StringLoader.GetString("Str_UpgradeNow");

                // Detect the number of items to process and set the WindowTrayJunkViewModel title accordingly
                bool IsInsufficientScan = oLastScanSettings.JunkPrivCount > 0;
                // A new list is created here, not the one from the constructor, so calling
                // Initialize again does not add duplicate rows.
                lstScanResultItems = new BindingList<cTrayNagResult>();
                // The returned BindingList is copied into a plain List. The later Sum calls then
                // work on this copy, and the original can be dropped.
                lstJunkResults = new List<cTrayNagResult>(GetJunkPrivacyItems(IsInsufficientScan));
                
                UpgradeNowButtonText = StringLoader.GetString("Str_SummaryUpgradeNow");

               
                // Each row is cloned so the bound list holds its own objects, and the clone gets
                // the human-readable size that GetJunkPrivacyItems does not fill in. A failure on
                // one row is logged and skipped, so the other rows are still added.
                foreach (cTrayNagResult oItem in lstJunkResults)
                {
                    try
                    {
                        #region Prepare
                        cTrayNagResult oJunkResultItem = new cTrayNagResult();
                        oJunkResultItem.IconFont = oItem.IconFont;
                        oJunkResultItem.ScanArea = oItem.ScanArea;
                        oJunkResultItem.Location = oItem.Location;
                        oJunkResultItem.ItemCount = oItem.ItemCount;
                        oJunkResultItem.ItemSize = oItem.ItemSize;
                        // The raw byte size is formatted for display. The numeric ItemSize is kept
                        // as well, so the else branch below can still total it.
                        oJunkResultItem.UnitItemSize = NativeWin32Calls.GetFormattedSize(oItem.ItemSize);
                        // The scan level from the source row is passed through unchanged.
                        oJunkResultItem.ScanCompletedlevel = oItem.ScanCompletedlevel;


                        #endregion

                        lstScanResultItems.Add(oJunkResultItem);
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("Initialize::800", ex);
                    }
                }

                // This branch runs when the last-scan record has a nonzero JunkPrivCount. Those
                // same counts are then used for the title and description. The rows from the live
                // scanner are used only for the list.
                if (IsInsufficientScan)
                {
                    // Upgrade layout: the clean-status panel is hidden and the upgrade button is
                    // shown. IsCleanNag stays false, so the View command does not start a
                    // purchase.
                    IsCleanNag = false;
                    IsShowCleanStatus = false;
                    IsShowUpgradeNow = true;
                    // Overwrites the button text set earlier in Initialize with the
                    // upgrade-and-fix variant.
                    ViewUpgrade = StringLoader.GetString("Str_SummaryUpgradeAndFixIssues");
                    UpgradeNow = StringLoader.GetString("Str_UpgradeNow");

                    // Inside this block, we are treating PowerClean as well (BUT NOT TERMINOLOGIES)
                    if (oLastScanSettings.JunkPrivCount == 1)
                    {
                        // No_of_Files Junk / Privacy found
                        JunkPrivacyTitle = string.Format("{0} {1}", oLastScanSettings.JunkPrivCount, StringLoader.GetString("Str_NagJunkPriv1"));
                    }
                    else
                    {
                        // No_of_Files Junk / Privacy found
                        JunkPrivacyTitle = string.Format("{0} {1}", oLastScanSettings.JunkPrivCount, StringLoader.GetString("Str_NagJunkPriv2"));
                    }

                    // An expired subscription gets the post-purchase wording and a renew caption.
                    // Any other registration status gets the pre-purchase wording and an upgrade
                    // caption. Both use the last-scan count and size, not the row totals.
                    if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.SubscriptionExpired)
                    {
                        // These {0} Files with a size of {1} can cause errors on your PC, slow down your PC and put privacy of your information at risk.
                        JunkPrivacyDescription = string.Format(StringLoader.GetString("Str_TrayNoJunkPrivacyDescriptionPost"),
                                                                            oLastScanSettings.JunkPrivCount,
                                                                            NativeWin32Calls.GetFormattedSize(oLastScanSettings.JunkPrivSize));

                        // Replaces the default caption assigned before the loop.
                        UpgradeNowButtonText = StringLoader.GetString("Str_TrayBtnRenew");
                    }
                    else
                    {
                        // These {0} Files with a size of {1} can cause errors on your PC, slow down your PC and put privacy of your information at risk.
                        JunkPrivacyDescription = string.Format(StringLoader.GetString("Str_TrayNoJunkPrivacyDescriptionPre"),
                                                                            oLastScanSettings.JunkPrivCount,
                                                                            NativeWin32Calls.GetFormattedSize(oLastScanSettings.JunkPrivSize));

                        // Replaces the default caption assigned before the loop.
                        UpgradeNowButtonText = StringLoader.GetString("Str_TrayBtnUpgradeNow");
                    }

                    
                }
                else
                {
                    // Clean layout: used when the last-scan record counts zero items. The rows
                    // come from the stored last-scan results instead.
                    IsShowCleanStatus = true;
                    IsCleanNag = true;  //eg: nag flow
                    IsShowUpgradeNow = false;

                    // Replaces the detected-item label set in the constructor.
                    DetectedItem = StringLoader.GetString("Str_CompleteNothingWasFound");
                    ViewUpgrade = StringLoader.GetString("Str_TrayViewReport");

                    // Totals are summed across all the rows that were built. For example, rows
                    // with ItemCount 3 and 4 give lCount 7. An empty list gives 0 for both count
                    // and size.
                    long lCount = lstJunkResults.Sum(X => X.ItemCount);
                    long lSize = lstJunkResults.Sum(X => X.ItemSize);

                    // The plural text is chosen only when the count is above 1, so both 0 and 1
                    // use the singular text.
                    JunkPrivacyTitle = string.Format("{0} {1}", lCount, ((lCount > 1) ? StringLoader.GetString("Str_PowerCleanFilesExcessive") : StringLoader.GetString("Str_PowerCleanFileExcessive")));

                    // The same expired versus non-expired split as in the other branch, but here
                    // it sets UpgradeNow instead of UpgradeNowButtonText.
                    if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.SubscriptionExpired)
                    {
                        // These {0} Files with a space of {1} are keeping your system slow, unstable and open to security holes.
                        JunkPrivacyDescription = string.Format(StringLoader.GetString("Str_TrayJunkPrivacyDescriptionPost"), lCount, NativeWin32Calls.GetFormattedSize(lSize));

                        // Renew text in place of the value set near the top of Initialize.
                        UpgradeNow = StringLoader.GetString("Str_TrayBtnRenew");
                    }
                    else
                    {
                        // These {0} Files with a space of {1} are keeping your system slow, unstable and open to security holes.
                        JunkPrivacyDescription = string.Format(StringLoader.GetString("Str_TrayJunkPrivacyDescriptionPre"), lCount, NativeWin32Calls.GetFormattedSize(lSize));

                        // Go-Pro text in place of the value set near the top of Initialize.
                        UpgradeNow = StringLoader.GetString("Str_TrayGoPro");
                    }
                }
            }
            catch (Exception ex) { GlobalObjects.AppLogger.LogException("Start::", ex); }
            finally
            {
                // Only the local reference is cleared. Nothing else is released here.
                oLastScanSettings = null;
            }
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Bound to the upgrade button. The window is closed first, then the source is tagged as
        /// the tray junk notifier, so the purchase flow and the app window opened next both see
        /// that source.
        /// </summary>
        private void ExecuteUpgradeToProCommand(object b)
        {
            try
            {
                UpdateController(b);

                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_TrayNotifierJunk;
                // The purchase flow always starts from this command, whichever Initialize branch
                // ran.
                UIGlobalObjects.BuyNow();
                UIGlobalObjects.ShowAppFromNags(cEnumsAll.eMainScreen.Overview);
            }
            catch(Exception e)
            {
                GlobalObjects.AppLogger.LogException(MethodBase.GetCurrentMethod()?.DeclaringType?.Name, e);
            }
        }
        /// <summary>
        /// Bound to the accept action. It does not call BuyNow itself. Instead it passes the result
        /// of IsOpenBuyNowWithTrialNag to ShowAppFromNags, which leaves that decision to the
        /// trial-nag state.
        /// </summary>
        private void ExecuteAcceptCommand(object b)
        {
            try
            {
                UpdateController(b);

                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_TrayNotifierJunk;
                UIGlobalObjects.ShowAppFromNags(cEnumsAll.eMainScreen.Overview, GlobalObjects.IsOpenBuyNowWithTrialNag());
            }
            catch(Exception e)
            {
                GlobalObjects.AppLogger.LogException(MethodBase.GetCurrentMethod()?.DeclaringType?.Name, e);
            }
        }

        /// <summary>
        /// Bound to the view-report button. It opens the Overview screen in both flows, but starts
        /// the purchase first only in the clean flow that Initialize marks with IsCleanNag.
        /// </summary>
        private void ExecuteViewScanResultCommand(object b)
        {
            try
            {
                UpdateController(b);

                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_TrayNotifierJunk;
                // IsCleanNag is true only when the last scan counted no junk or privacy items.
                if(IsCleanNag == true)
                {
                    UIGlobalObjects.BuyNow();
                }
                UIGlobalObjects.ShowAppFromNags(cEnumsAll.eMainScreen.Overview);
            }
            catch(Exception e)
            {
                GlobalObjects.AppLogger.LogException(MethodBase.GetCurrentMethod()?.DeclaringType?.Name, e);
            }
        }
        
        #endregion

        #region Common Routine
        /// <summary>
        /// Expects the command parameter to be the notifier window. The work is passed to cUIThread
        /// together with the application dispatcher, so the window can be closed from a call that
        /// did not start on the UI thread.
        /// </summary>
        private void UpdateController(object oCloseMode)
        {
            try
            {
                Utils.cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    try
                    {
                        // The as-cast yields null for a null parameter or a non-window parameter.
                        // In that case only the class name is logged and nothing is closed.
                        if ((oCloseMode as System.Windows.Window) != null)
                        {
                            // The dialog result is recorded before Close, so anything that reads
                            // it during closing sees Close.
                            _NotifierDlgResult = eNotifierDlgResult.Close;
                            // Close the window
                            ((Window)oCloseMode).Close();
                        }
                        else
                        {
                            GlobalObjects.AppLogger.WriteLog(MethodBase.GetCurrentMethod()?.DeclaringType?.Name);
                        }
                    }
                    catch(Exception ex)
                    {
                        // Errors inside the dispatched delegate are logged here, because the outer
                        // catch cannot see exceptions raised on the dispatcher.
                        GlobalObjects.AppLogger.LogException(MethodBase.GetCurrentMethod()?.DeclaringType?.Name, ex);
                    }
                });
            }
            catch(Exception e)
            {
                GlobalObjects.AppLogger.LogException(MethodBase.GetCurrentMethod()?.DeclaringType?.Name, e);
            }
        }
        #endregion

        #region private

        /// <summary>
        /// Builds one summary row for each Disk Speedup subcategory. The argument chooses the
        /// source: live scanner data when true, stored last-scan results when false. Any failure is
        /// logged, and the rows built so far are returned, which may be none.
        /// </summary>
        private BindingList<cTrayNagResult> GetJunkPrivacyItems(bool IsInsufficientScan)
        {
            // Declared before the local functions so the finally block can clear them. The local
            // functions capture lstResult, and it is assigned before either one is called.
            MainWindowViewModel bOX = null;
            List<ScanResult> lstGroup;
            BindingList<cTrayNagResult> lstResult = null;

            // For Power Clean
            void IgrpList_Privacy(List<ScanResult> lstPrivacyResult, ScanResult oPrivacyScanResult)
            {
                // The caller passes the group's first element, and only after a null check, so
                // this guard repeats that check.
                if(oPrivacyScanResult!=null)
                {
                    try
                    {
                        cTrayNagResult oResult = new cTrayNagResult();

                        string sDisplayName = StringLoader.GetString(EnumHelper.TitleOf(oPrivacyScanResult.SubCategory));

                        // Only the six listed privacy subcategories can produce a row. Any other
                        // subcategory in the group is ignored.
                        switch(oPrivacyScanResult.SubCategory)
                        {
                            case eSubTypes.PrivacyDNSCache:
                            case eSubTypes.PrivacyTaskBar:
                            case eSubTypes.PrivacyWindowsExplorer:
                            case eSubTypes.PrivacyWindowsRun:
                            case eSubTypes.PrivacyAssist:
                            case eSubTypes.SmartDefaults:

                                // The path type is read from the first result only. The later
                                // results in the group are summed without checking their path
                                // type.
                                switch(oPrivacyScanResult.PrivacyFoundItem.PathType)
                                {
                                    // Windows REGISTRY and SQL Lite DB are not counted as Failed, just silently fixed in api
                                    case ePathType.Registry:   // Windows REGISTRY
                                    case ePathType.Sqlite:     // SQL Lite DB
                                        // For these 2 items found TotalFoundItem=FileSize=0, so it can't be showed in Report page.  
                                        break;
                                    // ShellFolder, File, FileStartsWith and Folder all build an
                                    // identical row. Each has its own catch, so a failure is
                                    // logged under a distinct tag and the group produces no row.
                                    case ePathType.ShellFolder:   // Folder
                                        try
                                        {
                                            oResult.IconFont = cUIConverters.GetCategoryIconFromSubCategory(oPrivacyScanResult.SubCategory);
                                            oResult.ScanArea = sDisplayName;

                                            // Sums over the whole group. For example, three
                                            // results with TotalFoundItem 2, 5 and 1 give
                                            // ItemCount 8. If any result in the group has no
                                            // privacy item, the sum throws, and the group is
                                            // skipped through the catch.
                                            oResult.ItemCount = lstPrivacyResult.Sum(X => X.PrivacyFoundItem.TotalFoundItem);
                                            oResult.ItemSize = lstPrivacyResult.Sum(X => X.PrivacyFoundItem.FileSize);

                                            lstResult.Add(oResult);
                                        }
                                        catch(Exception ex)
                                        {
                                            GlobalObjects.AppLogger.LogException("Initialize::220", ex);
                                        }
                                        break;
                                    case ePathType.File:            // File
                                    case ePathType.FileStartsWith:  // File Startswith
                                        try
                                        {
                                            oResult.IconFont = cUIConverters.GetCategoryIconFromSubCategory(oPrivacyScanResult.SubCategory);
                                            oResult.ScanArea = sDisplayName;

                                            oResult.ItemCount = lstPrivacyResult.Sum(X => X.PrivacyFoundItem.TotalFoundItem);
                                            oResult.ItemSize = lstPrivacyResult.Sum(X => X.PrivacyFoundItem.FileSize);
                                            lstResult.Add(oResult);
                                        }
                                        catch(Exception ex)
                                        {
                                            GlobalObjects.AppLogger.LogException("Initialize::200", ex);
                                        }
                                        break;
                                    // Path types not listed in this switch produce no row.
                                    case ePathType.Folder:   // ALL Others
                                        try
                                        {
                                            oResult.IconFont = cUIConverters.GetCategoryIconFromSubCategory(oPrivacyScanResult.SubCategory);
                                            oResult.ScanArea = sDisplayName;

                                            oResult.ItemCount = lstPrivacyResult.Sum(X => X.PrivacyFoundItem.TotalFoundItem);
                                            oResult.ItemSize = lstPrivacyResult.Sum(X => X.PrivacyFoundItem.FileSize);

                                            lstResult.Add(oResult);
                                        }
                                        catch(Exception ex)
                                        {
                                            GlobalObjects.AppLogger.LogException("Initialize::210", ex);
                                        }
                                        break;
                                }
                                break;
                            default:
                                // Do nothing
                                break;
                        }
                    }
                    catch(Exception e)
                    {
                        GlobalObjects.AppLogger.LogException("IgrpList_Privacy", e);
                    }
                }
            }
            // For Junk Clean
            void IgrpList_Junk(List<ScanResult> lstJunkResult, ScanResult oJunkScanResult)
            {
                if(oJunkScanResult!=null)
                {
                    try
                    {
                        cTrayNagResult oResult = new cTrayNagResult();

                        string sDisplayName = StringLoader.GetString(EnumHelper.TitleOf(oJunkScanResult.SubCategory));

                        // Only the eight listed junk subcategories are considered. Registry
                        // subcategories still need a File, FileStartsWith or Folder path type to
                        // produce a row.
                        switch(oJunkScanResult.SubCategory)
                        {
                            case eSubTypes.WindowsJunk:
                            case eSubTypes.WindowsOld:
                            case eSubTypes.ProgramsandApps:
                            case eSubTypes.RecycleBin:
                            case eSubTypes.DiskCleanJunk:
                            case eSubTypes.ApplicationssafetoRemove:
                            case eSubTypes.JunkRegistry:
                            case eSubTypes.BrokenRegistry:
                                try
                                {
                                    // Any other path type leaves the group without a row.
                                    switch(oJunkScanResult.JunkFoundItem.PathType)
                                    {
                                        case ePathType.File:            // File
                                        case ePathType.FileStartsWith:  // File Startswith
                                            try
                                            {
                                                oResult.IconFont = cUIConverters.GetCategoryIconFromSubCategory(oJunkScanResult.SubCategory);
                                                oResult.ScanArea = sDisplayName;

                                                // The sum runs over every result in the group. For
                                                // example, results with FileSize 100 and 250 give
                                                // ItemSize 350.
                                                oResult.ItemCount = lstJunkResult.Sum(X => X.JunkFoundItem.TotalFoundItem);
                                                oResult.ItemSize = lstJunkResult.Sum(X => X.JunkFoundItem.FileSize);

                                                lstResult.Add(oResult);
                                            }
                                            catch(Exception ex)
                                            {
                                                GlobalObjects.AppLogger.LogException("Initialize::325", ex);
                                            }
                                            break;

                                        case ePathType.Folder:   // ALL Others
                                            try
                                            {
                                                oResult.IconFont = cUIConverters.GetCategoryIconFromSubCategory(oJunkScanResult.SubCategory);
                                                oResult.ScanArea = sDisplayName;

                                                oResult.ItemCount = lstJunkResult.Sum(X => X.JunkFoundItem.TotalFoundItem);
                                                oResult.ItemSize = lstJunkResult.Sum(X => X.JunkFoundItem.FileSize);

                                                lstResult.Add(oResult);
                                            }
                                            catch(Exception ex)
                                            {
                                                GlobalObjects.AppLogger.LogException("Initialize::350", ex);
                                            }
                                            break;
                                    }
                                }
                                catch(Exception ex)
                                {
                                    GlobalObjects.AppLogger.LogException("Initialize::325", ex);
                                }

                                break;
                            default:
                                // Do nothing
                                break;
                        }
                    }
                    catch(Exception e)
                    {
                        GlobalObjects.AppLogger.LogException("IgrpList_Junk", e);
                    }
                }
            }
            try
            {
                // Must be created before the local functions run, because they add to it.
                lstResult = new BindingList<cTrayNagResult>();

                GlobalObjects.AppLogger.WriteLogVerbose($"cSurveyJunk::Initialize()");
                // Reads the scanner through the main window's DataContext. This cast throws if the
                // DataContext is a different type, and the outer catch then returns the empty
                // list.
                bOX = (MainWindowViewModel)App.oMainWindowReference.DataContext;
                GlobalObjects.AppLogger.WriteLogVerbose($"cSurveyJunk::Initialize()");

                // Do Disk Speedup Analysis Here Junk (check if it is a cDiskSpeedup Category)
                if(IsInsufficientScan)
                {

                    // Live scan data from the main scanner, kept only when its subcategory maps to
                    // the Disk Speedup super-section.
                    lstGroup = new List<ScanResult>(bOX.oMainScanner.Data.Where(x => bOX.oMainScanner.GetSuperCategoryfomSubCategory(x.SubCategory) == eSuperSections.DiskSpeedup));

                }
                else
                {
                    // Stored results from the last scan in the registration details, with the same
                    // Disk Speedup filter.
                    lstGroup = new List<ScanResult>(GlobalObjects.LicManager.regDetails.lstLastScanResult.Where(x => bOX.oMainScanner.GetSuperCategoryfomSubCategory(x.SubCategory) == eSuperSections.DiskSpeedup));
                }

                // The local functions are wrapped in delegates, and the loop calls them through
                // those delegates.
                Action<List<ScanResult>, ScanResult> IgrpList_Privacy_Action = IgrpList_Privacy;
                Action<List<ScanResult>, ScanResult> IgrpList_Junk_Action = IgrpList_Junk;
                // One group per subcategory, with the largest groups first, so rows appear in
                // order of how many results each subcategory has. For example, groups of sizes 2,
                // 5 and 1 are processed in the order 5, 2, 1.
                foreach(var IgrpList in lstGroup.GroupBy(p => p.SubCategory).OrderByDescending(r => r.Count()))
                {
                    List<ScanResult> Gr = null;
                    try
                    {
                        Gr = new List<ScanResult>(IgrpList.ToList());
                        if(Gr.Count > 0)
                        {
                            ScanResult oTempSecResult = Gr.FirstOrDefault();
                            if(oTempSecResult != null)
                            {
                                // A result with a privacy item goes to the privacy handler even if
                                // it also has a junk item. A result with neither produces no row.
                                if(oTempSecResult.PrivacyFoundItem != null)
                                {
                                    IgrpList_Privacy_Action(Gr, oTempSecResult);
                                }
                                else if(oTempSecResult.JunkFoundItem != null)
                                {
                                    IgrpList_Junk_Action(Gr, oTempSecResult);
                                }
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        // A failure in one group is logged and the loop moves on to the next
                        // group.
                        GlobalObjects.AppLogger.LogException("Initialize::100", ex);
                    }
                    finally
                    {
                        Gr = null;
                    }
                }
                // The return value is taken before the finally block runs, so setting lstResult to
                // null there does not affect the list the caller receives.
                return lstResult;
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Initialize", ex);
                // Returns whatever rows were added before the failure.
                return lstResult;
            }
            finally
            {
                bOX = null;
                lstGroup = null;
                lstResult = null;
            }
        }
        #endregion
    }
}
