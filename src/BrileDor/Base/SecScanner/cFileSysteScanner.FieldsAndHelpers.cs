using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;
using BrileDor.Base.AppEstmApi;
using BrileDor.SecBase;
using BrileDor.SecScanner;
using BrileDor.StartupManager;
using BrileDor.Utility;

namespace BrileDor.Base.SecScanner
{
    /// <summary>
    /// The members of the file system scanner the other parts use: event backing fields, the
    /// definitions and startup data it loads on first use, the startup item check, the deep
    /// hash scan steps, the file walks and the report helpers that turn a hit into a
    /// cSecurityScanResult raised through ThreatFound.
    /// </summary>
    public partial class cFileSysteScanner
    {
        #region Fields

        /// <summary>
        /// Backing delegate of DisplayScanItem.
        /// </summary>
        private delDisplayScanItem _displayScanItem;

        /// <summary>
        /// Backing delegate of ThreatFound.
        /// </summary>
        private delThreatFound _threatFound;

        /// <summary>
        /// Folder (lower-cased) to full file paths of the folders the deep hash scan walks.
        /// </summary>
        private Dictionary<string, List<string>> dDeepScanTree = new Dictionary<string, List<string>>();

        /// <summary>
        /// Hash signatures of the deep scan: malware id to CRC64 values (Md5Hash table).
        /// </summary>
        private Dictionary<int, List<long>> dHashSignatures = null;

        /// <summary>
        /// Extra CRC64 values merged into the deep scan once, then cleared.
        /// </summary>
        private List<long> lDeceptorHashes = new List<long>();

        /// <summary>
        /// Folders the deep scan looks in (lower case).
        /// </summary>
        private List<string> lDeepScanFolders = null;

        /// <summary>
        /// Browser folder names the deep scan leaves to the browser scanners (lower case).
        /// </summary>
        private List<string> lBrowserFolderNames = null;

        /// <summary>
        /// Paths of the files the file walks reported.
        /// </summary>
        private List<string> filesWithThreats = new List<string>();

        /// <summary>
        /// Paths of the files the file walks reported by name or by full path.
        /// </summary>
        private List<string> filesWithFullPathOnly = new List<string>();

        /// <summary>
        /// Called for each startup item ScanFileNamesOnStartups has checked.
        /// </summary>
        private Action<cStartupItem> scanItemCallback = null;

        private cStructs.cSecurityData oSecData = null;
        private readonly object oSecDataLock = new object();
        private List<cStartupItem> lsAllStartupItems = null;
        private List<string> lsBasicStartupItemFolders = null;

        #endregion

        #region Loaded data

        /// <summary>
        /// Definitions and common folders, loaded on first use, once, also when the first use is
        /// from several threads of a parallel scan.
        /// </summary>
        private cStructs.cSecurityData secData
        {
            get
            {
                lock (oSecDataLock)
                {
                    if (oSecData == null)
                    {
                        oSecData = LoadSecurityData();
                    }
                }
                return oSecData;
            }
        }

        /// <summary>
        /// The services installed on this computer.
        /// </summary>
        private List<cServiceController> secServices
        {
            get { return cServiceController.GetServices(); }
        }

        /// <summary>
        /// Registry (Run key) startup items.
        /// </summary>
        private List<cStartupItem> secRegAutoRuns
        {
            get { return GetAllStartupItems().Where(x => x.StartupType == eStartupType.RegistryDefault_64_32_view || x.StartupType == eStartupType.Registry32View).ToList(); }
        }

        /// <summary>
        /// Startup folder items and services started at boot.
        /// </summary>
        private List<cStartupItem> secDirDriverStartups
        {
            get { return GetAllStartupItems().Where(x => x.StartupType == eStartupType.StartupFolder || x.StartupType == eStartupType.Service).ToList(); }
        }

        /// <summary>
        /// Known malware folders: every search folder joined with every FolderNames entry, in
        /// lower case, built on first use.
        /// </summary>
        private List<string> secBasicStartupItemFolders
        {
            get
            {
                if (lsBasicStartupItemFolders == null)
                {
                    lsBasicStartupItemFolders = LoadBasicStartupItemFolders();
                }
                return lsBasicStartupItemFolders;
            }
        }

        /// <summary>
        /// Malware ids of the scheduled task definitions.
        /// </summary>
        private List<int> secTaskFilesNames
        {
            get { return secData.ScanDefinitions.tasks.Keys.ToList(); }
        }

        private cStructs.cSecurityData LoadSecurityData()
        {
            cStructs.cSecurityData oData = new cStructs.cSecurityData();
            Dictionary<int, List<string>> dServices = new Dictionary<int, List<string>>();
            Dictionary<int, List<string>> dFileNames = new Dictionary<int, List<string>>();
            Dictionary<int, List<string>> dTasks = new Dictionary<int, List<string>>();
            Dictionary<int, List<long>> dSignatures = new Dictionary<int, List<long>>();
            try
            {
                if (cUpdates.LoadTable(ref dServices, cEnumsAll.eDatabaseUpdateTables.Services) && dServices != null)
                {
                    oData.ScanDefinitions.hashs = dServices;
                }
                if (cUpdates.LoadTable(ref dFileNames, cEnumsAll.eDatabaseUpdateTables.FileNames) && dFileNames != null)
                {
                    oData.ScanDefinitions.cookiesFiles = dFileNames;
                    oData.ScanDefinitions.filenames = dFileNames.ToDictionary(kv => kv.Key, kv => kv.Value.Select(x => x.ToLower()).ToList());
                }
                if (cUpdates.LoadTable(ref dTasks, cEnumsAll.eDatabaseUpdateTables.StartupTask) && dTasks != null)
                {
                    oData.ScanDefinitions.tasks = dTasks;
                }
                if (cUpdates.LoadTable(ref dSignatures, cEnumsAll.eDatabaseUpdateTables.Md5Hash) && dSignatures != null)
                {
                    oData.ScanDefinitions.signatures = dSignatures;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.LoadSecurityData", ex);
            }
            return oData;
        }

        internal List<cStartupItem> GetAllStartupItems()
        {
            try
            {
                if (lsAllStartupItems == null)
                {
                    cStartupManager oStartupManager = new cStartupManager(false);
                    oStartupManager.Get_StartManagerDetails(true, false);
                    lsAllStartupItems = oStartupManager.listStartupItems ?? new List<cStartupItem>();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.GetAllStartupItems", ex);
                lsAllStartupItems = new List<cStartupItem>();
            }
            return lsAllStartupItems;
        }

        private List<string> LoadBasicStartupItemFolders()
        {
            List<string> lsFolders = new List<string>();
            Dictionary<int, List<string>> dFolderNames = new Dictionary<int, List<string>>();
            try
            {
                if (cUpdates.LoadTable(ref dFolderNames, cEnumsAll.eDatabaseUpdateTables.FolderNames) && dFolderNames != null)
                {
                    cFileSystemHelper.GetSearchDirectoryList(false).ForEach(sDirectory =>
                    {
                        dFolderNames.All(kv =>
                        {
                            lsFolders.AddRange(kv.Value.Select(sName => Path.Combine(sDirectory, sName).ToLower()));
                            return true;
                        });
                    });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.LoadBasicStartupItemFolders", ex);
            }
            return lsFolders;
        }

        #endregion

        #region Startup items

        /// <summary>
        /// Scans the given startup items at once (used by the real-time startup shield); each
        /// item gets its scan status and StartupItemScanned is raised for it.
        /// </summary>
        public void BeginScan(List<cStartupItem> lsStartupItems, bool bIsStop)
        {
            try
            {
                ScheduledTaskScanProccess(lsStartupItems, bIsStop);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.BeginScan", ex);
            }
        }

        /// <summary>
        /// Scans every startup item of this computer.
        /// </summary>
        private void ScanStartupItems()
        {
            try
            {
                ScheduledTaskScanProccess(GetAllStartupItems(), true);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.ScanStartupItems", ex);
            }
        }

        /// <summary>
        /// An item is infected when its name or file name is a scheduled task or file name of the
        /// definitions, or when it starts from a known malware folder. Infected items are
        /// reported under the matching malware id (nVirusId when the folder matched). Returns
        /// false only when the scan was stopped, which ends the caller's loop.
        /// </summary>
        private bool CheckStartupItem(eStartupType oStartupType, eSubTypes oSubType, eSecScanType oSecScanType, eBaseSections oBaseSection, cEnumsAll.eScanItemType oItemType, cEnumsAll.eScanSection oScanSection, cEnumsAll.eDatabaseUpdateTables oTable, int nVirusId, cStartupItem oItem)
        {
            try
            {
                if (bIsScanStop)
                {
                    return false;
                }

                int nMalwareId = nVirusId;
                bool bInfected = false;
                string sName = (oItem.Name ?? string.Empty).ToLower();
                string sFileName = (oItem.FileName ?? string.Empty).ToLower();

                var kvTask = secData.ScanDefinitions.tasks.FirstOrDefault(x => x.Value.Any(y => y.ToLower() == sName || y.ToLower() == sFileName));
                var kvFile = secData.ScanDefinitions.filenames.FirstOrDefault(x => x.Value.Contains(sFileName));
                if (kvTask.Value != null)
                {
                    bInfected = true;
                    nMalwareId = kvTask.Key;
                }
                else if (!string.IsNullOrEmpty(sFileName) && kvFile.Value != null)
                {
                    bInfected = true;
                    nMalwareId = kvFile.Key;
                }
                else if (!string.IsNullOrEmpty(oItem.DirPath) && secBasicStartupItemFolders.Contains(oItem.DirPath.ToLower()))
                {
                    bInfected = true;
                }

                oItem.ScanStatus = bInfected ? eScanStatus.Infected : eScanStatus.Clean;
                if (bInfected)
                {
                    GetStartupScanResult(oStartupType, oSubType, oSecScanType, oBaseSection, oItemType, oScanSection, oTable, nMalwareId, oItem);
                }

                if (StartupItemScanned != null)
                {
                    StartupItemScanned(oItem);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.CheckStartupItem", ex);
            }
            return true;
        }

        #endregion

        #region System memory

        /// <summary>
        /// Matches the installed services and the modules of the running processes against the
        /// definitions.
        /// </summary>
        internal void ScanSystemMemory()
        {
            try
            {
                if (bIsScanStop) { return; }
                ScanProccess();
                if (bIsScanStop) { return; }
                CruptedfileScanProccess();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.ScanSystemMemory", ex);
            }
        }

        #endregion

        #region Deep hash scan

        /// <summary>
        /// Builds the folder map of the deep scan from the folders it looks in.
        /// </summary>
        private void BuildDeepScanTree()
        {
            try
            {
                PrepareListForScannerScreenShot();
                dDeepScanTree = new Dictionary<string, List<string>>();
                foreach (string sFolder in lDeepScanFolders.Distinct().Where(x => Directory.Exists(x)))
                {
                    if (bIsScanStop)
                    {
                        return;
                    }
                    CreateFileSystemTree(sFolder, ref dDeepScanTree);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.BuildDeepScanTree", ex);
            }
        }

        /// <summary>
        /// Queues the hashes of the AppEsteem deceptor files (as CRC64 of their MD5 text) for the
        /// deep scan; the list gives only MD5s, so they cannot match its CRC64 of a file's bytes.
        /// </summary>
        private void LoadDeceptorHashes()
        {
            try
            {
                cAppEsteemJsonResults oDeceptors = new cAppEsteemAPI().GetAppEsteemDecepterObject();
                if (oDeceptors != null)
                {
                    lDeceptorHashes.AddRange(oDeceptors.lstMd5Hash.Select(x => x.ToLower().GetCrcInt64OfString()));
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.LoadDeceptorHashes", ex);
            }
        }

        #endregion

        #region File walks

        /// <summary>
        /// Walks the folder and its subfolders and sorts the files that match the definitions:
        /// a file whose name is in the FileNames table goes to lsNameMatches, one whose full path
        /// (when bFilesWithFullPath) is in the FilesPath table goes to lsPathMatches. The exclude
        /// flags leave out non-executable extensions, folders and files on the security exclusion
        /// list, and the known malware folders (secBasicStartupItemFolders).
        /// </summary>
        private void GetAllFiles(string sDirectory, bool bFilesWithFullPath, bool bExcludeExtensions, bool bExcludeFolders, bool bExcludeFiles, bool bExcludeFileWithFolder, List<string> lsPathMatches, List<string> lsNameMatches)
        {
            List<string> lsFiles = new List<string>();
            Stack<string> stFolders = new Stack<string>();
            try
            {
                stFolders.Push(sDirectory);
                while (stFolders.Count > 0)
                {
                    if (bIsScanStop)
                    {
                        return;
                    }
                    string sFolder = stFolders.Pop();
                    if (bExcludeFolders && IsPathInSecExclusion(sFolder, eSecScanType.Folders))
                    {
                        continue;
                    }
                    if (bExcludeFileWithFolder && secBasicStartupItemFolders.Contains(sFolder.ToLower()))
                    {
                        continue;
                    }
                    try
                    {
                        lsFiles.AddRange(Directory.GetFiles(sFolder));
                        foreach (string sSubFolder in Directory.GetDirectories(sFolder))
                        {
                            stFolders.Push(sSubFolder);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("cFileSysteScanner.GetAllFiles: " + sFolder, ex);
                    }
                }

                if (bExcludeExtensions)
                {
                    lsFiles = lsFiles.Where(x => rFileName.IsMatch(x.ToLower())).ToList();
                }
                if (bExcludeFiles)
                {
                    lsFiles = lsFiles.Where(x => !IsPathInSecExclusion(x, eSecScanType.Files)).ToList();
                }
                if (bFilesWithFullPath)
                {
                    GetAllFiles(lsFiles, lsNameMatches, lsPathMatches);
                }
                else
                {
                    GetAllFiles(lsFiles, lsNameMatches, new List<string>());
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.GetAllFiles", ex);
            }
        }

        /// <summary>
        /// Sorts the given files: those whose file name is in the FileNames table go to
        /// lsNameMatches, those whose full path is in the FilesPath table to lsPathMatches
        /// (both compared in lower case, environment variables in the table expanded).
        /// </summary>
        private void GetAllFiles(List<string> lsFiles, List<string> lsNameMatches, List<string> lsPathMatches)
        {
            Dictionary<int, List<string>> dFilePaths = new Dictionary<int, List<string>>();
            try
            {
                HashSet<string> hsNames = new HashSet<string>(secData.ScanDefinitions.filenames.SelectMany(x => x.Value));
                HashSet<string> hsPaths = new HashSet<string>();
                if (cUpdates.LoadTable(ref dFilePaths, cEnumsAll.eDatabaseUpdateTables.FilesPath) && dFilePaths != null)
                {
                    hsPaths = new HashSet<string>(dFilePaths.SelectMany(x => x.Value).Select(x => Environment.ExpandEnvironmentVariables(x).ToLower()));
                }

                foreach (string sFile in lsFiles)
                {
                    if (bIsScanStop)
                    {
                        return;
                    }
                    if (hsNames.Contains(Path.GetFileName(sFile).ToLower()))
                    {
                        lsNameMatches.Add(sFile);
                    }
                    else if (hsPaths.Contains(sFile.ToLower()))
                    {
                        lsPathMatches.Add(sFile);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.GetAllFiles(list)", ex);
            }
            finally
            {
                dFilePaths = null;
            }
        }

        /// <summary>
        /// True when the user put this file or folder on the security exclusion list.
        /// </summary>
        private bool IsPathInSecExclusion(string sPath, eSecScanType oType)
        {
            bool bExcluded = false;
            try
            {
                bExcluded = GlobalObjects.oSecExclusion.IsItemInExclusion(new ScanResult
                {
                    Directory = Path.GetDirectoryName(sPath),
                    FileName = Path.GetFileName(sPath),
                    secScanType = oType
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.IsPathInSecExclusion", ex);
            }
            return bExcluded;
        }

        #endregion

        #region Hashes

        /// <summary>
        /// SHA-256 of the file (lower-case hex), or an empty string for missing files, files over
        /// MAX_FILE_SIZE_TO_SCAN or files that cannot be read.
        /// </summary>
        private string GetFileSHA(string sFilePath)
        {
            string sResult = string.Empty;
            try
            {
                if (cFileSystemHelper.FileExistsManaged(sFilePath) && new FileInfo(sFilePath).Length <= GlobalObjects.MAX_FILE_SIZE_TO_SCAN)
                {
                    using (FileStream oStream = new FileStream(sFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (SHA256 oSha = SHA256.Create())
                    {
                        StringBuilder sbHash = new StringBuilder(64);
                        foreach (byte bValue in oSha.ComputeHash(oStream))
                        {
                            sbHash.Append(bValue.ToString("x2"));
                        }
                        sResult = sbHash.ToString();
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.GetFileSHA", ex);
            }
            return sResult;
        }

        #endregion

        #region Reports

        /// <summary>
        /// Records a file a signature step matched (once per path), logs it and reports it.
        /// </summary>
        private void AddFileToListAndLogAndNotifyUI(cThreatInfo oThreat)
        {
            try
            {
                if (lMalwareFolders == null)
                {
                    lMalwareFolders = new List<string>();
                }
                if (lMalwareFolders.Contains(oThreat.sMatchedExe.ToLower()))
                {
                    return;
                }
                lMalwareFolders.Add(oThreat.sMatchedExe.ToLower());
                GlobalObjects.AppLogger.WriteLogVerbose("Malicious file found: {0}", oThreat.sMatchedExe);
                UIDisplay(oThreat.sMatchedExe);
                AddScanResult(eSubTypes.Sec_File_Folders, eSecScanType.Files, eBaseSections.Security_Filefolder, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.FileFolderCookies, cEnumsAll.eDatabaseUpdateTables.FileNames, 0, oThreat.sMatchedExe, GetFileMd5Hash(oThreat.sMatchedExe));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.AddFileToListAndLogAndNotifyUI", ex);
            }
        }

        /// <summary>
        /// Reports a service (cServiceItem) or a startup item (cStartupItem).
        /// </summary>
        private void ReportItemThreat(eSubTypes oSubType, eSecScanType oSecScanType, eBaseSections oBaseSection, cEnumsAll.eScanItemType oItemType, cEnumsAll.eScanSection oScanSection, cEnumsAll.eDatabaseUpdateTables oTable, int nMalwareId, object oItem)
        {
            try
            {
                if (oItem is cServiceItem)
                {
                    GetServiceScanResult(oSubType, oSecScanType, oBaseSection, oItemType, oScanSection, oTable, nMalwareId, (cServiceItem)oItem);
                }
                else if (oItem is cStartupItem)
                {
                    GetStartupScanResult(((cStartupItem)oItem).StartupType, oSubType, oSecScanType, oBaseSection, oItemType, oScanSection, oTable, nMalwareId, (cStartupItem)oItem);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.ReportItemThreat", ex);
            }
        }

        /// <summary>
        /// Reports a browser file or extension folder; an extension hit is reported as a folder.
        /// </summary>
        private void GetBrowserFileScanResult(eSubTypes oSubType, eSecScanType oSecScanType, eBaseSections oBaseSection, cEnumsAll.eScanItemType oItemType, cEnumsAll.eScanSection oScanSection, cEnumsAll.eDatabaseUpdateTables oTable, int nMalwareId, cChromeSRMemory oHit)
        {
            try
            {
                if (oHit.SearchODocType == eEvolusionSearchRType.Extentions && Directory.Exists(oHit.sSearchLocation))
                {
                    oItemType = cEnumsAll.eScanItemType.Folder;
                }
                AddScanResult(oSubType, oSecScanType, oBaseSection, oItemType, oScanSection, oTable, nMalwareId, oHit.sSearchLocation, GetFileMd5Hash(oHit.sSearchLocation));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.GetBrowserFileScanResult", ex);
            }
        }

        /// <summary>
        /// Looks for the bad data of each setting in the preference files of every Chrome and
        /// Firefox profile and reports each hit with its good data as a browser setting result.
        /// </summary>
        private void GetBrowserSettingScanResult(eSubTypes oSubType, eSecScanType oSecScanType, eBaseSections oBaseSection, cEnumsAll.eScanItemType oItemType, cEnumsAll.eScanSection oScanSection, cEnumsAll.eDatabaseUpdateTables oTable, int nBrowserIndex, List<cBrowserSettingsDetails> lsSettings)
        {
            List<string> lsSettingFiles = new List<string>();
            try
            {
                cFileSystemHelper.GetChromeProfiles().ForEach(sUserData =>
                {
                    foreach (string sProfile in Directory.GetDirectories(sUserData).Where(x => Path.GetFileName(x) == "Default" || Path.GetFileName(x).StartsWith("Profile ")))
                    {
                        lsSettingFiles.Add(Path.Combine(sProfile, "Preferences"));
                        lsSettingFiles.Add(Path.Combine(sProfile, "Secure Preferences"));
                    }
                });
                cFileSystemHelper.GetMozillaProfiles().ForEach(sProfile =>
                {
                    lsSettingFiles.Add(Path.Combine(sProfile, "prefs.js"));
                    lsSettingFiles.Add(Path.Combine(sProfile, "user.js"));
                });

                foreach (string sFile in lsSettingFiles.Where(x => cFileSystemHelper.FileExistsManaged(x)))
                {
                    if (bIsScanStop)
                    {
                        return;
                    }
                    UIDisplay(sFile);
                    string sContent = File.ReadAllText(sFile).ToLower();
                    lsSettings.Where(x => !string.IsNullOrEmpty(x.sBadData) && sContent.Contains(x.sBadData.ToLower())).All(x =>
                    {
                        WriteToResult(oSubType, oSecScanType, oBaseSection, oItemType, oScanSection, oTable, x.nMalwareId, new cBrowserSettings
                        {
                            sFilePath = sFile,
                            sBadData = x.sBadData,
                            sGoodData = x.sGoodData
                        });
                        return true;
                    });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.GetBrowserSettingScanResult", ex);
            }
            finally
            {
                lsSettingFiles = null;
            }
        }

        /// <summary>
        /// Reports the Firefox search files of a profile that lie in a folder the FirefoxSearch
        /// table names.
        /// </summary>
        private void observeProfile(string sProfile, Dictionary<int, List<string>> dicSearchFolders)
        {
            try
            {
                if (!Directory.Exists(sProfile))
                {
                    return;
                }
                foreach (string sFile in Directory.GetFiles(sProfile, "*", SearchOption.AllDirectories))
                {
                    if (bIsScanStop)
                    {
                        return;
                    }
                    var kvMatch = dicSearchFolders.FirstOrDefault(x => containsPhish(x.Value, sFile));
                    if (kvMatch.Value != null)
                    {
                        WriteToResult(eSubTypes.Sec_FF, eSecScanType.FireFoxFiles, eBaseSections.Security_Browsers, cEnumsAll.eScanItemType.BrowserSearch, cEnumsAll.eScanSection.BrowserSecurity, cEnumsAll.eDatabaseUpdateTables.FirefoxSearch, kvMatch.Key, sFile, GetFileMd5Hash(sFile));
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.observeProfile", ex);
            }
        }

        /// <summary>
        /// Reports the Internet Explorer search providers set by policy whose URL contains an
        /// entry of the IESearch table; the provider key is reported for deletion.
        /// </summary>
        private void IE_Search_Policy_Scanner()
        {
            Dictionary<int, List<string>> dIESearch = new Dictionary<int, List<string>>();
            const string sPolicyScopes = @"Software\Policies\Microsoft\Internet Explorer\SearchScopes";
            try
            {
                if (!cUpdates.LoadTable(ref dIESearch, cEnumsAll.eDatabaseUpdateTables.IESearch) || dIESearch == null || dIESearch.Count == 0)
                {
                    return;
                }

                Dictionary<cRegMainLight.ROOT_KEY, RegistryKey> dRoots = new Dictionary<cRegMainLight.ROOT_KEY, RegistryKey>
                {
                    { cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, Registry.CurrentUser },
                    { cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, Registry.LocalMachine }
                };
                foreach (var kvRoot in dRoots)
                {
                    if (bIsScanStop)
                    {
                        return;
                    }
                    using (RegistryKey oScopes = kvRoot.Value.OpenSubKey(sPolicyScopes, false))
                    {
                        if (oScopes == null)
                        {
                            continue;
                        }
                        foreach (string sScope in oScopes.GetSubKeyNames())
                        {
                            using (RegistryKey oScope = oScopes.OpenSubKey(sScope, false))
                            {
                                string sUrl = oScope == null ? string.Empty : Convert.ToString(oScope.GetValue("URL"));
                                var kvMatch = dIESearch.FirstOrDefault(x => x.Value.Any(y => !string.IsNullOrEmpty(y) && sUrl.ToLower().Contains(y.ToLower())));
                                if (!string.IsNullOrEmpty(sUrl) && kvMatch.Value != null)
                                {
                                    cSecurityScanResult oResult = new cSecurityScanResult();
                                    oResult.oSubTypes = eSubTypes.Sec_IE;
                                    oResult.oSecScanType = eSecScanType.IEUrls;
                                    oResult.oBaseSections = eBaseSections.Security_Browsers;
                                    oResult.oScanSection = cEnumsAll.eScanSection.BrowserConfig;
                                    oResult.oSubScanSection = cEnumsAll.eDatabaseUpdateTables.IESearch;
                                    oResult.oScanItemType = cEnumsAll.eScanItemType.Registry;
                                    oResult.oRegistryItem.oActionToPerform = cEnumsAll.eActionToPerform.DeleteKey;
                                    oResult.oRegistryItem.sRootKey = kvRoot.Key.ToString();
                                    oResult.oRegistryItem.sRegistryKey = string.Format(@"{0}\{1}", sPolicyScopes, sScope);
                                    oResult.sItemLocation = string.Format(@"{0}\{1}", kvRoot.Key, oResult.oRegistryItem.sRegistryKey).ToLower();
                                    oResult.sDisplayLocation = string.Format(@"{0}\{1} ""{2}""", kvRoot.Key, oResult.oRegistryItem.sRegistryKey, sUrl);
                                    NotifyFoundStatus(kvMatch.Key, oResult);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.IE_Search_Policy_Scanner", ex);
            }
            finally
            {
                dIESearch = null;
            }
        }

        #endregion
    }
}
