/*
 * Dismisses the post-registration tray window on its own. The constructor starts a WinForms timer
 * whose interval is GlobalObjects.TRAY_NAG_CLOSE_TIME. The first tick detaches the handler, stops
 * the timer and closes the window through UtilsWindows.CloseOtherWindow.
 */
using System;
using System.Windows.Forms;
using BrileDor.Base;

namespace JALVEMEX.ViewModel.TrayNG
{
    public class WindowTrayPostRegViewModel : cBaseNotifierModel
    {
        #region Variable Declaration
        /// <summary>
        /// A System.Windows.Forms.Timer, so Tick is raised on the creating thread's message loop
        /// and Interval is in milliseconds.
        /// </summary>
        private Timer oTimer;
        #endregion

        #region Constructor

        /// <summary> 
        /// Constructor 
        /// </summary>
        public WindowTrayPostRegViewModel()
        {
            #region Try Catch

            try
            {
                this.InitTimer();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(cCommonAppEnum.eAppLogFlag.NAG_TRAY, ex);
            }

            #endregion //Try Catch
        }

        #endregion //Constructor

        #region Private Member Functions

        /// <summary>
        /// To Initialize Timer
        /// </summary>
        private void InitTimer()
        {
            #region Try Catch

            try
            {
                // Detaches and stops any earlier timer before replacing it, so a repeat call
                // leaves only one timer running.
                if (oTimer != null)
                {
                    oTimer.Tick -= oTimer_Tick;
                    oTimer.Stop();
                }

                oTimer = new Timer();
                oTimer.Interval = GlobalObjects.TRAY_NAG_CLOSE_TIME;
                oTimer.Tick += oTimer_Tick;
                oTimer.Start();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(cCommonAppEnum.eAppLogFlag.NAG_TRAY, ex);
            }

            #endregion //Try Catch
        }

        /// <summary>
        /// Closes the Post Registration Tray on Completion of Timer Interval
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">Event args</param>
        private void oTimer_Tick(object sender, EventArgs e)
        {
            #region Try Catch

            try
            {
                // Unhooking and stopping first makes the close happen once; a WinForms timer
                // otherwise keeps ticking every interval.
                if (oTimer != null)
                {
                    oTimer.Tick -= oTimer_Tick;
                    oTimer.Stop();
                }
                UtilsWindows.CloseOtherWindow(cStringBlock.hIiJFBta8t);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(cCommonAppEnum.eAppLogFlag.NAG_TRAY, ex);
            }

            #endregion //Try Catch
        }

        #endregion //Private Member Functions
    }
}
