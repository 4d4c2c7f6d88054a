/*
 * Fills and drives a post-scan summary screen, including an optional one-minute countdown to a
 * forced reboot. The constructor only creates an empty FinishModel, so InitData must run before
 * the screen shows anything: it reads the global reboot flag, starts the countdown when the flag
 * is set, and loads the last-scan figures and strings into the model. Finish and Cancel both
 * request the Overview main screen. Cancel also stops the countdown and sets the global rescan
 * flag, while RestartNow stops it and forces a reboot at once. Countdown ticks arrive on
 * thread-pool threads, share the remaining time in aTime, and hand text updates to the UI
 * dispatcher.
 */
using System;
using System.Windows.Input;
using JALVEMEX.Model.UC;
using JALVEMEX.ViewModel.UC;
using JALVEMEX.UIClasses;
using JALVEMEX.ViewModel.Utils;
using BrileDor.Base;
using System.Windows;
using System.Threading;
using System.Windows.Threading;
using BrileDor.Utility;
using JALVEMEX.UIClasses;
using System.Timers;

namespace JALVEMEX.ViewModel.UC
{
    public class FinishViewModel : cBaseWindowModel
    {
        /// <summary>
        /// Holds every text, count and flag the summary screen shows; InitData fills it and the
        /// timer ticks update its RestartTimerText.
        /// </summary>
        private FinishModel _FinishModel;
        public FinishModel oFinishModel
        {
            get { return _FinishModel; }
            set { _FinishModel = value; }
        }

        /// <summary>
        /// Creates a blank model only; all texts stay unset until InitData runs.
        /// </summary>
        public FinishViewModel()
        {
            try
            {
                oFinishModel = new FinishModel();//Reset All 
            }
            catch (Exception ex)
            {
                #region Exception Logging

                GlobalObjects.AppLogger.LogException(ConstStrings.CONST_ViewMOdel_Name,ex);

                #endregion
            }
        }

        /// <summary>
        /// Calling this again restarts the countdown from a full minute, because StartRestartTimer
        /// stops any running timer first. The timer is started before OnAssignProperties runs, so
        /// the static one-minute text set there stands until the first tick, one second later,
        /// replaces it.
        /// </summary>
        public void InitData()
        {
            try
            {
                if (GlobalObjects.ISREBOOTCLEANINGREQUIRED)
                {
                    oFinishModel.IsRestartRequired = true;
                    StartRestartTimer();
                }
                else
                {
                    oFinishModel.IsRestartRequired = false;
                }

                OnAssignProperties();

            }
            catch (Exception ex)
            {
                #region Exception Logging

                GlobalObjects.AppLogger.LogException(ConstStrings.CONST_ViewMOdel_Name, ex);

                #endregion
            }
        }

        /// <summary>
        /// Each read of the property builds a new DelegateCommand. All three commands take their
        /// enabled state from the base class's CanExecute.
        /// </summary>
        public ICommand FinishCommand
        {
            get
            {
                return new DelegateCommand(DelegateFinishCommand, CanFinishCommand);
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return new DelegateCommand(CommandCancel, CanCommandCancel);
            }
        }

        public ICommand RestartNowCommand
        {
            get
            {
                return new DelegateCommand(RestartNow, CanRestartNow);
            }
        }

        /// <summary>
        /// Stops the timer, then calls the parameterless overload, which stops it again; that
        /// second call finds myTimer null and does nothing.
        /// </summary>
        private void RestartNow(object oCommandParameter)
        {
            try
            {
                KillRestartTimer();
                RestartNow();
            }
            catch (Exception ex)
            {
                #region Exception Logging

                GlobalObjects.AppLogger.LogException(ConstStrings.CONST_ViewMOdel_Name, ex);

                #endregion
            }
        }


        #region COMMAND FUNCTION

        private bool CanFinishCommand(object parameter)
        {
            return CanExecute;
        }

        /// <summary>
        /// Unlike Cancel, this leaves the restart timer and the global rescan flag as they are.
        /// </summary>
        private void DelegateFinishCommand(object FinishCommandParameter)
        {
            try
            {
                OnCallMainWindowEvent((object)cEnumsAll.eMainScreen.Overview, null);
            }
            catch (Exception ex)
            {
                #region Exception Logging

                GlobalObjects.AppLogger.LogException(ConstStrings.CONST_ViewMOdel_Name, ex);

                #endregion
            }
        }

        private bool CanCommandCancel(object parameter)
        {
            return CanExecute;
        }

        /// <summary>
        /// The countdown is stopped before navigating, so no reboot fires after the screen is left.
        /// The rescan flag is set before the Overview screen is requested, so it is already in
        /// place when that request is made.
        /// </summary>
        private void CommandCancel(object CancelCommandParameter)
        {
            try
            {
                KillRestartTimer();
                GlobalObjects.IS_RESCAN_REQUIRED = true;
                base.OnCallMainWindowEvent((object)cEnumsAll.eMainScreen.Overview, null);
            }
            catch (Exception ex)
            {
                #region Exception Logging

                GlobalObjects.AppLogger.LogException(ConstStrings.CONST_ViewMOdel_Name, ex);

                #endregion
            }
        }

        #endregion

        #region Restart Timer

        /// <summary>
        /// Remaining countdown time. Only StartRestartTimer and the tick handler write it.
        /// </summary>
        TimeSpan aTime;
        /// <summary>
        /// The active timer, or null once stopped; the tick handler uses it to reject ticks from
        /// older timers.
        /// </summary>
        System.Timers.Timer myTimer;

        /// <summary>
        /// Stopping the previous timer first keeps two timers from counting down the same aTime.
        /// With a 1000 ms interval and the default repeating behaviour, the one-minute span takes
        /// about 60 ticks to reach zero.
        /// </summary>
        private void StartRestartTimer()
        {
            try
            {
                KillRestartTimer();
                aTime = TimeSpan.FromMinutes(1);
                myTimer = new System.Timers.Timer();
                myTimer.Elapsed += new ElapsedEventHandler(DelayTimer_TickEvent);
                myTimer.Interval = 1000;
                myTimer.Enabled = true;

            }
            catch (Exception ex)
            {
                #region Exception Logging

                GlobalObjects.AppLogger.LogException(ConstStrings.CONST_ViewMOdel_Name, ex);

                #endregion
            }
        }

        private void DelayTimer_TickEvent(object sender, EventArgs e)
        {

            try
            {
                // A tick from a timer that has already been stopped or replaced does nothing.
                if (!ReferenceEquals(sender, myTimer)) return;
                // Worked example: aTime starts at 60 s and each tick subtracts one second before
                // showing it, so the first tick shows 0 minutes and 59 seconds. The 60th tick
                // brings aTime to zero and shows 0 minutes and 0 seconds, and the 61st takes the
                // else branch and reboots, about 61 seconds after the start.
                if (aTime > TimeSpan.Zero)
                {

                    aTime = aTime.Subtract(TimeSpan.FromSeconds(1));
                    // Elapsed runs on a thread-pool thread because no SynchronizingObject is set.
                    // The model update is therefore handed to cUIThread.UIThread with the
                    // application's dispatcher instead of being set directly.
                    cUIThread.UIThread(Application.Current.Dispatcher, () =>
                        {
                            // The loaded format string receives the time phrase as its {0}
                            // argument. aTime.Minutes is the minutes component only, which is 0 on
                            // every tick of a one-minute countdown.
                            oFinishModel.RestartTimerText = string.Format(StringLoader.GetString(cEnumsAll.StringID_Result.Restart_Required_Description), string.Format("{0} minutes and {1} seconds", aTime.Minutes, aTime.Seconds));
                        });
                }
                else
                {
                    // The timer is stopped before rebooting so no further tick can run the
                    // countdown again.
                    KillRestartTimer();
                    RestartNow();
                }

            }
            catch (Exception ex)
            {
                #region Exception Logging

                GlobalObjects.AppLogger.LogException(ConstStrings.CONST_ViewMOdel_Name, ex);

                #endregion
            }
        }

        /// <summary>
        /// Repeated calls are harmless: the null check turns every call after the first into a
        /// no-op until a new timer is started.
        /// </summary>
        internal void KillRestartTimer()
        {

            try
            {
                if (myTimer != null)
                {
                    myTimer.Enabled = false;
                    // Detaches the handler before Dispose. A tick already queued on the thread
                    // pool can still run after this line, but it no longer matches myTimer and
                    // returns without counting down or calling RestartNow.
                    myTimer.Elapsed -= new ElapsedEventHandler(DelayTimer_TickEvent);
                    myTimer.Dispose();
                    // Clearing the field makes later calls no-ops and makes any late tick fail the
                    // sender check.
                    myTimer = null;
                }

            }
            catch (Exception ex)
            {
                #region Exception Logging

                GlobalObjects.AppLogger.LogException(ConstStrings.CONST_ViewMOdel_Name, ex);

                #endregion
            }
        }

        /// <summary>
        /// Shared by the RestartNow command and the end of the countdown. It stops the timer before
        /// calling ForceRebootSystem.
        /// </summary>
        private void RestartNow()
        {
            try
            {
                KillRestartTimer();
                UIGlobalObjects.ForceRebootSystem(false);
            }
            catch (Exception ex)
            {
                #region Exception Logging

                GlobalObjects.AppLogger.LogException(ConstStrings.CONST_ViewMOdel_Name, ex);

                #endregion
            }
        }

        private bool CanRestartNow(object parameter)
        {
            return CanExecute;
        }

        #endregion

        #region OnAssignProperties

        /// <summary>
        /// Reads the last-scan details once and fills every model text from them. If
        /// GetLastScanDetails returns null, the access on the Description line throws and the
        /// exception is logged. Title is then already set, but every later field keeps its previous
        /// value.
        /// </summary>
        private void OnAssignProperties()
        {
            BrileDor.Settings.cLastScanSettings ScanListItemClass = null;
            try
            {
                ScanListItemClass = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();

                oFinishModel.Title = StringLoader.GetString("Summary");

                oFinishModel.Description = string.Format("{0} was completed at {1}.", StringLoader.GetString(ConstStrings.CONST_ApplicationDisplayName), EnumExtensions.GetNullDateTimeToString(ScanListItemClass.ScanDate));
                oFinishModel.TitleHeader = StringLoader.GetString("Last Scan");
                oFinishModel.TitleHeaderDesc = StringLoader.GetString("The following changes were made to improve your PC's performance");
                oFinishModel.SectionSummary = StringLoader.GetString("The following actions performed");

                // Counts go into fixed English phrases without plural handling, so 2 gives "2
                // Update Installed".
                oFinishModel.DriverUpdateStatus = string.Format("{0} Update Installed", ScanListItemClass.UpdateDriverCount);
                oFinishModel.MalwareCleanStatus = string.Format("{0} Clean Performed", ScanListItemClass.CleanSecCount);
                oFinishModel.JunkPrivacyCleanStatus = string.Format("{0} Clean Performed", ScanListItemClass.CleanJunkPrivCount);
                oFinishModel.InvalidRegistryCleanStatus = string.Format("{0} Registry Fix", ScanListItemClass.CleanRegCount);

                // Only a count above 1 picks the "Many" string; 0 and 1 both get the "One" string,
                // for example 3 drivers gives Many and 0 gives One. The security and registry
                // texts have no such choice.
                oFinishModel.DriverUpdateText = (ScanListItemClass.UpdateDriverCount > 1) ? StringLoader.GetString(cEnumsAll.StringID_Result.Summary_Driver_Update_Many) : StringLoader.GetString(cEnumsAll.StringID_Result.Summary_Driver_Update_One);
                oFinishModel.MalwareCleanText = StringLoader.GetString(cEnumsAll.StringID_Result.Summary_Security_Clean);
                oFinishModel.JunkPrivacyCleanText = (ScanListItemClass.CleanJunkPrivCount > 1) ? StringLoader.GetString(cEnumsAll.StringID_Result.Summary_Privacy_Clean_Many) : StringLoader.GetString(cEnumsAll.StringID_Result.Summary_Privacy_Clean_One);
                oFinishModel.InvalidRegistryCleanText = StringLoader.GetString(cEnumsAll.StringID_Result.Summary_Registry_Clean);

                oFinishModel.Image = "../../Images/logo36x36.png";

                oFinishModel.Finish = StringLoader.GetString(cEnumsAll.StringID_Home.BUTTON_Finish);
                oFinishModel.Cancel = StringLoader.GetString(cEnumsAll.StringID_Result.BUTTON_Cancel);
                // Initial countdown text; the first timer tick overwrites it with the
                // minutes-and-seconds form.
                oFinishModel.RestartTimerText = string.Format(StringLoader.GetString(cEnumsAll.StringID_Result.Restart_Required_Description), "1 minute");

            }
            catch (Exception ex)
            {
                #region Exception Logging

                GlobalObjects.AppLogger.LogException(ConstStrings.CONST_ViewMOdel_Name, ex);

                #endregion
            }
            finally
            {
                ScanListItemClass = null;
            }

        }
        #endregion
    }
}
