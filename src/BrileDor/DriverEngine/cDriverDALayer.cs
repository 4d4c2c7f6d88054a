using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using BrileDor.Base;
using BrileDor.DBObjects;
using BrileDor.DriverEngine.Helper;

namespace BrileDor.DriverEngine
{
    /// <summary>
    /// The driver history: one row per backup, install, restore, rollback or uninstall
    /// (DriverHistory) and a snapshot of the driver at that moment (DriverInformation), kept in the
    /// SQLite file DriverHistory.db of the program's database folder. One instance is shared.
    /// </summary>
    public class cDriverDALayer
    {
        #region Fields

        private static cDriverDALayer oInstance;
        private static readonly object oLock = new object();
        private readonly cSQliteCore oDatabase = new cSQliteCore();

        private const string sCREATE_TABLES =
            "CREATE TABLE IF NOT EXISTS DriverInformation (Id INTEGER PRIMARY KEY AUTOINCREMENT, DriverKey TEXT, InstallId TEXT, DriverId INTEGER, " +
            "DriverName TEXT, ClassGUID TEXT, CategoryName TEXT, IconIndex INTEGER, IsConnected TEXT, HardwareId TEXT, CompatibleId TEXT, " +
            "InstalledDate TEXT, InstalledVersion TEXT, InstalledPublisher TEXT, InstalledRank TEXT, IsInstalledSigned TEXT, ExcludedMd5 TEXT, " +
            "IsIgnored TEXT, IsOutdated TEXT, NodeStatus INTEGER, Date TEXT);" +
            "CREATE TABLE IF NOT EXISTS DriverHistory (Id INTEGER PRIMARY KEY AUTOINCREMENT, Type TEXT, InstallId TEXT, Date TEXT);";

        #endregion

        #region Constructor

        private cDriverDALayer()
        {
        }

        /// <summary>
        /// The shared instance; the database is opened on first use.
        /// </summary>
        public static cDriverDALayer Instance
        {
            get
            {
                lock (oLock)
                {
                    if (oInstance == null)
                    {
                        oInstance = new cDriverDALayer();
                    }
                    return oInstance;
                }
            }
        }

        #endregion

        #region Methods

        public void LogDebugMessage(string sMessage)
        {
            GlobalObjects.AppLogger.WriteLogVerbose(sMessage);
        }

        /// <summary>
        /// Stores a snapshot of a driver.
        /// </summary>
        public void AddDriverInformation(DriverHistoryInfo oInfo)
        {
            lock (oLock)
            {
                using (SQLiteCommand oCommand = new SQLiteCommand(
                    "INSERT INTO DriverInformation (DriverKey, InstallId, DriverId, DriverName, ClassGUID, CategoryName, IconIndex, IsConnected, HardwareId, " +
                    "CompatibleId, InstalledDate, InstalledVersion, InstalledPublisher, InstalledRank, IsInstalledSigned, ExcludedMd5, IsIgnored, IsOutdated, NodeStatus, Date) " +
                    "VALUES (@DriverKey, @InstallId, @DriverId, @DriverName, @ClassGUID, @CategoryName, @IconIndex, @IsConnected, @HardwareId, @CompatibleId, " +
                    "@InstalledDate, @InstalledVersion, @InstalledPublisher, @InstalledRank, @IsInstalledSigned, @ExcludedMd5, @IsIgnored, @IsOutdated, @NodeStatus, @Date)",
                    GetConnection()))
                {
                    oCommand.Parameters.AddWithValue("@DriverKey", oInfo.DriverKey);
                    oCommand.Parameters.AddWithValue("@InstallId", oInfo.InstallId);
                    oCommand.Parameters.AddWithValue("@DriverId", oInfo.DriverId);
                    oCommand.Parameters.AddWithValue("@DriverName", oInfo.DriverName);
                    oCommand.Parameters.AddWithValue("@ClassGUID", oInfo.ClassGUID);
                    oCommand.Parameters.AddWithValue("@CategoryName", oInfo.CategoryName);
                    oCommand.Parameters.AddWithValue("@IconIndex", oInfo.IconIndex);
                    oCommand.Parameters.AddWithValue("@IsConnected", oInfo.IsConnected);
                    oCommand.Parameters.AddWithValue("@HardwareId", oInfo.HardwareId);
                    oCommand.Parameters.AddWithValue("@CompatibleId", oInfo.CompatibleId);
                    oCommand.Parameters.AddWithValue("@InstalledDate", oInfo.InstalledDate);
                    oCommand.Parameters.AddWithValue("@InstalledVersion", oInfo.InstalledVersion);
                    oCommand.Parameters.AddWithValue("@InstalledPublisher", oInfo.InstalledPublisher);
                    oCommand.Parameters.AddWithValue("@InstalledRank", oInfo.InstalledRank);
                    oCommand.Parameters.AddWithValue("@IsInstalledSigned", oInfo.IsInstalledSigned);
                    oCommand.Parameters.AddWithValue("@ExcludedMd5", oInfo.ExcludedMd5);
                    oCommand.Parameters.AddWithValue("@IsIgnored", oInfo.IsIgnored);
                    oCommand.Parameters.AddWithValue("@IsOutdated", oInfo.IsOutdated);
                    oCommand.Parameters.AddWithValue("@NodeStatus", oInfo.NodeStatus);
                    oCommand.Parameters.AddWithValue("@Date", oInfo.Date);
                    oCommand.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Stores one history action.
        /// </summary>
        public void AddHistory(DriverHistory oHistory)
        {
            lock (oLock)
            {
                using (SQLiteCommand oCommand = new SQLiteCommand("INSERT INTO DriverHistory (Type, InstallId, Date) VALUES (@Type, @InstallId, @Date)", GetConnection()))
                {
                    oCommand.Parameters.AddWithValue("@Type", oHistory.Type);
                    oCommand.Parameters.AddWithValue("@InstallId", oHistory.InstallId);
                    oCommand.Parameters.AddWithValue("@Date", oHistory.Date);
                    oCommand.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Every history action, newest first, with the name and category of the latest snapshot
        /// of its driver.
        /// </summary>
        public List<DriverHistoryDetails> GetDriverHistory()
        {
            List<DriverHistoryDetails> lsHistory = new List<DriverHistoryDetails>();
            lock (oLock)
            {
                string sQuery =
                    "SELECT h.Id, h.Type, h.Date, i.DriverName, i.CategoryName, i.ClassGUID FROM DriverHistory h " +
                    "LEFT JOIN DriverInformation i ON i.Id = (SELECT MAX(Id) FROM DriverInformation WHERE InstallId = h.InstallId) " +
                    "ORDER BY h.Id DESC";
                using (SQLiteCommand oCommand = new SQLiteCommand(sQuery, GetConnection()))
                using (SQLiteDataReader oReader = oCommand.ExecuteReader())
                {
                    while (oReader.Read())
                    {
                        DateTime dtRecord;
                        string sDate = Convert.ToString(oReader["Date"]);
                        DateTime.TryParse(sDate, out dtRecord);
                        lsHistory.Add(new DriverHistoryDetails
                        {
                            Id = Convert.ToInt32(oReader["Id"]),
                            Type = Convert.ToString(oReader["Type"]),
                            Date = sDate,
                            DriverName = Convert.ToString(oReader["DriverName"]),
                            CategoryName = Convert.ToString(oReader["CategoryName"]),
                            CategoryGUID = Convert.ToString(oReader["ClassGUID"]),
                            DtRecordTime = dtRecord
                        });
                    }
                }
            }
            return lsHistory;
        }

        /// <summary>
        /// The open history database, created with its tables on first use.
        /// </summary>
        private SQLiteConnection GetConnection()
        {
            if (oDatabase.DatabaseConnection == null)
            {
                oDatabase.CreateConnection(Path.Combine(GlobalObjects.GetDatabasePath(), "DriverHistory.db"));
                using (SQLiteCommand oCommand = new SQLiteCommand(sCREATE_TABLES, oDatabase.DatabaseConnection))
                {
                    oCommand.ExecuteNonQuery();
                }
            }
            return oDatabase.DatabaseConnection;
        }

        #endregion
    }
}
