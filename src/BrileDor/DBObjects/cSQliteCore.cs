using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using BrileDor.Base;

namespace BrileDor.DBObjects
{
    /// <summary>
    /// One SQLite connection (a database file, or an in-memory database) and the queries the
    /// engine runs on it: data sets, readers, a single number, and row counts of browser tables.
    /// Query errors go to the caller, which decides how to report them.
    /// </summary>
    public class cSQliteCore
    {
        #region Fields

        private SQLiteConnection oConnection = null;
        private string sConnectedPath = null;

        #endregion

        #region Constructor

        /// <summary>
        /// With inMemory an empty in-memory database is opened at once; it lives as long as its
        /// connection stays open. (A failure here is logged, as the object is often created in a
        /// field initializer where the caller cannot catch it.)
        /// </summary>
        public cSQliteCore(bool inMemory = false)
        {
            try
            {
                if (inMemory)
                {
                    CreateConnection(":memory:");
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cSQliteCore", ex);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The current connection, or null before the first CreateConnection.
        /// </summary>
        public SQLiteConnection DatabaseConnection
        {
            get { return oConnection; }
        }

        #endregion

        #region Connection

        /// <summary>
        /// Replaces the current connection with an open one to sDatabasePath. sPassword is set only
        /// when given; sConnectionOptions may hold further "name=value;" connection settings.
        /// </summary>
        public void CreateConnection(string sDatabasePath, bool bReadOnly = false, bool bFailIfMissing = false, bool bPooling = false, string sPassword = "", string sConnectionOptions = "")
        {
            CloseConnection();

            SQLiteConnectionStringBuilder oBuilder = new SQLiteConnectionStringBuilder(sConnectionOptions ?? string.Empty)
            {
                DataSource = sDatabasePath,
                ReadOnly = bReadOnly,
                FailIfMissing = bFailIfMissing,
                Pooling = bPooling
            };
            if (!string.IsNullOrEmpty(sPassword))
            {
                oBuilder.Password = sPassword;
            }

            oConnection = new SQLiteConnection(oBuilder.ConnectionString);
            oConnection.Open();
            sConnectedPath = sDatabasePath;
        }

        /// <summary>
        /// Connects to a database file that must already exist. The current connection is kept
        /// (and reopened if it was closed) when it is to the same file.
        /// </summary>
        public void CreateExistingConnection(string sDatabasePath)
        {
            if (oConnection != null && string.Equals(sConnectedPath, sDatabasePath, StringComparison.OrdinalIgnoreCase))
            {
                if (oConnection.State != ConnectionState.Open)
                {
                    oConnection.Open();
                }
                return;
            }
            CreateConnection(sDatabasePath, false, true);
        }

        private void CloseConnection()
        {
            if (oConnection != null)
            {
                oConnection.Dispose();
                oConnection = null;
                sConnectedPath = null;
            }
        }

        private SQLiteConnection GetOpenConnection()
        {
            if (oConnection.State != ConnectionState.Open)
            {
                oConnection.Open();
            }
            return oConnection;
        }

        #endregion

        #region Queries

        /// <summary>
        /// All rows of the query, as table 0 of a new DataSet.
        /// </summary>
        public DataSet SelectCommand(string sQuery)
        {
            DataSet dsResult = new DataSet();
            using (SQLiteDataAdapter oAdapter = new SQLiteDataAdapter(sQuery, GetOpenConnection()))
            {
                oAdapter.Fill(dsResult);
            }
            return dsResult;
        }

        /// <summary>
        /// A reader over the query's rows. The caller disposes it; the connection stays open.
        /// </summary>
        public SQLiteDataReader SelectReader(string sQuery)
        {
            SQLiteCommand oCommand = new SQLiteCommand(sQuery, GetOpenConnection());
            return oCommand.ExecuteReader();
        }

        /// <summary>
        /// First column of the first row as a number; 0 when the query gives no row.
        /// </summary>
        public int getScalar(string sQuery)
        {
            using (SQLiteCommand oCommand = new SQLiteCommand(sQuery, GetOpenConnection()))
            {
                return Convert.ToInt32(oCommand.ExecuteScalar());
            }
        }

        /// <summary>
        /// Number of rows over the comma-separated tables. A row counts when one of the
        /// comma-separated columns that its table has is not NULL; a table with none of the
        /// columns counts all its rows. For example ("moz_historyvisits,moz_places", "visit_date")
        /// counts the visits that have a date plus every place.
        /// </summary>
        public int getCount(string sTableNames, string sColumns)
        {
            int nCount = 0;
            List<string> lsColumns = sColumns.Split(',').Select(x => x.Trim()).Where(x => x.Length > 0).ToList();
            foreach (string sTable in sTableNames.Split(',').Select(x => x.Trim()).Where(x => x.Length > 0))
            {
                string sQuotedTable = QuoteIdentifier(sTable);

                List<string> lsTableColumns = new List<string>();
                using (SQLiteCommand oCommand = new SQLiteCommand("PRAGMA table_info(" + sQuotedTable + ")", GetOpenConnection()))
                using (SQLiteDataReader oReader = oCommand.ExecuteReader())
                {
                    while (oReader.Read())
                    {
                        lsTableColumns.Add(Convert.ToString(oReader["name"]));
                    }
                }

                List<string> lsConditions = lsColumns.Where(x => lsTableColumns.Contains(x, StringComparer.OrdinalIgnoreCase))
                                                     .Select(x => QuoteIdentifier(x) + " IS NOT NULL")
                                                     .ToList();
                string sQuery = "SELECT COUNT(*) FROM " + sQuotedTable
                              + (lsConditions.Count > 0 ? " WHERE " + string.Join(" OR ", lsConditions) : string.Empty);
                nCount += getScalar(sQuery);
            }
            return nCount;
        }

        /// <summary>
        /// Table and column names cannot be query parameters, so they are written as quoted
        /// identifiers ("name", with any " doubled).
        /// </summary>
        private static string QuoteIdentifier(string sName)
        {
            return "\"" + sName.Replace("\"", "\"\"") + "\"";
        }

        #endregion
    }
}
