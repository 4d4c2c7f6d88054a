/*
 * Loads a Firefox search-folder table from the update database and passes each Mozilla profile,
 * with that table, to observeProfile. The other methods are helpers: two build scan results and
 * hand them to the threat-found callback, one forwards directory names to a display callback, one
 * tests whether a path contains a listed folder name, and one reads a global setting. Each method
 * catches and logs its own exceptions rather than rethrowing, so callers get a default result
 * instead of an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrileDor.Utility;
using BrileDor.SecBase;

namespace BrileDor.Base.SecScanner
{
    public partial class cFileSysteScanner
    {
        private void ScanFirefoxSearchFolders()
        {
            Dictionary<int, List<string>> dicSearchFldsWindows = null;
            cFirefox objFirx = null;
            try
            {
              
                dicSearchFldsWindows = new Dictionary<int, List<string>>();
                // The table is filled through the ref argument; profiles are scanned only when the
                // load reports success and at least one entry came back.
                if (cUpdates.LoadTable(ref  dicSearchFldsWindows, cEnumsAll.eDatabaseUpdateTables.FirefoxSearch) && dicSearchFldsWindows.Count > 0)
                {
                    List<string> searchDirList = new List<string>();

                    // The stop flag is checked once here, before profiles are enumerated, not
                    // between profiles.
                    if (bIsScanStop) return;
                    objFirx = new cFirefox();
                    cFileSystemHelper.GetMozillaProfiles().ForEach((profile) =>
                    {
                        observeProfile(profile, dicSearchFldsWindows);
                    });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.cs: ScanCredInfoPhish: ", ex);
            }
            finally
            {
                // Runs on success, early return and failure alike, dropping the references before
                // forcing a memory flush.
                dicSearchFldsWindows = null;
                objFirx = null;
                MemoryManagement.FlushMemory();
            }
        }

       
        /// <summary>
        /// Returns true when fileName contains any entry followed by a backslash. An empty list, or
        /// an exception, yields false.
        /// </summary>
        private bool containsPhish(List<string> list, string fileName)
        {
            bool bFileFound = false;
            try
            {
                // All is used as a loop that can stop early: the lambda returns false on the first
                // match, which ends the iteration.
                list.All(n =>
                {
                    try
                    {
                        // The trailing backslash makes only a complete folder name match: entry
                        // "abc" matches "C:\x\abc\f" but not "C:\x\abcd\f". The string Contains
                        // test is case-sensitive.
                        string match = n + @"\";
                        
                        if (fileName.Contains(match))
                        {
                            bFileFound = true;
                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure on one entry is logged and the loop continues with the next
                        // entry.
                        GlobalObjects.AppLogger.LogException("cFileSysteScanner.cs: IsPhishCredExists: ", ex);
                    }
                    return true;
                });

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.cs: IsPhishCredExists: ", ex);
            }
            return bFileFound;
        }

        /// <summary>
        /// Builds a result from a path and a hash. The location is stored lowercased, while the
        /// display keeps the original case with the hash appended: path "C:\A\f.js" and md5 "h"
        /// give "C:\A\f.js:h". This overload does not set sItemMd5.
        /// </summary>
        private void WriteToResult(eSubTypes oSubTypes, BrileDor.SecBase.eSecScanType oSecScanType, eBaseSections oBaseSections, cEnumsAll.eScanItemType oScanItemType, cEnumsAll.eScanSection oScanSection,
          cEnumsAll.eDatabaseUpdateTables oSubScanSection, int iThrKey, string sPath, string md5)
        {
            cSecurityScanResult oRslt = null;
            try
            {
                oRslt = new cSecurityScanResult();
                oRslt.oSubTypes = oSubTypes;
                oRslt.oSecScanType = oSecScanType;
                oRslt.oBaseSections = oBaseSections;

                oRslt.oScanSection = oScanSection;
                oRslt.oSubScanSection = oSubScanSection;
                oRslt.oScanItemType = oScanItemType;
                oRslt.sItemLocation = sPath.ToLower();
                oRslt.sDisplayLocation = string.Format("{0}:{1}", sPath, md5);

                NotifyFoundStatus(iThrKey, oRslt);

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.cs: WriteToResult: ", ex);
            }
            finally
            {
                oRslt = null;
            }
        }


        /// <summary>
        /// Builds a result from browser settings, computing the file's MD5 here. The display shows
        /// only the path, and the settings object is attached to the result.
        /// </summary>
        private void WriteToResult(eSubTypes oSubTypes, BrileDor.SecBase.eSecScanType oSecScanType, eBaseSections oBaseSections, cEnumsAll.eScanItemType oScanItemType, cEnumsAll.eScanSection oScanSection,
          cEnumsAll.eDatabaseUpdateTables oSubScanSection, int iThrKey, cBrowserSettings oBrowserRslt)
        {
            try
            {
                cSecurityScanResult oRslt = null;
                try
                {
                    oRslt = new cSecurityScanResult();
                    oRslt.oSubTypes = oSubTypes;
                    oRslt.oSecScanType = oSecScanType;
                    oRslt.oBaseSections = oBaseSections;
                    oRslt.sItemLocation = oBrowserRslt.sFilePath.ToLower();
                    oRslt.oScanSection = oScanSection;
                    oRslt.oSubScanSection = oSubScanSection;
                    oRslt.oScanItemType = oScanItemType;
                    oRslt.sItemMd5 = GetFileMd5Hash(oBrowserRslt.sFilePath);
                    oRslt.sDisplayLocation = oBrowserRslt.sFilePath;
                    oRslt.oBrowserSettings = oBrowserRslt;
                    NotifyFoundStatus(iThrKey, oRslt);
                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException("cFileSysteScanner.cs: WriteToResult: ", ex);
                }
                finally
                {
                    oRslt = null;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.cs: WriteToResult: ", ex);
            }
        }

      
        private void UIDisplay(string sDirectory)
        {
            try
            {
                // The callback is optional; when none is registered, nothing is displayed.
                if (_displayScanItem != null) _displayScanItem(sDirectory);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.cs: UIDisplay: ", ex);
            }
        }
        private void NotifyFoundStatus(int iThrKey, cSecurityScanResult oRslt)
        {
            try
            {
                // When no handler is registered, the result is dropped without notice.
                if (_threatFound != null) _threatFound(iThrKey, oRslt);

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.cs: NotifyFoundStatus: ", ex);
            }
        }


        /// <summary>
        /// Returns false if the global query throws.
        /// </summary>
        private bool IsShowDetectedFolderFiles()
        {
            bool bIsSuccess = false;
            try
            {
                bIsSuccess = GlobalObjects.IsShowDetectedFolderFiles();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.cs: IsShowDetectedFolderFiles: ", ex);
            }
            return bIsSuccess;
        }

    }
}
