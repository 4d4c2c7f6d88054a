/*
 * Builds the title, colour, description, button text and flags shown by a tray notifier window,
 * using the results of the last scan or the stored trial clean stats, and handles the window's
 * accept action. The constructor starts a one-shot close timer and then calls CalculateResult,
 * which picks a scan-completed or a clean-completed layout from the last scan's total error count.
 * Both layouts turn four per-category counts into flags, reduce them to one section with
 * GetSectionType, and fill the bound properties from localized strings, with some text depending
 * on subscription status. Accepting reads IsPPINag and IsCleanNag, closes the window through the
 * application dispatcher and opens the main screen. The constructor and every private method log
 * and swallow their own exceptions, so a failure partway through leaves whatever properties were
 * already set in place.
 */
using System;
using System.Windows.Input;
using JALVEMEX.UIClasses;
using JALVEMEX.ViewModel.Utils;
using BrileDor.Base;
using BrileDor.Settings;
using BrileDor.Utility;

namespace JALVEMEX.ViewModel.TrayNG
{
    /// <summary>
    /// Inherits OnPropertyChanged, EFinalLevel and oNotifierDlgResult from cBaseNotifierModel, and
    /// uses them below.
    /// </summary>
    public class WindowTrayNotifierViewModel : cBaseNotifierModel
    {
        /// <summary>
        /// SetCloseTimer creates this timer, and OnTimedEvent unhooks it on its first Tick, so in
        /// normal use it fires once per instance.
        /// </summary>
        private System.Windows.Forms.Timer closeTimer;

        /// <summary>
        /// Setting IsPPINag raises no change notification. AcceptToDo reads it to choose the nag
        /// tracking value, so it must be set before the accept command runs.
        /// </summary>
        private bool _isPPINag;

        public bool IsPPINag
        {
            get
            {
                return this._isPPINag;
            }
            set
            {
                this._isPPINag = value;
            }
        }

        /// <summary>
        /// The nag builder that runs sets this: false for scan results and true for clean results.
        /// AcceptToDo reads it to decide whether the purchase flow follows the main screen. Like
        /// IsPPINag, it raises no change notification.
        /// </summary>
        private bool _isCleanNag;

        public bool IsCleanNag
        {
            get
            {
                return this._isCleanNag;
            }
            set
            {
                this._isCleanNag = value;
            }
        }

        private string _title;

        public string Title
        {
            get
            {
                return this._title;
            }
            set
            {
                this._title = value;
                base.OnPropertyChanged("Title");
            }
        }

        /// <summary>
        /// Holds either a colour name (Red, Orange) or a hex string such as #4CAF50, depending on
        /// which section and layout the builders chose.
        /// </summary>
        private string _titleColor;

        public string TitleColor
        {
            get
            {
                return this._titleColor;
            }
            set
            {
                this._titleColor = value;
                base.OnPropertyChanged("TitleColor");
            }
        }

        private string _description;

        public string Description
        {
            get
            {
                return this._description;
            }
            set
            {
                this._description = value;
                base.OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// Each builder sets a default first, and most switch cases then replace it according to
        /// the section and the subscription state.
        /// </summary>
        private string _fixAllIssue;

        public string FixAllIssue
        {
            get
            {
                return this._fixAllIssue;
            }
            set
            {
                this._fixAllIssue = value;
                base.OnPropertyChanged("FixAllIssue");
            }
        }

        /// <summary>
        /// Carries the same value as IsCleanNag, but raises change notification: false after a scan
        /// result and true after a clean result.
        /// </summary>
        private bool _isTrailClean;

        public bool IsTrailClean
        {
            get
            {
                return this._isTrailClean;
            }
            set
            {
                this._isTrailClean = value;
                base.OnPropertyChanged("IsTrailClean");
            }
        }

        /// <summary>
        /// Starts as true, but CalculateResult overwrites it during construction. The initial value
        /// survives only if reading the discount throws first.
        /// </summary>
        private bool _isShowDiscount = true;

        public bool IsShowDiscount
        {
            get
            {
                return this._isShowDiscount;
            }
            set
            {
                this._isShowDiscount = value;
                base.OnPropertyChanged("IsShowDiscount");
            }
        }

        private string _discountDescription;

        public string DiscountDescription
        {
            get
            {
                return this._discountDescription;
            }
            set
            {
                this._discountDescription = value;
                base.OnPropertyChanged("DiscountDescription");
            }
        }

        /// <summary>
        /// Only the scan layout's Security case sets this, always to true, and nothing in this
        /// class sets it back to false.
        /// </summary>
        private bool _isOnlyMalware;

        public bool IsOnlyMalware
        {
            get
            {
                return this._isOnlyMalware;
            }
            set
            {
                this._isOnlyMalware = value;
                base.OnPropertyChanged("IsOnlyMalware");
            }
        }

        /// <summary>
        /// The timer is started before the content is built, so the auto-close countdown runs even
        /// when building the content fails and the error is only logged.
        /// </summary>
        public WindowTrayNotifierViewModel()
        {
            try
            {
                SetCloseTimer();
                CalculateResult();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cTrayNotifierViewModel()", ex);
            }
        }

        /// <summary>
        /// Sets the discount fields first, then fills the main text through exactly one of the two
        /// nag builders, and finally sets the chart level from the last scan's percentage.
        /// </summary>
        private void CalculateResult()
        {
            try
            {
                // Any discount value other than None turns the discount display on. The same enum
                // value, cast to int, is passed as the argument of the Notifier_60 format string.
                IsShowDiscount = App.oAPPDiscount.AppDiscount != BrileDor.NagBase.eAppDiscount.None;
                DiscountDescription = string.Format(StringLoader.GetString("Notifier_60"), (int)App.oAPPDiscount.AppDiscount);

                // A total of zero or below goes to the clean layout, which ignores the scan counts
                // and reads the trial clean stats instead.
                if (LastScanSettings.TotalErrorCount > 0)
                {
                    ShowScanCompletedNag();
                }
                else
                {
                    ShowCleanCompletedNag();
                }

                //Status bar chart color
                this.EFinalLevel = (JALVEMEX.ViewModel.Utils.cUIEnum.eScanCompletedlevel)LastScanSettings.TotalPercent;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CalculateResult()", ex);

            }
        }

        /// <summary>
        /// Titles here always show the overall TotalErrorCount, even when a single section is
        /// chosen. Only the singular or plural label depends on that total.
        /// </summary>
        private void ShowScanCompletedNag()
        {
            try
            {
                // Only strictly positive counts set a flag, so zero or negative counts leave their
                // section out of the choice.
                bool isDriver = LastScanSettings.DriverOutdatedCount > 0 ? true : false;
                bool isSecurity = LastScanSettings.SecCount > 0 ? true : false;
                bool isJunkPrivacy = LastScanSettings.JunkPrivCount > 0 ? true : false;
                bool isRegistry = LastScanSettings.RegCount > 0 ? true : false;
                // Clears both clean flags, so AcceptToDo treats this window as a scan result.
                IsTrailClean = false;
                this.IsCleanNag = false;
                // Every case below replaces this value. It remains only if the switch throws
                // before its case reaches its own assignment.
                FixAllIssue = StringLoader.GetString("Notifier_28");

                // Example: if only SecCount is positive, GetSectionType returns Security. If both
                // SecCount and RegCount are positive, it returns All, and the None/All case runs.
                switch (GetSectionType(isDriver, isSecurity, isJunkPrivacy, isRegistry))
                {
                    case cEnumsAll.eFreeCleanSection.Security:
                        this.IsOnlyMalware = true;
                        Title = string.Format("{0} {1}", LastScanSettings.TotalErrorCount.ToString(), StringLoader.GetString("MS_UI_THREATS"));

                        // When IsPUAPIPItemFound is set, the threat title is shown in Orange
                        // instead of Red.
                        if (LastScanSettings.IsPUAPIPItemFound)
                        {
                            this.TitleColor = "Orange";
                        }
                        else
                        {
                            this.TitleColor = "Red";
                        }
                        if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.SubscriptionExpired)
                        {
                            FixAllIssue = StringLoader.GetString("Main_19");
                            Description = StringLoader.GetString("Main_Whole_Info_Trial");
                        }
                        else
                        {
                            FixAllIssue = StringLoader.GetString("SCAN_NOW_TEXT");
                            Description = StringLoader.GetString("Notifier_Scan_Completed_Info");
                        }
                        FixAllIssue = StringLoader.GetString("Notifier_48");
                        break;
                    case cEnumsAll.eFreeCleanSection.DiskSpeedup:
                        // The singular label is used only when the total is exactly 1, because the
                        // caller already guarantees a positive total.
                        if (LastScanSettings.TotalErrorCount > 1)
                        {
                            Title = string.Format("{0} {1}", LastScanSettings.TotalErrorCount.ToString(), StringLoader.GetString("Notifier_Title_Green"));
                        }
                        else
                        {
                            Title = string.Format("{0} {1}", LastScanSettings.TotalErrorCount.ToString(), StringLoader.GetString("Notifier_Title_Green_OneItem"));
                        }
                        this.TitleColor = "#4CAF50";
                        FixAllIssue = StringLoader.GetString("Notifier_28");
                        // The two placeholders receive the junk/privacy item count and the size in
                        // JunkPrivSize, formatted by GetFormattedSize. For example, with a count
                        // of 120, the string shows 120 together with that size text.
                        Description = string.Format(StringLoader.GetString("Notifier_Free_Space_Info"), LastScanSettings.JunkPrivCount, NativeWin32Calls.GetFormattedSize(LastScanSettings.JunkPrivSize));
                        break;
                    case cEnumsAll.eFreeCleanSection.SystemSpeedup:
                        // Chooses plural or singular the same way as DiskSpeedup, with a ternary
                        // in place of the if/else.
                        Title = string.Format("{0} {1}", LastScanSettings.TotalErrorCount.ToString(), (LastScanSettings.TotalErrorCount > 1 ? StringLoader.GetString("Notifier_Title_Green") : StringLoader.GetString("Notifier_Title_Green_OneItem")));
                        this.TitleColor = "#3F51B5";
                        FixAllIssue = StringLoader.GetString("Notifier_28");
                        Description = StringLoader.GetString("Notifier_28_Desc");
                        break;
                    case cEnumsAll.eFreeCleanSection.DriverUpdater:
                        if (LastScanSettings.TotalErrorCount > 1)
                        {
                            Title = string.Format("{0} {1}", LastScanSettings.TotalErrorCount.ToString(), StringLoader.GetString("Notifier_Title_Red"));
                        }
                        else
                        {
                            Title = string.Format("{0} {1}", LastScanSettings.TotalErrorCount.ToString(), StringLoader.GetString("Notifier_Title_Red_OneItem"));
                        }

                        this.TitleColor = "Red";
                        // An expired subscription swaps both the button text and the description
                        // for their trial variants. Any other status keeps the regular
                        // scan-completed text.
                        if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.SubscriptionExpired)
                        {
                            FixAllIssue = StringLoader.GetString("Notifier_44");
                            Description = StringLoader.GetString("Main_Whole_Info_Trial_Clean");
                        }
                        else
                        {
                            FixAllIssue = StringLoader.GetString("Notifier_43");
                            Description = StringLoader.GetString("Notifier_Scan_Completed_Info");
                        }
                        break;
                    // None arrives here when TotalErrorCount is positive but all four category
                    // counts are zero or below. It shares the mixed-results layout with All.
                    case cEnumsAll.eFreeCleanSection.None:
                    case cEnumsAll.eFreeCleanSection.All:
                        // Example: a total of 5 with positive driver and security counts gives
                        // All, and the title becomes "5 " followed by Notifier_Title_Red, shown in
                        // Orange.
                        if (LastScanSettings.TotalErrorCount == 1)
                        {
                            Title = string.Format("{0} {1}", LastScanSettings.TotalErrorCount.ToString(), StringLoader.GetString("Notifier_Title_Orange_OneItem"));
                        }
                        else
                        {
                            Title = string.Format("{0} {1}", LastScanSettings.TotalErrorCount.ToString(), StringLoader.GetString("Notifier_Title_Red"));
                        }
                        this.TitleColor = "Orange";
                        if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.SubscriptionExpired)
                        {
                            Description = StringLoader.GetString("Main_Whole_Info_Trial_CleanWholeSystem");
                        }
                        else
                        {
                            Description = StringLoader.GetString("Notifier_Scan_Completed_Info");
                        }
                        FixAllIssue = StringLoader.GetString("MAIN_FIX_ISSUES");
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ShowScanCompletedNag()", ex);
            }
        }

        /// <summary>
        /// Reads per-category counts from the stored trial clean stats. Unlike the scan layout,
        /// each single-section title shows that section's own count, and only the None/All case
        /// uses CleanTotalCount. If GetTrialCleanStats returns null, the first dereference throws,
        /// and the catch logs it with every display property left unset.
        /// </summary>
        private void ShowCleanCompletedNag()
        {
            try
            {
                cTrialCleanStats oTrialCleanStats = null;
                oTrialCleanStats = GlobalObjects.GENERAL_SETTINGS.GetTrialCleanStats();
                bool isDriver = oTrialCleanStats.CleanDriverUpdateCount > 0 ? true : false;
                bool isSecurity = oTrialCleanStats.CleanSecurityCount > 0 ? true : false;
                bool isJunkPrivacy = oTrialCleanStats.CleanJunkPrivacyCount > 0 ? true : false;
                bool isRegistry = oTrialCleanStats.CleanRegistryCount > 0 ? true : false;
                // Sets both clean flags, so AcceptToDo follows the overview with the purchase
                // flow.
                IsTrailClean = true;
                this.IsCleanNag = true;

                // This default stays as the button text only in the Security case with a
                // subscription that has not expired. Every other path replaces it.
                FixAllIssue = StringLoader.GetString("Notifier_45");
                switch (GetSectionType(isDriver, isSecurity, isJunkPrivacy, isRegistry))
                {
                    case cEnumsAll.eFreeCleanSection.Security:
                        // Example: a CleanSecurityCount of 3 gives "3 " plus Notifier_Title_Red,
                        // and a count of 1 gives the _OneItem label.
                        Title = string.Format("{0} {1}", oTrialCleanStats.CleanSecurityCount.ToString(), (oTrialCleanStats.CleanSecurityCount > 1 ? StringLoader.GetString("Notifier_Title_Red") : StringLoader.GetString("Notifier_Title_Red_OneItem")));
                        this.TitleColor = "Red";
                        if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.SubscriptionExpired)
                        {
                            FixAllIssue = StringLoader.GetString("Main_19");
                            Description = StringLoader.GetString("Notifier_Title_Red_Clean_Desc");
                        }
                        else
                        {
                            Description = StringLoader.GetString("Notifier_Title_Red_Desc");
                        }
                        break;
                    case cEnumsAll.eFreeCleanSection.DiskSpeedup:
                        if (oTrialCleanStats.CleanJunkPrivacyCount > 1)
                        {
                            Title = string.Format("{0} {1}", oTrialCleanStats.CleanJunkPrivacyCount.ToString(), StringLoader.GetString("Notifier_Title_Green"));
                        }
                        else
                        {
                            Title = string.Format("{0} {1}", oTrialCleanStats.CleanJunkPrivacyCount.ToString(), StringLoader.GetString("Notifier_Title_Green_OneItem"));
                        }
                        this.TitleColor = "#4CAF50";
                        if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.SubscriptionExpired)
                        {
                            FixAllIssue = StringLoader.GetString("Main_19");
                            Description = StringLoader.GetString("Notifier_Title_Green_Clean_Desc");
                        }
                        else
                        {
                            FixAllIssue = StringLoader.GetString("Notifier_28");
                            Description = StringLoader.GetString("Notifier_Title_Green_Desc");
                        }
                        break;
                    case cEnumsAll.eFreeCleanSection.SystemSpeedup:
                        // Example: a CleanRegistryCount of 1 selects Notifier_Title_Blue_OneItem,
                        // and 4 selects Notifier_Title_Blue. Both are shown in #5672A5, whatever
                        // the subscription state.
                        if (oTrialCleanStats.CleanRegistryCount > 1)
                        {
                            Title = string.Format("{0} {1}", oTrialCleanStats.CleanRegistryCount.ToString(), StringLoader.GetString("Notifier_Title_Blue"));
                        }
                        else
                        {
                            Title = string.Format("{0} {1}", oTrialCleanStats.CleanRegistryCount.ToString(), StringLoader.GetString("Notifier_Title_Blue_OneItem"));
                        }
                        this.TitleColor = "#5672A5";
                        FixAllIssue = StringLoader.GetString("Notifier_29");
                        Description = StringLoader.GetString("Notifier_Title_Blue_Desc");
                        break;
                    case cEnumsAll.eFreeCleanSection.DriverUpdater:
                        if (oTrialCleanStats.CleanDriverUpdateCount > 1)
                        {
                            Title = string.Format("{0} {1}", oTrialCleanStats.CleanDriverUpdateCount.ToString(), StringLoader.GetString("Notifier_Title_Orange"));
                        }
                        else
                        {
                            Title = string.Format("{0} {1}", oTrialCleanStats.CleanDriverUpdateCount.ToString(), StringLoader.GetString("Notifier_Title_Orange_OneItem"));
                        }
                        this.TitleColor = "Orange";
                        if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.SubscriptionExpired)
                        {
                            FixAllIssue = StringLoader.GetString("Main_19");
                            Description = StringLoader.GetString("Notifier_Title_Orange_Clean_Desc"); ;
                        }
                        else
                        {
                            FixAllIssue = StringLoader.GetString("MS_UI_DRM_UPDATE");
                            Description = StringLoader.GetString("Notifier_Title_Orange_Desc");
                        }
                        break;
                    case cEnumsAll.eFreeCleanSection.None:
                    case cEnumsAll.eFreeCleanSection.All:
                        // Shows CleanTotalCount as stored, without comparing it with the four
                        // category counts.
                        Title = string.Format("{0} {1}", oTrialCleanStats.CleanTotalCount.ToString(), StringLoader.GetString("MAIN_ISSUES_FIXED"));
                        this.TitleColor = "Orange";
                        if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.SubscriptionExpired)
                        {
                            FixAllIssue = StringLoader.GetString("Main_19");
                            Description = StringLoader.GetString("Notifier_Title_Red_Desc");
                        }
                        else
                        {
                            FixAllIssue = StringLoader.GetString("MS_UI_HOME_CLEAN_TRIAL_STILL_ISSUE");
                            Description = StringLoader.GetString("Main_Subscription_CleanWholeSystem");
                        }
                        break;
                }

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ShowCleanCompletedNag()", ex);
            }
        }

        /// <summary>
        /// Each read creates a new DelegateCommand over AcceptToDo. The command parameter is passed
        /// on as the object that CloseNotifierDialog tries to close as a Window.
        /// </summary>
        public ICommand AcceptCommand
        {
            get
            {
                return new DelegateCommand(new Action<object>(this.AcceptToDo));
            }
        }

        /// <summary>
        /// Records tracking, closes the window, then opens the main Overview screen. The order
        /// means the calls below already see the tracking value.
        /// </summary>
        private void AcceptToDo(object obj)
        {
            try
            {
                // IsPPINag decides between PPINAG and NAG tracking, with NAG as the default when
                // the flag was never set.
                GlobalObjects.oAppNagTracking = this.IsPPINag ? cEnumsAll.eAppNagTracking.PPINAG : cEnumsAll.eAppNagTracking.NAG;
                CloseNotifierDialog(obj);
                // For a clean result, the overview opens with a null second argument and BuyNow is
                // started explicitly, with empty and default arguments.
                if (this.IsCleanNag)
                {
                    UIGlobalObjects.ShowAppFromNags(cEnumsAll.eMainScreen.Overview, null);
                    UIGlobalObjects.BuyNow("", null, eUtmContentType.Unknown, AppPurchasePlan.None);
                }
                else
                {
                    // For a scan result, the second argument comes from
                    // GlobalObjects.IsOpenBuyNowWithTrialNag(), and no separate BuyNow call is
                    // made.
                    UIGlobalObjects.ShowAppFromNags(cEnumsAll.eMainScreen.Overview, GlobalObjects.IsOpenBuyNowWithTrialNag());
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("AcceptToDo()", ex);
            }
        }

        /// <summary>
        /// Hands the close to cUIThread.UIThread with the application's dispatcher, because a WPF
        /// Window must be closed on its owning thread. A parameter that is not a Window is only
        /// logged, which leaves the window open and oNotifierDlgResult unchanged.
        /// </summary>
        private void CloseNotifierDialog(object obj)
        {
            try
            {
                cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, delegate
                {
                    try
                    {
                        if (obj is System.Windows.Window)
                        {
                            // oNotifierDlgResult is set before Close so that handlers of the window's
                            // closing events already see the Close result.
                            this.oNotifierDlgResult = eNotifierDlgResult.Close;
                            ((System.Windows.Window)obj).Close();
                        }
                        else
                        {
                            GlobalObjects.AppLogger.Log("Unable to close the dialog");
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors raised inside the delegate are caught here. The outer catch only
                        // covers failures in handing the delegate over.
                        GlobalObjects.AppLogger.LogException("CloseNotifierDialog() UIThread", ex);
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CloseNotifierDialog()", ex);
            }
        }

        /// <summary>
        /// Each set flag overwrites the section chosen so far and increases a counter. Two or more
        /// set flags give All, and no set flags leave the initial None.
        /// </summary>
        private cEnumsAll.eFreeCleanSection GetSectionType(bool isDrivers, bool isSecurity, bool isJunkPrivacy, bool isRegistry)
        {
            cEnumsAll.eFreeCleanSection eSection = cEnumsAll.eFreeCleanSection.None;

            try
            {
                int totalCount = 0;
                if (isDrivers)
                {
                    totalCount = totalCount + 1;
                    eSection = cEnumsAll.eFreeCleanSection.DriverUpdater;
                }
                if (isSecurity)
                {
                    totalCount = totalCount + 1;
                    eSection = cEnumsAll.eFreeCleanSection.Security;
                }
                if (isJunkPrivacy)
                {
                    totalCount = totalCount + 1;
                    eSection = cEnumsAll.eFreeCleanSection.DiskSpeedup;
                }
                if (isRegistry)
                {
                    totalCount = totalCount + 1;
                    eSection = cEnumsAll.eFreeCleanSection.SystemSpeedup;
                }

                // Because several flags always give All, the order of the checks above matters
                // only when exactly one flag is set. Examples: registry alone gives SystemSpeedup,
                // drivers plus junk give All, and no flags give None.
                if (totalCount > 1)
                {
                    eSection = cEnumsAll.eFreeCleanSection.All;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GetSectionType()", ex);
            }

            return eSection;
        }

        /// <summary>
        /// Replaces any existing close timer with a new one that fires after
        /// GlobalObjects.TRAY_NAG_CLOSE_TIME milliseconds.
        /// </summary>
        private void SetCloseTimer()
        {
            try
            {
                // Detaches and stops a previous timer first, so that calling this again does not
                // leave two timers raising OnTimedEvent.
                if (closeTimer != null)
                {
                    closeTimer.Tick -= new System.EventHandler(OnTimedEvent);
                    closeTimer.Stop();
                }
                closeTimer = new System.Windows.Forms.Timer();
                // A WinForms Timer rejects an interval below 1 with ArgumentOutOfRangeException.
                // In that case the error is logged and the new timer stays unstarted.
                closeTimer.Interval = GlobalObjects.TRAY_NAG_CLOSE_TIME;
                // A WinForms Timer raises Tick through the message loop of the thread that created
                // it, so OnTimedEvent runs on that thread.
                closeTimer.Tick += new System.EventHandler(OnTimedEvent);
                closeTimer.Start();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("SetCloseTimer()", ex);
            }
        }

        /// <summary>
        /// Detaches and stops the timer on the first Tick, so this handler runs once. It then calls
        /// Common.CloseAllBlinkingTray with GlobalObjects.PassKey; this class itself does not close
        /// the notifier window here.
        /// </summary>
        private void OnTimedEvent(object sender, EventArgs e)
        {
            try
            {
                if (closeTimer != null)
                {
                    closeTimer.Tick -= new System.EventHandler(OnTimedEvent);
                    closeTimer.Stop();
                }
                // Runs even when closeTimer is null, because the null check guards only the
                // unhooking step.
                Common.CloseAllBlinkingTray(GlobalObjects.PassKey);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OnTimedEvent()", ex);
            }
        }
    }
}
