/*
 * Gathers one machine's details into a single serializable object: scalar strings and a flag sit
 * beside nested records such as cProcessorDetails, cMotherBoardDetails and cDesktopMonitor, and
 * two lists of per-item records. No constructor fills anything, so every reference member starts
 * as null, and each nested object or list must be assigned before a reader dereferences it. The
 * properties are plain pass-throughs with no validation. Lists and nested objects are handed out
 * by reference, so editing what a getter returns changes this object's state.
 */
using System;
using System.Collections.Generic;

namespace BrileDor.Utility
{
    /// <summary>
    /// Runtime serialization formatters store the private fields below by name and walk into every
    /// referenced object, so each nested type must also be serializable, and renaming or retyping a
    /// field breaks reading data saved before the change.
    /// </summary>
    [Serializable]
    public class cHardwareDetails
    {
        string _systemType;
        string _computerName;
        string _physicalMemory;
        string _cpuManufacturer;
        string _soundDevice;
        string _driverDetails;
        string _os;
        cGraphicCard _graphicCard;
        /// <summary>
        /// Defaults to false, so an instance where this was never set cannot be told apart from one
        /// explicitly marked false.
        /// </summary>
        bool _isVirtualMachine;
        string _osImage;
        string _displayOS;
        string _osEdition;
        string _osVersion;
        string _osProductID;
        string _ieVersion;
        /// <summary>
        /// These two values also exist on cMotherBoardDetails; the copies are independent fields,
        /// and nothing keeps them in step.
        /// </summary>
        string _boardMaker;
        string _boardDetails;
        /// <summary>
        /// Holds a point in time rather than a duration; when never assigned it reads as
        /// DateTime.MinValue, not null.
        /// </summary>
        System.DateTime _systemUpTime;
        cRegistryDetails _registryDetails;
        cProcessorDetails _processorDetails;
        cMotherBoardDetails _motherboardDetails;
        string _openglVersionCheck;
        string _directxMajorVersion;
        /// <summary>
        /// Null until assigned; a reader should treat null (never set) differently from an empty
        /// list (set, but with no entries).
        /// </summary>
        List<cVideoControllerDetails> _videoControllerDetails;
        cDesktopMonitor _desktopMonitor;
        cTotalMemory_HardDiskSpace _totalMemoryHardDiskSpace;
        /// <summary>
        /// Same rule as the video controller list: null means never assigned, and an empty list
        /// means assigned with no items.
        /// </summary>
        List<cNetWorkingDetails> _netWorkingDetails;
        public string systemType
        {
            get { return _systemType; }
            set { _systemType = value; }
        }
        public string ComputerName
        {
            get { return _computerName; }
            set { _computerName = value; }
        }
        public string PhysicalMemory
        {
            get { return _physicalMemory; }
            set { _physicalMemory = value; }
        }
        public string CPUManuFacturer
        {
            get { return _cpuManufacturer; }
            set { _cpuManufacturer = value; }
        }
        public string SoundDevice
        {
            get { return _soundDevice; }
            set { _soundDevice = value; }
        }
        public string DriverDetails
        {
            get { return _driverDetails; }
            set { _driverDetails = value; }
        }
        public string OS
        {
            get { return _os; }
            set { _os = value; }
        }
        public cGraphicCard GraphicCard
        {
            get { return _graphicCard; }
            set { _graphicCard = value; }
        }
        public bool IsVirtualMachine
        {
            get { return _isVirtualMachine; }
            set { _isVirtualMachine = value; }
        }
        public string sOsImage
        {
            get { return _osImage; }
            set { _osImage = value; }
        }
        public string DisplayOS
        {
            get { return _displayOS; }
            set { _displayOS = value; }
        }
        public string OSEdition
        {
            get { return _osEdition; }
            set { _osEdition = value; }
        }
        public string OSVersion
        {
            get { return _osVersion; }
            set { _osVersion = value; }
        }
        public string OSProductID
        {
            get { return _osProductID; }
            set { _osProductID = value; }
        }
        public string IEVersion
        {
            get { return _ieVersion; }
            set { _ieVersion = value; }
        }
        public string BoardMaker
        {
            get { return _boardMaker; }
            set { _boardMaker = value; }
        }
        public string BoardDetails
        {
            get { return _boardDetails; }
            set { _boardDetails = value; }
        }
        public DateTime systemUpTime
        {
            get { return _systemUpTime; }
            set { _systemUpTime = value; }
        }
        public cRegistryDetails registryDetails
        {
            get { return _registryDetails; }
            set { _registryDetails = value; }
        }
        public cProcessorDetails processorDetails
        {
            get { return _processorDetails; }
            set { _processorDetails = value; }
        }
        public cMotherBoardDetails motherboardDetails
        {
            get { return _motherboardDetails; }
            set { _motherboardDetails = value; }
        }
        public string Openglversioncheck
        {
            get { return _openglVersionCheck; }
            set { _openglVersionCheck = value; }
        }
        public string DirectxMajorVersion
        {
            get { return _directxMajorVersion; }
            set { _directxMajorVersion = value; }
        }
        /// <summary>
        /// Returns the stored list instance itself, so adding or removing entries through it alters
        /// this object without calling the setter.
        /// </summary>
        public List<cVideoControllerDetails> videoControllerDetails
        {
            get { return _videoControllerDetails; }
            set { _videoControllerDetails = value; }
        }
        public cDesktopMonitor desktopMonitor
        {
            get { return _desktopMonitor; }
            set { _desktopMonitor = value; }
        }
        public cTotalMemory_HardDiskSpace totalMemory_HardDiskSpace
        {
            get { return _totalMemoryHardDiskSpace; }
            set { _totalMemoryHardDiskSpace = value; }
        }
        public List<cNetWorkingDetails> netWorkingDetails
        {
            get { return _netWorkingDetails; }
            set { _netWorkingDetails = value; }
        }
    }
}
