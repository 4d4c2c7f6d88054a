/*
 * Reads Windows INF driver files into an InfFile tree and converts such trees to and from XML.
 * ParseInfFile cleans each line and groups lines by section header into each section's Raw text.
 * It then parses the strings section first, so that ParseValuesSection can replace %token%
 * references in every other section with values from it. GetInfDateVer is a separate, lighter scan
 * that reads only the DriverVer line of the Version section. The XML helpers are generic and work
 * with any type that XmlSerializer accepts.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
namespace BrileDor.DriverEngine.Helper
{

    public class InfFileParser
    {
        #region variable
        private static readonly char[] _sectionPartsDelimiter = new[] { '=' };
        private static readonly char[] _valuesDelimiter = new[] { ',' };
        private const string StringsSectionName = "strings";
        private const string ValuesSectionName = "Version";
        private const string DateSection = "DriverVer";
        #endregion
        #region method
        public static DateTime GetInfDateVer(string infFilePath, ref string strVersion)
        {
            if (string.IsNullOrEmpty(infFilePath) || !File.Exists(infFilePath))
            {
                return DateTime.MinValue;
            }

            DateTime retDate = new DateTime();

            using (var fs = File.Open(infFilePath, FileMode.Open, FileAccess.Read))
            using (var bs = new BufferedStream(fs))

            using (var sr = new StreamReader(bs))
            {
                try
                {
                    string s;
                    // Skips lines until one starts with [version, ignoring leading spaces and
                    // case; a header such as [VersionX] matches too.
                    while ((s = sr.ReadLine()) != null && !s.TrimStart().ToLowerInvariant().StartsWith("[" + ValuesSectionName.ToLowerInvariant()))
                    {
                    }
                    if (s != null)
                    {
                        // Scans only that section's lines: the loop stops at the next line whose
                        // trimmed text starts with [.
                        while ((s = sr.ReadLine()) != null && !(s = s.TrimStart()).StartsWith("["))
                        {
                            if (s.ToLowerInvariant().StartsWith(DateSection.ToLowerInvariant()))
                            {
                                KeyValuePair<string, string> entry = ParseStringLine(s);
                                if (string.IsNullOrEmpty(entry.Value)) break;
                                // The value needs a comma, because the second part is read as the
                                // version; without one, strDateVer[1] throws.
                                string[] strDateVer = entry.Value.Split(_valuesDelimiter);
                                retDate = Convert.ToDateTime(strDateVer[0], new System.Globalization.DateTimeFormatInfo() { ShortDatePattern = "MM/dd/yyyy" });
                                strVersion = strDateVer[1];
                                break;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }
            return retDate;
        }
        /// <summary>
        /// Throws ArgumentException when the path is empty or the file does not exist; Name keeps
        /// only the text after the last backslash, lowercased.
        /// </summary>
        public static InfFile ParseInfFile(string infFilePath)
        {
            if (string.IsNullOrEmpty(infFilePath) || !System.IO.File.Exists(infFilePath)) throw new ArgumentException();
            var retInfFile = new InfFile()
            {
                Path = infFilePath,
                Name = infFilePath.Substring(infFilePath.LastIndexOf("\\") + 1).ToLowerInvariant() // only last node in path
            };
            using (var fs = File.Open(infFilePath, FileMode.Open, FileAccess.Read))
            using (var bs = new BufferedStream(fs))

            using (var sr = new StreamReader(bs))
            {
                // Once the sections are collected, the strings section is parsed before the
                // others, because ParseValuesSection looks up its entries to resolve %token%
                // references.
                try
                {
                    string s;
                    InfSection curInfSection = null;
                    while ((s = sr.ReadLine()) != null)
                    {
                        // CleanLine returns null for blank or comment-only lines, so those lines
                        // are skipped.
                        s = CleanLine(s);

                        if (s != null)
                        {
                            // Headers with spaces or other characters outside the regex class are
                            // not recognized, and such lines are kept as content of the current
                            // section.
                            if (IsSectionStart(s))
                            {
                                // A repeated header reuses the existing section, so its lines are
                                // appended to the same Raw text; names are stored lowercased with
                                // their brackets, e.g. [Strings] becomes [strings].
                                curInfSection = retInfFile.InfSections.FirstOrDefault(x => string.Compare(x.Name, s, true) == 0);
                                if (curInfSection == null)
                                {
                                    curInfSection = new InfSection()
                                    {
                                        Name = s.ToLowerInvariant()
                                    };
                                    retInfFile.InfSections.Add(curInfSection);
                                }
                            }
                            else if (curInfSection != null)
                            {
                                // Lines before the first header belong to no section and are
                                // dropped. Lines are joined with CRLF, so the later parsers split
                                // on \n and rely on trimming to remove the \r.
                                curInfSection.Raw = string.IsNullOrEmpty(curInfSection.Raw) ? s : curInfSection.Raw + "\r\n" + s;
                            }
                        }
                    }

                    //Parse strings section
                    InfSection stringsInfSection = ParseStringsSection(retInfFile);

                    //Parse values section
                    ParseValuesSection(retInfFile);
                }
                catch (Exception)
                {
                    throw;
                }
            }
            return retInfFile;
        }
        /// <summary>
        /// Picks the first section whose name contains strings, so [strings.0409] can match as
        /// well. Each key=value line becomes an entry whose values are the comma parts, with spaces
        /// and double quotes trimmed. A repeated key (case-insensitive) gains only the values it
        /// lacks, and a line without = is stored under an empty key.
        /// </summary>
        private static InfSection ParseStringsSection(InfFile fileInfo)
        {
            InfSection stringsInfSection = fileInfo.InfSections.FirstOrDefault(x => x.Name.Contains(StringsSectionName));
            if (stringsInfSection != null && !string.IsNullOrEmpty(stringsInfSection.Raw))
            {
                foreach (string line in stringsInfSection.Raw.Split(new[] { '\n' }))
                {
                    var stringKeyVal = ParseStringLine(line);
                    if (!string.IsNullOrEmpty(stringKeyVal.Value))
                    {
                        var its = ParseLineValue(stringKeyVal.Value).Select(x => x.Trim('"')).ToList();
                        var ie = stringsInfSection.InfEntries.FirstOrDefault(x => string.Compare(x.Name, stringKeyVal.Key, true) == 0);
                        if (ie == null)
                        {
                            ie = new InfEntry()
                            {
                                Name = stringKeyVal.Key,
                                Values = its
                            };
                            stringsInfSection.InfEntries.Add(ie);
                        }
                        else
                        {
                            ie.Values.AddRange(its.Where(x => !ie.Values.Contains(x, StringComparer.InvariantCultureIgnoreCase)));
                        }
                    }
                }
            }
            return stringsInfSection;
        }
        /// <summary>
        /// Handles every section whose name does not contain strings. For each line it removes all
        /// double quotes, splits the value on commas, resolves each part through GetStringKeyValue
        /// and joins the parts back into one value. For example, DisplayName = %DevDesc%, 1 with
        /// DevDesc = "My Device" gives the single value My Device, 1.
        /// </summary>
        private static void ParseValuesSection(InfFile fileInfo)
        {
            var parseStringsSection = fileInfo.InfSections.FirstOrDefault(x => x.Name.Contains(StringsSectionName));
            foreach (var infSection in fileInfo.InfSections.Where(x => !x.Name.Contains(StringsSectionName)))
            {
                if (!string.IsNullOrEmpty(infSection.Raw))
                {
                    foreach (string line in infSection.Raw.Split(new[] { '\n' }))
                    {
                        var stringKeyVal = ParseStringLine(line.Replace("\"", ""));
                        var its = new List<string>() { string.Join(",", stringKeyVal.Value.Split(_valuesDelimiter).Select(x => GetStringKeyValue(parseStringsSection, x)).ToArray()) };
                        var ie = infSection.InfEntries.FirstOrDefault(x => string.Compare(x.Name, stringKeyVal.Key, true) == 0);
                        if (ie == null)
                        {
                            ie = new InfEntry()
                            {
                                Name = GetStringKeyValue(parseStringsSection, stringKeyVal.Key),
                                Values = its
                            };
                            infSection.InfEntries.Add(ie);
                        }
                        else
                        {
                            ie.Values.AddRange(its.Where(x => !ie.Values.Contains(x, StringComparer.InvariantCultureIgnoreCase)));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Splits on every = and keeps only the first two parts, both trimmed, so a=b=c yields key
        /// a and value b; with no = the key is empty and the whole trimmed line becomes the value.
        /// </summary>
        private static KeyValuePair<string, string> ParseStringLine(string line)
        {
            var t = line.Split(_sectionPartsDelimiter);
            return t.Length <= 1 ? new KeyValuePair<string, string>(string.Empty, t[0].Trim()) : new KeyValuePair<string, string>(t[0].Trim(), t[1].Trim());
        }
        /// <summary>
        /// Splits on commas and trims each part; empty parts between adjacent commas are kept.
        /// </summary>
        private static List<string> ParseLineValue(string line)
        {
            return line.Split(_valuesDelimiter).Select(x => x.Trim()).ToList();
        }
        /// trim spaces, delete comments, remove control characters
        private static string CleanLine(string line)
        {
            if (string.IsNullOrEmpty(line)) return default(string);
            // Everything from the first ; onward is treated as a comment, wherever it appears in
            // the line.
            int cmtIndex = line.IndexOf(';');
            line = cmtIndex == -1 ? line.Trim() : line.Remove(cmtIndex).Trim();
            if (line.Length > 0) line = new string(line.Where(x => !char.IsControl(x)).ToArray());
            // A line left empty after trimming and control-character removal returns null, not an
            // empty string.
            return line.Length == 0 ? null : line;
        }
        private static bool IsSectionStart(string line)
        {
            // Accepts only a bracketed name made of letters, digits, underscore, hyphen,
            // parentheses, comma and dot, with nothing around it, e.g. [Strings.0409] but not [My
            // Section].
            return Regex.IsMatch(line, @"^\[[-_(),\w\d.]+\]$");
        }
        static bool IsSubSection(string line, out string sectionName)
        {
            // Captures the text between the first pair of % signs; spaces, quotes and $ are
            // allowed inside, so %My Dev% matches with group My Dev.
            var match = Regex.Match(line, @"%([-_(),\w\d.$\"" ]+)%", RegexOptions.IgnoreCase);
            sectionName = match.Success ? match.Groups[1].Value : null;
            return match.Success;
        }
        /// <summary>
        /// Resolves the first %token% in stringKey to the first value of the matching strings entry
        /// (case-insensitive) and replaces every occurrence of that token. Without a match or a
        /// strings section, the token stays as written. Double quotes around the result are
        /// trimmed; for example, %DevDesc% with DevDesc = My Device returns My Device.
        /// </summary>
        private static string GetStringKeyValue(InfSection strSection, string stringKey)
        {
            string strVal = stringKey;
            string innerSection;
            if (IsSubSection(stringKey, out innerSection))
            {
                if (strSection != null)
                {
                    var ie = strSection.InfEntries.FirstOrDefault(x => string.Compare(x.Name, innerSection, true) == 0);
                    if (ie != null)
                    {
                        strVal = ie.Values[0].Trim('"');
                    }
                }
            }
            return stringKey.Replace("%" + innerSection + "%", strVal).Trim('"');
        }
        /// <summary>
        /// Writes into a StringBuilder, so the result is the XML text itself with no declaration.
        /// </summary>
        public static string XmlSerialize<T>(T obj)
        {
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                StringBuilder sqlBuilder = new StringBuilder();

                using (XmlWriter xtw = XmlWriter.Create(sqlBuilder, new XmlWriterSettings() { OmitXmlDeclaration = true }))
                {
                    //Generate a new namespace, and then remove it.
                    //Otherwise, a root namespace will display on the result.
                    xmlSerializer.Serialize(xtw, obj, new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty }));
                }
                return sqlBuilder.ToString();
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Despite the parameter name, the argument is read as XML text through a StringReader, not
        /// as a file path, so output from XmlSerialize can be passed straight back.
        /// </summary>
        public static T XmlUpdateDeSerialize<T>(string Path)
        {
            try
            {
                var xSerializer = new XmlSerializer(typeof(T));
                return (T)xSerializer.Deserialize(new StringReader(Path));
            }
            catch
            {
                
                throw;
            }

        }
        /// <summary>
        /// Here Path is a file path opened with a StreamReader, and the file's content must match
        /// the XML shape of T.
        /// </summary>
        public static T XmlDeSerialize<T>(string Path)
        {
            try
            {
                var xSerializer = new XmlSerializer(typeof(T));
                var r = new StreamReader(Path);
                return (T)xSerializer.Deserialize(r);
            }
            catch
            {
                
                throw;
            }

        }
        #endregion
    }
}
