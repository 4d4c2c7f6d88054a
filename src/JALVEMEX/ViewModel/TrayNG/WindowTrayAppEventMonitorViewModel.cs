/*
 * Backs a popup window that reports an application crash. StartAutopilotWithApp fills its bindable
 * text, date and icon properties from localized strings, the license state and an event-log
 * record, and each setter raises a change notice under the property's name. Three commands serve
 * the window's buttons. Accept and AcceptToUpgrade record the crash nag as the origin, close the
 * window passed as the command parameter through the application dispatcher, and then bring up the
 * main app. DontShow only persists the checkbox state and leaves the window open.
 */
using System;
using System.Text;
using System.Linq.Expressions;
using System.Windows.Input;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Security.Cryptography;

using JALVEMEX.UIClasses;
using JALVEMEX.ViewModel.Utils;

using BrileDor.Base;
using BrileDor.Utility;

using BrileDor.Shields;
using System.Security.Principal;

using JALVEMEX.ViewModel.FRMS;
using System.Windows.Media.Effects;

namespace JALVEMEX.ViewModel.TrayNG
{   
    public class WindowTrayAppEventMonitorViewModel : cBaseNotifierModel
    {
        private string _AppCrashTitle;
        /// <summary>
        /// Getter and Setter - AppCrashTitle
        /// </summary>
        public string AppCrashTitle
        {
            get { return _AppCrashTitle; }
            set
            {
                _AppCrashTitle = value;
                // The string passed here must match the property name exactly, or bindings to this
                // property stop refreshing without any error.
                OnPropertyChanged("AppCrashTitle");
            }
        }

        private string _AppTitle;
        /// <summary>
        /// Getter and Setter - AppTitle
        /// </summary>
        public string AppTitle
        {
            get { return _AppTitle; }
            set
            {
                _AppTitle = value;
                OnPropertyChanged("AppTitle");
            }
        }

        private string _AppExename;
        /// <summary>
        /// Getter and Setter - AppExename
        /// </summary>
        public string AppExename
        {
            get { return _AppExename; }
            set
            {
                _AppExename = value;
                OnPropertyChanged("AppExename");
            }
        }

        private string _AppCrashDate;
        /// <summary>
        /// Getter and Setter - AppCrashDate
        /// </summary>
        public string AppCrashDate
        {
            get { return _AppCrashDate; }
            set
            {
                _AppCrashDate = value;
                OnPropertyChanged("AppCrashDate");
            }
        }

        private string _IconBase64;
        /// <summary>
        /// Getter and Setter - IconBase64
        /// </summary>
        public string IconBase64
        {
            get { return _IconBase64; }
            set
            {
                _IconBase64 = value;
                OnPropertyChanged("IconBase64");
            }
        }

        private string _UpgradeNow;
        /// <summary>
        /// Getter and Setter - UpgradeNow
        /// </summary>
        public string UpgradeNow
        {
            get { return _UpgradeNow; }
            set
            {
                _UpgradeNow = value;
                OnPropertyChanged("UpgradeNow");
            }
        }

        private string _EventMonitorDesc;
        /// <summary>
        /// Getter and Setter - EventMonitorDesc
        /// </summary>
        public string EventMonitorDesc
        {
            get { return _EventMonitorDesc; }
            set
            {
                _EventMonitorDesc = value;
                OnPropertyChanged("EventMonitorDesc");
            }
        }

        private bool _IsDontShow;
        /// <summary>
        /// Getter and Setter - IsDontShow
        /// </summary>
        public bool IsDontShow
        {
            get { return _IsDontShow; }
            set
            {
                _IsDontShow = value;
                OnPropertyChanged("IsDontShow");
            }
        }

        /// <summary>
        /// Each read of a command property builds a new DelegateCommand around the handler. Accept
        /// and AcceptToUpgrade expect the command parameter to be the Window to close.
        /// </summary>
        public ICommand AcceptCommand
        {
            get
            {
                return new DelegateCommand(Accept);
            }
        }
        public ICommand AcceptToUpgradeCommand
        {
            get
            {
                return new DelegateCommand(AcceptToUpgrade);
            }
        }
        public ICommand DontShowCommand
        {
            get
            {
                return new DelegateCommand(DontShow);
            }
        }

        void Accept(object b)
        {
            try
            {
                // The origin is recorded first, so it is in place even if a later step throws and
                // is logged.
                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_AppCrashNag;
                // CloseWindow logs rather than throws when b is not a Window, so ShowAppFromNags
                // still runs.
                CloseWindow(b);
                // Unlike AcceptToUpgrade, this passes the boxed result of IsOpenBuyNowWithTrialNag
                // as the second argument.
                UIGlobalObjects.ShowAppFromNags(cEnumsAll.eMainScreen.Overview, (object)GlobalObjects.IsOpenBuyNowWithTrialNag());
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowAppEventMonitorViewModel-Accept", ex);
            }
        }

        void AcceptToUpgrade(object b)
        {
            try
            {
                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_AppCrashNag;
                CloseWindow(b);
                // The cast requires the main window's DataContext to be a MainWindowViewModel.
                // Otherwise an InvalidCastException is thrown and logged, and BuyNow and
                // ShowAppFromNags are skipped.
                cUIThread.UIThread(Application.Current.Dispatcher, () => { ((MainWindowViewModel)App.oMainWindowReference.DataContext).ShowMainWindow(); });
                UIGlobalObjects.BuyNow("", null, eUtmContentType.Unknown, AppPurchasePlan.None);
                UIGlobalObjects.ShowAppFromNags(cEnumsAll.eMainScreen.Overview, null);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowAppEventMonitorViewModel-AcceptToUpgrading", ex);
            }
        }

        void DontShow(object b)
        {
            try
            {
                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_AppCrashNag;
                // Both the in-memory setting and the persisted real-time value receive IsDontShow
                // unchanged.
                GlobalObjects.GENERAL_SETTINGS.AppCrashShow = IsDontShow;
                GlobalObjects.GENERAL_SETTINGS.SaveRealTimeNagSetting("AppCrashShow", IsDontShow);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowAppEventMonitorViewModel-DontShow", ex);
            }
        }

        public WindowTrayAppEventMonitorViewModel()
        {
            try
            {
                // Gives the button a label before StartAutopilotWithApp runs, which overwrites it
                // based on the license state.
                UpgradeNow = StringLoader.GetString("TRIAL_UpgradeNow");
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowAppEventMonitorViewModel", ex);
            }
        }

        /// <summary>
        /// Populates every display property from one crash record. If data is null, AppTitle is
        /// still set, but reading sAppName throws. The exception is logged and the remaining
        /// properties keep their earlier values.
        /// </summary>
        internal void StartAutopilotWithApp(cApplicationEventLogDetail data)
        {
            try
            {
                AppTitle = string.Format(StringLoader.GetString("RunThisAppOn"), GlobalObjects.oHardwareDetails.DisplayOS);
                AppCrashTitle = string.Format(StringLoader.GetString("Trial_Notify_CrashTitle"), data.sAppName);
                AppExename = string.Format(StringLoader.GetString("TrialExpire_Noitfies_LastLine"), data.sAppName);

                // The description has only two cases. An expired subscription gets its own text,
                // and every other registration state, trial or not, shares the default.
                if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.SubscriptionExpired)
                    EventMonitorDesc = StringLoader.GetString("Trial_Notify_Desc_SubsExpire");
                else
                    EventMonitorDesc = StringLoader.GetString("Trial_Notify_Desc");

                // The checks run in order, so expiry wins over the trial flag. An expired
                // subscription gets the without-protection label. Otherwise IsTrailClean true
                // gives the plain label and false gives the coupon-code label.
                if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.SubscriptionExpired)
                    UpgradeNow = StringLoader.GetString("TRIAL_UpgradeNowWithoutProtection");
                else if (GlobalObjects.LicManager.regDetails.IsTrailClean)
                    UpgradeNow = StringLoader.GetString("TRIAL_UpgradeNow");
                else
                    UpgradeNow = StringLoader.GetString("TRIAL_UpgradeNowCouponCode");

                // The date is the time of display, not a time taken from the record. The format
                // gives a two-digit day, the current culture's abbreviated month name and a
                // four-digit year.
                AppCrashDate = DateTime.Now.ToString("dd MMM yyyy");

                // A null or empty icon string falls back to a built-in default image, converted
                // through cIconExtractor so the property always holds the same kind of value.
                if (string.IsNullOrEmpty(data.sIconBase64))
                    IconBase64 = cIconExtractor.CreateIconFromImage(JALVEMEX.Properties.Resources.startup_default);
                else
                    IconBase64 = data.sIconBase64;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowAppEventMonitorViewModel-StartAutopilotWithApp", ex);
            }
        }

        /// <summary>
        /// Runs the close through the application dispatcher because a WPF Window can only be
        /// closed from the thread that owns it.
        /// </summary>
        private void CloseWindow(object b)
        {
            try
            {
                // Two catch blocks are needed because exceptions thrown inside the lambda are
                // caught in the lambda. The outer catch only sees failures in handing the work to
                // the dispatcher.
                cUIThread.UIThread
               (
                   Application.Current.Dispatcher,
                   () =>
                   {
                       try
                       {
                           // Any parameter that is not a Window leaves the window open. The thrown
                           // exception is caught and logged just below.
                           if (b is Window)
                           {
                               // oNotifierDlgResult is set before Close so that anything handling the
                               // Closed event reads Close as the result.
                               oNotifierDlgResult = eNotifierDlgResult.Close;
                               ((Window)b).Close();
                           }
                           else
                               throw new Exception("CloseCardPopup(object b) - b object is not Window!");
                       }
                       catch (Exception ex)
                       {
                           GlobalObjects.AppLogger.LogException("WindowAppEventMonitorViewModel-CloseWindow", ex);
                       }
                   }
               );
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowAppEventMonitorViewModel-CloseWindow", ex);
            }
        }
    }
}
