/*
 * Manages the ignore-list, exclusion-list and scan-schedule parts of the general settings view
 * model. Ignore-list handlers turn the one-based numbers of the chosen rows into zero-based
 * indexes. They hand those indexes to the driver scanner reached through the main window, then
 * reload the list with LoadIgnoreList and reset the check-all box. Registry and security
 * exclusions are merged into one bound collection, but deletion here removes only registry rows
 * before reloading. The schedule code reads the task scheduler's current schedule and maps its
 * trigger type onto four exclusive radio flags, seven day checkboxes, a date string and a summary
 * string. Most methods catch exceptions and log them rather than rethrowing.
 */
#region Reference
using Microsoft.Win32.TaskScheduler;
using System;
using System.Text;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Shapes;
using JALVEMEX.Model.UC;
using JALVEMEX.ViewModel.Dialogs;
using JALVEMEX.ViewModel.FRMS;
using BrileDor.Base;
using BrileDor.Settings;
using BrileDor.Utility;
using BrileDor.SecBase;
#endregion
namespace JALVEMEX.ViewModel.UC.GenSettings
{
	public partial class GeneralSettingsViewModel : cBaseWindowModel
	{
        #region View Model
        /// <summary>
        /// Asks for confirmation only when at least one row has bIsSelected equal to true; a false
        /// or null value counts as unselected, and with no selection a notice is shown instead.
        /// </summary>
        void OnIgnoreListDelete(object b)
        {
            try
            {
                if((LsIgnoreListdata.Count(k=>k.bIsSelected == true))>0)
                {
                    if (MessageDialogResult.Yes == cDialogNotifier.InformDialog
                        (StringLoader.GetString("CNF_DELETE"), StringLoader.GetString("MSG_PAYLOAD_CAPTION"),
                       MessageDialogType.YesNo, cCurrentWindow))
                    {
                        List<int> lsDeleteIndexes = new List<int>();
                        // All with a lambda that always returns true acts as a foreach over the
                        // selected rows. lnNumber is one-based, so rows numbered 2 and 5 become
                        // indexes 1 and 4.
                        LsIgnoreListdata.Where(k => k.bIsSelected == true).All(x => { lsDeleteIndexes.Add(x.lnNumber - 1); return true; });
                        RemoveIgnoreList(lsDeleteIndexes);
                        // Reloading after removal renumbers the rows so later index calculations
                        // line up with the scanner's list again.
                        LoadIgnoreList();
                        // The rows the check-all state described are gone, so the box is cleared.
                        IsIgnoreListCheckAll = false;
                    }
                }
                else
                {
                    cDialogNotifier.InformDialog(StringLoader.GetString("MSG_YOU_HAVENT_SELECTED"), StringLoader.GetString("MSG_PAYLOAD_CAPTION"),
                          MessageDialogType.OK, cCurrentWindow);
                }                
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OnIgnoreListDelete",ex);
            }
        }
        /// <summary>
        /// Unlike OnIgnoreListDelete there is no selection check: the prompt appears even when the
        /// list is empty, and then an empty index list is passed on.
        /// </summary>
        void OnIgnoreListDeleteAll(object b)
        {
            try
            {
                if (MessageDialogResult.Yes == cDialogNotifier.InformDialog
                    (StringLoader.GetString("CNF_DELETE"), StringLoader.GetString("MSG_PAYLOAD_CAPTION"),
                   MessageDialogType.YesNo, cCurrentWindow))
                {
                    
                    List<int> lsDeleteIndexes = new List<int>();                    
                    // Every row is taken regardless of bIsSelected, using the same one-based to
                    // zero-based conversion.
                    LsIgnoreListdata.All(x => { lsDeleteIndexes.Add(x.lnNumber - 1); return true; });
                    RemoveIgnoreList(lsDeleteIndexes);
                    LoadIgnoreList();
                    IsIgnoreListCheckAll = false;                   
                }
                
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OnIgnoreListDeleteAll", ex);
            }
        }

        /// <summary>
        /// The scanner is reached by casting the main window's DataContext to MainWindowViewModel.
        /// If that cast or any reference in the chain fails, the error is only logged and nothing
        /// is removed, yet callers still reload the list.
        /// </summary>
        void RemoveIgnoreList(List<int> lsIndex)
        {
            try
            {
                ((MainWindowViewModel) ((FrameworkElement) App.oMainWindowReference).DataContext).oMainScanner.oDriverScanner.
                                                                                                  RemoveDriversFromIgnoreList
                                                                                                  (lsIndex);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("RemoveIgnoreList",ex);
            }
        }

        /// <summary>
        /// Only a check-all value of true selects rows; both false and the indeterminate null
        /// deselect every non-null row.
        /// </summary>
        void OnIgnoreListCheckAll(object b)
        {
            try
            {
                foreach (var item in LsIgnoreListdata)
                {
                    if (item != null)
                        item.bIsSelected = IsIgnoreListCheckAll == true ? true : false;
                }

                // A null state is one that OnCbCheckStatus sets when not all rows are ticked.
                // Clicking it clears every row and settles the box at false, so it never stays
                // indeterminate after a click.
                if(IsIgnoreListCheckAll == null)
                    IsIgnoreListCheckAll = false;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OnIgnoreListCheckAll",ex);
            }
        }

        void OnCbCheckStatus(object b)
        {
            try
            {
                // The command parameter must be an IgnoreListDataItem; a null selection is
                // normalized to false before the rows are checked.
                if (((IgnoreListDataItem)b).bIsSelected == null)
                    ((IgnoreListDataItem) b).bIsSelected = false;
                // The check-all box becomes true only when every row is true, and null
                // (indeterminate) otherwise; this line never sets it to false. An empty list gives
                // true, since All over no items is true.
                IsIgnoreListCheckAll = LsIgnoreListdata.All(i => i.bIsSelected == true) ? true : ((bool?)(null));
			}
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OnCbCheckStatus",ex);
            }
        }

        /// <summary>
        /// The setter raises a change notification because LoadExclusionList replaces the whole
        /// collection rather than editing it, so bindings must pick up the new instance.
        /// </summary>
        public ObservableCollection<exclusionDataCombined> LsExclusiondata
        {
            get { return _LsExclusiondata; }
            set { _LsExclusiondata = value; OnPropertyChanged("LsExclusiondata"); }
        }
        public exclusionDataCombined SelectedExItem
        {
            get { return _SelectedExItem; }
            set { _SelectedExItem = value; OnPropertyChanged("SelectedExItem"); }
        }

        public void LoadExclusionList()
        {
            try
            {
                // Registry rows skip null entries, take their file type from IsFolder and keep the
                // value name in Entry; lnNumber is left at its default, unlike security rows,
                // which carry their Id.
                LsExclusiondata = new ObservableCollection<exclusionDataCombined>
                                (from ob in GlobalObjects.oRegExclusion.GetExclusionList().Where(index => index != null)

                                select new exclusionDataCombined
                                {
                                    Path = ob.GetString,
                                    ExclusionType = StringLoader.GetString("LBL_REGISTRY"),
                                    FileType = ob.IsFolder ? eFileType.FT_DIR : eFileType.FT_FILE,
                                    Entry = ob.ValueName

                                });

                // Security exclusions are mapped into the same row type. A folder entry becomes a
                // directory entry, and every other entry becomes a file entry.
                List<exclusionDataCombined> lsSecExclusion = GlobalObjects.oSecExclusion.GetSecExclusionList().Select(x => new exclusionDataCombined
                                {
                                    lnNumber = x.Id,
                                    Path = x.FullPath,
                                    ExclusionType = StringLoader.GetString("LBL_SECURITY"),
                                    FileType = x.secScanType == eSecScanType.Folders ? eFileType.FT_DIR : eFileType.FT_FILE
                                }).ToList();
                // Registry rows come first and security rows after them. Union drops any row that
                // compares equal to an earlier one under exclusionDataCombined's equality.
                LsExclusiondata = new ObservableCollection<exclusionDataCombined>(LsExclusiondata.Union(lsSecExclusion));

                // Exclusion controls are enabled only when at least one row of either kind exists.
                if (LsExclusiondata.Count > 0 && LsExclusiondata != null)
                {
                    IsEnableDisableExclusion = true;

                }
                else
                {
                    IsEnableDisableExclusion = false;
                }


            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("General Settings Exclusion", ex);
            }
        }

        void OnAddExclusion(object b)
        {
            try
            {
                // After the AddExclusion dialog call returns, the list is rebuilt so new entries
                // appear, and the selection moves back to the first item.
                cDialogNotifier.ShowDialog(eNotifierDialogName.AddExclusion,true);
                LoadExclusionList();
                SelectedIndex = 0;
                

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("General Settings-exclusion", ex);
            }
        }

        void OnDeleteExclusion(object b)
        {
            List<string> oExcludeFile = null;
            try
            {
                  oExcludeFile = new List<string>();
                  // Only selected registry rows are collected, keyed by path; selected security
                  // rows are ignored here. The type match compares the localized LBL_REGISTRY
                  // text, so it relies on LoadExclusionList using that same resource key.
                  LsExclusiondata.All(x =>
                  {
                      if (x.ExclusionType == StringLoader.GetString("LBL_REGISTRY") && x.IsSelected == true)
                          oExcludeFile.Add(x.Path);
                      return true;
                  });

                  // With no selected registry row, the "select to delete" notice is shown even if
                  // security rows are selected.
                  if (oExcludeFile.Count > 0)
                  {
                      if (MessageDialogResult.Yes == cDialogNotifier.InformDialog
                                   (StringLoader.GetString("CNF_DELETE"), StringLoader.GetString("MSG_PAYLOAD_CAPTION"),
                                  MessageDialogType.YesNo, cCurrentWindow))
                      {
                          GlobalObjects.oRegExclusion.RemoveItemfromExlcusion(oExcludeFile);
                          LoadExclusionList();
                      }
                  }
                  else
                  {
                      cDialogNotifier.InformDialog(StringLoader.GetString("MSG_SELECT_TO_DELETE"), StringLoader.GetString("MSG_PAYLOAD_CAPTION"),
                               MessageDialogType.OK, cCurrentWindow);
                  }
            }
            catch (Exception ex)
            {
                // Any failure during collection or removal is logged, and the user again sees the
                // "select to delete" notice.
                GlobalObjects.AppLogger.LogException("MSG_NO_SELCTION_ITEM_DELETE_EXCLUSION", ex);
                cDialogNotifier.InformDialog(StringLoader.GetString("MSG_SELECT_TO_DELETE"), StringLoader.GetString("MSG_PAYLOAD_CAPTION"),
                            MessageDialogType.OK, cCurrentWindow);
            }
        }

        void SetCheckBoxValues(bool bEnable = false)
        {
            cTaskScheduleSettngs oSchedule = null;
            try
            {
                oSchedule = GlobalObjects.oTaskScheduler.GetScheduleDetails();
                // dt starts at the current time, so when there is no schedule or the trigger type
                // matches no case, the date field shows now.
                DateTime dt = DateTime.Now;

                if (oSchedule != null)
                {
                    switch (oSchedule.oScheduleType)
                    {
                        case TaskTriggerType.Daily:

                            dt = oSchedule.dailyTrigger.StartBoundary;
                            // Daily and one-time triggers use no weekday selection, so every day
                            // checkbox is cleared after the radio flag is set.
                            Indailytrigtype();

                            IsCheckBoxSunday = IsCheckBoxSaturday = IsCheckBoxFriday = IsCheckBoxThursday = 
                                IsCheckBoxWednesday = IsCheckBoxTuesday = IsCheckBoxMonday = false;
                            break;
                        case TaskTriggerType.Weekly:

                            dt = oSchedule.weeklyTrigger.StartBoundary;
                            Inweeklytrigtype();


                            // Each checkbox reads one flag of the weekly trigger's day mask; for a
                            // mask of Monday|Friday only Monday and Friday end up checked.
                            DaysOfTheWeek aWeekDays = oSchedule.weeklyTrigger.DaysOfWeek;

                            IsCheckBoxMonday = aWeekDays.HasFlag(DaysOfTheWeek.Monday);
                            IsCheckBoxTuesday = aWeekDays.HasFlag(DaysOfTheWeek.Tuesday);
                            IsCheckBoxWednesday = aWeekDays.HasFlag(DaysOfTheWeek.Wednesday);
                            IsCheckBoxThursday = aWeekDays.HasFlag(DaysOfTheWeek.Thursday);
                            IsCheckBoxFriday = aWeekDays.HasFlag(DaysOfTheWeek.Friday);
                            IsCheckBoxSaturday = aWeekDays.HasFlag(DaysOfTheWeek.Saturday);
                            IsCheckBoxSunday = aWeekDays.HasFlag(DaysOfTheWeek.Sunday);
                            break;
                        case TaskTriggerType.Time:

                            dt = oSchedule.timeTrigger.StartBoundary;
                            IntimeTrigtype();

                            IsCheckBoxSunday = IsCheckBoxSaturday = IsCheckBoxFriday = IsCheckBoxThursday =
                                IsCheckBoxWednesday = IsCheckBoxTuesday = IsCheckBoxMonday = false;
                            break;
                    }
                    CurrentDateTime = System.DateTime.Now.GetDateTimeToString();
                    ScheduleString = GetScheduleString(oSchedule);
                }
                else
                {
                    // With no schedule, the None radio is selected and the summary is formatted
                    // from the NOTIFIER_THREAT_DETECTED template with the LBL_NS label.
                    RadioBtnState(null);
                    ScheduleString = string.Format(StringLoader.GetString("NOTIFIER_THREAT_DETECTED")
                        , StringLoader.GetString("LBL_NS"));
                }

                // The date text comes from the matched trigger's start boundary, or from the
                // current time.
                DateValue = dt.GetDateTimeToFormateString();
                CurrentDateTime = System.DateTime.Now.GetDateTimeToString();
            }
            catch (Exception ex) { GlobalObjects.AppLogger.LogException("SetCheckBoxValues", ex); }
            finally
            {
                oSchedule = null;
            }
        }

        /// <summary>
        /// Starts from the flags enum's own text, such as "Monday, Friday" for a two-day mask, and
        /// keeps it whenever no localized name is found.
        /// </summary>
        public string GetWeekDaysLocalString(DaysOfTheWeek oDaysofWeek)
        {
            string result = oDaysofWeek.ToString();
            try
            {
                // A full week is shown with the LBL_EVERYWEEKFROM template, which is filled with
                // all seven short day labels.
                if (oDaysofWeek == DaysOfTheWeek.AllDays)
                {
                    result = string.Format(StringLoader.GetString("LBL_EVERYWEEKFROM"), StringLoader.GetString("LBL_MON"),
                          StringLoader.GetString("LBL_TUE"), StringLoader.GetString("LBL_WED"), StringLoader.GetString("LBL_THU")
                         , StringLoader.GetString("LBL_FRI"), StringLoader.GetString("LBL_SAT"), StringLoader.GetString("LBL_SUN")
                          );
                }
                else
                {
                    List<string> Items = new List<string>();
                    // Each enum name is trimmed and upper-cased into a key, so "Monday" looks up
                    // LBL_DAY_MONDAY; only non-blank lookups are kept, and the results are joined
                    // with commas and no spaces.
                    result.Split(',').All(y => { if (!string.IsNullOrWhiteSpace(StringLoader.GetString("LBL_DAY_" + y.Trim().ToUpper()))) Items.Add(StringLoader.GetString("LBL_DAY_" + y.Trim().ToUpper())); return true; });
                    if (Items.Count > 0)
                        result = string.Join(",",Items.ToArray());
                }
            }
            catch (Exception ex) { GlobalObjects.AppLogger.LogException("GetWeekDaysLocalString", ex); }
            return result;
        }

        /// <summary>
        /// Passing true enables the seven day checkboxes but keeps their current ticks; passing
        /// false both unticks and disables them.
        /// </summary>
        void SetCheckBoxCheckAndEnable(bool IsCheck)
        {
            if (!IsCheck)
            {
                IsCheckBoxMonday = IsCheckBoxTuesday = IsCheckBoxWednesday = IsCheckBoxThursday = IsCheckBoxFriday = IsCheckBoxSaturday = IsCheckBoxSunday = IsCheck;
            }
            IsCheckBoxMondayEnable = IsCheckBoxTuesdayEnable = IsCheckBoxWednesdayEnable = IsCheckBoxThursdayEnable = IsCheckBoxFridayEnable = IsCheckBoxSaturdayEnable = IsCheckBoxSundayEnable = IsCheck;
        }

        /// <summary>
        /// Extends SetCheckBoxCheckAndEnable by also enabling or disabling the date and time inputs
        /// with the same flag.
        /// </summary>
        void SetDateTimeEnbale(bool bEnable)
        {
            SetCheckBoxCheckAndEnable(bEnable);

            IsDateEnable = IsTimeEnable = bEnable;
        }

        /// <summary>
        /// Each of the four radio setters first clears the other three flags and then sets its own,
        /// so exactly one schedule option is true afterwards. This one selects run-once, which
        /// SetCheckBoxValues uses for a time trigger.
        /// </summary>
        private void IntimeTrigtype(object b= null)
        {
            try
            {
                IsRadioButtonWeekly = false;
                IsRadioButtonNon = false;
                IsRadioButtonDaily = false;
                IsRadioButtonRunOnce = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("IntimeTrigtype", ex);
            }
        }
        private void Indailytrigtype(object b= null)
        {
            try
            {
                IsRadioButtonRunOnce = false;
                IsRadioButtonWeekly = false;
                IsRadioButtonNon = false;

                IsRadioButtonDaily = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Indailytrigtype", ex);
            }
        }

        private void Inweeklytrigtype(object b= null)
        {
            try
            {
                IsRadioButtonRunOnce = false;
                IsRadioButtonDaily = false;
                IsRadioButtonNon = false;

                IsRadioButtonWeekly = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Inweeklytrigtype", ex);
            }
        }

        /// <summary>
        /// Selects the None option, which SetCheckBoxValues uses when the scheduler returns no
        /// schedule.
        /// </summary>
        private void RadioBtnState(object b = null)
        {
            try
            {
                IsRadioButtonRunOnce = false;
                IsRadioButtonDaily = false;
                IsRadioButtonWeekly = false;

                IsRadioButtonNon = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("RadioBtnState", ex);
            }
        }
        #endregion
    }


}
