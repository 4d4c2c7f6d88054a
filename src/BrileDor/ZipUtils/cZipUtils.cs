/*
 * Three Decompress overloads wrap InflateZipFile. One decompresses every entry, optionally passing
 * one fixed name for all of them. One extracts everything through ExtractAll. One decompresses
 * only entries whose name contains a given substring. Each returns false when the archive is
 * missing or an exception occurs, logs failures through GlobalObjects.AppLogger, and calls
 * MemoryManagement.FlushMemory in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrileDor.ZipUtils.ZipLib;
using GlobalObjects = BrileDor.Base.GlobalObjects;
using BrileDor.Utility;


namespace BrileDor.ZipUtils
{
    /// <summary>
    /// Stateless holder for static helpers.
    /// </summary>
    public class cZipUtils
    {
        /// <summary>
        /// This function is to get a decompress files from InflateZipFile by passing zip file, particular path to
        /// drag the decompressed file, and file to be decompressed.
        /// </summary>
        /// <param name="strZipfilePath">Full path of the compressed file</param>
        /// <param name="strDecompressPath">Path to decompress the files to</param>
        /// <param name="strFileToBeDecompressed">if you want to extract a single file from that archive else pass empty</param>
        internal static bool Decompress(string strZipfilePath, string strDecompressPath, string strFileToBeDecompressed)
        {
            bool bFlag = true;
            InflateZipFile oInflateZip = null;
            List<FileHeader> oFileList = null;
            try
            {
                /// Check if the file is not null and the file exits else false
                if (System.IO.File.Exists(strZipfilePath))
                {
                    // The destination is created unconditionally in this overload.
                    if (!System.IO.Directory.Exists(strDecompressPath))
                        System.IO.Directory.CreateDirectory(strDecompressPath);

                    oInflateZip = new InflateZipFile();
                    oInflateZip.OpenZipFile(strZipfilePath);

                    oFileList = new List<FileHeader>(oInflateZip.ZipDir);

                    if (oFileList != null)
                    {
                        foreach (FileHeader inflateMemory in oFileList)
                        {
                            try
                            {
                                // After the first failed entry is logged, the next iteration stops
                                // the loop, so the remaining entries are skipped and false is
                                // returned.
                                if (!bFlag)
                                    break;

                                oInflateZip.DecompressZipFile(inflateMemory, strDecompressPath, string.IsNullOrEmpty(strFileToBeDecompressed) ? inflateMemory.FileName : strFileToBeDecompressed, false);
                            }
                            catch (Exception ex)
                            {
                                bFlag = false;
                                GlobalObjects.AppLogger.LogException("Unable to decompress" + inflateMemory.FileName, ex);
                            }
                        }
                    }
                    oInflateZip.CloseZipFile();
                }
                else
                    bFlag = false;
                return bFlag;
            }
            catch (Exception ex)
            {
                bFlag = false;
                GlobalObjects.AppLogger.LogException("Unable to decompress a Zip Stream File", ex);
                return bFlag;
            }
            finally
            {
                oInflateZip = null;
                oFileList = null;
                // Runs on every path, including a missing archive and caught exceptions.
                MemoryManagement.FlushMemory();
            }
        }


        #region Decompression methods

        /// <summary>
        /// When blnForceCreation is false, the destination must already exist or ExtractAll has to
        /// create it; blnOverWrite is passed straight through.
        /// </summary>
        internal static bool Decompress(string strZipFilePath, string strDecompressPath, bool blnForceCreation = true, bool blnOverWrite = true)
        {
            bool bFlag = true;
            try
            {
                if (System.IO.File.Exists(strZipFilePath))
                {
                    if (blnForceCreation && !System.IO.Directory.Exists(strDecompressPath))
                        System.IO.Directory.CreateDirectory(strDecompressPath);

                    InflateZipFile z = new InflateZipFile();
                    z.ExtractAll(strZipFilePath, strDecompressPath, blnOverWrite);
                    // Reached only when ExtractAll does not throw.
                    z.CloseZipFile();
                }
                else
                    bFlag = false;
                return bFlag;
            }
            catch (Exception ex)
            {
                bFlag = false;
                GlobalObjects.AppLogger.LogException("Unable to decompress a Zip Stream File", ex);
                return bFlag;
            }
            finally
            {
                MemoryManagement.FlushMemory();
            }
        }

        /// <summary>
        /// Entry names are lowercased and tested for the lowercased substring, so "bin\Setup.exe"
        /// matches "SETUP". An empty string matches every entry. A null one throws inside the
        /// filter, which is logged and returns false.
        /// </summary>
        internal static bool Decompress(string strZipFilePath, string strDecompressPath, string strFileToBeDecompressed, bool blnForceCreation = true, bool blnOverWrite = true)
        {
            bool bFlag = true;
            InflateZipFile oInflateZip = null;
            List<FileHeader> oFileList = null;
            try
            {
                if (System.IO.File.Exists(strZipFilePath))
                {
                    if (blnForceCreation && !System.IO.Directory.Exists(strDecompressPath))
                        System.IO.Directory.CreateDirectory(strDecompressPath);

                    oInflateZip = new InflateZipFile();
                    oInflateZip.OpenZipFile(strZipFilePath);

                    // No match leaves the list empty, the loop does nothing, and the method
                    // returns true.
                    oFileList = new List<FileHeader>(oInflateZip.ZipDir.Where(X => X.FileName.ToLower().Contains(strFileToBeDecompressed.ToLower())));

                    if (oFileList != null)
                    {
                        foreach (FileHeader inflateMemory in oFileList)
                        {
                            try
                            {
                                if (!bFlag)
                                    break;

                                // Each entry keeps its own name, and both flags are passed
                                // through.
                                oInflateZip.DecompressZipFile(inflateMemory, strDecompressPath, inflateMemory.FileName, blnForceCreation, blnOverWrite);
                            }
                            catch (Exception ex)
                            {
                                bFlag = false;
                                GlobalObjects.AppLogger.LogException("Unable to decompress" + inflateMemory.FileName, ex);
                            }
                        }
                    }
                    // Closes the archive only after the loop ends.
                    oInflateZip.CloseZipFile();
                }
                else
                    bFlag = false;
                return bFlag;
            }
            catch (Exception ex)
            {
                bFlag = false;
                GlobalObjects.AppLogger.LogException("Unable to decompress a Zip Stream File", ex);
                return bFlag;
            }
            finally
            {
                oInflateZip = null;
                oFileList = null;
                MemoryManagement.FlushMemory();
            }
        }

        #endregion
    }
}
