/*
 * Backs a nag window that summarises the stored last-scan results and offers clean or buy actions.
 * The constructor creates the bound model and marks it as a trial when the license is not
 * registered. SetLastScanStatus must then be called to fill the model with localized strings, the
 * discount flag and per-category counts. SetButtonContent reduces those counts, through
 * GetSecFound, to one case (a single category, None or All) and overwrites the status text,
 * colour, description and button label for it. The two commands record this nag as the entry point
 * in a global tracking value and open the main app on the Overview screen.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Input;


namespace JALVEMEX.ViewModel.NG
{
    /// <summary>
    /// Derives from cBaseWindowModel, which supplies the BuyNowCommandWithClose that
    /// OpenMoneyBackURL runs.
    /// </summary>
    public class WindowPPINagViewModel : cBaseWindowModel
    {
        #region Variable Declaration
        /// <summary>
        /// The one model instance the window binds to; it is created in the constructor and filled
        /// by SetLastScanStatus and SetButtonContent.
        /// </summary>
        Model.NG.WindowPPINagModel m_oWindowPPINagModel;

        bool m_bIsShowUpgradeNow = false;
        #endregion

        #region Properties
        /// <summary>
        /// The setter lets a caller swap in another model; SetLastScanStatus writes to whichever
        /// instance is set when it runs.
        /// </summary>
        public Model.NG.WindowPPINagModel oWindowPPINagModel
        {
            get
            {
                return m_oWindowPPINagModel;
            }
            set
            {
                m_oWindowPPINagModel = value;
            }
        }
        public bool IsShowUpgradeNow
        {
            get
            {
                return m_bIsShowUpgradeNow;
            }
            set
            {
                m_bIsShowUpgradeNow = value;
            }
        }

        /// <summary>
        /// Each read of either command property builds a new DelegateCommand, so separate reads get
        /// separate instances; the binding's command parameter reaches the handler as obj.
        /// </summary>
        public ICommand StartCleanCommand { get { return new ViewModel.Utils.DelegateCommand(StartCleanExecute); } }//StartCleanExecute
        public ICommand OpenMoneyBackURLCommand { get { return new ViewModel.Utils.DelegateCommand(OpenMoneyBackURL); } }//OpenMoneyBackURL

        #endregion

        #region Constructor
        /// <summary>
        /// The model is created before the license is read, so a failed license lookup still leaves
        /// a model with bIsImgShield already set to false.
        /// </summary>
        public WindowPPINagViewModel()
        {
            try
            {
                this.oWindowPPINagModel = new Model.NG.WindowPPINagModel();
                oWindowPPINagModel.bIsImgShield = false;
                // IsTrialVersion is the inverse of the registration flag as read at construction;
                // nothing else in this class updates it later.
                oWindowPPINagModel.IsTrialVersion = !BrileDor.Base.GlobalObjects.LicManager.regDetails.IsRegistered;

            }
            catch (Exception ex)
            {
                // Exceptions are only logged, so the window still opens with whatever the model
                // holds at this point.
                BrileDor.Base.GlobalObjects.AppLogger.LogException("WindowPPINagViewModel.cs, " + "WindowPPINagViewModel", ex);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// A Window parameter is closed directly. Any other parameter, null included, has the
        /// main window close the other windows it owns (CloseOtherNags).
        /// </summary>
        void CloseWindow(object obj)
        {
            try
            {
                if (obj is Window)
                {
                    (obj as Window).Close();
                }
                else
                {
                    App.oMainWindowReference.CloseOtherNags();
                }
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("WindowPPINagViewModel.cs, " + "CloseWindow", ex);

            }
        }


        /// <summary>
        /// Fills the model for display and needs oWindowPPINagModel to be set already. Default
        /// texts, flags and the generic buy label come first; the inner block then reads counts and
        /// calls SetButtonContent, which may overwrite the status text, its description and
        /// ButtonContent.
        /// </summary>
        internal void SetLastScanStatus()
        {
            BrileDor.Settings.cLastScanSettings objLastScanSettings = null;
            try
            {
                // Any nonzero discount, taken as an int, shows the discount; a value of 0 hides
                // it, but the description below is still formatted, with 0.
                oWindowPPINagModel.IsShowDiscount = (int)JALVEMEX.App.oAPPDiscount.AppDiscount != 0 ? true : false;
                oWindowPPINagModel.DiscountDescription = string.Format(BrileDor.Base.StringLoader.GetString("APP_DISCOUNT"), (int)JALVEMEX.App.oAPPDiscount.AppDiscount);

                // IsOnlyMalware is reset so that a repeated call starts from false; only the
                // Security case in SetButtonContent sets it back to true.
                oWindowPPINagModel.IsOnlyMalware = false;
                oWindowPPINagModel.bIsImgShield = false;
                // A chained assignment stores the details on the model and keeps a local reference
                // for the count reads below.
                objLastScanSettings = oWindowPPINagModel.LastScanDetails = BrileDor.Base.GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
                oWindowPPINagModel.DriverUpdaterDescription = BrileDor.Base.StringLoader.GetString("LAST_SCAN_PPI_NAG_DRIVER_UPDATER_INFO");
                oWindowPPINagModel.MalwareDescription = BrileDor.Base.StringLoader.GetString("LAST_SCAN_PPI_NAG_MALWARE_INFO");
                oWindowPPINagModel.JunkPrivacyDescription = BrileDor.Base.StringLoader.GetString("LAST_SCAN_NAG_INFO_2");
                oWindowPPINagModel.InvalidRegistryDescription = BrileDor.Base.StringLoader.GetString("LAST_SCAN_NAG_INFO_4");
                // An expired subscription gets its own recommendation text; every other
                // registration state shares the PPI text.
                if (BrileDor.Base.GlobalObjects.LicManager.regDetails.RegStatus == BrileDor.Base.eRegStats.SubscriptionExpired)
                {
                    oWindowPPINagModel.RecommendedText = BrileDor.Base.StringLoader.GetString("SCAN_REMINDER_TEXT_2");
                }
                else
                {
                    oWindowPPINagModel.RecommendedText = BrileDor.Base.StringLoader.GetString("RECOMMENDED_INFO_PPI_NAG");
                }

                // Generic buy label; it survives when SetButtonContent picks None or All, because
                // those cases leave ButtonContent alone.
                oWindowPPINagModel.ButtonContent = BrileDor.Base.StringLoader.GetString("BUY_NOW_UPPER");
                // Reads from the last-scan details sit in their own try, so if they throw, the
                // descriptions and labels set above stay in the model and the exception is logged
                // here.
                try
                {
                    oWindowPPINagModel.LastScanStatusText = string.Format(BrileDor.Base.StringLoader.GetString("LAST_SCAN_STATUS_INFO_TEXT_PPI"), objLastScanSettings.TotalErrorCount);
                    oWindowPPINagModel.LastScanStatusDecription = BrileDor.Base.StringLoader.GetString("LAST_SCAN_STATUS_INFO_DESC_TEXT_PPI");
                    oWindowPPINagModel.DriverCount = objLastScanSettings.DriverOutdatedCount;
                    oWindowPPINagModel.SecCount = objLastScanSettings.SecCount;
                    // The colour depends on IsPUAPIPItemFound, not on whether SecCount is nonzero.
                    oWindowPPINagModel.SecCountColor = objLastScanSettings.IsPUAPIPItemFound ? "#009688" : "#FFA000";
                    oWindowPPINagModel.JunkPrivCount = objLastScanSettings.JunkPrivCount;

                    oWindowPPINagModel.RegCount = objLastScanSettings.RegCount;

                    // Only a driver count above 1 uses the first title; counts of 0 and 1 both get
                    // the other string.
                    oWindowPPINagModel.DriverUpdaterTitle = oWindowPPINagModel.DriverCount > 1 ? BrileDor.Base.StringLoader.GetString("LAST_SCAN_TITLE_1") : BrileDor.Base.StringLoader.GetString("PC_SCORE_3");
                    oWindowPPINagModel.MalwareTitle = BrileDor.Base.StringLoader.GetString("MALWARE");
                    oWindowPPINagModel.JunkPrivacyTitle = BrileDor.Base.StringLoader.GetString("JUNK_AND_PRIVACY");

                    oWindowPPINagModel.InvalidRegistryTitle = BrileDor.Base.StringLoader.GetString("INVALID_REGISTRY_ENTRIES");

                    // Called last so that its case-specific texts replace the defaults set above.
                    SetButtonContent(objLastScanSettings);
                }
                catch (Exception ex1)
                {
                    BrileDor.Base.GlobalObjects.AppLogger.LogException("WindowPPINagViewModel.cs, " + "CloseWindow", ex1);
                }
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("WindowPPINagViewModel.cs, " + "SetLastScanStatus", ex);
            }
        }

        /// <summary>
        /// Maps the last-scan counts to one case and writes the status text, its colour, the
        /// description and, in most cases, the button label for it.
        /// </summary>
        private void SetButtonContent(BrileDor.Settings.cLastScanSettings objLastScanSettings)
        {
            try
            {
                // Only strictly positive counts mean a category was found, so zero or negative
                // values are treated as absent.
                bool bDriverFound = objLastScanSettings.DriverOutdatedCount > 0 ? true : false;
                bool bSecurityFound = objLastScanSettings.SecCount > 0 ? true : false;
                bool bJunkFound = objLastScanSettings.JunkPrivCount > 0 ? true : false;
                bool bRegFound = objLastScanSettings.RegCount > 0 ? true : false;

                BrileDor.Base.cEnumsAll.eFreeCleanSection eFound = GetSecFound(bDriverFound, bSecurityFound, bJunkFound, bRegFound);

                switch (eFound)
                {
                    // Malware is the only category with items. For example, TotalErrorCount 4
                    // fills the status format with "4" and the malware noun, and the colour again
                    // depends on IsPUAPIPItemFound.
                    case BrileDor.Base.cEnumsAll.eFreeCleanSection.Security:
                        oWindowPPINagModel.IsOnlyMalware = true;
                        oWindowPPINagModel.LastScanStatusText = string.Format(JALVEMEX.Properties.Resources.LAST_SCAN_STATUS_TEXT, objLastScanSettings.TotalErrorCount.ToString(), BrileDor.Base.StringLoader.GetString("MALWARE_PPI_NAG"));
                        oWindowPPINagModel.LastScanStatusTextColor = objLastScanSettings.IsPUAPIPItemFound ? JALVEMEX.Properties.Resources.LAST_SCAN_ITEMS_COUNT_STATUS_BRUSH : JALVEMEX.Properties.Resources.LAST_SCAN_STATUS_TEXT_COLOR;

                        oWindowPPINagModel.LastScanStatusDecription = BrileDor.Base.StringLoader.GetString("LAST_SCAN_NAG_INFO_1");
                        oWindowPPINagModel.ButtonContent = BrileDor.Base.StringLoader.GetString("LAST_SCAN_STATUS_BUTTON_TEXT_2");
                        break;
                    // Only junk and privacy items were found. A total above 1 takes the plural
                    // noun, so 0 and 1 both read as singular. The description reports
                    // JunkPrivCount and JunkPrivSize formatted by GetFormattedSize, with a
                    // separate string for expired subscriptions.
                    case BrileDor.Base.cEnumsAll.eFreeCleanSection.DiskSpeedup:
                        {
                            if (objLastScanSettings.TotalErrorCount > 1)
                            {
                                oWindowPPINagModel.LastScanStatusText = string.Format(JALVEMEX.Properties.Resources.LAST_SCAN_STATUS_TEXT, objLastScanSettings.TotalErrorCount.ToString(), BrileDor.Base.StringLoader.GetString("LAST_SCAN_ITEM_PLURAL"));
                            }
                            else
                            {
                                oWindowPPINagModel.LastScanStatusText = string.Format(JALVEMEX.Properties.Resources.LAST_SCAN_STATUS_TEXT, objLastScanSettings.TotalErrorCount.ToString(), BrileDor.Base.StringLoader.GetString("LAST_SCAN_ITEM_SINGULAR"));
                            }
                            oWindowPPINagModel.LastScanStatusTextColor = JALVEMEX.Properties.Resources.LAST_SCAN_ITEMS_COUNT_STATUS_BRUSH;
                            if (BrileDor.Base.GlobalObjects.LicManager.regDetails.RegStatus == BrileDor.Base.eRegStats.SubscriptionExpired)
                            {
                                oWindowPPINagModel.LastScanStatusDecription = string.Format(BrileDor.Base.StringLoader.GetString("MESSAGE_LML_SP_6"), objLastScanSettings.JunkPrivCount, BrileDor.Utility.NativeWin32Calls.GetFormattedSize(objLastScanSettings.JunkPrivSize));
                            }
                            else
                            {
                                oWindowPPINagModel.LastScanStatusDecription = string.Format(BrileDor.Base.StringLoader.GetString("MESSAGE_LML_SP_5"), objLastScanSettings.JunkPrivCount, BrileDor.Utility.NativeWin32Calls.GetFormattedSize(objLastScanSettings.JunkPrivSize));
                            }
                            oWindowPPINagModel.ButtonContent = BrileDor.Base.StringLoader.GetString("LAST_SCAN_STATUS_BUTTON_TEXT_4");
                        }
                        break;
                    // Only registry items were found. The same rule applies as above, inline: a
                    // total above 1 is plural, anything else is singular.
                    case BrileDor.Base.cEnumsAll.eFreeCleanSection.SystemSpeedup:
                        oWindowPPINagModel.LastScanStatusText = string.Format(JALVEMEX.Properties.Resources.LAST_SCAN_STATUS_TEXT, objLastScanSettings.TotalErrorCount.ToString(), objLastScanSettings.TotalErrorCount > 1 ? BrileDor.Base.StringLoader.GetString("LAST_SCAN_ITEM_PLURAL") : BrileDor.Base.StringLoader.GetString("LAST_SCAN_ITEM_SINGULAR"));
                        oWindowPPINagModel.LastScanStatusTextColor = JALVEMEX.Properties.Resources.LAST_SCAN_ITEMS_COUNT_STATUS_BRUSH;

                        oWindowPPINagModel.LastScanStatusDecription = BrileDor.Base.StringLoader.GetString("MSG_LAST_SCAN_SYSTEM_NAG_INFO_3");
                        oWindowPPINagModel.ButtonContent = BrileDor.Base.StringLoader.GetString("LAST_SCAN_STATUS_BUTTON_TEXT_1");
                        break;
                    // Only outdated drivers were found. The driver-specific nouns follow the same
                    // above-1 plural rule.
                    case BrileDor.Base.cEnumsAll.eFreeCleanSection.DriverUpdater:
                        {
                            if (objLastScanSettings.TotalErrorCount > 1)
                            {
                                oWindowPPINagModel.LastScanStatusText = string.Format(JALVEMEX.Properties.Resources.LAST_SCAN_STATUS_TEXT, objLastScanSettings.TotalErrorCount.ToString(), BrileDor.Base.StringLoader.GetString("DRIVER_OBSOLETE_CUREENTLY_FOUND_PLURAL"));
                            }
                            else
                            {
                                oWindowPPINagModel.LastScanStatusText = string.Format(JALVEMEX.Properties.Resources.LAST_SCAN_STATUS_TEXT, objLastScanSettings.TotalErrorCount.ToString(), BrileDor.Base.StringLoader.GetString("DRIVER_OBSOLETE_CUREENTLY_FOUND_SINGULAR"));
                            }
                            oWindowPPINagModel.LastScanStatusTextColor = JALVEMEX.Properties.Resources.LAST_SCAN_ITEMS_COUNT_STATUS_BRUSH;

                            oWindowPPINagModel.LastScanStatusDecription = BrileDor.Base.StringLoader.GetString("LAST_SCAN_STATUS_INFO_DESC_TEXT_1");

                            oWindowPPINagModel.ButtonContent = BrileDor.Base.StringLoader.GetString("LAST_SCAN_STATUS_BUTTON_TEXT_3");
                        }
                        break;
                    // None (no count above zero) and All (two or more categories) share generic
                    // wording. Unlike the cases above, this case does not set ButtonContent, so
                    // the buy label from SetLastScanStatus remains.
                    case BrileDor.Base.cEnumsAll.eFreeCleanSection.None:
                    case BrileDor.Base.cEnumsAll.eFreeCleanSection.All:
                        {
                            // The singular noun is used only for a total of exactly 1, read from
                            // LastScanSettings; 0 and larger totals take the plural, which differs
                            // from the above-1 rule in the other cases.
                            if (LastScanSettings.TotalErrorCount == 1)
                            {
                                oWindowPPINagModel.LastScanStatusText = string.Format(JALVEMEX.Properties.Resources.LAST_SCAN_STATUS_TEXT, objLastScanSettings.TotalErrorCount.ToString(), BrileDor.Base.StringLoader.GetString("LAST_SCAN_ITEM_SINGULAR"));
                            }
                            else
                            {
                                oWindowPPINagModel.LastScanStatusText = string.Format(JALVEMEX.Properties.Resources.LAST_SCAN_STATUS_TEXT, objLastScanSettings.TotalErrorCount.ToString(), BrileDor.Base.StringLoader.GetString("LAST_SCAN_ITEM_PLURAL"));
                            }
                            oWindowPPINagModel.LastScanStatusTextColor = JALVEMEX.Properties.Resources.LAST_SCAN_ITEMS_COUNT_STATUS_BRUSH;

                            oWindowPPINagModel.LastScanStatusDecription = BrileDor.Base.StringLoader.GetString("LAST_SCAN_STATUS_INFO_DESC_TEXT");

                            break;
                        }
                    // These combined values only break, leaving the model as SetLastScanStatus
                    // left it.
                    case BrileDor.Base.cEnumsAll.eFreeCleanSection.Security | BrileDor.Base.cEnumsAll.eFreeCleanSection.DiskSpeedup:
                    case BrileDor.Base.cEnumsAll.eFreeCleanSection.Security | BrileDor.Base.cEnumsAll.eFreeCleanSection.SystemSpeedup:
                    case BrileDor.Base.cEnumsAll.eFreeCleanSection.DiskSpeedup | BrileDor.Base.cEnumsAll.eFreeCleanSection.SystemSpeedup:
                    case BrileDor.Base.cEnumsAll.eFreeCleanSection.Security | BrileDor.Base.cEnumsAll.eFreeCleanSection.DiskSpeedup | BrileDor.Base.cEnumsAll.eFreeCleanSection.SystemSpeedup:
                        break;
                }
            }
            catch (Exception ex1)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("WindowPPINagViewModel.cs, " + "SetButtonContent", ex1);
            }
        }

        /// <summary>
        /// Counts how many categories have items. With none, eFound stays None; with exactly one,
        /// it is that category; with two or more it becomes All. For example, drivers 0, security
        /// 0, junk 5, registry 0 gives DiskSpeedup, while drivers 2 and junk 5 gives nSecFound 2
        /// and All.
        /// </summary>
        private BrileDor.Base.cEnumsAll.eFreeCleanSection GetSecFound(bool bDriverFound, bool bSecurityFound, bool bJunkFound, bool bRegFound)
        {

            BrileDor.Base.cEnumsAll.eFreeCleanSection eFound = BrileDor.Base.cEnumsAll.eFreeCleanSection.None;
            try
            {
                int nSecFound = 0;
                if (bDriverFound)
                {
                    nSecFound++;
                    eFound = BrileDor.Base.cEnumsAll.eFreeCleanSection.DriverUpdater;
                }
                if (bSecurityFound)
                {
                    nSecFound++;
                    eFound = BrileDor.Base.cEnumsAll.eFreeCleanSection.Security;
                }
                if (bJunkFound)
                {
                    nSecFound++;
                    eFound = BrileDor.Base.cEnumsAll.eFreeCleanSection.DiskSpeedup;
                }
                if (bRegFound)
                {
                    nSecFound++;
                    eFound = BrileDor.Base.cEnumsAll.eFreeCleanSection.SystemSpeedup;
                }
                // This replaces whichever single category was assigned last, so the order of the
                // checks above matters only when exactly one flag is true.
                if (nSecFound > 1)
                {
                    eFound = BrileDor.Base.cEnumsAll.eFreeCleanSection.All;
                }
            }
            catch (Exception ex1)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("WindowPPINagViewModel.cs, " + "GetSecFound", ex1);
            }
            return eFound;
        }


        /// <summary>
        /// Closes the nag first, then records it as the entry point and opens the main app on
        /// Overview; the second argument comes from IsOpenBuyNowWithTrialNag.
        /// </summary>
        void StartCleanExecute(object obj)
        {
            try
            {
                CloseWindow(obj);
                // Set before ShowAppFromNags so that the tracking value is already in place when
                // the app is shown.
                BrileDor.Base.GlobalObjects.oAppNagTracking = BrileDor.Base.cEnumsAll.eAppNagTracking.From_CenterPPINag;
                UIClasses.UIGlobalObjects.ShowAppFromNags(BrileDor.Base.cEnumsAll.eMainScreen.Overview, BrileDor.Base.GlobalObjects.IsOpenBuyNowWithTrialNag());
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("WindowPPINagViewModel.cs, " + "StartCleanExecute", ex);
            }
        }
        /// <summary>
        /// Unlike StartCleanExecute, this does not call CloseWindow. It runs the inherited
        /// BuyNowCommandWithClose with the same parameter, then shows Overview with null as the
        /// second argument.
        /// </summary>
        void OpenMoneyBackURL(object obj)
        {
            try
            {
                // The tracking value is set before the buy command runs, so both steps below see
                // this nag as the entry point.
                BrileDor.Base.GlobalObjects.oAppNagTracking = BrileDor.Base.cEnumsAll.eAppNagTracking.From_CenterPPINag;
                BuyNowCommandWithClose.Execute(obj);
                UIClasses.UIGlobalObjects.ShowAppFromNags(BrileDor.Base.cEnumsAll.eMainScreen.Overview, null);
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("WindowPPINagViewModel.cs, " + "OpenMoneyBackURL", ex);
            }
        }
        #endregion
    }
}
