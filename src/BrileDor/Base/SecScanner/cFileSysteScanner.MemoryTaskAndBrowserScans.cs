/*
 * Finds threat-database matches among running services, loaded process modules, scheduled tasks
 * and startup services, and browser profile folders, and turns each hit into a cSecurityScanResult
 * handed to NotifyFoundStatus. Each scan loads a signature table through cUpdates.LoadTable,
 * mostly a dictionary from threat id to strings. It then enumerates live items and reports an item
 * when its lowercased path contains one of those strings; the process scan instead compares a
 * per-file 64-bit checksum against the Md5Hash table. The bIsScanStop flag is read between steps:
 * some loops check it per item, others only before they start. Failures are logged through
 * GlobalObjects.AppLogger and swallowed at item or method level, and most methods end by calling
 * MemoryManagement.FlushMemory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

using System.Linq;
using System.Text;
using BrileDor.SecBase;
using BrileDor.StartupManager;
using BrileDor.Utility;

namespace BrileDor.Base.SecScanner
{
    public partial class cFileSysteScanner
    {

        #region Scan Proccess
        /// <summary>
        /// Matches every installed service against the Services table. A service is reported once
        /// for each table entry that has at least one string occurring, ignoring case, anywhere in
        /// the service's file path. For example, with entries {3: ["abc"], 7: ["bc"]}, a path
        /// ending in "abc.exe" yields two results, with ids 3 and 7. The stop flag is read once
        /// before enumeration, so a started service loop runs through.
        /// </summary>
        private void ScanProccess()
        {
            Dictionary<int, List<string>> ProdDict = null;
            List<cServiceController> ServList = null;
            List<string> SearchDirectory = null;

            try
            {
                ProdDict = new Dictionary<int, List<string>>();
                ServList = new List<cServiceController>();
                SearchDirectory = new List<string>();
                // LoadTable fills ProdDict by reference; a false return or an empty table skips
                // the scan, and nothing is reported.
                if (cUpdates.LoadTable(ref ProdDict, cEnumsAll.eDatabaseUpdateTables.Services))
                {
                    if (ProdDict.Count > 0)
                    {
                        ProdDict.All(x =>
                        {
                            SearchDirectory.AddRange(x.Value);
                            return true;
                        });
                        if (bIsScanStop) { return; }
                        // GetServices is called only after the stop check, so a stopped scan does
                        // not query services; the result is materialized into a list for ForEach.
                        var ServiceList = cServiceController.GetServices().ToList();
                        string VirusDetails = "";
                        int iServiceIndex = 0;
                        ServiceList.ForEach(line =>
                        {
                            iServiceIndex = iServiceIndex + 1;
                            // The per-service try keeps one failing service from aborting the
                            // rest, for example one whose path is null and throws on ToLower.
                            try
                            {
                                foreach (var iString in ProdDict)
                                {
                                    // FirstOrDefault returns the first table string found in the
                                    // lowercased path, or null when there is none; the path is
                                    // lowercased again for each candidate string.
                                    var res0 = iString.Value.FirstOrDefault(x => line.sServiceFilePath.ToLower().Contains(x.ToLower()));
                                    if (!(res0 == null))
                                    {
                                        VirusDetails = res0;
                                        // The dictionary key, not the matched string, becomes the
                                        // threat id passed on to NotifyFoundStatus.
                                        GetServiceScanResult(eSubTypes.Sec_Services, BrileDor.SecBase.eSecScanType.Services, eBaseSections.Security_Services, cEnumsAll.eScanItemType.Services, cEnumsAll.eScanSection.HiddenSearch, cEnumsAll.eDatabaseUpdateTables.Services, iString.Key, line);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException(eGenRandomNo.causer938528768, ex);
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures from LoadTable or service enumeration; the scan then ends with
                // no further results.
                GlobalObjects.AppLogger.LogException(eGenRandomNo.causer938528768, ex);

            }
            finally
            {
                // The finally also runs on the early stop return, so the memory flush happens on
                // every exit path.
                ProdDict = null;
                ServList = null;
                SearchDirectory = null;
                BrileDor.Utility.MemoryManagement.FlushMemory();
            }
        }
        #endregion

        #region Scan Cruptedfile
        /// <summary>
        /// Checks the file behind every loaded process module against the Md5Hash table, using a
        /// 64-bit value from GetCrcInt64OfFile. Each hit is reported under the Process table and
        /// the SystemMemory section, with the file's MD5 attached. The dHashSignatures field is
        /// replaced here and stays filled after return, while md5List is a flat copy of all its
        /// values used for the membership test.
        /// </summary>
        private void CruptedfileScanProccess()
        {
            List<long> md5List = null;
            List<string> SearchProcess = null;
            List<string> SearchDirectoryByKeywords = null;

            try
            {
                // Replaces the shared dHashSignatures field, so entries from any earlier load are
                // dropped before LoadTable runs.
                dHashSignatures = new Dictionary<int, List<long>>();
                md5List = new List<long>();
                SearchDirectoryByKeywords = new List<string>();
                if (cUpdates.LoadTable(ref dHashSignatures, cEnumsAll.eDatabaseUpdateTables.Md5Hash))
                {
                    // All with a predicate that always returns true visits every entry; here it
                    // only serves as a loop that flattens every checksum list into md5List.
                    dHashSignatures.All(x =>
                    {
                        md5List.AddRange(x.Value);
                        return true;
                    });
                    // GetProcessPath returns lowercased module paths, deduplicated wherever a
                    // process's module list was readable.
                    SearchProcess = GetProcessPath();
                    long crc = 0;

                    int j = 0;
                    foreach (var item in SearchProcess)
                    {
                        // Any exception while handling one path lands in the per-item catch below,
                        // so the loop moves on to the next path.
                        try
                        {
                            j++;
                            if (File.Exists(item))
                            {
                                // Stop is checked per existing file, so a stop request ends the
                                // loop at the next file found on disk, and the finally still runs.
                                if (bIsScanStop) { return; }
                                // j counts every path, including ones that no longer exist, so the
                                // progress display fires on the 500th, 1000th and later items only
                                // when that item exists as a file.
                                if (j % 500 == 0)
                                {
                                    UIDisplay(item);
                                }
                                crc = item.GetCrcInt64OfFile();
                                // List.Contains is a linear search over all checksums from every
                                // table entry.
                                if (md5List.Contains(crc))
                                {
                                    // When a checksum sits under several keys, FirstOrDefault
                                    // picks the first key in dictionary enumeration order; the
                                    // Contains test above guarantees at least one key holds it.
                                    var getKey = dHashSignatures.FirstOrDefault(x => x.Value.Contains(crc)).Key;
                                    AddScanResult(eSubTypes.Sec_Services, BrileDor.SecBase.eSecScanType.Services, eBaseSections.Security_Services, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.SystemMemory, cEnumsAll.eDatabaseUpdateTables.Process, getKey, item, GetFileMd5Hash(item));

                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException(eGenRandomNo.causer938528768, ex);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(eGenRandomNo.causer938528768, ex);
            }
            finally
            {
                md5List = null;
                SearchProcess = null;
                SearchDirectoryByKeywords = null;
                BrileDor.Utility.MemoryManagement.FlushMemory();
            }
        }
        #endregion

        #region Search In cmd
        /// <summary>
        /// Builds the list of file paths of modules loaded in every process visible on the machine
        /// named by Information.Content, lowercased and without duplicates. When a process's module
        /// list can't be read, GetProcessFilePath supplies only its main image path, which is added
        /// without the duplicate check.
        /// </summary>
        private List<string> GetProcessPath()
        {
            List<string> modules = null;
            try
            {
                modules = new List<string>();
                string sTemp = "";
                foreach (Process proc in System.Diagnostics.Process.GetProcesses(Information.Content))
                {
                    try
                    {

                        // Reading Modules can throw Win32Exception for processes the caller cannot
                        // inspect; that case is handled below.
                        foreach (ProcessModule mod in proc.Modules)
                        {
                            try
                            {
                                sTemp = mod.FileName.ToLower();
                                // Both sides are lowercased, so paths that differ only in case
                                // count as one entry.
                                if (!modules.Contains(sTemp))
                                {
                                    modules.Add(sTemp);
                                }
                            }
                            catch (Exception ex)
                            {
                                // A module whose FileName can't be read is logged and skipped, and
                                // the rest of that process's modules are still read.
                                GlobalObjects.AppLogger.LogException(eGenRandomNo.qUS83VbQ5, ex);
                            }
                        }
                    }
                    catch (Win32Exception)//Passed Windows Process
                    {
                        try
                        {
                            if (GetProcessFilePath(IntPtr.Zero, proc, out sTemp))
                            {
                                modules.Add(sTemp.ToLower());
                            }
                        }
                        catch (Exception) { }

                    }
                    catch (InvalidOperationException ex)
                    {
                        // InvalidOperationException, for example from a process that has exited,
                        // is only traced, not written to the application log.
                        Trace.WriteLine(ex);
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException(eGenRandomNo.s09wkqw, ex);
                    }
                }
                // The returned reference is taken before the finally sets modules to null, so
                // callers still receive the filled list.
                return modules;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(eGenRandomNo.jdi94lrnsl, ex);
                // After a failure during enumeration, the paths collected so far are returned
                // rather than an empty list.
                return modules;
            }
            finally
            {
                modules = null;
                BrileDor.Utility.MemoryManagement.FlushMemory();
            }
        }
        #endregion


        #region Method For Windows Process
        /// <summary>
        /// Resolves a process's executable path through up to three native calls and stops at the
        /// first that works. The order is QueryFullProcessImageName on Windows 6.0 and later, then
        /// GetModuleFileNameEx, then GetProcessImageFileName with its device path mapped back to a
        /// drive letter. Each attempt opens and closes its own handle. Returns false with
        /// sMainModuleName empty when all three fail or anything throws.
        /// </summary>
        public bool GetProcessFilePath(IntPtr oIntPtr, Process oProcess, out string sMainModuleName)
        {
            // One 1024-character buffer is shared by all attempts and overwritten by each call,
            // including QueryDosDevice below.
            StringBuilder fileNameBuilder = new StringBuilder(1024);
            sMainModuleName = string.Empty;
            try
            {
                IntPtr processHandle = IntPtr.Zero;
                // Major version 6 and above is Windows Vista onward, where
                // QueryFullProcessImageName is available.
                if (Environment.OSVersion.Version.Major >= 6)
                {
                    // PROCESS_QUERY_INFORMATION | PROCESS_VM_READ
                    processHandle = NativeWin32Calls.OpenProcess(0x0410u, 0, (uint)oProcess.Id);
                    if (processHandle != IntPtr.Zero)
                    {
                        try
                        {
                            // length goes in as the buffer capacity and is updated by the call to
                            // the number of characters written.
                            int length = fileNameBuilder.Capacity;
                            if (NativeWin32Calls.QueryFullProcessImageName(processHandle, 0, fileNameBuilder, ref length))
                            {
                                sMainModuleName = fileNameBuilder.ToString();
                                return true;
                            }
                        }
                        finally
                        {
                            // The handle is closed even when the query fails, before the next
                            // attempt reopens the process.
                            NativeWin32Calls.CloseHandle(processHandle);
                            processHandle = IntPtr.Zero;
                        }
                    }
                }
                // PROCESS_QUERY_INFORMATION | PROCESS_VM_READ
                processHandle = NativeWin32Calls.OpenProcess(0x0410u, 0, (uint)oProcess.Id);
                if (processHandle != IntPtr.Zero)
                {
                    try
                    {
                        // IntPtr.Zero as the module handle asks for the process's main executable;
                        // a return of 0 means failure.
                        if (NativeWin32Calls.GetModuleFileNameEx(processHandle, IntPtr.Zero, fileNameBuilder, fileNameBuilder.Capacity) > (uint)0)
                        {
                            sMainModuleName = fileNameBuilder.ToString();
                            return true;
                        }

                    }
                    finally
                    {
                        NativeWin32Calls.CloseHandle(processHandle);
                        processHandle = IntPtr.Zero;
                    }
                }

                // This last attempt asks only for query-information access, so it can succeed
                // where the earlier 0x0410 opens were refused.
                processHandle = NativeWin32Calls.OpenProcess((uint)NativeEnumarable.ProcessAccessFlags.QueryInformation, 0, (uint)oProcess.Id);
                if (processHandle != IntPtr.Zero)
                {
                    string filename;
                    try
                    {
                        // GetProcessImageFileName returns a device path such as
                        // \Device\HarddiskVolume2\Windows\app.exe rather than a drive-letter path.
                        if (NativeWin32Calls.GetProcessImageFileName(processHandle, fileNameBuilder, fileNameBuilder.Capacity) > (uint)0)
                        {
                            filename = fileNameBuilder.ToString();
                            Path.GetPathRoot(filename);
                            // Each logical drive is mapped to its device name to find which one
                            // prefixes the image path.
                            string[] logicalDrives = Environment.GetLogicalDrives();
                            int i = 0;
                            while (i < (int)logicalDrives.Length)
                            {
                                // QueryDosDevice takes the drive without a trailing backslash, for
                                // example "C:" from "C:\".
                                string lpDeviceName = logicalDrives[i].TrimEnd(new char[] { '\\' });
                                // If C: maps to \Device\HarddiskVolume2, that prefix is removed to
                                // leave \Windows\app.exe, and C: is put in front, giving
                                // C:\Windows\app.exe.
                                if (NativeWin32Calls.QueryDosDevice(lpDeviceName, fileNameBuilder, fileNameBuilder.Capacity) > (uint)0 && filename.StartsWith(fileNameBuilder.ToString()))
                                {
                                    filename = filename.Remove(0, fileNameBuilder.Length);
                                    sMainModuleName = lpDeviceName + filename;
                                    return true;
                                }
                                else
                                {
                                    i++;
                                }
                            }
                        }
                    }
                    finally
                    {
                        fileNameBuilder = null;
                        NativeWin32Calls.CloseHandle(processHandle);
                        processHandle = IntPtr.Zero;
                    }
                }

                // Reached when no attempt produced a path, including when no drive's device name
                // prefixes the image path.
                return false;
            }
            catch (Exception ex)
            {
                // Exceptions here go to the console, not to the application log used elsewhere.
                Console.WriteLine(ex.Message);
                return false;
            }
            finally
            {
                fileNameBuilder = null;
                BrileDor.Utility.MemoryManagement.FlushMemory();
            }
        }
        #endregion


        #region Get Scan Result
        /// <summary>
        /// Wraps one matched service into a cSecurityScanResult and passes it, with the threat id,
        /// to NotifyFoundStatus. The stored location is the lowercased service path, while the MD5
        /// and display text use the path as read. A failure while building the result is logged,
        /// and that service goes unreported.
        /// </summary>
        private void GetServiceScanResult(eSubTypes eSubTypes, BrileDor.SecBase.eSecScanType eScanType, eBaseSections eSection, cEnumsAll.eScanItemType eItemType, cEnumsAll.eScanSection eScanSection, cEnumsAll.eDatabaseUpdateTables eSubDatabaseUpdateType, int VirusID, cServiceItem ServiceItem)
        {

            cSecurityScanResult iResult = null;

            try
            {
                iResult = new cSecurityScanResult();
                iResult.oSubTypes = eSubTypes;
                iResult.oSecScanType = eScanType;
                iResult.oBaseSections = eSection;
                iResult.oScanSection = eScanSection;
                iResult.oSubScanSection = eSubDatabaseUpdateType;
                iResult.oScanItemType = eItemType;
                iResult.sItemLocation = ServiceItem.sServiceFilePath.ToLower();
                iResult.sItemMd5 = GetFileMd5Hash(ServiceItem.sServiceFilePath);
                iResult.sDisplayLocation = string.Format(StringLoader.GetString(eGenRandomNo.meiu15netgjneg), ServiceItem.sServiceName, ServiceItem.sServiceFilePath);
                iResult.oServiceItem = ServiceItem;
                NotifyFoundStatus(VirusID, iResult);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(eGenRandomNo.uyogq09958ub, ex);
            }
            finally
            {
                iResult = null;
            }
        }
        #endregion

        #region Public Method for Malware Detaction
        /// <summary>
        /// Entry point for the scheduled task and startup service check; a pending stop request
        /// skips it entirely, and anything thrown out of MalwareScanMethods is logged here.
        /// </summary>
        internal void AllMalwarescanner()
        {
            try
            {
                if (bIsScanStop) { return; }
                MalwareScanMethods();

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(eGenRandomNo.n10gbtH6TSZ31nt, ex);
            }
        }
        #endregion

        #region Base Methods for Malware Detaction
        /// <summary>
        /// Loads the StartupTask table and asks cStartupManager for the current startup items. It
        /// reports each task-flagged item of type TaskSchedule or Service whose lowercased file
        /// name contains any table string. The first matching table entry in enumeration order
        /// supplies the threat id, so each item yields at most one result.
        /// </summary>
        private void MalwareScanMethods()
        {
            Dictionary<int, List<string>> StartupTaskDict = null;
            List<string> SearchDirectory = null;
            Dictionary<int, List<string>> SearchDictory = null;
            try
            {
                StartupTaskDict = new Dictionary<int, List<string>>();
                SearchDirectory = new List<string>();
                SearchDictory = GetSearchDirectoryDictionary();
                if (cUpdates.LoadTable(ref StartupTaskDict, cEnumsAll.eDatabaseUpdateTables.StartupTask))
                {
                    if (StartupTaskDict.Count > 0)
                    {
                        if (bIsScanStop) { return; }
                        // Items are read from listStartupItems only after Get_StartManagerDetails
                        // has been called on the same instance.
                        cStartupManager StartupManager = new cStartupManager(false);
                        StartupManager.Get_StartManagerDetails(true, false);
                        StartupManager.listStartupItems.ForEach(box =>
                        {
                            // Only items with IsTask set are examined; other startup entries are
                            // skipped without a check.
                            if (box.IsTask)
                            {
                                if (box.StartupType == eStartupType.TaskSchedule)
                                {
                                    // On a dictionary, FirstOrDefault yields a default pair whose
                                    // Value is null when nothing matches, and that is how a miss
                                    // is detected below. TrimStart removes leading whitespace from
                                    // the file name before the substring test.
                                    var resworktes = StartupTaskDict.FirstOrDefault(x => x.Value.Any(y => box.FileName.ToLower().TrimStart().Contains(y.ToLower())));
                                    if (!(resworktes.Value == null))
                                    {

                                        GetStartupScanResult(eStartupType.TaskSchedule, eSubTypes.Sec_ScheduledTask, BrileDor.SecBase.eSecScanType.ScheduledTask, eBaseSections.Security_ScheduledTask, cEnumsAll.eScanItemType.Task, cEnumsAll.eScanSection.ScheduledTask, cEnumsAll.eDatabaseUpdateTables.StartupTask, resworktes.Key, box);

                                    }
                                }
                                else if (box.StartupType == eStartupType.Service)
                                {
                                    var resworkrt = StartupTaskDict.FirstOrDefault(x => x.Value.Any(y => box.FileName.ToLower().TrimStart().Contains(y.ToLower())));
                                    if (!(resworkrt.Value == null))
                                    {

                                        // Service items get the service sub type, item type and
                                        // section, but are still reported under the scheduled task
                                        // scan type and base section.
                                        GetStartupScanResult(eStartupType.Service, eSubTypes.Sesc_ScheduledService, BrileDor.SecBase.eSecScanType.ScheduledTask, eBaseSections.Security_ScheduledTask, cEnumsAll.eScanItemType.Services, cEnumsAll.eScanSection.Service, cEnumsAll.eDatabaseUpdateTables.StartupTask, resworkrt.Key, box);

                                    }
                                }
                            }
                        });

                    }
                }

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(eGenRandomNo.causer938528768, ex);
            }
            finally
            {
                SearchDictory = null;
                StartupTaskDict = null;
                SearchDirectory = null;
                BrileDor.Utility.MemoryManagement.FlushMemory();
            }
        }
        #endregion

        #region Scheduled Task And
        /// <summary>
        /// Runs CheckStartupItem over the given startup items, all treated as scheduled tasks with
        /// threat id 0. The StartupTask table load only decides whether bIsStop matters. After a
        /// successful load the items are always checked; after a failed load they are checked only
        /// when bIsStop is true, its default.
        /// </summary>
        internal void ScheduledTaskScanProccess(List<cStartupItem> listStartupItems, bool bIsStop = true)
        {
            Dictionary<int, List<string>> StartupTaskDict = null;
            List<string> SearchDirectory = null;
            try
            {
                // An empty list does nothing; a null list throws here and is logged by the catch.
                if (listStartupItems.Count > 0)
                {
                    List<long> mmccList = new List<long>();
                    StartupTaskDict = new Dictionary<int, List<string>>();
                    SearchDirectory = GetSearchDirectoryByKeywords();
                    if (cUpdates.LoadTable(ref StartupTaskDict, cEnumsAll.eDatabaseUpdateTables.StartupTask))
                    {
                        // Enumerable.All stops at the first item for which CheckStartupItem
                        // returns false, so that return value decides whether later items are
                        // checked.
                        listStartupItems.All(x => CheckStartupItem(eStartupType.TaskSchedule, eSubTypes.Sec_ScheduledTask, BrileDor.SecBase.eSecScanType.ScheduledTask, eBaseSections.Security_ScheduledTask, cEnumsAll.eScanItemType.Task, cEnumsAll.eScanSection.ScheduledTask, cEnumsAll.eDatabaseUpdateTables.StartupTask, 0, x));
                    }
                    else
                        if (bIsStop)
                    {
                        // Same call as above; this path runs only when the table could not be
                        // loaded and bIsStop is true.
                        listStartupItems.All(x => CheckStartupItem(eStartupType.TaskSchedule, eSubTypes.Sec_ScheduledTask, BrileDor.SecBase.eSecScanType.ScheduledTask, eBaseSections.Security_ScheduledTask, cEnumsAll.eScanItemType.Task, cEnumsAll.eScanSection.ScheduledTask, cEnumsAll.eDatabaseUpdateTables.StartupTask, 0, x));
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(eGenRandomNo.causer938528768, ex);
            }
            finally
            {
                StartupTaskDict = null;
                SearchDirectory = null;
                BrileDor.Utility.MemoryManagement.FlushMemory();
            }
        }

        #endregion

        /// <summary>
        /// Returns the directories from cFileSystemHelper.GetSearchDirectoryList whose lowercased
        /// path contains any string of any FolderNames entry. Matches are appended entry by entry,
        /// so a directory matching two entries appears twice. A failed or empty table load returns
        /// an empty list.
        /// </summary>
        private List<string> GetSearchDirectoryByKeywords()
        {
            List<string> SearchDirectory = null;
            Dictionary<int, List<string>> SearchDictory = null;
            List<string> SearchDirectoryByKeywords = null;
            try
            {
                SearchDictory = new Dictionary<int, List<string>>();
                SearchDirectoryByKeywords = new List<string>();
                SearchDirectory = cFileSystemHelper.GetSearchDirectoryList(false);
                if (cUpdates.LoadTable(ref SearchDictory, cEnumsAll.eDatabaseUpdateTables.FolderNames) && SearchDictory.Count > 0)
                {
                    SearchDictory.All(x =>
                    {
                        // AddRange runs the Where filter immediately, so the list holds concrete
                        // paths, not a deferred query.
                        SearchDirectoryByKeywords.AddRange(SearchDirectory.Where(y => x.Value.Any(z => y.ToLower().Contains(z.ToLower()))));
                        return true;
                    });
                }
                // The list reference is captured here, before the finally clears the local, so the
                // caller receives it intact.
                return SearchDirectoryByKeywords;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(eGenRandomNo.jdi94lrnsl, ex);
                // On an exception, the directories gathered before it are returned.
                return SearchDirectoryByKeywords;
            }
            finally
            {
                SearchDictory = null;
                SearchDirectory = null;
                SearchDirectoryByKeywords = null;
                BrileDor.Utility.MemoryManagement.FlushMemory();
            }
        }

        /// <summary>
        /// Uses the same matching as GetSearchDirectoryByKeywords, but grouped: each FolderNames
        /// key maps to the list of search directories its strings match, and that list may be
        /// empty. One directory may appear under several keys. For example, entries {1: ["temp"],
        /// 2: ["app"]} place directory c:\appdata\temp under both keys.
        /// </summary>
        private Dictionary<int, List<string>> GetSearchDirectoryDictionary()
        {
            List<string> SearchDirectory = null;
            Dictionary<int, List<string>> SearchDictory = null;
            Dictionary<int, List<string>> SearchDirectoryByKeywords = null;
            try
            {
                SearchDictory = new Dictionary<int, List<string>>();
                SearchDirectoryByKeywords = new Dictionary<int, List<string>>();
                SearchDirectory = cFileSystemHelper.GetSearchDirectoryList(false);
                if (cUpdates.LoadTable(ref SearchDictory, cEnumsAll.eDatabaseUpdateTables.FolderNames) && SearchDictory.Count > 0)
                {
                    SearchDictory.All(x =>
                    {
                        // ToList evaluates the filter now, so each key holds a fixed list rather
                        // than a query re-run on every read.
                        SearchDirectoryByKeywords[x.Key] = SearchDirectory.Where(y => x.Value.Any(z => y.ToLower().Contains(z.ToLower()))).ToList();
                        return true;
                    });
                }
                // The dictionary reference is taken before the finally nulls the local, so callers
                // get the filled dictionary.
                return SearchDirectoryByKeywords;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(eGenRandomNo.causer938528768, ex);
                return SearchDirectoryByKeywords;
            }
            finally
            {
                SearchDictory = null;
                SearchDirectory = null;
                SearchDirectoryByKeywords = null;
                BrileDor.Utility.MemoryManagement.FlushMemory();
            }
        }

        #region Get Scan Result
        /// <summary>
        /// Wraps one matched startup item into a cSecurityScanResult and passes it, with the threat
        /// id, to NotifyFoundStatus. The location is formatted from the item's directory and file
        /// name and then lowercased. That lowercased string is also what the MD5 is computed from
        /// and what the display text shows.
        /// </summary>
        private void GetStartupScanResult(eStartupType eTaskType, eSubTypes eSubTypes, BrileDor.SecBase.eSecScanType eTaskScanType, eBaseSections eTaskSection, cEnumsAll.eScanItemType eItemType, cEnumsAll.eScanSection eScanSection, cEnumsAll.eDatabaseUpdateTables eSubDatabaseUpdateType, int VirusID, cStartupItem box)
        {

            cSecurityScanResult iResult = null;
            try
            {
                iResult = new cSecurityScanResult();
                iResult.StartupType = eTaskType;
                iResult.oSubTypes = eSubTypes;
                iResult.oSecScanType = eTaskScanType;
                iResult.oBaseSections = eTaskSection;
                iResult.sItemLocation = string.Format(eGenRandomNo.rheuguwehdfoewvd, box.DirPath, box.FileName).ToLower();
                iResult.oScanSection = eScanSection;
                iResult.oSubScanSection = eSubDatabaseUpdateType;
                iResult.oScanItemType = eItemType;
                iResult.sItemMd5 = GetFileMd5Hash(iResult.sItemLocation);
                iResult.sDisplayLocation = string.Format(StringLoader.GetString(eGenRandomNo.uhtre490keihg), box.DisplayName, iResult.sItemLocation);
                iResult.oStartupItem = box;
                NotifyFoundStatus(VirusID, iResult);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(eGenRandomNo.jto04ongrab84bg, ex);
            }
            finally
            {
                iResult = null;
            }
        }
        #endregion
        #region Public Methods for Browser  Detection
        /// <summary>
        /// Runs the browser scans in a fixed order: the three Chrome scans when IsStartup is set,
        /// then the two Firefox scans and IE_Search_Policy_Scanner when IsBrowserHistory is set.
        /// The stop flag is read before each scan, so a stop request ends the sequence at the next
        /// scan boundary.
        /// </summary>
        internal void AllBrowserScanner(bool IsFile, bool IsStartup, bool IsBrowserHistory)
        {
            try
            {
                if (IsStartup)
                {
                    if (bIsScanStop) { return; }
                    ChromeExtension_Scanner();
                    if (bIsScanStop) { return; }
                    ChromeFile_Scanner();
                    if (bIsScanStop) { return; }
                    Chrome_Search_Plugin_Scanner();
                }
                if (IsBrowserHistory)
                {
                    if (bIsScanStop) { return; }
                    Firefox_Extentions_Scanner();
                    if (bIsScanStop) { return; }
                    Firefox_File_Scanner();
                    if (bIsScanStop) { return; }
                    IE_Search_Policy_Scanner();
                }

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(eGenRandomNo.jaw839gwj39gj, ex);
            }
        }
        #endregion
        #region Start For Browser Setting Detection Scanner
        /// <summary>
        /// Loads the Browsers table, keyed by string, and hands each entry's settings list to
        /// GetBrowserSettingScanResult. The threat id passed is the entry's zero-based position in
        /// enumeration, not a table key: the first entry gets 0, the second gets 1.
        /// </summary>
        internal void BrowserSettingScanner()
        {
            // Starts null rather than empty, so it depends on LoadTable assigning it through ref;
            // if it stayed null, the Count read below would throw into the catch.
            Dictionary<string, List<cBrowserSettingsDetails>> BrowserSettingsDict = null;
            try
            {
                if (bIsScanStop) { return; }
                if (cUpdates.LoadTable(ref BrowserSettingsDict, cEnumsAll.eDatabaseUpdateTables.Browsers))
                {
                    int iBrowserIndex = 0;
                    if (BrowserSettingsDict.Count > 0)
                    {
                        Action<string, List<cBrowserSettingsDetails>> CheckBrowserSetting = (sBrowserKey, iBrowserSettingsDetails) =>
                        {
                            // The counter is incremented before the call and passed minus one,
                            // which makes the ids zero-based.
                            iBrowserIndex = iBrowserIndex + 1;
                            GetBrowserSettingScanResult(eSubTypes.Sec_Browser, BrileDor.SecBase.eSecScanType.Browser, eBaseSections.Security_Browsers, cEnumsAll.eScanItemType.Registry, cEnumsAll.eScanSection.BrowserConfig, cEnumsAll.eDatabaseUpdateTables.Browsers, iBrowserIndex - 1, iBrowserSettingsDetails);
                        };
                        // All with a predicate that always returns true is used only to visit
                        // every entry in order.
                        BrowserSettingsDict.All(x =>
                        {
                            CheckBrowserSetting(x.Key, x.Value);
                            return true;
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(eGenRandomNo.rjhm84hg9bu58vmhbnutgr, ex);
            }
            finally
            {
                BrowserSettingsDict = null;
                BrileDor.Utility.MemoryManagement.FlushMemory();
            }
        }
        #endregion

        #region Dectech Chrome Extentions
        /// <summary>
        /// Walks every subdirectory, at any depth, of the extension folder in each Chrome profile.
        /// It reports each directory whose lowercased path contains any string stored under key 0
        /// of the ChromeExtentions table. Directory paths are tested rather than files, so a match
        /// on a parent folder also matches every folder beneath it, and each one is reported
        /// separately.
        /// </summary>
        private void ChromeExtension_Scanner()
        {
            Dictionary<int, List<string>> ProdDict = null;
            List<string> SearchDirectory = null;
            try
            {
                ProdDict = new Dictionary<int, List<string>>();
                SearchDirectory = new List<string>();
                if (cUpdates.LoadTable(ref ProdDict, cEnumsAll.eDatabaseUpdateTables.ChromeExtentions))
                {
                    if (ProdDict.Count > 0)
                    {
                        int iProfileIndex = 0;
                        if (bIsScanStop) { return; }
                        // The stop flag is checked once before the profiles are walked, not again
                        // inside the profile loop.
                        cFileSystemHelper.GetChromeProfiles().ForEach(value =>
                        {
                            iProfileIndex = iProfileIndex + 1;
                            string sChromeExtentionsPath = string.Format(StringLoader.GetString(eGenRandomNo.gongtrTMeYUb), value);
                            // Profiles without the extension folder are skipped.
                            if (Directory.Exists(sChromeExtentionsPath))
                            {
                                // An exception while listing one profile, such as an access error,
                                // is not caught per profile and ends the whole scan in the outer
                                // catch.
                                var ExtentionDirs = Directory.GetDirectories(sChromeExtentionsPath, "*", SearchOption.AllDirectories);
                                var result = ExtentionDirs.ToList();
                                result.ForEach(xx =>
                                {
                                    try
                                    {
                                        // A count over the key-0 list above zero means at least
                                        // one string matched. A table without key 0 throws
                                        // KeyNotFoundException here, and the per-directory catch
                                        // logs it for each directory.
                                        if (!(ProdDict[0].Count(x => xx.ToLower().TrimStart().Contains(x.ToLower())) <= 0))
                                        {
                                            // The matched list is the one stored under key 0, so
                                            // that key is passed as the threat id.
                                            GetBrowserFileScanResult(eSubTypes.Sec_Browser, BrileDor.SecBase.eSecScanType.Browser, eBaseSections.Security_Browsers, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.Browsers_Extentions, cEnumsAll.eDatabaseUpdateTables.ChromeExtentions, 0, new cChromeSRMemory()
                                            {
                                                sSearchLocation = xx,
                                                SearchODocType = eEvolusionSearchRType.Extentions

                                            });
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        GlobalObjects.AppLogger.LogException(eGenRandomNo.pkicgdjBjswbvjKrty, ex);
                                    }

                                });
                            }
                        });

                    }
                }
            }

            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(eGenRandomNo.ckdmhledg, ex);
            }
            finally
            {
                ProdDict = null;
                SearchDirectory = null;
                BrileDor.Utility.MemoryManagement.FlushMemory();
            }
        }
        #endregion
        #region Dectech Chrome File Scanner

        /// <summary>
        /// Performs the same walk as ChromeExtension_Scanner, but over the files, not folders,
        /// below the Chrome file path of each profile, matched against key 0 of the ChromeFiles
        /// table. Hits are reported under the Browsers_Extentions section with the ChromeFiles
        /// table and the File search type.
        /// </summary>
        private void ChromeFile_Scanner()
        {
            Dictionary<int, List<string>> ProdDict = null;
            List<string> SearchDirectory = null;
            try
            {
                ProdDict = new Dictionary<int, List<string>>();
                SearchDirectory = new List<string>();
                if (cUpdates.LoadTable(ref ProdDict, cEnumsAll.eDatabaseUpdateTables.ChromeFiles))
                {
                    if (ProdDict.Count > 0)
                    {
                        int iProfileIndex = 0;
                        if (bIsScanStop) { return; }
                        cFileSystemHelper.GetChromeProfiles().ForEach(value =>
                        {
                            iProfileIndex = iProfileIndex + 1;
                            string sChromeFilePath = string.Format(StringLoader.GetString(eGenRandomNo.erdj890ensedvl), value);
                            if (Directory.Exists(sChromeFilePath))
                            {
                                var ChromeFiles = Directory.GetFiles(sChromeFilePath, "*", SearchOption.AllDirectories);
                                var result = ChromeFiles.ToList();
                                result.ForEach(xx =>
                                {
                                    try
                                    {
                                        if (!(ProdDict[0].Count(x => xx.ToLower().TrimStart().Contains(x.ToLower())) <= 0))
                                        {
                                            // Threat id 0 corresponds to the key-0 list used in
                                            // the test above.
                                            GetBrowserFileScanResult(eSubTypes.Sec_Browser, BrileDor.SecBase.eSecScanType.Browser, eBaseSections.Security_Browsers, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.Browsers_Extentions, cEnumsAll.eDatabaseUpdateTables.ChromeFiles, 0, new cChromeSRMemory()
                                            {
                                                sSearchLocation = xx,

                                                SearchODocType = eEvolusionSearchRType.File

                                            });
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        GlobalObjects.AppLogger.LogException(eGenRandomNo.iksgbw7oefnsurm, ex);
                                    }
                                });
                            }
                        });

                    }
                }
            }

            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(eGenRandomNo.hnfhmg, ex);
            }
            finally
            {
                ProdDict = null;
                SearchDirectory = null;
                BrileDor.Utility.MemoryManagement.FlushMemory();
            }
        }
        #endregion
        #region Detect for Firefox Extentions
        /// <summary>
        /// Lists every file at any depth under the extension folder of each Mozilla profile. It
        /// reports each file whose lowercased path contains a string under key 0 of the
        /// FirefoxExtentions table. Results reuse cChromeSRMemory with the Extentions search type
        /// and threat id 0.
        /// </summary>
        private void Firefox_Extentions_Scanner()
        {
            Dictionary<int, List<string>> ProdDict = null;
            List<string> SearchDirectory = null;
            try
            {
                ProdDict = new Dictionary<int, List<string>>();
                SearchDirectory = new List<string>();
                if (cUpdates.LoadTable(ref ProdDict, cEnumsAll.eDatabaseUpdateTables.FirefoxExtentions))
                {
                    if (ProdDict.Count > 0)
                    {
                        int iProfileIndex = 0;
                        if (bIsScanStop) { return; }
                        cFileSystemHelper.GetMozillaProfiles().ForEach(value =>
                        {
                            iProfileIndex = iProfileIndex + 1;
                            string sMozillExtentionsPath = string.Format(StringLoader.GetString(eGenRandomNo.bfieejeje48re44), value);
                            if (Directory.Exists(sMozillExtentionsPath))
                            {
                                var ExtentionFiles = Directory.GetFiles(sMozillExtentionsPath, "*", SearchOption.AllDirectories);
                                var result = ExtentionFiles.ToList();
                                result.ForEach(xx =>
                                {
                                    try
                                    {
                                        // A table lacking key 0 throws for each file and is logged
                                        // by the catch below, so nothing is reported for this
                                        // table.
                                        if (!(ProdDict[0].Count(x => xx.ToLower().TrimStart().Contains(x.ToLower())) <= 0))
                                        {
                                            GetBrowserFileScanResult(eSubTypes.Sec_Browser, BrileDor.SecBase.eSecScanType.Browser, eBaseSections.Security_Browsers, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.Browsers_Extentions, cEnumsAll.eDatabaseUpdateTables.FirefoxExtentions, 0, new cChromeSRMemory()
                                            {
                                                sSearchLocation = xx,
                                                SearchODocType = eEvolusionSearchRType.Extentions
                                            });
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        GlobalObjects.AppLogger.LogException(eGenRandomNo.ojlgbnjm3ilrht, ex);
                                    }
                                });
                            }
                        });

                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(eGenRandomNo.pgim, ex);
            }
            finally
            {
                ProdDict = null;
                SearchDirectory = null;
                BrileDor.Utility.MemoryManagement.FlushMemory();
            }
        }
        #endregion
        #region Detect for Firefox File Scanner
        /// <summary>
        /// Performs the same per-file walk over the Firefox file path of each Mozilla profile,
        /// checked against key 0 of the FirefoxFiles table, and reports hits under the
        /// Browsers_Files section.
        /// </summary>
        private void Firefox_File_Scanner()
        {
            Dictionary<int, List<string>> ProdDict = null;
            List<string> SearchDirectory = null;
            try
            {
                ProdDict = new Dictionary<int, List<string>>();
                SearchDirectory = new List<string>();
                if (cUpdates.LoadTable(ref ProdDict, cEnumsAll.eDatabaseUpdateTables.FirefoxFiles))
                {
                    if (ProdDict.Count > 0)
                    {
                        int iProfileIndex = 0;
                        if (bIsScanStop) { return; }
                        cFileSystemHelper.GetMozillaProfiles().ForEach(value =>
                        {
                            iProfileIndex = iProfileIndex + 1;
                            string sFirefox = string.Format(StringLoader.GetString(eGenRandomNo.kvspoeytre), value);
                            if (Directory.Exists(sFirefox))
                            {
                                var FirefoxFiles = Directory.GetFiles(sFirefox, "*", SearchOption.AllDirectories);
                                var result = FirefoxFiles.ToList();
                                result.ForEach(xx =>
                                {
                                    try
                                    {
                                        if (!(ProdDict[0].Count(x => xx.ToLower().TrimStart().Contains(x.ToLower())) <= 0))
                                        {
                                            GetBrowserFileScanResult(eSubTypes.Sec_Browser, BrileDor.SecBase.eSecScanType.Browser, eBaseSections.Security_Browsers, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.Browsers_Files, cEnumsAll.eDatabaseUpdateTables.FirefoxFiles, 0, new cChromeSRMemory()
                                            {
                                                sSearchLocation = xx,

                                                SearchODocType = eEvolusionSearchRType.File
                                            });
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        GlobalObjects.AppLogger.LogException(eGenRandomNo.eikairjshbfhj34hrbkjs, ex);
                                    }

                                });
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(eGenRandomNo.cjit05hpb, ex);
            }
            finally
            {
                ProdDict = null;
                SearchDirectory = null;
                BrileDor.Utility.MemoryManagement.FlushMemory();
            }
        }

        #endregion

        #region Dectect Chrome Search Setting changes
        /// <summary>
        /// Works in two passes. First it gathers the top-level files in each Chrome profile's
        /// search folder whose lowercased path contains one of two resource strings. Then it checks
        /// every gathered path against all ChromeSearch table entries. Unlike the other browser
        /// file scans, the threat id is the key of the first matching entry rather than 0.
        /// </summary>
        private void Chrome_Search_Plugin_Scanner()
        {
            Dictionary<int, List<string>> ProdDict = null;
            List<string> ChromeSP = null;
            try
            {
                ProdDict = new Dictionary<int, List<string>>();
                if (cUpdates.LoadTable(ref ProdDict, cEnumsAll.eDatabaseUpdateTables.ChromeSearch))
                {
                    if (ProdDict.Count > 0)
                    {
                        ChromeSP = new List<string>();
                        if (bIsScanStop) { return; }
                        cFileSystemHelper.GetChromeProfiles().ForEach(value =>
                        {
                            string sChromeSearchPath = string.Format(StringLoader.GetString(eGenRandomNo.ihmgkekergjjfpg), value);
                            if (Directory.Exists(sChromeSearchPath))
                            {
                                // TopDirectoryOnly means subfolders of the search folder are not
                                // examined.
                                var result = Directory.GetFiles(sChromeSearchPath, "*", SearchOption.TopDirectoryOnly).ToList();
                                result.ForEach(xx =>
                                {
                                    // The resource strings are compared as loaded against a
                                    // lowercased path, so they can only match if they are
                                    // lowercase themselves.
                                    if (xx.ToLower().TrimStart().Contains(StringLoader.GetString(eGenRandomNo.mhgbMlbtHWrsjFyp)) || xx.ToLower().TrimStart().Contains(StringLoader.GetString(eGenRandomNo.saMmptHahmmUblM)))
                                    {
                                        ChromeSP.Add(xx);
                                    }
                                });
                            }
                        });
                        // With no candidate files, the table check is skipped.
                        if (ChromeSP.Count() > 0)
                        {
                            string sSearchValue = "";
                            bool bIsFound = false;
                            int iIndex = 0;
                            ChromeSP.ForEach(sFilePath =>
                            {
                                iIndex = iIndex + 1;
                                try
                                {
                                    // Searches every entry, not only key 0, and takes the first
                                    // whose strings occur in the path; a default pair with a null
                                    // Value means no match.
                                    var iMatch = ProdDict.FirstOrDefault(x => x.Value.Any(y => sFilePath.ToLower().TrimStart().Contains(y.ToLower())));
                                    // bIsFound and sSearchValue are shared across iterations but
                                    // reassigned before each use, so no value carries over from
                                    // one file to the next.
                                    bIsFound = !(iMatch.Value == null);
                                    if (bIsFound)
                                    {
                                        sSearchValue = sFilePath;
                                        GetBrowserFileScanResult(eSubTypes.Sec_Browser, BrileDor.SecBase.eSecScanType.Browser, eBaseSections.Security_Browsers, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.BrowserConfig, cEnumsAll.eDatabaseUpdateTables.ChromeSearch, iMatch.Key, new cChromeSRMemory()
                                        {
                                            sSearchLocation = sSearchValue,
                                            SearchODocType = eEvolusionSearchRType.File
                                        });
                                    }
                                }
                                catch (Exception ex)
                                {
                                    GlobalObjects.AppLogger.LogException(eGenRandomNo.rnbr34, ex);
                                }
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(eGenRandomNo.khigkda5hg9e5, ex);
            }
            finally
            {

                ProdDict = null;
                ChromeSP = null;
                BrileDor.Utility.MemoryManagement.FlushMemory();
            }
        }
        #endregion

    }
}
