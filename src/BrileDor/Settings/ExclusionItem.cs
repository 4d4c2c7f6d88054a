using System;
using BrileDor.Base;

namespace BrileDor.Settings
{
    /// <summary>
    /// One registry or folder exclusion. The whole list is written with BinaryFormatter
    /// (SerializeBinData to GetExlcusionListPath), so the fields below are the file format.
    /// A folder exclusion keeps its path in RegKey with RegHive NONE.
    /// </summary>
    [Serializable]
    public class ExclusionItem
    {
        #region Stored fields

        public cRegMainLight.ROOT_KEY RegHive { get; set; }
        public string RegKey { get; set; }
        public string ValueName { get; set; }
        public string ValueData { get; set; }
        public eExclusionType ExclusionType { get; set; }
        public eSubTypes Category { get; set; }
        public bool isManual { get; set; }
        public bool IsFolder { get; set; }

        #endregion

        #region Display

        /// <summary>
        /// The text the settings list shows and removal matches on: the folder path for a folder,
        /// "HIVE\key" (plus "\value name" when set) for a registry entry, and the value data alone
        /// for the data-only rules that carry no key.
        /// </summary>
        public string GetString
        {
            get
            {
                if (IsFolder)
                    return RegKey;
                if (string.IsNullOrEmpty(RegKey))
                    return ValueData;

                string sText = RegHive == cRegMainLight.ROOT_KEY.NONE ? RegKey : RegHive.ToString() + "\\" + RegKey;
                if (!string.IsNullOrEmpty(ValueName))
                    sText = sText + "\\" + ValueName;
                return sText;
            }
        }

        /// <summary>
        /// Duplicate check key used by AddItemToExclusion; the same text as GetString.
        /// </summary>
        public string Name
        {
            get { return GetString; }
        }

        #endregion
    }
}
