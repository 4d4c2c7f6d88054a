/*
 * Handles the schedule and update/proxy parts of the general settings view. SaveSchedule turns the
 * radio-button, date, time and weekday checkbox state into one Task Scheduler trigger for the
 * monitor executable, then either registers it or deletes the existing task, and GetScheduleString
 * renders the result for ScheduleString. The proxy handlers move values between the bound
 * properties and the shared GlobalObjects.GENERAL_SETTINGS.oUpdateSettings object.
 * SaveUpdateSettings writes the flag fields into that shared object before it validates anything,
 * and each rejection path calls GetUpdateSettings before returning.
 */
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using System;
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows;
using JALVEMEX.ViewModel.Dialogs;
using BrileDor.Base;
using BrileDor.Settings;
using BrileDor.Utility;

namespace JALVEMEX.ViewModel.UC.GenSettings
{
    public partial class GeneralSettingsViewModel : cBaseWindowModel
    {
        /// <summary>
        /// Builds the trigger for whichever schedule radio button is set and registers it. When no
        /// trigger is built (the "none" option or no radio set), it takes the deletion path
        /// instead. Every outcome is reported through a dialog.
        /// </summary>
        private void SaveSchedule(object parameter)
        {
            cTaskScheduleSettngs scheduleSettings = null;
            bool isScheduled = false;
            try
            {
                // The task always launches the monitor executable with the fixed localized
                // argument string, whichever schedule type follows.
                scheduleSettings = new cTaskScheduleSettngs { FileName = GlobalObjects.GetMonitorExePath(), Args = StringLoader.GetString("strTSArgument") };
                var selectedDate = ControlExtensions.GetStringToDateTimeFormateString(DateValue);
                var selectedTime = ControlExtensions.GetStringToDateTime(CurrentDateTime);
                // Takes the calendar date from DateValue and the clock time from CurrentDateTime,
                // then merges them into one local start moment.
                var startTime = new DateTime(selectedDate.Year, selectedDate.Month, selectedDate.Day, selectedTime.Hour, selectedTime.Minute, selectedTime.Second);
                // TimeSpan.Days truncates toward zero, so this coarse check rejects only starts at
                // least a whole day in the past. For example, 25 hours ago gives Days = -1 and is
                // rejected, while 5 hours ago gives 0 and passes. The "none" option skips the
                // check because its date is never used.
                if ((startTime.Subtract(DateTime.Now).Days < 0) && (!IsRadioButtonNon))
                {
                    cDialogNotifier.InformDialog(StringLoader.GetString("strDateError"), StringLoader.GetString("strDateErrorTitle"), MessageDialogType.OK, cCurrentWindow);
                    return;
                }

                if (IsRadioButtonDaily)
                {
                    scheduleSettings.oScheduleType = TaskTriggerType.Daily;
                    // Repeats every single day from startTime. NextTaskRunDetails stores the
                    // trigger's own text description.
                    scheduleSettings.dailyTrigger = new DailyTrigger(1) { DaysInterval = 1, StartBoundary = startTime };
                    scheduleSettings.NextTaskRunDetails = scheduleSettings.dailyTrigger.ToString();
                    isScheduled = true;
                }
                else if (IsRadioButtonRunOnce)
                {
                    // Run-once needs a stricter test than the one above. Any start in the past
                    // gives a negative TotalMinutes, so the 5-hours-ago case that passed the Days
                    // check is rejected here.
                    if (startTime.Subtract(DateTime.Now).TotalMinutes < 0)
                    {
                        cDialogNotifier.InformDialog(StringLoader.GetString("strRunonceScheduleTimeError"), StringLoader.GetString("strRunonceScheduleTimeErrorTitle"), MessageDialogType.OK, cCurrentWindow);
                        return;
                    }

                    scheduleSettings.oScheduleType = TaskTriggerType.Time;
                    scheduleSettings.timeTrigger = new TimeTrigger { Enabled = true, StartBoundary = startTime };
                    scheduleSettings.NextTaskRunDetails = scheduleSettings.timeTrigger.ToString();
                    isScheduled = true;
                }
                else if (IsRadioButtonWeekly)
                {
                    // Builds a bit mask using the DaysOfTheWeek flag values, where Sunday = 1,
                    // Monday = 2 and each later day doubles up to Saturday = 64. For example,
                    // Monday plus Friday gives 2 | 32 = 34.
                    int weekDays = 0;
                    if (IsCheckBoxMonday)
                    {
                        weekDays |= 2;
                    }

                    if (IsCheckBoxTuesday)
                    {
                        weekDays |= 4;
                    }

                    if (IsCheckBoxWednesday)
                    {
                        weekDays |= 8;
                    }

                    if (IsCheckBoxThursday)
                    {
                        weekDays |= 16;
                    }

                    if (IsCheckBoxFriday)
                    {
                        weekDays |= 32;
                    }

                    if (IsCheckBoxSaturday)
                    {
                        weekDays |= 64;
                    }

                    if (IsCheckBoxSunday)
                    {
                        weekDays |= 1;
                    }

                    // A weekly schedule with no day ticked would never fire, so it is refused
                    // before anything is registered.
                    if (weekDays == 0)
                    {
                        cDialogNotifier.InformDialog(StringLoader.GetString("strWeekdaynotchecked"), StringLoader.GetString("strWeekdaynotcheckedMessage"), MessageDialogType.OK, cCurrentWindow);
                        return;
                    }

                    scheduleSettings.oScheduleType = TaskTriggerType.Weekly;
                    // The constructor's Sunday argument is overwritten by the DaysOfWeek
                    // initializer. The final days are exactly the mask, and the trigger repeats
                    // every week.
                    scheduleSettings.weeklyTrigger = new WeeklyTrigger(DaysOfTheWeek.Sunday, 1) { DaysOfWeek = (DaysOfTheWeek)(short)weekDays, StartBoundary = startTime };
                    scheduleSettings.NextTaskRunDetails = scheduleSettings.weeklyTrigger.ToString();
                    isScheduled = true;
                }
                else if (IsRadioButtonNon)
                {
                    // isScheduled stays false here, so control still reaches the deletion branch
                    // below. Choosing "none" removes any existing task.
                    ScheduleString = StringLoader.GetString("strNotSceduled");
                }
                else
                {
                    // With no radio button selected, the code also falls through to deletion.
                    isScheduled = false;
                }

                // If SetSchedule returns false, no dialog is shown and ScheduleString keeps its
                // previous text.
                if (isScheduled)
                {
                    if (GlobalObjects.oTaskScheduler.SetSchedule(scheduleSettings))
                    {
                        cDialogNotifier.InformDialog(StringLoader.GetString("strSaveSuccessful"), StringLoader.GetString("strSaveSchdule"), MessageDialogType.OK, cCurrentWindow);
                        ScheduleString = GetScheduleString(scheduleSettings);
                    }
                }
                else
                {
                    // The deletion path writes 1 as a DWord to the scheduled registry value, then
                    // removes the task by its configured name.
                    GlobalObjects.SetCommonRegValue<int>(KeyNameConstants.StrRegValueScheduled, 1, RegistryValueKind.DWord);
                    GlobalObjects.oTaskScheduler.DeleteSchedule(GlobalObjects.GetScheduleName(), false);
                    ScheduleString = StringLoader.GetString("strNotSceduled");
                    cDialogNotifier.InformDialog(StringLoader.GetString("strTaskDeleted"), StringLoader.GetString("strSaveSchdule"), MessageDialogType.OK, cCurrentWindow);
                }

                return;
            }
            catch (Exception ex)
            {
                // isScheduled is set only after a trigger is fully built. An exception before that
                // point, such as a date parse failure on the first lines, therefore shows the
                // delete-failure message rather than the save-failure one.
                if (isScheduled)
                {
                    cDialogNotifier.InformDialog(StringLoader.GetString("strSaveSchduleErr"), StringLoader.GetString("strSaveSchdules"), MessageDialogType.OK, cCurrentWindow);
                }
                else
                {
                    cDialogNotifier.InformDialog(StringLoader.GetString("strTaskDeleteedException"), StringLoader.GetString("strSaveSchdule"), MessageDialogType.OK, cCurrentWindow);
                }

                GlobalObjects.AppLogger.LogException("GeneralSettingsViewModel:SaveSchedule", ex);
                return;
            }
            finally
            {
                scheduleSettings = null;
            }
        }

        /// <summary>
        /// Performs the same registry write and task removal as the unscheduled branch of
        /// SaveSchedule. It also first resets the radio buttons through RadioBtnState(null).
        /// </summary>
        private void DeleteSchedule(object parameter)
        {
            try
            {
                RadioBtnState(null);
                ScheduleString = StringLoader.GetString("strNotSceduled");
                GlobalObjects.SetCommonRegValue<int>(KeyNameConstants.StrRegValueScheduled, 1, RegistryValueKind.DWord);
                GlobalObjects.oTaskScheduler.DeleteSchedule(GlobalObjects.GetScheduleName(), false);
                ScheduleString = StringLoader.GetString("strNotSceduled");
                cDialogNotifier.InformDialog(StringLoader.GetString("strTaskDeleted"), StringLoader.GetString("strSaveSchdule"), MessageDialogType.OK, cCurrentWindow);
            }
            catch (Exception ex)
            {
                cDialogNotifier.InformDialog(StringLoader.GetString("strSaveSchduleErr"), StringLoader.GetString("strSaveSchdule"), MessageDialogType.OK, cCurrentWindow);
                GlobalObjects.AppLogger.LogException("GeneralSettingsViewModel:DeleteSchedule", ex);
            }
        }

        /// <summary>
        /// Starts from the "not scheduled" text and returns it unchanged for any trigger type other
        /// than Daily, Time or Weekly. It also returns that text when reading the trigger throws,
        /// for example when the trigger field matching oScheduleType is null.
        /// </summary>
        private string GetScheduleString(cTaskScheduleSettngs scheduleSettings)
        {
            string scheduleText = StringLoader.GetString("strNotSceduled");
            try
            {
                switch (scheduleSettings.oScheduleType)
                {
                    case TaskTriggerType.Daily:
                        // The daily text shows only the short start time, because the date does
                        // not matter for a trigger that repeats every day.
                        scheduleText = string.Format("{0} {1} {2}", StringLoader.GetString("strRegCheckDaily"), scheduleSettings.dailyTrigger.StartBoundary.ToShortTimeString(), StringLoader.GetString("strdaysText"));
                        break;
                    case TaskTriggerType.Time:
                        // Run-once shows the full date and time in the current culture's long
                        // pattern, since the date is essential for a single run.
                        string dateTimePattern = CultureInfo.CurrentCulture.DateTimeFormat.FullDateTimePattern;
                        scheduleText = string.Format("{0} {1} {2}", StringLoader.GetString("strRegCheckRunOnce"), scheduleSettings.timeTrigger.StartBoundary.ToString(dateTimePattern), StringLoader.GetString("strdaysText"));
                        break;
                    case TaskTriggerType.Weekly:
                        string weekDaysText = string.Empty;
                        // The weekday names are produced from the flag set by
                        // GetWeekDaysLocalString and placed between the time and the trailing
                        // text.
                        weekDaysText = GetWeekDaysLocalString(scheduleSettings.weeklyTrigger.DaysOfWeek);
                        scheduleText = string.Format("{0} {1} {2} {3}", StringLoader.GetString("strRegScheCheckWeekly"), scheduleSettings.weeklyTrigger.StartBoundary.ToShortTimeString(), weekDaysText, StringLoader.GetString("strdaysText"));
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Getting SchedulerString", ex);
            }

            return scheduleText;
        }

        /// <summary>
        /// Copies the stored update settings into the bound properties. The address, port and
        /// credential fields are filled only when UseProxy is stored as true; otherwise they keep
        /// their current values.
        /// </summary>
        private void LoadProxyDetails()
        {
            try
            {
                IsCheckBoxDetectInternetSetting = GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.AutoDetectIESettings;
                IsCheckBoxProxySetting = GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.UseProxy;
                if (IsCheckBoxProxySetting)
                {
                    Proxy = GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.IPAddress;
                    Port = GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.Port.ToString();
                    UserName = GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.UserName;
                    Password = GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.Passoword;
                }

                GenSettings.iRetryDwnload = GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.FailedRetry;
                // FailedRetry is used directly as an index into LsRetryDownloadSettings. An
                // out-of-range stored value throws, the exception is logged, and
                // IsAuthenticationRequired is then never loaded.
                GenSettings.iCurrentRetrySett = GenSettings.LsRetryDownloadSettings[GenSettings.iRetryDwnload];
                IsAuthenticationRequired = GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.UseAuthenication;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GeneralSettingsViewModel:LoadProxyDetails", ex);
            }
        }

        /// <summary>
        /// Accepts only a dotted IPv4 address of exactly four parts, each from 0 to 255. The \A and
        /// \z anchors force the whole string to match.
        /// </summary>
        private bool IsValidIpAddress(string address)
        {
            bool isValid = false;
            try
            {
                Regex ipRegex = new Regex("\\A(?:(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\\.){3}(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\\z");
                // Null or empty input returns false without running the regex.
                if (string.IsNullOrEmpty(address))
                {
                    isValid = false;
                }
                else
                {
                    isValid = ipRegex.IsMatch(address, 0);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GeneralSettingsViewModel:Check V6 address", ex);
            }

            return isValid;
        }

        /// <summary>
        /// Switches to automatic detection. It blanks all four manual proxy fields and turns off
        /// manual proxy and authentication, so stale values cannot be saved with auto-detect on.
        /// </summary>
        private void OnIEProxyChecked(object parameter)
        {
            try
            {
                Proxy = Port = UserName = Password = string.Empty;
                IsEnableProxySetting = false;
                IsCheckBoxDetectInternetSetting = true;
                IsCheckBoxProxySetting = false;
                IsAuthenticationRequired = false;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GeneralSettingsViewModel:IEproxyCheckBox_Checked", ex);
            }
        }

        /// <summary>
        /// Switches to manual proxy entry. Stored values are refilled only when the saved settings
        /// already use a proxy; otherwise the fields stay as they are, which is empty if the
        /// checked handler ran before.
        /// </summary>
        private void OnIEProxyUnchecked(object parameter)
        {
            try
            {
                IsCheckBoxDetectInternetSetting = false;
                IsEnableProxySetting = true;
                IsCheckBoxProxySetting = true;
                if (GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.UseProxy)
                {
                    Proxy = GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.IPAddress;
                    Port = GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.Port.ToString();
                    UserName = GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.UserName;
                    Password = GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.Passoword;
                    GenSettings.iRetryDwnload = GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.FailedRetry;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GeneralSettingsViewModel:IEproxyCheckBox_Unchecked", ex);
            }
        }

        private void OnAuthenticationUnchecked(object parameter)
        {
            try
            {
                // Credentials are cleared only when the flag is actually off at the time of the
                // call.
                if (!IsAuthenticationRequired)
                {
                    UserName = Password = string.Empty;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GeneralSettingsViewModel:AuthenticationCheckBox_Unchecked", ex);
            }
        }

        /// <summary>
        /// AutoUpdate is given the same value as the auto-detect checkbox.
        /// </summary>
        private void SaveUpdateSettings(object parameter)
        {
            try
            {
                // These flags are written into the shared settings object before any validation,
                // so a later rejection returns with them already assigned.
                GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.AutoUpdate = IsCheckBoxDetectInternetSetting;
                GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.AutoDetectIESettings = IsCheckBoxDetectInternetSetting;
                GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.UseProxy = IsCheckBoxProxySetting;
                GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.FailedRetry = GenSettings.iRetryDwnload;
                GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.UseAuthenication = IsAuthenticationRequired;
                // Address, port and credentials are validated and stored only in manual proxy
                // mode. With the proxy off, only the flags above are saved, and the stored address
                // and port are left as they were.
                if (IsCheckBoxProxySetting)
                {
                    // When both fields are empty, the same proxy-empty message appears, but under
                    // an information title rather than an error title.
                    if (string.IsNullOrEmpty(Proxy) && string.IsNullOrEmpty(Port))
                    {
                        cDialogNotifier.InformDialog(StringLoader.GetString("strProxyemptyError"), StringLoader.GetString("strInfomation"), MessageDialogType.OK, cCurrentWindow);
                        GlobalObjects.GENERAL_SETTINGS.GetUpdateSettings();
                        return;
                    }

                    if (string.IsNullOrEmpty(Proxy))
                    {
                        cDialogNotifier.InformDialog(StringLoader.GetString("strProxyemptyError"), StringLoader.GetString("strError"), MessageDialogType.OK, cCurrentWindow);
                        GlobalObjects.GENERAL_SETTINGS.GetUpdateSettings();
                        return;
                    }

                    if (string.IsNullOrEmpty(Port))
                    {
                        cDialogNotifier.InformDialog(StringLoader.GetString("strProxyportemptyError"), StringLoader.GetString("strError"), MessageDialogType.OK, cCurrentWindow);
                        GlobalObjects.GENERAL_SETTINGS.GetUpdateSettings();
                        return;
                    }

                    int portNumber = 0;
                    // Trimming lets input such as " 8080 " parse as 8080. A failed parse leaves
                    // portNumber at 0, which the next check rejects.
                    if (int.TryParse(Port.Trim(), out portNumber))
                    {
                        // A successful parse writes the port into the shared settings at once,
                        // before the address checks that can still reject the save.
                        GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.Port = portNumber;
                    }

                    // Zero and negative values are refused, as is unparsable text. No upper bound
                    // is checked here.
                    if (portNumber > 0)
                    {
                        GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.Port = portNumber;
                    }
                    else
                    {
                        cDialogNotifier.InformDialog(StringLoader.GetString("strProxyportError"), StringLoader.GetString("strError"), MessageDialogType.OK, cCurrentWindow);
                        GlobalObjects.GENERAL_SETTINGS.GetUpdateSettings();
                        return;
                    }

                    IPAddress proxyAddress = null;
                    // The IPv4 regex runs first, so host names never reach IPAddress.TryParse and
                    // go straight to the "enter an IP" message.
                    if (IsValidIpAddress(Proxy))
                    {
                        if (!IPAddress.TryParse(Proxy, out proxyAddress))
                        {
                            cDialogNotifier.InformDialog(StringLoader.GetString("strWrongIP"), StringLoader.GetString("strProxyHwErr"), MessageDialogType.OK, cCurrentWindow);
                            GlobalObjects.GENERAL_SETTINGS.GetUpdateSettings();
                            return;
                        }
                    }
                    else
                    {
                        cDialogNotifier.InformDialog(StringLoader.GetString("strProxyEnterIP"), StringLoader.GetString("strProxyIPError"), MessageDialogType.OK, cCurrentWindow);
                        GlobalObjects.GENERAL_SETTINGS.GetUpdateSettings();
                        return;
                    }

                    if (IsAuthenticationRequired)
                    {
                        string userName = UserName ?? "";
                        string password = Password ?? "";
                        // The null-coalescing and Trim calls make a null or whitespace-only user
                        // name or password count as empty, so it is rejected.
                        if (string.IsNullOrEmpty(userName.Trim()) || string.IsNullOrEmpty(password.Trim()))
                        {
                            cDialogNotifier.InformDialog(StringLoader.GetString("strUSerName_Password_empty"), StringLoader.GetString("strErrorUserNameEmpty"), MessageDialogType.OK, cCurrentWindow);
                            GlobalObjects.GENERAL_SETTINGS.GetUpdateSettings();
                            return;
                        }
                    }

                    // The values stored are the untrimmed bound properties. Trimming was used only
                    // for the emptiness test.
                    GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.IPAddress = Proxy;
                    GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.Port = portNumber;
                    GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.UserName = UserName;
                    GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.Passoword = Password;
                }

                // Persistence happens only here. A false result shows the unsaved-settings message
                // and calls GetUpdateSettings, as the validation failures do.
                if (GlobalObjects.GENERAL_SETTINGS.SetUpdateSettings(GlobalObjects.GENERAL_SETTINGS.oUpdateSettings))
                {
                    cDialogNotifier.InformDialog(StringLoader.GetString("strFileUpdateSchdule"), StringLoader.GetString("strTitleSavedSettings"), MessageDialogType.OK, cCurrentWindow);
                }
                else
                {
                    cDialogNotifier.InformDialog(StringLoader.GetString("strErrorSaving"), StringLoader.GetString("strErrorUnsavedSettings"), MessageDialogType.OK, cCurrentWindow);
                    GlobalObjects.GENERAL_SETTINGS.GetUpdateSettings();
                }
            }
            catch (Exception ex)
            {
                cDialogNotifier.InformDialog(StringLoader.GetString("strErrorSave"), StringLoader.GetString("strErrorUnsavedSettings"), MessageDialogType.OK, cCurrentWindow);
                GlobalObjects.AppLogger.LogException("GeneralSettingsViewModel:SaveUpdateSettings", ex);
            }
        }
    }
}
