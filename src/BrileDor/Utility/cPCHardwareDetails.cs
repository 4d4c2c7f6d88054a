/*
 * Serializable data holders for a PC's memory, disk space, drives, network cards, temperature
 * readings, security tools, service counts and benchmark figures. Nearly every member is a plain
 * auto-property with no validation, so callers must keep related values consistent themselves. The
 * only logic is the suffix formatting on benchmark values and the Status of a security entry,
 * which is derived from InstallStatus and SecType on read.
 */
using System;
using System.Management;
using System.Collections.Generic;
using BrileDor.Base;
using System.Windows;

namespace BrileDor.Utility
{
    [Serializable]
    public class cTotalMemory_HardDiskSpace
    {
        public string TotalMemory { get; set; }

        public string FreeMemory { get; set; }

        public string TotalHardDisk { get; set; }

        public string FreeHardDisk { get; set; }
    }

    /// <summary>
    /// Base for benchmark entries: the three numeric figures share one unit, ValueSuffix, which the
    /// read-only WithSuffix properties append.
    /// </summary>
    [Serializable]
    public abstract class IBenchMarkHardwareDetails
    {
        public cEnumsAll.eSubSection hType { get; set; }
        public double Recommended { get; set; } 
        public double AvgWorldWide { get; set; } 
        public string ValueSuffix { get; set; }
        public double CurrentValue { get; set; } 
        public string CurrentValueWithSuffix
        {
            get {
                // The double is formatted with the current culture, so 8.5 with suffix "GB" gives
                // "8.5 GB", or "8,5 GB" under a comma-decimal culture. A null suffix concatenates
                // as empty, leaving a trailing space such as "8.5 ".
                return CurrentValue + " " + ValueSuffix;
            } 
        }
        public string AvgWorldWideWithSuffix
        {
            get
            {
                return AvgWorldWide + " " + ValueSuffix;
            }
        }
        public string RecommendedWithSuffix
        {
            get
            {
                return Recommended + " " + ValueSuffix;
            }
        }
    }

    /// <summary>
    /// Value is a typed field that sits beside the inherited double CurrentValue; nothing here
    /// keeps the two in step.
    /// </summary>
    [Serializable]
    public class BenchMarkHardwareDetails<TValue> : IBenchMarkHardwareDetails
    {
        public TValue Value { get; set; }
    }

    [Serializable]
    public class cTotalPhysicalMemory
    {
        public long TotalRamSize { get; set; }

        public string RamDescription { get; set; }

        public string Manufacturer { get; set; }

        public string Type { get; set; }
    }

    /// <summary>
    /// The totals and percentages are stored independently; nothing checks that used plus free
    /// equals total or that the percentages add to 100.
    /// </summary>
    [Serializable]
    public class cUsedPhysicalMemory
    {
        public long TotalRam { get; set; }

        public long UsedRam { get; set; }

        public long FreeRam { get; set; }

        public decimal UsedPercent { get; set; }

        public decimal FreePercent { get; set; }
    }

    [Serializable]
    public class cDriveInfo
    {
        public string Caption { get; set; }

        public string Deviceid { get; set; }

        public string Name { get; set; }

        public string Serialno { get; set; }

        public long sSize { get; set;}

    }

    [Serializable]
    public class NetworkDetails
    {
        public bool isAvailable { get; set; }

        public string MacAddress { get; set; }

        public List<cNetworkCardDetail> LsCardDetails{ get; set; }
        
    }

    [Serializable]
    public class cNetworkCardDetail
    {
        public string Description { get; set; }

        public string Name { get; set; }

        public string InterfaceType { get; set; }

        public System.Net.NetworkInformation.OperationalStatus Status { get; set; }

        public bool isAvailable { get; set; }

        public long Speed { get; set; }

        public string MacAddress { get; set; }
        
        public string sIPAddress { get; set; }

        public string gateway { get; set; }
    }

    [Serializable]
    public class cTemperature
    {
        public double CurrentValue { get; set; }

        public string InstanceName { get; set; }

        public string CriticalTripPoint { get; set; }

        public string ThermalStamp { get; set; }

        
    }

    [Serializable]
    public class cPcNetworkSecurity
    {
        /// <summary>
        /// Backing field for Status; holding Unknown makes the getter derive a value on the next
        /// read.
        /// </summary>
        private cEnumsAll.eStatus sEnumStatus;
        public cEnumsAll.eStatus Status
        {
            get
            {
                // Derivation runs only while the stored value is Unknown; once it yields
                // Excellent, Critical or OK, that result is kept and later changes to
                // InstallStatus or SecType are ignored.
                if (sEnumStatus == cEnumsAll.eStatus.Unknown)
                {
                    var instStatus = InstallStatus;

                    // Installed or Off maps to Excellent.
                    if (instStatus == cEnumsAll.eInstallStatus.Installed || instStatus == cEnumsAll.eInstallStatus.Off)
                        sEnumStatus = cEnumsAll.eStatus.Excellent;

                    // The two checks test different install states, so at most one assigns. On or
                    // Optimised gives Critical when SecType is Antivirus or Unknown and OK
                    // otherwise. Any other install state leaves Unknown, so the check repeats on
                    // every read.
                    if (instStatus == cEnumsAll.eInstallStatus.Optimised || instStatus == cEnumsAll.eInstallStatus.On)

                        sEnumStatus = (SecType == cEnumsAll.ePCNetworkSC.Antivirus || SecType == cEnumsAll.ePCNetworkSC.Unknown)
                            ? cEnumsAll.eStatus.Critical
                            : cEnumsAll.eStatus.OK;
                }

                return sEnumStatus;
            }
            // Assigning a status overrides the derivation; assigning Unknown turns it back on.
            set { sEnumStatus = value; }
        }

        public cEnumsAll.ePCNetworkSC SecType { get; set; }
        public string Description { get; set; }
        public cEnumsAll.eInstallStatus InstallStatus { get; set; }
        public string sToolTip { get; set; }

    }

    [Serializable]
    public class cServiceSummary
    {
        public cEnumsAll.eStatus Status { get; set; }
        public int TotalServices { get; set; }
        public int RunningServices { get; set; }
        public int MsRunningServices { get; set; }
        public int MsStoppedServices { get; set; }
    }




}
