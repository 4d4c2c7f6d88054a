/*
 * Counts down from 59 minutes 59 seconds once a second on a WinForms timer. Each tick reports the
 * remaining time as a string through ShowTimer, and CloseThis is raised when the count runs out.
 * StartTimer calls RestTimer first, which stops the timer, restores the full count and clears
 * bStart, and then starts it again.
 */
using System;
using System.Windows.Forms;
using BrileDor.Base;

namespace JALVEMEX.ViewModel.Utils
{
    public class cCountdownTimer
    {
        public event delShowTimer ShowTimer;
        public event delCloseThis CloseThis;

        /// <summary>
        /// Remaining time. RestTimer sets it back to 59:59.
        /// </summary>
        TimeSpan tsTimer = new TimeSpan(0, 0, 59, 59);

        System.Windows.Forms.Timer dtTimer;

        public cCountdownTimer()
        {
            dtTimer = new Timer();
            dtTimer.Interval = 1000;
            dtTimer.Tick += new EventHandler(Timer_Tick);
        }

        /// <summary>
        /// Each tick takes one second off, so from 00:59:59 the first tick reports "00:59:58". At
        /// zero or below, the handler is detached, the timer is stopped and CloseThis is raised
        /// instead of ShowTimer, so "00:00:01" is the last value shown.
        /// </summary>
        void Timer_Tick(object sender, EventArgs e)
        {
            try
            {
                tsTimer = TimeSpan.FromMilliseconds(tsTimer.TotalMilliseconds - 1000);

                if (tsTimer.TotalMilliseconds > 0)
                {
                    if (this.ShowTimer != null)
                        this.ShowTimer(tsTimer.ToString());
                }
                else
                {
                    if (dtTimer != null)
                    {
                        dtTimer.Tick -= Timer_Tick;
                        dtTimer.Stop();
                    }

                    if (CloseThis != null)
                        this.CloseThis();
                }
            }
            catch (Exception err)
            {
                // The timer is stopped before logging, so a failing tick does not repeat once a
                // second.
                try
                {
                    if (dtTimer != null)
                        dtTimer.Stop();
                }
                finally
                {
                    GlobalObjects.AppLogger.LogException("cCountdownTimer: Timer_Tick", err);
                }
            }
        }

        /// <summary>
        /// RestTimer sets bStart to false, so each call restarts the count from 59:59 and starts
        /// the timer.
        /// </summary>
        internal void StartTimer()
        {
            try
            {
                RestTimer();

                if (!bStart)
                {
                    // Recreates a missing timer with the same one-second interval and handler as
                    // the constructor.
                    if (dtTimer == null)
                    {
                        dtTimer = new Timer();
                        dtTimer.Interval = 1000;
                        dtTimer.Tick += new EventHandler(Timer_Tick);
                    }
                    dtTimer.Start();
                    bStart = true;
                }
                else
                {
                    if (dtTimer != null)
                    {
                        dtTimer.Stop();
                        bStart = false;
                    }
                }
            }
            catch (Exception enc)
            {
                GlobalObjects.AppLogger.LogException("cCountdownTimer: StartTimer", enc);
                return;
            }
        }

        internal void RestTimer()
        {
            try
            {
                if (dtTimer != null)
                    dtTimer.Stop();

                bStart = false;

                tsTimer = new TimeSpan(0, 0, 59, 59);
            }
            catch (Exception enc)
            {
                GlobalObjects.AppLogger.LogException("cCountdownTimer: RestTimer", enc);
                return;
            }
        }

        bool bStart;

        /// <summary>
        /// ShowTimer receives the remaining time as formatted by TimeSpan.ToString, for example
        /// "00:12:05". CloseThis takes no arguments.
        /// </summary>
        public delegate void delShowTimer(string sCountdownTime);
        public delegate void delCloseThis();
    }
}
