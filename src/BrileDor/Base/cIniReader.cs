using System;
using System.Collections.Generic;
using System.IO;

namespace BrileDor.Base
{
    /// <summary>
    /// Reads an INI file ("[Section]" lines followed by "key=value" lines; lines starting with ';'
    /// or '#' are comments) once, and gives its sections and their entries in file order.
    /// </summary>
    public class cIniReader
    {
        #region Fields

        private readonly List<string> lsSections = new List<string>();
        private readonly Dictionary<string, List<KeyValuePair<string, string>>> dictSections =
            new Dictionary<string, List<KeyValuePair<string, string>>>(StringComparer.OrdinalIgnoreCase);

        #endregion

        #region Constructor

        /// <summary>
        /// Parses the file. Entries before the first section header are ignored; a section that
        /// appears twice keeps the entries of both. The value is everything after the first '=',
        /// trimmed.
        /// </summary>
        public cIniReader(string sIniPath)
        {
            try
            {
                List<KeyValuePair<string, string>> lsCurrent = null;
                foreach (string sRawLine in File.ReadAllLines(sIniPath))
                {
                    string sLine = sRawLine.Trim();
                    if (sLine.Length == 0 || sLine.StartsWith(";") || sLine.StartsWith("#"))
                    {
                        continue;
                    }
                    if (sLine.StartsWith("[") && sLine.EndsWith("]"))
                    {
                        string sSection = sLine.Substring(1, sLine.Length - 2).Trim();
                        if (!dictSections.TryGetValue(sSection, out lsCurrent))
                        {
                            lsCurrent = new List<KeyValuePair<string, string>>();
                            dictSections.Add(sSection, lsCurrent);
                            lsSections.Add(sSection);
                        }
                        continue;
                    }
                    int iEquals = sLine.IndexOf('=');
                    if (lsCurrent != null && iEquals > 0)
                    {
                        lsCurrent.Add(new KeyValuePair<string, string>(sLine.Substring(0, iEquals).Trim(), sLine.Substring(iEquals + 1).Trim()));
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cIniReader: " + sIniPath, ex);
            }
        }

        #endregion

        #region Methods

        public List<string> GetAllSections()
        {
            return new List<string>(lsSections);
        }

        /// <summary>
        /// The entries of the section (section names compare without case); empty when there is
        /// no such section.
        /// </summary>
        public List<KeyValuePair<string, string>> GetSectionKeyValList(string sSection)
        {
            List<KeyValuePair<string, string>> lsEntries;
            return dictSections.TryGetValue(sSection, out lsEntries)
                ? new List<KeyValuePair<string, string>>(lsEntries)
                : new List<KeyValuePair<string, string>>();
        }

        #endregion
    }
}
