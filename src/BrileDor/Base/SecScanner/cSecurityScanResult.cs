/*
 * Serializable data holders that describe one security scan finding and the details of its item
 * kind. A cSecurityScanResult owns one each of the startup, registry, service and browser-settings
 * objects. Every constructor gives its strings "" or "unknown" and its listed enums Unknown, so
 * new objects carry no null strings or nested members. Public parameterless constructors and
 * settable properties fit both [Serializable] and XmlSerializer use.
 */
using System;
using BrileDor.SecBase;
using BrileDor.StartupManager;
using System.Xml.Serialization;

namespace BrileDor.Base.SecScanner
{
    [Serializable]
    public class cSecurityScanResult
    {
        /// <summary>
        /// The constructor assigns a fresh identifier, so each new instance gets its own value
        /// unless a deserializer or caller overwrites it.
        /// </summary>
        public string sGuid { get; set; }
        public cEnumsAll.eScanType oScanType { get; set; }
        public cEnumsAll.eScanSection oScanSection { get; set; }
        public cEnumsAll.eDatabaseUpdateTables oSubScanSection { get; set; }
        public cEnumsAll.eScanItemType oScanItemType { get; set; }
        /// <summary>
        /// These four enums, ThreatLevel, nMalwareId and IsCompressFile are not set by the
        /// constructor, so they start at their zero or false defaults.
        /// </summary>
        public eBaseSections oBaseSections { get; set; }
        public eSecScanType oSecScanType { get; set; }
        public eSubTypes oSubTypes { get; set; }
        public eStartupType StartupType { get; set; }
        public string sMalwareName { get; set; }
        public string sMalwareCategory { get; set; }
        public string sMalwareCategoryDescription { get; set; }
        public int ThreatLevel { get; set; }
        public string sDisplayLocation { get; set; }
        public string sItemLocation { get; set; }
        public string sItemMd5 { get; set; }

        public cBrowserSettings oBrowserSettings { get; set; }
        public cStartupItem oStartupItem { get; set; }
        public cRegistryItem oRegistryItem { get; set; }
        public cServiceItem oServiceItem { get; set; }
        public bool IsCompressFile { get; set; }

        public int nMalwareId { get; set; }

        public cSecurityScanResult()
        {
            // Removing the dashes leaves 32 hex digits, for example "3f2a...9c" with no
            // separators.
            sGuid = Guid.NewGuid().ToString().Replace("-", "");
            oScanType = cEnumsAll.eScanType.Unknown;
            oScanSection = cEnumsAll.eScanSection.Unknown;
            oSubScanSection = cEnumsAll.eDatabaseUpdateTables.Unknown;
            oScanItemType = cEnumsAll.eScanItemType.Unknown;
            // The lowercase "unknown" text marks a finding that has not yet been classified.
            sMalwareCategory = "unknown";
            sMalwareCategoryDescription = "unknown";
            sMalwareName = "unknown";
            sItemLocation = "";
            sDisplayLocation = "";
            sItemMd5 = "";
            // Nested items are created eagerly even for findings that never use them.
            oStartupItem = new cStartupItem();
            oRegistryItem = new cRegistryItem();
            oServiceItem = new cServiceItem();
            oBrowserSettings = new cBrowserSettings();

        }
    }

    /// <summary>
    /// Holds one registry finding as a root key name, a key path, a value name and default data,
    /// with an action and a restart kind that start as Unknown.
    /// </summary>
    [Serializable]
    public class cRegistryItem : object
    {
        public cEnumsAll.eActionToPerform oActionToPerform { get; set; }
        public cEnumsAll.eSystmeRestartType oSystmeRestartType { get; set; }
        public string sRootKey { get; set; }
        public string sRegistryKey { get; set; }
        public string sRegistryValueName { get; set; }
        public string sRegistryDefaultValueData { get; set; }
        /// <summary>
        /// The flag defaults to false, and the shown code never sets it.
        /// </summary>
        public bool bIsScanIn32View { get; set; }


        public cRegistryItem()
        {
            oActionToPerform = cEnumsAll.eActionToPerform.Unknown;
            oSystmeRestartType = cEnumsAll.eSystmeRestartType.Unknown;
            sRootKey = "";
            sRegistryKey = "";
            sRegistryValueName = "";
            sRegistryDefaultValueData = "";
            bIsScanIn32View = false;
        }
    }

    [Serializable]
    public class cServiceItem : object
    {
        public string sServiceFilePath { get; set; }
        public string sServiceName { get; set; }

        public cServiceItem()
        {
            sServiceFilePath = "";
            sServiceName = "";
        }
    }

    /// <summary>
    /// Holds a file path with two strings, sBadData and sGoodData, and all three default to "".
    /// </summary>
    [Serializable]
    public class cBrowserSettings : object
    {
        public string sFilePath { get; set; }
        public string sBadData { get; set; }
        public string sGoodData { get; set; }

        public cBrowserSettings()
        {
            sFilePath = "";
            sBadData = "";
            sGoodData = "";
        }
    }
}
