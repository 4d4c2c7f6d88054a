/*
 * Scans browser profiles for known-bad settings text and for listed extension folders or files,
 * reporting each hit through WriteToResult or AddScanResult. ScanMozillaExtensions turns a
 * prefixed key into a path inside every Firefox or Chrome profile and passes each path to
 * ScanBrowserFiles, which matches setting strings against the file's text. The three extension
 * scanners walk each profile, then each dictionary entry, build candidate paths from the entry's
 * strings and record the ones that exist under the entry's integer key. All of them exit early
 * through the shared bIsScanStop flag and call UIDisplay every 500 checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrileDor.SecBase;
using BrileDor.Utility;
using static BrileDor.Base.cStructs;
using BrileDor.Helpers;
using static BrileDor.Helpers.enums;

namespace BrileDor.Base.SecScanner
{
    public partial class cFileSysteScanner
    {
        /// <summary>
        /// Counts the search items ScanBrowserFiles has tested across all calls on this instance
        /// and is never reset here, so the every-500 progress update is spaced over the combined
        /// work rather than per file.
        /// </summary>
        private int _iDataCounter;

        public void ScanBrowserFiles(string sFilePath, List<cBrowserSettingsDetails> lstSearchData)
        {
            cBrowserSettings oBrowserFile = null;
            try
            {
                // A missing file is skipped without logging or reporting anything.
                if (cFileSystemHelper.FileExistsManaged(sFilePath))
                {
                    oBrowserFile = new cBrowserSettings();
                    oBrowserFile.sFilePath = sFilePath;
                    // The whole file is read and lower-cased once, and each bad-data string is
                    // lower-cased before matching, so the test is a case-insensitive substring
                    // search; e.g. content "HomePage=X" matches the search string "homepage=x".
                    string strContent = File.ReadAllText(sFilePath).ToLower();

                    lstSearchData.ForEach((oSearchItem) =>
                    {
                        // A failure on one search item is logged and the loop moves on to the next
                        // item.
                        try
                        {
                            _iDataCounter += 1;
                            // A null or empty sBadData is skipped, because Contains with an empty
                            // string is true for any content and would report every file.
                            if (!string.IsNullOrEmpty(oSearchItem.sBadData) && strContent.Contains(oSearchItem.sBadData.ToLower()))
                            {
                                // The one oBrowserFile instance is reused for every match in this
                                // file; its bad and good fields are overwritten just before each
                                // WriteToResult call, so several matches in one file produce
                                // separate calls, each carrying its current pair.
                                oBrowserFile.sBadData = oSearchItem.sBadData;
                                oBrowserFile.sGoodData = oSearchItem.sGoodData;
                                WriteToResult(eSubTypes.Sec_File_Folders, eSecScanType.Files, eBaseSections.Security_Browsers, cEnumsAll.eScanItemType.BrowserSettings, cEnumsAll.eScanSection.BrowserSecurity, cEnumsAll.eDatabaseUpdateTables.Browsers, oSearchItem.nMalwareId, oBrowserFile);
                            }

                            if (_iDataCounter % 500 == 0)
                            {
                                UIDisplay(sFilePath);
                            }
                        }
                        catch (Exception exJ)
                        {
                            GlobalObjects.AppLogger.LogException(enums.aAppLoggerMessages.CScannerManager_Aug2019_25, exJ);
                        }

                    });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(enums.aAppLoggerMessages.CScannerManager_Aug2019_26, ex);
            }
            finally
            {
                oBrowserFile = null;
            }
        }
        /// <summary>
        /// Takes one key/value pair: the key's prefix names a browser and the rest is a path
        /// relative to a profile folder, while the value lists the settings strings to look for in
        /// that file.
        /// </summary>
        public void ScanMozillaExtensions(KeyValuePair<string, List<cBrowserSettingsDetails>> kvp)
        {
            try
            {

                // The key's prefix picks the browser, and upper-casing makes the prefix test
                // case-insensitive; keys with neither prefix do nothing.
                if (kvp.Key.ToUpper().StartsWith("FIREFOXEXTENSIONS:"))
                {
                    // Replace removes every occurrence of the prefix and leaves the rest
                    // upper-cased, e.g. "firefoxextensions:user.js" becomes "USER.JS", which is
                    // then joined to each profile folder.
                    var sSearchPath = kvp.Key.ToUpper().Replace("FIREFOXEXTENSIONS:", "");
                    string sFullPath = "";
                    // Each profile runs inside its own try, so a profile that fails is logged and
                    // the remaining profiles are still scanned.
                    var GetCFI18NMozillaProfiles = cFileSystemHelper.GetMozillaProfiles(); GetCFI18NMozillaProfiles.ForEach((sProfile) =>
                    {
                        try
                        {
                            sFullPath = Path.Combine(sProfile, sSearchPath);
                            ScanBrowserFiles(sFullPath, kvp.Value);
                        }
                        catch (Exception exA)
                        {
                            GlobalObjects.AppLogger.LogException(enums.aAppLoggerMessages.CScannerManager_Aug2019_16, exA);
                        }

                    });
                }
                else if (kvp.Key.ToUpper().StartsWith("CHROMEEXTENSIONS:"))
                {
                    // Here the try surrounds the whole profile loop, so an exception escaping one
                    // profile ends the Chrome pass for the remaining profiles.
                    try
                    {
                        var sSearchPath = kvp.Key.ToUpper().Replace("CHROMEEXTENSIONS:", "");
                        string sFullPath = "";
                        var GetCFI18NChromeProfiles = cFileSystemHelper.GetChromeProfiles(); GetCFI18NChromeProfiles.ForEach((sProfile) =>
                        {
                            sFullPath = Path.Combine(sProfile, sSearchPath);
                            ScanBrowserFiles(sFullPath, kvp.Value);

                        });
                    }
                    catch (Exception exl)
                    {
                        GlobalObjects.AppLogger.LogException(enums.aAppLoggerMessages.CScannerManager_Aug2019_1, exl);
                    }
                }
            }
            catch (Exception exJm)
            {
                GlobalObjects.AppLogger.LogException(enums.aAppLoggerMessages.CScannerManager_Aug2019_42, exJm);
            }


        }

        public void ScanChromeExtensions(Dictionary<int, List<string>> dictExtensions)
        {
            List<string> lstPaths = new List<string>();
            int iChromeExt = 0;
            // For every Chrome profile, each dictionary entry's strings become folder names under
            // that profile's Extensions folder.
            var GetCFI18NChromeProfiles = cFileSystemHelper.GetChromeProfiles(); GetCFI18NChromeProfiles.ForEach((sProfile) =>
            {
                try
                {
                    // All serves as a loop that can stop early: the lambda returns true to go on
                    // and false to skip the remaining entries for this profile once bIsScanStop is
                    // set.
                    dictExtensions.All((Ext) =>
                    {
                        try
                        {
                            //To Interrupt loop if needed
                            if (bIsScanStop)
                            {
                                return false;
                            }

                            // Paths are built by plain concatenation and then lower-cased, e.g.
                            // profile "C:\P" and value "Abc" give "c:\p\extensions\abc".
                            lstPaths.AddRange(Ext.Value.Select(X => string.Format(@"{0}{1}{2}", sProfile, @"\Extensions\", X).ToLower()));
                            // lstPaths is shared across entries and profiles, and it holds only
                            // the current entry's paths because it is cleared after each entry.
                            lstPaths.ForEach((sFullPath) =>
                            {
                                try
                                {
                                    iChromeExt += 1;
                                    //To Interrupt loop if needed
                                    if (bIsScanStop)
                                    {
                                        // Returning from the ForEach lambda skips only this path;
                                        // the remaining paths are still visited and each returns
                                        // here, while the counter still rises.
                                        return;
                                    }

                                    // Progress is shown on every 500th path checked, counted
                                    // across all profiles and entries in this call.
                                    if (iChromeExt % 500 == 0)
                                    {
                                        UIDisplay(sFullPath);
                                    }

                                    if (cFileSystemHelper.DirectoryExistsManaged(sFullPath))
                                    {
                                        // The folder hash is computed from the path string, not
                                        // from the folder's contents, and the same value goes on
                                        // the folder row and on every file row below.
                                        var sFolderHash = sFullPath.GetMD5HashResult();

                                        // Only folders that pass IsFolderHashFile are reported;
                                        // other existing folders are skipped.
                                        if (GlobalObjects.IsFolderHashFile(sFullPath))
                                        {
                                            // Ext.Key is stored with the result, which ties the
                                            // folder to its dictionary entry.
                                            AddScanResult(eSubTypes.Sec_File_Folders, eSecScanType.ChromeExtensions, eBaseSections.Security_Browsers, cEnumsAll.eScanItemType.Folder, cEnumsAll.eScanSection.BrowserSecurity, cEnumsAll.eDatabaseUpdateTables.ChromeExtentions, Ext.Key, sFullPath, sFolderHash);
                                            List<string> lstInfiles = null;

                                            try
                                            {
                                                lstInfiles = new List<string>();
                                                // GetFilesList fills the list passed by ref, and its
                                                // return value replaces the local reference.
                                                lstInfiles = cFileSystemHelper.GetFilesList(sFullPath, ref lstInfiles);
                                                lstInfiles.ForEach(sFile => { AddScanResult(eSubTypes.Sec_File_Folders, eSecScanType.ChromeExtensions, eBaseSections.Security_Browsers, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.BrowserSecurity, cEnumsAll.eDatabaseUpdateTables.ChromeExtentions, Ext.Key, sFile, sFolderHash); });
                                            }
                                            catch (Exception ex)
                                            {
                                                // A failure while listing files is logged after the
                                                // folder row has already been added, so a folder can
                                                // be reported without its files.
                                                GlobalObjects.AppLogger.LogException(enums.aAppLoggerMessages.CScannerManager_Aug2019_17, ex);
                                            }
                                            finally
                                            {
                                                lstInfiles = null;
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    GlobalObjects.AppLogger.LogException(enums.aAppLoggerMessages.CScannerManager_Aug2019_25, ex);
                                }

                            });
                            lstPaths.Clear();
                        }
                        catch (Exception exE)
                        {
                            GlobalObjects.AppLogger.LogException(enums.aAppLoggerMessages.CScannerManager_Aug2019_25, exE);
                        }

                        return true;
                    });

                }
                catch (Exception exA)
                {
                    GlobalObjects.AppLogger.LogException(enums.aAppLoggerMessages.CScannerManager_Aug2019_25, exA);
                }
            });
        }


        /// <summary>
        /// Like ScanChromeExtensions, but it looks for single files and hashes each file's content
        /// with GetFileMd5Hash.
        /// </summary>
        public void ScanChromeExtensionsFiles(Dictionary<int, List<string>> dictExtensions)
        {
            List<string> lstPaths = new List<string>();
            int iChromeExtFiles = 0;

            var GetCFI18NChromeProfiles = cFileSystemHelper.GetChromeProfiles(); GetCFI18NChromeProfiles.ForEach((sProfile) =>
            {
                try
                {
                    //To Interrupt loop if needed
                    if (bIsScanStop)
                    {
                        return;
                    }

                    dictExtensions.All((Ext) =>
                    {
                        try
                        {
                            //To Interrupt loop if needed
                            if (bIsScanStop)
                            {
                                return false;
                            }

                            lstPaths.AddRange(Ext.Value.Select(X =>
                            {
                                // Values without the marker text get an extra sub-path inserted
                                // after the profile, while values that contain it are appended to
                                // the profile directly.
                                if (!X.Contains("UNREADABLE_MARKER"))
                                {
                                    return string.Format(@"{0}{1}{2}", sProfile, "UNREADABLE_SUB_PATH", X).ToLower();
                                }
                                return string.Format(@"{0}{1}", sProfile, X).ToLower();
                            }));
                            lstPaths.ForEach((sFile) =>
                            {
                                try
                                {
                                    iChromeExtFiles += 1;
                                    //To Interrupt loop if needed
                                    if (bIsScanStop)
                                    {
                                        return;
                                    }

                                    if (iChromeExtFiles % 500 == 0)
                                    {
                                        UIDisplay(sFile);
                                    }

                                    // Only existing files are reported here; a folder with the
                                    // same name is not reported, unlike in ScanChromeExtensions.
                                    if (cFileSystemHelper.FileExistsManaged(sFile))
                                    {
                                        // Each reported file carries the entry's Ext.Key and a
                                        // hash of its own content.
                                        AddScanResult(eSubTypes.Sec_File_Folders, eSecScanType.ChromeFiles, eBaseSections.Security_Browsers, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.BrowserSecurity, cEnumsAll.eDatabaseUpdateTables.ChromeFiles, Ext.Key, sFile, GetFileMd5Hash(sFile));
                                    }
                                }
                                catch (Exception ex)
                                {
                                    GlobalObjects.AppLogger.LogException(enums.aAppLoggerMessages.CScannerManager_Aug2019_25, ex);
                                }

                            });
                            lstPaths.Clear();
                        }
                        catch (Exception exE)
                        {
                            GlobalObjects.AppLogger.LogException(enums.aAppLoggerMessages.CScannerManager_Aug2019_25, exE);
                        }

                        return true;
                    });

                }
                catch (Exception exX)
                {
                    GlobalObjects.AppLogger.LogException(enums.aAppLoggerMessages.CScannerManager_Aug2019_25, exX);
                }
            });
        }

        public void ScanFirefoxExtensions(Dictionary<int, List<string>> dictExtensions)
        {
            List<string> lstPaths = new List<string>();
            int iFirefoxExt = 0;

            var GetCFI18NMozillaProfiles = cFileSystemHelper.GetMozillaProfiles(); GetCFI18NMozillaProfiles.ForEach((sProfile) =>
            {
                try
                {
                    //To Interrupt loop if needed
                    if (bIsScanStop)
                    {
                        return;
                    }

                    dictExtensions.All((Ext) =>
                    {
                        try
                        {
                            //To Interrupt loop if needed
                            if (bIsScanStop)
                            {
                                return false;
                            }
                            lstPaths.AddRange(Ext.Value.Select(X => string.Format(@"{0}{1}{2}", sProfile, @"\extensions\", X).ToLower()));
                            // Each value yields two candidate paths, one under the extensions
                            // folder and one under a second sub-path, so an entry with 3 values
                            // gives 6 checks and raises iFirefoxExt by 6.
                            lstPaths.AddRange(Ext.Value.Select(X => string.Format(@"{0}{1}{2}", sProfile, "UNREADABLE_SUB_PATH_2", X).ToLower()));

                            lstPaths.ForEach((sDirFile) =>
                            {
                                try
                                {
                                    iFirefoxExt += 1;
                                    //To Interrupt loop if needed
                                    if (bIsScanStop)
                                    {
                                        return;
                                    }

                                    if (iFirefoxExt % 500 == 0)
                                    {
                                        UIDisplay(sDirFile);
                                    }

                                    // A path is first tried as a file and hashed by content; only
                                    // if no file exists there is it tried as a folder, which must
                                    // also pass IsFolderHashFile.
                                    if (cFileSystemHelper.FileExistsManaged(sDirFile))
                                    {
                                        AddScanResult(eSubTypes.Sec_File_Folders, eSecScanType.FireFoxExtensions, eBaseSections.Security_Browsers, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.BrowserSecurity, cEnumsAll.eDatabaseUpdateTables.FirefoxExtentions, Ext.Key, sDirFile, GetFileMd5Hash(sDirFile));
                                    }
                                    else if (cFileSystemHelper.DirectoryExistsManaged(sDirFile) && GlobalObjects.IsFolderHashFile(sDirFile))
                                    {
                                        // As in ScanChromeExtensions, the folder hash comes from
                                        // the path string and is shared by the folder row and all
                                        // of its file rows, whereas a single file found above gets
                                        // its content hash.
                                        var sFolderHash = sDirFile.GetMD5HashResult();
                                        AddScanResult(eSubTypes.Sec_File_Folders, eSecScanType.FireFoxExtensions, eBaseSections.Security_Browsers, cEnumsAll.eScanItemType.Folder, cEnumsAll.eScanSection.BrowserSecurity, cEnumsAll.eDatabaseUpdateTables.FirefoxExtentions, Ext.Key, sDirFile, sFolderHash);

                                        List<string> lstfilesfirfox = null;
                                        try
                                        {
                                            lstfilesfirfox = new List<string>();
                                            lstfilesfirfox = cFileSystemHelper.GetFilesList(sDirFile, ref lstfilesfirfox);
                                            lstfilesfirfox.ForEach(sFile => { AddScanResult(eSubTypes.Sec_File_Folders, eSecScanType.FireFoxExtensions, eBaseSections.Security_Browsers, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.BrowserSecurity, cEnumsAll.eDatabaseUpdateTables.FirefoxExtentions, Ext.Key, sFile, sFolderHash); });
                                        }
                                        catch (Exception ex)
                                        {
                                            // Listing errors are logged per folder, and the folder
                                            // row already added stays in the results.
                                            GlobalObjects.AppLogger.LogException(enums.aAppLoggerMessages.CScannerManager_Aug2019_20, ex);
                                        }
                                        finally
                                        {
                                            lstfilesfirfox = null;
                                        }
                                    }
                                }
                                catch (Exception exJ)
                                {
                                    GlobalObjects.AppLogger.LogException(enums.aAppLoggerMessages.CScannerManager_Aug2019_25, exJ);
                                }

                            });
                            lstPaths.Clear();
                        }
                        catch (Exception exE)
                        {
                            GlobalObjects.AppLogger.LogException(enums.aAppLoggerMessages.CScannerManager_Aug2019_25, exE);
                        }
                        // Returning true keeps All moving to the next entry even when this entry
                        // failed and was logged.
                        return true;
                    });
                }
                catch (Exception exOz)
                {
                    GlobalObjects.AppLogger.LogException(enums.aAppLoggerMessages.CScannerManager_Aug2019_25, exOz);
                }
            });
        }

    }
}
