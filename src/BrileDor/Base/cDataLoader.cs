/*
 * Reads data from the security SQLite database. GetDatabaseVersion opens its own short-lived
 * connection for one scalar query. FilldataFromDB reuses the instance's connection object to read
 * the first column of each row for a scan type into a caller's list. Both log failures instead of
 * throwing and report them through their return value: 0 for the version, false for the fill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BrileDor.DBObjects;
using BrileDor.SecBase;
using System.Data.SQLite;
using System.IO;
using BrileDor.Utility;
namespace BrileDor.Base
{
   public class cDataLoader
    {
        /// <summary>
        /// Used by FilldataFromDB, which opens and closes it on each call; GetDatabaseVersion works
        /// with a separate local instance.
        /// </summary>
        cSQliteCore dbsql;
        public cDataLoader()
        {
            dbsql = new cSQliteCore();
        }

        /// <summary>
        /// <strong>GetDatabaseVersion</strong>
        /// <para>This function is used to return the database version from the security database</para>
        /// </summary>
        public int GetDatabaseVersion()
        {
            cSQliteCore dbsql = null;
            // Stays 0 when the database file does not exist, so callers see the same value for a
            // missing file, a failed read and a stored version of 0.
            int Version = 0;
            try
            {
                if (cFileSystemHelper.FileExistsManaged(GlobalObjects.GetSecurityDBPath()))
                {
                    dbsql = new cSQliteCore();
                    dbsql.CreateConnection(GlobalObjects.GetSecurityDBPath());
                    Version = dbsql.getScalar(Constants.PersistenceConstants.DBVersion);
                    if (dbsql.DatabaseConnection.State == System.Data.ConnectionState.Open)
                    {
                        dbsql.DatabaseConnection.Close();

                    }
                }
            }
            catch (Exception ex)
            {
                dbsql = null;
                GlobalObjects.AppLogger.LogException(Constants.AppCore.String_DataLoaderGetDatabaseVersion, ex);
                Version = 0;

            }
            return Version;
        }

        /// <summary>
        /// Fills the list with the entries of the given scan type from the security database
        /// </summary>
        /// <typeparam name="T">Type of the list entries</typeparam>
        /// <param name="lsInput">List that receives the entries</param>
        /// <param name="_type">Scan type whose entries are read</param>
        /// <param name="ConvertToLower">Whether string entries are converted to lower case</param>
        /// <param name="WhereCondition">Additional condition appended to the query</param>
        /// <returns>True if the entries were read</returns>
        public bool FilldataFromDB<T>(ref List<T> lsInput, eSecScanType _type,bool ConvertToLower=false, string WhereCondition = "")
        {
            // The list is emptied or created before any check, so even an early false return
            // leaves the caller with an empty list rather than stale entries.
            if (lsInput == null)
            { lsInput = new List<T>(); }
            else
            {
                lsInput.Clear();
            }
            SQLiteDataReader dr = null;
            try
            {
                if (!File.Exists(GlobalObjects.GetSecurityDBPath()))
                {
                    return false;
                }
                dbsql.CreateExistingConnection(GlobalObjects.GetSecurityDBPath());
                // The query is built by plain concatenation: the select prefix, the scan type's
                // title, the fixed where clause, then the WhereCondition text as given.
                dr = dbsql.SelectReader(Constants.PersistenceConstants.SelectSecurity + EnumHelper.TitleOf(_type)+ Constants.PersistenceConstants.SelectSecurityWhereClause+WhereCondition);
                int i = 0;
                while (dr.Read())
                {
                    i++;
                    // Only string lists receive values; for any other T the rows are still read
                    // but nothing is added, and the method still returns true.
                    if (typeof(T).Equals(typeof(string)))
                    {
                        var convertToLower = dr.GetString(0);
                        if (ConvertToLower)
                        {
                            convertToLower = convertToLower.ToLower();
                        }
                        
                        // The ChangeType round trip lets the string be stored through the generic
                        // T, which at this point is string.
                        lsInput.Add((T)Convert.ChangeType(convertToLower, typeof(string)));
                    }
                }
            }
            catch (Exception ex)
            {

                GlobalObjects.AppLogger.LogException(string.Format(Constants.AppCore.String_CommonServiceBase, Constants.PersistenceConstants.StartScan), ex);
                
                return false;
            }
            finally
            {
                // The reader is disposed before the shared connection is closed, on success and on
                // failure alike.
                if (dr != null)
                {
                    dr.Dispose();
                }
                if (dbsql.DatabaseConnection != null)
                {
                    dbsql.DatabaseConnection.Close();
                }
            }
            // Reached only after a successful read; the catch path returns false without
            // collecting.
            GC.Collect();
            return true;
        }
    }


}
