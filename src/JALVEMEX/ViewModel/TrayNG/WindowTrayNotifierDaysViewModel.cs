/*
 * Backs a tray notification that shows how many license days remain and closes after a fixed time.
 * The constructor reads DaysRemaining, builds the display text and starts a Windows Forms timer.
 * On its first tick, the timer unhooks itself, stops and calls GlobalObjects.ClosingApplication.
 * Accept records the nag source and hands the window to the base class's BuyNowCommand.
 */
using System;
using System.Windows;
using System.Windows.Input;

using BrileDor.Base;
using JALVEMEX.ViewModel.Utils;

namespace JALVEMEX.ViewModel.TrayNG
{
    public class WindowTrayNotifierDaysViewModel : cBaseNotifierModel
    {
        /// <summary>
        /// A Windows Forms timer raises Tick through the message loop of the thread that created
        /// it.
        /// </summary>
        private System.Windows.Forms.Timer tmrClose;

        string _sDayCount = "";
        public string DayCount
        {
            get
            {
                return _sDayCount;
            }
            set
            {
                _sDayCount = value;
                OnPropertyChanged("DayCount");
            }
        }

        string _sLicenseExpireText = "";
        public string LicenseExpireText
        {
            get
            {
                return _sLicenseExpireText;
            }
            set
            {
                _sLicenseExpireText = value;
                OnPropertyChanged("LicenseExpireText");
            }
        }

        public WindowTrayNotifierDaysViewModel()
        {
            try
            {
                // The day count is stored as text, so 5 becomes "5", and that text is placed into
                // the txtTrayDays format. If any step throws, the later steps are skipped, so the
                // closing timer may never start.
                DayCount = GlobalObjects.LicManager.regDetails.DaysRemaining.ToString();
                LicenseExpireText = string.Format(StringLoader.GetString("txtTrayDays"), DayCount);
                SetClosingTimer();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowTrayNotifierDaysViewModel() {Constructor}", ex);
            }
        }

        private void SetClosingTimer()
        {
            try
            {
                // Any earlier timer is unhooked and stopped before it is replaced. This keeps a
                // second call from leaving two timers that each close the app.
                if (tmrClose != null)
                {
                    tmrClose.Tick -= tmrClose_Tick;
                    tmrClose.Stop();
                }

                tmrClose = new System.Windows.Forms.Timer();
                // TRAY_NAG_CLOSE_TIME is used as the timer interval, which Windows Forms measures
                // in milliseconds.
                tmrClose.Interval = GlobalObjects.TRAY_NAG_CLOSE_TIME;
                tmrClose.Tick += tmrClose_Tick;
                tmrClose.Start();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("SetClosingTimer()", ex);
            }
        }

        void tmrClose_Tick(object sender, EventArgs e)
        {
            try
            {
                // A Windows Forms timer repeats, so stopping and unhooking it here makes the tick
                // fire only once, and ClosingApplication runs a single time.
                if (tmrClose != null)
                {
                    tmrClose.Tick -= tmrClose_Tick;
                    tmrClose.Stop();
                }

                GlobalObjects.ClosingApplication("WindowTrayNotifierViewModel()");
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("tmrClose_Tick()", ex);
            }
        }

        public ICommand AcceptCommand
        {
            get
            {
                return new DelegateCommand(Accept);
            }
        }

        private void Accept(Object oWindow)
        {
            try
            {
                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_TrayNotifierDayRemainingNag;
                // The nag source is set first, and then the purchase flow runs through the base
                // class's command with the same window parameter.
                base.BuyNowCommand.Execute(oWindow);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Accept()", ex);
            }
        }

        internal void Initialize()
        {
        }
    }
}
