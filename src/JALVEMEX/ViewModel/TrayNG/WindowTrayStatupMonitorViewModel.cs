/*
 * Backs a tray notification window about one startup item. BuildViewEvent_Monitor copies a
 * cStartupItem, the OS display name and the current license state into bindable properties, and
 * each property setter raises a change notification carrying its own name. Until it runs, every
 * string property stays null. AcceptCommand and ManageNowCommand both record the startup nag as
 * the source, close the window given as the command parameter through CloseWindow, then open the
 * main app and may start the purchase flow. DontShowCommand only stores and persists the
 * IsDontShow choice and leaves the window open.
 */
using System;
using System.Text;
using BrileDor.Base;
using BrileDor.StartupManager;
using JALVEMEX.ViewModel.Utils;

namespace JALVEMEX.ViewModel.TrayNG
{
    #region Startup Monitor Start

    /// <summary>
    /// View model for the startup-monitor tray window; change notification comes from the
    /// cBaseNotifierModel base through OnPropertyChanged.
    /// </summary>
    public class WindowTrayStatupMonitorViewModel : JALVEMEX.ViewModel.cBaseNotifierModel
    {
        #region Properties

        private string _title;
        /// <summary>
        /// Every setter below raises OnPropertyChanged even when the value is unchanged, so a
        /// repeat BuildViewEvent_Monitor call refreshes all bindings.
        /// </summary>
        public string Title
        {
            get { return this._title; }
            set
            {
                this._title = value;
                this.OnPropertyChanged("Title");
            }
        }

        private string _IconBase64;
        /// <summary>
        /// Holds an icon as a Base64 string; BuildViewEvent_Monitor falls back to a built-in
        /// resource icon when the item has none.
        /// </summary>
        public string IconBase64
        {
            get { return this._IconBase64; }
            set
            {
                this._IconBase64 = value;
                this.OnPropertyChanged("IconBase64");
            }
        }

        private string _StartupAppTitle;
        public string StartupAppTitle
        {
            get { return this._StartupAppTitle; }
            set
            {
                this._StartupAppTitle = value;
                this.OnPropertyChanged("StartupAppTitle");
            }
        }

        private string _StartupAppName;
        public string StartupAppName
        {
            get { return this._StartupAppName; }
            set
            {
                this._StartupAppName = value;
                this.OnPropertyChanged("StartupAppName");
            }
        }

        private string _StartupAppCompany;
        /// <summary>
        /// The notification name passed here matches the property name exactly, so bindings must
        /// use this spelling, not the backing field's.
        /// </summary>
        public string StartupAppCompay
        {
            get { return this._StartupAppCompany; }
            set
            {
                this._StartupAppCompany = value;
                this.OnPropertyChanged("StartupAppCompay");
            }
        }

        private string _StartupAppStatus;
        public string StartupAppStatus
        {
            get { return this._StartupAppStatus; }
            set
            {
                this._StartupAppStatus = value;
                this.OnPropertyChanged("StartupAppStatus");
            }
        }

        private string _StartupAppDescription;
        public string StartupAppDescription
        {
            get { return this._StartupAppDescription; }
            set
            {
                this._StartupAppDescription = value;
                this.OnPropertyChanged("StartupAppDescription");
            }
        }

        private eScanStatus _ScanStatus;
        /// <summary>
        /// Raw scan state of the item; BuildViewEvent_Monitor derives StartupScanStatus and
        /// StartupScanStatusColor from it together with the license state.
        /// </summary>
        public eScanStatus ScanStatus
        {
            get { return this._ScanStatus; }
            set
            {
                this._ScanStatus = value;
                this.OnPropertyChanged("ScanStatus");
            }
        }

        private string _StartupImpactStatus;
        public string StartupImpactStatus
        {
            get { return this._StartupImpactStatus; }
            set
            {
                this._StartupImpactStatus = value;
                this.OnPropertyChanged("StartupImpactStatus");
            }
        }

        private string _StartupScanStatus;
        public string StartupScanStatus
        {
            get { return this._StartupScanStatus; }
            set
            {
                this._StartupScanStatus = value;
                this.OnPropertyChanged("StartupScanStatus");
            }
        }

        private string _StartupScanStatusColor;
        /// <summary>
        /// A color given as a hex string, chosen in step with StartupScanStatus.
        /// </summary>
        public string StartupScanStatusColor
        {
            get { return this._StartupScanStatusColor; }
            set
            {
                this._StartupScanStatusColor = value;
                this.OnPropertyChanged("StartupScanStatusColor");
            }
        }

        private string _UpgradeNow;
        public string UpgradeNow
        {
            get { return this._UpgradeNow; }
            set
            {
                this._UpgradeNow = value;
                this.OnPropertyChanged("UpgradeNow");
            }   
        }

        private string _StartupEventMonitorDesc;
        public string StartupEventMonitorDesc
        {
            get { return this._StartupEventMonitorDesc;}
            set 
            {                 
                this._StartupEventMonitorDesc = value;
                this.OnPropertyChanged("StartupEventMonitorDesc");
            }
        }

        private bool _IsDontShow;
        /// <summary>
        /// Bound to the don't-show choice in the view; it is only persisted when DontShowCommand
        /// runs.
        /// </summary>
        public bool IsDontShow
        {
            get { return this._IsDontShow; }
            set
            {
                this._IsDontShow = value;
                this.OnPropertyChanged("IsDontShow");
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each read of this property builds a new DelegateCommand, so the view gets a fresh
        /// instance on every binding evaluation.
        /// </summary>
        public System.Windows.Input.ICommand AcceptCommand
        {
            get { return new DelegateCommand(ExecuteAcceptCommand); }
        }

        public System.Windows.Input.ICommand ManageNowCommand
        {
            get { return new DelegateCommand(ExecuteManageNowCommand); }
        }

        public System.Windows.Input.ICommand DontShowCommand
        {
            get { return new DelegateCommand(ExecuteDontShowCommand); }
        }
        #endregion

        // Methods
        #region Command Handlers        
        private void ExecuteAcceptCommand(object b)
        {
            try
            {                
                // Assigned before the window closes and the main app opens, so any of those calls
                // that read the tracking value see the startup nag as the source.
                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_StartupNag;
                CloseWindow(b);
                // Runs after CloseWindow has been queued on the dispatcher, then opens the main
                // screen on Overview followed by the purchase flow.
                JALVEMEX.UIClasses.UIGlobalObjects.ShowAppFromNags(cEnumsAll.eMainScreen.Overview, null);
                JALVEMEX.UIClasses.UIGlobalObjects.BuyNow();                
            }
            catch (Exception ex)
            {
                // Any failure in the steps above is only logged; steps after the failing one are
                // skipped.
                GlobalObjects.AppLogger.LogException("WindowTrayUnknowDeviceViewModel-ExecuteRegisterCommand", ex);
            }
        }

        private void ExecuteManageNowCommand(object b)
        {
            try
            {
                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_StartupNag;
                CloseWindow(b);
                // The main window's DataContext is cast with as; if it is not a
                // MainWindowViewModel, dereferencing the null result throws, the catch logs it and
                // the BuyNow check below is skipped.
                cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, (App.oMainWindowReference.DataContext as JALVEMEX.ViewModel.FRMS.MainWindowViewModel).NavigateToStartupBoost);
                // The purchase flow opens only for unregistered users and only when
                // IsOpenBuyNowWithTrialNag returns true; registered users just land on the startup
                // page.
                if (!GlobalObjects.LicManager.regDetails.IsRegistered && GlobalObjects.IsOpenBuyNowWithTrialNag())
                {
                    JALVEMEX.UIClasses.UIGlobalObjects.BuyNow();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayUnknowDeviceViewModel-ExecuteManageNowCommand", ex);
            }
        }

        private void ExecuteDontShowCommand(object b)
        {
            try
            {                
                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_StartupNag;
                // Copies the checkbox value into the in-memory setting and then saves it under the
                // startup-monitor nag key, so both reflect the same value.
                GlobalObjects.GENERAL_SETTINGS.StartupShow = this.IsDontShow;
                GlobalObjects.GENERAL_SETTINGS.SaveRealTimeNagSetting(JALVEMEX.UIClasses.UIConstants.NAG_USER_SETTINGS_KEY_STARTUP_EVENT_MONITOR, this.IsDontShow);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayStartupMonitorViewModel-ExecuteDontShowCommand", ex);
            }
        }
        #endregion

        #region BuildViewEvent_Monitor
        /// <summary>
        /// Fills the view from one startup item. If oStartupItem is null, the first member access
        /// throws after Title is set; the exception is logged and the remaining properties keep
        /// their earlier values.
        /// </summary>
        internal void BuildViewEvent_Monitor(cStartupItem oStartupItem)
        {
            try
            {
                // The localized format string receives the OS display name as its single argument.
                this.Title = string.Format(StringLoader.GetString("STR_499401"), GlobalObjects.oHardwareDetails.DisplayOS);

                this.StartupAppName = oStartupItem.DisplayName;
                // Always cleared to an empty string here rather than taken from the item.
                this.StartupAppStatus = "";

                this.StartupAppCompay = oStartupItem.Company;
                this.StartupAppTitle = StringLoader.GetString("STR_26512");
                this.StartupAppDescription = StringLoader.GetString("STR_510053");

                // Subscription expiry selects one of two description texts; every other
                // registration status gets the second.
                if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.SubscriptionExpired)
                {
                    this.StartupEventMonitorDesc = StringLoader.GetString("STR_713726");
                }
                else
                {
                    this.StartupEventMonitorDesc = StringLoader.GetString("STR_744838");                    
                }

                // Three-way choice: expired subscription first, then a clean trial, and every
                // remaining state gets the last text.
                if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.SubscriptionExpired)
                {
                    this.UpgradeNow = StringLoader.GetString("STR_268959");
                }
                else if (GlobalObjects.LicManager.regDetails.IsTrailClean)
                {
                    this.UpgradeNow = StringLoader.GetString("STR_791218");
                }
                else
                {
                    this.UpgradeNow = StringLoader.GetString("STR_173891");
                }

                this.ScanStatus = oStartupItem.ScanStatus;
                // An item whose impact is still the enum default is shown with Low's title; for
                // example, an unset impact displays the same text as eStartupImpact.Low.
                this.StartupImpactStatus = oStartupItem.StartupImpact == default(eStartupImpact)
                    ? StringLoader.GetString(EnumHelper.TitleOf(eStartupImpact.Low))
                    : StringLoader.GetString(EnumHelper.TitleOf(oStartupItem.StartupImpact));

                // None and Clean share one color; only the text differs between registered and
                // unregistered users.
                if (this.ScanStatus == eScanStatus.None || this.ScanStatus == eScanStatus.Clean)
                {
                    if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered)
                    {
                        StartupScanStatus = StringLoader.GetString("STR_269791");
                        StartupScanStatusColor = "#48A777";
                    }
                    else
                    {
                        StartupScanStatus = StringLoader.GetString("STR_269416");
                        StartupScanStatusColor = "#48A777";
                    }
                }
                else if (this.ScanStatus == eScanStatus.NotScanned)
                {
                    StartupScanStatus = StringLoader.GetString("STR_269491");
                    StartupScanStatusColor = "#FFC300";
                }
                else if (this.ScanStatus == eScanStatus.Infected)
                {
                    StartupScanStatus = StringLoader.GetString("STR_274728");
                    StartupScanStatusColor = "#FD3F44";
                }
                else
                {
                    // Any other scan state is shown like a clean item for registered users, but
                    // unregistered users get a different text with the Infected color.
                    if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered)
                    {
                        StartupScanStatus = StringLoader.GetString("STR_269791");
                        StartupScanStatusColor = "#48A777";
                    }
                    else
                    {
                        StartupScanStatus = StringLoader.GetString("STR_510064");
                        StartupScanStatusColor = "#FD3F44";
                    }

                }



                // An item with a null or empty icon string gets the built-in startup icon
                // converted to Base64, so IconBase64 is never left empty by this step.
                if (string.IsNullOrEmpty(oStartupItem.IconBase64) == true)
                {
                    this.IconBase64 = BrileDor.Utility.cIconExtractor.CreateIconFromImage(JALVEMEX.Properties.Resources.startup_default);
                }
                else
                {
                    this.IconBase64 = oStartupItem.IconBase64;
                }

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayStartupMonitorViewModel-BuildNotificationStartupMonitor", ex);
            }
        }
        #endregion

        #region Other
        /// <summary>
        /// Receives the command parameter, which the view must pass as its own Window.
        /// </summary>
        private void CloseWindow(object b)
        {
            try
            {
                // Closing is marshalled to the UI dispatcher because the command may arrive off
                // the UI thread; the outer catch handles failures in scheduling, such as
                // Application.Current being null.
                cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                {
                    try
                    {
                        // A parameter that is not a Window leaves the window open; the assert
                        // fires only in debug builds, and release builds do nothing.
                        if (b is System.Windows.Window)
                        {
                            // oNotifierDlgResult is set before Close so that code reacting to the close
                            // already sees the Close result.
                            this.oNotifierDlgResult = eNotifierDlgResult.Close;
                            ((System.Windows.Window)b).Close();
                        }
                        else
                        {
                            System.Diagnostics.Debug.Assert(false, "Not a window?");
                        }
                    }
                    catch (Exception ex)
                    {
                        // Catches errors raised while the delegate runs on the dispatcher, which
                        // the outer try cannot see if the call is queued.
                        GlobalObjects.AppLogger.LogException("WindowTrayStatupMonitorViewModel-CloseWindow", ex);
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayStatupMonitorViewModel-CloseWindow", ex);
            }
        }

        #endregion
    }

    #endregion

}
