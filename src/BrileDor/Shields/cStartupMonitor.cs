/*
 * Watches the user and common startup folders, the Tasks folder under the system root, and a set
 * of HKLM and HKCU registry keys. It raises StartupItemAdded when a startup item appears whose
 * display name is not in a remembered baseline. The constructor loads that baseline through
 * cStartupManager and builds the folder and key lists, but starts nothing. StartMonitors reloads
 * the baseline and attaches a FileSystemWatcher or cRegistryMonitor to each entry, and
 * StopMonitors detaches them. Both change handlers take the same write lock, re-query the shared
 * cStartupManager, report the unseen items and add them to the baseline, so a name is not reported
 * again while it stays there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.IO;

using Microsoft.Win32;
using System.Security.Principal;
using System.Security.AccessControl;

using BrileDor.StartupManager;
using BrileDor.Utility;
using BrileDor.Base;

namespace BrileDor.Shields
{
    public class cStartupMonitor
    {
        /// <summary>
        /// Signature of StartupItemAdded. It receives the newly found item, which is added to the
        /// baseline only after the handlers return.
        /// </summary>
        public delegate void delStartupItemAdded(cStartupItem oStartupItem);
        /// <summary>
        /// Raised from watcher or registry-monitor callbacks while the write lock is held. Handlers
        /// run on those callback threads, and a handler that enters rwlStartupItemAccess again on
        /// the same thread gets a LockRecursionException, because the lock is created with the
        /// default no-recursion policy.
        /// </summary>
        public event delStartupItemAdded StartupItemAdded;

        //all new startup items added
        private cStartupManager oStartManager;
        /// <summary>
        /// Baseline of known items, compared by DisplayName ignoring case. Get_StartupItems
        /// replaces it wholesale, and both handlers append to it.
        /// </summary>
        private List<cStartupItem> listStartupItems;

        //folder monitors for specific folder
        private List<cFolderMonitorDetails> listFolderMonitorsDetails;

        //registry monitors
        private List<cRegistryMonitorDetails> listRegistryMonitorsDetails;

        /// <summary>
        /// Serialises the two handlers. Watcher and monitor callbacks may arrive on different
        /// threads, and both handlers change listStartupItems and reuse oStartManager.
        /// </summary>
        private ReaderWriterLockSlim rwlStartupItemAccess = new ReaderWriterLockSlim();

        public cStartupMonitor()
        {
            try
            {
                // This baseline is replaced when StartMonitors runs, which reloads it just before
                // enabling the watchers.
                Get_StartupItems();

                //setup Folder watchers
                listFolderMonitorsDetails = new List<BrileDor.Shields.cFolderMonitorDetails>();
                // Each folder entry starts with no watcher. Enable_FolderMonitors creates one per
                // entry and Disable_FolderMonitors sets it back to null.
                listFolderMonitorsDetails.Add(new cFolderMonitorDetails { oFileSystemWatcher = null, sFolderPath = Utils.GetSpecialFolderPath(JALVEMEXExtensions.SpecialFolder.Startup) });
                listFolderMonitorsDetails.Add(new cFolderMonitorDetails { oFileSystemWatcher = null, sFolderPath = Utils.GetSpecialFolderPath(JALVEMEXExtensions.SpecialFolder.CommonStartup) });
                // %systemroot% is expanded once here, so this path stays fixed for the life of the
                // object.
                listFolderMonitorsDetails.Add(new cFolderMonitorDetails { oFileSystemWatcher = null, sFolderPath = Environment.ExpandEnvironmentVariables(@"%systemroot%\Tasks") });

                //setup registry watchers
                listRegistryMonitorsDetails = new List<BrileDor.Shields.cRegistryMonitorDetails>();
                // Keys from sHKLMWOW3264 are registered under HKEY_LOCAL_MACHINE with bIs32BitView
                // left false, so Enable_RegistryMonitors opens them through the X64 view.
                foreach (string ssHJKCU_WOW64_32 in cStartupLocation.sHKLMWOW3264)
                {
                    cRegistryMonitorDetails oMonitorHKCU_WOW64_32 = new cRegistryMonitorDetails();
                    oMonitorHKCU_WOW64_32.oRegistryMonitor = null;
                    oMonitorHKCU_WOW64_32.oRegHive = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE;
                    oMonitorHKCU_WOW64_32.sRegistryKey = ssHJKCU_WOW64_32;

                    listRegistryMonitorsDetails.Add(oMonitorHKCU_WOW64_32);
                }

                foreach (string ssHJKCU in cStartupLocation.sHKCU)
                {
                    cRegistryMonitorDetails oMonitorHKCU = new cRegistryMonitorDetails();
                    oMonitorHKCU.oRegistryMonitor = null;
                    oMonitorHKCU.oRegHive = cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER;
                    oMonitorHKCU.sRegistryKey = ssHJKCU;

                    listRegistryMonitorsDetails.Add(oMonitorHKCU);
                }

                foreach (string ssHJLM in cStartupLocation.sHKLM)
                {
                    // On a 64-bit platform each sHKLM key gets two entries, one flagged
                    // bIs32BitView and one not, so both registry views are watched. For example,
                    // three keys give six entries on x64 but three elsewhere.
                    if (NativeWin32Calls.GetPlatform() == OS_Bit.x64)
                    {
                        cRegistryMonitorDetails oMonitorHKLM_WOW64_32 = new cRegistryMonitorDetails();
                        oMonitorHKLM_WOW64_32.oRegistryMonitor = null;
                        oMonitorHKLM_WOW64_32.oRegHive = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE;
                        oMonitorHKLM_WOW64_32.sRegistryKey = ssHJLM;
                        oMonitorHKLM_WOW64_32.bIs32BitView = true;

                        listRegistryMonitorsDetails.Add(oMonitorHKLM_WOW64_32);
                    }

                    cRegistryMonitorDetails oMonitorHKLM = new cRegistryMonitorDetails();
                    oMonitorHKLM.oRegistryMonitor = null;
                    oMonitorHKLM.oRegHive = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE;
                    oMonitorHKLM.sRegistryKey = ssHJLM;

                    listRegistryMonitorsDetails.Add(oMonitorHKLM);
                }
            }
            catch (Exception eX)
            {
                // Exceptions are logged, not rethrown, so a failure part way leaves the object
                // constructed with only the entries added before it.
                GlobalObjects.AppLogger.LogException(JALVEMEXExceptions.CodeMetriYn, eX);
            }
        }

        /// <summary>
        /// Drops every baseline entry whose DisplayName matches the given item's, ignoring case. A
        /// later folder or registry event for that name is then treated as new and reported again.
        /// </summary>
        internal void AddRemoveNewStartupItemEntry(cStartupItem oStartupItem)
        {
            try
            {
                listStartupItems.RemoveAll(X => X.DisplayName.ToLower() == oStartupItem.DisplayName.ToLower());
            }
            catch (Exception eX)
            {
                GlobalObjects.AppLogger.LogException(JALVEMEXExceptions.AcquireStruc, eX);
            }
        }

        #region methods

        /// <summary>
        /// The bIsActive guard stops repeated calls from attaching a second set of watchers and
        /// handlers. Each real start reloads the baseline, so items added while stopped are taken
        /// as known rather than reported.
        /// </summary>
        internal void StartMonitors()
        {
            try
            {
                if (!bIsActive)
                {
                    Get_StartupItems();
                    Enable_FolderMonitors();
                    Enable_RegistryMonitors();
                    bIsActive = true;
                }
            }
            catch (Exception eX)
            {
                GlobalObjects.AppLogger.LogException(JALVEMEXExceptions.ScopeManThir, eX);
            }
        }

        /// <summary>
        /// This runs even when inactive. Both disable methods skip entries whose watcher or monitor
        /// is already null, so a second stop does nothing for those entries.
        /// </summary>
        internal void StopMonitors()
        {
            try
            {
                Disable_FolderMonitors();
                DisableRegMonitor();
                bIsActive = false;
            }
            catch (Exception eX)
            {
                GlobalObjects.AppLogger.LogException(JALVEMEXExceptions.RemovingError, eX);
            }
        }

        /// <summary>
        /// Rebuilds the baseline from a fresh cStartupManager, which stays in oStartManager for the
        /// handlers to re-query. The list is created before the manager, so if loading fails the
        /// baseline is empty rather than null and the error is only logged.
        /// </summary>
        private void Get_StartupItems()
        {
            try
            {
                listStartupItems = new List<cStartupItem>();
                oStartManager = new cStartupManager(true);
                oStartManager.Get_StartManagerDetails(false, false);
                listStartupItems.AddRange(oStartManager.listStartupItems);
            }
            catch (Exception eX)
            {
                GlobalObjects.AppLogger.LogException(JALVEMEXExceptions.ProblemAllocating, eX);
            }
            finally
            {
                MemoryManagement.FlushMemory();
            }
        }

        /// <summary>
        /// Creates a new watcher per folder, each inside its own try. Setting Path to a directory
        /// that does not exist throws ArgumentException, which is logged, and the other folders are
        /// still watched.
        /// </summary>
        private void Enable_FolderMonitors()
        {
            try
            {
                foreach (cFolderMonitorDetails oFolderMD in listFolderMonitorsDetails)
                {
                    try
                    {
                        oFolderMD.oFileSystemWatcher = new FileSystemWatcher();
                        // FileSystemWatcher takes one pattern, not a list: every name is watched
                        // (shortcuts, programs and any other file).
                        oFolderMD.oFileSystemWatcher.Filter = "*.*";
                        oFolderMD.oFileSystemWatcher.Path = oFolderMD.sFolderPath;
                        // Subdirectories are included, so a file created in a nested folder also
                        // reaches the handler.
                        oFolderMD.oFileSystemWatcher.IncludeSubdirectories = true;
                        // Only Created and Renamed are subscribed, so LastWrite and LastAccess
                        // changes raise no handled event.
                        oFolderMD.oFileSystemWatcher.NotifyFilter = NotifyFilters.FileName
                                                        | NotifyFilters.DirectoryName
                                                        | NotifyFilters.LastWrite
                                                        | NotifyFilters.LastAccess;
                        oFolderMD.oFileSystemWatcher.Created += new FileSystemEventHandler(oFileSystemWatcher_FileCreated);
                        // Renamed reuses the created handler. RenamedEventArgs derives from
                        // FileSystemEventArgs and its FullPath is the new name, so renaming a file
                        // into a startup name is treated like creating it.
                        oFolderMD.oFileSystemWatcher.Renamed += new RenamedEventHandler(oFileSystemWatcher_FileCreated);
                        oFolderMD.oFileSystemWatcher.EnableRaisingEvents = true;
                    }
                    catch (Exception eX)
                    {
                        GlobalObjects.AppLogger.LogException(JALVEMEXExceptions.Stats_SpyW_V1Des, eX);
                    }
                }
            }
            catch (Exception eX)
            {
                GlobalObjects.AppLogger.LogException(JALVEMEXExceptions.Stats_SpyW_V1Des, eX);
            }
        }

        /// <summary>
        /// Handles a new or renamed file in a watched folder. For example, creating Tool.lnk in the
        /// Startup folder gives the name "Tool". If no baseline item has DisplayName "tool"
        /// ignoring case, the manager is re-queried, and the first item whose DisplayName or Name
        /// equals "tool" is reported and added. If no item matches, nothing happens.
        /// </summary>
        void oFileSystemWatcher_FileCreated(object sender, FileSystemEventArgs e)
        {
            cStartupItem oNewStartupItem = null;
            try
            {
                rwlStartupItemAccess.EnterWriteLock();
                try
                {
                    if (e != null)
                    {
                        string sFilename = Path.GetFileNameWithoutExtension(e.FullPath);
                        // The baseline check runs before re-querying the manager, so a file name
                        // already known skips the full reload.
                        if (listStartupItems.Count(X => X.DisplayName.ToLower() == sFilename.ToLower()) <= 0)
                        {
                            oStartManager.Get_StartManagerDetails(false, false);
                            List<cStartupItem> listNewStartupItems = new List<cStartupItem>();
                            listNewStartupItems.AddRange(oStartManager.listStartupItems);
                            // This match also accepts Name, while the baseline check above
                            // compares only DisplayName.
                            oNewStartupItem = listNewStartupItems.FirstOrDefault(X => X.DisplayName.ToLower() == sFilename.ToLower() || X.Name.ToLower() == sFilename.ToLower());
                            if (oNewStartupItem != null)
                            {
                                // Handlers run before the item joins the baseline. If one throws,
                                // the Add is skipped and the outer catch logs the error, so the
                                // same file name can be reported again later.
                                if (StartupItemAdded != null)
                                {
                                    StartupItemAdded(oNewStartupItem);
                                }
                                listStartupItems.Add(oNewStartupItem);
                            }
                        }
                    }
                }
                finally
                {
                    // Released in finally so an exception from the manager or a handler cannot
                    // leave the lock held and block the other handler.
                    rwlStartupItemAccess.ExitWriteLock();
                }
            }
            catch (Exception eX)
            {
                GlobalObjects.AppLogger.LogException(JALVEMEXExceptions.MinimisingDestruction, eX);
            }
            finally
            {
                oNewStartupItem = null;
                MemoryManagement.FlushMemory();
            }
        }

        /// <summary>
        /// Removing a newly created delegate works because delegate equality compares target and
        /// method, so it matches the delegate added in Enable_FolderMonitors.
        /// </summary>
        private void Disable_FolderMonitors()
        {
            try
            {
                foreach (cFolderMonitorDetails oFolderMD in listFolderMonitorsDetails)
                {
                    try
                    {
                        if (oFolderMD.oFileSystemWatcher != null)
                        {
                            oFolderMD.oFileSystemWatcher.Created -= new FileSystemEventHandler(oFileSystemWatcher_FileCreated);
                            oFolderMD.oFileSystemWatcher.Renamed -= new RenamedEventHandler(oFileSystemWatcher_FileCreated);
                            oFolderMD.oFileSystemWatcher.EnableRaisingEvents = false;
                            // The watcher is disposed and set to null, so StartMonitors builds a
                            // new one and a repeated stop skips this entry.
                            oFolderMD.oFileSystemWatcher.Dispose();
                            oFolderMD.oFileSystemWatcher = null;
                        }
                    }
                    catch (Exception eX)
                    {
                        GlobalObjects.AppLogger.LogException(JALVEMEXExceptions.CorruptedWork, eX);
                    }
                }
            }
            catch (Exception eX)
            {
                GlobalObjects.AppLogger.LogException(JALVEMEXExceptions.MeasuringRose, eX);
            }
        }

        /// <summary>
        /// Only keys that exist get a monitor. Each key is opened read-only just to test that it
        /// exists and then closed. A missing key leaves oRegistryMonitor null, and
        /// DisableRegMonitor skips such entries.
        /// </summary>
        private void Enable_RegistryMonitors()
        {
            try
            {
                foreach (cRegistryMonitorDetails oRegMD in listRegistryMonitorsDetails)
                {
                    RegistryKey oBaseKey = null;
                    RegistryHive oRegHive = RegistryHive.CurrentUser;
                    try
                    {
                        BrileDor.Utility.RegistryExtensions.RegistryHiveType oRegHiveType = oRegMD.bIs32BitView ? RegistryExtensions.RegistryHiveType.X86 : RegistryExtensions.RegistryHiveType.X64;
                        // An entry with any other hive leaves oBaseKey null and gets no monitor.
                        if (oRegMD.oRegHive == cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE)
                        {
                            oRegHive = RegistryHive.LocalMachine;
                            oBaseKey = RegistryExtensions.OpenBaseKey(oRegHive, oRegHiveType).OpenSubKey(oRegMD.sRegistryKey, false);
                        }
                        else if (oRegMD.oRegHive == cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER)
                        {
                            oRegHive = RegistryHive.CurrentUser;
                            oBaseKey = RegistryExtensions.OpenBaseKey(oRegHive, oRegHiveType).OpenSubKey(oRegMD.sRegistryKey, false);
                        }

                        if (oBaseKey != null)
                        {
                            oBaseKey.Close();
                            oRegMD.oRegistryMonitor = new cRegistryMonitor(oRegHive, oRegMD.sRegistryKey);
                            if (oRegMD.bIs32BitView)
                            {
                                // Entries flagged bIs32BitView set Is64BitMonitor on their
                                // monitor. The cRegistryMonitor constructor itself receives only
                                // the hive and key path.
                                oRegMD.oRegistryMonitor.Is64BitMonitor = true;
                            }

                            oRegMD.oRegistryMonitor.RegChanged += new EventHandler(oRegistryMonitor_RegChanged);
                            // All started monitors share one handler, so a change in any key
                            // triggers the same full re-query.
                            oRegMD.oRegistryMonitor.Start();
                        }
                    }
                    catch (Exception eX)
                    {
                        GlobalObjects.AppLogger.LogException(JALVEMEXExceptions.Stats_VirusCgd, eX);
                    }
                }
            }
            catch (Exception eX)
            {
                GlobalObjects.AppLogger.LogException(JALVEMEXExceptions.Stats_MalwWillBBlckd, eX);
            }
        }

        /// <summary>
        /// Stop is called only while the monitor reports IsMonitoring, and then the handler is
        /// detached and the reference dropped. Each entry has its own try, so one failure does not
        /// leave the rest attached.
        /// </summary>
        private void DisableRegMonitor()
        {
            try
            {
                foreach (cRegistryMonitorDetails oRegMD in listRegistryMonitorsDetails)
                {
                    try
                    {
                        if (oRegMD.oRegistryMonitor != null)
                        {
                            if (oRegMD.oRegistryMonitor.IsMonitoring)
                            {
                                oRegMD.oRegistryMonitor.Stop();
                            }
                            oRegMD.oRegistryMonitor.RegChanged -= new EventHandler(this.oRegistryMonitor_RegChanged);
                            oRegMD.oRegistryMonitor = null;
                        }
                    }
                    catch (Exception eX)
                    {
                        GlobalObjects.AppLogger.LogException(JALVEMEXExceptions.Stats_TotProtDesGone, eX);
                    }
                }
            }
            catch (Exception eX)
            {
                GlobalObjects.AppLogger.LogException(JALVEMEXExceptions.ACompleteT, eX);
            }
        }

        /// <summary>
        /// Reacts to a change in any monitored key without knowing which value changed: it re-reads
        /// every startup item and reports those whose DisplayName, ignoring case, is not in the
        /// baseline. For example, a baseline of {"A","B"} and a refresh of {"a","B","C"} reports
        /// only "C". A removed item is never reported.
        /// </summary>
        void oRegistryMonitor_RegChanged(object sender, EventArgs e)
        {
            List<cStartupItem> listAllStartupItems = null;
            List<cStartupItem> listNewStartupItems = null;
            try
            {
                rwlStartupItemAccess.EnterWriteLock();
                try
                {
                    oStartManager.Get_StartManagerDetails(false, false);
                    //verify changes i.e new item is added or no
                    //Get all Other Startup items
                    listAllStartupItems = oStartManager.listStartupItems;

                    //compare this startup items list with old staturitems list
                    //if found new items add thme to list and fire event
                    listNewStartupItems = new List<cStartupItem>();
                    // AddRange runs the filter to completion before any Add below, so two
                    // refreshed items sharing a new DisplayName are both reported.
                    listNewStartupItems.AddRange(listAllStartupItems.Where(X => Count_SameStartupItems(X)));
                    if (listNewStartupItems.Count() > 0)
                    {
                        foreach (cStartupItem oItem in listNewStartupItems)
                        {
                            try
                            {
                                if (StartupItemAdded != null)
                                {
                                    //fire event for add new startup item
                                    StartupItemAdded(oItem);
                                }
                                // An item is added only after its handlers return. If a handler
                                // throws, that item stays out of the baseline and is reported
                                // again on the next change, while the loop continues with the
                                // remaining items.
                                listStartupItems.Add(oItem);
                            }
                            catch (Exception eX)
                            {
                                GlobalObjects.AppLogger.LogException(JALVEMEXExceptions.NoWay, eX);
                            }
                        }
                    }
                }
                finally
                {
                    rwlStartupItemAccess.ExitWriteLock();
                }
            }
            catch (Exception eX)
            {
                GlobalObjects.AppLogger.LogException(JALVEMEXExceptions.NoDestructionAu, eX);
            }
            finally
            {
                listAllStartupItems = null;
                listNewStartupItems = null;
                MemoryManagement.FlushMemory();
            }
        }

        /// <summary>
        /// Returns true when no baseline item has ItemToMatch's DisplayName ignoring case, which
        /// means the item counts as new.
        /// </summary>
        private bool Count_SameStartupItems(cStartupItem ItemToMatch)
        {
            return listStartupItems.Count(Y => Y.DisplayName.ToLower() == ItemToMatch.DisplayName.ToLower()) == 0;
        }

        #endregion

        #region required

        /// <summary>
        /// Set only after all three start steps return and cleared by StopMonitors. In this class
        /// only StartMonitors reads it.
        /// </summary>
        private bool bIsActive = false;

        #endregion
    }

    #region utility classes

    /// <summary>
    /// Pairs a watched folder path with its watcher. The watcher is null while monitoring is off.
    /// </summary>
    public class cFolderMonitorDetails
    {
        private System.IO.FileSystemWatcher oWatcher;

        private string sPath;

        public System.IO.FileSystemWatcher oFileSystemWatcher
        {
            get
            {
                return this.oWatcher;
            }
            set
            {
                this.oWatcher = value;
            }
        }

        public string sFolderPath
        {
            get
            {
                return this.sPath;
            }
            set
            {
                this.sPath = value;
            }
        }
    }

    /// <summary>
    /// Describes one registry key to watch: its hive, its key path, which registry view to open,
    /// and the running monitor. The monitor is null while stopped or when the key did not exist at
    /// start.
    /// </summary>
    public class cRegistryMonitorDetails
    {
        private BrileDor.Shields.cRegistryMonitor oMonitor;

        private BrileDor.Base.cRegMainLight.ROOT_KEY oHive;

        private string sKey;

        private bool bIs32Bit;

        public BrileDor.Shields.cRegistryMonitor oRegistryMonitor
        {
            get
            {
                return this.oMonitor;
            }
            set
            {
                this.oMonitor = value;
            }
        }

        public BrileDor.Base.cRegMainLight.ROOT_KEY oRegHive
        {
            get
            {
                return this.oHive;
            }
            set
            {
                this.oHive = value;
            }
        }

        public string sRegistryKey
        {
            get
            {
                return this.sKey;
            }
            set
            {
                this.sKey = value;
            }
        }

        public bool bIs32BitView
        {
            get
            {
                return this.bIs32Bit;
            }
            set
            {
                this.bIs32Bit = value;
            }
        }
    }

    #endregion
}
