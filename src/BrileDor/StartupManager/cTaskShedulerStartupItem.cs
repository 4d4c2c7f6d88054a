/*
 * Reads and changes Windows Task Scheduler tasks through the Microsoft.Win32.TaskScheduler wrapper
 * so that they can be treated as startup items. Listing walks the root folder, its subfolders and
 * their subfolders, which is three levels in all, and hands each task whose first action runs a
 * program to cStartupCommonFun, then returns that helper's list. Enabling, disabling and deleting
 * walk the same three levels with a per-folder delegate. That delegate looks for the name in the
 * folder and, if it is not there, in the folder's direct subfolders. Each call opens and disposes
 * its own TaskService, and exceptions are logged rather than thrown.
 */
using Microsoft.Win32.TaskScheduler;
using System;
using System.Collections.Generic;
using System.Linq;
using BrileDor.Base;
using BrileDor.Utility;

namespace BrileDor.StartupManager
{
    public class cTaskShedulerStartupItem
    {
        /// <summary>
        /// Collects the items added during listing, and GetStartupItemsFromTaskSheduler returns its
        /// list, so the list lives as long as this instance.
        /// </summary>
        public cStartupCommonFun oStartupCommonFun;
        public cTaskShedulerStartupItem()
        {
            this.oStartupCommonFun = new cStartupCommonFun();
        }

        /// <summary>
        /// Because errors are only logged, the returned list may hold just the tasks gathered
        /// before a failure.
        /// </summary>
        public List<cStartupItem> GetStartupItemsFromTaskSheduler()
        {
            this.GetTaskSchedulerFromService();
            return this.oStartupCommonFun.listStartupItems;
        }

        private void GetTaskSchedulerFromService()
        {
            try
            {
                // Per-folder step shared by the root and the two nested levels below it.
                Action<TaskFolder> action = delegate(TaskFolder oTaskFolder)
                {
                    TaskCollection items = oTaskFolder.Tasks;
                    if (items != null)
                    {
                        foreach (Task item in items)
                        {
                            // The check inside does not depend on the trigger, so a task is added
                            // once on its first trigger, and a task with no triggers is never
                            // added.
                            foreach (Trigger oTrigger in item.Definition.Triggers)
                            {
                                if (item.Definition.Actions.Count > 0 && item.Definition.Actions[0].ActionType == TaskActionType.Execute)
                                {
                                    this.oStartupCommonFun.AddTaskDetailsStartupItem(item);
                                    break;
                                }
                            }
                        }
                    }

                    // Releases the folder's task collection before the walk moves on to the next
                    // folder.
                    items.Dispose();
                    items = null;
                };

                // A TaskService created without arguments connects to the local machine, and the
                // using block releases it after the walk.
                using (TaskService oTaskService = new TaskService())
                {
                    action(oTaskService.RootFolder);

                    // Only two levels below the root are visited, so tasks in deeper folders are
                    // never listed.
                    foreach (TaskFolder subFolder in oTaskService.RootFolder.SubFolders)
                    {
                        action(subFolder);

                        if (subFolder.SubFolders.Count > 0)
                        {
                            foreach (TaskFolder subFolder1 in subFolder.SubFolders)
                            {
                                action(subFolder1);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GetTaskSchedulerFromService", ex);
            }
        }

        /// <summary>
        /// Sets the Enabled flag of the task named like oItem and mirrors the new state into
        /// oItem.ItemEnabled only when a matching task is found. With isLogon true on Windows XP it
        /// returns without touching anything.
        /// </summary>
        public void EnableDisableSchedule(cStartupItem oItem, bool isEnable, bool isLogon = false)
        {
            try
            {
                Action<TaskFolder> action = delegate (TaskFolder oTaskFolder)
                {
                    try
                    {
                        // A null filter returns every task in the folder.
                        var tasks = oTaskFolder.GetTasks(null);

                        // The presence test ignores case, while the loop below compares names
                        // exactly, so a task is changed only when the case matches too.
                        if (tasks.Count(X => X.Name.ToLower() == oItem.Name.ToLower()) > 0)
                        {
                            TaskCollection items = oTaskFolder.Tasks;
                            if (items != null)
                            {
                                foreach (Task item in items)
                                {
                                    if (item.Name == oItem.Name)
                                    {
                                        item.Enabled = isEnable;
                                        oItem.ItemEnabled = isEnable == true ? eStartupStatus.Enable : eStartupStatus.Disable;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Runs only when this folder has no match, searching its direct
                            // subfolders.
                            foreach (TaskFolder subFolder in oTaskFolder.SubFolders)
                            {
                                try
                                {
                                    var tasks1 = subFolder.GetTasks(null);
                                    if (tasks1.Count(X => X.Name.ToLower() == oItem.Name.ToLower()) > 0)
                                    {
                                        TaskCollection items = oTaskFolder.Tasks;
                                        if (items != null)
                                        {
                                            foreach (Task item in items)
                                            {
                                                // Only the first trigger's pass matters for each
                                                // task: if the first action runs a program, the name
                                                // is compared and the loop breaks either way.
                                                foreach (Trigger oTrigger in item.Definition.Triggers)
                                                {
                                                    if (item.Definition.Actions.Count > 0 && item.Definition.Actions[0].ActionType == TaskActionType.Execute)
                                                    {
                                                        if (item.Name == oItem.Name)
                                                        {
                                                            item.Enabled = isEnable;
                                                            oItem.ItemEnabled = isEnable == true ? eStartupStatus.Enable : eStartupStatus.Disable;
                                                            break;
                                                        }
                                                        else
                                                        {
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // Ends the subfolder search after the first subfolder that
                                        // contains the name.
                                        break;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    GlobalObjects.AppLogger.LogException("oTaskFolder", ex);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure in one folder is logged, and the walk continues with the next
                        // folder.
                        GlobalObjects.AppLogger.LogException("oTaskFolder", ex);
                    }
                 };

                // This check happens before any connection to the scheduler is opened.
                if (isLogon == true && GlobalObjects.oHelper.IsWindowsXp() == true)
                {
                    return;
                }

                // Every visited folder runs the delegate, which also searches that folder's
                // subfolders, so a nested folder can be examined both from its parent and
                // directly.
                using (TaskService oTaskService = new TaskService())
                {
                    action(oTaskService.RootFolder);
                    foreach (TaskFolder subFolder in oTaskService.RootFolder.SubFolders)
                    {
                        action(subFolder);

                        if (subFolder.SubFolders.Count > 0)
                        {
                            foreach (TaskFolder subFolder1 in subFolder.SubFolders)
                            {
                                action(subFolder1);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("EnableDisableSchedule", ex);
            }
        }

        /// <summary>
        /// Deletes the task named ScheduleName, wherever the three-level walk finds it. With
        /// isLogon true on Windows XP it returns without deleting.
        /// </summary>
        public void DeleteSchedule(string ScheduleName, bool isLogon = false)
        {
            try
            {
                Action<TaskFolder> action = delegate (TaskFolder oTaskFolder)
                {
                    try
                    {
                        var tasks = oTaskFolder.GetTasks(null);

                        // The name is matched case-insensitively here before DeleteTask is called
                        // with ScheduleName as passed.
                        if (tasks.Count(X => X.Name.ToLower() == ScheduleName.ToLower()) > 0)
                        {
                            oTaskFolder.DeleteTask(ScheduleName);
                        }
                        else
                        {
                            foreach (TaskFolder subFolder in oTaskFolder.SubFolders)
                            {
                                try
                                {
                                    var tasks1 = subFolder.GetTasks(null);
                                    if (tasks1.Count(X => X.Name.ToLower() == ScheduleName.ToLower()) > 0)
                                    {
                                        TaskCollection items = oTaskFolder.Tasks;
                                        if (items != null)
                                        {
                                            foreach (Task item in items)
                                            {
                                                foreach (Trigger oTrigger in item.Definition.Triggers)
                                                {
                                                    if (item.Definition.Actions.Count > 0 && item.Definition.Actions[0].ActionType == TaskActionType.Execute)
                                                    {
                                                        if (item.Name == ScheduleName)
                                                        {
                                                            // The deletion is made in the subfolder, after an
                                                            // exact name match against a task from this folder's
                                                            // own collection whose first action runs a program.
                                                            subFolder.DeleteTask(ScheduleName);
                                                            break;
                                                        }
                                                        else
                                                        {
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // Stops after the first subfolder that contains the name,
                                        // so at most one subfolder per visited folder is handled.
                                        break;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    GlobalObjects.AppLogger.LogException("oTaskFolder", ex);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("oTaskFolder", ex);
                    }
                };

                // This check happens before any connection to the scheduler is opened.
                if (isLogon == true && GlobalObjects.oHelper.IsWindowsXp() == true)
                {
                    return;
                }

                // The walk is the same as in listing, and since each visit also checks subfolders,
                // a task already deleted is simply not found on a later visit.
                using (TaskService oTaskService = new TaskService())
                {
                    action(oTaskService.RootFolder);
                    foreach (TaskFolder subFolder in oTaskService.RootFolder.SubFolders)
                    {
                        action(subFolder);

                        if (subFolder.SubFolders.Count > 0)
                        {
                            foreach (TaskFolder subFolder1 in subFolder.SubFolders)
                            {
                                action(subFolder1);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("DeleteSchedule", ex);
            }
        }
    }
}
