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
        private sealed class rr
        {
            public cFileSysteScanner JrbiSCAReWP;
            public List<long> vVHiSQpJGat;
            public List<string> OJwiSc8aMco;

            /// <summary>
            /// Adds the signatures of one malware id.
            /// </summary>
            internal bool ql8iSwAa4aQ(KeyValuePair<int, List<long>> kvSignatures)
            {
                vVHiSQpJGat.AddRange(kvSignatures.Value);
                return true;
            }

            /// <summary>
            /// True for an archive file.
            /// </summary>
            internal bool HVMiSrkIvqr(string sFile)
            {
                string sExtension = Path.GetExtension(sFile).ToLower();
                return sExtension == ".zip" || sExtension == ".rar" || sExtension == ".7z" || sExtension == ".cab" || sExtension == ".gz";
            }

            /// <summary>
            /// True for a file the deep scan leaves out: not an executable, in OneDrive, or in a
            /// browser folder.
            /// </summary>
            internal bool HU2iSyLB6Eh(string sFile)
            {
                string sLower = sFile.ToLower();
                return !JrbiSCAReWP.rFileName.IsMatch(sLower) || JrbiSCAReWP.IsOneDriveFilePath(sFile) || JrbiSCAReWP.MMbtJ8SfXXv.Any(x => sLower.Contains(x));
            }
        }

        /// <summary>
        /// Deep scan state and whether the scan was stopped while files were collected or hashed.
        /// </summary>
        private sealed class rs
        {
            public rr fmbiS8J16lD;
            public bool ILMiSuu2ewn;

            /// <summary>
            /// Collects the files of one folder; false once the scan is stopped.
            /// </summary>
            internal bool XbPiSsYEifu(KeyValuePair<string, List<string>> kvFolder)
            {
                if (fmbiS8J16lD.JrbiSCAReWP.bIsScanStop)
                {
                    ILMiSuu2ewn = true;
                    return false;
                }
                fmbiS8J16lD.OJwiSc8aMco.AddRange(kvFolder.Value);
                return true;
            }
        }

        /// <summary>
        /// Deep scan state and the CRC64 of the file being checked.
        /// </summary>
        private sealed class rt
        {
            public rs GRPiS9fwhoE;
            public long u8MiSS0MhdX;
        }

        /// <summary>
        /// Deep scan state, the MD5 of the file being checked and the count of checked files.
        /// </summary>
        private sealed class ru
        {
            public rt f7eiSemUynr;
            public string dfqiSJjm2ZU;
            public int m6GiS3PO4u7;

            /// <summary>
            /// Hashes one file and reports it when the CRC64 of its bytes is a signature; false
            /// once the scan is stopped.
            /// </summary>
            internal bool GR6iSou2HPo(string sFile)
            {
                rr oScan = f7eiSemUynr.GRPiS9fwhoE.fmbiS8J16lD;
                if (oScan.JrbiSCAReWP.bIsScanStop)
                {
                    f7eiSemUynr.GRPiS9fwhoE.ILMiSuu2ewn = true;
                    return false;
                }
                m6GiS3PO4u7++;
                if (m6GiS3PO4u7 % 500 == 0)
                {
                    oScan.JrbiSCAReWP.UIDisplay(sFile);
                }
                dfqiSJjm2ZU = oScan.JrbiSCAReWP.GetMD5HashResultForFilesOnlyOneTime(sFile);
                if (!string.IsNullOrEmpty(dfqiSJjm2ZU))
                {
                    f7eiSemUynr.u8MiSS0MhdX = sFile.GetCrcInt64OfFile();
                    if (oScan.vVHiSQpJGat.BinarySearch(f7eiSemUynr.u8MiSS0MhdX) >= 0)
                    {
                        long lCrc = f7eiSemUynr.u8MiSS0MhdX;
                        int nMalwareId = oScan.JrbiSCAReWP.SIEtJQITZpc.FirstOrDefault(x => x.Value.Contains(lCrc)).Key;
                        oScan.JrbiSCAReWP.AddScanResult(eSubTypes.Sec_File_Folders, eSecScanType.Files, eBaseSections.Security_Filefolder, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.FileFolderCookies, cEnumsAll.eDatabaseUpdateTables.Md5Hash, nMalwareId, sFile, dfqiSJjm2ZU);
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
        private sealed class rw
        {
            public List<string> x8TiSPH1dir;
            public List<string> lstResult;

            internal bool RDeiS2AaFbQ(string sFile)
            {
                string sLower = sFile.ToLower();
                if (x8TiSPH1dir.Any(x => sLower.StartsWith(x.TrimEnd('\\').ToLower() + "\\")))
                {
                    lstResult.Add(sFile);
                }
                return true;
            }
        }

        /// <summary>
        /// Keeps the files whose path ends with the file name.
        /// </summary>
        private sealed class ry
        {
            public string LtMiS7GlW04;
            public List<string> lstResult;

            internal bool G6viSlAjfkq(string sFile)
            {
                if (sFile.ToLower().EndsWith(LtMiS7GlW04.ToLower()))
                {
                    lstResult.Add(sFile);
                }
                return true;
            }
        }

        #endregion
    }
}
