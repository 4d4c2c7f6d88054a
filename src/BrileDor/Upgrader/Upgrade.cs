using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
using Delimon.Win32.IO;
using BrileDor.Base;
using BrileDor.SecBase;
using RegistryHive = Microsoft.Win32.RegistryHive;

namespace BrileDor.Upgrader
{
    /// <summary>
    /// Progress snapshot handed to the UI during upgrade, scan, privacy cleaning and driver work.
    /// Each group of properties is filled only by the work it belongs to, so fields of other groups
    /// keep their defaults.
    /// </summary>
    public class cProgressArgs
    {
        #region Upgrader

        /// <summary>Total progress of the upgrade.</summary>
        /// <value>The total progress.</value>
        public long TotalProgressValue { get; set; }

        /// <summary>Percentage of the completed upgrade.</summary>
        /// <value>The progress in is percentage.</value>
        public decimal CurrentProgressPercent
        {
            // Rounds up, so any started work shows at least 1. Example: 1 of 300 is 0.33 percent
            // and shows as 1; 150 of 300 shows as 50. The value is not clamped, so a current value
            // above the total gives more than 100.
            get
            {
                // Returns 1 rather than 0 when nothing is done yet or the total is unknown, which
                // also keeps the division below from hitting a zero total. Example: current 0 or
                // total 0 gives 1.
                if (CurrentProgressValue == 0 || TotalProgressValue == 0)
                    return 1;
                else
                    return
                        Math.Ceiling(
                            Convert.ToDecimal(Convert.ToDecimal(this.CurrentProgressValue)
                            / Convert.ToDecimal(TotalProgressValue) * 100));
            }
        }

        /// <summary>Current progress of the upgrade.</summary>
        /// <value>The current progress.</value>
        public long CurrentProgressValue { get; set; }

        #endregion

        #region Scan

        /// <summary>Current file/folder/registry being scanned.</summary>
        /// <remarks>
        /// We use it to show whats being currently being scanned. For eg if its 
        /// a folder we might show the File count. While incase its a 
        /// regustry we can show the reg value and path. This is just used as a prop
        /// to eperate various enums the knows how they need to show up. 
        /// We just supply the data.
        /// </remarks>
        public string CurrentScanPath { get; set; }

        /// <summary>
        /// Display text for the scan section now running.
        /// </summary>
        public string ScanSectionText { get; set; }

        /// <summary>Section that defines which type of scan we are 
        /// currently running.</summary>
        /// <value>The type of the scan section.</value>
        public eSubTypes ScanSubSection { get; set; }

        /// <summary>Main section which defines when the scan is running.</summary>
        /// <value>The scan main section.</value>
        public eBaseSections MainScanSection { get; set; }

        /// <summary>
        /// Top level of the three-level scan section grouping, above MainScanSection and
        /// ScanSubSection.
        /// </summary>
        public eSuperSections SuperScanSection { get; set; }

        /// <summary>Total items scanned when a scan was in progress</summary>
        /// <value>The totol items scanned.</value>
        public int TotalItemsScanned { get; set; }

        /// <summary>The total items found by the scan.</summary>
        /// <remarks>This values is is respective to what scan is currritenly in progress. 
        /// For eg its use for Injectors,Files, and other sub light up scans
        /// that display a count.
        /// </remarks>
        public int CurrentSectionItemFound { get; set; }

        /// <summary>
        /// Lowercase name; the XML element name follows this property name as written.
        /// </summary>
        public eSecScanType secScanType { get; set; }

        /// <summary>
        /// Current count within SecurityTotalValue.
        /// </summary>
        public int SecurityCurrentValue { get; set; }

        /// <summary>
        /// Total the security progress is measured against.
        /// </summary>
        public int SecurityTotalValue { get; set; }

        #endregion

        #region Privacy

        /// <summary>
        /// Current count within RegTotaltValue.
        /// </summary>
        public int RegCurrentValue { get; set; }

        /// <summary>
        /// The misspelled name is kept as it stands.
        /// </summary>
        public int RegTotaltValue { get; set; }

        /// <summary>
        /// Current junk size within JunkTotaltSize. A long is used here because sizes can pass the
        /// int range.
        /// </summary>
        public long JunkCurrentSize { get; set; }

        /// <summary>
        /// The misspelled name is kept as it stands.
        /// </summary>
        public long JunkTotaltSize { get; set; }

        /// <summary>
        /// Current junk count within JunkTotaltValue.
        /// </summary>
        public int JunkCurrentValue { get; set; }

        /// <summary>
        /// The misspelled name is kept as it stands.
        /// </summary>
        public int JunkTotaltValue { get; set; }

        #endregion

        #region Driver
        /// <summary>
        /// Current count within DriverTotalValue.
        /// </summary>
        public int DriverCurrentValue { get; set; }
        public int DriverTotalValue { get; set; }
        #endregion
    }

    /// <summary>
    /// Serialized under the short XML type name "PHI", so renaming the class does not change the
    /// XML, but renaming a property does, because these properties carry no XmlElement names.
    /// </summary>
    [XmlType("PHI")]
    [Serializable]
    public class cPathItem
    {
        /// <summary>
        /// e.g. C:\Program Files(x86)\Uniblue\Driver Scanner 2012\DriverScanner2012.exe
        /// Or
        /// UDS2012 (Key Name : Driver Scanner 2012)
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// 0 : No, 1 : Uninstall, 2 : Other
        /// </summary>
        public int IsReg { get; set; }

        /// <summary>
        /// Flag that tells whether this path is to be checked for existence.
        /// </summary>
        public bool CheckPathAsExists { get; set; }

        public eRegistryValidationType ValidationType { get; set; }

        public eRegistryType RegType { get; set; }

        public string ValueName { get; set; }

        /// <summary>
        /// Typed as object, so XmlSerializer writes it with an xsi:type attribute and can only read
        /// back the types it knows.
        /// </summary>
        public object ValueData { get; set; }

        /// <summary>
        /// How the notifier's install location is checked: a folder or file (ChildDirectory), the
        /// subkeys of a registry key, a registry value naming a program, or a registry value that
        /// merely has to exist.
        /// </summary>
        public UpgradeConstants.GeneralConstants.eUpgradeLocationType eLocType { get; set; }

        /// <summary>
        /// Folder/file path, or the registry key path under oRegistryKey.
        /// </summary>
        public string sPath { get; set; }

        /// <summary>
        /// Program file name (Registry) or value name (RegistryKey).
        /// </summary>
        public string sParam1 { get; set; }

        /// <summary>
        /// Value name whose data names the program (Registry).
        /// </summary>
        public string sParam2 { get; set; }

        /// <summary>
        /// Registry hive of sPath.
        /// </summary>
        public RegistryHive oRegistryKey { get; set; }

        /// <summary>
        /// True when sPath exists as a file or a folder. Computed, so it is not in the XML.
        /// </summary>
        [XmlIgnore]
        public bool bFileExists
        {
            get { return !string.IsNullOrEmpty(sPath) && (System.IO.File.Exists(sPath) || System.IO.Directory.Exists(sPath)); }
        }
    }

    /// <summary>
    /// Threshold values under the "SSNC" type. The short element names are what the XML holds, so
    /// they must stay as they are even if the properties are renamed.
    /// </summary>
    [XmlType("SSNC")]
    [Serializable]
    public class cSmartNag
    {
        /// <summary>
        /// Percentage of free space on the system drive.
        /// </summary>
        [XmlElement("SNGSDFSP")]
        public int SystemDriveFreeSpacePercentage { get; set; }

        [XmlElement("SNGDRVCNT")]
        public int NagDriverCount { get; set; }

        [XmlElement("SNGJNKPVSSZ")]
        public int NagJunkPrivacySize { get; set; }

        [XmlElement("SNGMC")]
        public int NagMalwareCount { get; set; }

        [XmlElement("SNGIRC")]
        public int NagInvalidRegistryCount { get; set; }
    }

    /// <summary>
    /// Offer settings read from XML under the type name "OFF", with the members of cUpgrade
    /// serialized alongside. The element names, not the property names, have to match the XML, for
    /// example "ShowInRegistered" fills OfferType and "Id" fills OfferId.
    /// </summary>
    [XmlType("OFF")]
    [Serializable]
    public class Notifier : cUpgrade
    {
        /// <summary>
        /// Id of the offer
        /// </summary>
        [XmlElement("Id")]
        public int OfferId { get; set; }

        /// <summary>
        /// 1 : "MessageBox", 2 : "SeperateBrowserWindow", 3 :"FullScreen",	4 : "Web page (iexplorer)", 5 ; "Web page (default)"
        /// </summary>
        [XmlElement("NotifierDisplayType")]
        public eNotifyDisplayType NotifierDisplayType { get; set; }

        /// <summary>
        /// List of install paths to check for the install find
        /// </summary>
        [XmlElement("PHL")]
        public List<cPathItem> NotifierInstallLocation { get; set; }

        /// <summary>
        /// Smart nag thresholds
        /// </summary>
        [XmlElement("SSNGC")]
        public cSmartNag SmartNag { get; set; }

        /// <summary>
        /// If set to true will check all path regards 
        /// of whether the install find was found on the first drive.
        /// If set to false will check only on the first drive.
        /// </summary>
        [XmlElement("CHKALLPT")]
        public bool CheckAllPath { get; set; }

        /// <summary>
        /// To execute the install find logic and to show the offer if install found.
        /// Given in seconds.
        /// </summary>
        [XmlElement("RepeatFreqency")]
        public long RepeatFreqency { get; set; }

        /// <summary>
        /// To delay the load offer until a given number of seconds
        /// </summary>
        [XmlElement("DelayLoadIfFound")]
        public long DelayLoadIfFound { get; set; }

        /// <summary>
        /// Maximum number of offers showed from a single view attempt's 
        /// Maintain at same number for all offers if one wants to use this feature
        /// </summary>
        [XmlElement("MaxNoOfImpressions")]
        public int MaxNoOfImpressions { get; set; }

        /// <summary>
        /// NOTIFIERABORTED = 0,
        /// NOTIFIEROPEN = 1,
        /// NOTIFIERCLOSED = 2,
        /// NOTIFIERREGISTERED = 4,
        /// NOTIFIERUNREGISTERED = 8,
        /// NOTIFIERWEB = 16,
        /// NOTIFIEROPENWEB = 17,
        /// NOTIFIERCLOSEDWEB = 18,
        /// NOTIFIERWEBREGISTERED = 20,
        /// NOTIFIERWEBUNREGISTERED = 24
        /// </summary>
        [XmlElement("ShowInRegistered")]
        public eNotifyType OfferType { get; set; }

        /// <summary>
        /// View offer url downloaded from the server
        /// </summary>
        [XmlElement("NotifierViewUrl")]
        public string NotifierViewUrl { get; set; }

        /// <summary>
        /// URl to be embedded to onclick, ontouch events of all controls on view
        /// </summary>
        [XmlElement("NotifierUrlOnClick")]
        public string NotifierUrlOnClick { get; set; }

        /// <summary>
        /// Url parameters
        /// </summary>
        [XmlElement("params", IsNullable = true)]
        public string Parameters { get; set; }

        /// <summary>
        /// Track view url
        /// </summary>
        [XmlElement("TrackViewUrl", IsNullable = true)]
        public string TrackViewUrl { get; set; }

        /// <summary>
        /// Track accepted url
        /// </summary>
        [XmlElement("TrackAcceptedUrl", IsNullable = true)]
        public string TrackAcceptedUrl { get; set; }

        /// <summary>
        /// Whether url parameters are to be appended
        /// </summary>
        [XmlElement("AppendParams", IsNullable = true)]
        public bool? AppendParams { get; set; }

        /// <summary>
        /// Days to wait after install before a offer can be shown
        /// </summary>
        [XmlElement("ShowAftInstDays")]
        public int ShowAfterIntallDays { get; set; }

        /// <summary>
        /// Offer will show only in sources listed
        /// </summary>
        [XmlElement("IncSrc")]
        public List<string> InclusioncSrc { get; set; }

        /// <summary>
        /// Offer will show only in sources apart from those listed
        /// </summary>
        [XmlElement("ExSrc")]
        public List<string> ExclusionSrc { get; set; }

        /// <summary>
        /// Offer will show only OS'es listed
        /// </summary>
        [XmlElement("oslist")]
        public List<string> LsOSList { get; set; }

        /// <summary>
        /// Offer will show only Countries listed
        /// </summary>
        [XmlElement("cclist")]
        public List<string> LsCountrySList { get; set; }

        /// <summary>
        /// View notify settings like height and width
        /// </summary>
        [XmlElement("ViewNotifySettings")]
        public cViewNotifySettings ViewNotifySettings { get; set; }

        /// <summary>
        /// This is offer wise capping
        /// </summary>
        [XmlElement("ViewCappSettings")]
        public cCapping oOfferCapping { get; set; }

        /// <summary>
        /// Element "PATCHING". With no value in the XML this stays null, as do the other
        /// reference-type members, so readers must allow for that.
        /// </summary>
        [XmlElement("PATCHING")]
        public cPatching PatchConfig { get; set; }
    }

    [XmlType("VNS")]
    [Serializable]
    public class cViewNotifySettings
    {
        /// <summary>
        /// Element names match the property names here, but they are pinned explicitly, so a rename
        /// still keeps the XML the same.
        /// </summary>
        [XmlElement("Height")]
        public int Height { get; set; }

        [XmlElement("Width")]
        public int Width { get; set; }

        [XmlElement("CornerRadius")]
        public int CornerRadius { get; set; }

        /// <summary>
        /// The enum is serialized by member name, so renaming an enum member breaks existing XML.
        /// </summary>
        [XmlElement("NotifyDisplayStyle")]
        public eNotifyDisplayStyle NotifyDisplayStyle { get; set; }

        /// <summary>
        /// Stored as a bool; XmlSerializer reads only "true", "false", "1" or "0".
        /// </summary>
        [XmlElement("LoadAsPage")]
        public bool LoadAsPage { get; set; }
    }

    /// <summary>
    /// Carries no XmlType name, so its XML type name follows the class name and renaming the class
    /// changes the serialized form.
    /// </summary>
    [Serializable]
    public class NotifiyShown
    {
        /// <summary>
        /// Current offer in use
        /// </summary>
        public Notifier Notification { get; set; }

        /// <summary>
        /// Last shown date
        /// </summary>
        public DateTime LastOfferShown { get; set; }

        /// <summary>
        /// Count of buy, cancel, minimize clicks. 
        /// As long as user is not clicking close.
        /// </summary>
        public int NoOfTimesShown { get; set; }

        /// <summary>
        /// Holds DateTime.MinValue until it is set, and that default is what gets serialized.
        /// </summary>
        public DateTime InstallFoundDate { get; set; }

        public bool DontShownAgainMarked { get; set; }
    }

    /// <summary>
    /// Like NotifiyShown, its XML names come straight from the class and property names.
    /// </summary>
    [Serializable]
    public class RegistryPatched
    {
        public int RegId { get; set; }
        public int RegPatchTimes { get; set; }
    }
}
