namespace BrileDor.Base
{
    /// <summary>
    /// Shared constants: log labels of the engine core, language keys of the tray texts, the path
    /// separator, the queries on the security database and the time formats of the time picker.
    /// </summary>
    public static class Constants
    {
        #region Paths and formats

        public const string PathSep = "\\";
        public const string hh_format = "hh";
        public const string mm_format = "mm";
        public const string ss_format = "ss";
        public const string int_format = "00";

        #endregion

        #region Nested classes

        /// <summary>
        /// Log labels of the engine core classes.
        /// </summary>
        public static class AppCore
        {
            public const string String_DataLoaderGetDatabaseVersion = "cDataLoader.GetDatabaseVersion";
            public const string String_CommonServiceBase = "cDataLoader.{0}";
            public const string String_AppLocationUtils = "cAppLocationUtils";
            public const string String_AppLocationUtilsPopulateAppLocation = "cAppLocationUtils.PopulateAppLocation";
            public const string String_AppLocationUtilsLoadTaskProgram = "cAppLocationUtils.LoadTaskProgram";
        }

        /// <summary>
        /// Language keys (upper case, as StringLoader keeps them).
        /// </summary>
        public static class Language
        {
            public const string Message_Appname_MinToTray = "MESSAGE_APPNAME_MINTOTRAY";
            public const string Message_Alert_Golfball_ClickToOpenTweakingTechnician = "MESSAGE_ALERT_GOLFBALL_CLICKTOOPENTWEAKINGTECHNICIAN";
            public const string Tooltip_Button_CallUs = "TOOLTIP_BUTTON_CALLUS";
        }

        /// <summary>
        /// Queries on the security database. cDataLoader builds
        /// SelectSecurity + table + SelectSecurityWhereClause + condition, where the condition starts
        /// with its own " AND ..."; the table is the scan type's description and its first column
        /// is read.
        /// </summary>
        public static class PersistenceConstants
        {
            public const string DBVersion = "PRAGMA user_version;";
            public const string SelectSecurity = "SELECT * FROM ";
            public const string SelectSecurityWhereClause = " WHERE 1 = 1";
            public const string StartScan = "FilldataFromDB";
        }

        #endregion
    }
}
