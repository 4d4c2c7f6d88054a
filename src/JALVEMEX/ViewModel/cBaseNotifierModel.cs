/*
 * Acts as a shared WPF view model for notifier dialogs and slider panels. The constructor loads
 * the last scan details and the logo and application-name text, and each bindable property raises
 * a change notification through the base class when set. Each command property pairs an action
 * with a Can* check that returns the same CanExecute value. Dialog actions run on the UI
 * dispatcher, store the user's choice in _NotifierDlgResult and then close the Window passed as
 * the command parameter, so the choice is in place before the close is seen. Slider actions take a
 * UserControl instead and pass it to cSliderUtils.MakePrevious.
 */
using JOVeF9ieGdOoZdieyk5M;
using JALVEMEX.UIClasses;
using JALVEMEX.ViewModel.Utils;
using JALVEMEX.ViewModel.FRMS;
using BrileDor.Settings;
using BrileDor.Base;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;
using static JALVEMEX.ViewsModel.Utils.cSliderUtils;
using JALVEMEX.ViewsModel.Utils;

namespace JALVEMEX.ViewModel
{

    /// <summary>
    /// Gets change notification and the CanExecute value from outside this class. One instance
    /// serves several dialogs and sliders, so _NotifierDlgResult holds whichever choice was
    /// recorded last.
    /// </summary>
    public class cBaseNotifierModel : BaseNotifyViewModel
    {
        // Fields...
        private bool _IsVisisbleClose;
        /// <summary>
        /// Holds the default logo text set in the constructor. It is replaced by a
        /// language-specific value only when the current language has a short name.
        /// </summary>
        private string _MoneyBackLogo;
        private string _ApplicationName;
        public eUtmContentType oUtmContentType;
        /// <summary>
        /// The action methods write this field directly rather than going through
        /// oNotifierDlgResult. It keeps the enum's default until an action records a choice, and
        /// each later action overwrites it.
        /// </summary>
        internal eNotifierDlgResult _NotifierDlgResult;

        /// <summary>
        /// The choice the user made, read by cNotificationManager after a tray window closes.
        /// </summary>
        internal eNotifierDlgResult oNotifierDlgResult { get { return _NotifierDlgResult; } set { _NotifierDlgResult = value; } }

        /// <summary>
        /// This field is public alongside the LastScanSettings property, so assigning it directly
        /// skips the change notification that the property setter raises.
        /// </summary>
        public cLastScanSettings _LastScanSettings;
        public cUIEnum.eScanCompletedlevel _EFinalLevel;
        /// <summary>
        /// Starts as true, so bindings read true until bIsImgShield is set.
        /// </summary>
        private bool _bIsImgShield = true;
        // Constructors...
        public cBaseNotifierModel()
        {
            // A failure in any step below is logged and ends the constructor early. For example,
            // if the string lookup for ApplicationName throws, that property stays null and the
            // language-specific logo step never runs.
            try
            {
                // Runs first so that LastScanSettings and EFinalLevel already hold values when the
                // text properties are set.
                LoadLastScanSettings();
                MoneyBackLogo = nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1211024094 ^ -1211002478);
                ApplicationName = StringLoader.GetString(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(259046685 ^ 259002417));
                // A null or empty short name keeps the default logo set above. Otherwise the short
                // name is lowercased before it is formatted in, so a short name of "EN" is
                // inserted as "en".
                if (!string.IsNullOrEmpty(GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.ShortNameAbv))
                {
                    MoneyBackLogo = string.Format(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1207399396 ^ -1207426726), GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.ShortNameAbv.ToLower());
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-564830737 ^ -564793301), ex);
            }
        }

        /// <summary>
        /// Reads the stored last-scan details into LastScanSettings, which raises that property's
        /// notification. When no details are returned, EFinalLevel keeps its earlier value rather
        /// than being reset.
        /// </summary>
        public void LoadLastScanSettings()
        {
            LastScanSettings = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
            if (LastScanSettings != null)
            {
                // TotalPercent is cast straight to the enum with no range check. A number with no
                // matching named member still casts without error; it just matches no named level.
                EFinalLevel = (cUIEnum.eScanCompletedlevel)LastScanSettings.TotalPercent;
            }
        }

        // Properties...
        public bool IsVisisbleClose
        {
            get => _IsVisisbleClose;
            // Raises the notification on every assignment, even when the new value equals the old
            // one. The other property setters in this class follow the same pattern.
            set
            {
                _IsVisisbleClose = value;
                OnPropertyChanged(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1302670713 ^ 1302692717));
            }
        }

        public string MoneyBackLogo
        {
            get => _MoneyBackLogo;
            set
            {
                _MoneyBackLogo = value;
                OnPropertyChanged(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(633201251 ^ 633162837));
            }
        }

        public string ApplicationName
        {
            get => _ApplicationName;
            set
            {
                _ApplicationName = value;
                OnPropertyChanged(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(2134982241 ^ 2135003189));
            }
        }

        /// <summary>
        /// Set by LoadLastScanSettings and can become null when no last-scan details exist, so
        /// bindings must tolerate a null value.
        /// </summary>
        public cLastScanSettings LastScanSettings
        {
            get => _LastScanSettings;
            set
            {
                _LastScanSettings = value;
                OnPropertyChanged(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-916910999 ^ -916872673));
            }
        }

        /// <summary>
        /// Derived from LastScanSettings.TotalPercent only inside LoadLastScanSettings. Setting
        /// LastScanSettings any other way does not recompute this value.
        /// </summary>
        public cUIEnum.eScanCompletedlevel EFinalLevel
        {
            get => _EFinalLevel;
            set
            {
                _EFinalLevel = value;
                OnPropertyChanged(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1211024094 ^ -1211001928));
            }
        }

        public bool bIsImgShield
        {
            get => _bIsImgShield;
            set
            {
                _bIsImgShield = value;
                OnPropertyChanged(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-949269468 ^ -949230960));
            }
        }

        // Commands...
        public ICommand BuyNowCommand => new DelegateCommand(BuyNow, CanBuyNow);

        /// <summary>
        /// Like BuyNowCommand above, each command getter here builds a new DelegateCommand every
        /// time it is read; none of them are stored.
        /// </summary>
        public ICommand AlreadyPurchasedCommand => new DelegateCommand(AlreadyPurchased, CanAlreadyPurchased);

        public ICommand CloseCommand => new DelegateCommand(CloseDialog, CanClose);
      
        public ICommand CancelCommand => new DelegateCommand(CancelDialog, CanCancel);
      
        public ICommand ContinueCommand => new DelegateCommand(ContinueDialog, CanContinue);
      
        public ICommand RetryCommand => new DelegateCommand(RetryDialog, CanRetry);
    
        public ICommand ShowApplicationCommand => new DelegateCommand(ShowApplication, CanShowApplication);
    
        public ICommand UninstallBuyNowCommand => new DelegateCommand(UninstallBuyNow, CanUninstallBuyNow);
    
        public ICommand UninstallCloseCommand => new DelegateCommand(UninstallClose, CanUninstallClose);

        public ICommand UninstallApplicationCommand => new DelegateCommand(UninstallApplication, CanUninstallApplication);
     
        public ICommand OpneEULACommand => new DelegateCommand(OpenEULA, CanOpenEULA);
     
        public ICommand OpnePrivacyPolicyCommand => new DelegateCommand(OpenPrivacyPolicy, CanOpenPrivacyPolicy);
       
        public ICommand OpenGenralSettingCommand => new DelegateCommand(OpenGeneralSetting, CanOpenGeneralSetting);
    
        public ICommand OpenScheduleSettingCommand => new DelegateCommand(OpenScheduleSetting, CanOpenScheduleSetting);
      
        /// <summary>
        /// Reuses the same BuyNow action as BuyNowCommand and differs only in its Can* check.
        /// </summary>
        public ICommand BuyNowSliderCommand => new DelegateCommand(BuyNow, CanBuyNowSlider);
     
        public ICommand AlreadyPurchasedSliderCommand => new DelegateCommand(AlreadyPurchasedSlider, CanAlreadyPurchasedSlider);
    
        public ICommand CloseSliderCommand => new DelegateCommand(CloseSlider, CanCloseSlider);

        public ICommand CloseApplicationCommand => new DelegateCommand(CloseApplication, CanCloseApplication);
     
        public ICommand OpenMoneyBackURLCommand => new DelegateCommand(OpenMoneyBackURL, CanOpenMoneyBackURL);

        public ICommand OpenCheckMarkSealURLCommand => new DelegateCommand(OpenCheckMarkSealURL, CanOpenCheckMarkSealURL);
     
        /// <summary>
        /// Ignores its parameter and opens the license agreement page through UIGlobalObjects.
        /// </summary>
        private void OpenEULA(object b)
        {
            try
            {
                UIGlobalObjects.OpenLicenseAgreementPage();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1697895540 ^ -1697872548), ex);
            }
        }
      
        /// <summary>
        /// Ignores its parameter. Any exception thrown while opening the page is logged and not
        /// passed on.
        /// </summary>
        private void OpenPrivacyPolicy(object b)
        {
            try
            {
                UIGlobalObjects.OpenPrivacyPolicyPage();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1634012046 ^ 1634051228), ex);
            }
        }
      
        /// <summary>
        /// Acts only when the parameter is a Window. It closes that window first, then asks the
        /// main window's view model to show the general settings. Any other parameter, including
        /// null, does nothing.
        /// </summary>
        private void OpenGeneralSetting(object b)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    if (b is Window)
                    {
                        ((Window)b).Close();
                        ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext).ShowGeneralSettings();
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(391602692 ^ 391630178), ex);
            }
        }
     
        /// <summary>
        /// Follows the same shape as OpenGeneralSetting but opens the schedule settings. The main
        /// window's DataContext must be a MainWindowViewModel for the cast to succeed.
        /// </summary>
        private void OpenScheduleSetting(object b)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    if (b is Window)
                    {
                        ((Window)b).Close();
                        ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext).ShowScheduleSettings();
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-101268441 ^ -101291117), ex);
            }
        }
    
        /// <summary>
        /// Opens the buy URL and then shuts the application down. Both calls sit in one try block,
        /// so if Process.Start throws, the shutdown step is skipped and only the exception is
        /// logged.
        /// </summary>
        private void UninstallBuyNow(object b)
        {
            try
            {
                Process.Start(GlobalObjects.GetURLBuyNow());
                UninstallApplication(null);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-348419418 ^ -348439904), ex);
            }
        }
     
        /// <summary>
        /// Ignores its parameter and goes straight to the application shutdown path.
        /// </summary>
        private void UninstallClose(object b)
        {
            try
            {
                UninstallApplication(null);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(286724021 ^ 286769131), ex);
            }
        }
    
        /// <summary>
        /// Also called from BuyNow with the third list item. A parameter that is not a Window
        /// leaves every window as it is and does not switch to the main window.
        /// </summary>
        private void ShowApplication(object b)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    if (b is Window)
                    {
                        ((Window)b).Close();
                        UtilsWindows.GoToMainWindow();
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1733321934 ^ 1733350544), ex);
            }
        }
    
        /// <summary>
        /// Ignores its parameter, which is why the callers pass null. On the dispatcher it closes
        /// the main window and then ends the application with exit code 0.
        /// </summary>
        private void UninstallApplication(object b)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    Application.Current.MainWindow.Close();
                    Application.Current.Shutdown(0);
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(988579493 << 4 ^ -1362568474), ex);
            }
        }

        /// <summary>
        /// Accepts three kinds of parameter. A List&lt;object&gt; sends its first item's text to
        /// the purchase call. An eDiscount value, or any other value including null, sends an empty
        /// string.
        /// </summary>
        internal void BuyNow(object b)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    if (b != null)
                    {
                        // An empty list makes source[0] throw. For a list of ["code", x, window],
                        // the purchase call gets "code", the thread waits two seconds, and then
                        // window is closed and the main window is shown.
                        if (b is System.Collections.Generic.List<object> source)
                        {
                            UIGlobalObjects.BuyNow(source[0].ToString(), null, eUtmContentType.Unknown, AppPurchasePlan.None);
                            // Index 2 exists only when the list has at least three items. With one
                            // or two items, only the purchase call runs.
                            if (source.Count > 2)
                            {
                                // Runs inside the dispatched delegate, so the thread running it
                                // pauses for 2000 ms before ShowApplication is called.
                                Thread.Sleep(2000);
                                ShowApplication(source[2]);
                            }
                            return;
                        }
                        // The discount value is not passed on. This branch makes the same call as
                        // the fallback below, but through a second nested dispatch.
                        if (b is eDiscount)
                        {
                            cUIThread.UIThread(Application.Current.Dispatcher, delegate
                            {
                                UIGlobalObjects.BuyNow(string.Empty, null, eUtmContentType.Unknown, AppPurchasePlan.None);
                            });
                            return;
                        }
                    }
                    UIGlobalObjects.BuyNow(string.Empty, null, eUtmContentType.Unknown, AppPurchasePlan.None);
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~-1490770128 ^ 1490807255), ex);
            }
        }
     
        /// <summary>
        /// Records AlreadyPurchased only when the parameter is a Window, then closes it. Any other
        /// parameter leaves both the stored result and the window unchanged.
        /// </summary>
        private void AlreadyPurchased(object b)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    if (b is Window obj)
                    {
                        _NotifierDlgResult = eNotifierDlgResult.AlreadyPurchased;
                        obj.Close();
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-656057135 ^ 1919794388 ^ -1433906849), ex);
            }
        }
    
        /// <summary>
        /// Records Close and then closes the window. Setting the result before Close matters
        /// because it is read once the window has closed.
        /// </summary>
        private void CloseDialog(object b)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    if (b is Window obj)
                    {
                        _NotifierDlgResult = eNotifierDlgResult.Close;
                        obj.Close();
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(1002634792 - 153244640) ^ 849353710), ex);
            }
        }
    
        /// <summary>
        /// Records Cancel under the same Window-only rule as CloseDialog.
        /// </summary>
        private void CancelDialog(object b)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    if (b is Window obj)
                    {
                        _NotifierDlgResult = eNotifierDlgResult.Cancel;
                        obj.Close();
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1069239904 ^ 1600418238 ^ 1625263668), ex);
            }
        }
     
        /// <summary>
        /// Records Continue under the same Window-only rule as CloseDialog.
        /// </summary>
        private void ContinueDialog(object b)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    if (b is Window obj)
                    {
                        _NotifierDlgResult = eNotifierDlgResult.Continue;
                        obj.Close();
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-1239071243 + -1590619217) ^ 1465314196), ex);
            }
        }
    
        /// <summary>
        /// Records Retry under the same Window-only rule as CloseDialog.
        /// </summary>
        private void RetryDialog(object b)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    if (b is Window obj)
                    {
                        _NotifierDlgResult = eNotifierDlgResult.Retry;
                        obj.Close();
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1891852647 ^ -1891881757), ex);
            }
        }
      
        /// <summary>
        /// Ignores its parameter and always passes an empty string, eDiscount.Unknown and
        /// eUtmContentType.Unknown.
        /// </summary>
        private void OpenMoneyBackURL(object b)
        {
            try
            {   
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    UIGlobalObjects.OpenMoneyBackPage(string.Empty, eDiscount.Unknown, eUtmContentType.Unknown);
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(259046685 ^ 259002275), ex);
            }
        }
     
        /// <summary>
        /// Ignores its parameter and opens the check-mark seal page on the dispatcher.
        /// </summary>
        private void OpenCheckMarkSealURL(object b)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    UIGlobalObjects.OpenCheckMarkSealPage();
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1022260287 ^ -1022281525), ex);
            }
        }
     
        /// <summary>
        /// Both branches open the ActivateNow screen on the main window's view model. Only a
        /// UserControl parameter also records AlreadyPurchased and hides the close button through
        /// IsVisisbleClose.
        /// </summary>
        private void AlreadyPurchasedSlider(object b)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    if (b is UserControl)
                    {
                        _NotifierDlgResult = eNotifierDlgResult.AlreadyPurchased;
                        ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext).MainScreenOpener(cEnumsAll.eMainScreen.ActivateNow, cEventHandler.eResultChildScreen.Overview, false, null, false);
                        IsVisisbleClose = false;
                    }
                    else
                    {
                        ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext).MainScreenOpener(cEnumsAll.eMainScreen.ActivateNow, cEventHandler.eResultChildScreen.Overview, false, null, false);
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-1239071243 + -1590619217) ^ 1465313534), ex);
            }
        }
     
        /// <summary>
        /// Acts only on a UserControl parameter. It records Close, hands the control to
        /// MakePrevious with a top-only margin, and then hides the close button.
        /// </summary>
        private void CloseSlider(object b)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    if (b is UserControl)
                    {
                        _NotifierDlgResult = eNotifierDlgResult.Close;
                        cSliderUtils.MakePrevious((UserControl)b, true, eDiplayMargin.TopMarginOnly, null, false);
                        IsVisisbleClose = false;
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1292061943 ^ 1292107089), ex);
            }
        }
      
        /// <summary>
        /// For a UserControl parameter, it records Close, hands the control back through
        /// MakePrevious with no margin, and then branches on a stored integer setting that defaults
        /// to 0.
        /// </summary>
        private void CloseApplication(object b)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    if (b is UserControl)
                    {
                        _NotifierDlgResult = eNotifierDlgResult.Close;
                        cSliderUtils.MakePrevious((UserControl)b, true, eDiplayMargin.None, null, false);
                        // Convert.ToBoolean turns 0 into false and any other integer into true. A
                        // stored value of 2 therefore shuts the application down, while 0 or a
                        // missing value calls RemoveProtectionAndClose(true).
                        if (Convert.ToBoolean(GlobalObjects.GetCommonRegValue<int>(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-656057135 ^ 1919794388 ^ -1433903977), 0)))
                        {
                            Application.Current.Shutdown();
                        }
                        else
                        {
                            ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext).RemoveProtectionAndClose(true);
                        }
                        IsVisisbleClose = false;
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-1316032697 + -1992764043) ^ 986150882), ex);
            }
        }
     
        /// <summary>
        /// Every Can* check in this class ignores its parameter and returns the same CanExecute
        /// value. That one value therefore enables or disables all of these commands together.
        /// </summary>
        private bool CanBuyNow(object b)
        {
            return CanExecute;
        }
   
        private bool CanAlreadyPurchased(object b)
        {
            return CanExecute;
        }
    
        private bool CanClose(object b)
        {
            return CanExecute;
        }
 
        private bool CanCancel(object b)
        {
            return CanExecute;
        }
   
        private bool CanContinue(object b)
        {
            return CanExecute;
        }
  
        private bool CanRetry(object b)
        {
            return CanExecute;
        }
 
        private bool CanShowApplication(object b)
        {
            return CanExecute;
        }
    
        private bool CanUninstallBuyNow(object b)
        {
            return CanExecute;
        }
  
        private bool CanUninstallClose(object b)
        {
            return CanExecute;
        }
  
        private bool CanUninstallApplication(object b)
        {
            return CanExecute;
        }
   
        private bool CanOpenEULA(object b)
        {
            return CanExecute;
        }
   
        private bool CanOpenPrivacyPolicy(object b)
        {
            return CanExecute;
        }
    
        private bool CanOpenGeneralSetting(object b)
        {
            return CanExecute;
        }
   
        private bool CanOpenScheduleSetting(object b)
        {
            return CanExecute;
        }
 
        /// <summary>
        /// Returns the same value as CanBuyNow, so BuyNowSliderCommand and BuyNowCommand are
        /// enabled in exactly the same cases.
        /// </summary>
        private bool CanBuyNowSlider(object b)
        {
            return CanExecute;
        }
    
        private bool CanAlreadyPurchasedSlider(object b)
        {
            return CanExecute;
        }
 
        private bool CanCloseSlider(object b)
        {
            return CanExecute;
        }

        /// <summary>
        /// Does not read the setting that CloseApplication checks; that value matters only once the
        /// command runs.
        /// </summary>
        private bool CanCloseApplication(object b)
        {
            return CanExecute;
        }
     
        private bool CanOpenMoneyBackURL(object b)
        {
            return CanExecute;
        }

        /// <summary>
        /// Like every check above, it does not depend on which page the command opens.
        /// </summary>
        private bool CanOpenCheckMarkSealURL(object b)
        {
            return CanExecute;
        }
    }
}
