/*
 * Backs a tray notification window that reports the registry-cleaning part of the last scan and
 * offers to open the app or buy an upgrade. The constructor sets default labels, and
 * LoadPrePopulatedValues must run before the window is shown. It reads the saved last-scan details
 * and builds per-category rows through GetSeriousErrorFoundList and BlankScanResult. It then picks
 * one of two text sets, one for when registry issues were counted and one for when they were not.
 * The three commands share one pattern: close the window on the UI thread, record the tray
 * registry notifier as the nag source, then open the app or the purchase flow.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using JALVEMEX.ViewModel.Utils;

using BrileDor.Base;
using BrileDor.Settings;

using JALVEMEX.Model.UC;
using JALVEMEX.UIClasses;
using JALVEMEX.Model;
using JALVEMEX.ViewModel.FRMS;

using System.Windows.Controls;


namespace JALVEMEX.ViewModel.TrayNG
{
    /// <summary>
    /// View model bound by the tray window. Most setters raise OnPropertyChanged so the view
    /// refreshes when LoadPrePopulatedValues fills them. IsCleanNag and oInvalidRegistryResultModel
    /// do not raise it, so later changes to those two are not pushed to bindings.
    /// </summary>
    public class WindowTrayInvalidRegistryViewModel : cBaseNotifierModel
    {
        #region Properties

        /// <summary>
        /// True when the last scan counted no registry issues. LoadPrePopulatedValues sets it, and
        /// ViewScanResultCommand_Clicked reads it to decide whether to start the purchase flow.
        /// </summary>
        private bool _IsCleanNag;
        public bool IsCleanNag
        {
            get
            {

                return _IsCleanNag;
            }
            set { _IsCleanNag = value; }
        }

        private bool _IsShowUpgradeNow;

        public bool IsShowUpgradeNow
        {
            get { return _IsShowUpgradeNow; }
            set { _IsShowUpgradeNow = value; OnPropertyChanged("IsShowUpgradeNow"); }
        }

        private string _UpgradeNowButtonText;

        public string UpgradeNowButtonText
        {
            get { return _UpgradeNowButtonText; }
            set { _UpgradeNowButtonText = value; OnPropertyChanged("UpgradeNowButtonText"); }
        }

        /// <summary>
        /// Always set to false by LoadPrePopulatedValues; nothing in this class sets it to true.
        /// </summary>
        private bool _bIsImgShield;
        public bool bIsImgShield
        {
            get { return _bIsImgShield; }
            set { _bIsImgShield = value; OnPropertyChanged("bIsImgShield"); }

        }


        /// <summary>
        /// Filled by casting the saved RegPercent number straight to the enum.
        /// GetSeriousErrorFoundList copies this value into every row it builds, so it must be set
        /// before that method runs.
        /// </summary>
        private cUIEnum.eScanCompletedlevel _EFinalLevel;
        public cUIEnum.eScanCompletedlevel EFinalLevel
        {

            get { return _EFinalLevel; }
            set { _EFinalLevel = value; OnPropertyChanged("EFinalLevel"); }
        }


        private string _Title;

        public string Title
        {
            get { return _Title; }
            set { _Title = value; OnPropertyChanged("Title"); }
        }

        private string _JunkPrivacyTitle;

        public string JunkPrivacyTitle
        {
            get { return _JunkPrivacyTitle; }
            set { _JunkPrivacyTitle = value; OnPropertyChanged("JunkPrivacyTitle"); }
        }

        private string _JunkPrivacyDescription;

        public string JunkPrivacyDescription
        {
            get { return _JunkPrivacyDescription; }
            set { _JunkPrivacyDescription = value; OnPropertyChanged("JunkPrivacyDescription"); }
        }

        private string _ViewJunkPrivacy;

        public string ViewJunkPrivacy
        {
            get { return _ViewJunkPrivacy; }
            set { _ViewJunkPrivacy = value; OnPropertyChanged("ViewJunkPrivacy"); }
        }

        private string _ScanArea;

        public string ScanArea
        {
            get { return _ScanArea; }
            set { _ScanArea = value; OnPropertyChanged("ScanArea"); }
        }

        private string _DetectedItem;

        public string DetectedItem
        {
            get { return _DetectedItem; }
            set { _DetectedItem = value; OnPropertyChanged("DetectedItem"); }
        }

        private string _ViewUpgrade;

        public string ViewUpgrade
        {
            get { return _ViewUpgrade; }
            set { _ViewUpgrade = value; OnPropertyChanged("ViewUpgrade"); }
        }

        /// <summary>
        /// Set to the opposite of the "issues found" condition, together with IsShowUpgradeNow, so
        /// exactly one of the two panels is on after a successful load.
        /// </summary>
        private bool _IsShowCleanStatus;

        public bool IsShowCleanStatus
        {
            get { return _IsShowCleanStatus; }
            set { _IsShowCleanStatus = value; OnPropertyChanged("IsShowCleanStatus"); }
        }

        /// <summary>
        /// Rows shown in the window, one per scan subcategory. LoadPrePopulatedValues replaces the
        /// whole list instead of changing it in place, so the setter's notification is what
        /// refreshes the view.
        /// </summary>
        private BindingList<cTrayNagResult> _lstScanResultItems;

        public BindingList<cTrayNagResult> lstScanResultItems
        {
            get { return _lstScanResultItems; }
            set { _lstScanResultItems = value; OnPropertyChanged("lstScanResultItems"); }
        }

        private string _UpgradeNow;

        public string UpgradeNow
        {
            get { return _UpgradeNow; }
            set { _UpgradeNow = value; OnPropertyChanged("UpgradeNow"); }
        }


        private string _DiscountDescription;

        public string DiscountDescription
        {
            get { return _DiscountDescription; }
            set { _DiscountDescription = value; OnPropertyChanged("DiscountDescription"); }
        }

        /// <summary>
        /// Starts as true and keeps that value if loading fails before the discount check.
        /// </summary>
        private bool _IsShowDiscount = true;
        public bool IsShowDiscount
        {
            get { return _IsShowDiscount; }
            set { _IsShowDiscount = value; OnPropertyChanged("IsShowDiscount"); }
        }


        /// <summary>
        /// Created in the constructor; no other member of this class reads it or writes to it.
        /// </summary>
        InvalidRegistryResultModel _oInvalidRegistryResultModel;
        public InvalidRegistryResultModel oInvalidRegistryResultModel
        {
            get { return _oInvalidRegistryResultModel; }
            set { _oInvalidRegistryResultModel = value; }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each get returns a new DelegateCommand that wraps the same handler, so two reads do not
        /// return the same instance.
        /// </summary>
        public ICommand AcceptCommand
        {
            get
            {
                return new DelegateCommand(AcceptCommand_Clicked);
            }
        }

        public ICommand ViewScanResultCommand
        {
            get
            {
                return new DelegateCommand(ViewScanResultCommand_Clicked);
            }
        }

        public ICommand UpgradeToProCommand
        {
            get
            {
                return new DelegateCommand(UpgradeToProCommand_Clicked);
            }
        }

        /// <summary>
        /// The command parameter b is expected to be the window itself. If it is not a Window,
        /// CloseDialogBox only writes a trace line and the window stays open, but the purchase flow
        /// and the app still open.
        /// </summary>
        private void UpgradeToProCommand_Clicked(object b)
        {
            try
            {

                CloseDialogBox(b);

                // The tracking source is set before BuyNow and ShowAppFromNags run, so those calls
                // see the tray registry notifier as the origin.
                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_TrayNotifierRegistry;

                // Empty text, null, Unknown content type and no plan are passed, so the purchase
                // flow starts without a preselected plan.
                UIGlobalObjects.BuyNow("", null, eUtmContentType.Unknown, AppPurchasePlan.None);

                UIGlobalObjects.ShowAppFromNags(cEnumsAll.eMainScreen.Overview);

            }
            catch (Exception e1)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayInvalidRegistryViewModel - UpgradeToProCommand_Clicked", e1);

            }
        }

        /// <summary>
        /// Opens the app on the Overview screen without calling BuyNow directly. Whether the
        /// purchase page opens too is left to the flag from IsOpenBuyNowWithTrialNag.
        /// </summary>
        private void AcceptCommand_Clicked(object b)
        {
            try
            {

                CloseDialogBox(b);

                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_TrayNotifierRegistry;


                UIGlobalObjects.ShowAppFromNags(cEnumsAll.eMainScreen.Overview, GlobalObjects.IsOpenBuyNowWithTrialNag());


            }
            catch (Exception e1)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayInvalidRegistryViewModel - AcceptCommand_Clicked", e1);

            }
        }


        /// <summary>
        /// Behaviour depends on IsCleanNag as set by the last LoadPrePopulatedValues run. When no
        /// issues were counted, the purchase flow opens first; in both cases the app then opens on
        /// Overview.
        /// </summary>
        private void ViewScanResultCommand_Clicked(object b)
        {
            try
            {
                CloseDialogBox(b);

                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_TrayNotifierRegistry;

                if (IsCleanNag)
                {

                    UIGlobalObjects.BuyNow("", null, eUtmContentType.Unknown, AppPurchasePlan.None);
                }

                UIGlobalObjects.ShowAppFromNags(cEnumsAll.eMainScreen.Overview);

            }
            catch (Exception e1)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayInvalidRegistryViewModel - ViewScanResultCommand_Clicked", e1);

            }
        }



        #endregion



        /// <summary>
        /// Only the two column labels, the empty row list and the result model are set here. All
        /// other text is left null until LoadPrePopulatedValues runs, and any exception is logged
        /// so the object is still created.
        /// </summary>
        public WindowTrayInvalidRegistryViewModel()
        {
            try
            {

                ScanArea = StringLoader.GetString("IDS_TH_WINDF_SCANAREA");
                DetectedItem = StringLoader.GetString("IDS_TH_WINDF_DETECTEDITEMS");

                lstScanResultItems = new BindingList<cTrayNagResult>();
                oInvalidRegistryResultModel = new InvalidRegistryResultModel();
            }
            catch (Exception e1)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayInvalidRegistryViewModel - WindowTrayInvalidRegistryViewModel", e1);

            }
        }

        /// <summary>
        /// Fills every display property from the saved last-scan details. RegCount decides the
        /// mode: RegCount 3 takes the issues-found branch, and RegCount 0 takes the clean branch.
        /// Any exception is logged and ends the method early, leaving only the properties already
        /// set.
        /// </summary>
        internal void LoadPrePopulatedValues()
        {
            cLastScanSettings oLastScanSettings = null;
            List<cTrayNagResult> oSeriousErrorFound = null;

            try
            {

                bIsImgShield = false;

                // The discount notice is hidden only when the app reports None.
                IsShowDiscount = App.oAPPDiscount.AppDiscount != BrileDor.NagBase.eAppDiscount.None;

                // If this returns null, the next line throws and the catch below ends loading with
                // most text unset.
                oLastScanSettings = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();

                EFinalLevel = (cUIEnum.eScanCompletedlevel)oLastScanSettings.RegPercent;

                Title = string.Format(StringLoader.GetString("IDS_TH_AAND_LABELREG"), GlobalObjects.oHardwareDetails.DisplayOS);

                ViewJunkPrivacy = StringLoader.GetString("IDS_TH_AAND_BUTTONVIEWREG");

                // The discount enum's integer value goes into the message format. The None case
                // still formats, but IsShowDiscount hides it.
                DiscountDescription = string.Format(StringLoader.GetString("IDS_DISCOUNT_MESSAGE"), (int)App.oAPPDiscount.AppDiscount);

                // A default that both branches below replace.
                UpgradeNow = StringLoader.GetString("IDS_TH_AAND_BUTTONSTARTREG");

                // A default that only the issues-found branch replaces. In the clean branch this
                // text stays on the button.
                UpgradeNowButtonText = StringLoader.GetString("IDS_SCANRESULT_UpgradeNOW");

                // Decides both the data source used by GetSeriousErrorFoundList and which text set
                // is applied below.
                bool bSeriousErrorFound = oLastScanSettings.RegCount > 0;

                oSeriousErrorFound = new List<cTrayNagResult>(GetSeriousErrorFoundList(bSeriousErrorFound));

                // Each row is rebuilt from IconFont, ScanArea and ItemCount only. The
                // ScanCompletedlevel that GetSeriousErrorFoundList put on each row is not carried
                // over to the bound rows.
                lstScanResultItems = new BindingList<cTrayNagResult>();
                foreach (cTrayNagResult item in oSeriousErrorFound)
                {
                    // A failure on one row is logged and that row is skipped; the remaining rows
                    // are still added.
                    try
                    {
                        cTrayNagResult oScanResult = new cTrayNagResult();

                        oScanResult.IconFont = item.IconFont;
                        oScanResult.ScanArea = item.ScanArea;
                        oScanResult.ItemCount = item.ItemCount;
                        lstScanResultItems.Add(oScanResult);
                    }
                    catch (Exception e2)
                    {
                        GlobalObjects.AppLogger.LogException("WindowTrayInvalidRegistryViewModel - LoadPrePopulatedValues1", e2);

                    }
                }



                if (bSeriousErrorFound)
                {
                    IsShowCleanStatus = false;
                    IsCleanNag = false;
                    IsShowUpgradeNow = true;

                    ViewUpgrade = StringLoader.GetString("IDS_REM_NOW_TITLE");
                    UpgradeNow = StringLoader.GetString("IDS_NAG_ERROR_REM_ALLCLEAN_V2");
                    // Uses the saved count, not the sum of the rows. For example, RegCount 3 gives
                    // "3 Invalid " followed by the plural string, and RegCount 1 uses the singular
                    // string. A count of 0 never reaches this branch.
                    JunkPrivacyTitle = string.Format("{0} Invalid {1}", oLastScanSettings.RegCount, oLastScanSettings.RegCount > 1 ? StringLoader.GetString("IDS_ISSUE_PL") : StringLoader.GetString("IDS_ISSUE_SL"));

                    // An expired subscription switches the button and description to the restore
                    // text. Every other registration status gets the upgrade text.
                    if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.SubscriptionExpired)
                    {
                        UpgradeNowButtonText = StringLoader.GetString("IDS_CLEAN_REM_ERR_BTN_RESTORE");
                        JunkPrivacyDescription = StringLoader.GetString("IDS_TH_ONERRORS_TITLEEXPIRED");
                    }
                    else
                    {
                        UpgradeNowButtonText = StringLoader.GetString("IDS_TH_NAGERRORS_NEXTSCAN_UPGRADENOW");
                        JunkPrivacyDescription = StringLoader.GetString("IDS_TH_ONERRORS_TITLEREG");
                    }
                }
                else
                {
                    IsShowCleanStatus = true;
                    IsCleanNag = true;
                    IsShowUpgradeNow = false;

                    DetectedItem = StringLoader.GetString("IDS_XMLERROR_NOERRORTITLE");
                    ViewUpgrade = StringLoader.GetString("IDS_REM_SCAN_TITLE");

                    // Adds up the ItemCount of the rows built from the saved result list. For
                    // example, rows of 4 and 2 give 6 and the plural string. With no rows the
                    // total is 0, which is not greater than 1, so the singular string is used.
                    int TotalItemsFound = Convert.ToInt32(oSeriousErrorFound.Sum(X => X.ItemCount));

                    JunkPrivacyTitle = string.Format("You have {0} {1} that must be fixed.", TotalItemsFound, TotalItemsFound > 1 ? StringLoader.GetString("IDS_ISSUE_PL") : StringLoader.GetString("IDS_ISSUE_SL"));
                    // The same expired-subscription test as above, here choosing between the
                    // restore text and the "check now" text.
                    if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.SubscriptionExpired)
                    {
                        UpgradeNow = StringLoader.GetString("IDS_REM_LIC_GOTO_MYTRIAL_TEXT");
                        JunkPrivacyDescription = StringLoader.GetString("IDS_NAG_ERROR_RESTORE_INSTANTLY");

                    }
                    else
                    {
                        JunkPrivacyDescription = StringLoader.GetString("IDS_NAG_ERROR_FIXED_INSTANTLY");
                        UpgradeNow = StringLoader.GetString("IDS_NAG_ERROR_CHECKNOW");
                    }
                }
                return;
            }
            catch (Exception e1)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayInvalidRegistryViewModel - LoadPrePopulatedValues2", e1);
                return;
            }
            finally
            {
                // Clearing the locals here only drops references; the bound properties keep the
                // values assigned above.
                oLastScanSettings = null;
                oSeriousErrorFound = null;
            }
        }

        /// <summary>
        /// Runs the close on the application dispatcher through cUIThread.UIThread. This lets the
        /// commands be invoked from any thread, and errors are logged both inside the delegate and
        /// around the dispatch call.
        /// </summary>
        private void CloseDialogBox(object b)
        {
            try
            {
                cUIThread.UIThread(App.Current.Dispatcher, delegate
                {
                    try
                    {

                        if (b is Window)
                        {
                            // The close result is recorded before Close is called, so anything
                            // that reacts to the window closing sees Close as the result.
                            this._NotifierDlgResult = eNotifierDlgResult.Close;
                            ((Window)b).Close();
                        }
                        else
                        {

                            // A parameter that is not a Window is only traced, and nothing is
                            // closed.
                            Trace.WriteLine("WindowTrayInvalidRegistryViewModel - CloseDialogBox");
                        }
                    }
                    catch (Exception e1)
                    {
                        GlobalObjects.AppLogger.LogException("WindowTrayInvalidRegistryViewModel - CloseDialogBox1", e1);

                    }
                });
            }
            catch (Exception e1)
            {

                GlobalObjects.AppLogger.LogException("WindowTrayInvalidRegistryViewModel - CloseDialogBox2", e1);

            }
        }


        /// <summary>
        /// Builds one row per subcategory from the scan results that belong to the SystemSpeedup
        /// super category. Results with no found items are skipped, results are grouped by
        /// SubCategory, and groups are ordered by size, largest first. For example, 5 results in
        /// one subcategory and 2 in another give two rows, with counts 5 and 2 in that order.
        /// </summary>
        private BindingList<cTrayNagResult> GetSeriousErrorFoundList(bool bSeriousErrorFound)
        {
            BindingList<cTrayNagResult> lstTemp = null;
            MainWindowViewModel oBindingObject = null;
            List<ScanResult> oSuperSectionResults = null;

            try
            {

                lstTemp = new BindingList<cTrayNagResult>();

                GlobalObjects.AppLogger.WriteLogVerbose("GETTING oBindingObject - {0}");

                // Depends on the main window's DataContext being a MainWindowViewModel. If the
                // cast fails, the outer catch returns the empty list, so the window shows no rows.
                oBindingObject = (MainWindowViewModel)App.oMainWindowReference.DataContext;

                GlobalObjects.AppLogger.WriteLogVerbose("GOT -------- -- oBindingObject - {0}");


                // When issues were counted, rows come from the live scanner data. Otherwise they
                // come from the result list saved in the license details.
                if (bSeriousErrorFound)
                {
                    oSuperSectionResults = new List<ScanResult>(oBindingObject.oMainScanner.Data.Where(x => oBindingObject.oMainScanner.GetSuperCategoryfomSubCategory(x.SubCategory) ==
                                      eSuperSections.SystemSpeedup));
                }
                else
                {
                    oSuperSectionResults = new List<ScanResult>(GlobalObjects.LicManager.regDetails.lstLastScanResult.Where(x => oBindingObject.oMainScanner.GetSuperCategoryfomSubCategory(x.SubCategory) ==
                                                      eSuperSections.SystemSpeedup));

                }

                // The filter, grouping and ordering run while the loop iterates. An exception
                // inside one group's body is caught per group, so the other groups still produce
                // rows.
                foreach (var oTempResult in oSuperSectionResults.Where(X => !BlankScanResult(X)).GroupBy(X => X.SubCategory).OrderByDescending(X => X.Count()))
                {
                    try
                    {
                        cTrayNagResult oScanResult = new cTrayNagResult();
                        // Every row takes the EFinalLevel value from the moment this runs, which
                        // is why LoadPrePopulatedValues sets EFinalLevel first.
                        oScanResult.ScanCompletedlevel = EFinalLevel;
                        List<ScanResult> lstTempResult = new List<ScanResult>(oTempResult.ToList());

                        if (lstTempResult.Count > 0)
                        {
                            ScanResult oSingleResult = null;

                            try
                            {

                                // A group from GroupBy is never empty, so FirstOrDefault returns a
                                // result, and its SubCategory is the one shared by the whole
                                // group.
                                oSingleResult = lstTempResult.FirstOrDefault();

                                StringLoader.GetString(EnumHelper.TitleOf(oSingleResult.SubCategory));

                                // Every branch of this switch fills the row the same way: the
                                // localized subcategory title, the category icon and the group
                                // size. Only the log text written on failure differs between
                                // branches.
                                switch (oSingleResult.SubCategory)
                                {
                                    case eSubTypes.Sec_File_Folders:
                                    case eSubTypes.Sec_Services:
                                    case eSubTypes.Sec_FF:
                                    case eSubTypes.Sec_GC:
                                        {
                                            try
                                            {
                                                oScanResult.ScanArea = StringLoader.GetString(EnumHelper.TitleOf(oSingleResult.SubCategory));
                                                oScanResult.IconFont = cUIConverters.GetCategoryIconFromSubCategory(oSingleResult.SubCategory);

                                                oScanResult.ItemCount = lstTempResult.Count;
                                                lstTemp.Add(oScanResult);
                                            }
                                            catch (Exception e2)
                                            {
                                                GlobalObjects.AppLogger.LogException("WindowTrayInvalidRegistryViewModel - LoadPrePopulatedValues1", e2);

                                            }
                                        }
                                        break;
                                    case eSubTypes.Sec_Startup:
                                        {
                                            try
                                            {
                                                oScanResult.ScanArea = StringLoader.GetString(EnumHelper.TitleOf(oSingleResult.SubCategory));
                                                oScanResult.IconFont = cUIConverters.GetCategoryIconFromSubCategory(oSingleResult.SubCategory);
                                                oScanResult.ItemCount = lstTempResult.Count;
                                                lstTemp.Add(oScanResult);
                                            }
                                            catch (Exception e2)
                                            {
                                                GlobalObjects.AppLogger.LogException("WindowTrayInvalidRegistryViewModel - LoadPrePopulatedValues2", e2);

                                            }
                                        }
                                        break;
                                    default:
                                        try
                                        {
                                            oScanResult.ScanArea = StringLoader.GetString(EnumHelper.TitleOf(oSingleResult.SubCategory));
                                            oScanResult.IconFont = cUIConverters.GetCategoryIconFromSubCategory(oSingleResult.SubCategory);
                                            oScanResult.ItemCount = lstTempResult.Count;
                                            lstTemp.Add(oScanResult);
                                        }
                                        catch (Exception e2)
                                        {
                                            GlobalObjects.AppLogger.LogException("WindowTrayInvalidRegistryViewModel - LoadPrePopulatedValues3", e2);

                                        }
                                        break;
                                }

                            }
                            catch (Exception e1)
                            {
                                GlobalObjects.AppLogger.LogException("WindowTrayInvalidRegistryViewModel - GetSeriousErrorFoundList1", e1);
                            }

                        }

                    }
                    catch (Exception e1)
                    {
                        GlobalObjects.AppLogger.LogException("WindowTrayInvalidRegistryViewModel - GetSeriousErrorFoundList2", e1);

                    }
                }

                // In C#, the return value is taken before the finally block runs, so setting
                // lstTemp to null there does not affect the list the caller receives.
                return lstTemp;
            }
            catch (Exception e1)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayInvalidRegistryViewModel - GetSeriousErrorFoundList3", e1);

                // After a failure, the rows already added are still returned, and the list may be
                // empty.
                return lstTemp;
            }
            finally
            {
                lstTemp = null;
                oBindingObject = null;
                oSuperSectionResults = null;
            }
        }


        /// <summary>
        /// A result counts as blank when all four found-item references are null, and blank results
        /// are left out of the rows. If the check throws, the exception is logged and false is
        /// returned, so the result is kept.
        /// </summary>
        private bool BlankScanResult(ScanResult result)
        {
            bool blankScanResult = false;
            try
            {
                if (result.oSecurityScanResult == null && result.DriverFoundItem == null && result.JunkFoundItem == null && result.PrivacyFoundItem == null)
                    blankScanResult = true;

            }
            catch (Exception e1)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayInvalidRegistryViewModel - ", e1);

            }
            return blankScanResult;
        }

    }
}
