/*
 * Carries one driver history row as plain settable properties; the date is kept both as a string
 * and as a DateTime.
 */
using System;

namespace BrileDor.DriverEngine.Helper
{
    public class DriverHistoryDetails
    {
        public int Id { get; set; }
        public string CategoryName { get; set; }
        public string DriverName { get; set; }
        public string Type { get; set; }
        public string Date { get; set; }

        public string CategoryGUID { get; set; }
        public DateTime DtRecordTime { get; set; }

    }
}
