/*
 * Collects hardware and operating-system facts for the local Windows machine and packs them into
 * detail objects, mostly through WMI queries plus a few registry reads. GetAllSystemDetails is the
 * main entry point. It first tries a cHardwareDetails deserialized from the common registry value
 * "SystemDetails". Only when that value is absent or lacks processor details does it run the live
 * gather, which calls the many helper getters and writes the result back to the same value.
 * GetAdvancedSystemDetails separately builds benchmark entries and stores them in the instance
 * dictionary. Most helpers log exceptions and fall back to placeholder text, empty collections or
 * default values instead of throwing.
 */
namespace BrileDor.Utility
{
    using System;
    using System.Collections.Generic;
    using System.Management;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Text;

    using Microsoft.Win32;

    using BrileDor.Base;

    /// <summary>
    /// Holds three public collections per instance. The getters keep no other state between calls,
    /// so the WMI-backed helpers can be called in any order.
    /// </summary>
    public class cHardwareManager
    {
        /// <summary>
        /// Created empty in the constructor. GetAllSystemDetails returns its result to the caller
        /// and does not assign it to this field.
        /// </summary>
        public cHardwareDetails BaseHardwareDetails;

        /// <summary>
        /// Filled by GetAdvancedSystemDetails with one entry per eSubSection key. Dictionary.Add
        /// rejects duplicate keys, so a second successful fill needs this dictionary emptied first.
        /// </summary>
        public Dictionary<cEnumsAll.eSubSection, IBenchMarkHardwareDetails> DTBenchMarkHardwareList;

        public List<cPcNetworkSecurity> LsPCNetworkSec;

        /// <summary>
        /// All three members are created non-null here, so callers can add to the collections
        /// without null checks.
        /// </summary>
        public cHardwareManager()
        {
            this.BaseHardwareDetails = new cHardwareDetails();
            this.DTBenchMarkHardwareList = new Dictionary<cEnumsAll.eSubSection, IBenchMarkHardwareDetails>();
            this.LsPCNetworkSec = new List<cPcNetworkSecurity>();

        }

        /// <summary>
        /// Works cache-first. A registry record that has processor details is reused as is, and
        /// only sOsImage is recomputed. A missing record, a failed deserialization or a record with
        /// null processorDetails triggers a full WMI gather. Any exception is logged, and whatever
        /// hr held at that point is returned, which may be null.
        /// </summary>
        public cHardwareDetails GetAllSystemDetails()
        {

            cHardwareDetails hr = null;
            try
            {
                hr = GetAllSystemDetailsFromReg();
                if (hr == null)
                {


                    // On the live path, sOsImage and the registry write are both handled inside
                    // GetAllSystemDetailsFromInputs.
                    hr = GetAllSystemDetailsFromInputs();
                }
                else
                {

                    if (hr.processorDetails == null)
                    {
                        // A cached record without processor data is replaced wholesale by a fresh
                        // gather, which also overwrites the stored registry value.
                        hr = GetAllSystemDetailsFromInputs();
                    }
                    // Recomputed on every call because it is derived only from the OS text. If the
                    // fresh gather above returned null, this dereference throws and the catch
                    // below logs it, so the method returns null.
                    hr.sOsImage = GetOSImage(hr.OS);
                }
                return hr;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(cEnumsAll.AppTitleConstants.Title, ex);
            }
            return hr;
        }

        /// <summary>
        /// Builds a fresh cHardwareDetails from live queries, then stores it through
        /// SetAllSystemDetailsFromReg so the next GetAllSystemDetails call can read it back. An
        /// exception from any getter inside the object initializer aborts the whole object. The
        /// exception is logged, null is returned, and the registry value is not written.
        /// </summary>
        private cHardwareDetails GetAllSystemDetailsFromInputs()
        {
            cHardwareDetails hr = null;
            try
            {
                string strBoardDetails = this.GetBaseBoardDetails();
                // Boards that report either firmware placeholder string are shown as the localized
                // "Unknown". If the WMI read failed, GetWmiValue yields null and this Equals call
                // throws, which sends control to the catch below.
                if (strBoardDetails.Equals("To be filled by O.E.M.", StringComparison.InvariantCultureIgnoreCase) || strBoardDetails.Equals("Default string", StringComparison.InvariantCultureIgnoreCase))
                {
                    strBoardDetails = StringLoader.GetString("Unknown");
                }

                // Read once and used for both OS and DisplayOS, so the two fields cannot differ.
                string osName = GlobalObjects.GetOSFriendlyName();

                // IsVirtualMachine is a case-insensitive substring test on the cleaned board text;
                // a product string such as "Virtual Machine" gives true. GetLastBootUpTime and
                // GetSystemType have no catch of their own, so their failures also land in this
                // method's catch.
                hr = new cHardwareDetails()
                      {
                          ComputerName = Environment.MachineName,
                          PhysicalMemory = GetInstalledMemory(),
                          CPUManuFacturer = this.GetCPUManufacturer(),
                          BoardMaker = this.GetBoardMaker(),
                          BoardDetails =
                              strBoardDetails,

                          SoundDevice = this.GetSoundCardInfo(),

                          GraphicCard = this.GetGraphicCardInfo(),
                          OS = osName,
                          systemType = this.GetSystemType(),
                          IsVirtualMachine = strBoardDetails.ToLower().Contains("virtual"),
                          DisplayOS = osName,

                          OSEdition = OSVersionInfo.Edition,
                          OSVersion = OSVersionInfo.VersionString,
                          OSProductID = this.GetOSProductID(),
                          IEVersion = this.GetIEVersion(),
                          systemUpTime = GetLastBootUpTime(),
                          registryDetails = this.GetRegistryDetails(),
                          processorDetails = new cProcessorDetails(),
                          motherboardDetails = this.GetMotherBoardDetails(),
                          DirectxMajorVersion = this.GetDirectxMajorVersion(),
                          videoControllerDetails = this.GetVideoControllerDetails(),
                          desktopMonitor = this.GetDesktopMonitor(),

                          totalMemory_HardDiskSpace = this.GetTotalMemory_HardDiskSpace(),

                          netWorkingDetails = GetcNetWorkingDetails()
                      };
                // Only the processor name is filled here; every other cProcessorDetails field
                // keeps its default value.
                hr.processorDetails.ProcessorName = this.GetProcessorName();


                hr.sOsImage = this.GetOSImage(hr.OS);
                // Persisting happens last, so only a fully built object is cached. The bool result
                // is not checked.
                this.SetAllSystemDetailsFromReg(hr);

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(cEnumsAll.AppTitleConstants.Title, ex);
            }

            return hr;
        }

        /// <summary>
        /// Maps an OS name to an image key by a case-insensitive substring test. "Microsoft Windows
        /// XP Professional" gives "Xp"; any other name, including null, gives an empty string.
        /// </summary>
        public string GetOSImage(string sOsName)
        {
            string img = "";
            sOsName = sOsName ?? "";
            sOsName = sOsName.ToLower();
            if (sOsName.Contains("xp"))
            {
                img = "Xp";
            }


            return img;

        }

        /// <summary>
        /// Reads the binary value "SystemDetails" through GlobalObjects.GetCommonRegValue and
        /// deserializes it with ControlExtensions.ByteArrayToObject. A missing value gives null. A
        /// deserialization error, or a stored object of another type that fails the cast, is logged
        /// and also gives null.
        /// </summary>
        public cHardwareDetails GetAllSystemDetailsFromReg()
        {
            cHardwareDetails hardwareDetails = null;
            byte[] v = GlobalObjects.GetCommonRegValue<byte[]>("SystemDetails", null);
            if (v != null)
            {
                try
                {
                    hardwareDetails = (cHardwareDetails)ControlExtensions.ByteArrayToObject(v);

                }
                catch (Exception ex)
                {

                    GlobalObjects.AppLogger.LogException(cEnumsAll.AppTitleConstants.Title, ex);
                }


            }
            return hardwareDetails;
        }

        /// <summary>
        /// Serializes the object with ControlExtensions.ObjectToByteArray and writes it as a binary
        /// registry value, the counterpart of GetAllSystemDetailsFromReg. Returns false only for
        /// null input; write errors are not caught here and reach the caller.
        /// </summary>
        public bool SetAllSystemDetailsFromReg(cHardwareDetails oHDetails)
        {
            bool b = false;
            if (oHDetails == null)
            {
                return b;
            }

            GlobalObjects.SetCommonRegValue<byte[]>("SystemDetails", ControlExtensions.ObjectToByteArray(oHDetails), RegistryValueKind.Binary);
            return true;
        }

        #region "HelperMethods"

        #region Chassis Type /Site: http://msdn.microsoft.com/en-us/library/aa394474(v=vs.85).aspx
        /// <summary>
        /// Walks the enclosure instances of the class named by the constant. Returns the first
        /// ChassisTypes code between 1 and 24 from the first enclosure that has one, skipping zero
        /// and larger codes; an array {35, 9} gives Laptop. Returns Unknown when no code qualifies.
        /// A null ChassisTypes property makes the cast throw, and this method has no catch.
        /// </summary>
        internal ChassisTypes GetChassisType()
        {

            var mc = new ManagementClass(cEnumsAll.AppTitleConstants.Win32SystemEnclosure);
            foreach (ManagementObject mo in mc.GetInstances())
            {
                // Codes are tested in array order, so an enclosure reporting several types is
                // classed by the first one in range.
                foreach (var v in (ushort[])mo[cEnumsAll.AppTitleConstants.ChassisTypes])
                {
                    if (v > 0 && v <= (int)ChassisTypes.SealedCasePC)
                    {
                        return (ChassisTypes)v;
                    }
                }

            }

            return ChassisTypes.Unknown;

        }
        /// <summary>
        /// Turns the chassis code into fixed English display text. Other (code 1) has no case and
        /// falls to default, so it shows "Unknown", the same as code 2.
        /// </summary>
        internal string GetSystemType()
        {
            string type = "Unknown";
            switch (GetChassisType())
            {

                case ChassisTypes.Unknown:
                    type = "Unknown";
                    break;
                case ChassisTypes.Desktop:
                    type = "Desktop";
                    break;
                case ChassisTypes.LowProfileDesktop:
                    type = "Low Profile Desktop";
                    break;
                case ChassisTypes.PizzaBox:
                    type = "Pizza Box";
                    break;
                case ChassisTypes.MiniTower:
                    type = "Mini Tower";
                    break;
                case ChassisTypes.Tower:
                    type = "Tower";
                    break;
                case ChassisTypes.Portable:
                    type = "Portable";
                    break;
                case ChassisTypes.Laptop:
                    type = "Laptop";
                    break;
                case ChassisTypes.Notebook:
                    type = "Notebook";
                    break;
                case ChassisTypes.Handheld:
                    type = "Handheld";
                    break;
                case ChassisTypes.DockingStation:
                    type = "Docking Station";
                    break;
                case ChassisTypes.AllInOne:
                    type = "All in One";
                    break;
                case ChassisTypes.SubNotebook:
                    type = "Sub Notebook";
                    break;
                case ChassisTypes.SpaceSaving:
                    type = "Space-saving";
                    break;
                case ChassisTypes.LunchBox:
                    type = "Lunch Box";
                    break;
                case ChassisTypes.MainSystemChassis:
                    type = "Main System Chassis";
                    break;
                case ChassisTypes.ExpansionChassis:
                    type = "Expansion Chassis";
                    break;
                case ChassisTypes.SubChassis:
                    type = "Sub Chassis";
                    break;
                case ChassisTypes.BusExpansionChassis:
                    type = "Bus Expansion Chassis";
                    break;
                case ChassisTypes.PeripheralChassis:
                    type = "Peripheral Chassis";
                    break;
                case ChassisTypes.StorageChassis:
                    type = "Storage Chassis";
                    break;
                case ChassisTypes.RackMountChassis:
                    type = "Rack Mount Chassis";
                    break;
                case ChassisTypes.SealedCasePC:
                    type = "Sealed-case PC";
                    break;
                default:
                    break;
            }
            return type;
        }
        #endregion
        #region WMI CoreProperty Function
        /// <summary>
        /// Takes the first instance of the WMI class, converts the named property with
        /// Convert.ChangeType, and stops after that one instance. Any error, such as an unknown
        /// property or a failed conversion, is logged. In that case, and when the class has no
        /// instances, default(T) is returned: null for string, 0 for numbers.
        /// </summary>
        internal T GetWmiValue<T>(string strClass, string strValue)
        {
            T toRet = default(T);
            ManagementClass mc = null;
            ManagementObjectCollection moc = null;
            try
            {
                mc = new ManagementClass(strClass);
                moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    // Convert.ChangeType turns a null value into null for reference types but
                    // throws for value types. A null UInt32 property therefore takes the logged
                    // error path and gives 0.
                    toRet = (T)Convert.ChangeType(mo.Properties[strValue].Value, typeof(T));
                    break;
                }
            }
            catch (Exception ex)
            {


                GlobalObjects.AppLogger.LogException(cEnumsAll.AppTitleConstants.Title, ex);
            }
            finally
            {

                moc.Dispose();
                mc.Dispose();
            }
            return toRet;



        }
        /// <summary>
        /// Returns null when the processor query fails, because GetWmiValue then returns
        /// default(string).
        /// </summary>
        internal string GetProcessorName()
        {

            return GetWmiValue<string>("Win32_Processor", "Name");
        }
        /// <summary>
        /// Concatenates the SerialNumber of every base board with no separator. A null serial adds
        /// nothing, because Convert.ToString(null) is an empty string. There is no catch, so WMI
        /// errors reach the caller.
        /// </summary>
        internal string GetBaseBoardSerialNumber()
        {
            ManagementClass mcBaseBoard = new ManagementClass("Win32_BaseBoard");
            ManagementObjectCollection mocBaseBoard = mcBaseBoard.GetInstances();
            string strBaseBoard = "";
            foreach (ManagementObject moBaseBoard in mocBaseBoard)
            {
                strBaseBoard += Convert.ToString(moBaseBoard["SerialNumber"]);
            }

            return strBaseBoard;
        }
        /// <summary>
        /// Returns the MAC of the first adapter configuration whose IPEnabled is true, with its
        /// colons removed, so six colon-separated pairs become a twelve-character string. Later
        /// adapters are still visited so each object gets disposed. Returns an empty string when no
        /// adapter is IP-enabled.
        /// </summary>
        public string GetMACAddress()
        {
            ManagementClass mc = new ManagementClass("win32_networkadapterconfiguration");
            ManagementObjectCollection moc = mc.GetInstances();
            string MACAddress = String.Empty;
            foreach (ManagementObject mo in moc)
            {
                if (MACAddress == String.Empty)  // only return MAC Address from first card
                {
                    if ((bool)mo["IPEnabled"] == true) MACAddress = mo["MACAddress"].ToString();
                }
                mo.Dispose();
            }

            MACAddress = MACAddress.Replace(":", "");
            return MACAddress;
        }
        /// <summary>
        /// Returns the board product text from the first base-board instance, or null if the read
        /// fails. Callers replace the firmware placeholder strings themselves.
        /// </summary>
        internal string GetBaseBoardDetails()
        {
            return GetWmiValue<string>(cEnumsAll.AppTitleConstants.BaseBoard, cEnumsAll.AppTitleConstants.Product);
        }
        /// <summary>
        /// Returns the manufacturer of the first base board whose property can be read. A null
        /// value makes ToString throw, the empty catch moves on to the next board, and "[Unknown]"
        /// is returned when none succeeds.
        /// </summary>
        internal string GetBoardMaker()
        {
            ManagementObjectSearcher baseBoardSearcher = new ManagementObjectSearcher(cEnumsAll.AppTitleConstants.Win32BaseBoard, "SELECT * FROM Win32_BaseBoard");
            foreach (ManagementObject queryObj in baseBoardSearcher.Get())
            {
                try
                {
                    return queryObj.GetPropertyValue(cEnumsAll.AppTitleConstants.Manufacturer).ToString();
                }
                catch { }
            }

            return "[Unknown]";
        }
        /// <summary>
        /// Same first-readable-object pattern as GetBoardMaker, with the search arguments and the
        /// property name taken from cEnumsAll.AppTitleConstants and that class's Unknown constant
        /// as fallback.
        /// </summary>
        internal string GetMotherBoardSerialNumber()
        {
            ManagementObjectSearcher mosProcessorSerialNumber = new ManagementObjectSearcher(cEnumsAll.AppTitleConstants.Win32BaseBoard, cEnumsAll.AppTitleConstants.Win32ProductSELECT);
            foreach (ManagementObject queryObj in mosProcessorSerialNumber.Get())
            {
                try
                {
                    return queryObj.GetPropertyValue(cEnumsAll.AppTitleConstants.SerialNumber).ToString();

                }
                catch { }
            }

            return cEnumsAll.AppTitleConstants.Unknown;
        }
     
        /// <summary>
        /// Same pattern: a failing read on one result falls through to the next, and "[Unknown]" is
        /// the fallback.
        /// </summary>
        internal string GetProcessorId()
        {

            ManagementObjectSearcher mosProcessorSerialNumber = new ManagementObjectSearcher("Select * from Win32_Processor", cEnumsAll.AppTitleConstants.ProcessorSerialNumber);
            foreach (ManagementObject queryObj in mosProcessorSerialNumber.Get())
            {
                try
                {
                    return queryObj.GetPropertyValue(cEnumsAll.AppTitleConstants.ProcessorId).ToString();

                }
                catch { }
            }
            return "[Unknown]";



        }

        /// <summary>
        /// Same pattern over the searcher built from these arguments; the Unknown constant is
        /// returned when no object yields the property.
        /// </summary>
        internal string GetPowerSupplyStatus()
        {

            ManagementObjectSearcher device = new ManagementObjectSearcher("SELECT * FROM Win32_UninterruptiblePowerSupply", cEnumsAll.AppTitleConstants.Status);
            foreach (ManagementObject queryObj in device.Get())
            {
                try
                {
                    return queryObj.GetPropertyValue(cEnumsAll.AppTitleConstants.AndRow).ToString();

                }
                catch { }
            }
            return cEnumsAll.AppTitleConstants.Unknown;



        }
        /// <summary>
        /// Same pattern; returns "[Unknown]" when no result yields the property.
        /// </summary>
        internal string GetSoundDeviceStatus()
        {

            ManagementObjectSearcher device = new ManagementObjectSearcher("SELECT * FROM Win32_SoundDevice", cEnumsAll.AppTitleConstants.Status);
            foreach (ManagementObject queryObj in device.Get())
            {
                try
                {
                    return queryObj.GetPropertyValue(cEnumsAll.AppTitleConstants.AndCol).ToString();

                }
                catch { }
            }
            return "[Unknown]";



        }
        /// <summary>
        /// Returns the Caption of the first processor whose caption can be read, else the Unknown
        /// constant.
        /// </summary>
        internal string GetProcessorCaption()
        {

            ManagementObjectSearcher deviceCaption = new ManagementObjectSearcher("Select * from Win32_Processor", "Caption");
            foreach (ManagementObject queryObj in deviceCaption.Get())
            {
                try
                {
                    return queryObj.GetPropertyValue("Caption").ToString();

                }
                catch { }
            }

            return cEnumsAll.AppTitleConstants.Unknown;
        }
        /// <summary>
        /// Returns the Name of the first UPS instance whose name can be read, else "[Unknown]". A
        /// machine with no UPS instances goes straight to the fallback.
        /// </summary>
        internal string GetPowerSupplyName()
        {
            ManagementObjectSearcher deviceCaption = new ManagementObjectSearcher("SELECT * FROM Win32_UninterruptiblePowerSupply", cEnumsAll.AppTitleConstants.Name);
            foreach (ManagementObject queryObj in deviceCaption.Get())
            {
                try
                {
                    return queryObj.GetPropertyValue("Name").ToString();

                }
                catch { }
            }

            return "[Unknown]";
        }
        /// <summary>
        /// Adds up the Capacity in bytes of every memory module and formats the total with
        /// NativeWin32Calls.GetFormattedSize; two 8 GiB modules sum to 17179869184 bytes. No
        /// modules give a formatted zero. There is no catch, so a failed query reaches the caller.
        /// </summary>
        internal string GetInstalledMemory()
        {
            var scope = new ManagementScope();
            var query = new ObjectQuery("Select * from Win32_PhysicalMemory");
            var searcher = new ManagementObjectSearcher(scope, query);
            var oCollection = searcher.Get();
            long physicalmemory = 0;
            long Capacity = 0;
            foreach (ManagementObject moTmp in oCollection)
            {
                Capacity=Convert.ToInt64(moTmp.Properties["Capacity"].Value);
                physicalmemory += Capacity;
            }
            return NativeWin32Calls.GetFormattedSize(physicalmemory);
           
        }
        /// <summary>
        /// Each iteration overwrites memTotal instead of adding to it, so the value from the last
        /// object is returned, converted to Int32 and then to text. With no objects the result is
        /// "0".
        /// </summary>
        internal string GetTotalPhysicalMemorySize()
        {
            int memTotal = 0;
            var scope = new ManagementScope();
            var query = new ObjectQuery("Select * from Win32_PhysicalMemory");
            var searcher = new ManagementObjectSearcher(scope, query);
            var oCollection = searcher.Get();
            foreach (ManagementBaseObject mObject in oCollection)
            {
                memTotal = Convert.ToInt32(((ManagementObject)mObject).Properties["TotalPhysicalMemory"].Value);
            }
            return memTotal.ToString();
        }
        /// <summary>
        /// Returns the processor manufacturer through GetWmiValue, or null on failure.
        /// </summary>
        internal string GetCPUManufacturer()
        {
            return GetWmiValue<string>(cEnumsAll.AppTitleConstants.Win32Processor, cEnumsAll.AppTitleConstants.ManufacturerString);
        }

        /// <summary>
        /// Integer read of the controller's device ID; any value that Convert.ChangeType cannot
        /// turn into an int gives 0.
        /// </summary>
        internal int GetControllerDeviceId()
        {
            return GetWmiValue<int>(cEnumsAll.AppTitleConstants.Win32ControllerUINT32, cEnumsAll.AppTitleConstants.DeviceID);
        }
        /// <summary>
        /// Returns the manufacturer property, named by the constant, of the first base board whose
        /// Hosting flag is true, with double-quote characters stripped. Later boards are still
        /// visited so each is disposed. A null Hosting value makes the bool cast throw, and there
        /// is no catch here.
        /// </summary>
        internal string GetHostingBoardManufacturer()
        {
            ManagementClass mcBaseBoard = new ManagementClass(cEnumsAll.AppTitleConstants.Win32BaseBoard);

            ManagementObjectCollection mocBaseBoard = mcBaseBoard.GetInstances();

            string strBaseBoard = string.Empty;
            foreach (ManagementObject moBaseBoard in mocBaseBoard)
            {
                if (strBaseBoard == string.Empty && (bool)moBaseBoard[cEnumsAll.AppTitleConstants.Hosting])
                {
                    strBaseBoard = moBaseBoard[cEnumsAll.AppTitleConstants.OrigmanufaCtuRer].ToString();
                }

                moBaseBoard.Dispose();
            }

            strBaseBoard = strBaseBoard.Replace(@"""", "");
            return strBaseBoard;
        }

        /// <summary>
        /// Returns the product name of the first sound device, or null when there is none or the
        /// read fails.
        /// </summary>
        internal string GetSoundCardInfo()
        {
            return GetWmiValue<string>("Win32_SoundDevice", "ProductName");
        }

        #region os
        /// <summary>
        /// GetWmiValue already catches and logs its own errors, so a WMI failure gives null here.
        /// The empty string survives only if an exception escapes that call into this catch.
        /// </summary>
        internal string GetOSProductID()
        {
            string osVersion = string.Empty;
            try
            {

                osVersion = GetWmiValue<string>("Win32_OperatingSystem", "OSProductSuite");

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(cEnumsAll.AppTitleConstants.Title, ex);
            }
            return osVersion;
        }
        /// <summary>
        /// Reads the Version value under the Internet Explorer key in HKLM. A missing key or value
        /// throws, is logged, and an empty string is returned.
        /// </summary>
        internal string GetIEVersion()
        {

            string ieversion = string.Empty;
            try
            {
                RegistryKey rKeys = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Internet Explorer");
                ieversion = rKeys.GetValue("Version").ToString();
                rKeys.Close();

            }
            catch (Exception ex)
            {

                GlobalObjects.AppLogger.LogException(cEnumsAll.AppTitleConstants.Title, ex);
            }

            return ieversion;
        }

        /// <summary>
        /// Converts the WMI DMTF time string into a local DateTime with
        /// ManagementDateTimeConverter. There is no catch, so a missing object or property
        /// propagates to the caller.
        /// </summary>
        internal DateTime GetLastBootUpTime()
        {
            ManagementObject mo = new ManagementObject(cEnumsAll.AppTitleConstants.WinOperatingSystemLastBootUpTimeWinOS);
            return ManagementDateTimeConverter.ToDateTime(mo["LastBootUpTime"].ToString());

        }



        #endregion

        #endregion

        /// <summary>
        /// Visits every video controller and overwrites the same cGraphicCard each time, so the
        /// last controller read decides the values. A controller whose read throws partway keeps
        /// whatever fields were already written.
        /// </summary>
        internal cGraphicCard GetGraphicCardInfo()
        {
            cGraphicCard hr = new cGraphicCard();


            try
            {
                ManagementObjectSearcher Win32_VideoController = new ManagementObjectSearcher("SELECT * FROM Win32_VideoController");
                foreach (ManagementObject mvideo in Win32_VideoController.Get())
                {
                    try
                    {
                        // AdapterRam is in bytes; a null value converts to 0 and is formatted as
                        // zero.
                        var memory = Convert.ToInt64(mvideo.GetPropertyValue("AdapterRam"));

                        hr.AdapterRam = NativeWin32Calls.GetFormattedSize(memory);
                        hr.CardDescription = Convert.ToString(mvideo.GetPropertyValue("Caption"));
                        hr.Resolution = Convert.ToString(mvideo.GetPropertyValue("VideoModeDescription"));

                    }
                    catch { }
                }


            }
            catch (Exception ex)
            {

                GlobalObjects.AppLogger.LogException(cEnumsAll.AppTitleConstants.Title, ex);
            }
            return hr;
        }



        /// <summary>
        /// Reads registry size data from Win32_Registry and appends three spaces plus the localized
        /// "mb" label, so a ProposedSize of 4096 becomes "4096   " followed by that label. A null
        /// property makes ToString throw, and the empty catch leaves the remaining fields unset.
        /// </summary>
        internal cRegistryDetails GetRegistryDetails()
        {
            cRegistryDetails hr = new cRegistryDetails();


            try
            {
                ManagementObjectSearcher Win32_Registry = new ManagementObjectSearcher("SELECT * FROM Win32_Registry");
                foreach (ManagementObject mvideo in Win32_Registry.Get())
                {
                    try
                    {
                        hr.strMaxSize = mvideo.GetPropertyValue("ProposedSize").ToString() + "   " + StringLoader.GetString("mb");

                        hr.strCurrentSize = mvideo.GetPropertyValue("CurrentSize").ToString() + "   " + StringLoader.GetString("mb");
                        hr.status = mvideo.GetPropertyValue("Status").ToString();




                    }
                    catch
                    {



                    }
                }


            }
            catch (Exception ex)
            {

                GlobalObjects.AppLogger.LogException(cEnumsAll.AppTitleConstants.Title, ex);
            }


            return hr;
        }
        /// <summary>
        /// Fills one cProcessorDetails from every processor in turn, so on multi-socket machines
        /// the last processor's values remain. The first null property aborts the assignments for
        /// that processor with a logged error, and fields already written stay in place.
        /// </summary>
        internal cProcessorDetails GetProcessorDetails()
        {
            cProcessorDetails hr = new cProcessorDetails();
            try
            {
                ManagementObjectSearcher mosProcessor = new ManagementObjectSearcher("Select * from Win32_Processor");
                foreach (ManagementObject mo in mosProcessor.Get())
                {
                    try
                    {
                        hr.ProcessorName = mo.GetPropertyValue("Name").ToString();
                        hr.Manufacturer = mo.GetPropertyValue("Manufacturer").ToString();
                        hr.SerialNumber = mo.GetPropertyValue("SerialNumber").ToString();
                        hr.ProcessorId = mo.GetPropertyValue("ProcessorId").ToString();
                        // CurrentVoltage is divided by 10 using integer division, so 12 becomes
                        // "1" before the spacer and the localized "mv" label. The clock fields get
                        // the "mhz" label in the same way.
                        hr.voltage = (Convert.ToInt32(mo.GetPropertyValue("CurrentVoltage")) / 10).ToString() + "   " + StringLoader.GetString("mv");
                        hr.ExtClock = mo.GetPropertyValue("ExtClock").ToString() + "   " + StringLoader.GetString("mhz");
                        hr.CurrentClockSpeed = mo.GetPropertyValue("CurrentClockSpeed").ToString() + "   " + StringLoader.GetString("mhz");
                        hr.MaxClockSpeed = mo.GetPropertyValue("MaxClockSpeed").ToString() + "   " + StringLoader.GetString("mhz");
                        hr.NumberOfLogicalProcessors = Convert.ToInt32(mo.GetPropertyValue("NumberOfLogicalProcessors"));
                        hr.NumberOfCores = mo.GetPropertyValue("NumberOfCores").ToString();
                        hr.SocketDesignation = mo.GetPropertyValue("SocketDesignation").ToString();
                        hr.InternelCPU_L2CacheSize = mo.GetPropertyValue("L2CacheSize").ToString();
                        hr.InternelCPU_L3CacheSize = mo.GetPropertyValue("L3CacheSize").ToString();


                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException(this.GetType().FullName, ex);
                    }

                }
            }
            catch (Exception ex)
            {

                GlobalObjects.AppLogger.LogException(cEnumsAll.AppTitleConstants.Title, ex);
            }
            return hr;
        }





        /// <summary>
        /// Produces one entry per video controller. A controller whose DriverDate is null or not a
        /// DMTF string throws during conversion; the error is logged and that controller is left
        /// out of the list. An empty result list means no controller was read successfully.
        /// </summary>
        public List<cVideoControllerDetails> GetVideoControllerDetails()
        {
            List<cVideoControllerDetails> hr = new List<cVideoControllerDetails>();
            try
            {
                ManagementObjectSearcher Win32_VideoController = new ManagementObjectSearcher("SELECT * FROM Win32_VideoController");
                foreach (ManagementObject mvideo in Win32_VideoController.Get())
                {
                    try
                    {

                        // Each field tests one WMI property for an empty string, and
                        // Convert.ToString turns null into "". An empty test value shows the
                        // localized "Unknown"; otherwise the field shows the property named in the
                        // second branch, which for several fields is not the one tested.
                        // CurrentRefreshRate uses the localized "Hz" string as a format template.
                        hr.Add(new cVideoControllerDetails
                                {
                                    VideoAdapterName =
                                        Convert.ToString(mvideo.GetPropertyValue("AdapterCompatibility")) == string.Empty
                                            ? StringLoader.GetString("Unknown")
                                            : Convert.ToString(mvideo.GetPropertyValue("Description")),
                                    VideoProcessor =
                                        Convert.ToString(mvideo.GetPropertyValue("VideoProcessor")) == string.Empty
                                            ? StringLoader.GetString("Unknown")
                                            : Convert.ToString(mvideo.GetPropertyValue("Caption")),
                                    Manufacturer =
                                        Convert.ToString(mvideo.GetPropertyValue("Manufacturer")) == string.Empty
                                            ? StringLoader.GetString("Unknown")
                                            : Convert.ToString(mvideo.GetPropertyValue("AdapterCompatibility")),
                                    VideoArchitecture =
                                        Convert.ToString(mvideo.GetPropertyValue("VideoArchitecture")) == string.Empty
                                            ? StringLoader.GetString("Unknown")
                                            : Convert.ToString(
                                                mvideo.GetPropertyValue("VideoArchitecture")),
                                    AdapterDACType = Convert.ToString(mvideo.GetPropertyValue("Description")) ==
                                                     string.Empty
                                        ? StringLoader.GetString("Unknown")
                                        : Convert.ToString(
                                            mvideo.GetPropertyValue("AdapterCompatibility")),
                                    VideoMemoryType = Convert.ToString(mvideo.GetPropertyValue("VideoMemoryType")) ==
                                                      string.Empty
                                        ? StringLoader.GetString("Unknown")
                                        : Convert.ToString(
                                            mvideo.GetPropertyValue("VideoProcessor")),
                                    VideoMode = Convert.ToString(mvideo.GetPropertyValue("VideoModeDescription")) ==
                                                string.Empty
                                        ? StringLoader.GetString("Unknown")
                                        : Convert.ToString(
                                            mvideo.GetPropertyValue("Description")),
                                    CurrentRefreshRate =
                                        Convert.ToString(mvideo.GetPropertyValue("CurrentRefreshRate")) == string.Empty
                                            ? StringLoader.GetString("Unknown")
                                            : string.Format(
                                                StringLoader.GetString("Hz"), Convert.ToString(
                                                    mvideo.GetPropertyValue(
                                                        "CurrentRefreshRate"))),
                                    DriverVersion = Convert.ToString(mvideo.GetPropertyValue("DriverVersion")) ==
                                                    string.Empty
                                        ? StringLoader.GetString("Unknown")
                                        : Convert.ToString(
                                            mvideo.GetPropertyValue(
                                                "DriverVersion")),
                                    DriverDate = ManagementDateTimeConverter.ToDateTime(
                                        mvideo.GetPropertyValue("DriverDate").ToString())
                                });

                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException(cEnumsAll.AppTitleConstants.Title, ex);
                    }
                }


            }
            catch (Exception ex)
            {

                GlobalObjects.AppLogger.LogException(cEnumsAll.AppTitleConstants.Title, ex);
            }

            return hr;
        }

        /// <summary>
        /// Overwrites one cDesktopMonitor for each monitor, so the last monitor wins. An empty name
        /// or status becomes the localized "Unknown", and an empty height or width becomes "Not
        /// Specified". When Status is non-empty it is filled from the Name property. Per-monitor
        /// errors are swallowed without logging.
        /// </summary>
        internal cDesktopMonitor GetDesktopMonitor()
        {
            cDesktopMonitor hr = new cDesktopMonitor();
            try
            {
                ManagementObjectSearcher Win32_DesktopMonitor = new ManagementObjectSearcher("SELECT * FROM Win32_DesktopMonitor");
                foreach (ManagementObject mvideo in Win32_DesktopMonitor.Get())
                {
                    try
                    {
                        hr.Name = Convert.ToString(mvideo.GetPropertyValue("Name")) == string.Empty
                                      ? StringLoader.GetString("Unknown")
                                      : Convert.ToString(mvideo.GetPropertyValue("Name"));
                        hr.Screen_Height = Convert.ToString(mvideo.GetPropertyValue("ScreenHeight")) == string.Empty
                                               ? StringLoader.GetString("Not Specified")
                                               : Convert.ToString(mvideo.GetPropertyValue("ScreenHeight"));
                        hr.Screen_Width = Convert.ToString(mvideo.GetPropertyValue("ScreenWidth")) == string.Empty
                                              ? StringLoader.GetString("Not Specified")
                                              : Convert.ToString(mvideo.GetPropertyValue("ScreenWidth"));
                        hr.Status = Convert.ToString(mvideo.GetPropertyValue("Status")) == string.Empty
                                        ? StringLoader.GetString("Unknown")
                                        : Convert.ToString(mvideo.GetPropertyValue("Name"));


                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception ex)
            {

                GlobalObjects.AppLogger.LogException(cEnumsAll.AppTitleConstants.Title, ex);
            }
            return hr;
        }

        /// <summary>
        /// Adds one entry per Win32_NetworkAdapter object, including adapters without a connection.
        /// Empty connection IDs become "Not Connected", empty MAC values "Not Available", and other
        /// empty fields "Unknown", all localized. Per-adapter errors are logged under this class's
        /// full type name and that adapter is skipped.
        /// </summary>
        public List<cNetWorkingDetails> GetcNetWorkingDetails()
        {
            List<cNetWorkingDetails> hr = new List<cNetWorkingDetails>();
            try
            {
                ManagementObjectSearcher Win32_NetworkAdapter = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapter");
                foreach (ManagementObject mvideo in Win32_NetworkAdapter.Get())
                {
                    try
                    {
                        hr.Add(new cNetWorkingDetails
                            {
                                NetConnectionID =
                                    Convert.ToString(mvideo.GetPropertyValue("NetConnectionID")) == string.Empty
                                        ? StringLoader.GetString("Not Connected")
                                        : Convert.ToString(
                                            mvideo.GetPropertyValue("NetConnectionID")),
                                ProductName =
                                    Convert.ToString(mvideo.GetPropertyValue("ProductName")) == string.Empty
                                        ? StringLoader.GetString("Unknown")
                                        : Convert.ToString(
                                            mvideo.GetPropertyValue("ProductName")),
                                ServiceName =
                                    Convert.ToString(mvideo.GetPropertyValue("ServiceName")) == string.Empty
                                        ? StringLoader.GetString("Unknown")
                                        : Convert.ToString(
                                            mvideo.GetPropertyValue("ServiceName")),
                                Manufacturer =
                                    Convert.ToString(mvideo.GetPropertyValue("Manufacturer")) == string.Empty
                                        ? StringLoader.GetString("Unknown")
                                        : Convert.ToString(
                                            mvideo.GetPropertyValue("Manufacturer")),
                                MAC_Address = Convert.ToString(mvideo.GetPropertyValue("MacAddress")) == string.Empty
                                                  ? StringLoader.GetString("Not Available")
                                                  : Convert.ToString(
                                                      mvideo.GetPropertyValue("MacAddress"))
                            });
                    }
                    catch (Exception ex)
                    {

                        GlobalObjects.AppLogger.LogException(this.GetType().FullName, ex);
                    }


                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(cEnumsAll.AppTitleConstants.Title, ex);
            }
            return hr;
        }

        /// <summary>
        /// Combines the cleaned board product text, the base board's maker and product, and BIOS
        /// details. Every board and BIOS instance overwrites the same object, so the last instance
        /// of each wins.
        /// </summary>
        internal cMotherBoardDetails GetMotherBoardDetails()
        {
            cMotherBoardDetails mbd = new cMotherBoardDetails();
            try
            {
                // Same placeholder replacement as in GetAllSystemDetailsFromInputs. A null from
                // the WMI read throws here, and the outer catch returns the object still empty.
                string strBoardDetails = this.GetBaseBoardDetails();
                if (strBoardDetails.Equals("To be filled by O.E.M.", StringComparison.InvariantCultureIgnoreCase) || strBoardDetails.Equals("Default string", StringComparison.InvariantCultureIgnoreCase))
                {
                    strBoardDetails = StringLoader.GetString("Unknown");
                }

                mbd.BoardDetails = strBoardDetails;

                ManagementObjectSearcher Win32_BaseBoard = new ManagementObjectSearcher("SELECT * FROM Win32_BaseBoard");
                foreach (ManagementObject mBoard in Win32_BaseBoard.Get())
                {
                    try
                    {
                        mbd.BoardMaker = mBoard.GetPropertyValue("Manufacturer").ToString();
                        mbd.BoardProductId = mBoard.GetPropertyValue("Product").ToString();
                    }
                    catch { }

                }

                ManagementObjectSearcher Win32_BIOS = new ManagementObjectSearcher("SELECT * FROM Win32_BIOS");
                foreach (ManagementObject Bios in Win32_BIOS.Get())
                {
                    try
                    {
                        mbd.BiosName = Bios.GetPropertyValue("Name").ToString();
                        mbd.BiosVendor = Bios.GetPropertyValue("Manufacturer").ToString();
                        mbd.SMBiosVersion = Bios.GetPropertyValue("SMBIOSBIOSVersion").ToString();
                        // ReleaseDate is a DMTF string converted to a DateTime. A null date throws
                        // and skips the remaining BIOS fields for this instance.
                        mbd.BiosDate = ManagementDateTimeConverter.ToDateTime(Bios.GetPropertyValue("ReleaseDate").ToString());
                        mbd.SerialNumber = Bios.GetPropertyValue("SerialNumber").ToString();


                        // Each check below compares one fixed array position with one code, so a
                        // feature shows "Yes" only when its code sits at exactly that index; {7,
                        // 9, 11, ...} sets the first three to "Yes". An array shorter than fifteen
                        // entries throws at the first missing index. The exception is logged, and
                        // later fields keep their defaults.
                        mbd.BiosCharacteristics = (UInt16[])Bios["BiosCharacteristics"];

                        #region ACPI
                        // ACPI_is_Supported is written here and again by the check on position 13,
                        // so that later check decides its final value.
                        if (mbd.BiosCharacteristics[0] == 7)
                        {
                            mbd.ACPI_is_Supported = StringLoader.GetString("Yes");
                        }
                        else
                        {
                            mbd.ACPI_is_Supported = StringLoader.GetString("No");
                        }
                        #endregion
                        #region Plug and Play is supported
                        if (mbd.BiosCharacteristics[1] == 9)
                        {
                            mbd.Plug_and_Play_is_supported = StringLoader.GetString("Yes");
                        }
                        else
                        {
                            mbd.Plug_and_Play_is_supported = StringLoader.GetString("No");

                        }
                        #endregion

                        #region BIOS can be upgraded to flash memory 
                        if (mbd.BiosCharacteristics[2] == 11)
                        {
                            mbd.BIOS_is_Upgradable = StringLoader.GetString("Yes");
                        }
                        else
                        {
                            mbd.BIOS_is_Upgradable = StringLoader.GetString("No");
                        }
                        #endregion
                        #region BIOS shadowing is allowed - http://en.wikipedia.org/wiki/Shadow_RAM
                        if (mbd.BiosCharacteristics[3] == 12)
                        {
                            mbd.BIOS_Shadowing_is_Allowed = StringLoader.GetString("Yes");
                        }
                        else
                        {
                            mbd.BIOS_Shadowing_is_Allowed = StringLoader.GetString("No");
                        }
                        #endregion
                        #region BIOS booting from CD
                        if (mbd.BiosCharacteristics[4] == 15)
                        {
                            mbd.Boot_From_CS_is_Supported = StringLoader.GetString("Yes");
                        }
                        else
                        {
                            mbd.Boot_From_CS_is_Supported = StringLoader.GetString("No");
                        }
                        #endregion
                        #region Selectable boot is supported
                        if (mbd.BiosCharacteristics[5] == 16)
                        {
                            mbd.Selectable_Boot_is_Supported = StringLoader.GetString("Yes");
                        }
                        else
                        {
                            mbd.Selectable_Boot_is_Supported = StringLoader.GetString("No");
                        }
                        #endregion
                        #region Enhanced Disk Drive is available Site: http://msdn.microsoft.com/en-us/library/windows/hardware/hh830334(v=vs.85).aspx and http://msdn.microsoft.com/en-us/library/dn524171(v=vs.85).aspx
                        if (mbd.BiosCharacteristics[6] == 19)
                        {
                            mbd.Enhanced_Disk_Drive = StringLoader.GetString("Yes");
                        }
                        else
                        {
                            mbd.Enhanced_Disk_Drive = StringLoader.GetString("No");
                        }
                        #endregion
                        #region EDD spec
                        if (mbd.BiosCharacteristics[7] == 24)
                        {
                            mbd.Int_13h = StringLoader.GetString("Yes");
                        }
                        else
                        {
                            mbd.Int_13h = StringLoader.GetString("No");
                        }
                        #endregion
                        #region 5.25"/1.2MB Drive
                        if (mbd.BiosCharacteristics[8] == 26)
                        {
                            mbd.Int_5h = StringLoader.GetString("Yes");
                        }
                        else
                        {
                            mbd.Int_5h = StringLoader.GetString("No");
                        }
                        #endregion
                        #region 3.5"/2.88MB 
                        if (mbd.BiosCharacteristics[9] == 27)
                        {
                            mbd.Int_9h = StringLoader.GetString("Yes");
                        }
                        else
                        {
                            mbd.Int_9h = StringLoader.GetString("No");
                        }
                        #endregion
                        // Positions 10 and 11 are compared with codes 28 and 29 to set Int_14h and
                        // Int_17h in the same way.
                        if (mbd.BiosCharacteristics[10] == 28)
                        {
                            mbd.Int_14h = StringLoader.GetString("Yes");
                        }
                        else
                        {
                            mbd.Int_14h = StringLoader.GetString("No");
                        }
                        if (mbd.BiosCharacteristics[11] == 29)
                        {
                            mbd.Int_17h = StringLoader.GetString("Yes");
                        }
                        else
                        {
                            mbd.Int_17h = StringLoader.GetString("No");
                        }
                        #region Video Services
                        if (mbd.BiosCharacteristics[12] == 30)
                        {
                            mbd.Int_10h = StringLoader.GetString("Yes");
                        }
                        else
                        {
                            mbd.Int_10h = StringLoader.GetString("No");
                        }
                        #endregion
                        #region Support for ACPI
                        // Overwrites the ACPI_is_Supported value written by the position 0 check.
                        if (mbd.BiosCharacteristics[13] == 32)
                        {
                            mbd.ACPI_is_Supported = StringLoader.GetString("Yes");
                        }
                        else
                        {
                            mbd.ACPI_is_Supported = StringLoader.GetString("No");
                        }
                        #endregion
                        #region Usb Legacy
                        if (mbd.BiosCharacteristics[14] == 33)
                        {
                            mbd.USB_Legacy_is_Supported = StringLoader.GetString("Yes");
                        }
                        else
                        {
                            mbd.USB_Legacy_is_Supported = StringLoader.GetString("No");
                        }
                        #endregion

                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException(this.GetType().FullName, ex);
                    }
                }

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(cEnumsAll.AppTitleConstants.Title, ex);
            }

            return mbd;
        }

        /// <summary>
        /// Picks a DirectX label from Environment.OSVersion for major version 6 and later, and from
        /// the registry for earlier systems. Traced through the branches: 6.0 gives 10 and 6.1
        /// gives 12. A major version above 6 gives 11 only when the minor version is at least 1;
        /// otherwise it gives 12, so 10.0 gives 12. Returns null when no branch sets a value, and
        /// logs any exception.
        /// </summary>
        public string GetDirectxMajorVersion()
        {
            string sDirectxMajorVersion = null;

            try
            {
                OperatingSystem os = Environment.OSVersion;
                if (os.Version.Major >= 6)
                {
                    if (os.Version.Major > 6 && (os.Version.Minor >= 1))
                    {
                        sDirectxMajorVersion = string.Format(StringLoader.GetString("DirectX {0}"), 11);
                    }
                    else if (os.Version.Major > 6 || os.Version.Minor >= 1)
                    {
                        sDirectxMajorVersion = string.Format(StringLoader.GetString("DirectX {0}"), 12);
                    }
                    else
                    {
                        sDirectxMajorVersion = string.Format(StringLoader.GetString("DirectX {0}"), 10);
                    }
                }
                else
                {
                    //all other OS versions we just read the registry
                    using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\DirectX"))
                    {
                        // A missing DirectX key leaves regKey null, so this call throws; the catch
                        // logs it and returns null.
                        string strVersion = regKey.GetValue("Version") as string;


                        //example for win xp version string is 4.09.0000.0904 (Win me would be: 4.90.0000.0904)
                        if (!String.IsNullOrEmpty(strVersion))
                        {
                            string[] strArray = strVersion.Split('.');

                            if (strArray.Length > 1)
                            {
                                int dxVersion;
                                // Only the second dot-separated field is parsed, so the example
                                // string gives 9 and the label reads "DirectX 9". A non-numeric
                                // field leaves the result null.
                                if (int.TryParse(strArray[1], out dxVersion))
                                {
                                    sDirectxMajorVersion = sDirectxMajorVersion = string.Format(StringLoader.GetString("DirectX {0}"), dxVersion);
                                }
                            }
                        }
                    }
                }
                return sDirectxMajorVersion;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(cEnumsAll.AppTitleConstants.Title, ex);
                return sDirectxMajorVersion;
            }

        }

        /// <summary>
        /// Collects distinct lowercased StartName values from the queried objects. When a value
        /// contains "/", only the part after the first "/" is kept, so "domain/user" and "user"
        /// both reduce to "user" and appear once. Errors are logged, and whatever was gathered
        /// before the failure is returned.
        /// </summary>
        public List<string> GetAllServiceUsers()
        {
            List<string> accounts = new List<string>();
            try
            {
                var mos = new ManagementObjectSearcher("SELECT * FROM Win32_UninterruptiblePowerSupply");

                foreach (var user in mos.Get().Cast<ManagementObject>().Distinct())
                {
                    if (user.GetPropertyValue("StartName") != null)
                    {
                        accounts.Add(user.GetPropertyValue("StartName").ToString().ToLower());
                    }

                }

                accounts = accounts.Select(x =>
                {
                    if (x.Contains("/"))
                    {
                        x = x.Substring(x.IndexOf("/", StringComparison.Ordinal) + 1);
                    }
                    return x;
                }).Distinct().ToList();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(cEnumsAll.AppTitleConstants.Title, ex);
            }
            return accounts;

        }

        /// <summary>
        /// Returns 0, 32 or 64. The result is 32 only when the native-images directory test
        /// matches, and it is raised to 64 when the Framework64 test also matches.
        /// </summary>
        public int OStype()
        {
            int bit = 0;
            var netDir = from d in Directory.GetDirectories(Environment.GetEnvironmentVariable("windir"))
                         where d.Equals(@"Framework64")
                         select d;
            if (Directory.GetDirectories(Environment.GetEnvironmentVariable("windir")).Count(d => d.Equals("NativeImages_v2.0.50727_32")) > 0)
            {
                bit = 32;
                if (netDir.Count() > 0)
                {
                    bit = 64;
                }
            }
            return bit;
        }

        /// <summary>
        /// Builds eight benchmark entries, each with a measured Value, a CurrentValue where one is
        /// set, a worldwide average, a recommended figure and a unit suffix, then adds them to
        /// DTBenchMarkHardwareList. Returns true only when every add succeeds. A second call on the
        /// same instance hits a duplicate key on the first Add; that is logged, false is returned,
        /// and the entries from the first call remain.
        /// </summary>
        public bool GetAdvancedSystemDetails()
        {
            bool b = false;
            try
            {

                BenchMarkHardwareDetails<List<cTotalPhysicalMemory>> objTotalPhysicalMemory =
              new BenchMarkHardwareDetails<List<cTotalPhysicalMemory>>();
                objTotalPhysicalMemory.AvgWorldWide = 2.0f;
                objTotalPhysicalMemory.hType = cEnumsAll.eSubSection.TotalPhysicalMemory;

                objTotalPhysicalMemory.Value = this.GetPhysicalMemoryModules();
                objTotalPhysicalMemory.Recommended = 4;
                objTotalPhysicalMemory.ValueSuffix = StringLoader.GetString("GB");

                // Sums module capacities in bytes and divides by 1024 three times, rounded to two
                // places: two 4294967296-byte modules give 8.00. An empty module list gives 0.
                objTotalPhysicalMemory.CurrentValue = Convert.ToDouble(Math.Round(Convert.ToDecimal(objTotalPhysicalMemory.Value.Sum(x => x.TotalRamSize) / 1024d / 1024d / 1024d), 2));




                BenchMarkHardwareDetails<cUsedPhysicalMemory> objFreePhysicalMemory =
                new BenchMarkHardwareDetails<cUsedPhysicalMemory>();
                objFreePhysicalMemory.AvgWorldWide = 40;
                objFreePhysicalMemory.hType = cEnumsAll.eSubSection.FreePhysicalMemory;
                objFreePhysicalMemory.Value = this.GetUsedPhysicalMemory();
                objFreePhysicalMemory.Recommended = 50;
                objFreePhysicalMemory.ValueSuffix = "%";
                // Takes the free share from GetUsedPhysicalMemory and converts it to an int, so
                // 25.40 becomes 25.
                objFreePhysicalMemory.CurrentValue = Convert.ToInt32(objFreePhysicalMemory.Value.FreePercent);




                BenchMarkHardwareDetails<List<cDriveDetails>> objDrivePartition =
                new BenchMarkHardwareDetails<List<cDriveDetails>>();
                objDrivePartition.AvgWorldWide = 1;
                objDrivePartition.hType = cEnumsAll.eSubSection.DrivePartition;
                objDrivePartition.Value = GetDriveDetails();
                objDrivePartition.Recommended = 1;
                objDrivePartition.ValueSuffix = StringLoader.GetString("$");
                // The number of logical disks that were read successfully becomes the current
                // value; drives C: and D: give 2.
                objDrivePartition.CurrentValue = objDrivePartition.Value.Count;


                BenchMarkHardwareDetails<List<cDriveInfo>> objDriveInfo =
                new BenchMarkHardwareDetails<List<cDriveInfo>>();
                objDriveInfo.AvgWorldWide = 100.0f;
                objDriveInfo.hType = cEnumsAll.eSubSection.DriveDetails;
                objDriveInfo.Value = GetDriveInfo();
                objDriveInfo.Recommended = 500.0f;
                objDriveInfo.ValueSuffix = StringLoader.GetString("GB");

                // Sums the raw disk sizes in bytes and divides by 1024 three times to get a
                // gibibyte figure; 500107862016 bytes come out at about 465.
                objDriveInfo.CurrentValue = Convert.ToInt32((objDriveInfo.Value.Sum(x => x.sSize)) / 1024 / 1024 / 1024);


                BenchMarkHardwareDetails<List<cTemperature>> objTemperature =
                new BenchMarkHardwareDetails<List<cTemperature>>();
                objTemperature.AvgWorldWide = 32;
                objTemperature.hType = cEnumsAll.eSubSection.Temperature;
                objTemperature.Recommended = 30;
                objTemperature.ValueSuffix = StringLoader.GetString("°F");
                objTemperature.CurrentValue = objTemperature.Value != null && objTemperature.Value.Count > 0 ? objTemperature.Value.Average(x => x.CurrentValue) : 0;

                BenchMarkHardwareDetails<double> objCPUUsage =
                new BenchMarkHardwareDetails<double>();
                objCPUUsage.AvgWorldWide = 10;
                objCPUUsage.hType = cEnumsAll.eSubSection.CPUUsage;
                // GetCPUUsage returns 0 when its query fails.
                objCPUUsage.Value = this.GetCPUUsage();

                objCPUUsage.Recommended = 2;
                objCPUUsage.ValueSuffix = "%";



                BenchMarkHardwareDetails<double> objCPUSpeed =
                new BenchMarkHardwareDetails<double>();
                objCPUSpeed.AvgWorldWide = 1.6;
                objCPUSpeed.hType = cEnumsAll.eSubSection.CPUSpeed;
                objCPUSpeed.Value = this.GetCPUSpeed();

                objCPUSpeed.Recommended = 2.1;
                objCPUSpeed.ValueSuffix = StringLoader.GetString("MHz");
                // GetCPUSpeed returns the clock in thousands of MHz, so 2400 MHz is stored here as
                // 2.4.
                objCPUSpeed.CurrentValue = objCPUSpeed.Value;


                BenchMarkHardwareDetails<NetworkDetails> objNetworkdetails =
                    new BenchMarkHardwareDetails<NetworkDetails>();
                objNetworkdetails.AvgWorldWide = 100.0;
                objNetworkdetails.hType = cEnumsAll.eSubSection.NetworkDetails;

                objNetworkdetails.Value = this.GetNetworkInterfaces();
                objNetworkdetails.Recommended = 1000.0;
                objNetworkdetails.ValueSuffix = StringLoader.GetString("Bps");



                // The adds run only after every entry has been built, so an exception while
                // measuring leaves the dictionary untouched for this call.
                DTBenchMarkHardwareList.Add(cEnumsAll.eSubSection.TotalPhysicalMemory, objTotalPhysicalMemory);
                DTBenchMarkHardwareList.Add(cEnumsAll.eSubSection.FreePhysicalMemory, objFreePhysicalMemory);
                DTBenchMarkHardwareList.Add(cEnumsAll.eSubSection.DrivePartition, objDrivePartition);
                DTBenchMarkHardwareList.Add(cEnumsAll.eSubSection.DriveDetails, objDriveInfo);
                DTBenchMarkHardwareList.Add(cEnumsAll.eSubSection.Temperature, objTemperature);
                DTBenchMarkHardwareList.Add(cEnumsAll.eSubSection.CPUUsage, objCPUUsage);
                DTBenchMarkHardwareList.Add(cEnumsAll.eSubSection.CPUSpeed, objCPUSpeed);
                DTBenchMarkHardwareList.Add(cEnumsAll.eSubSection.NetworkDetails, objNetworkdetails);

                b = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(cEnumsAll.AppTitleConstants.Title, ex);
            }
            return b;
        }
        /// <summary>
        /// Reads every ACPI thermal zone from the WMI namespace named by the constant. Any failure,
        /// such as a missing class or property, is logged and one fixed fallback entry is appended,
        /// so the error path never returns an empty list. A successful query with no zones does
        /// return an empty list.
        /// </summary>
        public List<cTemperature> GetSystemTempurature()
        {

            List<cTemperature> lstRet = new List<cTemperature>();
            try
            {
                var searcher = new ManagementObjectSearcher(cEnumsAll.AppTitleConstants.RootWMI_MSACPI, "SELECT * FROM MSAcpi_ThermalZoneTemperature");
                foreach (ManagementObject obj in searcher.Get())
                {

                    var dt = Convert.ToDouble(obj["CurrentTemperature"]);
                    // CurrentTemperature is in tenths of a kelvin, so subtracting 2732 and
                    // dividing by 10 gives degrees Celsius: 3032 becomes 30.0.
                    dt = (dt - 2732) / 10.0;
                    lstRet.Add(new cTemperature
                    {
                        CurrentValue = dt,
                        InstanceName = obj["InstanceName"].ToString(),
                        CriticalTripPoint = obj["CriticalTripPoint"].ToString(),
                        ThermalStamp = obj["ThermalStamp"].ToString()
                    });

                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(cEnumsAll.AppTitleConstants.Title, ex);
                lstRet.Add(new cTemperature
                             {
                                 CurrentValue = 28,
                                 InstanceName = "",
                                 CriticalTripPoint = "273232",
                                 ThermalStamp = "0"
                             });
            }
            return lstRet;

        }

        /// <summary>
        /// Selects the PercentProcessorTime of the instance named "_Total" from the performance
        /// class given by the constant. If there is no "_Total" row, SingleOrDefault gives 0. More
        /// than one such row makes it throw; the exception is logged and the result is also 0.
        /// </summary>
        public double GetCPUUsage()
        {
            double? cpuUsage = 0.0;
            try
            {
                using (var searcher = new ManagementObjectSearcher(cEnumsAll.AppTitleConstants.RootCIMV2WMI_PerfFormattedData_Counters_ProcessorInformation))
                {
                    var query = (from ManagementObject mo in searcher.Get()
                                 select new { Name = mo["Name"], Usage = mo["PercentProcessorTime"] }).ToList()
                                .Where(pp => pp.Name.ToString() == "_Total")
                                .Select(pp => Convert.ToDouble(pp.Usage));
                    // SingleOrDefault on a sequence of double returns 0.0 rather than null, so the
                    // nullable never holds null here.
                    cpuUsage = query.SingleOrDefault();
                }



            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(cEnumsAll.AppTitleConstants.Title, ex);
            }
            return cpuUsage ?? 0;

        }

        /// <summary>
        /// Multiplies CurrentClockSpeed in MHz by 0.001 and rounds to two places: 2394 gives 2.39.
        /// A failed or null read makes GetWmiValue return 0, which gives 0.
        /// </summary>
        internal double GetCPUSpeed()
        {

            double baseSpeed = 0.001;
            var v = Convert.ToDouble(this.GetWmiValue<UInt32>("Win32_Processor", "CurrentClockSpeed"));

            var mhz = (baseSpeed) * (v);


            return Math.Round(Convert.ToDouble(mhz), 2);

        }

        public NetworkDetails GetNetworkInterfaces()
        {


            return null;
        }

        /// <summary>
        /// Reads total visible memory and free memory, both reported in kilobytes, and multiplies
        /// each by 1024 to get bytes. Used and free percentages come from the first
        /// Win32_OperatingSystem object: 8000000 KB total with 2000000 KB free gives UsedPercent 75
        /// and FreePercent 25.00. A total of zero makes the decimal division throw; it is logged
        /// and the object keeps its default values.
        /// </summary>
        internal cUsedPhysicalMemory GetUsedPhysicalMemory()
        {

            cUsedPhysicalMemory ramUsage = new cUsedPhysicalMemory();
            try
            {

                ManagementObjectSearcher mosResult = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem");

                var query = (from ManagementObject mo in mosResult.Get()
                             select new { m = long.Parse(mo["TotalVisibleMemorySize"].ToString()) * 1024, f = long.Parse(mo["FreePhysicalMemory"].ToString()) * 1024 }).
                        FirstOrDefault();


                // FirstOrDefault gives null when the query yields no objects, and every field then
                // keeps its default.
                if (query != null)
                {
                    decimal dUsed = Convert.ToDecimal(query.m - query.f) / Convert.ToDecimal(query.m) * 100;
                    ramUsage.TotalRam = query.m;
                    ramUsage.FreeRam = query.f;
                    ramUsage.UsedRam = query.m - query.f;
                    ramUsage.UsedPercent = dUsed;
                    ramUsage.FreePercent = Math.Round(Convert.ToDecimal(100 - dUsed), 2);

                }


            }
            catch (Exception ex)
            {

                GlobalObjects.AppLogger.LogException(cEnumsAll.AppTitleConstants.Title, ex);
            }
            return ramUsage;

        }

        /// <summary>
        /// Formats total and free physical memory (kilobytes times 1024) and the summed size and
        /// free space of all logical disks. Disks whose Size or FreeSpace is null throw on
        /// ToString, are skipped by the empty catch and do not count toward the totals. The
        /// formatted strings are rewritten after each counted disk, so the final values cover all
        /// of them.
        /// </summary>
        internal cTotalMemory_HardDiskSpace GetTotalMemory_HardDiskSpace()
        {
            cTotalMemory_HardDiskSpace objTotalMemory = new cTotalMemory_HardDiskSpace();
            try
            {
                double totalHardDiskSpace = 0;
                double FreeHardDiskSpace = 0;
                double totalMemory = 0;
                double FreeMemory = 0;
                ManagementObjectSearcher mosResult = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem");
                foreach (ManagementObject mo in mosResult.Get())
                {
                    try
                    {
                        totalMemory += Convert.ToInt64(mo.Properties["TotalVisibleMemorySize"].Value.ToString()) * 1024;
                        FreeMemory += Convert.ToInt64(mo.Properties["FreePhysicalMemory"].Value.ToString()) * 1024;
                        objTotalMemory.TotalMemory = NativeWin32Calls.GetFormattedSize(Convert.ToInt64(totalMemory));
                        objTotalMemory.FreeMemory = NativeWin32Calls.GetFormattedSize(Convert.ToInt64(FreeMemory));
                    }
                    catch { }
                }
                ManagementObjectSearcher taResults = new ManagementObjectSearcher("SELECT * FROM Win32_LogicalDisk");
                foreach (ManagementObject mo in taResults.Get())
                {
                    try
                    {
                        totalHardDiskSpace += Convert.ToInt64(mo.Properties["Size"].Value.ToString());
                        FreeHardDiskSpace += Convert.ToInt64(mo.Properties["FreeSpace"].Value.ToString());
                        objTotalMemory.TotalHardDisk = NativeWin32Calls.GetFormattedSize(Convert.ToInt64(totalHardDiskSpace));
                        objTotalMemory.FreeHardDisk = NativeWin32Calls.GetFormattedSize(Convert.ToInt64(FreeHardDiskSpace));
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(cEnumsAll.AppTitleConstants.Title, ex);
            }
            return objTotalMemory;
        }

        /// <summary>
        /// Converts a byte count using an exact lowercase unit name: "kb" divides by 1024, "mb" by
        /// 1024 squared and "gb" by 1024 cubed. "bytes" and any other string return the input
        /// unchanged. 1073741824 bytes as "gb" give 1.
        /// </summary>
        public static double ConvertSize(double bytes, string type)
        {
            try
            {
                if (type == "bytes")
                    return bytes;
                if (type == "kb")
                    return bytes / 1024;
                if (type == "mb")
                    return bytes / CalculateSquare(1024);
                if (type == "gb")
                    return bytes / CalculateCube(1024);

                return bytes;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return 0;
            }
        }


        /// <summary>
        /// 1024 gives 1048576, the divisor for "mb".
        /// </summary>
        public static double CalculateSquare(int number)
        {
            return Math.Pow(number, 2);
        }

        /// <summary>
        /// 1024 gives 1073741824, the divisor for "gb".
        /// </summary>
        public static double CalculateCube(int number)
        {
            return Math.Pow(number, 3);
        }

        /// <summary>
        /// Returns one entry per logical disk whose properties all read successfully. ProgressValue
        /// is the used share in percent: a total of 100 GB with 25 GB free gives 75. A null size,
        /// file system or volume name throws and that drive is skipped without logging. A zero
        /// total size gives NaN, which throws in Convert.ToInt32, so that drive is skipped as well.
        /// </summary>
        public static List<cDriveDetails> GetDriveDetails()
        {

            List<cDriveDetails> lstRet = new List<cDriveDetails>();

            // There is no catch around the query itself, so a failure to enumerate disks reaches
            // the caller.
            var scope = new ManagementScope();
            var q = new ObjectQuery("Select * from Win32_LogicalDisk");
            var searcher = new ManagementObjectSearcher(scope, q);

            foreach (ManagementObject mo in searcher.Get())
            {
                try
                {
                    Int64 totalSize = 0, freeSpace = 0;

                    totalSize = Convert.ToInt64(mo.Properties["Size"].Value.ToString());
                    freeSpace = Convert.ToInt64(mo.Properties["FreeSpace"].Value.ToString());


                    lstRet.Add(new cDriveDetails
                    {
                        Caption = mo.Properties["Caption"].Value.ToString(),
                        File_System = mo.Properties["FileSystem"].Value.ToString(),

                        Total_Size = NativeWin32Calls.GetFormattedSize(totalSize),
                        Free_Space = NativeWin32Calls.GetFormattedSize(freeSpace),
                        Volume_Name = mo.Properties["VolumeName"].Value.ToString(),
                        ProgressValue = Convert.ToInt32(Math.Round((ConvertSize(totalSize, "mb") - ConvertSize(freeSpace, "mb")) / ConvertSize(totalSize, "mb") * 100, 2))

                    });

                }
                catch (Exception)
                {

                }
            }

            return lstRet;

        }

        /// <summary>
        /// Returns one entry per memory module holding its Capacity in bytes, its manufacturer and
        /// its MemoryType code as text. A module whose conversion fails is logged under this
        /// class's type name and skipped.
        /// </summary>
        internal List<cTotalPhysicalMemory> GetPhysicalMemoryModules()
        {
            List<cTotalPhysicalMemory> lstRet = new List<cTotalPhysicalMemory>();
            try
            {



                ManagementScope scope = new ManagementScope();

                ObjectQuery query = new ObjectQuery("Select * from Win32_PhysicalMemory");

                ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);


                foreach (ManagementObject queryObj in searcher.Get())
                {
                    try
                    {
                        cTotalPhysicalMemory objPhysicalMemory = new cTotalPhysicalMemory();
                        objPhysicalMemory.TotalRamSize = Convert.ToInt64(queryObj["Capacity"]);
                        objPhysicalMemory.Manufacturer = Convert.ToString(queryObj["Manufacturer"]);
                        objPhysicalMemory.Type = Convert.ToString(queryObj["MemoryType"]);
                        lstRet.Add(objPhysicalMemory);
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException(this.GetType().FullName, ex);
                    }


                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(cEnumsAll.AppTitleConstants.Title, ex);
            }
            return lstRet;
        }

        /// <summary>
        /// Returns one entry per physical disk with caption, device ID, name, serial number and raw
        /// size in bytes. A null Size converts to 0 rather than failing. Errors for a single disk
        /// are logged and that disk is skipped.
        /// </summary>
        public static List<cDriveInfo> GetDriveInfo()
        {

            List<cDriveInfo> lstRet = new List<cDriveInfo>();

            try
            {
                ManagementScope scope = new ManagementScope();

                ObjectQuery query = new ObjectQuery("Select * from Win32_DiskDrive");

                ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);

                foreach (ManagementObject mo in searcher.Get())
                {
                    try
                    {
                        Int64 totalSize = 0;


                        totalSize = Convert.ToInt64(mo.GetPropertyValue("Size"));

                        lstRet.Add(new cDriveInfo
                        {
                            Caption = Convert.ToString(mo.GetPropertyValue("Caption")),
                            Deviceid = Convert.ToString(mo.GetPropertyValue("DeviceID")),
                            Name = Convert.ToString(mo.GetPropertyValue("Name")),
                            Serialno =
                                Convert.ToString(
                                    mo.GetPropertyValue("SerialNumber")),
                            sSize = totalSize
                        });
                    }
                    catch (Exception ex)
                    {

                        GlobalObjects.AppLogger.LogException(cEnumsAll.AppTitleConstants.Title, ex);
                    }


                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(cEnumsAll.AppTitleConstants.Title, ex);
            }



            return lstRet;

        }

        #endregion

        /// <summary>
        /// The numbering matches the Win32_SystemEnclosure ChassisTypes codes, which lets
        /// GetChassisType cast a raw code straight to this enum. No member has the value 0.
        /// </summary>
        public enum ChassisTypes : int
        {
            Other = 1,
            Unknown = 2,
            Desktop = 3,
            LowProfileDesktop = 4,
            PizzaBox = 5,
            MiniTower = 6,
            Tower = 7,
            Portable = 8,
            Laptop = 9,
            Notebook = 10,
            Handheld = 11,
            DockingStation = 12,
            AllInOne = 13,
            SubNotebook = 14,
            SpaceSaving = 15,
            LunchBox = 16,
            MainSystemChassis = 17,
            ExpansionChassis = 18,
            SubChassis = 19,
            BusExpansionChassis = 20,
            PeripheralChassis = 21,
            StorageChassis = 22,
            RackMountChassis = 23,
            SealedCasePC = 24,
        }

    }
}
