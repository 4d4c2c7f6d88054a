/*
 * Builds serialized per-table files from the client security SQLite database and reads them back.
 * PopulateAllTables walks the eDatabaseUpdateTables values and routes each one it handles to a
 * table-specific Populate method. That method reads every row through the shared cSQliteCore,
 * converts the Content blob or columns into a dictionary keyed by MalwareId, RecordId or a browser
 * key, and passes it to PopulateTable, which writes it to the database folder under the table's
 * title. LoadTable is the read side: it opens the security database when no connection exists yet,
 * reads the table's file if present, and otherwise builds the file first and then reads it. Errors
 * are logged and swallowed per value, row, table and method, so a failure leaves a partial,
 * missing or old file rather than an exception.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.IO;
using BrileDor.Base;
using BrileDor.Base.SecScanner;
using System.Data.SQLite;

namespace BrileDor.SecScanner
{
    /// <summary>
    /// This class contains methods to install/update the client security database.
    /// </summary>
    public class cInstallUpdate
    {



        #region Private Fields


        /// <summary>
        /// Shared database access object created in the constructor; every Populate method reads
        /// through it, and LoadTable opens its connection when none exists. If construction failed
        /// it stays null, and later calls fail inside their own try blocks, which log and return.
        /// </summary>
        private DBObjects.cSQliteCore ocSQLiteCore;

        #endregion


        #region Constructors

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public cInstallUpdate()
        {
            // A failure here is only logged, so the object is still constructed, with ocSQLiteCore
            // left null.
            try
            {
                // Initializing objects.
                ocSQLiteCore = new DBObjects.cSQliteCore();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cInstallUpdate-->cInstallUpdate", ex);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// It populate all the tables in a serialized file.
        /// </summary>
        internal void PopulateAllTables()
        {
            try
            {
                // Every value of the enum is visited, but the switch below acts only on the listed
                // ones. RegistrySetting and Browsers fall through with no file written here and
                // are built only when LoadTable asks for them. Unlike LoadTable, this method does
                // not open a connection before reading.
                foreach (cEnumsAll.eDatabaseUpdateTables oTable in Enum.GetValues(typeof(cEnumsAll.eDatabaseUpdateTables)))
                {
                    // The per-table try keeps one failing table from stopping the rest of the
                    // loop.
                    try
                    {
                        switch (oTable)
                        {
                            case cEnumsAll.eDatabaseUpdateTables.MalwareDetails:
                                PopulateMalwareDetails();
                                break;
                            
                            // Md5Hash rows hold lists of long values rather than strings, so this
                            // table has its own reader.
                            case cEnumsAll.eDatabaseUpdateTables.Md5Hash:
                                PopulateCheckSum(oTable);
                                break;
              
                            case cEnumsAll.eDatabaseUpdateTables.Registry:
                                PopulateRegistryDetails();
                                break;
                     
                            // These tables share one shape: a MalwareId column and a Content blob
                            // holding a list of strings.
                            case cEnumsAll.eDatabaseUpdateTables.CLSID:
                            case cEnumsAll.eDatabaseUpdateTables.Plugins:
                            case cEnumsAll.eDatabaseUpdateTables.ChromeFiles:
                            case cEnumsAll.eDatabaseUpdateTables.ChromeExtentions:
                            case cEnumsAll.eDatabaseUpdateTables.FirefoxFiles:
                            case cEnumsAll.eDatabaseUpdateTables.FirefoxExtentions:
                            case cEnumsAll.eDatabaseUpdateTables.URLS:
                            case cEnumsAll.eDatabaseUpdateTables.IEExtension:
                            case cEnumsAll.eDatabaseUpdateTables.Services:
                            case cEnumsAll.eDatabaseUpdateTables.StartupTask:
                            case cEnumsAll.eDatabaseUpdateTables.FolderNames:
                            case cEnumsAll.eDatabaseUpdateTables.FoldersPath:
                            case cEnumsAll.eDatabaseUpdateTables.FileNames:
                            case cEnumsAll.eDatabaseUpdateTables.FilesPath:
                            case cEnumsAll.eDatabaseUpdateTables.IESearch:
                            case cEnumsAll.eDatabaseUpdateTables.ChromeSearch:
                            case cEnumsAll.eDatabaseUpdateTables.FirefoxSearch:
                            case cEnumsAll.eDatabaseUpdateTables.ProductIds:
                            case cEnumsAll.eDatabaseUpdateTables.SoftwaresEntry:
                                PopulateStringLists(oTable);
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("PopulateAllTables", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("PopulateAllTables", ex);
            }
        }

        /// <summary>
        /// It populate the malware details from "MalwareDetails" table.
        /// </summary>
        private void PopulateMalwareDetails()
        {
            SQLiteDataReader dr = null;
            cMalwareDetail malwareDetail = null;
            Dictionary<int, cMalwareDetail> malwareDetails = null;

            try
            {
                // List to store detail objects.
                malwareDetails = new Dictionary<int, cMalwareDetail>();

                // Populate software info.
                string sQuery = string.Format("SELECT * FROM {0}", cEnumsAll.eDatabaseUpdateTables.MalwareDetails.ToString());

                dr = ocSQLiteCore.SelectReader(sQuery);

                while (dr.Read())
                {
                    try
                    {
                        // The three text columns pass through GlobalObjects.EncryptDecryptString
                        // before they are stored, while ThreatLevel is converted to an int.
                        malwareDetail = new cMalwareDetail
              {
                MalwareCategory = GlobalObjects.EncryptDecryptString(Convert.ToString(dr["MalwareCategory"])),
                MalwareCategoryDescription = GlobalObjects.EncryptDecryptString(Convert.ToString(dr["MalwareCategoryDescription"])),
                MalwareName = GlobalObjects.EncryptDecryptString(Convert.ToString(dr["MalwareName"])),
                ThreatLevel = Convert.ToInt32(dr["ThreatLevel"])
              };

                        // Dictionary.Add throws on a repeated MalwareId, and the per-row catch
                        // logs that row and skips it, so the first row with an id wins. For
                        // example, two rows with id 7 leave only the first row's detail. A row
                        // with a non-numeric ThreatLevel or MalwareId is skipped the same way.
                        malwareDetails.Add(Convert.ToInt32(dr["MalwareId"]), malwareDetail);
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("cInstallUpdate-->PopulateMalwareDetails", ex);
                    }
                }

                // Close db connection.
                if ((dr != null))
                {
                    if (!dr.IsClosed)
                    {
                        dr.Close();
                    }
                }

                // Serializing software details.
                PopulateTable<Dictionary<int, cMalwareDetail>>(malwareDetails, cEnumsAll.eDatabaseUpdateTables.MalwareDetails);
            }
            catch (Exception ex)
            {
                // Reaching here, for example when SelectReader fails, means nothing new is written
                // for MalwareDetails.
                GlobalObjects.AppLogger.LogException("cInstallUpdate-->PopulateMalwareDetails", ex);
            }
            finally
            {
                malwareDetails = null;
                malwareDetail = null;
                dr = null;
              
            }
        }


        /// <summary>
        /// It populate the string list details from database.
        /// </summary>
        private void PopulateStringLists(cEnumsAll.eDatabaseUpdateTables oTable)
        {
            SQLiteDataReader dr = null;
            Dictionary<int, List<string>> md5Values = null;
            
            try
            {
                // List to store detail objects.
                md5Values = new Dictionary<int, List<string>>();

                // Populate software info.

                string sQuery = string.Format("SELECT * FROM {0}", oTable.ToString());
                dr = ocSQLiteCore.SelectReader(sQuery);

                while (dr.Read())
                {
                    try
                    {
                        // Each row maps MalwareId to the list that GlobalObjects.ByteArrayToObject
                        // builds from the Content blob. A repeated MalwareId, or a Content value
                        // that is not a byte array, makes the cast or Add throw. That row is then
                        // logged with the table name and skipped.
                        md5Values.Add(Convert.ToInt32(dr["MalwareId"]), GlobalObjects.ByteArrayToObject<List<string>>((byte[])dr["Content"]));
                    }
                    catch (Exception ex)
                    {
                     GlobalObjects.AppLogger.LogException("PopulateStringLists-->" + oTable.ToString() + "--", ex);
                    }
                }

                // Close db connection.
                if ((dr != null))
                {
                    if (!dr.IsClosed)
                    {
                        dr.Close();
                    }
                }

                // Drops ids whose list is empty, so the written file only has ids with at least
                // one string. For example, {3: ["a"], 4: []} is written as {3: ["a"]}.
                md5Values = (from kvp in md5Values
                               where kvp.Value.Count > 0
                               select kvp).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

                // Serializing software details.
                PopulateTable<Dictionary<int, List<string>>>(md5Values, oTable);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("PopulateMd5Details", ex);
            }
            finally
            {
                md5Values = null;
                dr = null;

            }
        }


        /// <summary>
        /// It populate the browser settings details from database.
        /// </summary>
        private void PopulateBrowserStringLists(cEnumsAll.eDatabaseUpdateTables oTable)
        {
            SQLiteDataReader dr = null;
            Dictionary<string, List<cBrowserSettingsDetails>> browserSettings = null;

            try
            {
                // List to store detail objects.
                browserSettings = new Dictionary<string, List<cBrowserSettingsDetails>>();

                // Populate software info.
                string sQuery = string.Format("SELECT * FROM {0}", oTable.ToString());
                dr = ocSQLiteCore.SelectReader(sQuery);

                while (dr.Read())
                {
                    try
                    {
                        // Browser rows hold a dictionary from a string key to a list of encoded
                        // entries, not a flat list. The result is keyed by that inner key rather
                        // than by a row id.
                        Dictionary<string, List<string>> oValues = GlobalObjects.ByteArrayToObject<Dictionary<string, List<string>>>((byte[])dr["Content"]);

                        // All is used only to visit every pair: each lambda returns true, so it
                        // never stops early.
                        oValues.All(kvp =>
                         {
                             try
                             {
                                 // A new list for each key keeps each key's entries separate.
                                 List<cBrowserSettingsDetails> oBrowserList = new List<cBrowserSettingsDetails>();

                                 kvp.Value.All(oValue =>
                                 {
                                     try
                                     {
                                         // Each entry is split on the five-pipe separator and kept
                                         // only when it has exactly three parts: malware id, bad
                                         // data and good data. For example, "12|||||bad|||||good"
                                         // gives nMalwareId 12, sBadData "bad" and sGoodData
                                         // "good". An entry with two or four parts is dropped
                                         // without a log, while a non-numeric id throws and is
                                         // logged.
                                         List<string> element = oValue.Split(new string[] { "|||||" }, StringSplitOptions.None).ToList();
                                         if ((element.Count == 3))
                                         {
                                             cBrowserSettingsDetails details = new cBrowserSettingsDetails
                                             {
                                                 nMalwareId = Convert.ToInt32(element[0]),
                                                 sBadData = element[1].ToString(),
                                                 sGoodData = element[2].ToString()

                                             };
                                             oBrowserList.Add(details);

                                         }
                                     }
                                     catch (Exception ex)
                                     {
                                         GlobalObjects.AppLogger.LogException("PopulateBrowserStringLists-->" + oTable.ToString() + "--", ex);
                                     }
                                     return true;
                                 });

                                 // A key whose entries all failed to parse is left out. The same
                                 // key in a later row makes Add throw; that is logged and the
                                 // later list is discarded, so the first row's list is kept.
                                 if (oBrowserList.Count > 0)
                                 {
                                     browserSettings.Add(kvp.Key, oBrowserList);
                                 }
                             }
                             catch (Exception ex)
                             {
                                 GlobalObjects.AppLogger.LogException("PopulateBrowserStringLists-->" + oTable.ToString() + "--", ex);
                             }
                             return true;
                         });
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("PopulateBrowserStringLists-->" + oTable.ToString() + "--", ex);
                    }
                }

                // Close db connection.
                if ((dr != null))
                {
                    if (!dr.IsClosed)
                    {
                        dr.Close();
                    }
                }

                browserSettings = (from kvp in browserSettings
                                   where kvp.Value.Count > 0
                                   select kvp).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

                // Serializing software details.
                PopulateTable<Dictionary<string, List<cBrowserSettingsDetails>>>(browserSettings, oTable);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("PopulateBrowserStringLists", ex);
            }
            finally
            {
                browserSettings = null;
                dr = null;

            }
        }

        /// <summary>
        /// It populate the Md5 values from database.
        /// </summary>
        private void PopulateCheckSum(cEnumsAll.eDatabaseUpdateTables oTable)
        {
            SQLiteDataReader dr = null;
            Dictionary<int, List<long>> md5Values = null;

            try
            {
                // List to store detail objects.
                md5Values = new Dictionary<int, List<long>>();

                // Populate software info.
                string sQuery = string.Format("SELECT * FROM {0}", oTable.ToString());
                dr = ocSQLiteCore.SelectReader(sQuery);

                while (dr.Read())
                {
                    try
                    {
                        // Same shape as PopulateStringLists, but Content converts to a list of
                        // long values. Repeated ids and unreadable blobs are logged and skipped
                        // per row.
                        md5Values.Add(Convert.ToInt32(dr["MalwareId"]), GlobalObjects.ByteArrayToObject<List<long>>((byte[])dr["Content"]));
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("cInstallUpdate-->PopulateCheckSum-->" + oTable.ToString() +"--" , ex);
                    }
                }

                // Close db connection.
                if ((dr != null))
                {
                    if (!dr.IsClosed)
                    {
                        dr.Close();
                    }
                }

                // Ids with an empty checksum list are removed before writing, as in
                // PopulateStringLists.
                md5Values = (from kvp in md5Values
                                    where kvp.Value.Count > 0
                                    select kvp).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);


                // Serializing software details.
                PopulateTable<Dictionary<int, List<long>>>(md5Values, oTable);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("PopulateMd5Details", ex);
            }
            finally
            {
                md5Values = null;
                dr = null;
         
            }
        }
        /// <summary>
        /// It populate the registry details from database.
        /// </summary>
        private void PopulateRegistryDetails()
        {
            SQLiteDataReader dr = null;
            Dictionary<int, List<cRegistryDetail>> registryValues = null;
            List<cRegistryDetail> oRegistryList = null;

            try
            {
                // List to store detail objects.
                registryValues = new Dictionary<int, List<cRegistryDetail>>();

                // Populate software info.
                string sQuery = string.Format("SELECT * FROM {0}", cEnumsAll.eDatabaseUpdateTables.Registry.ToString());
              
                dr = ocSQLiteCore.SelectReader(sQuery);

                while (dr.Read())
                {
                    int rid = 0;
                    try
                    {
                        // A new list is made for each row, so each RecordId owns its own entries;
                        // reusing one list would merge every row's values under every key.
                        oRegistryList = new List<cRegistryDetail>();

                        // This table is keyed by RecordId, not by MalwareId as the other tables
                        // are.
                        rid = Convert.ToInt32(dr["RecordId"]);
                        GlobalObjects.ByteArrayToObject<List<string>>((byte[])dr["Content"]).ForEach(X =>
                       {
                           try
                           {
                               // Null or empty strings are skipped silently rather than logged.
                               if (!string.IsNullOrEmpty(X))
                               {
                                   cRegistryDetail detail = new cRegistryDetail();
                                   // An entry needs at least four parts: hive, key, value name and
                                   // value data; any parts after the fourth are ignored. For
                                   // example, "HKCU|||||Software|||||Item|||||data" fills all four
                                   // fields. A three-part string throws on element[3], is logged
                                   // with its text, and is not added, while the row's other values
                                   // still load.
                                   var element = X.Split(new string[] { "|||||" }, StringSplitOptions.None).ToList();
                                   detail.Hive = element[0];
                                   detail.Key = element[1];
                                   detail.ValueName = element[2];
                                   detail.ValueData = element[3];

                                   oRegistryList.Add(detail);
                               }
                           }
                           catch (Exception ex)
                           {
                               GlobalObjects.AppLogger.LogException("cInstallUpdate-->PopulateRegistryDetails->value->" + X + "--", ex);
                           }
                       });

                        // The row is stored even if none of its values parsed, so a RecordId can
                        // map to an empty list; no empty-list filter runs before writing here. A
                        // repeated RecordId throws, and that row is logged and skipped.
                        registryValues.Add(rid, oRegistryList);
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("cInstallUpdate-->PopulateRegistryDetails", ex);
                    }
                }

                // Close db connection.
                if ((dr != null))
                {
                    if (!dr.IsClosed)
                    {
                        dr.Close();
                    }
                }

                // Serializing software details.
                PopulateTable(registryValues, cEnumsAll.eDatabaseUpdateTables.Registry);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("PopulateRegistryDetails", ex);
            }
            finally
            {
                registryValues = null;
                oRegistryList = null;
                dr = null;
            
            }
        }

        /// <summary>
        /// It populate the registry setting details from database.
        /// </summary>
        private void PopulateRegistrySettingsDetails()
        {
            SQLiteDataReader dr = null;
            Dictionary<int, List<cRegistryDetail>> registryValues = null;
            List<cRegistryDetail> oRegistryList = null;

            try
            {
                // List to store detail objects.
                registryValues = new Dictionary<int, List<cRegistryDetail>>();

                // Populate software info.
                string sQuery = string.Format("SELECT * FROM {0}", cEnumsAll.eDatabaseUpdateTables.RegistrySetting.ToString());
                // This is reached only from LoadTable, never from PopulateAllTables.
                dr = ocSQLiteCore.SelectReader(sQuery);

                while (dr.Read())
                {
                    int rId = 0;
                    try
                    {
                        oRegistryList = new List<cRegistryDetail>();

                        rId = Convert.ToInt32(dr["RecordId"]);
                        GlobalObjects.ByteArrayToObject<List<string>>((byte[])dr["Content"]).ForEach(X =>
                        {
                            try
                            {
                                // There is no empty-string check here, so a null entry throws in
                                // Split and is logged as a single failed value.
                                cRegistryDetail detail = new cRegistryDetail();
                                // An entry needs at least five parts: hive, key, value name, bad
                                // data and good data. For example,
                                // "HKCU|||||Software|||||Item|||||old|||||new" sets ValueBadData
                                // to "old" and ValueGoodData to "new". A four-part string throws
                                // on element[4] and is logged.
                                var element = X.Split(new string[] { "|||||" }, StringSplitOptions.None).ToList();
                                detail.Hive = element[0];
                                detail.Key = element[1];
                                detail.ValueName = element[2];
                                detail.ValueBadData = element[3];
                                detail.ValueGoodData = element[4];
                                oRegistryList.Add(detail);
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException("cInstallUpdate-->PopulateRegistrySettingsDetails->value->" + X + "--", ex);
                            }
                        });

                        // As in PopulateRegistryDetails, rows are stored even with an empty list,
                        // and a repeated RecordId is logged and skipped.
                        registryValues.Add(rId, oRegistryList);
                      
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("cInstallUpdate-->PopulateRegistrySettingsDetails", ex);
                    }
                }

                // Close db connection.
                if ((dr != null))
                {
                    if (!dr.IsClosed)
                    {
                        dr.Close();
                    }
                }

                // Serializing software details.
                PopulateTable(registryValues, cEnumsAll.eDatabaseUpdateTables.RegistrySetting);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("PopulateRegistrySettingsDetails", ex);
            }
            finally
            {
                registryValues = null;
                oRegistryList = null;
                dr = null;
             
            }
        }

        /// <summary>
        /// It populate the serialize data to a given path..
        /// </summary>
        private void PopulateTable<Tgen>(Tgen Data, cEnumsAll.eDatabaseUpdateTables oTable)
        {
            try
            {
                // The file name is the table's title from EnumHelper.TitleOf, placed in the
                // database folder. LoadTable builds the same path, so both must derive it the same
                // way for a written file to be found.
                string sDbPath = Path.Combine(GlobalObjects.GetDatabasePath(), EnumHelper.TitleOf(oTable));
                // Data is passed by ref because SerializeDataEnc takes it that way. Data is this
                // method's own parameter, so the caller's variable keeps its reference whatever
                // the serializer assigns.
                GlobalObjects.SERIALIZE_DATA.SerializeDataEnc<Tgen>(ref Data, sDbPath);
            }
            catch (Exception ex)
            {
                // A write failure is only logged; the calling Populate method cannot tell, so only
                // LoadTable's later read shows the outcome.
                GlobalObjects.AppLogger.LogException("cInstallUpdate-->PopulateTable", ex);
            }
            finally
            {
                // FlushMemory runs after every write attempt, whether it succeeded or failed.
                Utility.MemoryManagement.FlushMemory();
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// It de-serialize the saved file from "Databases" folder and load it in appropriate variables.
        /// </summary>
        internal bool LoadTable<TGen>(ref TGen b, cEnumsAll.eDatabaseUpdateTables oTable)
        {
            // Stays false on every path that fails before a read, so callers get false rather than
            // an exception.
            bool isValid = false;
            try
            {
                // The connection is opened here only when none exists, using the security database
                // path. If that database file is missing, this returns false before the table's
                // file is even checked, even if that file already exists.
                if (ocSQLiteCore.DatabaseConnection == null)
                {
                    if (Utility.cFileSystemHelper.FileExistsManaged(GlobalObjects.GetSecurityDBPath()))
                    { 
                        ocSQLiteCore.CreateConnection(GlobalObjects.GetSecurityDBPath(), false, true, true, "", "");
                    }
                    else
                    {
                        // Returns false and leaves b unchanged.
                        return isValid;
                    }
                }

                // This is the same path that PopulateTable writes to: the database folder plus the
                // table's title.
                string sDbPath = System.IO.Path.Combine(GlobalObjects.GetDatabasePath(), EnumHelper.TitleOf(oTable));

                // An existing file is read directly without comparing it to the database. Its
                // contents stay as they are until PopulateAllTables or a Populate call rewrites
                // it.
                if (File.Exists(sDbPath) == true)
                {
                    isValid = GlobalObjects.SERIALIZE_DATA.DeserializeDataEnc<TGen>(ref b, sDbPath);
                }
                else
                {
                    // When no file exists, it is built first. TGen must match the type the table's
                    // Populate method writes: Dictionary<int, cMalwareDetail> for MalwareDetails,
                    // and Dictionary<int, List<long>> for Md5Hash. Registry and RegistrySetting
                    // use Dictionary<int, List<cRegistryDetail>>, Browsers uses Dictionary<string,
                    // List<cBrowserSettingsDetails>>, and the string-list tables use
                    // Dictionary<int, List<string>>.
                    switch (oTable)
                    {
                        case cEnumsAll.eDatabaseUpdateTables.MalwareDetails:
                            PopulateMalwareDetails();
                            break;
                        case cEnumsAll.eDatabaseUpdateTables.Md5Hash:
                            PopulateCheckSum(oTable);
                            break;
                        case cEnumsAll.eDatabaseUpdateTables.Registry:
                            PopulateRegistryDetails();
                            break;
                        case cEnumsAll.eDatabaseUpdateTables.CLSID:
                        case cEnumsAll.eDatabaseUpdateTables.Plugins:
                        case cEnumsAll.eDatabaseUpdateTables.ChromeFiles:
                        case cEnumsAll.eDatabaseUpdateTables.ChromeExtentions:
                        case cEnumsAll.eDatabaseUpdateTables.FirefoxFiles:
                        case cEnumsAll.eDatabaseUpdateTables.FirefoxExtentions:
                        case cEnumsAll.eDatabaseUpdateTables.URLS:
                        case cEnumsAll.eDatabaseUpdateTables.IEExtension:
                        case cEnumsAll.eDatabaseUpdateTables.Services:
                        case cEnumsAll.eDatabaseUpdateTables.StartupTask:
                        case cEnumsAll.eDatabaseUpdateTables.FolderNames:
                        case cEnumsAll.eDatabaseUpdateTables.FoldersPath:
                        case cEnumsAll.eDatabaseUpdateTables.FileNames:
                        case cEnumsAll.eDatabaseUpdateTables.FilesPath:
                        case cEnumsAll.eDatabaseUpdateTables.IESearch:
                        case cEnumsAll.eDatabaseUpdateTables.ChromeSearch :
                        case cEnumsAll.eDatabaseUpdateTables.FirefoxSearch:
                        case cEnumsAll.eDatabaseUpdateTables.ProductIds:
                        case cEnumsAll.eDatabaseUpdateTables.SoftwaresEntry:
                            PopulateStringLists(oTable);
                            break;
                        // RegistrySetting and Browsers are built only here, because
                        // PopulateAllTables does not handle them.
                        case cEnumsAll.eDatabaseUpdateTables.RegistrySetting :
                            PopulateRegistrySettingsDetails();
                            break;
                        case cEnumsAll.eDatabaseUpdateTables.Browsers :
                            PopulateBrowserStringLists(oTable);
                            break;
                    }
                    // The Populate methods log and swallow their own errors, so this read runs
                    // even when building failed. Its result then depends on what
                    // DeserializeDataEnc returns for a file that was not written.
                    isValid = GlobalObjects.SERIALIZE_DATA.DeserializeDataEnc<TGen>(ref b, sDbPath);
                }
                return isValid;
            }
            catch (Exception ex)
            {
                // Any exception, including one from CreateConnection or the connection check, is
                // logged and returns false.
                GlobalObjects.AppLogger.LogException("cInstallUpdate-->LoadTable", ex);
                return isValid;
            }
            finally
            {

                // This runs after every return above, including the early return when the security
                // database file is missing.
                Utility.MemoryManagement.FlushMemory();
            }
        }

        #endregion
    }
}
