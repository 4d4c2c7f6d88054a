/*
 * A serializable record of one video controller's values, mostly strings plus a DateTime, each
 * behind a plain get/set property that stores whatever it is given. cHardwareDetails holds these
 * in a list, one instance per controller. Numeric-looking values such as memory size and refresh
 * rate stay as text, so any parsing, unit handling or comparison happens in the caller.
 */
using System;

namespace BrileDor.Utility
{
    [Serializable]
    public class cVideoControllerDetails
    {
        string _videoAdapterName;
        string _videoProcessor;
        string _manufacturer;
        string _videoArchitecture;
        string _adapterDacType;
        string _videoMemoryType;
        string _videoMode;
        /// <summary>
        /// Text, not a number; parse it before comparing refresh rates.
        /// </summary>
        string _currentRefreshRate;
        string _driverVersion;
        /// <summary>
        /// Unset, this reads as DateTime.MinValue rather than null, so a missing driver date must
        /// be detected by that value.
        /// </summary>
        DateTime _driverDate;
        string _status;
        string _caption;
        string _deviceId;
        /// <summary>
        /// Kept as a string, so this class never overflows or truncates a large memory size; a
        /// caller converting it must choose a numeric type wide enough for it.
        /// </summary>
        string _adapterRam;
        /// <summary>
        /// A string, not a bool, so null, empty and any text are all possible values.
        /// </summary>
        string _monochrome;
        /// <summary>
        /// A single string, so any multiple entries share one value whose separator is set by
        /// whoever fills it.
        /// </summary>
        string _installedDisplayDrivers;
        public string VideoAdapterName
        {
            get { return _videoAdapterName; }
            set { _videoAdapterName = value; }
        }
        public string VideoProcessor
        {
            get { return _videoProcessor; }
            set { _videoProcessor = value; }
        }
        public string Manufacturer
        {
            get { return _manufacturer; }
            set { _manufacturer = value; }
        }
        public string VideoArchitecture
        {
            get { return _videoArchitecture; }
            set { _videoArchitecture = value; }
        }
        public string AdapterDACType
        {
            get { return _adapterDacType; }
            set { _adapterDacType = value; }
        }
        public string VideoMemoryType
        {
            get { return _videoMemoryType; }
            set { _videoMemoryType = value; }
        }
        public string VideoMode
        {
            get { return _videoMode; }
            set { _videoMode = value; }
        }
        public string CurrentRefreshRate
        {
            get { return _currentRefreshRate; }
            set { _currentRefreshRate = value; }
        }
        public string DriverVersion
        {
            get { return _driverVersion; }
            set { _driverVersion = value; }
        }
        public DateTime DriverDate
        {
            get { return _driverDate; }
            set { _driverDate = value; }
        }
        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }
        public string Caption
        {
            get { return _caption; }
            set { _caption = value; }
        }
        public string DeviceID
        {
            get { return _deviceId; }
            set { _deviceId = value; }
        }

        public string AdapterRAM
        {
            get { return _adapterRam; }
            set { _adapterRam = value; }
        }

        public string Monochrom
        {
            get { return _monochrome; }
            set { _monochrome = value; }
        }

        public string InstalledDisplayDrivers
        {
            get { return _installedDisplayDrivers; }
            set { _installedDisplayDrivers = value; }
        }
    }
}
