/*
 * A serializable record of board and firmware values: strings, one DateTime and a raw ushort
 * array, each behind a plain get/set property with no validation. The many support flags are
 * strings rather than bools, so their text is whatever the setter chose. Nothing here derives
 * those flags from BiosCharacteristics, so keeping the two consistent is left to whoever fills the
 * object.
 */
using System;

namespace BrileDor.Utility
{
    [Serializable]
    public class cMotherBoardDetails
    {
        /// <summary>
        /// Independent of the same-named values on cHardwareDetails; setting one copy does not
        /// update the other.
        /// </summary>
        string _boardMaker;
        string _boardProductId;
        string _boardDetails;
        string _biosName;
        string _biosVendor;
        string _smBiosVersion;
        /// <summary>
        /// A value type, so when unset it reads as DateTime.MinValue rather than null; callers
        /// should test for that before showing a date.
        /// </summary>
        DateTime _biosDate;
        string _serialNumber;
        /// <summary>
        /// The array is stored and returned by reference, not copied. Changes made to it after
        /// assignment, through either the caller's reference or the getter, show up in this object,
        /// and it is null until set.
        /// </summary>
        ushort[] _biosCharacteristics;
        /// <summary>
        /// From here on, each flag is a string, so a value may be null (never set), empty or any
        /// text; comparisons against expected words must allow for all three.
        /// </summary>
        string _pciIsSupported;
        string _plugAndPlayIsSupported;
        string _biosIsUpgradable;
        string _biosShadowingIsAllowed;
        string _bootFromCsIsSupported;
        string _selectableBootIsSupported;
        string _enhancedDiskDrive;
        /// <summary>
        /// Held as strings like the flags above, with no format imposed by this class.
        /// </summary>
        string _int13h;
        string _int5h;
        string _int9h;
        string _int14h;
        string _int17h;
        string _int10h;
        string _acpiIsSupported;
        /// <summary>
        /// Last of the string flags; as with the others, nothing ties its value to
        /// BiosCharacteristics.
        /// </summary>
        string _usbLegacyIsSupported;

        public string BoardMaker
        {
            get { return _boardMaker; }
            set { _boardMaker = value; }
        }
        public string BoardProductId
        {
            get { return _boardProductId; }
            set { _boardProductId = value; }
        }
        public string BoardDetails
        {
            get { return _boardDetails; }
            set { _boardDetails = value; }
        }
        public string BiosName
        {
            get { return _biosName; }
            set { _biosName = value; }
        }
        public string BiosVendor
        {
            get { return _biosVendor; }
            set { _biosVendor = value; }
        }
        public string SMBiosVersion
        {
            get { return _smBiosVersion; }
            set { _smBiosVersion = value; }
        }
        public DateTime BiosDate
        {
            get { return _biosDate; }
            set { _biosDate = value; }
        }
        public string SerialNumber
        {
            get { return _serialNumber; }
            set { _serialNumber = value; }
        }
        public ushort[] BiosCharacteristics
        {
            get { return _biosCharacteristics; }
            set { _biosCharacteristics = value; }
        }
        public string PCI_is_Supported
        {
            get { return _pciIsSupported; }
            set { _pciIsSupported = value; }
        }
        public string Plug_and_Play_is_supported
        {
            get { return _plugAndPlayIsSupported; }
            set { _plugAndPlayIsSupported = value; }
        }
        public string BIOS_is_Upgradable
        {
            get { return _biosIsUpgradable; }
            set { _biosIsUpgradable = value; }
        }
        public string BIOS_Shadowing_is_Allowed
        {
            get { return _biosShadowingIsAllowed; }
            set { _biosShadowingIsAllowed = value; }
        }
        public string Boot_From_CS_is_Supported
        {
            get { return _bootFromCsIsSupported; }
            set { _bootFromCsIsSupported = value; }
        }
        public string Selectable_Boot_is_Supported
        {
            get { return _selectableBootIsSupported; }
            set { _selectableBootIsSupported = value; }
        }
        public string Enhanced_Disk_Drive
        {
            get { return _enhancedDiskDrive; }
            set { _enhancedDiskDrive = value; }
        }
        public string Int_13h
        {
            get { return _int13h; }
            set { _int13h = value; }
        }
        public string Int_5h
        {
            get { return _int5h; }
            set { _int5h = value; }
        }
        public string Int_9h
        {
            get { return _int9h; }
            set { _int9h = value; }
        }
        public string Int_14h
        {
            get { return _int14h; }
            set { _int14h = value; }
        }
        public string Int_17h
        {
            get { return _int17h; }
            set { _int17h = value; }
        }
        public string Int_10h
        {
            get { return _int10h; }
            set { _int10h = value; }
        }
        public string ACPI_is_Supported
        {
            get { return _acpiIsSupported; }
            set { _acpiIsSupported = value; }
        }
        public string USB_Legacy_is_Supported
        {
            get { return _usbLegacyIsSupported; }
            set { _usbLegacyIsSupported = value; }
        }
    }
}
