using System;

namespace BrileDor.Base.SecScanner
{
    #region Security database records

    /// <summary>
    /// One registry entry of the Registry and RegistrySetting tables of the security database.
    /// cInstallUpdate fills it from "hive|||||key|||||value name|||||data" (Registry) or
    /// "hive|||||key|||||value name|||||bad data|||||good data" (RegistrySetting) and caches
    /// the lists with BinaryFormatter, so the class is [Serializable].
    /// </summary>
    [Serializable]
    public class cRegistryDetail
    {
        public string Hive { get; set; }
        public string Key { get; set; }
        public string ValueName { get; set; }
        public string ValueData { get; set; }
        public string ValueBadData { get; set; }
        public string ValueGoodData { get; set; }
    }

    /// <summary>
    /// One browser setting of the browser tables: the threat id, the bad text to look for and the
    /// good text that replaces it ("id|||||bad|||||good" in the database). Cached with
    /// BinaryFormatter.
    /// </summary>
    [Serializable]
    public class cBrowserSettingsDetails
    {
        public int nMalwareId { get; set; }
        public string sBadData { get; set; }
        public string sGoodData { get; set; }
    }

    /// <summary>
    /// One row of the MalwareDetails table, keyed by MalwareId in the cached dictionary.
    /// Cached with BinaryFormatter.
    /// </summary>
    [Serializable]
    public class cMalwareDetail
    {
        public string MalwareName { get; set; }
        public string MalwareCategory { get; set; }
        public string MalwareCategoryDescription { get; set; }
        public int ThreatLevel { get; set; }
    }

    #endregion

    #region File system scan items

    /// <summary>
    /// A file the file-system scanner matched: the full path of the matched executable.
    /// </summary>
    public class cThreatInfo
    {
        public string sMatchedExe { get; set; }
    }

    /// <summary>
    /// What the browser scanners pass on for a hit: where it was found and whether the match was
    /// an extension folder or a file.
    /// </summary>
    public class cChromeSRMemory
    {
        public string sSearchLocation { get; set; }
        public eEvolusionSearchRType SearchODocType { get; set; }
    }

    /// <summary>
    /// Kind of browser item a cChromeSRMemory hit refers to.
    /// </summary>
    public enum eEvolusionSearchRType
    {
        Extentions,
        File
    }

    /// <summary>
    /// Process access rights passed to OpenProcess (winnt.h PROCESS_* values).
    /// </summary>
    public static class NativeEnumarable
    {
        [Flags]
        public enum ProcessAccessFlags : uint
        {
            QueryInformation = 0x00000400
        }
    }

    #endregion
}
