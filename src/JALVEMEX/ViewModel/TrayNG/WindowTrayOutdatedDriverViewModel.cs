/*
 * Backs the tray notification that reports outdated drivers after a scan. The constructor seeds
 * default captions and an empty result list. InitData must then be called to read the last scan
 * settings, pick the outdated layout or the clean layout, and fill the bound properties and result
 * list. GetScanResult builds that list from the main window's scanner data or from the license
 * manager's stored last-scan results. Both commands lead into the main application, through the
 * purchase flow when IsCleanNag is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using JALVEMEX.Model.UC;
using JALVEMEX.UIClasses;
using JALVEMEX.ViewModel.FRMS;
using JALVEMEX.ViewModel.Utils;
using BrileDor.Base;
using BrileDor.Settings;

namespace JALVEMEX.ViewModel.TrayNG
{
    /// <summary>
    /// Interaction logic for WindowwTrayOutdatedDriver.xaml
    /// </summary>
    public class WindowTrayOutdatedDriverViewModel : cBaseNotifierModel
    {
        #region Properties

        /// <summary>
        /// Set only by InitData, to true when the last scan reported no outdated drivers. Both
        /// commands read it to decide between opening the purchase flow directly and asking
        /// GlobalObjects.IsOpenBuyNowWithTrialNag.
        /// </summary>
        public bool IsCleanNag { get; set; }

        public bool _IsShowUpgradeNow;
        /// <summary>
        /// Like every property below, the setter stores the value and raises a change notification
        /// keyed by a cStringBlock name. It does so even when the value is unchanged, so bound XAML
        /// refreshes on every assignment.
        /// </summary>
        public bool IsShowUpgradeNow
        {
            get { return _IsShowUpgradeNow; }
            set
            {
                _IsShowUpgradeNow = value;
                this.OnPropertyChanged(cStringBlock.NzMFb3nJz8);
            }
        }

        private String _UpgradeNowButtonText;
        public String UpgradeNowButtonText
        {
            get { return _UpgradeNowButtonText; }
            set
            {
                _UpgradeNowButtonText = value;
                this.OnPropertyChanged(cStringBlock.TMVPzSlHt3);
            }
        }


        private bool _IsShowCleanStatus;
        public bool IsShowCleanStatus
        {
            get { return _IsShowCleanStatus; }
            set
            {
                _IsShowCleanStatus = value;
                this.OnPropertyChanged(cStringBlock.RvsP7ePsTN);
            }
        }

        private bool _bIsImgShield;
        public bool bIsImgShield
        {
            get { return _bIsImgShield; }
            set
            {
                _bIsImgShield = value;
                this.OnPropertyChanged(cStringBlock.LihP54Fn0F);
            }
        }

        /// <summary>
        /// Drives the level visual of the nag. InitData casts the last scan's DriverPercent
        /// straight into this enum, then forces Low for the clean case.
        /// </summary>
        private cUIEnum.eScanCompletedlevel _EFinalLevel;
        public cUIEnum.eScanCompletedlevel EFinalLevel
        {
            get { return _EFinalLevel; }
            set
            {
                _EFinalLevel = value;
                this.OnPropertyChanged(cStringBlock.XQaPXeKaMA);
            }
        }

        private string _Title;
        public string Title
        {
            get { return _Title; }
            set
            {
                _Title = value;
                this.OnPropertyChanged(cStringBlock.ywoPZuvKWF);
            }
        }

        private String _JunkPrivacyTitle;
        public String JunkPrivacyTitle
        {
            get { return _JunkPrivacyTitle; }
            set
            {
                _JunkPrivacyTitle = value;
                this.OnPropertyChanged(cStringBlock.LuCPCMw6js);
            }
        }

        private String _JunkPrivacyDescription;
        public String JunkPrivacyDescription
        {
            get { return _JunkPrivacyDescription; }
            set
            {
                _JunkPrivacyDescription = value;
                this.OnPropertyChanged(cStringBlock.RVxPpF0lNg);
            }
        }

        private String _ViewJunkPrivacy;
        public String ViewJunkPrivacy
        {
            get { return _ViewJunkPrivacy; }
            set
            {
                _ViewJunkPrivacy = value;
                this.OnPropertyChanged(cStringBlock.ryhP1KWiYJ);
            }
        }

        private string _ScanArea;
        public string ScanArea
        {
            get { return _ScanArea; }
            set
            {
                _ScanArea = value;
                this.OnPropertyChanged(cStringBlock.zsgPcSa8HU);
            }
        }

        private string _DetectedItem;
        public string DetectedItem
        {
            get { return _DetectedItem; }
            set
            {
                _DetectedItem = value;
                this.OnPropertyChanged(cStringBlock.Qz3Pj0G8B8);
            }
        }

        private String _ViewUpgrade;
        public String ViewUpgrade
        {
            get { return _ViewUpgrade; }
            set
            {
                _ViewUpgrade = value;
                this.OnPropertyChanged(cStringBlock.mkhPI42ry9);
            }
        }


        /// <summary>
        /// InitData replaces this list with a new one rather than clearing it, so the change
        /// notification makes the bound list control pick up the new collection.
        /// </summary>
        private BindingList<cTrayNagResult> _lstScanResultItems;
        public BindingList<cTrayNagResult> lstScanResultItems
        {
            get { return _lstScanResultItems; }
            set
            {
                _lstScanResultItems = value;
                this.OnPropertyChanged(cStringBlock.YF2PEzmx26);
            }
        }

        private String _UpgradeNow;
        public String UpgradeNow
        {
            get { return _UpgradeNow; }
            set
            {
                _UpgradeNow = value;
                this.OnPropertyChanged(cStringBlock.WmkPsSNwQZ);
            }
        }

        private string _DiscountDescription;
        public string DiscountDescription
        {
            get { return _DiscountDescription; }
            set
            {
                _DiscountDescription = value;
                this.OnPropertyChanged(cStringBlock.RSmP32h4Fc);
            }
        }

        /// <summary>
        /// Starts true, so the discount area shows until InitData recomputes it from
        /// App.oAPPDiscount.AppDiscount.
        /// </summary>
        private Boolean _IsShowDiscount = true;
        public Boolean IsShowDiscount
        {
            get { return _IsShowDiscount; }
            set
            {
                _IsShowDiscount = value;
                this.OnPropertyChanged(cStringBlock.ryhP1KWiYJ);
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public WindowTrayOutdatedDriverViewModel()
        {
            #region Try-Catch

            // Gives ScanArea, DetectedItem and the result list usable values before InitData runs,
            // so the bound window can render. A failure is only logged under TRAY_NOTIFIER, and
            // any property not yet assigned stays null.
            try
            {
                ScanArea = BrileDor.Base.StringLoader.GetString(cStringBlock.sFp6El17Xi);
                DetectedItem = BrileDor.Base.StringLoader.GetString(cStringBlock.Be76bLsgM4);
                lstScanResultItems = new BindingList<cTrayNagResult>();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(cCommonAppEnum.eAppLogFlag.TRAY_NOTIFIER, ex);
            }

            #endregion //Try-Catch
        }

        #endregion //Constructor

        #region Public Member Functions

        /// <summary>
        /// Fills every display property from GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails().
        /// DriverOutdatedCount picks the branch: above zero gives the outdated layout, zero or less
        /// gives the clean layout. Any exception is logged under NAG_DATA, and properties assigned
        /// before it keep their values.
        /// </summary>
        internal void InitData()
        {
            #region Try-Catch

            List<cTrayNagResult> oNagResults = null;
            cLastScanSettings oLastScanSettings = null;

            try
            {
                this.bIsImgShield = false;
                // The discount is shown only for a nonzero AppDiscount; for example 0 hides it and
                // 20 shows it.
                this.IsShowDiscount = App.oAPPDiscount.AppDiscount != 0;
                // If this returns null, the next dereference throws and the outer catch logs it,
                // leaving only the two properties above assigned.
                oLastScanSettings = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();

                //Calculate final level
                this.EFinalLevel = (JALVEMEX.ViewModel.Utils.cUIEnum.eScanCompletedlevel)oLastScanSettings.DriverPercent;

                //Title
                this.Title = string.Format(BrileDor.Base.StringLoader.GetString(cStringBlock.jSxa0I85a7),
                                                                    GlobalObjects.oHardwareDetails.DisplayOS);

                //DataGrid
                this.ViewJunkPrivacy = BrileDor.Base.StringLoader.GetString(cStringBlock.mmF6JFmqFV);
                // The discount value is cast to int before being placed into the localized format
                // string.
                this.DiscountDescription = string.Format(BrileDor.Base.StringLoader.GetString(cStringBlock.WZDq0c5yzu), (int)App.oAPPDiscount.AppDiscount);
                // The outdated count from settings, not the size of the built list, picks the
                // branch. GetScanResult also uses this flag to choose its data source.
                Boolean bIsDetected = oLastScanSettings.DriverOutdatedCount > 0;

                // Copies GetScanResult's BindingList into a plain List. The copy is only read
                // later, for the clean-case count and for rebuilding lstScanResultItems.
                oNagResults = new List<cTrayNagResult>(GetScanResult(bIsDetected));

                // Default button caption. The outdated branch below replaces it in both license
                // cases, so it survives only in the clean layout.
                this.UpgradeNowButtonText = BrileDor.Base.StringLoader.GetString(cStringBlock.UepKNqkova);

                if (bIsDetected)
                {
                    this.IsShowCleanStatus = false;
                    this.IsCleanNag = false;
                    this.IsShowUpgradeNow = true;

                    //Detected Outdated Driver
                    this.ViewUpgrade = BrileDor.Base.StringLoader.GetString(cStringBlock.tlqPtJ6kmJ);
                    this.UpgradeNow = BrileDor.Base.StringLoader.GetString(cStringBlock.Gacp5bUP4e);
                    // The format string is cStringBlock.fpao4rsbts itself, not a StringLoader
                    // lookup. The noun is chosen by count: 1 takes the NuxPvRyWiD text and 3 takes
                    // the fUMeLx0tbX text.
                    this.JunkPrivacyTitle = String.Format(cStringBlock.fpao4rsbts, oLastScanSettings.DriverOutdatedCount, (oLastScanSettings.DriverOutdatedCount > 1 ? BrileDor.Base.StringLoader.GetString(cStringBlock.fUMeLx0tbX) : BrileDor.Base.StringLoader.GetString(cStringBlock.NuxPvRyWiD)));
                    // An expired subscription swaps both the button caption and the description
                    // for different localized texts.
                    if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.SubscriptionExpired)
                    {
                        this.UpgradeNowButtonText = BrileDor.Base.StringLoader.GetString(cStringBlock.mmF6JFmqFV);
                        this.JunkPrivacyDescription = BrileDor.Base.StringLoader.GetString(cStringBlock.hCufoX49Hn);
                    }
                    else
                    {
                        this.UpgradeNowButtonText = BrileDor.Base.StringLoader.GetString(cStringBlock.P1HPrISkWn);
                        this.JunkPrivacyDescription = BrileDor.Base.StringLoader.GetString(cStringBlock.OwkPaQh9N8);
                    }
                }
                else
                {
                    this.IsShowCleanStatus = true;
                    this.IsCleanNag = true;
                    this.IsShowUpgradeNow = false;

                    // In the clean case the title counts the entries GetScanResult returned from
                    // the stored last-scan results, not DriverOutdatedCount, which is zero or less
                    // here.
                    int iDetectedItem = oNagResults.Count;

                    this.DetectedItem = BrileDor.Base.StringLoader.GetString(cStringBlock.Nk36QroTip);
                    this.ViewUpgrade = BrileDor.Base.StringLoader.GetString(cStringBlock.ROK6uy5Xyw);
                    // Overrides the level cast from DriverPercent earlier, so the clean layout
                    // always shows Low.
                    this.EFinalLevel = JALVEMEX.ViewModel.Utils.cUIEnum.eScanCompletedlevel.Low;
                    this.JunkPrivacyTitle = String.Format(cStringBlock.WWUqvwgmn9, iDetectedItem, (iDetectedItem > 1 ? BrileDor.Base.StringLoader.GetString(cStringBlock.NZ2Q7mTvHo) : BrileDor.Base.StringLoader.GetString(cStringBlock.gIxPveEXj5)));

                    //No Outdated Driver found
                    if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.SubscriptionExpired)
                    {
                        this.UpgradeNow = BrileDor.Base.StringLoader.GetString(cStringBlock.xpgPEq0JYz);
                        this.JunkPrivacyDescription = BrileDor.Base.StringLoader.GetString(cStringBlock.Nk36QroTip);
                    }
                    else
                    {
                        this.UpgradeNow = BrileDor.Base.StringLoader.GetString(cStringBlock.ohO6e7GyqH);
                        this.JunkPrivacyDescription = BrileDor.Base.StringLoader.GetString(cStringBlock._nbcfDk92I);
                    }
                }

                //Scan Result
                this.lstScanResultItems = new BindingList<cTrayNagResult>();
                // Each entry is copied into a fresh cTrayNagResult, so the bound list holds its
                // own objects. A failing copy is logged under MAIN and skipped, and the rest
                // continue.
                foreach (var item in oNagResults)
                {
                    try
                    {
                        cTrayNagResult o = new cTrayNagResult();
                        o.IconFont = item.IconFont;
                        o.ScanArea = item.ScanArea;
                        o.Location = item.Location;
                        o.ItemCount = item.ItemCount;
                        o.ScanCompletedlevel = item.ScanCompletedlevel;
                        this.lstScanResultItems.Add(o);
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException(cCommonAppEnum.eAppLogFlag.MAIN, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(cCommonAppEnum.eAppLogFlag.NAG_DATA, ex);
            }
            finally
            {
                // Only clears the local references; the properties already assigned keep their
                // data.
                oLastScanSettings = null;
                oNagResults = null;
            }

            #endregion //Try-Catch
        }
        #endregion //Public Member Functions

        #region ICommand

        /// <summary>
        /// Each access builds a new DelegateCommand around OpenApp, so no command instance is kept
        /// between reads.
        /// </summary>
        public ICommand AcceptCommand
        {
            get { return new DelegateCommand(OpenApp); }
        }

        public ICommand ViewScanResultCommand
        {
            get { return new DelegateCommand(OpenViewScanResult); }
        }

        #endregion //ICommand

        #region Private Member Functions

        /// <summary>
        /// Close the nag and open the application
        /// </summary>
        /// <param name="b"></param>
        private void OpenApp(Object b)
        {
            #region try-catch

            // Handles AcceptCommand: records the tray outdated-driver nag as the entry point,
            // closes the nag using the command parameter b, then opens the main app on the
            // Overview screen.
            try
            {
                Boolean bOpenBuyNow = false;
                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_TrayNotifierOutdatedDriver;

                CloseThisWindow(b);

                // For a clean nag this opens the purchase flow with empty and default arguments
                // and leaves bOpenBuyNow false. For an outdated nag, IsOpenBuyNowWithTrialNag
                // decides whether ShowAppFromNags should open buy-now.
                if (IsCleanNag)
                {
                    UIGlobalObjects.BuyNow("", null, eUtmContentType.Unknown, AppPurchasePlan.None);
                }
                else
                {
                    //Function to Check Is OpenBuyNow with Trial Nag needs to be shown 
                    bOpenBuyNow = GlobalObjects.IsOpenBuyNowWithTrialNag();
                }

                UIGlobalObjects.ShowAppFromNags(cEnumsAll.eMainScreen.Overview, bOpenBuyNow);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(cCommonAppEnum.eAppLogFlag.NAG_TRAY, ex);
            }

            #endregion //try-catch
        }

        /// <summary>
        /// Open To View ScanResult
        /// </summary>
        /// <param name="b"></param>
        private void OpenViewScanResult(Object b)
        {
            #region Try-Catch

            // Same flow as OpenApp, except the nag window is not closed here and the parameter b
            // is unused.
            try
            {
                Boolean bOpenBuyNow = false;
                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_TrayNotifierOutdatedDriver;

                if (IsCleanNag)
                {
                    UIGlobalObjects.BuyNow("", null, eUtmContentType.Unknown, AppPurchasePlan.None);
                }
                else
                {
                    //Function to Check Is OpenBuyNow with Trial Nag needs to be shown 
                    bOpenBuyNow = GlobalObjects.IsOpenBuyNowWithTrialNag();
                }

                UIGlobalObjects.ShowAppFromNags(cEnumsAll.eMainScreen.Overview, bOpenBuyNow);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(cCommonAppEnum.eAppLogFlag.NAG_TRAY, ex);
            }

            #endregion //Try-Catch
        }

        /// <summary>
        /// Close the window
        /// </summary>
        private void CloseThisWindow(Object wMyTrayResultNew)
        {
            #region Try-Catch

            try
            {
                // The close runs inside an action passed to cUIThread.UIThread with the
                // application dispatcher. A Window parameter is closed directly after
                // _NotifierDlgResult is set to Close. Any other value, including null, falls back
                // to UtilsWindows.CloseOtherWindow with a fixed cStringBlock key. Failures inside
                // the action and around the dispatch are logged separately.
                JALVEMEX.ViewModel.Utils.cUIThread.UIThread(Application.Current.Dispatcher, new Action(() =>
                {
                    try
                    {
                        if (wMyTrayResultNew is Window)
                        {
                            _NotifierDlgResult = eNotifierDlgResult.Close;
                            ((Window)wMyTrayResultNew).Close();
                        }
                        else
                        {
                            UtilsWindows.CloseOtherWindow(cStringBlock.KAwpz7RMMc);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException(cCommonAppEnum.eAppLogFlag.NAG_TRAY, ex);
                    }
                }));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(cCommonAppEnum.eAppLogFlag.NAG_TRAY, ex);
            }

            #endregion //Try-Catch
        }

        /// <summary>
        /// Get outdated driver scan result
        /// </summary>
        /// <returns></returns>
        private BindingList<cTrayNagResult> GetScanResult(Boolean _bIsDetected)
        {
            #region Variable Declalration

            MainWindowViewModel oVM = null;
            BindingList<cTrayNagResult> lstTrayNagResult = null;
            List<ScanResult> lstOutDatedResult = null;
            // Cap on entries: the loop stops once the count exceeds this value, so at most 501
            // entries are returned.
            int iTotalCount = 500;
            #endregion

            #region Try-Catch

            try
            {
                lstTrayNagResult = new BindingList<cTrayNagResult>();
                GlobalObjects.AppLogger.WriteLogVerbose("GetScanResult Started");
                // Reads the main window's view model directly. A missing or differently typed
                // DataContext throws, and the catch then returns the still empty list.
                oVM = (MainWindowViewModel)App.oMainWindowReference.DataContext;
                GlobalObjects.AppLogger.WriteLogVerbose("oMainWindowReference ");
                // The outdated case reads live scanner data; otherwise the license manager's
                // stored last-scan list is used when present. Both keep only entries with a driver
                // item, Cleaned equal to 0 and IsOutdated set. With neither source the list stays
                // null and an empty result is returned.
                if (_bIsDetected)
                    lstOutDatedResult = new List<ScanResult>(oVM.oMainScanner.Data.Where(x => x.DriverFoundItem != null && x.Cleaned == 0 && x.DriverFoundItem.IsOutdated));
                else if (GlobalObjects.LicManager.regDetails.lstLastScanResult != null)
                    lstOutDatedResult = new List<ScanResult>(GlobalObjects.LicManager.regDetails.lstLastScanResult.Where(x => x.DriverFoundItem != null && x.Cleaned == 0 && x.DriverFoundItem.IsOutdated ));
                Boolean bIsLimitCrossed = false;
                if (lstOutDatedResult != null)
                {
                    foreach (ScanResult pMyItem in lstOutDatedResult)
                    {
                        try
                        {
                            // Checked at the top of the next pass, so the item that pushed the
                            // count over the cap is still kept.
                            if (bIsLimitCrossed)
                            {
                                break;
                            }
                            // Drivers with a non-empty ExcludedMd5 or marked ignored are skipped
                            // and do not count toward the cap. Each kept driver becomes one entry
                            // with ItemCount 1, its driver name as ScanArea and an icon from its
                            // subcategory. Location and ScanCompletedlevel stay at their defaults.
                            if (pMyItem.DriverFoundItem != null && string.IsNullOrEmpty(pMyItem.DriverFoundItem.ExcludedMd5) && !pMyItem.DriverFoundItem.IsIgnored)
                            {
                                cTrayNagResult pResultItem = new cTrayNagResult();
                                pResultItem.IconFont = JALVEMEX.ViewModel.Utils.cUIConverters.GetCategoryIconFromSubCategory(pMyItem.SubCategory);
                                pResultItem.ScanArea = pMyItem.DriverFoundItem.DriverName;
                                pResultItem.ItemCount = 1;
                                lstTrayNagResult.Add(pResultItem);
                                bIsLimitCrossed = lstTrayNagResult.Count() > iTotalCount;
                            }
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException(cCommonAppEnum.eAppLogFlag.MAIN, ex);
                        }
                    }
                }

                return lstTrayNagResult;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(cCommonAppEnum.eAppLogFlag.NAG_TRAY, ex);
                // Returns whatever was built before the failure.
                return lstTrayNagResult;
            }
            finally
            {
                //Garbage
                oVM = null;
                // The return value is taken before finally runs, so nulling the local list here
                // does not change what the caller receives.
                lstTrayNagResult = null;
                lstOutDatedResult = null;
            }

            #endregion //Try-Catch
        }

        #endregion //Private Member Functions
    }
}
