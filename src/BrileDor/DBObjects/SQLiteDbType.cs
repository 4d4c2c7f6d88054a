/*
 * SQLite column type names, each padded with spaces so it concatenates directly into column
 * definitions.
 */
namespace BrileDor.DBObjects
{
    public struct SQLiteDbType
    {
        public const string INTEGER = " INTEGER ";
        /// <summary>
        /// NUMERIC yields the REAL keyword, not NUMERIC.
        /// </summary>
        public const string NUMERIC = " REAL ";
        public const string BOOLEAN = " BOOLEAN ";
        public const string DATE = " DATE ";
        public const string TEXT = " TEXT ";
    }
}
