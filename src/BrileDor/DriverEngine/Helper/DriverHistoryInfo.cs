/*
 * Holds one driver's recorded state for a history entry as plain settable properties, with no
 * logic or validation.
 */
namespace BrileDor.DriverEngine.Helper
{
    public class DriverHistoryInfo
    {
        public int Id { get; set; }
        public string DriverKey { get; set; }
        public string InstallId { get; set; }
        public int DriverId { get; set; }
        public string DriverName { get; set; }
        public string ClassGUID { get; set; }

        public string CategoryName { get; set; }
        public int IconIndex { get; set; }
        public string IsConnected { get; set; }
        public string HardwareId { get; set; }
        public string CompatibleId { get; set; }

        /// <summary>
        /// Installed date, version, publisher and rank are all strings, so this type enforces no
        /// format or ordering on them.
        /// </summary>
        public string InstalledDate { get; set; }
        public string InstalledVersion { get; set; }
        public string InstalledPublisher { get; set; }
        public string InstalledRank { get; set; }

        /// <summary>
        /// These flags, like IsConnected, are strings rather than booleans, so any text can be
        /// stored in them.
        /// </summary>
        public string IsInstalledSigned { get; set; }
        public string ExcludedMd5 { get; set; }
        public string IsIgnored { get; set; }
        public string IsOutdated { get; set; }
        public int NodeStatus { get; set; }
        public string Date { get; set; }
    }
}
