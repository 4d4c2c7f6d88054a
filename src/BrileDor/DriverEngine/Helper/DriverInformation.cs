using System;
using System.Collections.Generic;
using JOVeF9ieGdOoZdieyk5M;

namespace BrileDor.DriverEngine.Helper {
  [Serializable]
  public class DriverInformation {
    /// <summary>
    /// Strings start empty rather than null so callers can compare or display them without null
    /// checks; the lists start empty for the same reason.
    /// </summary>
    public DriverInformation() {
      Reset();
    }

    public string DriverKey { get; set; }

    public string InstallId { get; set; }

    public int DriverId { get; set; }

    public string DriverName { get; set; }

    public string ClassGUID { get; set; }

    public string CategoryName { get; set; }

    public int IconIndex { get; set; }

    public bool IsConnected { get; set; }

    public List<string> HardwareIds { get; set; }

    public List<string> CompatibleIds { get; set; }

    public DateTime InstalledDate { get; set; }

    public string InstalledVersion { get; set; }

    public string InstalledPublisher { get; set; }

    public string InstalledInf { get; set; }

    public string InstalledInfSection { get; set; }

    public string InstalledRank { get; set; }

    public bool IsInstalledSigned { get; set; }

    public DateTime AvailableDate { get; set; }

    public string AvailableVersion { get; set; }

    public string AvailablePublisher { get; set; }

    public string AvailableInf { get; set; }

    public string AvailableCatFile { get; set; }

    public string AvailableRank { get; set; }

    public string AvailableHardwareId { get; set; }

    public string Url { get; set; }

    public string Md5 { get; set; }

    public TimeSpan AgeDifference { get; set; }

    /// <summary>
    /// Mirrors AgeDifference as a tick count so the value can round-trip through serializers that
    /// handle long but not TimeSpan; setting it replaces AgeDifference.
    /// </summary>
    public long AgeDifferenceTicks { get { return this.AgeDifference.Ticks; } set { this.AgeDifference = new TimeSpan(value); } }

    public string ExcludedMd5 { get; set; }

    public string backupInfPath { get; set; }

    public bool bTrustedPublisher { get; set; }

    public bool IsIgnored { get; set; }

    public bool IsOutdated { get; set; }

    public DateTime LastUpdateDate { get; set; }

    public int nodeStatus { get; set; }

    public Base.eSubTypes SubType { get; set; }

    public bool IsOutdateItemChecked { get; set; }

    /// <summary>
    /// Whether the package found fits the device.
    /// </summary>
    public eCompatibleType CompatibleType { get; set; }

    /// <summary>
    /// The first hardware id and the first compatible id of the device; the driver server is
    /// asked for these two.
    /// </summary>
    public string PrimaryHardwareId { get { return this.HardwareIds.Count > 0 ? this.HardwareIds[0] : string.Empty; } }

    public string PrimaryHWCompatId { get { return this.CompatibleIds.Count > 0 ? this.CompatibleIds[0] : string.Empty; } }

    public bool bEnumNone { get; set; }

    public string VendorName { get; set; }

    public string Recommendation { get; set; }

    public string CleanRecommendation { get; set; }

    /// <summary>
    /// Set once an install run has installed this driver's update.
    /// </summary>
    public bool bIsUpdated { get; set; }

    /// <summary>
    /// Status texts of the driver as the result lists filter on them, from its flags: backup
    /// "No" while ignored, else "Yes"; scanStatus "Updated" once updated, else ""; driverStatus
    /// "Outdated" or "UpToDate". The lists sort by the device's name and installed date.
    /// </summary>
    public string backup { get { return this.IsIgnored ? "No" : "Yes"; } }

    public string scanStatus { get { return this.bIsUpdated ? "Updated" : ""; } }

    public string driverStatus { get { return this.IsOutdated ? "Outdated" : "UpToDate"; } }

    public string deviceName { get { return this.DriverName; } }

    public string driverName { get { return this.InstalledInf; } }

    public DateTime driverDate { get { return this.InstalledDate; } }

    /// <summary>
    /// Puts back the values a new entry starts with (as the constructor sets them); the install
    /// id and the Available*, Url and Md5 values are kept.
    /// </summary>
    public void Reset() {
      this.HardwareIds = new List<string>();
      this.CompatibleIds = new List<string>();
      this.DriverKey = string.Empty;
      this.DriverId = 0;
      this.DriverName = string.Empty;
      this.CategoryName = string.Empty;
      this.InstalledInf = string.Empty;
      // DateTime.MinValue marks an installed date that has not been read yet.
      this.InstalledDate = DateTime.MinValue;
      this.InstalledVersion = string.Empty;
      this.InstalledInfSection = string.Empty;
      this.InstalledPublisher = string.Empty;
      this.IsInstalledSigned = false;
      this.InstalledRank = nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-327423474 << 4 ^ -944234302);
      this.IsOutdateItemChecked = false;
      this.IconIndex = 0;
      // A new entry is assumed to be a connected device until the caller says otherwise.
      this.IsConnected = true;
      this.nodeStatus = 0;
      this.ExcludedMd5 = string.Empty;
      this.bTrustedPublisher = false;
      this.backupInfPath = string.Empty;
    }
  }
}
