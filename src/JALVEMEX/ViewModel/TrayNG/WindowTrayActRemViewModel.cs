/*
 * Drives a tray notice that reports a successful activation, and starts a one-shot timer when it
 * is constructed. The message starts as a plain success string. Assigning a non-null Tag replaces
 * it with the order details, and BindDataNoTime replaces it with the license email and purchase
 * date. The timer stops itself on its first tick; it is a Forms timer created on the constructing
 * thread, so it needs that thread's message loop in order to tick.
 */
using Microsoft.Win32.TaskScheduler;
using System;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using JALVEMEX.ViewModel.Utils;
using BrileDor.Base;

namespace JALVEMEX.ViewModel.TrayNG
{
    public class WindowTrayActRemViewModel : cBaseNotifierModel
    {
        private System.Windows.Forms.Timer _autoCloseTimer;

        private cCdnOrderParam _Tag;
        public cCdnOrderParam Tag
        {
            get { return _Tag; }
            set
            {
                _Tag = value;
                // A null Tag skips binding and leaves the previous message; because BindData runs
                // before the Tag notification, the DisplayMsgwitInfo change is raised first.
                if (_Tag != null)
                {
                    BindData();
                }
                OnPropertyChanged("Tag");
            }
        }

        private string _DisplayMsgwitInfo;
        public string DisplayMsgwitInfo
        {
            get { return _DisplayMsgwitInfo; }
            set 
            {
                _DisplayMsgwitInfo = value;
                OnPropertyChanged("DisplayMsgwitInfo");
            }
        }

        public WindowTrayActRemViewModel()
        {
            try
            {
                // The timer starts before the message is loaded, so a failing string lookup is
                // caught without stopping a countdown that is already running.
                StartTimer();

                DisplayMsgwitInfo = StringLoader.GetString("strActivatedSuccessfullyMsgDEBACTQN");
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WinDialouge - ActivatedUCViewModel - OnShow", ex);
            }
        }

        internal void BindDataNoTime()
        {
            try
            {
                // The placeholders receive the user email first, then the purchase date in the
                // current culture's short date form.
                DisplayMsgwitInfo = string.Format(StringLoader.GetString("strActivatedNoTimeSuccessfullyMsgDEBACTQN"), GlobalObjects.LicManager.regDetails.UserEmail, GlobalObjects.LicManager.regDetails.PurchaseDate.ToShortDateString());
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WinDialouge - ActivatedUCViewModel - BindDataNoTime", ex);
            }
        }


        private void StartTimer()
        {
            try
            {
                // Any existing timer is unhooked and stopped before it is replaced, so the old
                // instance can no longer raise ticks into this handler.
                if (_autoCloseTimer != null)
                {
                    _autoCloseTimer.Tick -= OnAutoCloseTimerTick;
                    _autoCloseTimer.Stop();
                }
                _autoCloseTimer = new System.Windows.Forms.Timer();
                // The interval is in milliseconds; a Forms timer rejects values below 1, and that
                // error is logged, leaving the new timer created but not started.
                _autoCloseTimer.Interval = GlobalObjects.TRAY_NAG_CLOSE_TIME;
                _autoCloseTimer.Tick += OnAutoCloseTimerTick;
                _autoCloseTimer.Start();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WinDialouge - ActivatedUCViewModel - StartTimer", ex);
            }
        }

        private void OnAutoCloseTimerTick(object sender, EventArgs e)
        {
            try
            {
                // Unhooking and stopping on the first tick makes the timer fire only once.
                if (_autoCloseTimer != null)
                {
                    _autoCloseTimer.Tick -= OnAutoCloseTimerTick;
                    _autoCloseTimer.Stop();
                }
                Console.WriteLine("auto close timer elapsed");
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WinDialouge - ActivatedUCViewModel - oAutoCloseWindowTimer", ex);
            }
        }

        public void BindData()
        {
            try
            {
                TimeZoneInfo utcZone = TimeZoneInfo.Local;

                // OrderDate is treated as UTC and converted to the local zone, so with a zone of
                // UTC+05:30, 10:00 UTC shows as 15:30:00 in 24-hour form. A value whose Kind is
                // Local makes the conversion throw; the error is logged and the old message is
                // kept.
                DateTime oUserDateTime = TimeZoneInfo.ConvertTimeFromUtc(_Tag.OrderDate, utcZone);

                DisplayMsgwitInfo = string.Format(StringLoader.GetString("strActivatedWithDataSuccessfullyMsgDEBACTQN"), Tag.Username, oUserDateTime.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WinDialouge - ActivatedUCViewModel - BindData", ex);
            }
        }

    }
}
