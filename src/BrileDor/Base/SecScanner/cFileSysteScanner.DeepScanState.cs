using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrileDor.SecBase;
using BrileDor.Utility;

namespace BrileDor.Base.SecScanner
{
    public partial class cFileSysteScanner
    {
        #region Deep scan state

        /// <summary>
        /// Deep scan state: the scanner, the sorted CRC64 signatures and the files to hash.
        /// </summary>
        private sealed class DeepScanScope
        {
            public cFileSysteScanner oScanner;
            public List<long> lSignatures;
            public List<string> lFilesToHash;

            /// <summary>
            /// Adds the signatures of one malware id.
            /// </summary>
            internal bool AddSignatures(KeyValuePair<int, List<long>> kvSignatures)
            {
                lSignatures.AddRange(kvSignatures.Value);
                return true;
            }

            /// <summary>
            /// True for an archive file.
            /// </summary>
            internal bool IsArchiveFile(string sFile)
            {
                string sExtension = Path.GetExtension(sFile).ToLower();
                return sExtension == ".zip" || sExtension == ".rar" || sExtension == ".7z" || sExtension == ".cab" || sExtension == ".gz";
            }

            /// <summary>
            /// True for a file the deep scan leaves out: not an executable, in OneDrive, or in a
            /// browser folder.
            /// </summary>
            internal bool IsSkippedFile(string sFile)
            {
                string sLower = sFile.ToLower();
                return !oScanner.rFileName.IsMatch(sLower) || oScanner.IsOneDriveFilePath(sFile) || oScanner.lBrowserFolderNames.Any(x => sLower.Contains(x));
            }
        }

        /// <summary>
        /// Deep scan state and whether the scan was stopped while files were collected or hashed.
        /// </summary>
        private sealed class FolderCollectScope
        {
            public DeepScanScope scanScope;
            public bool bIsStopped;

            /// <summary>
            /// Collects the files of one folder; false once the scan is stopped.
            /// </summary>
            internal bool AddFolderFiles(KeyValuePair<string, List<string>> kvFolder)
            {
                if (scanScope.oScanner.bIsScanStop)
                {
                    bIsStopped = true;
                    return false;
                }
                scanScope.lFilesToHash.AddRange(kvFolder.Value);
                return true;
            }
        }

        /// <summary>
        /// Deep scan state and the CRC64 of the file being checked.
        /// </summary>
        private sealed class FileCrcScope
        {
            public FolderCollectScope stopScope;
            public long lFileCrc;
        }

        /// <summary>
        /// Deep scan state, the MD5 of the file being checked and the count of checked files.
        /// </summary>
        private sealed class FileHashScope
        {
            public FileCrcScope hashScope;
            public string sFileMd5;
            public int nCheckedFiles;

            /// <summary>
            /// Hashes one file and reports it when the CRC64 of its bytes is a signature; false
            /// once the scan is stopped.
            /// </summary>
            internal bool ScanFile(string sFile)
            {
                DeepScanScope oScan = hashScope.stopScope.scanScope;
                if (oScan.oScanner.bIsScanStop)
                {
                    hashScope.stopScope.bIsStopped = true;
                    return false;
                }
                nCheckedFiles++;
                if (nCheckedFiles % 500 == 0)
                {
                    oScan.oScanner.UIDisplay(sFile);
                }
                sFileMd5 = oScan.oScanner.GetMD5HashResultForFilesOnlyOneTime(sFile);
                if (!string.IsNullOrEmpty(sFileMd5))
                {
                    hashScope.lFileCrc = sFile.GetCrcInt64OfFile();
                    if (oScan.lSignatures.BinarySearch(hashScope.lFileCrc) >= 0)
                    {
                        long lCrc = hashScope.lFileCrc;
                        int nMalwareId = oScan.oScanner.dHashSignatures.FirstOrDefault(x => x.Value.Contains(lCrc)).Key;
                        oScan.oScanner.AddScanResult(eSubTypes.Sec_File_Folders, eSecScanType.Files, eBaseSections.Security_Filefolder, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.FileFolderCookies, cEnumsAll.eDatabaseUpdateTables.Md5Hash, nMalwareId, sFile, sFileMd5);
                    }
                }
                return true;
            }
        }

        #endregion

        #region File list filters

        /// <summary>
        /// Keeps the files that lie in one of the folders.
        /// </summary>
        private sealed class FolderFilter
        {
            public List<string> lstFolders;
            public List<string> lstResult;

            internal bool AddIfInFolders(string sFile)
            {
                string sLower = sFile.ToLower();
                if (lstFolders.Any(x => sLower.StartsWith(x.TrimEnd('\\').ToLower() + "\\")))
                {
                    lstResult.Add(sFile);
                }
                return true;
            }
        }

        /// <summary>
        /// Keeps the files whose path ends with the file name.
        /// </summary>
        private sealed class FileNameFilter
        {
            public string sFileName;
            public List<string> lstResult;

            internal bool AddIfNameMatches(string sFile)
            {
                if (sFile.ToLower().EndsWith(sFileName.ToLower()))
                {
                    lstResult.Add(sFile);
                }
                return true;
            }
        }

        #endregion
    }
}
