/*
 * Wires the main window to the Windows notification area and to USB device arrival, and routes
 * tray actions and a few screen changes into the rest of the view model. Clicks on the tray icon
 * either open a context menu, whose choices map onto the same handlers the app bar uses, or
 * restore the main window. Balloon tips, the tooltip text and a three-frame icon animation all
 * work on the shared _trayIcon; a timer swaps its icon until StopShellTrayAnimation puts the
 * static application icon back. Device notifications registered through RegisterUSB arrive at
 * DeviceDetected, which only arms _deviceDetectTimer, and the timer's tick later checks the
 * devices the driver scanner collected and may show a popup. The remaining members start a
 * background restore point, show the trial nag and the screens it leads to, and supply the command
 * predicates and list filters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;
using JALVEMEX.Model.Common;
using JALVEMEX.UIClasses;
using JALVEMEX.ViewModel.Dialogs;
using JALVEMEX.ViewModel.UC;
using JALVEMEX.ViewModel.Utils;
using JALVEMEX.Views;
using JALVEMEX.Views.Controls;
using BrileDor;
using BrileDor.Base;
using BrileDor.Settings;
using BrileDor.Upgrader;
using BrileDor.Utility;
using System.Windows.Media;
using BrileDor.DriverEngine;
using BrileDor.Shields;
using BrileDor.StartupManager;
using JALVEMEX.Model;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using System.Management;
using System.Net.Sockets;
using System.Diagnostics.Eventing.Reader;

namespace JALVEMEX.ViewModel.FRMS
{
    public partial class MainWindowViewModel : cBaseWindowModel
    {
        #region "Event Handlers"
        private void TrayIconMouseClickHandler(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                // While the app reports itself busy, no tray menu is offered, so tray actions
                // cannot start during other work.
                if (BrileDor.Base.GlobalObjects.IsAppBusy())
                    return;

                // Only a right click opens a menu; a fresh TrayContextMenu is built on each click
                // at the cursor's current screen position.
                if (e.Button == MouseButtons.Right)
                {
                    double X = System.Windows.Forms.Control.MousePosition.X;
                    double Y = System.Windows.Forms.Control.MousePosition.Y;
                    TrayContextMenu oTrayContextMenu = new TrayContextMenu(X, Y);
                    oTrayContextMenu.eContextMenuItemClick += MenuItem_Click;
                    // Topmost, Show, Activate and Focus in this order put the menu above other
                    // windows and give it keyboard focus, so it can react when the user clicks
                    // elsewhere.
                    oTrayContextMenu.Topmost = true;
                    oTrayContextMenu.Show();
                    oTrayContextMenu.Activate();
                    oTrayContextMenu.Focus();
                }
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("Error in MyTrayIconEventHandler", ex);
            }
        }

        /// <summary>
        /// Maps each tray menu choice onto the handler the main window uses for the same action,
        /// passing null sender and arguments; unknown values do nothing, and any exception is
        /// logged, not rethrown.
        /// </summary>
        private void MenuItem_Click(eContextMenuItem eItem)
        {
            try
            {
                switch (eItem)
                {
                    case eContextMenuItem.AppName:
                        TrayIconDoubleClickHandler(null, null);
                        break;
                    case eContextMenuItem.CheckForUpdate:
                        CheckForUpdate(null);
                        break;
                    case eContextMenuItem.RunFullScan:
                        AppBarMenu_QuickScan_Click(null, null);
                        break;
                    case eContextMenuItem.StartupBoost:
                        AppBarMenu_StartupManager_Click(null, null);
                        break;
                    case eContextMenuItem.BackupRestore:
                        AppBarMenu_BackupRestore_Click(null, null);
                        break;
                    case eContextMenuItem.ChangeSettings:
                        AppBarMenu_Settings_Click(null, null);
                        break;
                    case eContextMenuItem.Support:
                        // Opens the support address through the shell, so the system's default
                        // handler for that URL takes it.
                        Process.Start(GlobalObjects.GetURLSupport());
                        break;
                    case eContextMenuItem.QuitApp:
                        AppBarMenu_CloseApp_Click(null, null);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error in TrayMenuItemClick", ex);
            }
        }

        private void TrayIconClickHandler(object sender, System.EventArgs e)
        {
            try
            {
                // Restores the main window's state first, then lets ShowMainWindow bring it
                // forward; single and double clicks take the same path.
                App.AppWindow.WinState_Show();
                ShowMainWindow();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Failed to process Tray Icon Double Click event", ex);
            }
        }

        //Purpose:      Event handler for tray icon's double click event
        //In Pramaters: Object sender, EventArgs e
        //Return Value: None
        private void TrayIconDoubleClickHandler(object sender, System.EventArgs e)
        {
            try
            {
                App.AppWindow.WinState_Show();
                ShowMainWindow();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Failed to process Tray Icon Double Click event", ex);
            }
        }

        /// <summary>
        /// Shows a balloon tip on the tray icon, passing timeout straight to ShowBalloonTip. Silent
        /// mode and the user's turn-off-notification setting both return before the icon is
        /// touched, and the balloon also depends on GlobalObjects.IsShowBallonTip.
        /// </summary>
        public void ShowShellTrayIcon(int timeout, string sTitle, string sText, ToolTipIcon oIcon, string sNotifyToolTopText = "")
        {
            try
            {
                if (GlobalObjects.SILENT_APP)
                    return;

                if (GlobalObjects.GENERAL_SETTINGS.TurnOffNotification)
                {
                    return;
                }
                if (GlobalObjects.IsShowBallonTip())
                {
                    // The icon must be visible for a balloon tip to appear, so it is shown before
                    // the balloon properties are set.
                    SetTrayIconVisible(true);
                    // An empty sNotifyToolTopText keeps whatever tooltip the icon already has.
                    if (!string.IsNullOrEmpty(sNotifyToolTopText))
                    {
                        _trayIcon.SetNotifyIconText(sNotifyToolTopText);
                    }
                    _trayIcon.BalloonTipText = sText;
                    _trayIcon.BalloonTipTitle = sTitle;
                    _trayIcon.BalloonTipIcon = oIcon;
                    _trayIcon.ShowBalloonTip(timeout);
                }
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("Failed to show shell tray icon", ex);
            }
        }

        /// <summary>
        /// Hides the main window and records in AppMinimizedToShellTray that the app now lives in
        /// the tray. Nothing happens when _trayIcon has not been created yet.
        /// </summary>
        internal void MinimizeToShellTray(bool bShowNotification = true)
        {
            try
            {
                if (_trayIcon != null)
                {
                    if (!GlobalObjects.SILENT_APP)
                    {
                        App.oMainWindowReference.Hide();
                        SetTrayIconVisible(true);
                        // The balloon goes through ShowShellTrayIcon, so its own silent and
                        // notification-setting checks still apply after the icon has been made
                        // visible here.
                        if (bShowNotification)
                        {
                            ShowShellTrayIcon(3, GlobalObjects.GetProductNameDesc(), StringLoader.GetString(Constants.Language.Message_Alert_Golfball_ClickToOpenTweakingTechnician), ToolTipIcon.Info, StringLoader.GetString(Constants.Language.Message_Appname_MinToTray));
                        }
                        GlobalObjects.AppMinimizedToShellTray = true;
                    }
                    else
                    {
                        App.oMainWindowReference.Hide();
                        // In silent mode the icon shows only when the current parameters include
                        // "/FB". With no parameters it is hidden. With parameters but no "/FB" its
                        // visibility is left as it was.
                        if (App.LOCAL_CURR_PARAMS.Count > 0)
                        {
                            if (App.LOCAL_CURR_PARAMS.Contains("/FB"))
                            {
                                SetTrayIconVisible(true);
                            }
                        }
                        else
                        {
                            SetTrayIconVisible(false);
                        }

                        GlobalObjects.AppMinimizedToShellTray = true;
                    }
                }
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("Failed to hide Northwind Labs - Windows Repair (AIO)", ex);
            }
        }

        /// <summary>
        /// Prepares the tray animation: frame counter back to 1, about 298 ms between frames, and
        /// the tick handler attached. Each call adds another subscription, so repeated calls make
        /// every tick run AnimationEvntHdlr more than once.
        /// </summary>
        public void InitializeShellTrayForAnimation()
        {
            try
            {
                _trayAnimationFrame = 1;
                _trayAnimationTimer.Interval = 298;
                _trayAnimationTimer.Elapsed += new System.Timers.ElapsedEventHandler(AnimationEvntHdlr);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Failed to Initialize Shell Tray For Animation", ex);
            }
        }

        // Animation Event Handler
        private void AnimationEvntHdlr(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // Cycles through three icons: frame 1 shows resource _2, frame 2 shows _1, frame 3
                // shows _3 and wraps back to 1. At 298 ms a step, one full cycle takes about 894
                // ms. A counter outside 1 to 3 matches no case and leaves the icon as it is.
                switch (_trayAnimationFrame)
                {
                    case 1:
                        _trayIcon.Icon = JALVEMEX.Properties.Resources._2;
                        _trayAnimationFrame = 2;
                        break;
                    case 2:
                        _trayIcon.Icon = JALVEMEX.Properties.Resources._1;
                        _trayAnimationFrame = 3;
                        break;
                    case 3:
                        _trayIcon.Icon = JALVEMEX.Properties.Resources._3;
                        _trayAnimationFrame = 1;
                        break;
                }
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("Failed to Animate Shell Tray", ex);
            }
        }

        /// <summary>
        /// Starts the tray animation with an optional tooltip. When not silent, a balloon tip
        /// carrying the same text is also requested.
        /// </summary>
        public void AnimateShellTray(string sToolTip = "")
        {
            try
            {
                // Tooltips longer than 63 characters are cut to 60 characters plus "...",
                // giving 63 in total; for example, a 70-character text becomes 60 characters
                // and an ellipsis.
                if (!string.IsNullOrEmpty(sToolTip) && sToolTip.Length > 63)
                {
                    sToolTip = sToolTip.Substring(0, 60) + "...";
                }
                if (!GlobalObjects.SILENT_APP)
                {
                    ShowShellTrayIcon(3, GlobalObjects.GetProductNameDesc(), sToolTip, ToolTipIcon.Info, "");
                }

                // Resetting the counter makes each animation start from the first frame, whatever
                // frame the last run stopped at.
                _trayAnimationFrame = 1;
                // The text here has already been shortened in every mode.
                _trayIcon.Text = sToolTip;
                SetTrayIconVisible(true);
                // Enabling the timer starts the periodic calls to AnimationEvntHdlr; the icon is
                // already visible at this point, so the first frame change can be seen.
                _trayAnimationTimer.Enabled = true;
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("Failed to Animate Shell Tray", ex);
            }
        }

        public void StopShellTrayAnimation()
        {
            try
            {
                // The timer is disabled before the icon is replaced, so the animation handler is
                // kept from swapping the restored icon out again.
                _trayAnimationTimer.Enabled = false;
                // The tooltip depends on how the window was left: the minimized-to-tray message
                // when AppMinimizedToShellTray is set, otherwise the product description.
                _trayIcon.Text = GlobalObjects.AppMinimizedToShellTray ? StringLoader.GetString(Constants.Language.Message_Appname_MinToTray) : GlobalObjects.GetProductNameDesc();
                // The static application icon is loaded at 16x16 pixels, the small-icon size of
                // the notification area.
                _trayIcon.Icon = new System.Drawing.Icon(JALVEMEX.Properties.Resources.application, new System.Drawing.Size(16, 16));
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("Failed to Stop Shell Tray Animation", ex);
            }
        }
        #endregion "Event Handlers"

        /// <summary>
        /// Starts a background restore point only when there is no record of any scan: a null or
        /// DateTime.MinValue last scan date counts as never scanned.
        /// </summary>
        private void CreateRestorePointIfNeverScanned()
        {
            BrileDor.Settings.cLastScanSettings oLastScanSettings = null;
            try
            {
                oLastScanSettings = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
                if (oLastScanSettings.ScanDate == null || oLastScanSettings.ScanDate == DateTime.MinValue)
                {
                    // RunWorkerAsync throws InvalidOperationException on a BackgroundWorker that
                    // is still running, so a worker already at work is left alone.
                    if (!_restorePointWorker.IsBusy)
                        _restorePointWorker.RunWorkerAsync();
                }

                return;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error while Creating System Restore Point", ex);
                return;
            }
            finally
            {
                // The local is cleared in finally, which runs after either return above.
                oLastScanSettings = null;
            }
        }

        #region "Private Methods"
        //Purpose:      To create System Restore Point
        private void RestorePointWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                GlobalObjects.AppLogger.WriteLogVerbose("Started to Create System Restore Point", new object[0]);
                CreateSystemRestorePoint(true);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Failed while Creating System Restore Point", ex);
            }
        }

        //Purpose:      To handle backgroundworker complete event to create Restore Point
        private void RestorePointWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Only logs completion; the outcome of the restore point is not checked here.
                GlobalObjects.AppLogger.WriteLogVerbose("Completed Create System Restore Point", new object[0]);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Failed while completing Create System Restore Point", ex);
            }
        }

        /// <summary>
        /// Passes a real-time monitor event and its item straight to the notification manager,
        /// which shows the matching popup.
        /// </summary>
        private void OnRealtimeMonitorNotify(cEnumsAll.eRealtimeMonitorType eMonitorType, object oItem)
        {
            try
            {
                UIGlobalObjects.oNotificationManager.ShowPopup(eMonitorType, oItem, true);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Failed to process member changed complete event", ex);
            }
        }

        /// <summary>
        /// Both navigation helpers bring the main window up first, then build the requested screen
        /// on its Overview child view.
        /// </summary>
        internal void NavigateToStartupBoost()
        {
            try
            {
                ShowMainWindow();
                CreateProductProcessingScreen(cEnumsAll.eMainScreen.StartupManager, cEventHandler.eResultChildScreen.Overview);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Failed to perform startup boost screen navigation", ex);
            }
        }

        internal void NavigateToBackupRestore()
        {
            try
            {
                ShowMainWindow();

                CreateProductProcessingScreen(cEnumsAll.eMainScreen.BackupRestore, cEventHandler.eResultChildScreen.Overview);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Failed to perform backup restore screen navigation", ex);
            }
        }

        /// <summary>
        /// Called for a device notification. After the busy, DeviceDetectedShow and virtual-machine
        /// checks, it only arms _deviceDetectTimer when the driver scanner confirms a connected PnP
        /// device, so the actual check and popup happen later in DeviceDetectTimer_Tick.
        /// </summary>
        public void DeviceDetected(IntPtr lParam)
        {
            try
            {
                if (GlobalObjects.IsAppBusy())
                    return;

                if (GlobalObjects.GENERAL_SETTINGS.DeviceDetectedShow)
                {
                    return;
                }
                // The virtual-machine check applies only when SkipNotifierIfVM is set; otherwise
                // devices are handled on virtual machines too.
                if (GlobalObjects.SkipNotifierIfVM)
                {
                    if (GlobalObjects.oHardwareDetails.IsVirtualMachine)
                    {
                        return;
                    }
                }

                if (oMainScanner.oDriverScanner.IsPNPDeviceConencted(lParam))
                {
                    if (!GlobalObjects.SCAN_RUNNING)
                    {
                        // Enabling happens only when the timer is idle, so a countdown already
                        // running is left as it is while further notifications arrive.
                        if (!GlobalObjects.APP_BUSY && !_deviceDetectTimer.Enabled)
                            _deviceDetectTimer.Enabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error in device detection", ex);
            }
        }

        /// <summary>
        /// Examines the USB devices collected since the last tick. When at least one is present it
        /// looks for a reportable PnP device, may show a device popup, and stops the timer. With an
        /// empty list the timer stays enabled and ticks again.
        /// </summary>
        private void DeviceDetectTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (oMainScanner.oDriverScanner._uSBDeviceInfo.Count > 0)
                {
                    string DeviceName = string.Empty;
                    string IconPath = string.Empty;
                    oMainScanner.oDriverScanner.GetAllPortableSoundDevices();
                    // CheckPnpDeviceList fills DeviceName and IconPath through ref parameters, and
                    // they go into the popup's DetectedDeviceInfo.
                    if (oMainScanner.oDriverScanner.CheckPnpDeviceList(ref DeviceName, ref IconPath))
                    {
                        if (!GlobalObjects.IsAppBusy())
                        {
                            // A registry value SHOWALLSCREENTIMER is set to 1 as a DWORD just
                            // before the device popup is shown.
                            GlobalObjects.SetCommonRegValue<int>("SHOWALLSCREENTIMER", 1, Microsoft.Win32.RegistryValueKind.DWord);
                            UIGlobalObjects.oNotificationManager.ShowPopup(cEnumsAll.eRealtimeMonitorType.DeviceDetect, new DetectedDeviceInfo() { detDeviceName = DeviceName, detDeviceIconPath = IconPath }, true);
                        }
                    }

                    _deviceDetectTimer.Enabled = false;
                }
                return;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error in device detection", ex);
                return;
            }
            finally
            {
                // The collected list is replaced with a new empty one on every tick, including the
                // empty and failing ones, so each device is considered at most once.
                oMainScanner.oDriverScanner._uSBDeviceInfo = new List<USBDeviceInfo>();
            }
        }

        /// <summary>
        /// Registers the same window handle for device notifications under six device interface
        /// GUIDs held by the driver scanner. An exception from any call is logged and skips the
        /// registrations after it.
        /// </summary>
        public void RegisterUSB(IntPtr handle)
        {
            try
            {
                oMainScanner.oDriverScanner.RegisterUsbDeviceNotification(handle, oMainScanner.oDriverScanner.GuidDevinterfaceUSBDevice);
                oMainScanner.oDriverScanner.RegisterUsbDeviceNotification(handle, oMainScanner.oDriverScanner.GuidDevinterfaceUSBDevice1);
                oMainScanner.oDriverScanner.RegisterUsbDeviceNotification(handle, oMainScanner.oDriverScanner.GuidDevinterfaceUSBDevice2);
                oMainScanner.oDriverScanner.RegisterUsbDeviceNotification(handle, oMainScanner.oDriverScanner.GuidDevinterfaceUSBDevice3);
                oMainScanner.oDriverScanner.RegisterUsbDeviceNotification(handle, oMainScanner.oDriverScanner.GuidDevinterfaceUSBDevice4);
                oMainScanner.oDriverScanner.RegisterUsbDeviceNotification(handle, oMainScanner.oDriverScanner.GuidDevinterfaceUSBDevice5);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error in register USB callback", ex);
            }
        }

        /// <summary>
        /// Opens the Finish screen, then shows every listed popup type in turn with sample data, or
        /// null for the types that take no item.
        /// </summary>
        private void ShowSampleNotifications()
        {
            try
            {
                CreateProductProcessingScreen(cEnumsAll.eMainScreen.Finish, cEventHandler.eResultChildScreen.Overview);
                UIGlobalObjects.oNotificationManager.ShowPopup(cEnumsAll.eRealtimeMonitorType.ApplicationEventLog, new cApplicationEventLogDetail()
                {
                    sAppName = "Malware Crusher_Logon",
                    sAppExePath = @"C:\Program Files\Malware Crusher\mcr.exe",
                }, false);
                UIGlobalObjects.oNotificationManager.ShowPopup(cEnumsAll.eRealtimeMonitorType.StartupItem, new cStartupItem()
                {
                    DisplayName = "Malware Crusher_Logon",
                    Company = "Northwind Labs Inc.",
                    Location = @"C:\Program Files\Malware Crusher\mcr.exe",
                }, false);
                UIGlobalObjects.oNotificationManager.ShowPopup(cEnumsAll.eRealtimeMonitorType.RecycleBinItem, new BrileDor.Shields.cRecycleBinItem()
                {
                    TotalItemCount = 500,
                    TotalItemSize = 2542154564
                }, false);

                UIGlobalObjects.oNotificationManager.ShowPopup(cNotificationManager.ePopupType.TrayNotiferDis, null, false);
                UIGlobalObjects.oNotificationManager.ShowPopup(cNotificationManager.ePopupType.TrayNotiferDiscountNew, null, false);
                UIGlobalObjects.oNotificationManager.ShowPopup(cNotificationManager.ePopupType.TrayNotifier, null, false);
                UIGlobalObjects.oNotificationManager.ShowPopup(cNotificationManager.ePopupType.TrayNotifierNew, null, false);
                UIGlobalObjects.oNotificationManager.ShowPopup(cNotificationManager.ePopupType.TrayNotifierOutdatedDriver, null, false);
                UIGlobalObjects.oNotificationManager.ShowPopup(cNotificationManager.ePopupType.TrayNotifierMalware, null, false);
                UIGlobalObjects.oNotificationManager.ShowPopup(cNotificationManager.ePopupType.TrayNotifierJunkPrivacy, null, false);
                UIGlobalObjects.oNotificationManager.ShowPopup(cNotificationManager.ePopupType.TrayNotifierInvalidRegistry, null, false);
                UIGlobalObjects.oNotificationManager.ShowPopup(cNotificationManager.ePopupType.PPINag, null, false);
                UIGlobalObjects.oNotificationManager.ShowPopup(cNotificationManager.ePopupType.CenterNotifierUpgrade, null, false);
                UIGlobalObjects.oNotificationManager.ShowPopup(cNotificationManager.ePopupType.CenterNotifierUpgradeInfo, null, false);
                UIGlobalObjects.oNotificationManager.ShowPopup(cNotificationManager.ePopupType.TrayNotifierSTPostReg, null, false);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error in Device Detection", ex);
            }
        }

        #endregion "Private Methods"

        #region "Upgrader"
        /// <summary>
        /// Languages are matched by ID, not by reference, so a separate CountryNameModel with the
        /// same ID counts as selected.
        /// </summary>
        private bool IsSelectedLanguage(JALVEMEX.Model.Common.CountryNameModel oLanguage)
        {
            return oLanguage.ID == SelectedLanguage.ID;
        }

        /// <summary>
        /// Returns true whether or not the registry update worked; an exception from the upgrade
        /// manager is only logged.
        /// </summary>
        private bool UpdateRegistryPatch(cRegPatch oRegPatch)
        {
            try
            {
                _upgradeManager.UpdateAppRegistry(oRegPatch);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Exception while update registry", ex);
            }
            return true;
        }

        /// <summary>
        /// Brings the main window up before opening the upgrader dialog with the shared
        /// _upgradeManager. The tray variant below takes the same steps.
        /// </summary>
        private void ShowUpgraderScreen()
        {
            ShowMainWindow();
            UtilsWindows.ShowUpgraderDialog(_upgradeManager);
        }

        private void ShowUpgraderScreenFromTray()
        {
            ShowMainWindow();
            UtilsWindows.ShowUpgraderDialog(_upgradeManager);
        }
        #endregion "Upgrader"

        #region "Command Methods"
        /// <summary>
        /// Every tray command predicate below returns the shared CanExecute flag, so all these
        /// commands are enabled or disabled together.
        /// </summary>
        private bool CanExecuteOpen(object parameter)
        {
            return CanExecute;
        }

        private bool CanExecuteCheckUpdate(object parameter)
        {
            return CanExecute;
        }

        private bool CanExecuteFullScan(object parameter)
        {
            return CanExecute;
        }

        private bool CanExecuteStartupBoost(object parameter)
        {
            return CanExecute;
        }

        private bool CanExecuteBackupRestore(object parameter)
        {
            return CanExecute;
        }

        private bool CanExecuteSettings(object parameter)
        {
            return CanExecute;
        }

        private bool CanExecuteSupport(object parameter)
        {
            return CanExecute;
        }

        private bool CanExecuteShutDown(object parameter)
        {
            return CanExecute;
        }

        /// <summary>
        /// Shows the trial nag modally and routes on its result: AlreadyPurchased opens
        /// ActivateNow, BuyNow opens the overview with the purchase nag, and any other result goes
        /// to error details or the plain overview.
        /// </summary>
        private void ShowTrialNag()
        {
            try
            {
                eNotifierDlgResult oDlgResult = cDialogNotifier.ShowDialog(eNotifierDialogName.TrialNag, true, null);
                if (oDlgResult == eNotifierDlgResult.AlreadyPurchased)
                {
                    CreateProductProcessingScreen(cEnumsAll.eMainScreen.ActivateNow, cEventHandler.eResultChildScreen.Overview);
                }
                else if (oDlgResult == eNotifierDlgResult.BuyNow)
                {
                    CreateProductProcessingScreen(cEnumsAll.eMainScreen.OverviewWithPurchaseNag, cEventHandler.eResultChildScreen.Overview);
                }
                else
                {
                    // The inner try logs a failure while reading the last scan or showing error
                    // details under its own message, so it does not reach the outer handler.
                    try
                    {
                        // A last scan with one or more errors leads to the error details; zero
                        // errors leads to the plain overview.
                        if (GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails().TotalErrorCount > 0)
                        {
                            // ShowErrorDetails is marshalled to the application dispatcher, and
                            // SetErrorDetails is then also called directly on the current thread.
                            cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, new Action(ShowErrorDetails));
                            _scanResultViewModel.SetErrorDetails(cEventHandler.eResultChildScreen.Overview);
                        }
                        else
                        {
                            CreateProductProcessingScreen(cEnumsAll.eMainScreen.Overview, cEventHandler.eResultChildScreen.Overview);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("Exception GenAnonReport()", ex);
                    }
                }

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Exception at PaidVersionNagDlgCloseEvntHdlr", ex);
            }
        }

        private void ShowErrorDetails()
        {
            try
            {
                // Does nothing when the scan result view model has not been created.
                if (_scanResultViewModel != null)
                {
                    _scanResultViewModel.SetErrorDetails(cEventHandler.eResultChildScreen.Overview);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error in ErrDetail", ex);
            }
        }

        private void ShowScanResult()
        {
            CreateProductProcessingScreen(cEnumsAll.eMainScreen.ScanResult, cEventHandler.eResultChildScreen.Overview);
        }

        private void UpdateRegistrationInfo()
        {
            // Any registration status other than Registered, whether unknown or expired, counts as
            // a trial version.
            IsTrialVersion = !(GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered);
            IsShowPhoneNumber = GlobalObjects.GetPhoneDisplayStatus();
            TelephoneNumber = GlobalObjects.GetPhoneNo();
            // The tooltip format from the language resources receives the phone number and the
            // support email address as its first two arguments.
            TelephoneTooltipText = string.Format(StringLoader.GetString(Constants.Language.Tooltip_Button_CallUs), GlobalObjects.GetPhoneNo(), GlobalObjects.GetURLEmail());
        }

        private bool IsLanguageSelected(JALVEMEX.Model.Common.CountryNameModel oLanguage)
        {
            return oLanguage.ID == SelectedLanguage.ID;
        }

        private void ClearCurrentScanPath()
        {
            // Setting an empty string clears the scan path shown on the scan view.
            _scanViewModel.CurrentScanPath = "";
        }

        /// <summary>
        /// True only for a result whose sub-category maps to the SystemSpeedup super section and
        /// whose Cleaned value is 0. The security variant below applies the same test with the
        /// Security section.
        /// </summary>
        private bool IsUncleanedSpeedupResult(BrileDor.Base.ScanResult oScanResult)
        {
            return oMainScanner.GetSuperCategoryfomSubCategory(oScanResult.SubCategory) == BrileDor.Base.eSuperSections.SystemSpeedup && oScanResult.Cleaned == 0;
        }

        private bool IsUncleanedSecurityResult(BrileDor.Base.ScanResult oScanResult)
        {
            return oMainScanner.GetSuperCategoryfomSubCategory(oScanResult.SubCategory) == BrileDor.Base.eSuperSections.Security && oScanResult.Cleaned == 0;
        }
        #endregion
    }
}
