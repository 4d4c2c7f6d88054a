/*
 * Runs the main window's update, activation and notifier flows, and exposes the window's commands.
 * A background worker runs CheckUpdateAndActivation: it queries the upgrade manager, writes the
 * phone-registration status to the registry, then acts on the update result by showing the
 * notifier slider, a mandatory-update dialog or the activation popup. The completion handler loads
 * the notifier timing, starts polling, sets the app discount and, for unregistered users,
 * configures the nag timer. BindData shows or hides the loader around manual checks, and
 * CheckForUpdate reruns the same flow in manual mode. Each command property builds a new
 * DelegateCommand, and each tab handler opens its screen only when that tab is not the one already
 * visited.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using JALVEMEX.UIClasses;
using JALVEMEX.ViewModel.Dialogs;
using JALVEMEX.ViewModel.Utils;
using BrileDor.Base;
using BrileDor.NagBase;
using BrileDor.Upgrader;
using BrileDor.Utility;

namespace JALVEMEX.ViewModel.FRMS
{
    public partial class MainWindowViewModel : cBaseWindowModel
    {
        /// <summary>
        /// Without offer capping, or with capping off, the user is eligible at once. With capping
        /// on, it downloads the capping page, strips the HTML and compares the text with
        /// StringToValidate. An exact-string setting needs the whole text to match, ignoring case;
        /// otherwise a substring match is enough. Empty page data or any exception leaves the
        /// result false, so a capping check that fails suppresses the notification. Example:
        /// StringToValidate "abc" and page text "xxABCyy" give true as a substring but false in
        /// exact mode.
        /// </summary>
        internal bool IsUserEligibleForNotification(Notifier notifier)
        {
            bool result = false;
            try
            {
                if (null != notifier.oOfferCapping && notifier.oOfferCapping.IsCapping)
                {
                    //if user present eligible for notification
                    // check if capping is on 
                    // if capping on scan capping url to check the string present or not.
                    DownloadManager dw = null;
                    try
                    {
                        dw = new DownloadManager();
                        // If either the URL or the validation string is empty, nothing is
                        // downloaded and the result stays false even though capping is on.
                        if (!string.IsNullOrEmpty(notifier.oOfferCapping.CappingURL)
                       && !string.IsNullOrEmpty(notifier.oOfferCapping.StringToValidate)
                       )
                        {

                            string strHTMLData = string.Empty;
                            bool responseCode = dw.DownloadWebPage(notifier.oOfferCapping.CappingURL,
                                                                  out strHTMLData);
                            if (!string.IsNullOrEmpty(strHTMLData))
                            {
                                string extractedHTMLData = GlobalObjects.StripHTML(strHTMLData);
                                if (notifier.oOfferCapping.IsExactString)
                                {
                                    result = string.Equals(notifier.oOfferCapping.StringToValidate,
                                                           extractedHTMLData, StringComparison.OrdinalIgnoreCase);
                                }
                                else
                                {
                                    // Both sides are lower-cased so the containment test ignores
                                    // case, just as the exact branch does through
                                    // OrdinalIgnoreCase.
                                    result = extractedHTMLData.ToLower().Contains(notifier.oOfferCapping.StringToValidate.ToLower());
                                }
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException(Strings.Decrypt(1099744582 >> 5 ^ 34495076), ex);
                    }
                    finally
                    {
                        dw = null;
                    }
                }
                else
                {
                    // No capping rule applies, so every user counts as eligible.
                    result = true;
                }
            }
            catch (Exception ex)
            {
             GlobalObjects.AppLogger.LogException(Strings.Decrypt(-1866141210 ^ -1866019544), ex);
            }
            return result;
        }
        /// <summary>
        /// Reads the notifier XML and picks the date range that holds the install age. From that
        /// range it sets the notifier timer interval and the impression cap. If the file doesn't
        /// load or no range matches, the timer is set up with the scheduler default instead. The
        /// timer's Enabled state is set last in both cases.
        /// </summary>
        internal void UpdateNotifierSettings()
        {
            try
            {

                cNotifyInfo oNotifierFile = null;
                // Starts true and is cleared only after a date range has been applied; while it
                // stays true, the default timer setup below runs.
                bool deviceConfigLoaded = true;

                var deserializeNoti = GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML(ref oNotifierFile, GlobalObjects.GetAppPathNotificationPath());
                if (deserializeNoti)
                {
                    var rangeConfigs = oNotifierFile.DateRangeConfig;
                    var currentdaysInstalled = GlobalObjects.LicManager.regDetails.DaysInstalled;

                    // The first range that holds the install age wins, and both ends count. With
                    // StartDayRange 3, EndDayRange 10 and DaysInstalled 10, that range is chosen.
                    oRangeConfig = rangeConfigs.FirstOrDefault(x => x.StartDayRange <= currentdaysInstalled && x.EndDayRange >= currentdaysInstalled);

                    if (oRangeConfig != null)
                    {
                        
                        // FirstShowTime is in minutes and Interval in milliseconds, so
                        // FirstShowTime 5 gives an interval of 300000.
                        IHLgtA24qe.Interval = 60000 * oRangeConfig.FirstShowTime;
                        MaxNOOfNotifications = oRangeConfig.Impressions;

                        deviceConfigLoaded = false;
                    }
                    else
                    {
                        // No range covers the install age, so the day count is logged and the
                        // default timer setup below takes over.
                        GlobalObjects.AppLogger.WriteLogVerbose(Strings.Decrypt(629690385 ^ 629828925) + currentdaysInstalled, new object[0]);
                    }
                }

                // when no notifier configuration could be applied the timer falls back to its default interval.
                if (deviceConfigLoaded)
                {
                    SetupScanSchedulerTimer(ref IHLgtA24qe, Strings.Decrypt(unchecked(-(-517851197)) ^ 517994501));
                }
                // The timer stays off only when skipping on virtual machines is configured and the
                // hardware is detected as a virtual machine; in any other case it is enabled.
                IHLgtA24qe.Enabled = !GlobalObjects.SkipNotifierIfVM || !GlobalObjects.oHardwareDetails.IsVirtualMachine;
            }
            catch (Exception exception)
            {
                GlobalObjects.AppLogger.LogException(Strings.Decrypt(286724021 ^ 286601651), exception);
            }
        }
        /// <summary>
        /// Shows the loader when bShow is true and hides it otherwise, then calls the delegator's
        /// progress methods to match. The visibility change goes through the UI dispatcher, so this
        /// can be called from the background worker thread.
        /// </summary>
        internal void BindData(bool bShow, string statusMessage = "")
        {
            try
            {
                if (bShow)
                {
               
                    cUIThread.UIThread(Application.Current.Dispatcher, delegate
                    {
                       
                        IsVisibleLoader = true;
                        
                    });
                    JALVEMEX.ViewModel.AppDelegator.prgInVisible(false);
                }
                else
                {
                    cUIThread.UIThread(Application.Current.Dispatcher, delegate
                    {
                        IsVisibleLoader = false;
                        
                    });
                    JALVEMEX.ViewModel.AppDelegator.prgInVisible(true);
                    JALVEMEX.ViewModel.AppDelegator.prgManual(true);
                }
            }
            catch (Exception exception)
            {
                GlobalObjects.AppLogger.LogException(Strings.Decrypt(unchecked(-345657051 + -1531429836) ^ -1876962501), exception);
            }
        }
        /// <summary>
        /// Runs as a BackgroundWorker DoWork handler, so its dialogs and screen changes go through
        /// the UI dispatcher. The order matters: on a manual check the loader is shown and
        /// connectivity tested first; then updates are queried, the phone status is stored, the
        /// activation screen is refreshed and the application patched. The update result is handled
        /// only when the app is not busy.
        /// </summary>
        private void CheckUpdateAndActivation(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Only a manual check shows the loader and tests the connection; an automatic run
                // goes straight to the update query.
                if (_isManualUpdateAndActivation)
                {
                    //inform delegator to make loader as visible
                    JALVEMEX.ViewModel.AppDelegator.setManual(Strings.Decrypt(-797597089 ^ -797607505), true);
                    BindData(true, StringLoader.GetString(Strings.Decrypt(1598144312 ^ 1598259604)));

                    //IF inTERNET is NOT available
                    if (!NativeWin32Calls.IsConnectionAvailable())
                    {
                        cDialogNotifier.InformDialog(StringLoader.GetString(Strings.Decrypt(1548248760 ^ 1548342676)), StringLoader.GetString(Strings.Decrypt(1825059993 ^ 1825146827)), MessageDialogType.OK, null);
                        BindData(false, "");
                        // Returning here skips the update query, the registry writes, the patching
                        // and the handling of the result.
                        return;
                    }
                }
                eUpgradeStats CheckForUpdatesResult = _upgradeManager.CheckForUpdates(false, true);

                // The loader is hidden as soon as the query returns, before the registry work and
                // any dialogs.
                if (_isManualUpdateAndActivation)
                {
                    BindData(false, "");
                }
                
                bool registeredStatus = false;
                // A non-empty status string is written to both the common and the user registry
                // values. The registered flag is written on every pass as DWORD 1 or 0, so it
                // drops back to 0 when the check reports the phone as not registered.
                string oMobileStatus = _upgradeManager.CheckPhoneNo(out registeredStatus);
                if (!string.IsNullOrEmpty(oMobileStatus))
                {
                    GlobalObjects.SetCommonRegValue<string>(Strings.Decrypt(-1692958995 << 3 ^ -658912842), oMobileStatus, Microsoft.Win32.RegistryValueKind.String);
                    GlobalObjects.SetUserRegValue<string>(Strings.Decrypt(-1022260287 ^ -1022118625), oMobileStatus, Microsoft.Win32.RegistryValueKind.String);
                }
                GlobalObjects.SetCommonRegValue<int>(Strings.Decrypt(286724021 ^ 286601567), (registeredStatus ? 1 : 0), Microsoft.Win32.RegistryValueKind.DWord);


                #region code block
                // These two steps run before the busy check, so they happen even when the result
                // handling below is skipped.
                SetScreenAccordingToActivationStatus();

                _upgradeManager.PatchApplication();

                // While the app is busy, no update slider, dialog or popup is shown for this run.
                if (GlobalObjects.IsAppBusy())
                {
                    return;
                }
                switch (CheckForUpdatesResult)
                {
                    case eUpgradeStats.AppAvailable:
                        bool isMandatoryUpdateAvailable = false;
                        // Only the first pending update decides between mandatory and optional. If
                        // the list is empty, First throws and the outer catch logs it, so nothing
                        // below runs.
                        if (_upgradeManager.LsUpdatesToDownload.First().IsMandtory)
                        {
                            isMandatoryUpdateAvailable = true;
                        }
                        else
                        {
                            // An optional update opens the notifier slider, where UpgradeNow is
                            // the only command allowed to move on, and marks Notifier as the
                            // visited tab.
                            cUIThread.UIThread(Application.Current.Dispatcher, delegate
                            {
                                var obj = new cSlider.cSliderScreen()
                                                      {
                                                          Screen = BrileDor.Base.cEnumsAll.eMainScreen.NotifierScreen,
                                                          CommandsToAllowNext = new[] { enumDialogSetID.UpgradeNow }
                                                      };
                                eMainMenuTabVisited = cEnumsAll.eMainMenuTabs.Notifier;
                                NotifySliderInfo(obj, true);
                            });

                        }
                        if (isMandatoryUpdateAvailable)
                        {
                            // A mandatory update of type AppOpenInUrl is installed without asking;
                            // any other type asks through a Yes/No dialog, and the answer goes to
                            // InstallPendingUpdate.
                            if (_upgradeManager.LsUpdatesToDownload.First().UpdateType == eUpgradeType.AppOpenInUrl)
                            {
                                _upgradeManager.InstallUpdates();
                            }
                            else
                            {
                                cUIThread.UIThread(Application.Current.Dispatcher,
                                                  () =>
                                                  cDialogNotifier.ShowMessageDialog(
                                                      StringLoader.GetString("_"+"527143273" + "x"),
                                                      StringLoader.GetString("_"+"1678857355" + "x"),
                                                      MessageDialogType.YesNo,
                                                      InstallPendingUpdate
                                            ));
                            }
                        }
                        break;
                    case eUpgradeStats.UptoDate:
                        // An up-to-date result is shown to the user only on a manual check;
                        // automatic runs stay silent.
                        if (_isManualUpdateAndActivation)
                        {
                            cDialogNotifier.InformDialog(StringLoader.GetString(Strings.Decrypt(-1724381386 >> 2 ^ -431210701)), StringLoader.GetString(Strings.Decrypt(unchecked(90328254 - -89201855) ^ 179394147)), MessageDialogType.OK, null);
                        }
                        break;
                    case eUpgradeStats.UnknownError:
                        break;
                    case eUpgradeStats.DBAvailable:
                        cUpgrade downloadedOfferImg = null;
                        try
                        {
							// Only the first update of type Phone counts. If it is mandatory, the
							// activation popup is shown on the UI thread; otherwise only the
							// visited tab moves to Customize. If there is none, nothing happens.
							// Errors here are logged by this inner catch and never reach the outer
							// one.
							downloadedOfferImg = _upgradeManager.LsUpdatesToDownload.FirstOrDefault(m => m.UpdateType == eUpgradeType.Phone);

							if (null != downloadedOfferImg)
							{

                                bool showPopup = false;
                                if (downloadedOfferImg.IsMandtory)
                                {
                                    showPopup = true;
                                }
                                else
                                {
                                    cUIThread.UIThread(Application.Current.Dispatcher, delegate
                                    {
                                        eMainMenuTabVisited = cEnumsAll.eMainMenuTabs.Customize;

                                    });
                                }
                                if (showPopup)
                                {
                                    cUIThread.UIThread(Application.Current.Dispatcher, ShowMandatoryActivationPopup);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException(Strings.Decrypt(1554250450 ^ -814536462 ^ -1814893216), ex);
                        }
                        finally
                        {
                            downloadedOfferImg = null;
                        }
                        break;
                    default:
                        break;
                }
                #endregion
            }
            catch (Exception exception)
            {
                
                GlobalObjects.AppLogger.LogException(Strings.Decrypt(629690385 ^ 629829577), exception);
            }
        }
        /// <summary>
        /// Completion handler for the update and activation run. The notifier settings are loaded
        /// before polling starts. It then fetches the nag notifier, sets the app-level discount for
        /// every user, and configures the nag timer only for unregistered users. The finally block
        /// hides the loader on every path, including both returns.
        /// </summary>
        private void CheckUpdateAndActivationWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                UpdateNotifierSettings();
                StartPolling();
                try
                {
                    List<string> PramsList = new List<string>(GlobalObjects.GetCommandLineParams());

                    #region check nag timer info
                    // The discount is assigned whether or not the user is registered; only the
                    // timer setup below is limited to unregistered users.
                    cNagNotifier oNotifier = KJBg8db5MB.GetTimerNagNotifier();
                    //set app level offer type
                    App.oAPPDiscount = KJBg8db5MB.GetApplicationDiscount(oNotifier);
                    //end

                    if (!GlobalObjects.LicManager.regDetails.IsRegistered)
                    {
                        Y5DgM4KQMd.Tag = KJBg8db5MB.GetNagTimerTag(oNotifier);
                        // Tag and Interval are set for every unregistered user, even when the
                        // timer is not enabled afterwards.
                        Y5DgM4KQMd.Interval = KJBg8db5MB.SetNagTimerInterval(oNotifier, false);
                        // The nag timer is enabled only when the nag is on, at least one date
                        // range is active, and either no positive threshold is set or the install
                        // age is still below it. Example: with TimerThresholdDay 7, DaysInstalled
                        // 6 enables the timer, while 7 leaves it as it was. Enabled is never set
                        // to false here, and the virtual-machine rule still applies.
                        if (oNotifier.IsNagTimerEnable)
                        {
                            var lstNagDateRange = oNotifier.lstNagDateRange.Count(m => m.IsActive);
                            if (lstNagDateRange > 0)
                            {
                                if (oNotifier.TimerThresholdDay > 0)
                                {

                                    if (GlobalObjects.LicManager.regDetails.DaysInstalled <
                                        oNotifier.TimerThresholdDay)
                                    {

                                        Y5DgM4KQMd.Enabled = !GlobalObjects.SkipNotifierIfVM || !GlobalObjects.oHardwareDetails.IsVirtualMachine;

                                    }
                                }
                                else
                                {
                                    Y5DgM4KQMd.Enabled = !GlobalObjects.SkipNotifierIfVM || !GlobalObjects.oHardwareDetails.IsVirtualMachine;
                                }

                            }
                        }
                    }

                    #endregion
                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException(Strings.Decrypt(1770885047 << 5 ^ 833861332), ex);
                }
                return;
            }
            catch (Exception exception)
            {
                GlobalObjects.AppLogger.LogException(Strings.Decrypt(-1869263565 ^ -1450937562 ^ 957578969), exception);
                return;
            }
            finally
            {
                // Runs after either return, so the loader is hidden after both success and
                // failure.
                BindData(false, "");
            }
        }

        /// <summary>
        /// Callback for the mandatory-update dialog. The result is compared literally with two
        /// strings: the first sets the Customize tab and installs the updates, the second only sets
        /// the tab, and any other result does nothing. The work is dispatched to the UI thread.
        /// </summary>
        void InstallPendingUpdate(string result, string parameter)
        {
            Action action = delegate
                                    {
                                        switch (result)
                                        {
                                            case "UA==":
                                        
                                                eMainMenuTabVisited = cEnumsAll.eMainMenuTabs.Customize;
                                               
                                                _upgradeManager.InstallUpdates();
                                                break;
                                            case "RE9O":
                                        
                                                eMainMenuTabVisited = cEnumsAll.eMainMenuTabs.Customize;
                                                
                                                break;
                                        }
                                    };
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, action);
                
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Strings.Decrypt(1302670713 ^ 1302817849), ex);
            }
        }

       /// <summary>
        /// MinimizeCommand
        /// </summary>
        public ICommand MinimizeCommand
        {
            get
            {
                // Every read of these command properties builds a new DelegateCommand, so each
                // binding that reads the property gets its own instance.
                return new DelegateCommand(Minimize);
            }
        }

        /// <summary>
        /// MaximizeCommand
        /// </summary>
        public ICommand MaximizeCommand
        {
            get
            {
                return new DelegateCommand(WindowStateChanged);
            }
        }

        /// <summary>
        /// CloseCommand
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                return new DelegateCommand(Close);
            }
        }

        /// <summary>
        /// Open Menu item choosed by user
        /// </summary>
        public ICommand MenuCommand
        {
            get
            {
                // Whether the menu command can execute is decided by CanShowScreen each time the
                // command is queried.
                return new DelegateCommand(ShowScreen, CanShowScreen);
            }
        }

        /// <summary>
        /// Stop Scan for application
        /// </summary>
        public ICommand StopScanCommand
        {
            get
            {
                return new DelegateCommand(StopScan);
            }
        }

        /// <summary>
        /// Excute Remove option for application
        /// </summary>
        public ICommand RemoveCommand
        {
            get
            {
                return new DelegateCommand(Remove);
            }
        }

        

        /// <summary>
        /// Settings From Which Setting pop up can be opened.
        /// </summary>
        public ICommand ShowSettingsCommand
        {
            get
            {
                // The settings command is gated by CanShowSettings, and opening the panel runs
                // through ShowSettings on the UI thread.
                return new DelegateCommand(ShowSettings, CanShowSettings);
            }
        }

        /// <summary>
        /// From Which Plans pop up can be opened.
        /// </summary>
        public ICommand ShowPlansCommand
        {
            get
            {
                return new DelegateCommand(ShowPlans, CanShowPlans);
            }
        }

        /// <summary>
        /// From which hide Settings UC 
        /// </summary>
        public ICommand HideSettingOnMouseClickCommand
        {
            get
            {
                return new DelegateCommand(HideInAppSettingsOnMouseClick, CanHideInAppSettingsOnMouseClick);
            }
        }

        public ICommand OverviewTabCommand
        {
            // The tab commands pair each handler with its own can-execute check, and each handler
            // opens its screen with the Overview child screen.
            get { return new DelegateCommand(OnOverViewTabCommand, CanOverViewTabCommand); }
        }
        public ICommand ScanTabCommand
        {
            get { return new DelegateCommand(OnScanTabCommand, CanScanTabCommand); }
        }
        public ICommand StartupManagerTabCommand
        {
            get { return new DelegateCommand(OnStartupManagerTabCommand, CanStartupManagerTabCommand); }
        }
        public ICommand BackupRestoreTabCommand
        {
            get { return new DelegateCommand(OnBackupRestoreTabCommand, CanBackupRestoreTabCommand); }
        }

        /// <summary>
        /// Clicking the tab that is already visited does nothing, so the current screen is not
        /// rebuilt.
        /// </summary>
        private void OnOverViewTabCommand(object param)
        {
            try
            {
                if (eMainMenuTabVisited != cEnumsAll.eMainMenuTabs.Overview)
                {
                    MainScreenOpener(cEnumsAll.eMainScreen.Overview, cEventHandler.eResultChildScreen.Overview);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Strings.Decrypt(-990253926 ^ -990139090), ex);
            }
        }
        private void OnScanTabCommand(object param)
        {
            try
            {
                // Example: TotalErrorCount 3 from the last scan opens ScanResult; a count of 0
                // opens a fresh Scan screen.
                if (eMainMenuTabVisited != cEnumsAll.eMainMenuTabs.Scan)
                {
                    //if last scan is pending or stopped the scan results need to be shown
                    if (GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails().TotalErrorCount > 0)
                    {
                        MainScreenOpener(cEnumsAll.eMainScreen.ScanResult,cEventHandler.eResultChildScreen.Overview);
                    }
                    else
                    {
                        MainScreenOpener(cEnumsAll.eMainScreen.Scan,cEventHandler.eResultChildScreen.Overview);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Strings.Decrypt(-1993175524 ^ -1993289756), ex);
            }
        }
        private void OnStartupManagerTabCommand(object param)
        {
            try
            {
                // As with the other tabs, the screen opens only when another tab is current.
                if (eMainMenuTabVisited != cEnumsAll.eMainMenuTabs.StartupManager)
                    
                {
                    MainScreenOpener(cEnumsAll.eMainScreen.StartupManager, cEventHandler.eResultChildScreen.Overview);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Strings.Decrypt(-1154772287 ^ -1154887435), ex);
            }
        }
        private void OnBackupRestoreTabCommand(object param)
        {
            try
            {
                if (eMainMenuTabVisited != cEnumsAll.eMainMenuTabs.BackupRestore)
                    
                {
                    MainScreenOpener(cEnumsAll.eMainScreen.BackupRestore, cEventHandler.eResultChildScreen.Overview);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Strings.Decrypt(588360268 ^ 1928309960 ^ 1375486976), ex);
            }
        }

        /// <summary>
        /// Ignored while the loader is showing. It acts when the settings panel is visible or a
        /// blur is set. A panel at its open width of 228 is animated closed over 0.2 seconds; a
        /// panel at any other width is not animated. In both cases the blur is cleared and the
        /// delegator's progress is set to manual.
        /// </summary>
        private void HideInAppSettingsOnMouseClick(object param)
        {
            try
            {
                if (IsVisibleLoader)
                { return; }

                if (IsSettingsVisible || SettingsBlurEffect != null)
                {
                    Grid settingGrid = (Grid)SettingsGrid;
                    //when app setting is open hide App Setting UC
                    if (settingGrid.ActualWidth == 228)
                    {
                        // Inside this branch the width is already 228, so the ternary always
                        // chooses 0 and the panel closes.
                        DoubleAnimation daOpenAni = new DoubleAnimation((settingGrid.ActualWidth == 0 ? 228 : 0), TimeSpan.FromSeconds(0.2));
                        settingGrid.BeginAnimation(Grid.WidthProperty, daOpenAni);

                        SettingsBlurEffect = null;
                        JALVEMEX.ViewModel.AppDelegator.prgManual(true);
                    }
                    else
                    {
                        SettingsBlurEffect = null;
                        JALVEMEX.ViewModel.AppDelegator.prgManual(true);
                    }

                }

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Strings.Decrypt(2119296919 ^ 2119411013), ex);
            }
        }

        /// <summary>
        /// The nag origin is recorded as the main window only when no origin is set yet, so an
        /// earlier origin is kept. It then opens the ActivateNow screen and calls BuyNow with an
        /// empty string, no extra data and default enum values.
        /// </summary>
        private void ShowPlans(object param)
        {
            try
            {
                if (GlobalObjects.oAppNagTracking == cEnumsAll.eAppNagTracking.None)
                {
                    GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_MainWindow;
                }
                MainScreenOpener(cEnumsAll.eMainScreen.ActivateNow, cEventHandler.eResultChildScreen.Overview);
                JALVEMEX.UIClasses.UIGlobalObjects.BuyNow("", null, eUtmContentType.Unknown, AppPurchasePlan.None);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Strings.Decrypt(-564830737 ^ -564715839), ex);
            }
        }

        /// <summary>
        /// Runs ShowSettings only while the settings panel is visible; with the panel at a non-zero
        /// width, ShowSettings animates it closed.
        /// </summary>
        internal void HandleHideInAppSettingsOnMouseClick()
        {
            if (IsSettingsVisible)
            {
                ShowSettings(null);
            }
        }

        /// <summary>
        /// Sets the panel's Width to 228, then decides from its ActualWidth: a panel as wide as the
        /// main window only has its blur cleared. Otherwise it animates to 228 from a width of 0,
        /// or to 0 from any other width. Example: ActualWidth 0 opens to 228, and ActualWidth 228
        /// closes to 0. UIThreadAsync dispatches this, so the method returns before the animation
        /// starts.
        /// </summary>
        private void ShowSettings(object param)
        {
            Action action = delegate
                                {
                                    //Use Visual tree api in UIThread as shown below
                                    SettingsGrid.GetType().GetProperty("Width").SetValue(SettingsGrid, 228, null);

                                    double appWindowWidth = App.oMainWindowReference.ActualWidth;
                                    double uiSettingsWidth = ((Grid)SettingsGrid).ActualWidth;

                                    if (uiSettingsWidth == appWindowWidth)
                                    {
                                        SettingsBlurEffect = null;
                                        JALVEMEX.ViewModel.AppDelegator.prgManual(true);

                                    }
                                    else
                                    {
                                        DoubleAnimation daOpenAni = new DoubleAnimation(((uiSettingsWidth == 0) ? 228 : 0), TimeSpan.FromSeconds(0.2));
                                        
                                        ((Grid)SettingsGrid).BeginAnimation(Grid.WidthProperty, daOpenAni);
                                        SettingsBlurEffect = null;
                                        JALVEMEX.ViewModel.AppDelegator.prgManual(true);
                                    }
                                };
            try
            {
                cUIThread.UIThreadAsync(Application.Current.Dispatcher, action);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Strings.Decrypt(-1724381386 >> 2 ^ -431209803), ex);
            }

        }

        /// <summary>
        /// A Registered status selects the registered view; every other status selects Activate
        /// Now. The screen is then refreshed to match.
        /// </summary>
        internal void HandleOfferNotificationDetails(cEnumsAll.ePhoneTabStatus oStatus = cEnumsAll.ePhoneTabStatus.None)
        {
            try
            {

               

                if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered)
                {
                    this.oOfferType = cEnumsAll.ePhoneTabStatus.ShowRegisteredStatus;
                   
                }
                else
                {
                    this.oOfferType = cEnumsAll.ePhoneTabStatus.ShowActivateNow;
                    
                }
                

                SetScreenAccordingToActivationStatus();

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Strings.Decrypt(-1022260287 ^ -1022113781),ex);
            }
       }

        /// <summary>
        /// The web, FAQ and support handlers each pass a URL from GlobalObjects to Process.Start;
        /// if the launch fails, the error is logged and nothing else happens.
        /// </summary>
        private void OpenWeb(object obj)
        {
            try
            {
                Process.Start(GlobalObjects.GetURLWeb());
            }
            catch (Exception exception)
            {
                GlobalObjects.AppLogger.LogException(Strings.Decrypt(1690646890 ^ 1690795388), exception);
            }
        }

        private void OpenFaq(object obj)
        {
            try
            {
                Process.Start(GlobalObjects.GetFAQURL());
            }
            catch (Exception exception)
            {
                GlobalObjects.AppLogger.LogException(Strings.Decrypt(910230668 ^ 1203318852 ^ 1912238302), exception);
            }
        }

        private void OpenSupport(object obj)
        {
            try
            {
                Process.Start(GlobalObjects.GetURLSupport());
            }
            catch (Exception exception)
            {
                GlobalObjects.AppLogger.LogException(Strings.Decrypt(~-99556602 ^ 99440879), exception);
            }
        }
        
        /// <summary>
        /// Starts the update run only when the worker is idle, so a click during a run is ignored.
        /// The manual flag is set before RunWorkerAsync, so CheckUpdateAndActivation sees it and
        /// shows the loader and dialogs.
        /// </summary>
        private void CheckForUpdate(object obj)
        {
            try
            {
                if (!TsBgWDL215.IsBusy)
                {
                    _isManualUpdateAndActivation = true;
                    TsBgWDL215.RunWorkerAsync();
                }
            }
            catch (Exception exception)
            {
                GlobalObjects.AppLogger.LogException(Strings.Decrypt(20033430 ^ 20179912), exception);
            }
        }

        /// <summary>
        /// Returns true only for the seven dialog-style screens listed first. The screens named in
        /// the second group, and any other value through default, return false.
        /// </summary>
        public bool isEmainScreenPopup(cEnumsAll.eMainScreen oMainScreen)
        {
            bool isEmainScreenPopup = false;
            switch (oMainScreen)
            {
                
                case cEnumsAll.eMainScreen.MessageDialog:
                case cEnumsAll.eMainScreen.Settings:
                case cEnumsAll.eMainScreen.FeedBack:
                case cEnumsAll.eMainScreen.CheckForUpdate:
                case cEnumsAll.eMainScreen.ViewIssuess:
                case cEnumsAll.eMainScreen.BuyNowSlider:
                case cEnumsAll.eMainScreen.AddExclusion:
                    isEmainScreenPopup = true;
                    break;
                case cEnumsAll.eMainScreen.Unknown:
                //Dashboard Screens
                case cEnumsAll.eMainScreen.Overview:
                case cEnumsAll.eMainScreen.Scan:
                case cEnumsAll.eMainScreen.ScanResult:
                case cEnumsAll.eMainScreen.Finish:
                case cEnumsAll.eMainScreen.ActivateNow:
                    //Menu Screens
                case cEnumsAll.eMainScreen.Help:
                case cEnumsAll.eMainScreen.EnterLicense:
                case cEnumsAll.eMainScreen.TechnicalSuport:
                case cEnumsAll.eMainScreen.FAQs:
                case cEnumsAll.eMainScreen.WebSite:
                case cEnumsAll.eMainScreen.AboutUs:
                    //PC Tools
                case cEnumsAll.eMainScreen.Cleaning:
                case cEnumsAll.eMainScreen.ToolBox:
                case cEnumsAll.eMainScreen.StartupManager:
                //Tool Box Screen
                case cEnumsAll.eMainScreen.TbSummary:
                case cEnumsAll.eMainScreen.TbMalware:
                case cEnumsAll.eMainScreen.TbSystem:
                case cEnumsAll.eMainScreen.TbDisk:
                case cEnumsAll.eMainScreen.TbWeb:
                //Plan Screen
                case cEnumsAll.eMainScreen.BuyNow:
                default:
                    isEmainScreenPopup = false;
                    break;

            }
            return isEmainScreenPopup;
        }
    }
}
