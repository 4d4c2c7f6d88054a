using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BrileDor.Base.SecScanner
{
    /// <summary>
    /// The security definitions the file system scanner matches files, cookies, services,
    /// tasks and hashes against, loaded from the definition tables. Each dictionary maps a
    /// malware id to its entries.
    /// </summary>
    public class ScanDefinition
    {
        #region Definitions

        /// <summary>
        /// Service names (Services table).
        /// </summary>
        public Dictionary<int, List<string>> hashs { get; set; }

        /// <summary>
        /// File names as stored (FileNames table), matched against cookie files.
        /// </summary>
        public Dictionary<int, List<string>> cookiesFiles { get; set; }

        /// <summary>
        /// File names in lower case (FileNames table), matched against startup item names.
        /// </summary>
        public Dictionary<int, List<string>> filenames { get; set; }

        /// <summary>
        /// CRC64 values of file hashes (Md5Hash table).
        /// </summary>
        public Dictionary<int, List<long>> signatures { get; set; }

        /// <summary>
        /// Scheduled task names (StartupTask table).
        /// </summary>
        public Dictionary<int, List<string>> tasks { get; set; }

        #endregion

        public ScanDefinition()
        {
            hashs = new Dictionary<int, List<string>>();
            cookiesFiles = new Dictionary<int, List<string>>();
            filenames = new Dictionary<int, List<string>>();
            signatures = new Dictionary<int, List<long>>();
            tasks = new Dictionary<int, List<string>>();
        }

        /// <summary>
        /// The user's exclusions for the file scan. An entry ending in "*" excludes every path
        /// that starts with the text before it ("all"), an entry "*.ext" excludes an extension,
        /// any other entry excludes exactly that path or hash. Comparisons ignore case.
        /// </summary>
        public class ExcludeAllOrExacts
        {
            private List<string> lsAll;
            private List<string> lsExacts;
            private List<string> lsExtensions;

            public ExcludeAllOrExacts(IEnumerable<string> lsExclusions)
            {
                lsAll = new List<string>();
                lsExacts = new List<string>();
                lsExtensions = new List<string>();
                try
                {
                    foreach (string sEntry in lsExclusions.Where(x => !string.IsNullOrEmpty(x)).Select(x => x.Trim().ToLower()))
                    {
                        if (sEntry.StartsWith("*."))
                        {
                            lsExtensions.Add(sEntry.Substring(1));
                        }
                        else if (sEntry.EndsWith("*"))
                        {
                            lsAll.Add(sEntry.TrimEnd('*'));
                        }
                        else
                        {
                            lsExacts.Add(sEntry);
                        }
                    }
                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException("ExcludeAllOrExacts()", ex);
                }
            }

            /// <summary>
            /// True when the path or hash is excluded exactly or by a leading "all" entry.
            /// </summary>
            public bool XXX(string sItem)
            {
                bool bExcluded = false;
                try
                {
                    string sLower = sItem.ToLower();
                    bExcluded = lsExacts.Contains(sLower) || lsAll.Any(x => sLower.StartsWith(x));
                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException("ExcludeAllOrExacts.XXX", ex);
                }
                return bExcluded;
            }

            /// <summary>
            /// True when the extension of the path is excluded.
            /// </summary>
            public bool XXXEXT(string sPath)
            {
                bool bExcluded = false;
                try
                {
                    bExcluded = lsExtensions.Contains(Path.GetExtension(sPath).ToLower());
                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException("ExcludeAllOrExacts.XXXEXT", ex);
                }
                return bExcluded;
            }
        }
    }
}
