/*
 * Scans the system drive's file listing for files that match signature tables and reports each hit
 * as a cThreatInfo. MainScan drives the run: buildchkiDrive fills the shared dList (folder path to
 * the files in it) from the MFT reader, and StopOneDriveScanning can drop OneDrive folders. Four
 * passes then compare folder names, folder path fragments, file names and file-path entries
 * against tables loaded through cInstallUpdate, and startup items are scanned last unless
 * IsStartScanFromNag is set. Every pass reads dList and polls bIsScanStop, so a stop request ends
 * the run between passes and skips the remaining items inside a pass.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using System.Security.Cryptography;
using BrileDor.Utility;
using BrileDor.SecScanner;
using TAFactory.IconPack;
using Microsoft.Win32;
using System.Management;
using BrileDor.MFT;

namespace BrileDor.Base.SecScanner
{
    public partial class cFileSysteScanner
    {
        /// <summary>
        /// Cancellation flag polled between phases and inside loops; it is public so it can be set
        /// from outside while a scan runs, and nothing in this class resets it to false.
        /// </summary>
        public bool bIsScanStop = false;

        cInstallUpdate cUpdates = null;
        cMFTUtils cMFT = null;

        /// <summary>
        /// Shared scan input: each key is a folder path and each value holds the files in that
        /// folder. Every Resolve pass and ScanAllExecutables reads it, and buildchkiDrive and
        /// ScanAllExecutables replace it wholesale.
        /// </summary>
        Dictionary<string, List<string>> dList = null;
        Dictionary<int, List<long>> dFileSize = null;
        Regex rADSPath = null;
        Regex rFileName = null;
        Regex rMatchHex = null;

        List<string> lStartupItems = null;
        List<string> lMalwareFolders = null;
        internal List<long> lUserAssistLoop = null;

        /// <summary>
        /// The add and remove accessors forward to the _displayScanItem and _threatFound delegates
        /// instead of compiler-generated fields, so subscribers end up on those delegates.
        /// </summary>
        public event delDisplayScanItem DisplayScanItem { add { _displayScanItem += value; } remove { _displayScanItem -= value; } }

        public event delThreatFound ThreatFound { add { _threatFound += value; } remove { _threatFound -= value; } }

        public event delLowDiskSpaceFound LowDiskSpaceFound;

        public event delStartupItemScanned StartupItemScanned;

        /// <summary>
        /// If any step throws, the error is only logged and the fields after it stay null. A
        /// failure while building a regex therefore leaves rFileName null, and the later passes
        /// fail into their own catch blocks.
        /// </summary>
        public cFileSysteScanner()
        {
            try
            {
                cUpdates = new cInstallUpdate();
                cMFT = new cMFTUtils();

                dList = new Dictionary<string, List<string>>();

                rADSPath = new Regex("^[a-zA-Z]+.*\\:\\$[Aa][Dd][Ss]\\:\\$\\w+$", RegexOptions.Compiled);
                // The PE pattern is lowercased before compiling, and every caller lowercases the
                // path it tests, so matching ignores case in effect without
                // RegexOptions.IgnoreCase.
                rFileName = new Regex(GlobalObjects.GetPEFilePattern().ToLower(), RegexOptions.Compiled);
                rMatchHex = new Regex("[a-f\\d]{32,}", RegexOptions.Compiled);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileScanner()", ex);
            }
        }

        /// <summary>
        /// Get all Parent folder and All sub folder with their full name path
        /// </summary>
        /// <param name="strRootPath"></param>
        /// <param name="dList"></param>
        void CreateFileSystemTree(string strRootPath, ref Dictionary<string, List<string>> dList)
        {
            try
            {
                // Keys are lowercased here, so two spellings of the same folder share one entry;
                // when the key already exists, the files are appended to its list instead of
                // replacing it.
                if (dList.ContainsKey(strRootPath.ToLower()))
                {
                    dList[strRootPath.ToLower()].AddRange(GetAllFiles(strRootPath));
                }
                else
                {
                    dList.Add(strRootPath.ToLower(), GetAllFiles(strRootPath));
                }

                // Recursion goes one subdirectory at a time, and each call has its own try, so a
                // folder that cannot be read is logged and skipped while its siblings are still
                // walked.
                var arrSubDirectories = Directory.GetDirectories(strRootPath);
                foreach (var subDir in arrSubDirectories)
                {
                    try
                    {
                        // The stop check sits before each child, so a stop request ends this level
                        // and, one return at a time, all levels above it.
                        if (bIsScanStop)
                        {
                            return;
                        }

                        CreateFileSystemTree(subDir, ref dList);
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("CreateFileSystemTree()", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CreateFileSystemTree()", ex);
            }
        }

        /// <summary>
        /// Collect files from all folders
        /// </summary>
        /// <param name="strFolderPath"></param>
        /// <returns></returns>
        List<string> GetAllFiles(string strFolderPath)
        {
            // The list is created before Directory.GetFiles runs, so an access error returns an
            // empty list rather than null, and CreateFileSystemTree can still AddRange it safely.
            List<string> lList = null;
            try
            {
                lList = new List<string>();
                // Only the files directly in this folder are taken; subfolders are handled by the
                // recursion in CreateFileSystemTree.
                lList.AddRange((from file in Directory.GetFiles(strFolderPath, "*.*", SearchOption.TopDirectoryOnly) select file).ToList());

                return lList;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GetAllFiles()", ex);
            }

            return lList;
        }

        /// <summary>
        /// Collect logical drive
        /// </summary>
        void buildchkiDrive()
        {
            try
            {
                // The drive is the root of the system directory (for example "C:\" when Windows
                // lives on C:). The dictionary is replaced only when the read succeeds, so on an
                // exception dList keeps its previous contents, which are an empty dictionary right
                // after construction.
                dList = cMFT.ReadEntriesFromFileSystem(new DriveInfo(Path.GetPathRoot(Environment.SystemDirectory)), new string[] { string.Empty });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("buildchkiDrive", ex);
            }
        }

        /// <summary>
        /// remove one drive from scanning in case of skip onedrive setting configured
        /// </summary>
        void StopOneDriveScanning()
        {
            List<string> lOneDriveFolders = null;
            try
            {
                // Matching keys are collected first and removed afterwards, because removing
                // entries from dList while All is enumerating it would throw. The Contains test is
                // case-sensitive and only sees the lowercase "onedrive".
                lOneDriveFolders = new List<string>();
                if (GlobalObjects.GENERAL_SETTINGS.oMalwareSettings.IsSkipOneDrive)
                {
                    var oneDrive = string.Empty;
                    // All is used here only as a loop: the lambda always returns true, so every
                    // key is visited.
                    dList.All((kvPair) => 
                    {
                        if (kvPair.Key.Contains("onedrive"))
                        {
                            oneDrive = kvPair.Key;
                            lOneDriveFolders.Add(oneDrive);
                        }
                        return true;
                    });
                    lOneDriveFolders.ForEach(sFolder => dList.Remove(sFolder));
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("StopOneDriveScanning()", ex);
            }
            finally
            {
                lOneDriveFolders = null;
            }
        }

        /// <summary>
        /// Scan all executables and list them in Scanned items, display them live to end users with colorful state in case of Remediate
        /// </summary>
        internal void MainScan()
        {
            try
            {
                // The order matters: dList must be built and filtered before the comparison passes
                // read it, and each pass runs only if no stop was requested after the previous
                // one.
                buildchkiDrive();
                StopOneDriveScanning();

                if (bIsScanStop)
                {
                    return;
                }

                ResolveandCompareFolderids();

                if (bIsScanStop)
                {
                    return;
                }

                ResolveandCompareFolderPaths();

                if (bIsScanStop)
                {
                    return;
                }

                ResolveandCompareFileNames();

                if (bIsScanStop)
                {
                    return;
                }

                ResolveandCompareFilePaths();

                if (bIsScanStop)
                {
                    return;
                }

                if (!GlobalObjects.IsStartScanFromNag)
                {
                    ScanStartupItems();
                }

                // The flag is cleared after use, so only the next run that sets it skips startup
                // items. The clear sits inside the try, so an exception thrown by an earlier step
                // in MainScan skips it.
                GlobalObjects.IsStartScanFromNag = false;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("FindFilesForMalicious()", ex);
            }
        }

        /// <summary>
        /// Get all Folders matches Folder ids from database.
        /// </summary>
        void ResolveandCompareFolderids()
        {
            List<string> lTempPath = null;
            Dictionary<int, List<string>> dFoldersIds = null;
            try
            {
                if (dList.Count > 0)
                {
                    dFoldersIds = new Dictionary<int, List<string>>();
                    lTempPath = new List<string>();
                    // LoadTable fills the dictionary through the ref argument. A false return or
                    // an empty table ends the pass with nothing reported.
                    if (cUpdates.LoadTable(ref dFoldersIds, cEnumsAll.eDatabaseUpdateTables.FolderNames))
                    {
                        if (dFoldersIds != null && dFoldersIds.Count > 0)
                        {
                            dFoldersIds.All((kvspFolderNames) =>
                            {
                                if (bIsScanStop)
                                {
                                    // Returning false makes All stop enumerating the table, which
                                    // ends the matching loop early on a stop request.
                                    return false;
                                }

                                lTempPath.AddRange(from sPath in dList.Select(d => d.Key) where (Path.GetFileName(sPath).Length > 4 && kvspFolderNames.Key == Path.GetFileName(sPath).GetHashCode()) select sPath);

                                return true;
                            });

                            if (bIsScanStop)
                            {
                                return;
                            }

                            // Intersect also removes duplicates, so a folder that matched more
                            // than once is reported only once.
                            var lFolders = dList.Select(p => p.Key).Intersect(lTempPath).ToList();

                            lFolders.RemoveAll(p => p.Contains("onedrive"));
                            lTempPath.Clear();

                            MemoryManagement.FlushMemory();

                            lFolders.ForEach((sItem) =>
                            {
                                // This return leaves only the current lambda call, not ForEach, so
                                // after a stop request each remaining folder is still visited but
                                // skipped.
                                if (bIsScanStop)
                                {
                                    return;
                                }

                                // All files in a matched folder are checked, but only those whose
                                // lowercased path matches the PE pattern are reported.
                                dList[sItem].ForEach((sFile) =>
                                {
                                    if (rFileName.IsMatch(sFile.ToLower()))
                                    {
                                        var elem = new cThreatInfo
                                        {
                                            sMatchedExe = sFile
                                        };
                                        AddFileToListAndLogAndNotifyUI(elem);
                                    }
                                });
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ResolveandCompareFolderids()", ex);
            }
            finally
            {
                lTempPath = null;
                dFoldersIds = null;
                MemoryManagement.FlushMemory();
            }
        }

        /// <summary>
        /// Get all Folders matches Folder paths from database.
        /// </summary>
        void ResolveandCompareFolderPaths()
        {
            List<string> lTempPath = null;
            Dictionary<int, List<string>> dFoldersPath = null;
            try
            {
                if (dList.Count > 0)
                {
                    dFoldersPath = new Dictionary<int, List<string>>();
                    lTempPath = new List<string>();
                    if (cUpdates.LoadTable(ref dFoldersPath, cEnumsAll.eDatabaseUpdateTables.FoldersPath))
                    {
                        if (dFoldersPath != null && dFoldersPath.Count > 0)
                        {
                            dFoldersPath.All((kvspFolderNames) =>
                            {
                                if (bIsScanStop)
                                {
                                    return false;
                                }

                                lTempPath.AddRange(from sPath in dList.Select(p => p.Key) where sPath.ToLower().Contains(kvspFolderNames.Value.Aggregate((i, j) => i + @"\" + j).ToLower()) select sPath);

                                return true;
                            });

                            if (bIsScanStop)
                            {
                                return;
                            }

                            // One folder can contain several table fragments and be added several
                            // times; Intersect reduces that to a single report per folder.
                            var lFolders = dList.Select(p => p.Key).Intersect(lTempPath).ToList();
                            lFolders.RemoveAll(p => p.Contains("onedrive"));
                            lTempPath.Clear();

                            MemoryManagement.FlushMemory();

                            lFolders.ForEach((sItem) =>
                            {
                                if (bIsScanStop)
                                {
                                    return;
                                }

                                dList[sItem].ForEach((sFile) =>
                                {
                                    if (rFileName.IsMatch(sFile.ToLower()))
                                    {
                                        var elem = new cThreatInfo
                                        {
                                            sMatchedExe = sFile
                                        };
                                        AddFileToListAndLogAndNotifyUI(elem);
                                    }
                                });
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ResolveandCompareFolderPaths()", ex);
            }
            finally
            {
                dFoldersPath = null;
                lTempPath = null;
                MemoryManagement.FlushMemory();
            }
        }

        /// <summary>
        /// Get all files matches filenames from database.
        /// </summary>
        void ResolveandCompareFileNames()
        {
            List<string> lMatchPath = null;
            Dictionary<int, List<string>> dFileNames = null;
            try
            {
                if (dList.Count > 0)
                {
                    dFileNames = new Dictionary<int, List<string>>();
                    lMatchPath = new List<string>();
                    List<string> lAllFileNames = new List<string>();
                    if (cUpdates.LoadTable(ref dFileNames, cEnumsAll.eDatabaseUpdateTables.FileNames))
                    {
                        if (dFileNames != null && dFileNames.Count > 0)
                        {
                            dFileNames.All((kvspFolderNames) =>
                            {
                                if (bIsScanStop)
                                {
                                    return false;
                                }

                                // Like the folder-id pass, this hashes only file names longer than
                                // four characters, but it looks at every file in every folder. A
                                // hit is reported as-is, without the PE pattern check.
                                lMatchPath.AddRange(from List<string> lPath in dList.Select(p => p.Value) from sPath in lPath where (Path.GetFileName(sPath).Length > 4 && kvspFolderNames.Key == Path.GetFileName(sPath).GetHashCode()) select sPath);

                                return true;
                            });

                            if (bIsScanStop)
                            {
                                return;
                            }

                            // All file paths are flattened so the Intersect below returns each
                            // matched path once. Because every match comes from dList, the result
                            // is the distinct set of matches.
                            dList.All((kvPair) =>
                            {
                                lAllFileNames.AddRange((from sInnerC in kvPair.Value select sInnerC));

                                return true;
                            });

                            var lRetFileName = lAllFileNames.Intersect(lMatchPath).ToList();
                            // The OneDrive filter here runs on full file paths and, as elsewhere,
                            // matches only the lowercase spelling.
                            lRetFileName.RemoveAll(item => item.Contains("onedrive"));
                            lAllFileNames.Clear();
                            lMatchPath.Clear();

                            MemoryManagement.FlushMemory();

                            lRetFileName.ForEach((sItem) =>
                            {
                                if (bIsScanStop)
                                {
                                    return;
                                }

                                var elem = new cThreatInfo
                                {
                                    sMatchedExe = sItem
                                };
                                AddFileToListAndLogAndNotifyUI(elem);
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ResolveandCompareFileNames()", ex);
            }
            finally
            {
                dFileNames = null;
                lMatchPath = null;
                MemoryManagement.FlushMemory();
            }
        }

        /// <summary>
        /// Get all files matches filepaths from database.
        /// </summary>
        void ResolveandCompareFilePaths()
        {
            List<string> lAllFilepaths = null;
            List<string> lFilepaths = null;
            List<string> lRetFilepaths = null;
            Dictionary<int, List<string>> dFilePaths = null; //file paths
            try
            {
                if (dList.Count > 0)
                {
                    dFilePaths = new Dictionary<int, List<string>>();
                    lAllFilepaths = new List<string>();
                    lRetFilepaths = new List<string>();
                    lFilepaths = new List<string>();
                    if (cUpdates.LoadTable(ref dFilePaths, cEnumsAll.eDatabaseUpdateTables.FilesPath))
                    {
                        if (dFilePaths != null && dFilePaths.Count > 0)
                        {
                            // The FilesPath table is matched the same way as FileNames: the hash
                            // of each file name is compared with the table key, and the table
                            // values are never read.
                            dFilePaths.All((kvspFolderNames) =>
                            {
                                if (bIsScanStop)
                                {
                                    return false;
                                }

                                // Every folder is walked once per table entry, so the work grows
                                // with the table size times the file count.
                                dList.All((kvPair) =>
                                {
                                    var filesFromFolder = from kvPathValue in kvPair.Value where (Path.GetFileName(kvPathValue).Length > 4 && kvspFolderNames.Key == Path.GetFileName(kvPathValue).GetHashCode()) select kvPathValue;
                                    lFilepaths.AddRange(filesFromFolder);

                                    return true;
                                });


                                return true;
                            });

                            if (bIsScanStop)
                            {
                                return;
                            }

                            dList.All((kvPair) =>
                            {
                                lAllFilepaths.AddRange((from sInnerC in kvPair.Value select sInnerC));

                                return true;
                            });

                            // Intersect removes repeats, so a file whose name hash matches is
                            // reported once even if the table produced it more than once.
                            lRetFilepaths = lAllFilepaths.Intersect(lFilepaths).ToList();
                            lRetFilepaths.RemoveAll(item => item.Contains("onedrive"));

                            lAllFilepaths.Clear();
                            lFilepaths.Clear();

                            MemoryManagement.FlushMemory();

                            lRetFilepaths.ForEach((sItem) =>
                            {
                                if (bIsScanStop)
                                {
                                    return;
                                }

                                var elem = new cThreatInfo
                                {
                                    sMatchedExe = sItem
                                };
                                AddFileToListAndLogAndNotifyUI(elem);
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ResolveandCompareFilePaths()", ex);
            }
            finally
            {
                lAllFilepaths = null;
                lFilepaths = null;
                lRetFilepaths = null;
                dFilePaths = null;
                MemoryManagement.FlushMemory();
            }
        }

        /// <summary>
        /// Get executables from the scanned folders (only the user profile folder in case of quick scan) and report them.
        /// </summary>
        void ScanAllExecutables()
        {
            List<string> lExecutables = null;
            try
            {
                lExecutables = new List<string>();

                // The narrowing applies only when quick scan is on and IsFullSystemScan returns
                // false; in all other cases every folder in dList is scanned.
                if (GlobalObjects.GENERAL_SETTINGS.oMalwareSettings.IsQuickScan)
                {
                    if (!GlobalObjects.IsFullSystemScan())
                    {
                        var lPath = GlobalObjects.GetUserProfilePath().ToLower();
                        // This reassigns the shared field, so the narrowed dictionary holds only
                        // folders whose key contains the lowercased profile path. Anything that
                        // reads dList afterwards sees the smaller set.
                        dList = dList.Where(p => p.Key.Contains(lPath)).ToDictionary(p => p.Key, p => p.Value);
                        GlobalObjects.AppLogger.WriteLogVerbose("Quick Scan, Only Scan User Profile Folder", new object[0]);
                    }
                    else
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose("Total Files for Scaning {0}", new object[0]);
                    }
                }
                else
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("Total Files for Scaning {0}", new object[0]);
                }

                // Every file in the remaining folders is checked against the PE pattern, and
                // matches are gathered first and reported afterwards in a separate loop.
                dList.All((kvPair) =>
                {
                    kvPair.Value.ForEach((psItem) =>
                    {
                        if (rFileName.IsMatch(psItem.ToLower()))
                        {
                            lExecutables.Add(psItem);
                        }
                    });

                    return true;
                });

                // No stop check runs here, so once collection finishes, every gathered executable
                // is reported even if a stop was requested.
                lExecutables.All((sFile) =>
                {
                    var elem = new cThreatInfo
                    {
                        sMatchedExe = sFile
                    };

                    AddFileToListAndLogAndNotifyUI(elem);

                    return true;
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ScanStartupItems()", ex);
            }
            finally
            {
                lExecutables = null;
                MemoryManagement.FlushMemory();
            }
        }
    }
}
