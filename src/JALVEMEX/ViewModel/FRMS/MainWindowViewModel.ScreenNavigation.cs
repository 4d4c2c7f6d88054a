/*
 * Routes the main window between its screens and slide-in dialogs, and holds a few helpers for
 * startup, timers, notifier checks and window state. MainScreenOpener is the hub: it first settles
 * any pending dialog and blur state, then records the requested screen, syncs the menu tab through
 * SetMainMenuSelection, and switches on the screen. Each case either swaps the hosted user
 * control, shows a slide dialog through ShowTitleDialog, shows a modal notifier, or starts the
 * clean worker. The state it shares with the other partial parts includes _slideDialogControl,
 * _currentMainScreen, oLeftMenuMainScreen and ShowUserControl. Most methods catch every exception
 * and log it instead of passing it on.
 */
namespace JALVEMEX.ViewModel.FRMS
{
    #region Namespaces

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media.Effects;
    using System.Windows.Threading;
    using JALVEMEX.UIClasses;
    using JALVEMEX.ViewModel.Dialogs;
    using JALVEMEX.ViewModel.UC;
    using JALVEMEX.Views.UC;
    using BrileDor.Base;
    using BrileDor.Settings;
    using BrileDor.Upgrader;
    using BrileDor.Utility;
    using Microsoft.Win32;
    using Cursors = System.Windows.Input.Cursors;
    using System.Threading;
    using System.Windows.Controls;
    using JALVEMEX.ViewModel.Utils;
    using JALVEMEX.ViewsModel.Utils;
using JALVEMEX.ViewModel;
    #endregion

    /// <summary>
    /// The main window model.
    /// </summary>
    public partial class MainWindowViewModel : cBaseWindowModel
    {
        #region Public methods

        /// <summary>
        /// Opens the requested main screen.
        /// </summary>
        internal void MainScreenOpener(cEnumsAll.eMainScreen oNewKey, JALVEMEX.ViewModel.Utils.cEventHandler.eResultChildScreen eCallFromWhere = JALVEMEX.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview, bool bIsDllInjectExceptionDialog = false, object oCommandParameter = null, bool bShowScanResults = false)
        {
            // The new cToolStripMenuItem is constructed and discarded; none of the code below
            // reads it.
            new cToolStripMenuItem(false, false);
            try
            {
                // When a refresh is pending, this re-enables the main window and blur-capable
                // dialogs, drops the settings blur, and queues RefreshAfterPendingDialog on the UI
                // dispatcher before any navigation happens.
                if (cAppDialogState.IsRefreshPending())
                {
                    // The key string is passed to SetDialogFlag exactly as written.
                    cAppDialogState.SetDialogFlag("UNREADABLE_KEY", true);
                    if (SettingsBlurEffect != null)
                    {
                        SettingsBlurEffect = null;
                    }
                    cAppDialogState.CanShowUCDliagWithBlur(true);
                    cAppDialogState.SetMainWindowEnabled(true);
                    cUIThread.UIThread(Application.Current.Dispatcher, RefreshAfterPendingDialog);
                }

                // When neither kind of slide dialog is open, any blur-backed slide control is
                // adopted as _slideDialogControl, and the current control is then restored, so a
                // dialog hidden earlier can come back.
                if (!cSliderUtils.IsSlideDialogOpen && !cSliderUtils.IsRoundedCornerDialogOpen)
                {
                    UserControl _ucSlideDlg = cSliderUtils.GetSlideWithBlurUc();
                    if (_ucSlideDlg != null)
                    {
                        cAppDialogState.CanShowUCDliagWithBlur(true);
                        _slideDialogControl = _ucSlideDlg;
                    }
                    cSliderUtils.RestoreSlideDialog(_slideDialogControl);
                }
                
                // Blur is applied over an open slide dialog only when the target is neither
                // Cleaning nor a popup screen as judged by isEmainScreenPopup.
                if (cSliderUtils.IsSlideDialogOpen && _slideDialogControl != null && oNewKey != cEnumsAll.eMainScreen.Cleaning && !isEmainScreenPopup(oNewKey))
                {
                    SetBlurEffect(true);
                }

                // For Overview, Scan and OverviewWithPurchaseNag, a blur-backed slide control is
                // fetched again, so a notifier slide stays on top of these main screens with blur.
                if (oNewKey == cEnumsAll.eMainScreen.Overview || oNewKey == cEnumsAll.eMainScreen.Scan || oNewKey == cEnumsAll.eMainScreen.OverviewWithPurchaseNag)
                {
                    UserControl _ucNotifierDlg = cSliderUtils.GetSlideWithBlurUc();
                    if (_ucNotifierDlg != null && oNewKey != cEnumsAll.eMainScreen.Cleaning && !isEmainScreenPopup(oNewKey))
                    {
                        _slideDialogControl = _ucNotifierDlg;
                        SetBlurEffect(true);
                    }
                }

                // The finish screen's restart timer is stopped on every navigation except to
                // Finish, so it can only run while that screen is requested.
                if (oNewKey != cEnumsAll.eMainScreen.Finish)
                {
                    this._finishViewModel.KillRestartTimer();
                }

                // The current screen and menu tab are set before the switch, so a nested
                // MainScreenOpener call from a case below overwrites both with its own target.
                _currentMainScreen = oNewKey;
                SetMainMenuSelection(oNewKey);

                switch (oNewKey)
                {
                    // Unknown shows the overview control with default language strings and leaves
                    // every menu tab unselected.
                    case cEnumsAll.eMainScreen.Unknown:
                        this.oLeftMenuMainScreen = cEnumsAll.eMainScreen.Unknown;

                        {
                            this.ShowUserControl = new List<object> { this._ucOverview };
                            _overviewViewModel.LoadLanguageStrings(null);
                            break;
                        }
                case cEnumsAll.eMainScreen.Overview:
                        this.oLeftMenuMainScreen = cEnumsAll.eMainScreen.Overview;

                        this.ShowUserControl = new List<object> { this._ucOverview };

                        // Last scan results are loaded before UpdateOverviewResult so the overview
                        // is drawn from fresh data; bShowScanResults is passed straight through.
                        this.LoadLastScanResults();

                        _overviewViewModel.UpdateOverviewResult(bShowScanResults);
                        ShowTitleDialog(eNotifierDialogName.Overview);

                        break;
                    case cEnumsAll.eMainScreen.Scan:
                        this.oLeftMenuMainScreen = cEnumsAll.eMainScreen.Scan;
                        this.ShowUserControl = new List<object> { this._ucScanning };

                        // Scanning is started before the language strings are loaded, and the
                        // switch control is hidden afterwards.
                        _scanViewModel.StartScanning();
                        _scanViewModel.LoadLanguageStrings(null);

                        ShowHideSwithUserControl(false);

                        break;
                    case cEnumsAll.eMainScreen.ScanResult:
                        {
                            // The clean status from the last scan decides the screen. NotScanned
                            // and CleanComplete reopen Overview through a recursive call,
                            // CompletePending shows the result slide over the overview, and
                            // NoTracesFound depends on bShowScanResults. Any other status leaves
                            // the screen unchanged.
                            cEnumsAll.eCleanStatus _OngoingCleanProcess = LoadLastScanResults();
                            switch (_OngoingCleanProcess)
                            {
                                case cEnumsAll.eCleanStatus.NotScanned:
                                case cEnumsAll.eCleanStatus.CleanComplete:
                                    MainScreenOpener(cEnumsAll.eMainScreen.Overview);
                                    break;
                                case cEnumsAll.eCleanStatus.CompletePending:
                                    {
                                        
                                        ShowTitleDialog(eNotifierDialogName.ScanResult);
                                        _scanResultViewModel.SetErrorDetails(eCallFromWhere);
                                        this.ShowUserControl = new List<object> { this._ucOverview };
                                        this.LoadLastScanResults();
                                        _overviewViewModel.UpdateOverviewResult(bShowScanResults);
                                        break;
                                    }
								
						        case cEnumsAll.eCleanStatus.NoTracesFound:
						            // With bShowScanResults true the overview shows the results
						            // inline. Otherwise the result slide is filled with error
						            // details for eCallFromWhere and then shown.
						            if(bShowScanResults == true)
						            {
						                this.oLeftMenuMainScreen = cEnumsAll.eMainScreen.Overview;
						                this.ShowUserControl = new List<object> { this._ucOverview };
						                this.LoadLastScanResults();
						                _overviewViewModel.UpdateOverviewResult(bShowScanResults);
						            }
						            else
						            {
						                _scanResultViewModel.SetErrorDetails(eCallFromWhere);
						                ShowTitleDialog(eNotifierDialogName.ScanResult);
						            }
						            
						            break;
                            }
                        }
                        break;
                    case cEnumsAll.eMainScreen.Cleaning:

                        //Check if Registered, start cleaning
                        if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered)
                        {
                            // With zero errors in the last scan, nothing is cleaned and the
                            // scan-result overview handler runs instead.
                            cLastScanSettings _oScanSettings = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
                            if (_oScanSettings.TotalErrorCount <= 0)
                            {
                                ScanResultOverviewClicked(JALVEMEX.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview, null);
                                break;
                            }
							
                            // Cleaning starts only when the CleanNag dialog returns Continue. Any
                            // other result leaves the screen as it is.
                            if (eNotifierDlgResult.Continue == cDialogNotifier.ShowDialog(eNotifierDialogName.CleanNag))
                            {
                                SetBlurEffect(true);
                                
                                this.oLeftMenuMainScreen = cEnumsAll.eMainScreen.Cleaning;
                                this.ShowUserControl = new List<object> { this._ucCleaning };
                                _cleaningViewModel.LoadLanguageStrings(null);
                                // The clean worker is given eFreeCleanSection.All for registered
                                // users; the PurchaseNag case below passes the free section
                                // instead.
                                _cleanWorker.RunWorkerAsync(cEnumsAll.eFreeCleanSection.All);
                                break;
                            }
                        }
                        else
                        {
                            // Unregistered users never reach the clean worker here; what they see
                            // depends on the app activation flow and then on the trial clean flow.
                            cEnumsAll.eActivationFlow _flow = GlobalObjects.AppActivationFlow;
                            switch (_flow)
                            {
                                case cEnumsAll.eActivationFlow.None:
                                case cEnumsAll.eActivationFlow.PricePlan:
                                case cEnumsAll.eActivationFlow.PaddlePricePlan:
                                case cEnumsAll.eActivationFlow.PricePlanWithBuyNowURL:
                                    // ShowPlans with a null argument is wrapped once so the
                                    // trial-flow branches below can share it.
                                    Action _showPP = delegate() { ShowPlans(null); };

                                    switch (GlobalObjects.TrialCleanFlow)
                                    {
                                        // ShowTrialLimit maps to the plans view, and ShowPricePlan
                                        // maps to ShowTrialLimit. None and any other value also
                                        // show plans.
                                        case cEnumsAll.eTrialCleanFlow.ShowTrialLimit:
                                            _showPP();
                                            break;
                                            
                                        case cEnumsAll.eTrialCleanFlow.ShowPricePlan:
                                            ShowTrialLimit();
                                            break;

                                        case cEnumsAll.eTrialCleanFlow.None:
                                        default:
                                            _showPP();
                                            break;
                                    }                                    
                                    break;

                                // PricePlanWithFree sends the request to ShowTitleDialog, which
                                // has no case for PurchaseNag and so returns without showing a
                                // dialog.
                                case cEnumsAll.eActivationFlow.PricePlanWithFree:
                                    ShowTitleDialog(eNotifierDialogName.PurchaseNag);
                                    break;
                            }
                            // This break leaves the outer Cleaning case, not only the inner
                            // activation switch.
                            break;
                        }
                        break;

                    case cEnumsAll.eMainScreen.PurchaseNag:
                        {
                            // PurchaseNag starts cleaning without a registration check or CleanNag
                            // dialog, limited to the section from GetFreeCleanSection, and marks
                            // Cleaning as the left-menu screen.
                            SetBlurEffect(true);
                            
                            this.oLeftMenuMainScreen = cEnumsAll.eMainScreen.Cleaning;
                            this.ShowUserControl = new List<object> { this._ucCleaning };
                            _cleaningViewModel.LoadLanguageStrings(null);
                            _cleanWorker.RunWorkerAsync(GlobalObjects.GetFreeCleanSection());
                            break;
                        }
                    case cEnumsAll.eMainScreen.CloseNag:
                        // A boolean common registry value, read under a decrypted key name with
                        // false as its default, chooses between the CloseNag and CloseWithPlan
                        // dialogs.
                        if (GlobalObjects.GetCommonRegValue<bool>(Encrypter.Decrypt(cSysConstants.TrialcloseProductEnableHidden), false))
                            ShowTitleDialog(eNotifierDialogName.CloseNag);
                        else
                            ShowTitleDialog(eNotifierDialogName.CloseWithPlan);
                        break;
                    case cEnumsAll.eMainScreen.Finish:
                        // Finish is the one screen that leaves the restart timer running; InitData
                        // is called inside ShowTitleDialog.
                        ShowTitleDialog(eNotifierDialogName.Finish);
                        break;
                    case cEnumsAll.eMainScreen.TrialFinish:
                        ShowTitleDialog(eNotifierDialogName.TrialFinish);
                        break;
                    case cEnumsAll.eMainScreen.Trial_Finish:
                        ShowTitleDialog(eNotifierDialogName.Trial_Finish);
                        break;
                    case cEnumsAll.eMainScreen.FinishWithPlan:
                        // FinishWithPlan shows no screen; it only opens the purchase flow with the
                        // payment-success campaign tag.
                        UIGlobalObjects.BuyNow(eAppUtmCampaignType.SC_APP_PaymentSuccessPage_JALVEMEX.ToDescription(), null, eUtmContentType.Unknown, AppPurchasePlan.None);
                        break;
                    case cEnumsAll.eMainScreen.ActivateNow:
                        // The activation key box is cleared each time so an earlier entry is not
                        // shown again.
                        QytgTG4ObQ.txtActKey.Text = string.Empty;
                        ShowTitleDialog(eNotifierDialogName.ActivateNow);
                        break;
                    case cEnumsAll.eMainScreen.ToolBox:
                        ShowTitleDialog(eNotifierDialogName.ToolBox);
                        break;
                    case cEnumsAll.eMainScreen.StartupManager:
                        ShowTitleDialog(eNotifierDialogName.StartupManager);
                        break;
                    case cEnumsAll.eMainScreen.Help:
                        this.oLeftMenuMainScreen = cEnumsAll.eMainScreen.Help;
                        // Help reuses the overview control while marking Help as the left-menu
                        // screen.
                        this.ShowUserControl = new List<object> { this._ucOverview };

                        break;
                    case cEnumsAll.eMainScreen.AboutUs:
                        ShowTitleDialog(eNotifierDialogName.AboutUs);
                        break;
                    case cEnumsAll.eMainScreen.ViewIssuess:
                        {
                            // ViewIssuess, Settings and Tutorial use the modal notifier directly;
                            // Settings and Tutorial pass oCommandParameter as the dialog Tag.
                            cDialogNotifier.ShowDialog(eNotifierDialogName.ViewIssuess);
                            break;
                        }
                    case cEnumsAll.eMainScreen.Settings:
                        cDialogNotifier.ShowDialog(eNotifierDialogName.Settings,
                            Tag: oCommandParameter);
                        break;
                    case cEnumsAll.eMainScreen.CheckForUpdate:
                        // These four entries hand off to their own helpers and, as
                        // SetMainMenuSelection shows, leave the menu tab as it was.
                        CheckForUpdate(eNotifierDialogName.CheckForUpdate);
                        break;
                    case cEnumsAll.eMainScreen.TechnicalSuport:
                        OpenSupport(eNotifierDialogName.TechnicalSuport);
                        break;
                    case cEnumsAll.eMainScreen.FAQs:
                        OpenFaq(eNotifierDialogName.FAQs);
                        break;
                    case cEnumsAll.eMainScreen.WebSite:
                        OpenWeb(eNotifierDialogName.WebSite);
                        break;
                    case cEnumsAll.eMainScreen.BuyNowSlider:
                    // Both buy-now entries reach the same handler with the BuyNow dialog name.
                    case cEnumsAll.eMainScreen.BuyNow:
                        BuyNowClicked(eNotifierDialogName.BuyNow);
       
                        break;
                    // The overview is refreshed first and the purchase flow then opens with the
                    // overview campaign tag.
                    case cEnumsAll.eMainScreen.OverviewWithPurchaseNag:
                        this.oLeftMenuMainScreen = cEnumsAll.eMainScreen.Overview;
                        this.ShowUserControl = new List<object> { this._ucOverview };
                        this.LoadLastScanResults();
                        _overviewViewModel.UpdateOverviewResult(bShowScanResults);
                        UIGlobalObjects.BuyNow(eAppUtmCampaignType.SC_APP_OverviewPage_JALVEMEX.ToDescription(), null, eUtmContentType.Unknown, AppPurchasePlan.None);
                        break;
                   
                    case cEnumsAll.eMainScreen.BackupRestore:
                        ShowTitleDialog(eNotifierDialogName.BackupRestore);
                        break;

                    case cEnumsAll.eMainScreen.Tutorial:
                         cDialogNotifier.ShowDialog(eNotifierDialogName.Tutorial,Tag:oCommandParameter);
                        break;
                     case cEnumsAll.eMainScreen.PsychicReadings:
                        ShowTitleDialog(eNotifierDialogName.PsychicReadings);
                        break;
                    // FeedBack does nothing beyond the state changes made before the switch.
                    case cEnumsAll.eMainScreen.FeedBack:
                        break;
                    default:
                        // Screens with no case here fall back to the overview control.
                        this.oLeftMenuMainScreen = cEnumsAll.eMainScreen.Overview;
                        this.ShowUserControl = new List<object> { this._ucOverview };
                        break;

                }

            }
            catch (Exception _examp)
            {
                // Every exception above is logged and swallowed, so callers never see navigation
                // failures.
                GlobalObjects.AppLogger.LogException(LOG_WRITER_NAME, _examp);
            }
            finally
            {
                // Memory is flushed after every call, nested recursive calls included.
                MemoryManagement.FlushMemory();
            }

        }
        /// <summary>
        /// Handles the trial limit for unregistered users from the Cleaning route: with free cleans
        /// left it shows the TrialNag dialog, otherwise it goes straight to the purchase flow.
        /// </summary>
        void ShowTrialLimit()
        {
            try
            {
                if (GlobalObjects.GetFreeCleanCount() > 0)
                {
                    // Showing free clenining Used
                    eNotifierDlgResult _result = cDialogNotifier.ShowDialog(eNotifierDialogName.TrialNag);
                    // Error details for the overview are set whatever the dialog returned.
                    _scanResultViewModel.SetErrorDetails(JALVEMEX.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview);
                    if (_result == eNotifierDlgResult.Continue)
                    {
                        try
                        {
                            cLastScanSettings _oScanSettings = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
                            // With zero errors in the last scan, the overview is reopened; the
                            // free-clean check below still runs afterwards.
                            if (_oScanSettings.TotalErrorCount == 0)
                            {
                                MainScreenOpener(cEnumsAll.eMainScreen.Overview);
                            }

                            // The free-clean count is read again after the dialog rather than
                            // reused. The purchase flow opens only when it is now exactly zero.
                            if (GlobalObjects.GetFreeCleanCount() == 0)
                            {
                                UIGlobalObjects.BuyNow(eAppUtmCampaignType.SC_APP_FreeTrialLimitReached_JALVEMEX.ToDescription(), null, eUtmContentType.Unknown, AppPurchasePlan.None);
                            }
                        }
                        catch (Exception _examp)
                        {
                            GlobalObjects.AppLogger.LogException(LOG_WRITER_NAME, _examp);
                        }
                    }
                }
                else
                {
                    UIGlobalObjects.BuyNow(eAppUtmCampaignType.SC_APP_FreeTrialLimitReached_JALVEMEX.ToDescription(), null, eUtmContentType.Unknown, AppPurchasePlan.None);
                }
            }
            catch (Exception _exMain)
            {
                GlobalObjects.AppLogger.LogException(LOG_WRITER_NAME,_exMain);
            }
        }

        /// <summary>
        ///     Set Main Menu Selected Tab
        /// </summary>
        /// <param name="oMainScreen"></param>
        private void SetMainMenuSelection(cEnumsAll.eMainScreen oMainScreen)
        {
            // Maps a screen to a main menu tab. It starts from the current MainMenuTabIndex, so a
            // screen whose case leaves the tab unset would keep the current one.
            try
            {
                // Show main menu item
                bool Process = true;
                cEnumsAll.eMainMenuTabs _newTabId =
                    (cEnumsAll.eMainMenuTabs)MainMenuTabIndex;

                // For example, Cleaning maps to the Scan tab, and AboutUs to None.
                switch (oMainScreen)
                {
                    case cEnumsAll.eMainScreen.Unknown:
                        _newTabId = cEnumsAll.eMainMenuTabs.None;
                        break;

                    case cEnumsAll.eMainScreen.Overview:
                    case cEnumsAll.eMainScreen.OverviewWithPurchaseNag:
                        _newTabId = cEnumsAll.eMainMenuTabs.Overview;
                        break;
                    case cEnumsAll.eMainScreen.Scan:
                    case cEnumsAll.eMainScreen.ScanResult:
                    case cEnumsAll.eMainScreen.Finish:
                    case cEnumsAll.eMainScreen.Cleaning:
                    case cEnumsAll.eMainScreen.PurchaseNag:
                    case cEnumsAll.eMainScreen.TrialFinish:
                    case cEnumsAll.eMainScreen.FinishWithPlan:
                    case cEnumsAll.eMainScreen.Trial_Finish:
                        _newTabId = cEnumsAll.eMainMenuTabs.Scan;
                        break;

                    case cEnumsAll.eMainScreen.BackupRestore:
                        _newTabId = cEnumsAll.eMainMenuTabs.BackupRestore;
                        break;

                    case cEnumsAll.eMainScreen.ActivateNow:
                    case cEnumsAll.eMainScreen.Help:
                    case cEnumsAll.eMainScreen.EnterLicense:
                    case cEnumsAll.eMainScreen.AboutUs:
                    case cEnumsAll.eMainScreen.ToolBox:
                    case cEnumsAll.eMainScreen.BuyNowSlider:
                    case cEnumsAll.eMainScreen.CloseNag:
                    case cEnumsAll.eMainScreen.TrialNag:
                    case cEnumsAll.eMainScreen.PsychicReadings:
                    case cEnumsAll.eMainScreen.LoveAstro:
                    case cEnumsAll.eMainScreen.LoveHoro:
                        _newTabId = cEnumsAll.eMainMenuTabs.None;
                        break;

                    case cEnumsAll.eMainScreen.StartupManager:
                        _newTabId = cEnumsAll.eMainMenuTabs.StartupManager;
                        break;

                    // Settings, Tutorial and the four external-help entries clear Process, so they
                    // change neither the selected tab nor eMainMenuTabVisited.
                    case cEnumsAll.eMainScreen.Settings:
                        Process = false;
                        break;

                    case cEnumsAll.eMainScreen.Tutorial:
                        Process = false;
                        break;
                    case cEnumsAll.eMainScreen.CheckForUpdate:
                    case cEnumsAll.eMainScreen.TechnicalSuport:
                    case cEnumsAll.eMainScreen.FAQs:
                    case cEnumsAll.eMainScreen.WebSite:
                        Process = false;
                        break;
                    // Screens not listed, such as ViewIssuess, clear the tab selection.
                    default:
                        _newTabId = cEnumsAll.eMainMenuTabs.None;
                        break;
                }

                // The index is written only when it differs, but the visited tab is set every time
                // the mapping applies.
                if (Process == true)
                {
                    
                    // If Current tab id is not the same as the requested.
                    if ((int)_newTabId != this.MainMenuTabIndex)
                        this.MainMenuTabIndex = (int)_newTabId;

                    this.eMainMenuTabVisited = _newTabId;
                }
            }
            catch (Exception _exp)
            {
                GlobalObjects.AppLogger.LogException(LOG_WRITER_NAME, _exp);
            }
        }

        /// <summary>
        /// Picks the slide control for a dialog name, prepares its data and shows it with a margin
        /// style. _slideDialogControl is cleared first, so a name with no case returns with no
        /// dialog and a null control.
        /// </summary>
        void ShowTitleDialog(eNotifierDialogName oDialogName)
        {
            this._slideDialogControl = null;
            try
            {
                // For every name this method handles, the upgrade flag stays false and
                // accumulation overlap stays true.
                bool _bUpgradePopup = false;
                cSliderUtils.eDiplayMargin diplayMargin = cSliderUtils.eDiplayMargin.None;
                bool _allowAccumulationOverlap = true;
                switch (oDialogName)
                {
                    case eNotifierDialogName.ActivateNow:
                        // ActivateNow is the only case with a top margin only; the others that
                        // show content use top and bottom margins.
                        diplayMargin = cSliderUtils.eDiplayMargin.TopMarginOnly;
                        _slideDialogControl = QytgTG4ObQ;
                        break;
                    case eNotifierDialogName.AboutUs:
                        this._slideDialogControl = this._ucAboutUs;
                        _aboutUsViewModel.LoadWebContent();
                        diplayMargin = cSliderUtils.eDiplayMargin.TopBottomMargin;
                        break;
                    case eNotifierDialogName.Finish:
                        this._slideDialogControl = this._ucFinish;
                        this._finishViewModel.InitData();
                        diplayMargin = cSliderUtils.eDiplayMargin.TopBottomMargin;
                        break;
                    case eNotifierDialogName.ToolBox:
                        _slideDialogControl = this._ucToolBox;
                        _toolBoxViewModel.InitData();
                        diplayMargin = cSliderUtils.eDiplayMargin.TopBottomMargin;
                        break;
                    case eNotifierDialogName.BackupRestore:
                        _slideDialogControl = this._ucBackupRestore;
                        // The backup view is refreshed with the driver scanner's current backup
                        // list before it slides in.
                        _backupRestoreViewModel.CallRefreshDrivers(oMainScanner.oDriverScanner.BackupDrivers);
                        diplayMargin = cSliderUtils.eDiplayMargin.TopBottomMargin;
                        break;
                    case eNotifierDialogName.StartupManager:
                        _slideDialogControl = this._ucStartupManager;
                        _startupManagerViewModel.LoadStartupItemsData();
                        diplayMargin = cSliderUtils.eDiplayMargin.TopBottomMargin;
                        break;
                    case eNotifierDialogName.ScanResult:
                        diplayMargin = cSliderUtils.eDiplayMargin.TopBottomMargin;
                        this._slideDialogControl = this._ucScanResult;
                        break;
                    // Unknown passes a null control on to the slider, while the default case
                    // returns before anything is shown.
                    case eNotifierDialogName.Unknown:
                        break;
                    default:
                        return;
                }

                cSliderUtils.ShowSlideDialogWithCustomContent(this._slideDialogControl, _bUpgradePopup, diplayMargin, oParameter:null,localSetting:_allowAccumulationOverlap);
                // Blur-backed dialogs are re-enabled only after a show call returns without an
                // exception.
                cAppDialogState.CanShowUCDliagWithBlur(true);
            }
            catch (Exception _exp)
            {
                GlobalObjects.AppLogger.LogException(LOG_WRITER_NAME, _exp);
            }
        }
        /// <summary>
        ///     The thread to scan your system.
        /// </summary>
        private void Init_Overview()
        {
            // Opens the overview at startup. When the last scan left errors it also opens the
            // extra window later on a separate thread. Otherwise it loads overview strings with a
            // null settings object, since _oScanSettings is never assigned.
            cLastScanSettings _oScanSettings = null;
            try
            {
                if (GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails().TotalErrorCount > 0)
                {
                    this.MainScreenOpener(cEnumsAll.eMainScreen.Overview);
                    
                    // Call Ewindow
                    try
                    {
                        // A new thread is used so the one-second wait in CallEwin does not hold up
                        // the UI thread.
                        Thread _ewin = new Thread(CallEwin);
                        _ewin.Start();
                    }
                    catch (Exception _eInner)
                    {
                        GlobalObjects.AppLogger.LogException(LOG_WRITER_NAME, _eInner);
                    }
                }
                else
                {
                    this.MainScreenOpener(cEnumsAll.eMainScreen.Overview);
                    _overviewViewModel.LoadLanguageStrings(_oScanSettings);
                }
            }
            catch (Exception _EInit)
            {
                GlobalObjects.AppLogger.LogException(LOG_WRITER_NAME, _EInit);
            }
            finally
            {
                _oScanSettings = null;
            }
        }

        /// <summary>
        /// Runs on the thread started by Init_Overview, waits one second, then hands OpenEWin to
        /// the UI dispatcher because window work must run on that thread.
        /// </summary>
        void CallEwin()
        {
            try
            {
                Thread.Sleep(1 * 1000);
                cUIThread.UIThread(Application.Current.Dispatcher, OpenEWin);
            }
            catch (Exception _exp)
            {
                GlobalObjects.AppLogger.LogException(LOG_WRITER_NAME, _exp);
            }            
        }
        /// <summary>
        /// Method to schedule the timer.
        /// </summary>
        /// <param name="_timeToCallScan">
        /// The time to call scan.
        /// </param>
        /// <param name="sKeyName">
        /// The s key name.
        /// </param>
        void SetupScanSchedulerTimer(ref System.Windows.Forms.Timer _timeToCallScan, string sKeyName)
        {
            // Sets a WinForms timer interval from a registry value in minutes; for example 5 gives
            // 60000 × 5 = 300000 ms. A value of zero or less leaves the existing interval
            // unchanged.
            try
            {
                int _sum = GlobalObjects.GetCommonRegValue<int>(sKeyName);
                if (_sum > 0)
                {
                    _timeToCallScan.Interval = (60000 * _sum);
                }
             }
            catch (Exception _examp)
            {
                GlobalObjects.AppLogger.LogException(LOG_WRITER_NAME,_examp);
            }
        }

        /// <summary>
        /// Method to check if the notification is installed or not.
        /// </summary>
        /// <param name="oNotification">
        /// The o notification.
        /// </param>
        /// <returns>
        /// It returns the status as bool
        /// </returns>
        public bool CheckIfNotificationInstalled(Notifier oNotification)
        {
            // Checks each install location of a notifier and counts the ones that match. It
            // returns false for a null notifier or on any exception.
            try
            {
                if (oNotification == null)
                    return false;

                List<cPathItem> _oPathCollection = oNotification.NotifierInstallLocation;
                bool _bIsIconExists = false;
                // Inputs true if we need to check all the notifiers.
                bool _bCheckAllPath = oNotification.CheckAllPath;
                // Only true is ever added, so the count equals the number of matching locations;
                // locations of any other type never count.
                List<bool> _bPathsFound = new System.Collections.Generic.List<bool>();
              
                _oPathCollection.ForEach(delegate(cPathItem __oPath)
                {
                    switch (__oPath.eLocType)
                    {
                        case UpgradeConstants.GeneralConstants.eUpgradeLocationType.ChildDirectory:
                            // Child-directory entries rely on the precomputed bFileExists flag
                            // rather than touching the disk here.
                            if (__oPath.bFileExists)
                                _bPathsFound.Add(true);
                            break;

                        case UpgradeConstants.GeneralConstants.eUpgradeLocationType.RegistrySubKeyCount:
                            if(Utils.IsChildRegistryKeyExists(
                                __oPath.sPath,__oPath.oRegistryKey,_bCheckAllPath))
                                _bPathsFound.Add(true);
                            break;

                        case UpgradeConstants.GeneralConstants.eUpgradeLocationType.Registry:
                            string _sRegValue = (string)Utils.GetRegistry<string>(__oPath.sPath, __oPath.sParam2, __oPath.oRegistryKey);
                            
                            if (!string.IsNullOrEmpty(_sRegValue))
                            {
                                // The registry value is read as a path and its file name, without
                                // extension, is compared case-insensitively; for example a value
                                // ending in "\App.exe" matches an sParam1 of "app".
                                if (Path.GetFileNameWithoutExtension(_sRegValue.ToLower()) == __oPath.sParam1.ToLower())
                                    _bPathsFound.Add(true);
                            }
                            break;
                        case UpgradeConstants.GeneralConstants.eUpgradeLocationType.RegistryKey:
                            // For a registry key location, any non-null value counts as a match,
                            // whatever its content.
                            object value = Utils.GetRegistry<object>
                                (__oPath.sPath, __oPath.sParam1, __oPath.oRegistryKey);
                            if ((value!=null))
                            {
                                _bPathsFound.Add(true);
                            }
                            break;
                        default:
                            break;
                        
                    }
                });

                // With CheckAllPath the result is true unless every location matched; for example
                // 2 of 3 gives true. Without it the result is true only when none matched.
                if (_bCheckAllPath)
                    _bIsIconExists = !(_bPathsFound.Count == _oPathCollection.Count);
                else
                    _bIsIconExists = _bPathsFound.Count <= 0;
               
                _bPathsFound = null;
                _oPathCollection = null;
                return _bIsIconExists;
            }
            catch (Exception _exp)
            {
                GlobalObjects.AppLogger.LogException(LOG_WRITER_NAME,_exp);
            }
            return false;
        }

        /// <summary>
        ///     Show Screen According to Activation Status
        /// </summary>
        public void SetScreenAccordingToActivationStatus()
        {
            try
            {
                // The activation-status screen logic is routed through the UI dispatcher so it can
                // be called from any thread.
                cUIThread.UIThread(Application.Current.Dispatcher, ShowAccordingToRegStatus__);
            }
            catch (Exception _exp)
            {
                GlobalObjects.AppLogger.LogException(LOG_WRITER_NAME, _exp);
            }
        }

        /// <summary>
        /// Method to close the application.
        /// </summary>
        /// <param name="iCloseStatus">
        /// The i close status.
        /// </param>
        internal void CloseApplication(int iCloseStatus = 0)
        {
            try
            {
                // Shutdown is requested first, then Environment.Exit ends the process with the
                // same exit code.
                App.Current.Shutdown(iCloseStatus);
                System.Environment.Exit(iCloseStatus);
            }
            catch (Exception _examp)
            {
                GlobalObjects.AppLogger.LogException(
                    string.Format(LOG_WRITER_NAME),
                    _examp);
            }
        }

        #region ICOMMAND

        /// <summary>
        /// This function is used for navigating from about to overview.
        /// </summary>
        /// <param name="oCommandParameter">
        /// The o command parameter.
        /// </param>
        private void NavigateOverview(object oCommandParameter)
        {
            try
            {
                // Despite the method name, this raises the main-window CustomScan overview event
                // with no argument.
                base.OnCallMainWindowEvent(JALVEMEX.ViewModel.Utils.cEventHandler.eOverview.CustomScan, null);
            }
            catch (Exception _examp)
            {
                GlobalObjects.AppLogger.LogException(LOG_WRITER_NAME,_examp);
            }
        }

        /// <summary>
        ///     Clean Issues eScanResult.Remove Clicked handler
        /// </summary>
        /// <param name="oCommandParameter">
        /// The o command parameter.
        /// </param>
        private void Remove(object oCommandParameter)
        {
            try
            {
                // Delegates to the scan-result handler with RemoveAll, so all listed issues are
                // processed together.
                this.ScanResultOverviewClicked(JALVEMEX.ViewModel.Utils.cEventHandler.eScanResult.RemoveAll, null);
            }
            catch (Exception _exp)
            {
                GlobalObjects.AppLogger.LogException(LOG_WRITER_NAME, _exp);
            }
        }

        /// <summary>
        /// The window state changed.
        /// </summary>
        /// <param name="oCommandParameter">
        /// The o command parameter.
        /// </param>
        private void WindowStateChanged(object oCommandParameter)
        {
            try
            {
                // Maximized switches to Normal, and any other state, Minimized included, switches
                // to Maximized; the app-wide copy is kept in step.
                if (this.windowState == WindowState.Maximized)
                {
                    this.windowState = WindowState.Normal;
                    App.oMainWindowState = WindowState.Normal;
                }
                else
                {
                    this.windowState = WindowState.Maximized;
                    App.oMainWindowState = WindowState.Maximized;
                }

                if (this._slideDialogControl != null)
                {
                    // An open slide dialog is repositioned so it follows the new window size.
                    cSliderUtils.UpdateContentPosition(this._slideDialogControl);
                }
            }
            catch (Exception _exp)
            {
                GlobalObjects.AppLogger.LogException(LOG_WRITER_NAME, _exp);
            }
        }

        #endregion

        #endregion
    }


}
