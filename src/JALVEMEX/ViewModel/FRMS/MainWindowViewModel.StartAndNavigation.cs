using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Principal;
using System.Windows;
using System.Windows.Media.Effects;
using Microsoft.Win32;
using BrileDor.Base;
using JALVEMEX.ViewModel.Utils;
using JALVEMEX.ViewsModel.Utils;

namespace JALVEMEX.ViewModel.FRMS
{
    public partial class MainWindowViewModel : cBaseWindowModel
    {
        #region Fields

        private const string LOG_WRITER_NAME = "MainWindowViewModel";

        /// <summary>
        /// Counts registry paths reported to UpdateStringScannerCurrentPath.
        /// </summary>
        private int cnt = 0;

        /// <summary>
        /// True for a scan started by another process (StartScanNow's IPC flag).
        /// </summary>
        private bool bIsMaintenance = false;

        /// <summary>
        /// True while the update check runs because the user asked for it (CheckForUpdate).
        /// </summary>
        private bool _isManualUpdateAndActivation = false;

        internal enum eMessageId
        {
            eAppError
        }

        /// <summary>
        /// A notice slid in over the main window, with the dialog commands it allows.
        /// </summary>
        private class cSlider
        {
            internal class cSliderScreen
            {
                internal cEnumsAll.eMainScreen Screen;
                internal enumDialogSetID[] CommandsToAllowNext;
            }
        }

        private enum enumDialogSetID
        {
            UpgradeNow
        }

        /// <summary>
        /// The help video shown in the slider over the main window; the program ships no video
        /// source, so the slider shows the control alone.
        /// </summary>
        private class cRegVideoModel : System.Windows.Controls.UserControl
        {
            internal Action cNavigationAction;

            internal cRegVideoModel()
            {
                cNavigationAction = () => Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The programs installed on the machine, read from the uninstall list before a scan.
        /// </summary>
        private static class ProductsManager
        {
            internal static List<string> LsProducts = new List<string>();

            internal static void RegisterProductsByWinRegistry(bool bIs32BitView)
            {
                using (RegistryKey oBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, bIs32BitView ? RegistryView.Registry32 : RegistryView.Default))
                using (RegistryKey oKey = oBase.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall"))
                {
                    LsProducts = oKey == null ? new List<string>() : oKey.GetSubKeyNames().Select(n => oKey.OpenSubKey(n)?.GetValue("DisplayName") as string).Where(n => !string.IsNullOrEmpty(n)).ToList();
                }
            }
        }

        /// <summary>
        /// Language keys of the messages SaveLastScanResults shows or logs.
        /// </summary>
        private static class cStringIDs
        {
            internal const string DNU_STARTSCAN_FALURE_SUBHEADER_TEXT = "DNU_STARTSCAN_FALURE_SUBHEADER_TEXT";
            internal const string DNU_DRIVER_UPDATE_SCAN_FAIL_MESSAGE = "DNU_DRIVER_UPDATE_SCAN_FAIL_MESSAGE";
            internal const string DNU_STARTSCAN_FALURE_MESSAGE = "DNU_STARTSCAN_FALURE_MESSAGE";
            internal const string TANALYTIC_CATEGORY_VIEW_MODEL = "TANALYTIC_CATEGORY_VIEW_MODEL";
        }

        /// <summary>
        /// Whether the main tab view is switching screens; a scan starts with it false.
        /// </summary>
        private static class MainViewController
        {
            internal static bool IsTabViewChanging;

            internal static void MainTabViewChanging(bool bChanging)
            {
                IsTabViewChanging = bChanging;
            }
        }

        /// <summary>
        /// The state a dialog leaves behind: a main window left disabled by a dialog counts as a
        /// pending refresh, which MainScreenOpener undoes before opening the next screen.
        /// </summary>
        private static class cAppDialogState
        {
            private static readonly Dictionary<string, bool> dictFlags = new Dictionary<string, bool>();

            internal static bool IsRefreshPending()
            {
                return !App.oMainWindowReference.IsEnabled;
            }

            internal static void SetDialogFlag(string sKey, bool bValue)
            {
                dictFlags[sKey] = bValue;
            }

            internal static void CanShowUCDliagWithBlur(bool bValue)
            {
                dictFlags["CanShowUCDliagWithBlur"] = bValue;
            }

            internal static void SetMainWindowEnabled(bool bEnabled)
            {
                App.oMainWindowReference.IsEnabled = bEnabled;
            }
        }

        #endregion

        #region Start and shutdown

        /// <summary>
        /// Logs a start without administrator rights: the first check runs before the arguments
        /// are read (bFirstCheck), the later ones for the silent starts.
        /// </summary>
        private void CheckForAdminPrivilege(bool bFirstCheck)
        {
            try
            {
                if (!new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator))
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("CheckForAdminPrivilege({0}): not elevated", bFirstCheck);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CheckForAdminPrivilege", ex);
            }
        }

        internal void ShutdownMe(cEnumsAll.ShutDownReason eReason)
        {
            CloseApplication((int)eReason);
        }

        /// <summary>
        /// The window (and the splash) is shown unless the program runs silently.
        /// </summary>
        private bool IsShowWindow()
        {
            return !GlobalObjects.SILENT_APP;
        }

        private void WindowSizeManager()
        {
            windowState = App.oMainWindowState;
        }

        private void InitializeControls()
        {
            IsVisisbleClose = true;
            IsVisibleLoader = false;
            SettingsBlurEffect = null;
        }

        /// <summary>
        /// The tray icon stays visible while the window lives in the tray.
        /// </summary>
        private void HandleIconDisplayOperations()
        {
            SetTrayIconVisible(GlobalObjects.AppMinimizedToShellTray);
        }

        /// <summary>
        /// Shows or hides the tray icon.
        /// </summary>
        private void SetTrayIconVisible(bool bVisible)
        {
            try
            {
                _trayIcon.Visible = bVisible;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("DMSqEauUXm", ex);
            }
        }

        private void RebootMyMachineSilently()
        {
            GlobalObjects.oHelper.Shutdown(cEnumsAll.eShutDownType.ForcedReboot);
        }

        private void OnCloseWindow()
        {
            SetTrayIconVisible(false);
        }

        /// <summary>
        /// Used when no interface texts were loaded: the language at nIndex of the list is made
        /// current and its texts are loaded.
        /// </summary>
        private static void SetLanguage(int nIndex)
        {
            try
            {
                GlobalObjects.GENERAL_SETTINGS.CurrentLanguage = GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings[nIndex];
                new StringLoader().GetStringsFromDb();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("SetLanguage", ex);
            }
        }

        /// <summary>
        /// Called by UtilsWindows.GoToMainWindow before the window is shown again: the window
        /// leaves the tray (CommonTask).
        /// </summary>
        internal void UnloadMainWindowViewModel()
        {
            CommonTask();
        }

        /// <summary>
        /// The uninstall feedback worker: the licence state is written where the uninstaller
        /// reads it (LicenseManager.SetDetailForUninstaller).
        /// </summary>
        private void bwUninstallationFeedbackWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                GlobalObjects.LicManager.SetDetailForUninstaller(GlobalObjects.LicManager.regDetails);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("bwUninstallationFeedbackWorker_DoWork", ex);
            }
        }

        /// <summary>
        /// The autorun worker starts the scan on the UI thread.
        /// </summary>
        private void bwAutoRunWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            cUIThread.UIThread(Application.Current.Dispatcher, () => MainScreenOpener(cEnumsAll.eMainScreen.Scan));
        }

        #endregion

        #region Navigation

        private void ProceedToSfPorcess(cEnumsAll.eMainScreen oScreen, cEventHandler.eResultChildScreen eChild, bool isInstall = false, string strPage = null)
        {
            MainScreenOpener(oScreen, eChild, false, strPage);
        }

        private void CreateProductProcessingScreen(cEnumsAll.eMainScreen oScreen, cEventHandler.eResultChildScreen eChild)
        {
            MainScreenOpener(oScreen, eChild);
        }

        /// <summary>
        /// A tray menu item: the window is shown on the chosen screen.
        /// </summary>
        private void MsgEvents_HandlerEvent(cEnumsAll.eMainScreen oScreen)
        {
            ShowMainWindow();
            MainScreenOpener(oScreen);
        }

        internal void GoToChildScreen(cEnumsAll.eMainScreen oScreen, cEventHandler.eResultChildScreen eChild, bool bIsDllInjectExceptionDialog = false, object oCommandParameter = null, bool bShowScanResults = false)
        {
            MainScreenOpener(oScreen, eChild, bIsDllInjectExceptionDialog, oCommandParameter, bShowScanResults);
        }

        /// <summary>
        /// RemoveAll (the result screen's remove button) opens the clean; other senders are routed
        /// as the screens' own requests.
        /// </summary>
        private void ScanResultOverviewClicked(object sender, EventArgs e)
        {
            if (sender is cEventHandler.eScanResult && (cEventHandler.eScanResult)sender == cEventHandler.eScanResult.RemoveAll)
            {
                MainScreenOpener(cEnumsAll.eMainScreen.Cleaning);
            }
            else
            {
                Event_MessageChanged(sender, e);
            }
        }

        private void ShowOverview()
        {
            MainScreenOpener(cEnumsAll.eMainScreen.Overview);
        }

        private void ShowRegsitryCleaner()
        {
            MainScreenOpener(cEnumsAll.eMainScreen.ScanResult, cEventHandler.eResultChildScreen.SystemSpeedup);
        }

        /// <summary>
        /// The tool box has loaded its offers.
        /// </summary>
        internal void NotifyCompletedupgrade()
        {
            IsVisibleLoader = false;
        }

        private void UIGlobalObjects_eStartScanFromNag(object oNag)
        {
            ShowMainWindow();
            MainScreenOpener(cEnumsAll.eMainScreen.Scan);
        }

        private void SetBlurEffect(bool bBlur)
        {
            SettingsBlurEffect = bBlur ? new BlurEffect() : null;
        }

        private void ShowHideSwithUserControl(bool bShow)
        {
            if (!bShow)
            {
                ChildUserControl = null;
            }
        }

        /// <summary>
        /// The offer tab follows the licence state that HandleOfferNotificationDetails found.
        /// </summary>
        private void ShowAccordingToRegStatus__()
        {
            IsTrialVersion = oOfferType != cEnumsAll.ePhoneTabStatus.ShowRegisteredStatus;
        }

        private void RefreshAfterPendingDialog()
        {
            OnPropertyChanged(nameof(ShowUserControl));
        }

        private void OpenEWin()
        {
            ShowMainWindow();
        }

        /// <summary>
        /// Before a scan: the counters the scanner callbacks add to start from zero.
        /// </summary>
        private void CreateDelegates()
        {
            _diskResultCount = 0;
            cnt = 0;
        }

        /// <summary>
        /// The level the screens show for the last scan, from its saved total.
        /// </summary>
        private void GetScanFinalLevel()
        {
            EFinalLevel = (cUIEnum.eScanCompletedlevel)LastScanSettings.TotalPercent;
        }

        /// <summary>
        /// The screens bound to the last scan details read them again.
        /// </summary>
        private void SetOTSVisibility()
        {
            OnPropertyChanged(nameof(LastScanSettings));
        }

        /// <summary>
        /// The status bar shows the saved last scan: its level and the issue count.
        /// </summary>
        private void UpdateStatusBarForLastScan()
        {
            GetScanFinalLevel();
            TotalIssueCount = Convert.ToString(LastScanSettings.TotalErrorCount);
        }

        /// <summary>
        /// Before the scan totals are saved, the outdated drivers found are logged.
        /// </summary>
        private void UpdateOemDriverCount()
        {
            GlobalObjects.AppLogger.WriteLogVerbose("Outdated drivers found: {0}", oMainScanner.Data.Count(x => x.DriverFoundItem != null && x.DriverFoundItem.IsOutdated));
        }

        /// <summary>
        /// The number of files or traces a junk or privacy result stands for (0 for others).
        /// </summary>
        private static long FoundItemCount(ScanResult oResult)
        {
            return oResult.JunkFoundItem != null ? oResult.JunkFoundItem.TotalItem : oResult.PrivacyFoundItem != null ? oResult.PrivacyFoundItem.TotalItem : 0;
        }

        /// <summary>
        /// The bytes a junk or privacy result stands for (0 for others).
        /// </summary>
        private static long FoundItemSize(ScanResult oResult)
        {
            return oResult.JunkFoundItem != null ? oResult.JunkFoundItem.FileSize : oResult.PrivacyFoundItem != null ? oResult.PrivacyFoundItem.FileSize : 0;
        }

        /// <summary>
        /// An optional update is ready: the upgrader dialog tells the user of it.
        /// </summary>
        private void NotifySliderInfo(cSlider.cSliderScreen oSlider, bool bShow)
        {
            if (bShow)
            {
                ShowUpgraderScreen();
            }
        }

        /// <summary>
        /// After an update check the check runs again on the 3-hour reminder timer.
        /// </summary>
        private void StartPolling()
        {
            P3UgiNrx4e.Enabled = true;
        }

        private void ShowMandatoryActivationPopup()
        {
            MainScreenOpener(cEnumsAll.eMainScreen.ActivateNow);
        }

        /// <summary>
        /// The nag discount is read before a nag pop-up opens.
        /// </summary>
        private void PrepareNagPopup()
        {
            App.oAPPDiscount = KJBg8db5MB.GetApplicationDiscount(KJBg8db5MB.GetTimerNagNotifier());
        }

        /// <summary>
        /// The cloud player: no address of it is among the settings, so the video is shown in
        /// the overlay as without it.
        /// </summary>
        private void LaunchInCloudVideo()
        {
            HandleOverlayVideo(true);
        }

        private void LaunchInCloudVideoHelp()
        {
            LaunchInCloudVideo();
        }

        /// <summary>
        /// The help video over the main window is shown or hidden.
        /// </summary>
        private void HandleOverlayVideo(bool bShow)
        {
            cUIThread.UIThread(Application.Current.Dispatcher, () => cSliderUtils.ShowOrHide(new cRegVideoModel(), !bShow, cSliderUtils.eDiplayMargin.ScanRunning));
        }

        #endregion

        #region Commands

        private void StopScan(object oCommandParameter)
        {
            Event_MessageChanged(cEventHandler.eScan.StopScan, null);
        }

        private void Minimize(object oCommandParameter)
        {
            windowState = WindowState.Minimized;
        }

        private void Close(object oCommandParameter)
        {
            TaskBarMenuCloseWindows();
        }

        private bool CanShowScreen(object oParameter) { return CanExecute; }
        private bool CanShowSettings(object oParameter) { return CanExecute; }
        private bool CanShowPlans(object oParameter) { return CanExecute; }
        private bool CanHideInAppSettingsOnMouseClick(object oParameter) { return CanExecute; }
        private bool CanOverViewTabCommand(object oParameter) { return CanExecute; }
        private bool CanScanTabCommand(object oParameter) { return CanExecute; }
        private bool CanStartupManagerTabCommand(object oParameter) { return CanExecute; }
        private bool CanBackupRestoreTabCommand(object oParameter) { return CanExecute; }

        /// <summary>
        /// False while a clean runs: the main window's commands are disabled until it ends.
        /// </summary>
        internal void SetIsBusyProperty(bool bCanExecute)
        {
            CanExecute = bCanExecute;
        }

        internal void EnableDisableTopMenuGrid(bool bEnable)
        {
            SetIsBusyProperty(bEnable);
        }

        #endregion

        #region Engine callbacks

        private void CB_objCleaningModel_eStopCleaning()
        {
            try
            {
                oMainScanner.ClickCancelButton();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CB_objCleaningModel_eStopCleaning", ex);
            }
        }

        /// <summary>
        /// The close that follows the close dialogs: the shields stop, then the program ends.
        /// </summary>
        internal void RemoveProtectionAndClose(bool bClose)
        {
            try
            {
                GlobalObjects.oShields.StopAllRealTimeMonitor();
                if (bClose)
                {
                    CloseApplication(0);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("RemoveProtectionAndClose", ex);
            }
        }

        private void DriverScanner_DriverInstallUntrusted(int nUpdated, int nRemaining)
        {
            GlobalObjects.AppLogger.WriteLogVerbose("DriverInstallUntrusted: updated {0}, remaining {1}", nUpdated, nRemaining);
        }

        /// <summary>
        /// A clean section started: the cleaning screen shows the reset path.
        /// </summary>
        private void RefreshCleaningProgress()
        {
            _cleaningViewModel.CurrentScanPath = _cleanProgressArgs.CurrentScanPath;
        }

        #endregion
    }
}

namespace JALVEMEX.ViewModel
{
    /// <summary>
    /// The campaign a purchase or product page is opened from.
    /// </summary>
    internal enum eAppUtmCampaignType
    {
        SC_APP_PaymentSuccessPage_JALVEMEX,
        SC_APP_OverviewPage_JALVEMEX,
        SC_APP_FreeTrialLimitReached_JALVEMEX
    }

    internal static class eAppUtmCampaignTypeExtensions
    {
        /// <summary>
        /// The campaign's name, as the page address carries it.
        /// </summary>
        internal static string ToDescription(this eAppUtmCampaignType eCampaign)
        {
            return eCampaign.ToString();
        }
    }

    /// <summary>
    /// The progress state of a manual update check, set by MainWindowViewModel (BindData,
    /// CheckUpdateAndActivation, ShowSettings).
    /// </summary>
    internal static class AppDelegator
    {
        internal static bool IsProgressHidden = true;
        internal static bool IsManual;
        internal static string sManualText;

        internal static void prgInVisible(bool bHidden)
        {
            IsProgressHidden = bHidden;
        }

        internal static void prgManual(bool bManual)
        {
            IsManual = bManual;
        }

        internal static void setManual(string sText, bool bManual)
        {
            sManualText = sText;
            IsManual = bManual;
        }
    }
}
