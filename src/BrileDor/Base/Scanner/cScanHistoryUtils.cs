/*
 * Keeps a catalogue of scan-result backups as an XML list of ScanLogDetails records, alongside
 * compressed copies of the last scan result. TakeScanResultBackup compresses the last result into
 * the backup store directory, reads the current catalogue through GetScanResultBackup, appends one
 * new record and writes the whole list back. SaveScanResultLog rewrites the catalogue from a
 * caller's list, and DeleteSavedLogs removes the files behind given records. Each method of
 * cScanLogBackup catches and logs exceptions instead of throwing, reporting failure as false or as
 * an empty list. A separate class only holds scan timing values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using BrileDor.Utility;

namespace BrileDor.Base.Scanner
{
    [System.Xml.Serialization.XmlType("SLB")]
    public class ScanLogDetails
    {
        [System.Xml.Serialization.XmlElement("Guid")]
        public string LogsGuid { get; set; }

        [System.Xml.Serialization.XmlElement("LogName")]
        public string LogsName { get; set; }

        [System.Xml.Serialization.XmlElement("LogPath")]
        public string LogsPath { get; set; }

        [System.Xml.Serialization.XmlElement("LogDate")]
        public DateTime LogsDate { get; set; }

        [System.Xml.Serialization.XmlElement("ZipFileName")]
        public string CompressedFileName { get; set; }

        [System.Xml.Serialization.XmlElement("TotalCount")]
        public string TotalCount { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public string LogsFullPath
        {
            get
            {
                // Null parts are treated as empty so Path.Combine gets no null argument; with only
                // LogsName set, the result is just the name.
                return Path.Combine(LogsPath ?? "", LogsName ?? "");
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string BackupCompressedFullPath
        {
            get
            {
                // Joins the same directory as LogsFullPath with the compressed file name instead
                // of the log name.
                return Path.Combine(LogsPath ?? "", CompressedFileName ?? "");
            }
        }

        /// <summary>
        /// Not written to the XML, so any checked state lives only in memory and is false on every
        /// record read back from the catalogue.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool bIsChecked { get; set; }
    }

    public class cScanLogBackup
    {
        public List<ScanLogDetails> GetScanResultBackup()
        {
            List<ScanLogDetails> slRetn = new List<ScanLogDetails>();
            try
            {
                // The list starts empty, so a missing or unreadable catalogue gives an empty list
                // rather than null.
                if (GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML<List<ScanLogDetails>>(ref slRetn, GlobalObjects.GetBackupListFile()))
                {
                    /// filter invalid items
                    slRetn = slRetn.Where(x => File.Exists(x.LogsFullPath)).ToList();
                }
            }
            catch(Exception objE)
            {
                GlobalObjects.AppLogger.LogException("Failed to Get ScanResultBackup.", objE);
            }
            return slRetn;
        }

        /// <summary>
        /// Take Scan Result Backup of the Last Operation.
        /// </summary>
        public bool TakeScanResultBackup(int nTotalError = 0)
        {
            bool bSuccess = false;
            try
            {
                // A count of zero or below writes nothing and returns false.
                if (nTotalError > 0)
                {
                    // Day-month-year with underscores instead of colons, since colons cannot
                    // appear in Windows file names; e.g. "05-Mar-2024 14_07_09" gives
                    // "SC_@05-Mar-2024 14_07_09.JALVEMEX". Two backups in the same second get the same
                    // names.
                    string sCurrDateTime = DateTime.Now.ToString("dd-MMM-yyyy HH_mm_ss");
                    ScanLogDetails objBKP = new ScanLogDetails()
                    {
                        LogsPath = GlobalObjects.GetBackupStoreDir(),
                        LogsName = string.Format("SC_@{0}.JALVEMEX", sCurrDateTime),
                        CompressedFileName = string.Format("SC_@{0}.gz", sCurrDateTime),
                        LogsDate = DateTime.Now,
                        TotalCount = nTotalError.ToString(),
                        LogsGuid = Guid.NewGuid().ToString()
                    };

                    // The store directory must exist before compression writes into it.
                    if (!Directory.Exists(objBKP.LogsPath))
                    {
                        Directory.CreateDirectory(objBKP.LogsPath);
                    }

                    cGzipCompression.CompressSingleFile(GlobalObjects.GetBackupStoreDir(), GlobalObjects.GetLastScanResultPath(), objBKP.LogsName);

                    // GetScanResultBackup drops records whose files are gone, so saving this list
                    // also removes those stale entries from the catalogue.
                    List<ScanLogDetails> lstBKP = GetScanResultBackup();
                    if(lstBKP == null)
                    {
                        lstBKP = new List<ScanLogDetails>();
                    }
                    lstBKP.Add(objBKP);

                    // An exception from any earlier step skips this write and leaves bSuccess
                    // false.
                    bSuccess = GlobalObjects.SERIALIZE_DATA.SerializeObjToXML<List<ScanLogDetails>>(lstBKP, GlobalObjects.GetBackupListFile(), true);
                }
            }
            catch (Exception objE)
            {
                GlobalObjects.AppLogger.LogException("Failed to Take Scan Result Backup.", objE);
            }
            return bSuccess;
        }

        /// <summary>
        /// Save Scan Result Log
        /// </summary>
        public bool SaveScanResultLog(List<ScanLogDetails> lstScanLogs)
        {
            try
            {
                // The catalogue is replaced by exactly this list, so removing records means
                // passing the list without them.
                return GlobalObjects.SERIALIZE_DATA.SerializeObjToXML<List<ScanLogDetails>>(lstScanLogs, GlobalObjects.GetBackupListFile(), true);
            }
            catch(Exception objE)
            {
                GlobalObjects.AppLogger.LogException("Failed to Save Scan Result Log", objE);
                return false;
            }
        }

        /// <summary>
        /// Delete Saved Logs.
        /// </summary>
        public void DeleteSavedLogs(List<ScanLogDetails> lstScanLogs)
        {
            try
            {
                // The try inside the lambda means a file that cannot be deleted is logged and the
                // remaining records are still processed. Only files are removed here and the
                // catalogue itself is left unchanged.
                lstScanLogs.ForEach(X =>
                {
                    try
                    {
                        if (File.Exists(X.LogsFullPath))
                        {
                            File.SetAttributes(X.LogsFullPath, FileAttributes.Normal);    /// clear readonly & other
                            File.Delete(X.LogsFullPath);
                        }
                    }
                    catch(Exception objE)
                    {
                        GlobalObjects.AppLogger.LogException("Failed to Delete Scan Logs : " + X.LogsName, objE);
                    }
                });
            }
            catch(Exception objE)
            {
                GlobalObjects.AppLogger.LogException("Failed to Delete Selected Scan Logs.", objE);
            }
        }
    }

    /// <summary>
    /// Plain holder of long timing values with no logic, and no units are set in this class.
    /// </summary>
    public class cScanStatUtils
    {
        public long MalwareScanTime { get; set; }

        public long DiskSpeeupScanTime { get; set; }

        public long SystemBoostScanTime { get; set; }

        public long DriverScanTime { get; set; }
        public long ScanTakenTime { get; set; }
    }
}
