/*
 * Serializable record of processor properties, all stored as strings except the logical processor
 * count, which is an int. The constructor sets every string to empty and the count to 0, so a
 * freshly built instance never holds null values even when the fields are not filled in.
 */
using System;
using System.Xml.Serialization;
using Microsoft.VisualBasic.Devices;
using Microsoft.VisualBasic;
using System.ServiceProcess;
using Microsoft.Win32;


namespace BrileDor.Utility
{
    [Serializable]
    public class cProcessorDetails
    {
        private string _ProcessorName;
        private string _Manufacturer;
        private string _SerialNumber;
        private string _ProcessorId;
        private string _voltage;
        private string _ExtClock;
        private string _CurrentClockSpeed;
        private string _MaxClockSpeed;
        /// <summary>
        /// Stored as an int, while NumberOfCores is kept as a string, so the two counts need
        /// different handling when compared or displayed.
        /// </summary>
        private int _NumberOfLogicalProcessors;
        private string _NumberOfCores;
        private string _SocketDesignation;
        private string _InternelCPU_L2CacheSpeed;
        private string _InternelCPU_L2CacheSize;
        private string _InternelCPU_L3CacheSize;


        public string ProcessorName { get => _ProcessorName; set => _ProcessorName = value; }
        public string Manufacturer { get => _Manufacturer; set => _Manufacturer = value; }
        public string SerialNumber { get => _SerialNumber; set => _SerialNumber = value; }
        public string ProcessorId { get => _ProcessorId; set => _ProcessorId = value; }
        public string voltage { get => _voltage; set => _voltage = value; }
        public string ExtClock { get => _ExtClock; set => _ExtClock = value; }
        public string CurrentClockSpeed { get => _CurrentClockSpeed; set => _CurrentClockSpeed = value; }
        public string MaxClockSpeed { get => _MaxClockSpeed; set => _MaxClockSpeed = value; }
        public int NumberOfLogicalProcessors { get => _NumberOfLogicalProcessors; set => _NumberOfLogicalProcessors = value; }
        public string NumberOfCores { get => _NumberOfCores; set => _NumberOfCores = value; }
        public string SocketDesignation { get => _SocketDesignation; set => _SocketDesignation = value; }
        public string InternelCPU_L2CacheSpeed { get => _InternelCPU_L2CacheSpeed; set => _InternelCPU_L2CacheSpeed = value; }
        public string InternelCPU_L2CacheSize { get => _InternelCPU_L2CacheSize; set => _InternelCPU_L2CacheSize = value; }
        public string InternelCPU_L3CacheSize { get => _InternelCPU_L3CacheSize; set => _InternelCPU_L3CacheSize = value; }

        /// <summary>
        /// Chained assignment gives all thirteen string properties the empty string in one
        /// statement. Code that checks for null on a new instance therefore sees empty strings
        /// instead.
        /// </summary>
        public cProcessorDetails()
        {
            NumberOfLogicalProcessors = 0;
            InternelCPU_L2CacheSize = InternelCPU_L3CacheSize = InternelCPU_L2CacheSpeed = SocketDesignation = NumberOfCores = MaxClockSpeed = CurrentClockSpeed = ExtClock = voltage = ProcessorId = SerialNumber = Manufacturer = ProcessorName = string.Empty;
        }
    }
}
