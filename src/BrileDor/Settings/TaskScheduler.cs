/*
 * Creates, reads and removes the application's scheduled tasks through the
 * Microsoft.Win32.TaskScheduler wrapper. When the helper reports Windows XP, logon schedules are
 * written as registry Run-key values instead. SetSchedule builds a task definition from a
 * cTaskScheduleSettngs object, removes any same-named task through DeleteSchedule, then registers
 * the new task in the root folder. GetScheduleDetails, GetNextScheduleRun and IsScheduleExist read
 * tasks back from the root folder only, and CreateWeeklySchedule uses GetScheduleDetails to add a
 * weekly task only when none is found. Most methods catch and log exceptions through
 * GlobalObjects.AppLogger, so callers see failure as false, null or a default value.
 */
using Microsoft.Win32.TaskScheduler;
using System;
using System.Diagnostics;
using System.Linq;
using System.Security.Principal;
using System.ServiceProcess;
using BrileDor.Base;

namespace BrileDor.Settings {
    /// <summary>
    /// Holds no fields, so every call stands alone and the methods that query or change tasks each
    /// open and dispose their own TaskService.
    /// </summary>
    public class TaskScheduler {

        public bool SetLogonSchedule(string sScheduleName, string sPath, string sParams) {
            return false;
        }

        /// <summary>
        /// Reads the status of the Windows service named "Task Scheduler". If the controller cannot
        /// be built or queried, the exception is swallowed and Stopped is returned, so Stopped
        /// means either stopped or not reachable.
        /// </summary>
        public ServiceControllerStatus IsTaskSchedulerAvailable() {
            ServiceControllerStatus sStatus = ServiceControllerStatus.Stopped;
            try {
                ServiceController sc = new ServiceController("Task Scheduler");
                sStatus = sc.Status;
            } catch (Exception x) {
            }
            return sStatus;
        }

        /// <summary>
        /// Matches task names case-insensitively by lowering both sides. It searches the root
        /// folder, each first-level folder and their direct subfolders, so tasks up to two levels
        /// below the root are reached. With isLogon on XP, only the Run-key values are removed and
        /// the scheduler is not touched.
        /// </summary>
        public void DeleteSchedule(string ScheduleName,bool isLogon=false) {

            // Deletes the task from the given folder if it holds a match. Otherwise it scans the
            // folder's direct subfolders and deletes from the first one that holds it, then stops.
            // Each subfolder is guarded separately, so one unreadable folder does not end the
            // scan.
            Action<TaskFolder> DeleteTask = delegate (TaskFolder oTaskFolder) {
                try {
                    if (oTaskFolder.GetTasks().Count(X => X.Name.ToLower() == ScheduleName.ToLower()) > 0) {
                        //remove task
                        oTaskFolder.DeleteTask(ScheduleName);
                    } else {
                        foreach (TaskFolder SubTasks in oTaskFolder.SubFolders) {
                            try {
                                if (SubTasks.GetTasks().Count(X => X.Name.ToLower() == ScheduleName.ToLower()) > 0) {
                                    SubTasks.DeleteTask(ScheduleName);
                                    break;
                                }
                            } catch (Exception x1) { GlobalObjects.AppLogger.LogException("DeleteSchedule", x1); }
                        }
                    }
                } catch (Exception x) { GlobalObjects.AppLogger.LogException("DeleteSchedule", x); }
            };

            try {
                if (isLogon && GlobalObjects.oHelper.IsWindowsXp()) {
                    DeleteStartupEntryOnXP(ScheduleName);
                    return;
                }
                using (TaskService ts = new TaskService()) {
                    DeleteTask(ts.RootFolder);

                    // The root pass and this loop both run, so in one call a same-named task can
                    // be removed from the root and from several first-level branches.
                    if (ts.RootFolder.SubFolders.Count > 0) {
                        foreach (TaskFolder oFolder in ts.RootFolder.SubFolders) {
                            try {
                                DeleteTask(oFolder);
                            } catch (Exception x3) { GlobalObjects.AppLogger.LogException("DeleteSchedule", x3); }
                        }
                    }
                }
            } catch (Exception x) {
                GlobalObjects.AppLogger.LogException("DeleteSchedule", x);
            }
        }

        /// <summary>
        /// Removes a root-level task with this name. If there is none, it removes a root subfolder
        /// of that name together with its contents. Name matching is case-insensitive, and tasks
        /// inside other folders are not searched.
        /// </summary>
        public void DeleteRegistrySchedule(string ScheduleName, bool isLogon = false) {
            try {
                if (isLogon && GlobalObjects.oHelper.IsWindowsXp()) {
                    DeleteStartupEntryOnXP(ScheduleName);
                    return;
                }
                using (TaskService ts = new TaskService()) {

                    if (ts.RootFolder.GetTasks().Count(X => X.Name.ToLower() == ScheduleName.ToLower()) > 0) {
                        //remove task
                        ts.RootFolder.DeleteTask(ScheduleName);
                    } else if (ts.RootFolder.SubFolders.Count(X => X.Name.ToLower() == ScheduleName.ToLower()) > 0) {
                        //remove folder
                        if (ts.RootFolder.SubFolders.Count > 0) {
                            TaskFolder FInnerFolder = ts.RootFolder.SubFolders.FirstOrDefault(X => X.Name.ToLower() == ScheduleName.ToLower());
                            if (FInnerFolder != null) {
                                // Empties the folder's tasks and nested folders before the root
                                // deletes the folder by name.
                                DeleteFolderTask(ts.RootFolder, FInnerFolder);
                            }
                            ts.RootFolder.DeleteFolder(ScheduleName);
                        } else {
                            ts.RootFolder.DeleteFolder(ScheduleName);
                        }
                    }
                }
            } catch (Exception x) {
                GlobalObjects.AppLogger.LogException("DeleteRegistrySchedule", x);
            }
        }

        /// <summary>
        /// Deletes every task in the folder, then either recurses into each subfolder or, when
        /// there are none, deletes the folder from its parent. Trace with root→A→B: the call (root,
        /// A) clears A's tasks and recurses into (A, B). That call clears B's tasks and A removes
        /// B. A itself is left for the caller to delete.
        /// </summary>
        private void DeleteFolderTask(TaskFolder oParentFolder, TaskFolder oTaskFolder) {
            try {
                //remove tasks
                foreach (Task tTask in oTaskFolder.GetTasks()) {
                    // Each task delete is guarded, so one failure does not stop the rest of the
                    // folder being cleared.
                    try {
                        oTaskFolder.DeleteTask(tTask.Name);
                    } catch (Exception x) {
                        GlobalObjects.AppLogger.LogException("DeleteFolderTask", x);
                    }
                }

                if (oTaskFolder.SubFolders.Count() > 0) {
                    //remove folders
                    foreach (TaskFolder FInnerFolder in oTaskFolder.SubFolders)
                        DeleteFolderTask(oTaskFolder, FInnerFolder);
                } else {
                    //delete folder
                    oParentFolder.DeleteFolder(oTaskFolder.Name);
                }
            } catch (Exception x) {
                GlobalObjects.AppLogger.LogException("DeleteFolderTask", x);
            }
        }

        /// <summary>
        /// Uses oSettings.ScheduleName when set. Otherwise it falls back to the default name, or to
        /// the logon default name for logon triggers. Returns true only when registration completes
        /// without an exception. On XP a logon schedule becomes Run-key entries and the scheduler
        /// is never opened.
        /// </summary>
        public bool SetSchedule(cTaskScheduleSettngs oSettings) {
            bool bSuccess = false;
            try {
                string sScheduleName = oSettings.ScheduleName ?? GlobalObjects.GetScheduleName();


                if (GlobalObjects.oHelper.IsWindowsXp() && oSettings.oScheduleType == TaskTriggerType.Logon) {
                    sScheduleName = oSettings.ScheduleName ?? GlobalObjects.GetLogonScheduleName();
                    bSuccess = CreateStartupEntryOnXP(oSettings, sScheduleName);
                    return bSuccess;
                }

                // Before registering, any existing task with the same name in the root or nested
                // folders is deleted, so a reschedule replaces rather than duplicates.
                using (TaskService ts = new TaskService()) {
                    //Create task in the root folder
                    TaskDefinition td = ts.NewTask();
                    // Only Logon, Daily, Weekly and Time add a trigger. Any other type adds none,
                    // and the task is still registered.
                    switch (oSettings.oScheduleType) {

                        case TaskTriggerType.Logon: {
                                sScheduleName = oSettings.ScheduleName ?? GlobalObjects.GetLogonScheduleName();
                                if (!GlobalObjects.oHelper.IsWindowsXp()) {
                                    td.Triggers.Add(Trigger.CreateTrigger(TaskTriggerType.Logon));
                                } else {
                                    bSuccess = CreateStartupEntryOnXP(oSettings, sScheduleName);
                                    return bSuccess;
                                }
                            }
                            break;

                        case TaskTriggerType.Daily:
                            // Uses the trigger object supplied in the settings as is, so the
                            // caller must set the property that matches oScheduleType.
                            td.Triggers.Add(oSettings.dailyTrigger);
                            break;

                        case TaskTriggerType.Weekly:
                            td.Triggers.Add(oSettings.weeklyTrigger);
                            break;

                        case TaskTriggerType.Time:
                            td.Triggers.Add(oSettings.timeTrigger);
                            break;
                    }

                    //Delete old tasks
                    DeleteSchedule(sScheduleName);

                    // A major version above 5 means Vista or later, since XP reports 5.x.
                    // Description, power and principal settings are applied only there.
                    if (System.Environment.OSVersion.Version.Major > 5) {
                        // Windows Vista or later
                        td.RegistrationInfo.Description = oSettings.TaskDesc;

                        // Setting both battery flags to false keeps the task able to start and
                        // keep running on laptop battery power.
                        td.Settings.Priority = ProcessPriorityClass.Normal;
                        td.Settings.DisallowStartIfOnBatteries = false;
                        td.Settings.StopIfGoingOnBatteries = false;

                        // The group comes from GetUserGroups, which resolves to the local account
                        // name of the built-in Users group.
                        td.Principal.GroupId = GetUserGroups();
                        td.Principal.LogonType = TaskLogonType.Group;
                        td.Principal.LogonType = TaskLogonType.InteractiveToken;
                        // Highest asks the scheduler to run the action with the highest privileges
                        // available to the logged-on user.
                        td.Principal.RunLevel = TaskRunLevel.Highest;
                    }

                    //Create an action that will launch the file whenever the trigger fires
                    td.Actions.Add(new ExecAction(oSettings.FileName, oSettings.Args, null));
                    ts.RootFolder.RegisterTaskDefinition(sScheduleName, td);
                    bSuccess = true;
                }
            } catch (Exception x) {
                GlobalObjects.AppLogger.LogException("SetSchedule", x);
            }
            return bSuccess;
        }

        /// <summary>
        /// Translates the BuiltinUsers SID into an NTAccount name, so the group name follows the
        /// system language. This method does not catch a failed translation; SetSchedule's handler
        /// logs it.
        /// </summary>
        public string GetUserGroups() {
            SecurityIdentifier everyone = new
            SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
            return (everyone.Translate(typeof(System.Security.Principal.NTAccount)).Value);
        }

        /// <summary>
        /// Writes the same command line under the Run key of both HKLM and HKCU. The value is
        /// FileName, a space, then Args, without quoting. For example, FileName "m.exe" and Args
        /// "NullEvent" give "m.exe NullEvent", while null Args give "m.exe " with a trailing space.
        /// If the HKLM write throws, HKCU is not written and false is returned.
        /// </summary>
        public bool CreateStartupEntryOnXP(cTaskScheduleSettngs oSettings, string sScheduleName) {

            bool bSuccess = false;
            try {
                GlobalObjects.AppLogger.WriteLogVerbose("CreateStartupEntryOnXP");

                //For all user
                Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Run", sScheduleName, string.Format(@"{0} {1}", oSettings.FileName, oSettings.Args));

                //For user level
                Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Windows\CurrentVersion\Run", sScheduleName, string.Format(@"{0} {1}", oSettings.FileName, oSettings.Args));

                // Both writes succeeded, so success is reported.
                bSuccess = true;
                return bSuccess;
            } catch (Exception x) {
                GlobalObjects.AppLogger.LogException("SetStartupEntryOnXP", x);
            }
            return bSuccess;
        }

        /// <summary>
        /// Opens both Run keys for writing and removes the named value from each. Passing false to
        /// DeleteValue means a value that does not exist raises no exception.
        /// </summary>
        public bool DeleteStartupEntryOnXP(string sScheduleName) {

            bool bSuccess = false;
            try {
                Microsoft.Win32.RegistryKey oHKCU = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                if (oHKCU != null) {
                    oHKCU.DeleteValue(sScheduleName, false);
                }
                oHKCU.Close();

                oHKCU = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run", true);
                if (oHKCU != null) {
                    oHKCU.DeleteValue(sScheduleName, false);
                }
                oHKCU.Close();

                return bSuccess;
            } catch (Exception x) {
                GlobalObjects.AppLogger.LogException("DeleteStartupEntryOnXP", x);
            }
            return bSuccess;
        }

        /// <summary>
        /// Looks only in the root folder and compares names case-sensitively, unlike
        /// DeleteSchedule. It returns the next run time as a long date string in the current
        /// culture, or null when the task is missing or reading fails.
        /// </summary>
        public string GetNextScheduleRun() {
            string sTaskTriggerDate = null;
            try {
                // Get the service on the local machine
                using (TaskService ts = new TaskService()) {

                    Task OWFTask = ts.RootFolder.GetTasks().FirstOrDefault(x => x.Name == GlobalObjects.GetScheduleName());
                    if (OWFTask != null) {
                        sTaskTriggerDate = OWFTask.NextRunTime.ToLongDateString();
                    }
                }
            } catch (Exception x) {
                GlobalObjects.AppLogger.LogException("GetNextScheduleRun", x);
            }

            return sTaskTriggerDate;
        }

        /// <summary>
        /// Rebuilds settings from the first trigger of the default-named root task only. It returns
        /// null when that task is not found. When the task has no triggers, an object with all
        /// properties unset is returned.
        /// </summary>
        public cTaskScheduleSettngs GetScheduleDetails() {
            cTaskScheduleSettngs oTaskSettings = null;
            try {
                // Get the service on the local machine
                using (TaskService ts = new TaskService()) {

                    Task OWFTask = ts.RootFolder.GetTasks().FirstOrDefault(x => x.Name == GlobalObjects.GetScheduleName());
                    if (OWFTask != null) {
                        Trigger oTaskTrigger = OWFTask.Definition.Triggers.FirstOrDefault();
                        oTaskSettings = new cTaskScheduleSettngs();

                        if (oTaskTrigger != null) {
                            oTaskSettings.oScheduleType = oTaskTrigger.TriggerType;
                            // Stores the library's text description of the trigger, not a computed
                            // next-run date.
                            oTaskSettings.NextTaskRunDetails = oTaskTrigger.ToString();

                            switch (oTaskTrigger.TriggerType) {
                                // A logon trigger sets only the type, so logonTrigger and the
                                // other trigger properties stay null.
                                case TaskTriggerType.Logon: {

                                    }
                                    break;

                                case TaskTriggerType.Daily: {
                                        // The 'as' casts give null if the trigger object is not of
                                        // the expected class.
                                        oTaskSettings.dailyTrigger = oTaskTrigger as Microsoft.Win32.TaskScheduler.DailyTrigger;
                                    }
                                    break;

                                case TaskTriggerType.Weekly: {
                                        oTaskSettings.weeklyTrigger = oTaskTrigger as WeeklyTrigger;
                                    }
                                    break;

                                case TaskTriggerType.Time: {
                                        oTaskSettings.timeTrigger = oTaskTrigger as Microsoft.Win32.TaskScheduler.TimeTrigger;
                                    }
                                    break;
                            }
                        }
                    }
                }
            } catch (Exception x) {
                GlobalObjects.AppLogger.LogException("GetNextScheduleRun", x);
            }

            return oTaskSettings;
        }

        /// <summary>
        /// Checks only the root folder with a case-sensitive exact name. A lookup error is logged
        /// and reported as false, the same as a missing task.
        /// </summary>
        public bool IsScheduleExist(string sScheduleName) {
            bool bSuccess = false;
            try {

                // Get the service on the local machine
                using (TaskService ts = new TaskService()) {
                    Task sttTask = ts.RootFolder.GetTasks().FirstOrDefault(x => x.Name == sScheduleName);
                    if (sttTask != null) {
                        bSuccess = true;
                    }
                }
            } catch (Exception x) {
                GlobalObjects.AppLogger.LogException("IsScheduleExist", x);
            }
            return bSuccess;
        }

        /// <summary>
        /// Adds a weekly task only when GetScheduleDetails returns null, which happens when no
        /// default-named task exists or reading it failed. The task fires every week on
        /// dtDateTime's weekday at its time of day.
        /// </summary>
        public void CreateWeeklySchedule(DateTime dtDateTime) {
            cTaskScheduleSettngs oSettings = null;

            try {
                if (GetScheduleDetails() == null) {

                    oSettings = new cTaskScheduleSettngs();
                    oSettings.FileName = GlobalObjects.GetMonitorExePath();
                    oSettings.Args = "NullEvent";

                    DateTime d2 = dtDateTime;

                    // Copies only whole seconds, so a value at 14:30:15.250 starts the trigger at
                    // 14:30:15 and the result has no DateTimeKind.
                    DateTime d3 = new DateTime(d2.Year, d2.Month, d2.Day, d2.Hour, d2.Minute, d2.Second);

                    // AllDays is only the starting value. The switch handles all seven DayOfWeek
                    // values, so it is always replaced by a single day.
                    DaysOfTheWeek day = DaysOfTheWeek.AllDays;

                    switch (d3.DayOfWeek) {
                        case DayOfWeek.Friday:
                            day = DaysOfTheWeek.Friday;
                            break;

                        case DayOfWeek.Monday:
                            day = DaysOfTheWeek.Monday;
                            break;

                        case DayOfWeek.Saturday:
                            day = DaysOfTheWeek.Saturday;
                            break;

                        case DayOfWeek.Sunday:
                            day = DaysOfTheWeek.Sunday;
                            break;

                        case DayOfWeek.Thursday:
                            day = DaysOfTheWeek.Thursday;
                            break;

                        case DayOfWeek.Tuesday:
                            day = DaysOfTheWeek.Tuesday;
                            break;

                        case DayOfWeek.Wednesday:
                            day = DaysOfTheWeek.Wednesday;
                            break;
                    }

                    oSettings.oScheduleType = TaskTriggerType.Weekly;
                    // The constructor's Sunday is overridden by the DaysOfWeek initializer. The 1
                    // is the week interval, so the task repeats every week.
                    oSettings.weeklyTrigger = new WeeklyTrigger(DaysOfTheWeek.Sunday, 1) { DaysOfWeek = day, StartBoundary = d3 };
                    oSettings.NextTaskRunDetails = oSettings.weeklyTrigger.ToString();

                    // ScheduleName is left null, so SetSchedule registers under the default
                    // schedule name. Its result is ignored here.
                    SetSchedule(oSettings);
                }
            } catch (Exception x) {
                GlobalObjects.AppLogger.LogException("CreateWeeklySchedule", x);
            } finally {
                if (oSettings != null)
                    oSettings = null;
            }
        }
    }

    /// <summary>
    /// Carries schedule inputs into SetSchedule and results out of GetScheduleDetails. SetSchedule
    /// reads only the trigger that matches oScheduleType and builds its own logon trigger instead
    /// of reading logonTrigger. TaskDesc is applied only on Vista or later.
    /// </summary>
    public class cTaskScheduleSettngs {

        private TaskTriggerType _ScheduleType;
        private LogonTrigger _LogonSchedule = null;
        private DailyTrigger _DailySchedule = null;
        private WeeklyTrigger _WeeklySchedule = null;
        private TimeTrigger _TimeLySchedule = null;
        private string _FileName = null;
        private string _Args = null;
        private string _TaskDesc = null;
        private string _NextTaskRunDetails = null;
        private string _ScheduleName = null;

        public TaskTriggerType oScheduleType { get => _ScheduleType; set => _ScheduleType = value; }

        public Microsoft.Win32.TaskScheduler.LogonTrigger logonTrigger { get => _LogonSchedule; set => _LogonSchedule = value; }

        public Microsoft.Win32.TaskScheduler.DailyTrigger dailyTrigger { get => _DailySchedule; set => _DailySchedule = value; }

        public Microsoft.Win32.TaskScheduler.WeeklyTrigger weeklyTrigger { get => _WeeklySchedule; set => _WeeklySchedule = value; }

        public Microsoft.Win32.TaskScheduler.TimeTrigger timeTrigger { get => _TimeLySchedule; set => _TimeLySchedule = value; }

        public string FileName { get => _FileName; set => _FileName = value; }

        public string Args { get => _Args; set => _Args = value; }

        public string TaskDesc { get => _TaskDesc; set => _TaskDesc = value; }

        public string NextTaskRunDetails { get => _NextTaskRunDetails; set => _NextTaskRunDetails = value; }

        public string ScheduleName { get => _ScheduleName; set => _ScheduleName = value; }
    }
}
