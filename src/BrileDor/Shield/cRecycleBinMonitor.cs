/*
 * Watches the current user's recycle-bin folder on each ready fixed, network or removable drive
 * formatted as NTFS or a FAT variant, and reports entries that are created or renamed there
 * through ApplicationEventFound. The constructor only builds the list of folder paths.
 * StartMonitering creates one FileSystemWatcher per path, and it calls StopMonitering first so
 * that earlier watchers are torn down rather than doubled. Watcher events arrive on their own
 * threads and are passed on under a read lock. Every failure is logged and swallowed, so a drive
 * whose folder cannot be watched is logged and skipped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;
using System.Threading;
using BrileDor.Base;
using BrileDor.Shields;

namespace BrileDor.Shield
{
    public class cRecycleBinMonitor
    {
        public event delApplicationEventFound ApplicationEventFound;

        #region Variable decration

        /// <summary>
        /// Holds one entry per qualifying drive and is filled only in the constructor, so a drive
        /// attached later is not watched unless a new instance is created.
        /// </summary>
        private List<cFolderMonitorDetails> listFolderResoursesMonitor;
        /// <summary>
        /// Taken only as a read lock around raising the event.
        /// </summary>
        private ReaderWriterLockSlim Lock;
        #endregion

        #region contructor
        public cRecycleBinMonitor()
        {
            try
            {
                Lock = new ReaderWriterLockSlim();
                // The user's SID string names the per-user subfolder: the drive name (for example
                // C:\) plus $Recycle.Bin\ plus the SID.
                var LThisUser = WindowsIdentity.GetCurrent();

                listFolderResoursesMonitor = new List<cFolderMonitorDetails>();

                foreach (DriveInfo d in DriveInfo.GetDrives())
                {
                    if (d.DriveType == DriveType.Fixed || d.DriveType == DriveType.Network || d.DriveType == DriveType.Removable)
                    {
                        // IsReady is checked before DriveFormat because reading the format of a
                        // drive that is not ready throws.
                        if (d.IsReady == true)
                        {
                            //Work around added on 29 oct 2015 for avoiding Removeble Drive read/write issue.
                            if (d.DriveFormat.ToUpper() == "NTFS" || d.DriveFormat.ToUpper().Contains("FAT"))
                            {
                                // The watcher stays null until StartMonitering runs, and
                                // StopMonitering relies on that null to skip entries.
                                listFolderResoursesMonitor.Add(new cFolderMonitorDetails()
                                {
                                    oFileSystemWatcher = null,
                                    sFolderPath = string.Format(@"{0}$Recycle.Bin\{1}", d.Name, LThisUser.User.Value),//Set the path of windows location reserved for recycle bin here.
                                });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception here ends the drive loop, so the list keeps only the drives added
                // before the failure.
                GlobalObjects.AppLogger.LogException("doMonitering", ex);
            }
        }
        #endregion

        internal void StartMonitering()
        {
            try
            {
                // Disposes any watchers from an earlier start so that each folder has at most one
                // live watcher and handlers are not attached twice.
                StopMonitering();

                foreach (cFolderMonitorDetails item in listFolderResoursesMonitor)
                {
                    try
                    {
                        item.oFileSystemWatcher = new FileSystemWatcher();
                        // Every name is watched: a deleted item arrives under a new name ($R...
                        // with its $I... information file).
                        item.oFileSystemWatcher.Filter = "*.*";
                        item.oFileSystemWatcher.Path = item.sFolderPath;
                        // Nested entries, such as files inside a deleted folder, are reported too.
                        item.oFileSystemWatcher.IncludeSubdirectories = true;
                        item.oFileSystemWatcher.NotifyFilter = NotifyFilters.DirectoryName | NotifyFilters.LastAccess | NotifyFilters.LastWrite | NotifyFilters.FileName;
                        // This assignment replaces the one above, so last-access changes are not
                        // watched.
                        item.oFileSystemWatcher.NotifyFilter = NotifyFilters.DirectoryName | NotifyFilters.LastWrite | NotifyFilters.FileName;
                        item.oFileSystemWatcher.Created += new FileSystemEventHandler(OnFileChanged);
                        // RenamedEventArgs derives from FileSystemEventArgs, so one handler serves
                        // both events, and FullPath is the new name.
                        item.oFileSystemWatcher.Renamed += new RenamedEventHandler(OnFileChanged);
                        item.oFileSystemWatcher.EnableRaisingEvents = true;
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("WatchFolder", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("SignalWatchFileChange", ex);
            }
        }

        internal void StopMonitering()
        {
            try
            {
                foreach (cFolderMonitorDetails item in listFolderResoursesMonitor)
                {
                    try
                    {
                        if (item.oFileSystemWatcher != null)
                        {
                            // Removing a fresh delegate works because delegates compare equal when
                            // their target and method match.
                            item.oFileSystemWatcher.Created -= new FileSystemEventHandler(OnFileChanged);
                            item.oFileSystemWatcher.Renamed -= new RenamedEventHandler(OnFileChanged);
                            item.oFileSystemWatcher.EnableRaisingEvents = false;
                            item.oFileSystemWatcher.Dispose();
                            // Clearing the field lets a repeated stop or a restart skip this entry
                            // safely.
                            item.oFileSystemWatcher = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("WatchFolder", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("SignalWatchFileChange", ex);
            }
        }

        /// <summary>
        /// Runs on a watcher thread and forwards only the full path of the entry to subscribers.
        /// </summary>
        private void OnFileChanged(object source, FileSystemEventArgs e)
        {
            try
            {
                Lock.EnterReadLock();
                try
                {
                    // With no subscriber the event is dropped without error.
                    if (e != null && ApplicationEventFound != null)
                    {
                        ApplicationEventFound(e.FullPath);
                    }
                }
                finally
                {
                    Lock.ExitReadLock();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OnFileChanged", ex);
            }
        }

        public delegate void delApplicationEventFound(string sPath);
    }
}
