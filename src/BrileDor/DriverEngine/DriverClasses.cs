/*
 * Declares the callback signatures that DriverClassLibrary uses to report scan, install, backup
 * and restore progress and completion, and the data shapes it serializes. SystemDrivers and its
 * Driver entries go through XmlSerializer with short element and attribute names under a "di"
 * root. SystemDriverResponse reads back under the same "di"/"ds"/"d" layout, but each entry maps
 * to DriversResponse, whose attributes reuse some of the request's short names. DriversResponse
 * also carries XmlIgnore fields that are filled in locally rather than from XML. Backup wraps a
 * list of BackupDriver entries under a DriverBackup root, and the DataContract models carry plain
 * system-info strings.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.Security.Principal;
using BrileDor.Utility;
using BrileDor.Base;
using System.Security.Permissions;
using BrileDor.DriverEngine.Helper;
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace BrileDor.DriverEngine
{
    #region DriverData

    public partial class DriverClassLibrary
    {


        #region InstallProgress Event
        /// <summary>
        /// The trailing parameters default to zero, so a caller reporting only position, stage and
        /// percentage can omit the byte counts, retry number and error code when invoking through
        /// this delegate type.
        /// </summary>
        public delegate void InstallProgressDelegate(int CurDrvPos, int TotalCount, string DriverName, INSTALL_STAGES Stage, int stagePercentage, int driverID, long totalFileSize = 0, long downloadFileSize = 0, int retry = 0, int errorCode = 0);

        #endregion

        #region Backup Event
        public delegate void BackupProgressDelegate(int CurDrvPos, int TotalCount, string DriverName);

        #endregion

        #region Restore Event
        public delegate void RestoreProgressDelegate(int CurDrvPos, int TotalCount, string DriverName);

        #endregion

        #region ScanDrivers Event
        public delegate void ScanProgressDelegate(int CurDrvPos, int TotalCount, string DriverName, int Stage);

        #endregion

        #region InstallComplete Event
        /// <summary>
        /// Reports totals and failure counts together with flags for restart, abort and total
        /// failure, plus the list of driver ids the run covered.
        /// </summary>
        public delegate void InstallCompleteDelegate(int UpdatedDrvCount, int TotaldriverCount, int DrvFailCount,
            bool bRestartRequire, bool aborted, bool bIsallInstFail, List<int> DriverIds);

        #endregion

        #region BackupComplete Event
        /// <summary>
        /// The backup date arrives as a preformatted string rather than a DateTime.
        /// </summary>
        public delegate void BackupCompleteDelegate(int count, string BackupDate, int bkpFailCount, int backupSuccess, bool bAbort);

        #endregion

        #region RestoreComplete Event
        public delegate void RestoreCompleteDelegate(int count, bool bRestartReq, int failedcount);


        #endregion

        #region ScanComplete Event
        /// <summary>
        /// Carries the service result code and whether the scan stopped because the user cancelled
        /// it.
        /// </summary>
        public delegate void ScanCompleteDelegate(ServiceReturnCode returnCode, bool userCancelled);

        #endregion

        #region DriverInstallStart Event
        public delegate void DriverInstallStartDelegate();
        #endregion

        #region ScanProgress Event
        public delegate void ScanStartDelegate();
        #endregion

        #region ImageDownload Event
        public delegate void ImageDownloadComplete();
        #endregion

        #region ItemFound Event
        /// <summary>
        /// Raised with one ScanResult for each item as it is found, rather than with a batch.
        /// </summary>
        public delegate void delItemFound(ScanResult oFoundItem);
        #endregion

        #region Install Untrusted Event

        public delegate void InstallUntrustedDelegate(int updated, int remaining);

        #endregion

    }

    #endregion



    #region Drivers
    /// <summary>
    /// Drivers to be updated.
    /// </summary>
    /// 
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class DriversModel
    {
        /// <summary>
        /// With DataContract on the class, DataContractSerializer writes only members marked
        /// DataMember.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string Drivers { get; set; }
    }

    #endregion

    #region SystemInfo
    /// <summary>
    /// System Informations.
    /// </summary>
    /// 
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class SystemInfoViewModel
    {
        [System.Runtime.Serialization.DataMember]
        public string SystemType { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string BoardManufacturer { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string BoardProductID { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string BoardDetail { get; set; }
    }

    #endregion

    #region SystemImageInfo
    /// <summary>
    /// System Images.
    /// </summary>
    /// 
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class SystemImageViewModel
    {
        [System.Runtime.Serialization.DataMember]
        public string Logo { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string Model { get; set; }
    }

    #endregion

    #region USBDeviceInfo
    /// <summary>
    /// Has no serialization attributes and is only held in memory.
    /// </summary>
    public class USBDeviceInfo
    {
        public string ClassGuid { get; set; }
        public string DeviceName { get; set; }
        public string DevicePath { get; set; }
        public bool IsConnected { get; set; }
        public bool IsInstalledSigned { get; set; }
        public bool TRI_Modified { get; set; }
        public int nodeStatus { get; set; }
    }
    #endregion

    #region DetectedDeviceInfo
    public class DetectedDeviceInfo
    {
        public string detDeviceName { get; set; }
        public string detDeviceIconPath { get; set; }
    }

    #endregion


    #region SystemDrivers
    /// <summary>
    /// The constructor creates an empty Drivers list, so callers can Add without a null check and
    /// an empty request still writes an empty "ds" element.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "di")]
    public class SystemDrivers
    {
        public SystemDrivers()
        {
            Drivers = new List<Driver>();
        }
        [XmlAttribute(AttributeName = "t")]
        public string target { get; set; }

        [XmlAttribute(AttributeName = "src")]
        public string source { get; set; }

        /// <summary>
        /// As an int attribute, "pid" is always written, including the value 0.
        /// </summary>
        [XmlAttribute(AttributeName = "pid")]
        public int productID { get; set; }

        [XmlArray(ElementName = "ds")]
        public List<Driver> Drivers { get; set; }
    }

    /// <summary>
    /// XmlType "d" names each item element inside the "ds" array. The constructor sets the string
    /// fields to empty so their attributes are written with empty values. HardWareId and CompatId
    /// are left null, and XmlSerializer omits null attributes, so "h" and "c" appear only when set.
    /// </summary>
    [Serializable]
    [XmlType("d")]
    public class Driver
    {
        public Driver()
        {
            DrvId = 0;
            HardwareIds = new List<string>();
            CompatibleIds = new List<string>();
            Version = string.Empty;
            Provider = string.Empty;
            Rank = string.Empty;
            DrvName = string.Empty;
            Signed = 0;
            classGuid = string.Empty;
        }
        [XmlAttribute("i")]
        public int DrvId { get; set; }
        [XmlAttribute("dn")]
        public string DrvName { get; set; }
        [XmlArray("hs")]
        [XmlArrayItem("h")]
        public List<string> HardwareIds { get; set; }
        [XmlArray("cs")]
        [XmlArrayItem("c")]
        public List<string> CompatibleIds { get; set; }
        /// <summary>
        /// Serialized in xs:dateTime form and left at DateTime.MinValue if never assigned. The
        /// response side keeps this date as a string, so it is never parsed on read.
        /// </summary>
        [XmlAttribute("dt")]
        public DateTime DrvDate { get; set; }
        [XmlAttribute("v")]
        public string Version { get; set; }
        [XmlAttribute("p")]
        public string Provider { get; set; }
        [XmlAttribute("r")]
        public string Rank { get; set; }
        [XmlAttribute("s")]
        public int Signed { get; set; }
        [XmlAttribute("g")]
        public string classGuid { get; set; }
        /// <summary>
        /// The device's first hardware id and first compatible id, which the service matches.
        /// </summary>
        [XmlAttribute("h")]
        public string HardWareId { get; set; }
        [XmlAttribute("c")]
        public string CompatId { get; set; }
    }
    #endregion


    #region SystemDriverResponse
    /// <summary>
    /// Uses the same root and array names as SystemDrivers, so a reply has the request's layout,
    /// but its "d" items bind to DriversResponse.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "di")]
    public class SystemDriverResponse
    {
        public SystemDriverResponse()
        {
            DriversRes = new List<DriversResponse>();
        }
        [XmlArray(ElementName = "ds")]
        public List<DriversResponse> DriversRes { get; set; }
    }

    [Serializable]
    [XmlType("d")]
    public class DriversResponse
    {
        /// <summary>
        /// Strings start empty so that XML missing an attribute leaves "" rather than null.
        /// connected starts true, and LastAction is not set, so it stays 0.
        /// </summary>
        public DriversResponse()
        {
            DrvId = 0;
            rank = string.Empty;
            inf = string.Empty;
            DrvDate = string.Empty;
            Version = string.Empty;
            Provider = string.Empty;
            url = string.Empty;
            md5 = string.Empty;
            DriverName = string.Empty;
            HardwareId = string.Empty;
            installInf = string.Empty;
            infSection = string.Empty;
            CatalogFile = string.Empty;
            connected = true;
            imageIdx = 0;
            trustPub = false;
        }
        [XmlAttribute("i")]
        public int DrvId { get; set; }
        [XmlAttribute("dt")]
        public string DrvDate { get; set; }
        [XmlAttribute("v")]
        public string Version { get; set; }
        [XmlAttribute("r")]
        public string rank { get; set; }
        [XmlAttribute("p")]
        public string Provider { get; set; }
        [XmlAttribute("f")]
        public string inf { get; set; }
        [XmlAttribute("cf")]
        public string CatalogFile { get; set; }
        [XmlAttribute("u")]
        public string url { get; set; }
        [XmlAttribute("m")]
        public string md5 { get; set; }
        /// <summary>
        /// XmlSerializer accepts "true", "false", "1" or "0" here, and any other text fails
        /// deserialization.
        /// </summary>
        [XmlAttribute("tp")]
        public bool trustPub { get; set; }
        /// <summary>
        /// The hardware id and compatible id of the request entry this answer is for.
        /// </summary>
        [XmlAttribute("h")]
        public string hwid { get; set; }
        [XmlAttribute("c")]
        public string CompatId { get; set; }
        /// <summary>
        /// The XmlIgnore members are never read from or written to XML. They keep their constructor
        /// defaults until other code assigns them.
        /// </summary>
        [XmlIgnore]
        public string DriverName { get; set; }
        [XmlIgnore]
        public string HardwareId { get; set; }
        [XmlIgnore]
        public bool connected { get; set; }
        [XmlIgnore]
        public int LastAction { get; set; }
        [XmlIgnore]
        public string installInf { get; set; }
        [XmlIgnore]
        public string infSection { get; set; }
        [XmlIgnore]
        public int imageIdx { get; set; }
    }
    #endregion

    #region DriverBackup
    /// <summary>
    /// Stored under a DriverBackup root, with the date as a plain string attribute. The item
    /// element names inside DriverDetails come from BackupDriver's own XML type mapping.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "DriverBackup")]
    public class Backup
    {
        public Backup()
        {
            Drivers = new List<BackupDriver>();
        }

        [XmlAttribute(AttributeName = "date")]
        public string BackupDate { get; set; }
        [XmlArray(ElementName = "DriverDetails")]
        public List<BackupDriver> Drivers { get; set; }
    }
    #endregion

}
