/*
 * Holds one driver history entry as settable properties, with its date kept as a string rather
 * than a DateTime.
 */
using System;

namespace BrileDor.DriverEngine.Helper
{
    public class DriverHistory
    {
        public int Id { get; set; }
        public string Type { get; set; }
        public string InstallId { get; set; }
        public string Date { get; set; }
    }
}
