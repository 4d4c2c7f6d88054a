/*
 * Scans disk locations for privacy traces and junk files, reports each hit through events, and
 * later deletes the chosen items. A caller sets the Disk_ section flags. StartPrivacyAndJunkScan
 * then rebuilds DtScanSection from those flags and walks the privacy path list and then the junk
 * path list from JunkPrivacyLocs, skipping entries whose sub-type is switched off. Each hit
 * becomes a found item that AddFoundItems wraps in a ScanResult, stores in LsPrivFoundItems or
 * LsJunkFoundItems and raises through JunkPrivItemFound; for folders and the recycle bin, the
 * matched paths go to a .plist file under the junk log path and only that file's path is kept. The
 * two RemoveJunkPrivTraces overloads later read those lists back, delete files, rewrite the lists
 * with what is left and mark each result Cleaned, checking PauseClean and StopClean between items.
 * The BackgroundWorker passed to the scan is kept in a field and polled throughout, so the other
 * scan methods rely on that call having stored it first.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Linq;
using BrileDor.Base;
using BrileDor.Utility;
using BrileDor.DBObjects;
using System.Data.SQLite;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace BrileDor.JunkBase
{
    /// <summary>
    /// Holds the results of a scan in its public lists and offers the cleaning methods that consume
    /// ScanResult items. It calls TryDeleteFile, TryDeleteFolder, InitBaseForRecentScan and
    /// IgnoreAddingIfRecentScan, none of which is declared here.
    /// </summary>
    public class cJunkPrivacyScanner : BrileDor.Base.cCleanerBase
    {
        /// <summary>
        /// Raised once per scan, after the section flags are loaded and before the privacy pass
        /// begins.
        /// </summary>
        public delegate void delScanInitiated();
        public event delScanInitiated JunkPrivScanInitiated;

        /// <summary>
        /// Raised with Disk_Privacy_Cleaner when the privacy pass starts and with Disk_Junk_Cleaner
        /// when the junk pass starts.
        /// </summary>
        public delegate void delSectionScanChanged(eBaseSections oType);
        public event delSectionScanChanged JunkPrivSectionScanChanged;

        /// <summary>
        /// Carries a path, or the recycle-bin trace name, plus the trace type of the entry being
        /// worked on. The scan methods invoke it directly, so handlers run on whatever thread runs
        /// the scan.
        /// </summary>
        public delegate void delScanProgress(string path, object oType);
        public event delScanProgress JunkPrivScanProgress;

        /// <summary>
        /// StartPrivacyAndJunkScan raises this twice, after the privacy pass and after the junk
        /// pass, both times passing eBaseSections.Disk_Privacy_Cleaner.
        /// </summary>
        public delegate void delSectionScanCompleted(object oType);
        public event delSectionScanCompleted JunkPrivSectionScanCompleted;

        /// <summary>
        /// Raised from the scan's finally block, so it fires even when the scan is cancelled at the
        /// start or an exception is logged.
        /// </summary>
        public delegate void delScanCompleted();
        public event delScanCompleted JunkPrivScanCompleted;

        /// <summary>
        /// Handlers get a ScanResult built just for the event. It is a separate object from the one
        /// stored in the found-item lists, but it points at the same found item.
        /// </summary>
        public delegate void delItemFound(BrileDor.Base.ScanResult oFoundItem);
        public event delItemFound JunkPrivItemFound;

        /// <summary>
        /// nTotalSize is the sum of FileSize over all detected items at the start of a clean,
        /// whether selected or not. Both clean methods pass Initiated as true.
        /// </summary>
        public delegate void delCleanInitialized(bool Initiated, long nTotalSize);
        public event delCleanInitialized JunkPrivCleanInitiated;

        /// <summary>
        /// itemCount is the 1-based position of the item about to be cleaned. The event fires
        /// before that item's deletions, so handlers see the Cleaned value from before this pass.
        /// </summary>
        public delegate void delCleanProgress(int itemCount, BrileDor.Base.ScanResult oData);
        public event delCleanProgress JunkPrivCleanProgress;

        /// <summary>
        /// Fires from the clean methods' finally blocks, so it arrives after a stop or an exception
        /// too. The flag is taken from GlobalObjects.ISREBOOTCLEANINGREQUIRED.
        /// </summary>
        public delegate void delCleanCompleted(bool RebootRequired);
        public event delCleanCompleted JunkPrivCleanCompleted;


        /// <summary>
        /// Filled by AddFoundItems during a scan. It is cleared in place, not replaced, at the
        /// start of each scan.
        /// </summary>
        public List<BrileDor.Base.ScanResult> LsPrivFoundItems;
        public List<BrileDor.Base.ScanResult> LsJunkFoundItems;
        /// <summary>
        /// One SQLite helper serves every Sqlite entry of the privacy pass. Each entry calls
        /// CreateConnection on it before counting.
        /// </summary>
        private BrileDor.DBObjects.cSQliteCore oSQliteCore = new cSQliteCore();

        #region Delegates And Events


        /// <summary>
        /// Each Disk_ flag switches one scan section on, and the private auto-property behind it
        /// only stores the value. The flags take effect only when FillScanSettingsDict copies them
        /// into DtScanSection at the start of a scan.
        /// </summary>
        private bool _Disk_IETrace { get; set; }
        public bool Disk_IETrace
        {
            get { return _Disk_IETrace; }
            set { _Disk_IETrace = value; }
        }

        private bool _Disk_FFTrace { get; set; }
        public bool Disk_FFTrace
        {
            get { return _Disk_FFTrace; }
            set { _Disk_FFTrace = value; }
        }

        private bool _Disk_CGTrace { get; set; }
        public bool Disk_CGTrace
        {
            get { return _Disk_CGTrace; }
            set { _Disk_CGTrace = value; }
        }

        private bool _Disk_System { get; set; }
        public bool Disk_System
        {
            get { return _Disk_System; }
            set { _Disk_System = value; }
        }

        private bool _Disk_TempFiles { get; set; }
        public bool Disk_TempFiles
        {
            get { return _Disk_TempFiles; }
            set { _Disk_TempFiles = value; }
        }

        private bool _Disk_OldPrefetch { get; set; }
        public bool Disk_OldPrefetch
        {
            get { return _Disk_OldPrefetch; }
            set { _Disk_OldPrefetch = value; }
        }

        private bool _Disk_LogFilesActivityTrace { get; set; }
        public bool Disk_LogFilesActivityTrace
        {
            get { return _Disk_LogFilesActivityTrace; }
            set { _Disk_LogFilesActivityTrace = value; }
        }



        private bool _Disk_WPFFont { get; set; }
        public bool Disk_WPFFont
        {
            get { return _Disk_WPFFont; }
            set { _Disk_WPFFont = value; }
        }

        private bool _Disk_RLogFiles { get; set; }
        public bool Disk_RLogFiles
        {
            get { return _Disk_RLogFiles; }
            set { _Disk_RLogFiles = value; }
        }

        private bool _Disk_ThumbCache { get; set; }
        public bool Disk_ThumbCache
        {
            get { return _Disk_ThumbCache; }
            set { _Disk_ThumbCache = value; }
        }

        /// <summary>
        /// Counts how many of the ten section flags are set, giving a value from 0 to 10. For
        /// example, with IETrace, TempFiles and ThumbCache set and the rest clear, it returns 3.
        /// </summary>
        public int GetScanSectionCount()
        {
            int nCount = 0;
            if (Disk_IETrace)
                nCount++;
            if (Disk_FFTrace)
                nCount++;
            if (Disk_CGTrace)
                nCount++;
            if (Disk_System)
                nCount++;
            if (Disk_TempFiles)
                nCount++;
            if (Disk_OldPrefetch)
                nCount++;
            if (Disk_LogFilesActivityTrace)
                nCount++;
            if (Disk_WPFFont)
                nCount++;
            if (Disk_RLogFiles)
                nCount++;
            if (Disk_ThumbCache)
                nCount++;


            return nCount;
        }


        /// <summary>
        /// The cleaning loops read this between items and sleep in 250 ms steps while it is true. A
        /// pause therefore takes effect only between items, never in the middle of one item's
        /// deletions.
        /// </summary>
        private bool _PauseClean { get; set; }
        public bool PauseClean
        {
            get { return _PauseClean; }
            set { _PauseClean = value; }
        }

        /// <summary>
        /// Checked before each item in the cleaning loops. Once it is true, the All callback
        /// returns false, which ends the enumeration. Only the selective RemoveJunkPrivTraces
        /// overload resets it to false when it starts.
        /// </summary>
        private bool _StopClean { get; set; }
        public bool StopClean
        {
            get { return _StopClean; }
            set { _StopClean = value; }
        }

        #endregion Delegates And Events


        #region Public Variables

        /// <summary>
        /// Maps each section sub-type to whether it is enabled. Both scan loops skip any path whose
        /// SubType is absent from the map or mapped to false.
        /// </summary>
        public Dictionary<BrileDor.Base.eSubTypes, bool> DtScanSection;

        public bool PrintAllPaths = true;
        public BrileDor.Settings.cLastScanSettings oLastScanResults;
        /// <summary>
        /// Stays null until StartPrivacyAndJunkScan stores the caller's worker. ScanPrivacyItems,
        /// ScanJunkItems and the folder walkers read its CancellationPending, so they need that
        /// call to have happened first.
        /// </summary>
        private BackgroundWorker oProcessAsyncBackgroundWorker;
        #endregion

        #region Constructors
        /// <summary>
        /// Creates the result lists and the section dictionary at construction, so they are not
        /// null before the first scan.
        /// </summary>
        public cJunkPrivacyScanner()
        {
            ReInitFields();
        }
        #endregion
        #region Public Functions

        /// <summary>
        /// The dictionary is cleared before the adds because Dictionary.Add throws on a duplicate
        /// key. Without the clear, a second call would fail at its first entry.
        /// </summary>
        public void FillScanSettingsDict()
        {

            if (this.DtScanSection != null)
                this.DtScanSection.Clear();
            else
                this.DtScanSection = new Dictionary<BrileDor.Base.eSubTypes, bool>();


            this.DtScanSection.Add(BrileDor.Base.eSubTypes.Disk_IETrace, Disk_IETrace);
            this.DtScanSection.Add(BrileDor.Base.eSubTypes.Disk_FFTrace, Disk_FFTrace);
            this.DtScanSection.Add(BrileDor.Base.eSubTypes.Disk_CGTrace, Disk_CGTrace);
            this.DtScanSection.Add(BrileDor.Base.eSubTypes.Disk_System, Disk_System);
            this.DtScanSection.Add(BrileDor.Base.eSubTypes.Disk_TempFiles, Disk_TempFiles);
            this.DtScanSection.Add(BrileDor.Base.eSubTypes.Disk_LogFilesActivityTrace, Disk_LogFilesActivityTrace);
            this.DtScanSection.Add(BrileDor.Base.eSubTypes.Disk_WPFFont, Disk_WPFFont);
            this.DtScanSection.Add(BrileDor.Base.eSubTypes.Disk_RLogFiles, Disk_RLogFiles);
            this.DtScanSection.Add(BrileDor.Base.eSubTypes.Disk_ThumbCache, Disk_ThumbCache);
        }
        #endregion


        #region Private Functions


        /// <summary>
        /// Empties existing collections in place instead of allocating new ones. Anyone holding a
        /// reference to LsPrivFoundItems, LsJunkFoundItems or DtScanSection sees them emptied at
        /// the next scan.
        /// </summary>
        private void ReInitFields()
        {
            if (this.LsPrivFoundItems != null)
                this.LsPrivFoundItems.Clear();
            else
                this.LsPrivFoundItems = new List<BrileDor.Base.ScanResult>();

            if (this.LsJunkFoundItems != null)
                this.LsJunkFoundItems.Clear();
            else
                this.LsJunkFoundItems = new List<BrileDor.Base.ScanResult>();


            if (this.DtScanSection != null)
                this.DtScanSection.Clear();
            else
                this.DtScanSection = new Dictionary<BrileDor.Base.eSubTypes, bool>();


        }
        /// <summary>
        /// Runs one full scan: reset, load the section flags, the privacy pass, then the junk pass.
        /// It returns false only when cancellation is pending at the start or after the privacy
        /// pass; every other path returns true, including one where an exception was logged. The
        /// finally block raises JunkPrivScanCompleted on the early returns as well.
        /// </summary>
        public bool StartPrivacyAndJunkScan(ref BackgroundWorker oProcessAsyncBackgroundWorker)
        {
            bool bReturn = false;
            try
            {

                // The lists are cleared before cancellation is checked, so even a cancelled start
                // discards the previous results.
                ReInitFields();

                // Kept in a field because the scan loops and folder walkers read the worker there
                // rather than taking it as a parameter.
                this.oProcessAsyncBackgroundWorker = oProcessAsyncBackgroundWorker;

                if (this.oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    this.oProcessAsyncBackgroundWorker.CancelAsync();
                    return bReturn;
                }


                // DtScanSection has to be rebuilt from the flags before either pass, since both
                // passes filter their entries through it.
                FillScanSettingsDict();
                InitBaseForRecentScan();

                if (JunkPrivScanInitiated != null)
                    JunkPrivScanInitiated();

                ScanPrivacyItems();
                if (JunkPrivSectionScanCompleted != null)
                    JunkPrivSectionScanCompleted(eBaseSections.Disk_Privacy_Cleaner);

                // Cancellation during the privacy pass only makes its loop skip the remaining
                // entries. This check is what keeps the junk pass from starting.
                if (this.oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    this.oProcessAsyncBackgroundWorker.CancelAsync();
                    return bReturn;
                }

                ScanJunkItems();

                if (JunkPrivSectionScanCompleted != null)
                    JunkPrivSectionScanCompleted(eBaseSections.Disk_Privacy_Cleaner);


                // Adds a fixed 207 ms pause before the finally block raises the completion event.
                System.Threading.Thread.Sleep(207);
            }

            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, ex);
            }
            finally
            {
                if (this.JunkPrivScanCompleted != null)
                    this.JunkPrivScanCompleted();
            }

            return true;
        }

        /// <summary>
        /// Turns each existing, enabled entry of JunkPrivacyLocs.LsPrivacyPathList into a
        /// cPrivacyFoundItem, handling File, Folder, Sqlite and recycle-bin ShellFolder entries. An
        /// error in one entry is logged by the inner catch, and the walk moves on to the next
        /// entry. The method returns false on every path.
        /// </summary>
        public bool ScanPrivacyItems()
        {
            bool bReturn = false;
            try
            {
                JunkPrivacyLocs.GetPrivacyPathsToScan(false);

                if (this.JunkPrivSectionScanChanged != null)
                    JunkPrivSectionScanChanged(eBaseSections.Disk_Privacy_Cleaner);

                // A return inside this lambda only ends the current entry, because List.ForEach
                // still calls it for every remaining entry. After cancellation, each later entry
                // just repeats the check and leaves.
                JunkPrivacyLocs.LsPrivacyPathList.ForEach(b =>
                {

                    if (oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        oProcessAsyncBackgroundWorker.CancelAsync();
                        return;
                    }

                    // An entry counts only if its sub-type is present in DtScanSection and set to
                    // true.
                    if (!DtScanSection.ContainsKey(b.SubType) || !(DtScanSection[b.SubType]))
                        return;


                    try
                    {
                        switch (b.PathType)
                        {
                            // A single file yields one item with TotalItem 1 and its own path as
                            // FileDetails. The progress event fires whether or not the file
                            // exists.
                            case ePathType.File:
                                if (File.Exists(b.PathToScan))
                                {
                                    cPrivacyFoundItem oPath = new cPrivacyFoundItem();
                                    oPath.SubTraceType = b.SubTraceType;
                                    oPath.TraceType = b.TraceType;
                                    oPath.SubType = b.SubType;
                                    oPath.TotalItem = 1;
                                    oPath.TotalFoundItem = 1;
                                    oPath.FileSize = NativeWin32Calls.GetFileSize(b.PathToScan);
                                    oPath.PathType = b.PathType;
                                    oPath.FileDetails = b.PathToScan;
                                    AddFoundItems(oPath);
                                }

                                if (JunkPrivScanProgress != null)
                                    JunkPrivScanProgress(b.PathToScan, b.TraceType);

                                break;

                            // A folder's matched files are not kept in memory. Their full names go
                            // to a .plist file named after FileDetailsName under the junk log
                            // path, and FileDetails holds that file's path for the cleaner to read
                            // back.
                            case ePathType.Folder:
                                {
                                    // A missing folder ends the entry without raising a progress
                                    // event.
                                    if (!Directory.Exists(b.PathToScan))
                                        return;

                                    List<FileInfo> lstPaths = null;


                                    cPrivacyFoundItem oPath = new cPrivacyFoundItem();
                                    oPath.SubTraceType = b.SubTraceType;
                                    oPath.TraceType = b.TraceType;
                                    oPath.SubType = b.SubType;
                                    oPath.FileDetails = Path.Combine(GlobalObjects.GetJunkLogPath(), b.FileDetailsName + ".plist");
                                    oPath.PathType = b.PathType;

                                    // ScanRecursive decides whether subfolders are walked. The
                                    // privacy pass always uses the *.* pattern.
                                    if (b.ScanRecursive)
                                        lstPaths = ListAllFilesInFolderFaster(b.PathToScan, "*.*", oPath);
                                    else
                                        lstPaths = ListAllFilesInFolderFaster(b.PathToScan, "*.*", oPath, false);


                                    // A folder with no matching or readable files produces no
                                    // item. For example, three files of 10, 20 and 30 bytes give
                                    // TotalItem 3, TotalFoundItem 3 and FileSize 60.
                                    if (lstPaths != null && lstPaths.Count > 0)
                                    {
                                        oPath.TotalItem = lstPaths.Count;
                                        oPath.TotalFoundItem = oPath.TotalItem;
                                        oPath.FileSize = lstPaths.Sum(x => x.Length);

                                        GlobalObjects.SERIALIZE_DATA.SerializeObjToXML2<string>(lstPaths.Select(x => x.FullName).ToList(), oPath.FileDetails, false);
                                        AddFoundItems(oPath);
                                    }

                                    lstPaths = null;
                                    break;
                                }

                            case ePathType.Sqlite:
                                try
                                {
                                    // Opens the database at PathToScan and passes the entry's
                                    // table and column names to getCount.
                                    oSQliteCore.CreateConnection(b.PathToScan, false, false, false);
                                    int nCount = oSQliteCore.getCount(b.SqliteTableNames, b.SqliteColumns);
                                    cPrivacyFoundItem oSqlite = new cPrivacyFoundItem()
                                    {
                                        SubTraceType = b.SubTraceType,
                                        TraceType = b.TraceType,
                                        SubType = b.SubType,
                                        FileSize = NativeWin32Calls.GetFileSize(b.PathToScan),
                                        TotalItem = nCount
                                    };
                                    oSqlite.TotalFoundItem = oSqlite.TotalItem;
                                    oSqlite.FileDetails = b.PathToScan;
                                    oSqlite.PathType = b.PathType;
                                }
                                catch (SQLiteException ex)
                                {
                                    Trace.WriteLine(ex);
                                }
                                catch (Exception ex)
                                {
                                    GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name + ": " + b.PathToScan, ex);
                                }
                                break;
                            case ePathType.ShellFolder:
                                // Only the recycle-bin sub-type is handled; any other ShellFolder
                                // entry falls through without producing an item.
                                if (b.SubTraceType == eSubPrivacyTraceType.System_RecycleBin)
                                {

                                    if (oProcessAsyncBackgroundWorker.CancellationPending)
                                    {
                                        oProcessAsyncBackgroundWorker.CancelAsync();
                                        return;
                                    }

                                    if (JunkPrivScanProgress != null)
                                        JunkPrivScanProgress(eSubPrivacyTraceType.System_RecycleBin.ToString(), b.TraceType);


                                    // The shell query acts as the gate: nothing is added unless
                                    // the shell reports at least one item in the bin.
                                    cPrivacyFoundItem oPath = GetRecycleBinItems();

                                    List<cDeletedRecycleBinItem> lstDrbItem = ListAllRecycleBinItem();

                                    if (oPath.TotalItem > 0)
                                    {
                                        oPath.FileDetails = Path.Combine(GlobalObjects.GetJunkLogPath(), b.FileDetailsName + ".plist");

                                        // The count from the enumerated list replaces the shell's
                                        // count, and its summed size replaces the shell's size
                                        // only when that sum is positive. For example, if the
                                        // shell reports 5 items and 1000 bytes and the list holds
                                        // 4 items whose sizes sum to 0, the result is TotalItem 4
                                        // and FileSize 1000.
                                        oPath.TotalItem = lstDrbItem.Count;
                                        oPath.TotalFoundItem = oPath.TotalItem;

                                        long nSize = lstDrbItem.Sum(x => x.nDeletedPathSize);
                                        if (nSize > 0)
                                            oPath.FileSize = nSize;

                                        // The full cDeletedRecycleBinItem records are serialized,
                                        // so the cleaner can match on the original path and delete
                                        // the stored copy.
                                        GlobalObjects.SERIALIZE_DATA.SerializeObjToXML2<cDeletedRecycleBinItem>(lstDrbItem, oPath.FileDetails, false);

                                        AddFoundItems(oPath);
                                    }
                                }
                                break;
                            default:
                                break;
                        }




                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, ex);
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, ex);
            }
            return bReturn;
        }

        /// <summary>
        /// Loads the deleted-item records through cRecycleBinScanner and returns a copy of its
        /// DeletedItems list. If loading or copying throws, the result is null. The finally block
        /// clears only the local variable after the return value has been taken, so it does not
        /// change what the caller gets.
        /// </summary>
        public List<cDeletedRecycleBinItem> ListAllRecycleBinItem()
        {
            List<cDeletedRecycleBinItem> lstDri = null;
            try
            {
                cRecycleBinScanner oLstItems = new cRecycleBinScanner();
                oLstItems.LoadDeletedItems();

                lstDri = new List<cDeletedRecycleBinItem>(oLstItems.DeletedItems);

                return lstDri;
            }
            catch (Exception)
            {
                return lstDri;
            }
            finally
            {
                lstDri = null;
            }
        }


        /// <summary>
        /// Collects the paths of files that match sSearch under sDir, depth first: the directory's
        /// own files come first, then each subdirectory's results in turn. A directory that CanRead
        /// rejects, or one that throws, contributes nothing, and the walk carries on with its
        /// siblings.
        /// </summary>
        private List<string> GetFilesAndDirs(string sDir, string sSearch)
        {
            List<string> lstFoundFiles = new List<string>();

            try
            {
                if (oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    oProcessAsyncBackgroundWorker.CancelAsync();
                    return lstFoundFiles;
                }

                if (CanRead(sDir))
                {
                    lstFoundFiles.AddRange(Directory.GetFiles(sDir, sSearch, SearchOption.TopDirectoryOnly));

                    foreach (string f in Directory.GetDirectories(sDir))
                    {
                        lstFoundFiles.AddRange(GetFilesAndDirs(f, sSearch));
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (Exception)
            {
            }
            return lstFoundFiles;
        }

        /// <summary>
        /// Dispatches on the compile-time type argument T rather than the runtime type. An item
        /// passed through a variable typed as object or as a base type matches neither branch and
        /// is not added. Nothing is added at all while IgnoreAddingIfRecentScan(true) returns true.
        /// </summary>
        public void AddFoundItems<T>(T oFoundItem)
        {
            try
            {
                if (IgnoreAddingIfRecentScan(true))
                    return;

                if (typeof(T) == typeof(cPrivacyFoundItem))
                {
                    cPrivacyFoundItem item = (oFoundItem as cPrivacyFoundItem);
                    BrileDor.Base.ScanResult oScanResult = new BrileDor.Base.ScanResult() { SubCategory = item.SubType, PrivacyFoundItem = item };
                    LsPrivFoundItems.Add(oScanResult);

                    // A second ScanResult is created for the event. A handler that changes it does
                    // not change the stored one, though both share the same found item.
                    if (JunkPrivItemFound != null)
                        JunkPrivItemFound(new BrileDor.Base.ScanResult() { SubCategory = item.SubType, PrivacyFoundItem = item });

                    Trace.WriteLine(String.Format("AddFoundItems - {0}-{1}-{2}", item.SubType, item.TotalItem, NativeWin32Calls.GetFormattedSize(item.FileSize)));
                }
                else if (typeof(T) == typeof(cJunkFoundItem))
                {
                    cJunkFoundItem junk = (oFoundItem as cJunkFoundItem);
                    BrileDor.Base.ScanResult oScanResult = new BrileDor.Base.ScanResult() { SubCategory = junk.SubType, JunkFoundItem = junk };
                    LsJunkFoundItems.Add(oScanResult);

                    if (JunkPrivItemFound != null)
                        JunkPrivItemFound(new BrileDor.Base.ScanResult() { SubCategory = junk.SubType, JunkFoundItem = junk });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, ex);
            }
        }


        /// <summary>
        /// Builds the recycle-bin privacy item from SHQueryRecycleBin, which with a null root path
        /// reports totals across all drives. If an exception occurs, the item is returned as far as
        /// it was filled.
        /// </summary>
        public cPrivacyFoundItem GetRecycleBinItems()
        {
            cPrivacyFoundItem pf = null;
            try
            {
                pf = new cPrivacyFoundItem();
                pf.SubTraceType = eSubPrivacyTraceType.System_RecycleBin;
                pf.TraceType = ePrivacyTraceType.System;
                pf.SubType = eSubTypes.Disk_System;
                pf.PathType = ePathType.ShellFolder;

                // Two struct declarations exist: one is used when GetPlatform reports X86 and the
                // other in every other case. Both fill the item the same way, and cbSize must hold
                // the struct's marshalled size before the call.
                if (NativeWin32Calls.GetPlatform() != cEnumsAll.PROC_ARCHITECTURE.X86)
                {
                    cRecycleBin.SHQUERYRBINFO info = new cRecycleBin.SHQUERYRBINFO();
                    info.cbSize = Marshal.SizeOf(info.GetType());
                    cRecycleBin.SHQueryRecycleBin(null, ref info);

                    // This console output is diagnostic only, and the X86 branch does not produce
                    // it.
                    Console.WriteLine("cbSize: " + info.cbSize.ToString());
                    Console.WriteLine("i64Size: " + info.i64Size.ToString());
                    Console.WriteLine("i64NumItems: " + info.i64NumItems.ToString());

                    pf.TotalItem = (long)info.i64NumItems;
                    pf.TotalFoundItem = pf.TotalItem;

                    pf.FileSize = (long)info.i64Size;
                }
                else
                {
                    cRecycleBin32Bit.SHQUERYRBINFO info = new cRecycleBin32Bit.SHQUERYRBINFO();
                    info.cbSize = Marshal.SizeOf(info.GetType());
                    cRecycleBin32Bit.SHQueryRecycleBin(null, ref info);

                    pf.TotalItem = (long)info.i64NumItems;
                    pf.TotalFoundItem = pf.TotalItem;

                    pf.FileSize = (long)info.i64Size;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, ex);
            }
            return pf;
        }

        /// <summary>
        /// Walks JunkPrivacyLocs.LsJunkPathList and records existing files and non-empty folders as
        /// cJunkFoundItem entries; Registry, ShellFolder and Sqlite entries are passed over.
        /// Cancellation and section filtering work as in the privacy pass. The method returns false
        /// on every path.
        /// </summary>
        public bool ScanJunkItems()
        {
            bool bReturn = false;
            try
            {
                JunkPrivacyLocs.GetJunkPathsToScan();

                if (this.JunkPrivSectionScanChanged != null)
                    JunkPrivSectionScanChanged(eBaseSections.Disk_Junk_Cleaner);

                cHardwareManager cHwManager = new cHardwareManager();


                JunkPrivacyLocs.LsJunkPathList.ForEach(b =>
                {
                    try
                    {
                        if (oProcessAsyncBackgroundWorker.CancellationPending)
                        {
                            oProcessAsyncBackgroundWorker.CancelAsync();
                            return;
                        }

                        if (!DtScanSection.ContainsKey(b.SubType) || !(DtScanSection[b.SubType]))
                            return;


                        switch (b.PathType)
                        {
                            case ePathType.File:

                                // Unlike the privacy pass, the junk pass reports progress only for
                                // files that exist.
                                if (File.Exists(b.PathToScan))
                                {
                                    cJunkFoundItem oPath = new cJunkFoundItem();
                                    oPath.TraceType = b.TraceType;
                                    oPath.SubType = b.SubType;
                                    oPath.TotalItem = 1;
                                    oPath.TotalFoundItem = oPath.TotalItem;
                                    oPath.FileSize = NativeWin32Calls.GetFileSize(b.PathToScan);
                                    oPath.FileDetails = b.PathToScan;
                                    oPath.PathType = b.PathType;
                                    AddFoundItems(oPath);

                                    if (JunkPrivScanProgress != null)
                                        JunkPrivScanProgress(b.PathToScan, b.TraceType);



                                }
                                break;
                            case ePathType.Folder:
                                try
                                {
                                    if (!Directory.Exists(b.PathToScan))
                                        return;

                                    // ExtensionToScan is handed to GetFiles unchanged, so it must
                                    // be a search pattern in its own right. A null or empty value
                                    // falls back to *.*.
                                    string sSearchPattern = String.IsNullOrEmpty(b.ExtensionToScan) ? "*.*" : b.ExtensionToScan;


                                    List<System.IO.FileInfo> lstJunkFilesToClean = null;



                                    // Junk folder items use the same .plist scheme as privacy
                                    // folders. The matched file names are written under the junk
                                    // log path, and FileDetails holds that file's path.
                                    cJunkFoundItem oPath = new cJunkFoundItem();
                                    oPath.TraceType = b.TraceType;
                                    oPath.SubType = b.SubType;
                                    oPath.FileDetails = Path.Combine(GlobalObjects.GetJunkLogPath(), b.FileDetailsName + ".plist");
                                    oPath.PathType = b.PathType;

                                    if (b.ScanRecursive)
                                        lstJunkFilesToClean = ListAllFilesInFolderFaster(b.PathToScan, sSearchPattern, oPath, true);
                                    else
                                        lstJunkFilesToClean = ListAllFilesInFolderFaster(b.PathToScan, sSearchPattern, oPath, false);


                                    if (lstJunkFilesToClean != null && lstJunkFilesToClean.Count > 0)
                                    {
                                        oPath.TotalItem = lstJunkFilesToClean.Count;
                                        oPath.TotalFoundItem = oPath.TotalItem;
                                        oPath.FileSize = lstJunkFilesToClean.Sum(x => x.Length);
                                        GlobalObjects.SERIALIZE_DATA.SerializeObjToXML2<string>(lstJunkFilesToClean.Select(x => x.FullName).ToList(), oPath.FileDetails, false);
                                        AddFoundItems(oPath);
                                    }

                                    lstJunkFilesToClean = null;
                                }
                                catch (Exception ex)
                                {
                                    GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, ex);
                                }
                                break;
                            case ePathType.Registry:
                                break;
                            case ePathType.ShellFolder:
                                break;
                            case ePathType.Sqlite:
                                break;
                            default:
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, ex);
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, ex);
            }
            return bReturn;
        }

        /// <summary>
        /// Removes from the list, in place, every path that ends with the scan-result extension, so
        /// those files are never offered for cleaning. A null list is left untouched, and an
        /// exception is logged.
        /// </summary>
        public void ExludeJunkItems(ref List<string> LsFilesScanned)
        {
            try
            {
                if (LsFilesScanned != null)
                    LsFilesScanned.RemoveAll(x =>
                    {

                        if (x.EndsWith(GlobalObjects.SERIALIZE_DATA.GetScanResultExtension()))
                        {
                            System.Diagnostics.Trace.Write(MethodInfo.GetCurrentMethod().Name);
                            return true;
                        }
                        return false;
                    });

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Decides readability from the directory's ACL by checking both explicit and inherited
        /// rules. It returns true when some Read rule allows and none denies, provided the
        /// directory is not a reparse point. Rules are not matched to the current user, so a Deny
        /// for any account makes the directory count as unreadable. GetAccessControl can throw for
        /// a missing or inaccessible path, and the callers catch that.
        /// </summary>
        public bool CanRead(string path)
        {
            bool readAllow = false;
            bool readDeny = false;
            var accessControlList = System.IO.Directory.GetAccessControl(path);
            if (accessControlList == null)
                return false;



            var accessRules = accessControlList.GetAccessRules(true, true,
                                        typeof(System.Security.Principal.SecurityIdentifier));
            if (accessRules == null)
                return false;

            foreach (FileSystemAccessRule rule in accessRules)
            {
                // A rule is kept only if it grants every bit of FileSystemRights.Read. A
                // FullControl rule passes this test, while a rule granting ReadData alone does
                // not.
                if ((System.Security.AccessControl.FileSystemRights.Read & rule.FileSystemRights) !=
                                                        System.Security.AccessControl.FileSystemRights.Read)
                    continue;

                if (rule.AccessControlType == System.Security.AccessControl.AccessControlType.Allow)
                    readAllow = true;
                else if (rule.AccessControlType == System.Security.AccessControl.AccessControlType.Deny)
                    readDeny = true;
            }

            // Reparse points such as junctions and symbolic links are refused, which keeps the
            // recursive walks from following links into other trees or back into themselves.
            if (readAllow && !readDeny)
                return (new DirectoryInfo(path).Attributes & FileAttributes.ReparsePoint) != FileAttributes.ReparsePoint;
            else
                return (readAllow && !readDeny);


        }


        /// <summary>
        /// Gathers FileInfo objects matching wildcard under dirPath, taking this directory's files
        /// first and then each subdirectory's. nTrial is passed by value and incremented once per
        /// call, so it equals the directory's nesting depth, with dirPath at 1; the progress event
        /// fires only when that depth is a multiple of 250. A directory that fails CanRead or
        /// throws adds nothing, and the walk goes on with its siblings.
        /// </summary>
        private List<System.IO.FileInfo> ListAllFilesInFolder<T>(string dirPath, string wildcard, T oFoundItem, bool includeSubs = true, int nTrial = 0)
        {
            List<System.IO.FileInfo> lstFiles = new List<System.IO.FileInfo>();
            try
            {
                if (oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    oProcessAsyncBackgroundWorker.CancelAsync();
                    return lstFiles;
                }

                nTrial++;

                if (nTrial % 250 == 0)
                {
                    // T decides the cast: anything that is not a cPrivacyFoundItem is treated as a
                    // cJunkFoundItem.
                    if (oFoundItem is cPrivacyFoundItem)
                    {
                        if (this.JunkPrivScanProgress != null)
                            this.JunkPrivScanProgress(dirPath, (oFoundItem as cPrivacyFoundItem).TraceType);
                    }
                    else
                    {
                        if (this.JunkPrivScanProgress != null)
                            this.JunkPrivScanProgress(dirPath, (oFoundItem as cJunkFoundItem).TraceType);
                    }
                }


                if (CanRead(dirPath))
                {
                    // The top level is listed before any subdirectory. Its FileInfo objects carry
                    // the Length values the scan later sums.
                    DirectoryInfo searchDir = new System.IO.DirectoryInfo(dirPath);
                    lstFiles.AddRange(searchDir.GetFiles(wildcard, SearchOption.TopDirectoryOnly));

                    if (includeSubs)
                    {
                        foreach (System.IO.DirectoryInfo subdir in searchDir.GetDirectories())
                        {
                            lstFiles.AddRange(ListAllFilesInFolder<T>(subdir.FullName, wildcard, oFoundItem, includeSubs, nTrial));
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
            return lstFiles;
        }

        /// <summary>
        /// Runs ListAllFilesInFolder on a copy of its result, then removes every entry for which
        /// cFileSystemHelper.FileExists returns false. The counts and sizes reported by the scan
        /// therefore cover only files that pass that check. An exception is traced, and the list is
        /// returned as it stood.
        /// </summary>
        private List<System.IO.FileInfo> ListAllFilesInFolderFaster<T>(string dirPath, string wildcard, T oFoundItem, bool includeSubs = true, int nTrial = 0)
        {
            List<System.IO.FileInfo> lstFiles = new List<System.IO.FileInfo>();
            try
            {
                lstFiles = new List<FileInfo>(ListAllFilesInFolder<T>(dirPath, wildcard, oFoundItem, includeSubs, nTrial));

                lstFiles.RemoveAll(X =>
                {
                    return !cFileSystemHelper.FileExists(X.FullName);
                });
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
            }


            return lstFiles;
        }

        /// <summary>
        /// Cleans only the paths named in lstFolderPath, comparing them to saved paths
        /// case-insensitively through ToLower. A file item is deleted when its path is selected.
        /// Folder and recycle-bin items have their saved list read back, the selected entries
        /// deleted and removed, and the list rewritten, so a later pass sees only what is left. The
        /// loop ends at StopClean, at a failed rewrite of a folder list, or at an exception, and
        /// the method returns false on every path.
        /// </summary>
        public bool RemoveJunkPrivTraces(List<string> lstFolderPath, IEnumerable<BrileDor.Base.ScanResult> LsDetectedItems, ref int nCurrrentCount)
        {
            int nItemCount = 0;
            try
            {
                PauseClean = false;
                StopClean = false;

                long nTotalSize = 0;
                // Each item's junk part and privacy part are summed from their own side. For
                // example, one junk item of 100 bytes and one privacy item of 50 bytes give 150.
                if (LsDetectedItems != null)
                    nTotalSize = LsDetectedItems.Where(x => x.JunkFoundItem != null).Sum(x => x.JunkFoundItem.FileSize) + LsDetectedItems.Where(x => x.PrivacyFoundItem != null).Sum(x => x.PrivacyFoundItem.FileSize);

                if (JunkPrivCleanInitiated != null)
                    JunkPrivCleanInitiated(true, nTotalSize);

                // All serves as a loop that can stop early: the callback returns true to go on and
                // false to end the enumeration.
                LsDetectedItems.All(mItem =>
                {

                    while (PauseClean)
                        System.Threading.Thread.Sleep(250);

                    if (StopClean)
                        return false;


                    if (JunkPrivCleanProgress != null)
                        JunkPrivCleanProgress(++nItemCount, mItem);

                    // Each item is expected to carry either PrivacyFoundItem or JunkFoundItem.
                    // When the privacy part is null, the junk part is used without a null check.
                    if (mItem.PrivacyFoundItem != null)
                        switch (mItem.PrivacyFoundItem.PathType)
                        {
                            case ePathType.File:
                                // A file item matches when its full path equals a selected path,
                                // ignoring case. An unselected file gets Cleaned 0.
                                if (lstFolderPath.Count(Y => Y.ToLower().Equals(mItem.PrivacyFoundItem.FileDetails.ToLower())) > 0)
                                {
                                    this.TryDeleteFile(mItem.PrivacyFoundItem.FileDetails);
                                    mItem.Cleaned = 1;
                                }
                                else
                                    mItem.Cleaned = 0;
                                break;
                            case ePathType.Folder:
                                // The list comes from the .plist written by the scan and is sorted
                                // in descending order before deletion. For example, with saved
                                // paths C:\a.txt and C:\b.txt and only b selected, b is deleted,
                                // the file is rewritten holding a alone, and Cleaned is 0.
                                List<string> lstPaths = GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXMLColl<string>(mItem.PrivacyFoundItem.FileDetails).OrderByDescending(x => x).ToList();
                                lstPaths.RemoveAll(X =>
                                {
                                    // A selected entry leaves the list whether or not
                                    // TryDeleteFile succeeded on it.
                                    bool isWithinFolder = lstFolderPath.Count(Y => Y.ToLower().Equals(X.ToLower())) > 0;
                                    if (isWithinFolder)
                                    {
                                        this.TryDeleteFile(X);
                                        return true;
                                    }
                                    return false;
                                });

                                // A failed rewrite returns false from the callback, which ends the
                                // whole clean, not just this item.
                                if (!GlobalObjects.SERIALIZE_DATA.SerializeObjToXML<List<string>>(lstPaths, mItem.PrivacyFoundItem.FileDetails, true))
                                    return false;


                                if (lstPaths.Count == 0)
                                    mItem.Cleaned = 1;
                                else
                                    mItem.Cleaned = 0;
                                break;

                            case ePathType.Registry:
                                break;
                            case ePathType.Sqlite:
                                break;
                            case ePathType.ShellFolder:
                                try
                                {
                                    // Recycle-bin entries are matched by the path the item had
                                    // before deletion but removed by deleting its stored copy, as
                                    // a folder or a file according to IsFolder.
                                    List<cDeletedRecycleBinItem> lstDeletedItems = GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXMLColl<cDeletedRecycleBinItem>(mItem.PrivacyFoundItem.FileDetails).ToList();
                                    lstDeletedItems.RemoveAll(oDRBItem =>
                                    {
                                        bool isWithinFolder = lstFolderPath.Count(Y => Y.ToLower().Equals(oDRBItem.sDeletedPath.ToLower())) > 0;
                                        if (isWithinFolder)
                                        {
                                            if (oDRBItem.IsFolder)
                                                this.TryDeleteFolder(oDRBItem.sRecycleBinPath);
                                            else
                                                this.TryDeleteFile(oDRBItem.sRecycleBinPath);

                                            return true;
                                        }
                                        return false;
                                    });
                                    // TotalItem drops to the number of entries still in the bin
                                    // list, and Cleaned becomes 1 only when that list is empty.
                                    mItem.PrivacyFoundItem.TotalItem = lstDeletedItems.Count;
                                    GlobalObjects.SERIALIZE_DATA.SerializeObjToXML<List<cDeletedRecycleBinItem>>(lstDeletedItems, mItem.PrivacyFoundItem.FileDetails, true);

                                    if (lstDeletedItems.Count == 0)
                                        mItem.Cleaned = 1;
                                    else
                                        mItem.Cleaned = 0;

                                }
                                catch (Exception ex)
                                {
                                    GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, ex);
                                }
                                break;
                            default:
                                break;
                        }
                    else
                        switch (mItem.JunkFoundItem.PathType)
                        {
                            case ePathType.ShellFolder:
                                try
                                {
                                    // Junk items of the ShellFolder type get the same bin-list
                                    // handling as the privacy branch.
                                    List<cDeletedRecycleBinItem> lstDeletedItems = GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXMLColl<cDeletedRecycleBinItem>(mItem.JunkFoundItem.FileDetails).ToList();
                                    lstDeletedItems.RemoveAll(oDRBItem =>
                                    {
                                        bool isWithinFolder = lstFolderPath.Count(Y => Y.ToLower().Equals(oDRBItem.sDeletedPath.ToLower())) > 0;
                                        if (isWithinFolder)
                                        {
                                            if (oDRBItem.IsFolder)
                                                this.TryDeleteFolder(oDRBItem.sRecycleBinPath);
                                            else
                                                this.TryDeleteFile(oDRBItem.sRecycleBinPath);

                                            return true;
                                        }

                                        return false;
                                    });

                                    mItem.JunkFoundItem.TotalItem = lstDeletedItems.Count;
                                    GlobalObjects.SERIALIZE_DATA.SerializeObjToXML<List<cDeletedRecycleBinItem>>(lstDeletedItems, mItem.JunkFoundItem.FileDetails, true);

                                    if (lstDeletedItems.Count == 0)
                                        mItem.Cleaned = 1;
                                    else
                                        mItem.Cleaned = 0;

                                }
                                catch (Exception ex)
                                {
                                    GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, ex);
                                }
                                break;

                            // Junk items of type File are deleted and marked cleaned when their
                            // path is selected.
                            case ePathType.File:
                                if (lstFolderPath.Count(Y => Y.ToLower().Equals(mItem.JunkFoundItem.FileDetails.ToLower())) > 0)
                                {
                                    this.TryDeleteFile(mItem.JunkFoundItem.FileDetails);
                                    mItem.Cleaned = 1;
                                }
                                else
                                    mItem.Cleaned = 0;
                                break;
                            case ePathType.Folder:
                                try
                                {
                                    List<string> lstPaths = GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXMLColl<string>(mItem.JunkFoundItem.FileDetails).OrderByDescending(x => x).ToList();
                                    lstPaths.RemoveAll(X =>
                                    {
                                        bool isWithinFolder = lstFolderPath.Count(Y => Y.ToLower().Equals(X.ToLower())) > 0;
                                        if (isWithinFolder)
                                        {
                                            this.TryDeleteFile(X);
                                            return true;
                                        }
                                        return false;
                                    });

                                    if (!GlobalObjects.SERIALIZE_DATA.SerializeObjToXML<List<string>>(lstPaths, mItem.JunkFoundItem.FileDetails, true))
                                        return false;

                                    int nPaths = lstPaths.Count;

                                    // The junk folder case also sets TotalItem to the number of
                                    // paths still listed.
                                    mItem.JunkFoundItem.TotalItem = nPaths;

                                    if (nPaths == 0)
                                        mItem.Cleaned = 1;
                                    else
                                        mItem.Cleaned = 0;
                                }
                                catch (Exception ex)
                                {
                                    GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, ex);
                                }
                                break;
                            case ePathType.Registry:
                                break;
                            case ePathType.Sqlite:
                                break;
                            default:
                                break;
                        }
                    return true;

                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, ex);
            }
            finally
            {
                if (this.JunkPrivCleanCompleted != null)
                    this.JunkPrivCleanCompleted(GlobalObjects.ISREBOOTCLEANINGREQUIRED);
            }

            return false;
        }

        /// <summary>
        /// Cleans every detected item without a selection list: files are deleted, folder lists are
        /// worked through in full, and any ShellFolder item empties the whole recycle bin. Unlike
        /// the selective overload, it does not reset PauseClean or StopClean, so a StopClean left
        /// true ends this clean at its first item. Cleaned is set to 1 for each File, Folder and
        /// ShellFolder item whatever the deletions returned, and the method returns false on every
        /// path.
        /// </summary>
        public bool RemoveJunkPrivTraces(IEnumerable<BrileDor.Base.ScanResult> LsDetectedItems, ref int nCurrrentCount)
        {
            int nItemCount = 0;
            try
            {
                long nTotalSize = 0;
                if (LsDetectedItems != null)
                    nTotalSize = LsDetectedItems.Where(x => x.JunkFoundItem != null).Sum(x => x.JunkFoundItem.FileSize) + LsDetectedItems.Where(x => x.PrivacyFoundItem != null).Sum(x => x.PrivacyFoundItem.FileSize);

                if (JunkPrivCleanInitiated != null)
                    JunkPrivCleanInitiated(true, nTotalSize);


                LsDetectedItems.All(mItem =>
                {

                    // Pause and stop are honoured only between items.
                    while (PauseClean)
                        System.Threading.Thread.Sleep(250);

                    if (StopClean)
                        return false;

                    if (JunkPrivCleanProgress != null)
                        JunkPrivCleanProgress(++nItemCount, mItem);

                    if (mItem.PrivacyFoundItem != null)
                        switch (mItem.PrivacyFoundItem.PathType)
                        {

                            case ePathType.Registry:
                                break;
                            case ePathType.Sqlite:
                                break;
                            case ePathType.ShellFolder:

                                // Empties the entire bin, not just the entries saved in
                                // FileDetails, and a second ShellFolder item empties it again.
                                cRecycleBin.emptyRecycleBin();

                                mItem.Cleaned = 1;
                                break;
                            case ePathType.File:
                                this.TryDeleteFile(mItem.PrivacyFoundItem.FileDetails);
                                mItem.Cleaned = 1;
                                break;
                            case ePathType.Folder:
                                List<string> lstPaths = GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXMLColl<string>(mItem.PrivacyFoundItem.FileDetails).OrderByDescending(x => x).ToList();
                                // Entries for which TryDeleteFile returns true leave the list, so
                                // the rewritten file keeps only the paths that could not be
                                // deleted.
                                lstPaths.RemoveAll(x => this.TryDeleteFile(x));

                                if (!GlobalObjects.SERIALIZE_DATA.SerializeObjToXML<List<string>>(lstPaths, mItem.PrivacyFoundItem.FileDetails, true))
                                    return false;


                                mItem.Cleaned = 1;

                                break;

                            default:
                                break;
                        }
                    else
                        switch (mItem.JunkFoundItem.PathType)
                        {
                            case ePathType.ShellFolder:
                                cRecycleBin.emptyRecycleBin();

                                mItem.Cleaned = 1;
                                break;
                            case ePathType.File:
                                this.TryDeleteFile(mItem.JunkFoundItem.FileDetails);
                                mItem.Cleaned = 1;

                                break;
                            case ePathType.Folder:
                                List<string> lstFilePath = GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXMLColl<string>(mItem.JunkFoundItem.FileDetails).OrderByDescending(x => x).ToList();
                                lstFilePath.RemoveAll(x => this.TryDeleteFile(x));

                                if (!GlobalObjects.SERIALIZE_DATA.SerializeObjToXML<List<string>>(lstFilePath, mItem.JunkFoundItem.FileDetails, true))
                                    return false;

                                mItem.Cleaned = 1;

                                break;

                            case ePathType.Registry:
                                break;
                            default:
                                break;
                        }
                    return true;

                });

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, ex);
            }
            finally
            {
                if (this.JunkPrivCleanCompleted != null)
                    this.JunkPrivCleanCompleted(GlobalObjects.ISREBOOTCLEANINGREQUIRED);
            }
            return false;
        }
        #endregion Private Functions
    }
}
