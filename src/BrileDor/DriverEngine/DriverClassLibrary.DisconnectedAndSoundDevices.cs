/*
 * Builds lists of devices by walking SetupAPI device information sets, and adds a routine that
 * checks or starts audio-related services. Every scan follows the same order: get a device-set
 * handle, call SetupDiEnumDeviceInfo with an index counting up from 0 until it fails, read each
 * device's registry properties and node status, then free the handle with
 * SetupDiDestroyDeviceInfoList. ScanDisconnectedDevices returns a new list of devices whose node
 * is gone, filled in from the driver's registry key and INF data. GetPortableSoundDevices and
 * GetAllPortableSoundDevices read the shared DriverList and report only present devices whose
 * class GUID is not already in it. The second of these appends to the shared _uSBDeviceInfo list.
 */
using Microsoft.Win32.TaskScheduler;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceProcess;
using System.Runtime.InteropServices;
using System.Text;
using System.Data.SqlTypes;
using static BrileDor.CoreCommonClass;
using BrileDor.DriverEngine.Helper;
using System.Runtime.Remoting;
using System.Security.Principal;
using System.IO;
using System.IO.MemoryMappedFiles;
using BrileDor.Base;
using System.Management;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Media.Media3D;

namespace BrileDor.DriverEngine
{
    public partial class DriverClassLibrary
    {
        #region Refresh Device list

        /// <summary>
        /// Scan all the disconnected driver and return null on failure. 
        /// </summary>
        /// <returns></returns>
        public List<DriverInformation> ScanDisconnectedDevices()
        {
            // On a normal run this list is returned as it stands, including after the outer catch
            // fires, so a failure part-way gives a partial list. Only an invalid device-set handle
            // returns null.
            List<DriverInformation> myDriverList = new List<DriverInformation>();
            try
            {
                // DIGCF_ALLCLASSES with an empty GUID asks for every device class. Because
                // DIGCF_PRESENT is not set, devices that are not attached right now are also in
                // the set, and that is what lets this scan find disconnected ones.
                SetupAPIDriver.ClassDevsFlags flags = SetupAPIDriver.ClassDevsFlags.DIGCF_ALLCLASSES;
                Guid guid = new Guid();
                IntPtr handel = SetupAPIDriver.SetupDiGetClassDevs(ref guid, IntPtr.Zero, IntPtr.Zero, flags);

                // -1 is INVALID_HANDLE_VALUE, which SetupDiGetClassDevs returns on failure.
                if (handel.ToInt64() == -1)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("_DeviceDriverGetDeviceEntry", (-1).ToString());
                    return null;
                }
                #region DEVICE PRE CHECKLIST

                bool next = true;
                int index = 0;
                int deviceCount = DeviceCount;

                // Runs until SetupDiEnumDeviceInfo fails at the first index past the end. Each
                // pass has its own try, so an exception on one device is logged and index still
                // moves on to the next device.
                while (next)
                {
                    try
                    {
                        // SetupAPI requires cbSize to equal the struct's marshalled size before
                        // the call, or it rejects the struct.
                        SetupAPIDriver.SP_DEVINFO_DATA deviceData = new SetupAPIDriver.SP_DEVINFO_DATA();
                        deviceData.cbSize = (UInt32)Marshal.SizeOf(deviceData);

                        SetupAPIDriver.SP_ALTPLATFORM_INFO_V2 driverInfoData = new SetupAPIDriver.SP_ALTPLATFORM_INFO_V2();
                        driverInfoData.cbSize = Marshal.SizeOf(driverInfoData);

                        SetupAPIDriver.SP_INF_SIGNER_INFO infSignerInfo = new SetupAPIDriver.SP_INF_SIGNER_INFO();
                        infSignerInfo.cbSize = Marshal.SizeOf(infSignerInfo);

                        var res = SetupAPIDriver.SetupDiEnumDeviceInfo(handel, index, ref deviceData);
                        // A return of 1 (TRUE) means deviceData now describes the device at this
                        // index. Any other value ends the loop in the else branch.
                        if (res.ToInt32() == 1)
                        {
                            StringBuilder deviceType = new StringBuilder(260);
                            int dwRegProp = 0;
                            // Turns the device's class GUID into its class name in a 260-char
                            // buffer. If the lookup fails, the buffer stays empty and the name
                            // falls back to the localized "others" string below.
                            res = SetupAPIDriver.SetupDiClassNameFromGuid(ref deviceData.ClassGuid, deviceType, 260u, ref dwRegProp);
                            string categoryName = deviceType.ToString();

                            // Class names containing this literal text are skipped entirely and
                            // never reach the list.
                            if (!categoryName.ToString().Contains("_DeviceDriverDefaultName"))
                            {
                                if (String.IsNullOrEmpty(categoryName))
                                {
                                    categoryName = StringLoader.GetString("_DeviceDriverOthers");
                                }
                                var classGUIDName = GetRegistryProperty(handel, ref deviceData, SetupAPIDriver.RegPropertyType.SPDRP_CLASSGUID);
                                // The name comes from the friendly name first, then the device
                                // description, and then the generic localized name.
                                var driverDesc = GetRegistryProperty(handel, ref deviceData, SetupAPIDriver.RegPropertyType.SPDRP_FRIENDLYNAME);
                                if (string.IsNullOrEmpty(driverDesc))
                                {
                                    driverDesc = GetRegistryProperty(handel, ref deviceData, SetupAPIDriver.RegPropertyType.SPDRP_DEVICEDESC);
                                }
                                bool IsValidDisconencted = true;
                                if (String.IsNullOrEmpty(driverDesc))
                                {
                                    driverDesc = StringLoader.GetString("_DeviceDriverGenericName");
                                    // A device is dropped only when all three hold: it has no
                                    // description, its category equals the localized default name,
                                    // and its hardware ID property is empty.
                                    if (categoryName == StringLoader.GetString("_DeviceDriverDefaultName")
                                        && GetRegistryProperty(handel, ref deviceData, SetupAPIDriver.RegPropertyType.SPDRP_HARDWAREID) == string.Empty)
                                    {
                                        IsValidDisconencted = false;
                                    }
                                }
                                if (IsValidDisconencted)
                                {
                                    //Disconencted only
                                    uint status; uint problemCode;
                                    // The device counts as connected unless CM_Get_DevNode_Status
                                    // returns CR_NO_SUCH_DEVINST. problemCode is stored in
                                    // nodeStatus further down.
                                    bool isDeviceConneced = !(SetupAPIDriver.CM_Get_DevNode_Status(out status, out problemCode, deviceData.DevInst, 0) == CR_NO_SUCH_DEVINST);

                                    if (!isDeviceConneced)
                                    {
                                        //Check into List of Plug & Play Device List
                                        int deviceIdLen = 256, requiredLen = 0;
                                        StringBuilder builder = new StringBuilder(deviceIdLen);
                                        // The device instance ID is read into a 256-char buffer.
                                        // It is the key used for de-duplication.
                                        SetupAPIDriver.SetupDiGetDeviceInstanceId(handel, ref deviceData, builder, deviceIdLen, out requiredLen);
                                        var sDevId = builder.ToString();

                                        // If a device with the same instance ID was already
                                        // collected, it is not built or added a second time.
                                        var retVal = myDriverList.FirstOrDefault(m => m.InstallId == sDevId);
                                        if (retVal == null)
                                        {
                                            retVal = new DriverInformation();
                                            // DriverId is the device's position in this
                                            // enumeration, so it is only meaningful for this
                                            // scan's device set.
                                            retVal.DriverId = index;
                                            retVal.DriverKey = GetRegistryProperty(handel, ref deviceData, SetupAPIDriver.RegPropertyType.SPDRP_DRIVER);
                                            retVal.DriverName = driverDesc;
                                            retVal.InstallId = sDevId;
                                            retVal.ClassGUID = classGUIDName;
                                            retVal.CategoryName = categoryName;
                                            retVal.IsConnected = isDeviceConneced;
                                            retVal.nodeStatus = (int)problemCode;

                                            // Install details and ID lists are filled in only when
                                            // the device has a driver key. Without one the entry
                                            // is still added, but these fields stay empty.
                                            if (!string.IsNullOrEmpty(retVal.DriverKey))
                                            {
                                                // Path.Combine joins the root and the driver key
                                                // with a backslash, which forms a registry key path
                                                // for Registry.GetValue.
                                                var keyName = Path.Combine("_DeviceDriverKeyName", retVal.DriverKey);

                                                #region INSTALLED DRIVERS

                                                var commonKey = Microsoft.Win32.Registry.GetValue(keyName, "_DeviceDriverNoName", null);

                                                if (commonKey != null)
                                                {
                                                    var installedFile = commonKey.ToString();
                                                    // The INF file name from the registry is joined to
                                                    // the directory that GetDirectoryPath(17) returns.
                                                    retVal.InstalledInf = Path.Combine(oDriverHelper.GetDirectoryPath(17), installedFile);
                                                }
                                                string version = null;
                                                var commonKeyInstDate = Microsoft.Win32.Registry.GetValue(keyName, "_DeviceDriverDateName", null);
                                                // When the registry holds a date, it is parsed with
                                                // a custom short-date pattern. Otherwise the date
                                                // comes from the INF, and that call also sets
                                                // version through ref.
                                                retVal.InstalledDate = commonKeyInstDate != null ? Convert.ToDateTime(commonKeyInstDate, new DateTimeFormatInfo() { ShortDatePattern = "_DeviceDriverDateFormat" }) : InfFileParser.GetInfDateVer(retVal.InstalledInf, ref version);

                                                var commonKeyInstVersion = Microsoft.Win32.Registry.GetValue(keyName, "_DeviceDriverVersionName", null);
                                                // The registry version wins. If it is absent, the
                                                // version parsed from the INF above is used.
                                                retVal.InstalledVersion = commonKeyInstVersion != null ? commonKeyInstVersion.ToString() : version;
                                                // Covers the case where the date came from the
                                                // registry but the version did not: version is still
                                                // null at that point, so the INF is parsed here just
                                                // for the version.
                                                if (String.IsNullOrEmpty(retVal.InstalledVersion))
                                                {
                                                    InfFileParser.GetInfDateVer(retVal.InstalledInf, ref version);
                                                    retVal.InstalledVersion = version;
                                                }

                                                #endregion

                                                #region COMPATIBLE DRIVERS

                                                // The ID lists are cleared before filling, so only
                                                // values from this device's key end up in them.
                                                retVal.HardwareIds.Clear();
                                                retVal.CompatibleIds.Clear();

                                                var keyValueNameDriver = Path.Combine("_DirverRootKey", retVal.InstallId);
                                                // The cast to string[] expects multi-string values.
                                                // Any exception here falls to the per-device catch,
                                                // which logs it and leaves this device out.
                                                if (Microsoft.Win32.Registry.GetValue(keyValueNameDriver, "_DeviceDriverHardwareId", null) != null)
                                                {
                                                    retVal.HardwareIds.AddRange((string[])Microsoft.Win32.Registry.GetValue(keyValueNameDriver, "_DeviceDriverHardwareIdName", null));
                                                }

                                                if (Microsoft.Win32.Registry.GetValue(keyValueNameDriver, "_DeviceDriverCompatibleId", null) != null)
                                                {
                                                    retVal.CompatibleIds.AddRange((string[])Microsoft.Win32.Registry.GetValue(keyValueNameDriver, "_DeviceDriverCompatibleIdName", null));
                                                }

                                                #endregion
                                            }


                                            // The entry is added only when FindMatchingDriverId
                                            // returns -1 for it.
                                            if (FindMatchingDriverId(myDriverList, retVal) == -1)
                                                myDriverList.Add(retVal);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            next = false;
                            // Runs once, after enumeration fails, and uses the last deviceData
                            // passed to the failed call.
                            SetupAPIDriver.SetupDiDestroyDriverInfoList(handel, ref deviceData, 2);
                        }

                    }
                    catch (Exception ex)
                    {
                        // Logs the error with the failing index. The loop then goes on to the next
                        // device.
                        GlobalObjects.AppLogger.LogException(string.Format("_DeviceDriverDriverError", index), ex);
                    }
                    index++;
                }
                #endregion
                // Frees the device-set handle. This call is reached only when the loop ends
                // normally.
                SetupAPIDriver.SetupDiDestroyDeviceInfoList(handel);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("_DeviceDriverGetAllUsbDriver", ex);
            }
            return myDriverList;
        }

        #endregion

        #region DriverManupulation

        #region Driver Fix Algo No 1        

        /// <summary>
        /// Refreshes the driver list, then calls CheckServiceStatus for four services in a fixed
        /// order and stops at the first one that reports failure. HDAudBus and HdAudio go through
        /// the WMI branch, while smphost and Audiosrv go through ServiceController. Exceptions are
        /// logged and nothing is returned to the caller.
        /// </summary>
        public void FixNoSoundAlgo1()
        {
            try
            {
                // RefreshDrivers runs before DriverList is read on the next line.
                RefreshDrivers();
                bool ret = true;
                var connectedIds = DriverList.Where(m => m.HardwareIds != null && m.HardwareIds.Count > 0).ToList().All(m => m.IsConnected);
                if (ret)
                {
                    ret = CheckServiceStatus("HDAudBus", true);

                    if (ret)
                    {
                        ret = CheckServiceStatus("HdAudio", true);
                    }

                    if (ret)
                    {
                        ret = CheckServiceStatus("smphost", false);
                    }
                    if (ret)
                    {
                        ret = CheckServiceStatus("Audiosrv", false);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("_DeviceDriverFixNoSound", ex);
            }
        }

        /// <summary>
        /// Returns false only when an exception is thrown, for example when the service or WMI
        /// object cannot be found. Returns true when the service was already in the desired state
        /// or was acted on.
        /// </summary>
        public bool CheckServiceStatus(string serviceName, bool bCheckDisable=false)
        {
            bool retTmp = true;
            try
            {
                if (bCheckDisable)
                {
                    // Opens the WMI object whose path is built by string.Format over the service
                    // name. If one property matches the given string, a WMI method is invoked with
                    // a single argument.
                    using (ManagementObject sObject = new ManagementObject(string.Format("_DriverCheckServiceCheckDis", serviceName)))
                    {
                        if (Convert.ToString(sObject.GetPropertyValue("_DriverCheckServiceCheckDisName")) == "_DriverCheckServiceCheckDisDis")
                        {
                            sObject.InvokeMethod("_DriverCheckServiceCheckDisEna", new object[] { "_DriverCheckServiceCheckDisEnaSer" });
                        }
                    }
                }
                else
                {
                    var service = new ServiceController(serviceName);
                    // Start is called only for Stopped or StopPending. The call does not wait for
                    // the service to reach Running, and services in any other state are left
                    // alone.
                    if (service.Status.Equals(ServiceControllerStatus.Stopped) || service.Status.Equals(ServiceControllerStatus.StopPending))
                    {
                        service.Start();
                    }
                }
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException("_DriverCheckServiceCheckSta", ex);
                // The failure is logged and reported to the caller as false, which stops the chain
                // in FixNoSoundAlgo1.
                retTmp = false;
            }
            return retTmp;
        }
        #endregion
        #endregion
        #region Device Information Details

        /// <summary>
        /// msgLparam must point to a device-broadcast header, as carried in a window message's
        /// lParam. Returns true only for device-interface broadcasts that GetDeviceInformation
        /// accepts. Any other type, or an exception, gives false.
        /// </summary>
        public bool IsPNPDeviceConencted(IntPtr msgLparam)
        {
            try
            {
                var pHdr = (SetupAPIDriver.DEV_BROADCAST_HDR)Marshal.PtrToStructure(msgLparam, typeof(SetupAPIDriver.DEV_BROADCAST_HDR));
                // The header is read first to learn the type. Only when it is 5 is the same memory
                // read again as the larger device-interface structure.
                if (pHdr.dbch_DeviceType == 5u)
                {
                    var pDev = (SetupAPIDriver.DEV_BROADCAST_DEVICEINTERFACE)Marshal.PtrToStructure(msgLparam, typeof(SetupAPIDriver.DEV_BROADCAST_DEVICEINTERFACE));
                    if (GetDeviceInformation(pDev))
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("_DeviceDriverInfromation", ex);
            }
            return false;
        }

        #region Check for Pan tolerence


        #region Device Information in a string

        /// <summary>
        /// Finds the first working device whose class is not yet in the driver list and returns its description.
        /// </summary>
        /// <param name="classGUID">Receives the class GUID of the device found.</param>
        /// <param name="bCheckPortable"></param>
        /// <returns></returns>
        public string GetPortableSoundDevices(ref string classGUID, bool bCheckPortable)
        {
            // An empty string means no match, an invalid handle, or an exception. In those cases
            // classGUID is left as the caller passed it.
            var retVal = string.Empty;
            try
            {
                // DIGCF_PRESENT limits the set to attached devices, and DIGCF_DEVICEINTERFACE
                // makes the GUID an interface class rather than a setup class.
                SetupAPIDriver.ClassDevsFlags flag = SetupAPIDriver.ClassDevsFlags.DIGCF_PRESENT |
                    SetupAPIDriver.ClassDevsFlags.DIGCF_PROFILE |
                    SetupAPIDriver.ClassDevsFlags.DIGCF_DEVICEINTERFACE;
                Guid guid;
                IntPtr handel = IntPtr.Zero;
                // Each flag chooses both the GUID string and the SetupAPI wrapper used to open the
                // set.
                if (bCheckPortable)
                {
                    guid = new Guid(StringLoader.GetString("_DirverPortable"));
                    handel = SetupAPIDriver.SetupDiGetClassDevsWithoutEnum(ref guid, IntPtr.Zero, IntPtr.Zero, flag);
                }
                else
                {
                    guid = new Guid(StringLoader.GetString("_DirverPortableMedia"));
                    handel = SetupAPIDriver.SetupDiGetClassDevs(ref guid, IntPtr.Zero, IntPtr.Zero, flag);
                }
                if (handel.ToInt64() == -1)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose(StringLoader.GetString("_DeviceDriverEntry"), (-1).ToString());
                    return retVal;
                }


                bool next = true;
                int index = 0;


                while (next)
                {
                    SetupAPIDriver.SP_DEVINFO_DATA deviceData = new SetupAPIDriver.SP_DEVINFO_DATA();
                    deviceData.cbSize = (UInt32)Marshal.SizeOf(deviceData);

                    SetupAPIDriver.SP_ALTPLATFORM_INFO_V2 driverInfoData = new SetupAPIDriver.SP_ALTPLATFORM_INFO_V2();
                    driverInfoData.cbSize = Marshal.SizeOf(driverInfoData);

                    SetupAPIDriver.SP_INF_SIGNER_INFO infSignerInfo = new SetupAPIDriver.SP_INF_SIGNER_INFO();
                    infSignerInfo.cbSize = Marshal.SizeOf(infSignerInfo);

                    var res = SetupAPIDriver.SetupDiEnumDeviceInfo(handel, index, ref deviceData);
                    // Ends the walk at the first index that cannot be enumerated.
                    if (res.ToInt32() != 1)
                    {
                        break;
                    }

                    int deviceIdLen = 256, requiredLen = 0;
                    var builder = new StringBuilder(256);
                    SetupAPIDriver.SetupDiGetDeviceInstanceId(handel, ref deviceData, builder, deviceIdLen, out requiredLen);

                    var deviceClassGUID = GetRegistryProperty(handel, ref deviceData, SetupAPIDriver.RegPropertyType.SPDRP_CLASSGUID);

                    // Devices whose class GUID already appears in DriverList are skipped, so only
                    // classes the driver list lacks are considered.
                    if (DriverList.FirstOrDefault(m => m.ClassGUID == deviceClassGUID) == null)
                    {
                        var driverDesc = GetRegistryProperty(handel, ref deviceData, SetupAPIDriver.RegPropertyType.SPDRP_FRIENDLYNAME);
                        if (string.IsNullOrEmpty(driverDesc))
                        {
                            driverDesc = GetRegistryProperty(handel, ref deviceData, SetupAPIDriver.RegPropertyType.SPDRP_DEVICEDESC);
                        }

                        if (string.IsNullOrEmpty(driverDesc))
                        {
                            driverDesc = StringLoader.GetString("_DeviceDriverGenericName");
                        }

                        uint status; uint problemCode;
                        bool isDeviceConnected = !(SetupAPIDriver.CM_Get_DevNode_Status(out status, out problemCode, deviceData.DevInst, 0) == CR_NO_SUCH_DEVINST);

                        // The first device with no problem code that is still connected wins.
                        // break leaves the loop, and the handle is still freed below.
                        if (problemCode == 0 && isDeviceConnected)
                        {
                            classGUID = deviceClassGUID;
                            retVal = driverDesc;
                            break;
                        }
                    }
                    index++;
                }


                // Freed after both a normal end of the loop and an early match. This call is
                // skipped if an exception is thrown.
                SetupAPIDriver.SetupDiDestroyDeviceInfoList(handel);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringLoader.GetString("_DeviceDriverPnpDilcker"), ex);
            }
            return retVal;
        }


        #endregion

        #region All Devices

        /// <summary>
        /// Appends one USBDeviceInfo to _uSBDeviceInfo for each present device whose class GUID is
        /// not in DriverList. The list is not cleared here, so repeated calls add to it again.
        /// Returns false only for an invalid handle; it returns true even after an exception ends
        /// the scan early.
        /// </summary>
        public bool GetAllPortableSoundDevices()
        {
            try
            {
                string retVal = string.Empty;
                SetupAPIDriver.ClassDevsFlags flag = SetupAPIDriver.ClassDevsFlags.DIGCF_ALLCLASSES;
                Guid guid;
                IntPtr handel = IntPtr.Zero;
                // ALLCLASSES with an empty GUID covers every class. PRESENT drops devices that are
                // not attached, which is the reverse of ScanDisconnectedDevices.
                flag |= SetupAPIDriver.ClassDevsFlags.DIGCF_PRESENT | SetupAPIDriver.ClassDevsFlags.DIGCF_PROFILE;
                guid = new Guid();
                handel = SetupAPIDriver.SetupDiGetClassDevs(ref guid, IntPtr.Zero, IntPtr.Zero, flag);
                if (handel.ToInt64() == -1)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("_DeviceDriverEntry", (-1).ToString());
                    return false;
                }


                bool next = true;
                int index = 0;
                int totalCount = DriverList.Count;
                string szClassName = string.Empty;

                while (next)
                {
                    SetupAPIDriver.SP_DEVINFO_DATA deviceData = new SetupAPIDriver.SP_DEVINFO_DATA();
                    deviceData.cbSize = (UInt32)Marshal.SizeOf(deviceData);

                    SetupAPIDriver.SP_ALTPLATFORM_INFO_V2 driverInfoData = new SetupAPIDriver.SP_ALTPLATFORM_INFO_V2();
                    driverInfoData.cbSize = Marshal.SizeOf(driverInfoData);

                    SetupAPIDriver.SP_INF_SIGNER_INFO infSignerInfo = new SetupAPIDriver.SP_INF_SIGNER_INFO();
                    infSignerInfo.cbSize = Marshal.SizeOf(infSignerInfo);

                    var res = SetupAPIDriver.SetupDiEnumDeviceInfo(handel, index, ref deviceData);
                    if (res.ToInt32() != 1)
                    {
                        break;
                    }

                    int deviceIdLen = 260;
                    var builder = new StringBuilder(260);
                    int reqLen = 0;
                    SetupAPIDriver.SetupDiGetDeviceInstanceId(handel, ref deviceData, builder, deviceIdLen, out reqLen);

                    var wClsb = new StringBuilder(260);
                    // reqLen is reused as the size output for both the instance ID and the class
                    // name, so after this line it holds the class-name result.
                    res = SetupAPIDriver.SetupDiClassNameFromGuid(ref deviceData.ClassGuid, wClsb, 260u, ref reqLen);
                    var sClass = wClsb.ToString();

                    var deviceClassGUID = GetRegistryProperty(handel, ref deviceData, SetupAPIDriver.RegPropertyType.SPDRP_CLASSGUID);
                    
                    // Devices without a class GUID are skipped. This also keeps new Guid below
                    // from receiving an empty string.
                    if (!string.IsNullOrEmpty(deviceClassGUID))
                    {
                            // DriverList is not updated in this loop, so several present devices
                            // of the same missing class each get an entry.
                            if (DriverList.FirstOrDefault(m => m.ClassGUID == deviceClassGUID ) == null)
                            {
                                var driverDesc = GetRegistryProperty(handel, ref deviceData, SetupAPIDriver.RegPropertyType.SPDRP_FRIENDLYNAME);
                                if (string.IsNullOrEmpty(driverDesc))
                                {
                                    driverDesc = GetRegistryProperty(handel, ref deviceData, SetupAPIDriver.RegPropertyType.SPDRP_DEVICEDESC);
                                }
                                uint status; uint problemCode;
                                bool isDeviceConnected = !(SetupAPIDriver.CM_Get_DevNode_Status(out status, out problemCode, deviceData.DevInst, 0) == CR_NO_SUCH_DEVINST);

                                if (isDeviceConnected)
                                {
                                    // new Guid throws on a malformed string, and the outer catch
                                    // then ends the whole scan. DevicePath is filled with
                                    // GetSystemIcon's result for the class.
                                    szClassName = GetSystemIcon(new Guid(deviceClassGUID));
                                    _uSBDeviceInfo.Add(new USBDeviceInfo()
                                    {
                                        ClassGuid = deviceClassGUID,
                                        DeviceName = driverDesc,
                                        DevicePath = szClassName,
                                        IsConnected = isDeviceConnected,
                                        nodeStatus = (int)problemCode
                                    });
                                }
                            }
                    }
                    index++;
                }


                SetupAPIDriver.SetupDiDestroyDeviceInfoList(handel);

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("_DeviceDriverInfromation", ex);
            }
            // Also reached after the catch, so the caller cannot tell a full scan from one cut
            // short by an exception.
            return true;
        }



        #endregion

        #endregion
        #endregion
    }
}
