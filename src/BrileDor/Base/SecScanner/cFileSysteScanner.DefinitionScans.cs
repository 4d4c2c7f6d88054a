/*
 * Matches files, cookie files, startup entries and services against the definition tables in
 * secData.ScanDefinitions, and records each hit through AddScanResult or ReportItemThreat. File
 * scans first gather candidates, either with GetAllFiles or from a list passed in. They then walk
 * the candidates with PLINQ ForAll or a sequential All, adding hits to filesWithThreats and
 * filesWithFullPathOnly under a lock. Most steps are written as a conditional that picks an empty
 * lambda or the real work and invokes it at once, so a set bIsScanStop flag skips that step;
 * several loops also check the flag for each item. Progress goes to UIDisplay every 500th item,
 * and failures are logged with a localized text instead of being rethrown.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.ServiceProcess;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.VisualBasic.Devices;
using System.Threading;
using BrileDor.Utility;
using BrileDor.StartupManager;
using BrileDor.SecBase;
using System.Data;

namespace BrileDor.Base.SecScanner
{
    public partial class cFileSysteScanner
    {
        /// <summary>
        /// Recursively scans files in a directory and its subdirectories.
        /// </summary>
        /// <param name="sDirectory">The directory to scan.</param>
        /// <param name="filesWithFullPath">True if file names are full paths, false if they are just file names.</param>
        /// <param name="excludeExtensions">True to exclude certain file extensions from the scan, false to include them.</param>
        /// <param name="exclueFolders">True to exclude certain folders from the scan, false to include them.</param>
        /// <param name="excludeFiles">True to exclude certain files from the scan, false to include them.</param>
        /// <param name="excludeFileWithFolder">True to exclude certain files without a folder from the scan, false to include them.</param>
        public void RecursiveScanFileSystem(string sDirectory, bool filesWithFullPath, bool excludeExtensions, bool exclueFolders, bool excludeFiles, bool excludeFileWithFolder)
        {
            // Any exception from gathering or reporting is logged with text 72 and the method
            // returns; entries already added to the shared lists stay there.
            try
            {
                // The stop flag is read once here; after this, neither ForAll pass checks it
                // again.
                if (!bIsScanStop)
                {

                    List<string> excffl = new List<string>();
                    List<string> excffw = new List<string>();
                    // GetAllFiles fills the two lists passed in; below, entries in excffw are
                    // reported against the FileNames table with id 91, and entries in excffl
                    // against the FilesPath table with id 92.
                    GetAllFiles(sDirectory, filesWithFullPath, excludeExtensions, exclueFolders, excludeFiles, excludeFileWithFolder, excffl, excffw);

                    excffw.AsParallel().ForAll(delegate (string X)
                    {
                        // ForAll runs this body on several threads at once, so the shared lists
                        // are added to under a lock.
                        lock (filesWithFullPathOnly)
                        {
                            filesWithThreats.Add(X);
                            filesWithFullPathOnly.Add(X);
                        }
                        // AddScanResult is called outside the lock, so several files can be
                        // reported at the same time from different threads.
                        AddScanResult(eSubTypes.Sec_File_Folders, eSecScanType.Files, eBaseSections.Security_Filefolder, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.CommonDirs, cEnumsAll.eDatabaseUpdateTables.FileNames, 91, X, "");
                    });
                    // This pass starts only after the first one is done, because ForAll blocks
                    // until every item has been processed.
                    excffl.AsParallel().ForAll(delegate (string X)
                    {
                        lock (filesWithFullPathOnly)
                        {
                            filesWithThreats.Add(X);
                            filesWithFullPathOnly.Add(X);
                        }
                        AddScanResult(eSubTypes.Sec_File_Folders, eSecScanType.Files, eBaseSections.Security_Filefolder, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.CommonDirs, cEnumsAll.eDatabaseUpdateTables.FilesPath, 92, X, "");
                    });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(clsLanguage.GetText(72), ex);
            }
        }

        /// <summary>
        /// Scans the files in a specific files without threats.
        /// </summary>
        /// <param name="oFiles">The list of files without threats to populate with the scan results.</param>
        public void ScanFileSystem(ref List<string> oFiles)
        {
            try
            {
                // The ref parameter is copied to a local because C# lambdas cannot capture ref
                // parameters.
                List<string> files = oFiles;
                List<string> excffw = new List<string>();
                // Each of the three statements that follow reads bIsScanStop on its own, so a stop
                // that is set between them skips the remaining steps.
                List<string> excffl = new List<string>();
                (bIsScanStop ? () => { } : ((Action)(() => GetAllFiles(files, excffw, excffl))))();


                (bIsScanStop ? () => { } : (Action)(() => excffw.AsParallel().ForAll(delegate (string X)
                {
                    lock (filesWithFullPathOnly)
                    {
                        filesWithThreats.Add(X);
                        filesWithFullPathOnly.Add(X);
                    }
                    // Files are reported the same way as in RecursiveScanFileSystem: names go to
                    // FileNames with id 91, and full paths go to FilesPath with id 92.
                    AddScanResult(eSubTypes.Sec_File_Folders, eSecScanType.Files, eBaseSections.Security_Filefolder, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.CommonDirs, cEnumsAll.eDatabaseUpdateTables.FileNames, 91, X, "");
                })))();

                (bIsScanStop ? () => { } : (Action)(() => excffl.AsParallel().ForAll(delegate (string X)
                {
                    lock (filesWithFullPathOnly)
                    {
                        filesWithThreats.Add(X);
                        filesWithFullPathOnly.Add(X);
                    }
                    AddScanResult(eSubTypes.Sec_File_Folders, eSecScanType.Files, eBaseSections.Security_Filefolder, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.CommonDirs, cEnumsAll.eDatabaseUpdateTables.FilesPath, 92, X, "");
                })))();

            }
            catch (Exception ex)
            {
                // A failure in gathering or in either pass ends the method here and is logged with
                // text 72.
                GlobalObjects.AppLogger.LogException(clsLanguage.GetText(72), ex);
            }
        }

        /// <summary>
        /// Scans the file cookies for matches in the specified list of cookie files without full path.
        /// </summary>
        /// <param name="cookieFilesWithoutFullPath">The list of cookie files without full path to scan.</param>
        public void ScanFileCookies(ref List<string> cookieFilesWithoutFullPath)
        {
            try
            {
                // The list is copied to a local so the ForAll lambda can use it, because ref
                // parameters cannot be captured.
                List<string> cookieFiles = cookieFilesWithoutFullPath;
                // n is shared by every ForAll thread and only drives the progress display; it has
                // no effect on which files are reported.
                int n = 0;

                (bIsScanStop ? () => { } : (Action)(() => cookieFiles.AsParallel().ForAll(delegate (string FileNames)
                {
                    try
                    {
                        // n is increased before the stop check, so items skipped after a stop
                        // still count toward the progress interval.
                        n++;
                        if (bIsScanStop)
                        {
                            return;
                        }
                        // When n reaches 500, 1000 and so on, the current file name is shown as
                        // progress.
                        if (n % 500 == 0)
                        {
                            UIDisplay(FileNames);
                        }
                        // Matches on the bare file name. With no matching definition,
                        // FirstOrDefault yields a default pair whose Value is null, and the file
                        // is not reported.
                        var matchFileNameWithThreatName = secData.ScanDefinitions.cookiesFiles.FirstOrDefault(X => X.Value.Contains(Path.GetFileName(FileNames)));
                        if (matchFileNameWithThreatName.Value != null)
                        {
                            // The definition key becomes the threat id, and the file's MD5 from
                            // GetFileMd5Hash is stored with the hit in the FileNames table.
                            AddScanResult(eSubTypes.Sec_File_Folders, eSecScanType.Files, eBaseSections.Security_Filefolder, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.FileFolderCookies, cEnumsAll.eDatabaseUpdateTables.FileNames, matchFileNameWithThreatName.Key, FileNames, GetFileMd5Hash(FileNames));
                        }
                    }
                    catch (Exception ex)
                    {
                        // This per-file catch logs the error and lets ForAll go on with the other
                        // files.
                        GlobalObjects.AppLogger.LogException(clsLanguage.GetText(73), ex);
                    }
                })))();

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(clsLanguage.GetText(73), ex);
            }
        }

        /// <summary>
        /// Scans the known cookie files for matches in the specified list of cookie files with full path.
        /// </summary>
        /// <param name="cookieFilesWithFullPath">The list of cookie files with full path to scan.</param>
        public void ScanFileCookies(ref List<string> cookieFilesWithFullPath, int dummy)
        {
            try
            {
                // The ref list is copied to a local for the same capture reason as in the other
                // overload; the int parameter only tells the two overloads apart.
                List<string> cookieFiles = cookieFilesWithFullPath;
                int n = 0;

                (bIsScanStop ? () => { } : (Action)(() => cookieFiles.AsParallel().ForAll(delegate (string FileNames)
                {
                    try
                    {
                        n++;
                        if (bIsScanStop)
                        {
                            return;
                        }
                        if (n % 500 == 0)
                        {
                            UIDisplay(FileNames);
                        }
                        // Each definition name is joined to the Cookies folder and lowered before
                        // comparing with the lowered full path.
                        var matchFileNameWithThreatName = secData.ScanDefinitions.cookiesFiles.FirstOrDefault(X => X.Value.Select(Y => Path.Combine(secData.sCommonDirs.Cookies, Y).ToLower()).Contains(FileNames.ToLower()));
                        // For example, the definition entry "a.txt" with a Cookies folder of C:\X
                        // becomes "c:\x\a.txt", which matches a candidate named C:\X\A.TXT.
                        if (matchFileNameWithThreatName.Value != null)
                        {
                            // Hits from this overload go to the FilesPath table, while the
                            // name-only overload writes to FileNames.
                            AddScanResult(eSubTypes.Sec_File_Folders, eSecScanType.Files, eBaseSections.Security_Filefolder, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.FileFolderCookies, cEnumsAll.eDatabaseUpdateTables.FilesPath, matchFileNameWithThreatName.Key, FileNames, GetFileMd5Hash(FileNames));
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException(clsLanguage.GetText(73), ex);
                    }
                })))();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(clsLanguage.GetText(73), ex);
            }
        }

        /// <summary>
        /// Scans for matching file names based on exclusions and generates a list of file names that should be included.
        /// </summary>
        /// <param name="exclusions">The list of exclusions to be applied during the scan.</param>
        /// <remarks>
        /// This function scans for matching file names based on the provided exclusions. The scan process includes checking for all or exact matches,
        /// and then generating a list of file names that should be included. The resulting list of file names is stored in the `filesWithThreats` property.
        /// </remarks>
        public void OnScanFilesWithExclusion(ScanDefinition.ExcludeAllOrExacts exclusions)
        {
            // lstResult collects every directory-and-name combination built below.
            List<string> lstResult = new List<string>();

            // The value lists of every hashs definition are flattened into one list, and each
            // entry is treated as a file name to look for.
            List<string> fileNames = secData.ScanDefinitions.hashs.SelectMany(lv => lv.Value).ToList();

            // Each definition name is joined to each of these directories.
            List<string> paths = new List<string>
            {
                secData.sCommonDirs.StartupPath,
                secData.sCommonDirs.InitPath,
                secData.sCommonDirs.Cookies,
                secData.sCommonDirs.Startup,
                secData.sCommonDirs.AppData,
                secData.sCommonDirs.DeskTop,
                secData.sCommonDirs.DeskTop,
                secData.sCommonDirs.CommonDesktop,
                secData.sCommonDirs.Downloads,
                secData.sCommonDirs.Fonts,
                secData.sCommonDirs.Support_software,
                secData.sCommonDirs.Recentfile,
                secData.sCommonDirs.Movies,
                secData.sCommonDirs.InitPath,
                secData.sCommonDirs.Gallery,
                secData.sCommonDirs.Microsoft,
                secData.sCommonDirs.Videos,
                secData.sCommonDirs.Music,
                secData.sCommonDirs.Temp,
                secData.sCommonDirs.ProgramFiles,
                secData.sCommonDirs.UserRoot,
                secData.sCommonDirs.SysWOW64,
                secData.sCommonDirs.System
            };

            (bIsScanStop ? () => { } : (Action)(() => paths.All(delegate (string P)
            {
                // For example, P = C:\Temp and N = Foo.exe gives "c:\temp\foo.exe"; the list ends
                // up with one entry per path and name pair.
                lstResult.AddRange(fileNames.Select(N => Path.Combine(P, N).ToLower()));
                // All needs a predicate, and returning true makes it visit every path.
                return true;
            })))();


            // The files that ScanMultipleFiles returns for AppData and for the application path,
            // using the configured extension set, are joined into one list.
            List<string> oFileWithPeExt = new List<string>(ControlExtensions.ScanMultipleFiles(secData.sCommonDirs.AppData, JALVEMEXDepedencys.SecScanner.properties.extensionExescape).Concat(ControlExtensions.ScanMultipleFiles(GlobalObjects.AppInfo.AppPath, JALVEMEXDepedencys.SecScanner.properties.extensionExescape)));


            // Each of those files is replaced by its GetFileSHA string, so Qfcs below mixes built
            // paths with hash strings.
            List<string> lstScannedFilesCRCsExclAndCorrupetd = oFileWithPeExt.Select(X => GetFileSHA(X)).ToList();


            List<string> Qfcs = lstResult.Concat(lstScannedFilesCRCsExclAndCorrupetd).ToList();


            // filesWithThreats is replaced here, not appended to, and keeps only the entries for
            // which exclusions.XXX returns false; unlike the path step, this runs even when
            // bIsScanStop is set.
            filesWithThreats = Qfcs.Where(X => !exclusions.XXX(X)).ToList();

            // The raw file paths from oFileWithPeExt are appended after that, filtered by
            // exclusions.XXXEXT instead.
            filesWithThreats.AddRange(oFileWithPeExt.Where(X => !exclusions.XXXEXT(X)).ToList());

        }


        /// <summary>
        /// Starts a background thread and returns at once. The thread compares every service in
        /// secServices, by service name or display name, with the names in the hashs definitions.
        /// </summary>
        public void
            Md5ScanStartupEntriesBarExecutable()
        {
            new Thread(delegate ()
            {
                try
                {
                    // secService holds all hashs definition names in lower case, so the comparison
                    // below can match them directly.
                    List<string> secService = new List<string>();
                    secData.ScanDefinitions.hashs.All(delegate (KeyValuePair<int, List<string>> X)
                    {
                        secService.AddRange(X.Value.Select(Y => Y.ToLower()));
                        return true;
                    });

                    // n counts services across threads and is used only for progress display.
                    int n = 0;
                    (bIsScanStop ? () => { } : (Action)(() => secServices.AsParallel().ForAll(delegate (cServiceController New_Service)
                    {
                        try
                        {
                            if (bIsScanStop)
                            {
                                return;
                            }
                            n++;
                            if (n % 500 == 0)
                            {
                                UIDisplay(New_Service.ServiceName);
                            }

                            // The comparison ignores case. The value returned is the definition
                            // entry, not the service's own name, so it matches the lowered text
                            // used in the key lookup below.
                            string ServiceName = secService.FirstOrDefault(X => X.ToLower() == New_Service.ServiceName.ToLower() || X.ToLower() == New_Service.DisplayName.ToLower());

                            // When nothing matches, FirstOrDefault gives null and the service is
                            // not reported.
                            if (!string.IsNullOrEmpty(ServiceName))
                            {

                                // The definition lists are lowered as above before the lookup.
                                int threatName = secData.ScanDefinitions.hashs.FirstOrDefault(Ser => Ser.Value.Select(Y => Y.ToLower()).Contains(ServiceName)).Key;

                                // The report carries a cServiceItem with the service's image path
                                // and name, and uses the key of the first definition list that
                                // contains the match.
                                ReportItemThreat(eSubTypes.Sec_Services, eSecScanType.Services, eBaseSections.Security_Services, cEnumsAll.eScanItemType.Services, cEnumsAll.eScanSection.SystemMemory, cEnumsAll.eDatabaseUpdateTables.Services, threatName, new cServiceItem
                                {
                                    sServiceFilePath = New_Service.ImagePath,
                                    sServiceName = New_Service.ServiceName
                                });
                            }
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException(clsLanguage.GetText(119), ex);
                        }
                    })))();

                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException(clsLanguage.GetText(119), ex);
                }
            })
            {
                // As a background thread, it does not keep the process running when the
                // application exits.
                IsBackground = true,
                Name = "ThrMd5ScanStartupEntriesBarExecutable"
            }.Start();
        }

        /// <summary>
        /// Reduces each file's SHA string to a 64-bit value and looks it up among all signature
        /// values. The files are walked one after another, not in parallel.
        /// </summary>
        public void ScanFileShaOptimized(ref List<string> oFileWithPeExt)
        {
            List<string> files = oFileWithPeExt;

            List<long> filesCRCS = new List<long>();
            secData.ScanDefinitions.signatures.All(delegate (KeyValuePair<int, List<long>> X)
            {
                filesCRCS.AddRange(X.Value);
                return true;
            });
            // BinarySearch below needs the list sorted.
            filesCRCS.Sort();

            int n = 0;

            (bIsScanStop ? () => { } : (Action)(() => files.All(delegate (string sFile)
            {
                try
                {
                    n++;
                    if (bIsScanStop)
                    {
                        // Returning false stops All, so a stop ends the whole loop instead of
                        // skipping one file.
                        return false;
                    }
                    // When GetFileSHA returns null or empty, the file is not checked but still
                    // counts toward progress.
                    string fileChecksum = GetFileSHA(sFile);
                    if (!string.IsNullOrEmpty(fileChecksum))
                    {
                        long crc = fileChecksum.GetCrcInt64OfString();
                        // BinarySearch returns an index of zero or more only when the value is
                        // present; a miss gives a negative number.
                        if (filesCRCS.BinarySearch(crc) >= 0)
                        {
                            // The sorted list loses which definition a value came from, so the
                            // owning key is found again by a linear search over the signatures.
                            int threatName = secData.ScanDefinitions.signatures.FirstOrDefault((KeyValuePair<int, List<long>> X) => X.Value.Contains(crc)).Key;
                            // The hit is stored in the Md5Hash table with the SHA string as the
                            // recorded checksum.
                            AddScanResult(eSubTypes.Sec_File_Folders, eSecScanType.Files, eBaseSections.Security_Filefolder, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.FileFolderCookies, cEnumsAll.eDatabaseUpdateTables.Md5Hash, threatName, sFile, fileChecksum);
                        }
                    }
                    if (n % 500 == 0)
                    {
                        UIDisplay(sFile);
                    }
                }
                catch (Exception ex)
                {
                    // Both text ids are given as base-8 digit strings, and the resulting message
                    // wraps the failing file path.
                    GlobalObjects.AppLogger.LogException(clsLanguage.GetText(Convert.ToInt32("1101", 8)) + sFile + clsLanguage.GetText(Convert.ToInt32("1110", 8)), ex);
                }
                // Returning true after a caught exception lets the loop go on with the next file.
                return true;
            })))();

        }

        /// <summary>
        /// Chooses by startup type whether to report an item, then reports it on a thread-pool task
        /// without waiting for it.
        /// </summary>
        private void ReportStartupThreat(eStartupType scanBootStartElements, eSubTypes eSubType, eSecScanType eScanType, eBaseSections eScanlocation, cEnumsAll.eScanItemType eScanItemType, cEnumsAll.eScanSection eScanSection, cEnumsAll.eDatabaseUpdateTables eDatabaseupdatetableName, int IdItems, cStartupItem updateStartUpItem)
        {
            try
            {
                int num;
                switch (scanBootStartElements)
                {
                    case eStartupType.TaskSchedule:
                        // A scheduled task is reported when its status is not Clean, or when
                        // FirstOrDefault over the task ids gives 0, meaning no id had a definition
                        // equal to the item's name, ignoring case.
                        num = ((updateStartUpItem.ScanStatus != eScanStatus.Clean || secTaskFilesNames.FirstOrDefault((int S) => secData.ScanDefinitions.tasks[S].Any((string X) => X.ToLower() == updateStartUpItem.Name.ToLower())) == 0) ? 1 : 0);
                        break;
                    case eStartupType.Service:
                        // Service entries are always reported.
                        num = 1;
                        break;
                    default:
                        // Any other startup type is never reported by this method.
                        num = 0;
                        break;
                }
                if (num != 0)
                {
                    // The item is passed as the task's state object, so the caller returns before
                    // ReportItemThreat has run.
                    Task.Factory.StartNew(delegate (object X)
                    {
                        ReportItemThreat(eSubType, eScanType, eScanlocation, eScanItemType, eScanSection, eDatabaseupdatetableName, IdItems, X);
                    }, updateStartUpItem);
                }
            }
            catch (Exception ex)
            {
                // Only errors in the decision itself land here; errors inside the started task are
                // not caught by this block.
                GlobalObjects.AppLogger.LogException(clsLanguage.GetText(193), ex);
            }
        }

        /// <summary>
        /// Marks startup items as Infected by file name or folder, then passes each item to the
        /// callback. The callback is stored in the scanItemCallback field, so it stays set after
        /// the call.
        /// </summary>
        public void ScanFileNamesOnStartups(bool callBackToScanUI, Action<cStartupItem> ScanItemCallback)
        {
            scanItemCallback = ScanItemCallback;

            (bIsScanStop ? () => { } : (Action)(() => secRegAutoRuns.All(delegate (cStartupItem oItem)
            {
                // Only items still marked Clean are checked, so items already marked Infected keep
                // that status.
                if (oItem.ScanStatus == eScanStatus.Clean)
                {
                    // The lowered item name must equal a definition entry exactly, so only
                    // lower-case definition entries can match here.
                    if (secData.ScanDefinitions.filenames.FirstOrDefault((KeyValuePair<int, List<string>> S) => S.Value.Contains(oItem.Name.ToLower())).Value != null)
                    {
                        oItem.ScanStatus = eScanStatus.Infected;
                    }
                    else if (secBasicStartupItemFolders.FirstOrDefault((string X) => X.ToLower() == oItem.DirPath.ToLower()) != null)
                    {
                        // A folder match compares the item's directory with the listed startup
                        // folders, ignoring case.
                        oItem.ScanStatus = eScanStatus.Infected;
                    }
                }
                // In this first loop, the callback is used only when callBackToScanUI is true.
                if (callBackToScanUI && scanItemCallback != null)
                {
                    scanItemCallback(oItem);
                }
                return true;
            })))();
            (bIsScanStop ? () => { } : (Action)(() => secDirDriverStartups.All(delegate (cStartupItem oItem)
            {
                // Driver startups are checked only by folder, not by file name.
                if (oItem.ScanStatus == eScanStatus.Clean && secBasicStartupItemFolders.FirstOrDefault((string X) => X.ToLower() == oItem.DirPath.ToLower()) != null)
                {
                    oItem.ScanStatus = eScanStatus.Infected;
                }
                // Unlike the first loop, this one calls the callback whatever the value of
                // callBackToScanUI.
                if (scanItemCallback != null)
                {
                    scanItemCallback(oItem);
                }
                return true;
            })))();

        }
    }
}
