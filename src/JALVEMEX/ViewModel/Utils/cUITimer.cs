/*
 * Elapsed-time clock for the UI. A one-second WinForms timer reports two strings through
 * mFunction, the total time and the time since the last start. StartTimer calls RestTimer first,
 * which stops the timer and clears both totals, and then records the start moment. Every start
 * therefore counts from zero.
 */
using System;
using System.Windows.Forms;

namespace JALVEMEX.ViewModel.Utils
{
    class cUITimer
    {
        #region Properties

        DateTime mStartTime = DateTime.MinValue;
        TimeSpan mTotalTime = TimeSpan.Zero;
        /// <summary>
        /// Time carried over from before the current start. It is added to each tick's elapsed
        /// time.
        /// </summary>
        TimeSpan mCurrenTotalTime = TimeSpan.Zero;

        Timer mTimer;
        bool mbStart;

        #endregion //Properties

        #region Constructors

        public cUITimer()
        {
            //Timer intialize for used set time on UI.
            mTimer = new Timer();
            mTimer.Interval = 1000;
            mTimer.Tick += new EventHandler(Timer_Tick);
        }

        #endregion //Constructors

        #region Events

        public event delUITimer mFunction;

        #endregion //Events

        #region Functions

        public delegate void delUITimer(string sTotalTime, string sCurrentTime);

        void Timer_Tick(object sender, EventArgs e)
        {
            try
            {
                //Calculate seconds from started time.
                TimeSpan ts = DateTime.Now - mStartTime;
                // Rebuilding from Hours, Minutes and Seconds drops milliseconds and whole days.
                // For example, 1 day 2:03:04.5 elapsed becomes 02:03:04.
                ts = new TimeSpan(ts.Hours, ts.Minutes, ts.Seconds);
                // StartTimer leaves mCurrenTotalTime at zero, so the total equals ts and both
                // strings match.
                mTotalTime = ts + mCurrenTotalTime;

                if (mFunction != null)
                {
                    mFunction(mTotalTime.ToString(), ts.ToString());
                }
            }
            catch (Exception err)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("Timer_Tick", err);
            }
        }

        internal void StartTimer()
        {
            try
            {
                RestTimer();

                // RestTimer has just cleared mbStart, so this branch runs on every call.
                if (!mbStart)
                {
                    mStartTime = DateTime.Now;//Get started time.
                    mCurrenTotalTime = mTotalTime;//Rest current total time.

                    if (mTimer == null)
                    {
                        mTimer = new Timer();
                        mTimer.Interval = 1000;
                        mTimer.Tick += new EventHandler(Timer_Tick);
                    }
                    mTimer.Start();
                    mbStart = true;
                }
                else
                {
                    if (mTimer != null)
                        mTimer.Stop();

                    mbStart = false;
                }
            }
            catch (Exception enc)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("StartTimer", enc);
                return;
            }
        }

        void RestTimer()
        {
            try
            {
                if (mTimer != null)
                    mTimer.Stop();

                mbStart = false;

                //Rest current total time & total time.
                mCurrenTotalTime = TimeSpan.Zero;
                mTotalTime = TimeSpan.Zero;
            }
            catch (Exception enc)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("RestTimer", enc);
                return;
            }
        }

        #endregion //Functions
    }
}
