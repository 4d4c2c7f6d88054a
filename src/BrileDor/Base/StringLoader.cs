/*
 * Loads localized text into the shared GlobalObjects.LOCAL_STRINGS dictionary and resolves entries
 * with placeholder substitution. GetStringsFromDb fills that dictionary from the SQLite STRINGS
 * table for the current language, then overwrites the access-number entries with the configured
 * phone number. GetString only reads the dictionary, so it works only after a load, and it
 * replaces tokens such as %PH% and %OS% on every lookup. The FetchStringsFromINIOther overloads
 * build their own upper-cased dictionaries from INI sections and log failures instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BrileDor.DBObjects;
using BrileDor.Utility;

namespace BrileDor.Base
{
    public class StringLoader
    {

        public StringLoader()
        {
        }

        public Boolean GetStringsFromDb()
        {
            DataSet dsLanguageData = null;

            try
            {
                cSQliteCore oSQLCore = new cSQliteCore();
                oSQLCore.CreateConnection(GlobalObjects.GetLangDB(), true, true, true, "", "");
                string sLangCode = GlobalObjects.GENERAL_SETTINGS.CurrentLanguage != null ? GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.IniFileName : null;

                // Single quotes in the language name are doubled so the value cannot close the SQL
                // string literal early.
                dsLanguageData = oSQLCore.SelectCommand("SELECT * FROM STRINGS WHERE CID = '" + GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.IniFileName.Replace("'", "''") + "'");

                // Rows whose KEY_ID differs only in case collapse to the first one returned, so a
                // duplicate key never throws. Keys are upper-cased here, and GetString upper-cases
                // the key it is asked for.
                GlobalObjects.LOCAL_STRINGS = dsLanguageData.Tables[0].AsEnumerable()
                   .GroupBy(x => x.Field<string>("KEY_ID").ToUpper())
                   .Select(y => y.First())
                   .ToDictionary(item => item.Field<string>("KEY_ID").ToUpper(),
                                 item => item.Field<string>("TEXT"));

                // The override runs only when a phone number is configured and the loaded language
                // already has PREF_ACCESS_NO. For a number "123", PREF_ACCESS_NO becomes "123" and
                // PREF_ACCESS_NO_TEL becomes "tel:123".
                String str = GlobalObjects.GetPhoneNo();

                if (!string.IsNullOrEmpty(str))
                {
                    if (GlobalObjects.LOCAL_STRINGS.ContainsKey("PREF_ACCESS_NO"))
                    {
                        GlobalObjects.LOCAL_STRINGS["PREF_ACCESS_NO"] = str;
                        GlobalObjects.LOCAL_STRINGS["PREF_ACCESS_NO_TEL"] = "tel:" + str;
                    }
                }

                return true;
            }

            catch (Exception e)
            {
                // Any failure is logged and the method returns false. If the failure comes before
                // the assignment above, LOCAL_STRINGS keeps its earlier contents.
                GlobalObjects.AppLogger.LogException("GetStringsFromDB", e);
            }

            finally
            {
                // This runs on both success and failure, so the DataSet is disposed either way.
                if (dsLanguageData != null)
                {
                    dsLanguageData.Dispose();
                    dsLanguageData = null;
                }
            }
            return false;
        }


        public static Dictionary<string, string> FetchStringsFromINIOther(cIniReader oIniParser)
        {
            Dictionary<string, string> dictLanguageStrings_Other = null;
            try
            {

                // If listing the sections throws, the dictionary is never created and the method
                // returns null.
                List<String> listSections = oIniParser.GetAllSections();
                dictLanguageStrings_Other = new Dictionary<string, string>();

                foreach (String sSection in listSections)
                {
                    try
                    {
                        // Within a section, the first pair wins for each exact key. Union then
                        // drops pairs whose key and value both match earlier entries. If a section
                        // repeats an upper-cased key with a different value, ToDictionary throws.
                        // That section is then skipped through the catch below, and the entries
                        // gathered from earlier sections are kept.
                        dictLanguageStrings_Other = dictLanguageStrings_Other
                            .Union(oIniParser.GetSectionKeyValList(sSection)
                                .GroupBy(x => x.Key)
                                .Select(y => y.First())
                                .ToDictionary(item => item.Key.ToUpper(),
                                              item => item.Value)
                            ).ToDictionary(item => item.Key.ToUpper(),
                                              item => item.Value);
                    }
                    catch (Exception e)
                    {
                        GlobalObjects.AppLogger.LogException("FetchStringsFromINIOther: Index -> " + sSection, e);
                    }
                }
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("FetchStringsFromINIOther", e);
            }
            return dictLanguageStrings_Other;
        }

        public static Dictionary<string, string> FetchStringsFromINIOther(cIniReader oIniParser, String sSection)
        {
            Dictionary<string, string> dictLanguageStrings_Other = null;
            try
            {
                // The dictionary is created before the parse, so a failure returns it empty rather
                // than null.
                dictLanguageStrings_Other = new Dictionary<string, string>();

                dictLanguageStrings_Other = dictLanguageStrings_Other
                    .Union(oIniParser.GetSectionKeyValList(sSection)
                        .GroupBy(x => x.Key)
                        .Select(y => y.First())
                        .ToDictionary(item => item.Key.ToUpper(),
                                      item => item.Value)
                    ).ToDictionary(item => item.Key.ToUpper(),
                                      item => item.Value);
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("FetchStringsFromINIOther(String sSection)", e);
            }
            return dictLanguageStrings_Other;
        }


        /// <summary>
        /// Gets string from GlobalObjects.LOCAL_STRINGS based on Key, if not found
        /// returns placeholder text
        /// </summary>
        /// <param name="Key">Key to match to the loaded language strings, in any case</param>
        /// <returns>String from Lanugage object or placeholder text</returns>
        public static String GetString(String Key)
        {
          
            // Only the key is upper-cased here. Stored keys are upper-case after GetStringsFromDb,
            // so "pref_access_no" finds "PREF_ACCESS_NO".
            if (GlobalObjects.LOCAL_STRINGS.ContainsKey(Key.ToUpper()))
            {
                var str = GlobalObjects.LOCAL_STRINGS[Key.ToUpper()];

                if (str.Contains("%PH%"))
                {
                    str = str.Replace("%PH%", GlobalObjects.GetPhoneNo());
                }

                if (str.Contains("%CUST_SUPPORT_PHONE%"))
                {
                    // The support-phone values come from the entries GetStringsFromDb may have
                    // overwritten. If an entry is missing, GetLocalString returns "", so the token
                    // is removed.
                    str = str.Replace("%CUST_SUPPORT_PHONE%", GetLocalString("PREF_ACCESS_NO"));
                }
                if (str.Contains("%CUST_SUPPORT_PHONE_TEL%"))
                {
                    str = str.Replace("%CUST_SUPPORT_PHONE_TEL%", GetLocalString("PREF_ACCESS_NO_TEL"));
                }

                if (str.Contains("%URL_EMAIL%"))
                {
                    str = str.Replace("%URL_EMAIL%", GlobalObjects.GetURLEmail());
                }

                if (str.Contains("%OS%"))
                {
                    // When the hardware details have no OS, the CHECK_SYS text is used. This
                    // indexer lookup throws if that key is absent.
                    str = str.Replace("%OS%", GlobalObjects.oHardwareDetails.OS ?? GlobalObjects.LOCAL_STRINGS["CHECK_SYS"]);
                }

                return str.Trim();
            }
            else
            {
                System.Diagnostics.Trace.WriteLine("Language String Key Not FOUND -> " + Key);
                // A missing key is traced and gets this fixed text, so callers always receive a
                // non-null string.
                return "TEXT PENDING";
            }
        }

        
        /// <summary>
        /// This looks up the exact key without upper-casing it and returns an empty string when the
        /// key is absent.
        /// </summary>
        private static String GetLocalString(String key)
        {
            string str = "";
            try
            {
                if (GlobalObjects.LOCAL_STRINGS.ContainsKey(key))
                {
                    str = GlobalObjects.LOCAL_STRINGS[key];
                }
            }
            catch (Exception)
            {
                System.Diagnostics.Trace.WriteLine("Language String Key Not FOUND -> " + key);
            }
            return str;
        }

    }
}
