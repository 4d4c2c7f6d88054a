/*
 * Reads Plug and Play device details through SetupAPI and the registry, saves device-class icons
 * as PNG files, registers a window for device-interface messages, and picks a device to report
 * from a cached list. GetConnectDeviceInformation enumerates the devices of one class and matches
 * one by instance ID. For that device it gathers the driver date, version, INF, publisher, rank,
 * signing state, and hardware and compatible IDs, then returns a display name. CheckPnpDeviceList
 * scans the _uSBDeviceInfo cache in a fixed priority order and calls GetSystemIcon for the chosen
 * entry's class icon. RegisterUsbDeviceNotification keeps its registration handle in the shared
 * _deviceNotificationHandle field. Every public method catches and logs exceptions instead of
 * throwing them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Permissions;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Management;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Runtime.Remoting;
using Newtonsoft.Json;
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using Microsoft.VisualBasic.Logging;
using BrileDor.Base;
using BrileDor.DriverEngine.Helper;
using Microsoft.VisualBasic.Devices;
using System.Runtime.CompilerServices;

namespace BrileDor.DriverEngine
{
    public partial class DriverClassLibrary
    {
        #region Public Methods

        /// <summary>
        /// To get the connected device information.
        /// </summary>
        /// <param name="strGUId">Gets the driver GUID.</param>
        /// <param name="deviceInstancePath">Gets the device instance path.</param>
        /// <returns>Returns the connected driver information.</returns>
        public string GetConnectDeviceInformation(string strGUId, string deviceInstancePath)
        {
            // Stays empty if the class set cannot be opened or an exception is thrown before any
            // device is read. Otherwise it holds the name of the last device read, which is the
            // matched device because the loop stops right after it.
            string _DeviceName = string.Empty;
                
            try
            {

                // The enumeration flags come from the DEVICE_DISBALE_ERROR_CODE constant cast to
                // ClassDevsFlags, so changing that constant changes which devices the set
                // contains.
                SetupAPIDriver.ClassDevsFlags _flags = ((SetupAPIDriver.ClassDevsFlags)(DEVICE_DISBALE_ERROR_CODE));

                // A malformed GUID string makes this constructor throw. The handler below catches
                // it and the method returns an empty name.
                Guid _GUID = new Guid(strGUId);
                // The set is limited to both the class GUID and the deviceInstancePath enumerator,
                // so it can hold zero or more devices. It is released by
                // SetupDiDestroyDeviceInfoList after the loop.
                IntPtr _hDevInfo = SetupAPIDriver.SetupDiGetClassDevsWithEnum(ref _GUID, deviceInstancePath, IntPtr.Zero, _flags);

                // A handle of -1 means the set could not be created. Nothing needs releasing here,
                // so the method returns the empty name at once.
                if (_hDevInfo.ToInt64() == -1)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("SetupDiGetClassDevsWithEnum failed with code {0}\r\n", ((int)-1).ToString());
                    return _DeviceName;
                }

                // The loop runs until enumeration reports no further device, or until the matching
                // device has been processed. As a result, at most one device receives the detailed
                // pass.
                bool success = true;
                int index = 0;
                while (success)
                {
                    SetupAPIDriver.SP_DEVINFO_DATA _spDevInfoData = new SetupAPIDriver.SP_DEVINFO_DATA();
                    // Every SetupAPI structure gets its cbSize set to the managed marshalled size
                    // before use, because SetupAPI checks that field against the layout it
                    // expects.
                    _spDevInfoData.cbSize = (uint)Marshal.SizeOf(_spDevInfoData);
                    
                    // These are created fresh for each device and are used only by the
                    // SetupVerifyInfFile calls for the matched device.
                    SetupAPIDriver.SP_ALTPLATFORM_INFO_V2 _spAltPlatfrom = new SetupAPIDriver.SP_ALTPLATFORM_INFO_V2();
                    _spAltPlatfrom.cbSize = Marshal.SizeOf(_spAltPlatfrom);
                    SetupAPIDriver.SP_INF_SIGNER_INFO _spInfSigner = new SetupAPIDriver.SP_INF_SIGNER_INFO();
                    _spInfSigner.cbSize = Marshal.SizeOf(_spInfSigner);

                    // Reads the device at position index. A return of 1 means success; any other
                    // value (past the end or an error) ends the loop at the else branch.
                    IntPtr _value = SetupAPIDriver.SetupDiEnumDeviceInfo(_hDevInfo, index, ref _spDevInfoData);
                    uint _nodeDeviceStatus;
                    uint _nodeDeviceStatusProblem;
                    if (_value.ToInt32() == 1)
                    {
                        // A 256-character buffer holds the instance ID. The same buffer is reused
                        // when the ID is read again for the matched device.
                        int _sizeRequired = 256;
                        int _actualSize = 0;
                        StringBuilder _instanceId = new StringBuilder(_sizeRequired);
                        SetupAPIDriver.SetupDiGetDeviceInstanceId(_hDevInfo, ref _spDevInfoData, _instanceId, _sizeRequired, out _actualSize);

                        //get device install ID string
                        string _instanceIdString = _instanceId.ToString();

                        //get category name
                        StringBuilder _classNameBuffer = new StringBuilder(260);
                        int requiredSize = 0;
                        // The class name is resolved from the GUID passed in, not from the device
                        // itself, so it is the same for every device in the loop.
                        _value = SetupAPIDriver.SetupDiClassNameFromGuid(ref _GUID, _classNameBuffer, (uint)_classNameBuffer.Capacity, ref requiredSize);
                        string _categoryName = _classNameBuffer.ToString();

                        //Get friendly name
                        var _driverInformation = new DriverInformation()
                        {
                            DriverName = GetDeviceRegistryProperty(_hDevInfo, ref _spDevInfoData,
                                     SetupAPIDriver.RegPropertyType.SPDRP_FRIENDLYNAME)
                        };

                        // The name falls back from friendly name, to device description, to the
                        // localized "DriverNameNA" text. For example, a device with no friendly
                        // name but the description "USB Input Device" gets that description.
                        if (string.IsNullOrEmpty(_driverInformation.DriverName))
                        {
                            _driverInformation.DriverName = GetDeviceRegistryProperty(_hDevInfo, ref _spDevInfoData,
                                                SetupAPIDriver.RegPropertyType.SPDRP_DEVICEDESC);
                        }
                        if (string.IsNullOrEmpty(_driverInformation.DriverName))
                        {
                            _driverInformation.DriverName = StringLoader.GetString("DriverNameNA");
                        }
                        // This is set for every enumerated device, matching or not, so when no ID
                        // matches, the last device's name is returned.
                        _DeviceName = _driverInformation.DriverName;

                        // The comparison ignores case. Only the device whose instance ID equals
                        // deviceInstancePath gets its driver details collected.
                        if (string.Compare(deviceInstancePath, _instanceIdString, true) == 0)
                        {
                            //Driver registry key
                            _driverInformation.DriverKey = GetDeviceRegistryProperty(_hDevInfo, ref _spDevInfoData,
                                                    SetupAPIDriver.RegPropertyType.SPDRP_DRIVER);

                            //Install ID
                            SetupAPIDriver.SetupDiGetDeviceInstanceId(_hDevInfo, ref _spDevInfoData, _instanceId, _sizeRequired, out _actualSize);
                            // This reads the instance ID into the same buffer again, giving the
                            // same text as _instanceIdString.
                            _driverInformation.InstallId = _instanceId.ToString();

                            //Class GUID
                            _driverInformation.ClassGUID = GetDeviceRegistryProperty(_hDevInfo, ref _spDevInfoData,
                                                    SetupAPIDriver.RegPropertyType.SPDRP_CLASSGUID);

                            //Category name
                            _driverInformation.CategoryName = _categoryName;
                            if (string.IsNullOrEmpty(_driverInformation.CategoryName))
                            {
                                _driverInformation.CategoryName = StringLoader.GetString("DriverCategoryNA");
                            }

                            //Is currently connected to, after find it it may go out of scope
                            _driverInformation.IsConnected = (SetupAPIDriver.CM_Get_DevNode_Status(out _nodeDeviceStatus, out _nodeDeviceStatusProblem, _spDevInfoData.DevInst, 0) != CR_NO_SUCH_DEVINST);
                            _driverInformation.nodeStatus = (int)_nodeDeviceStatusProblem;

                            // Set whenever a driver or registry path fills in install data. It is
                            // read only by the default-loader-class check further down.
                            bool foundDriver = false;
                            GlobalObjects.AppLogger.WriteLogVerbose("DriverName='{0}'\r\n", _driverInformation.DriverName);
                            GlobalObjects.AppLogger.WriteLogVerbose("CategoryName='{0}'\r\n", _driverInformation.CategoryName);
                            GlobalObjects.AppLogger.WriteLogVerbose("SetupDiBuildDriverInfoList (DIF_SELECTBESTCOMPATDRV)\r\n");

                            // Builds the list of compatible drivers for this device. If the build
                            // fails, only the device-property fallback for IDs below runs.
                            if (SetupAPIDriver.SetupDiBuildDriverInfoList(_hDevInfo, ref _spDevInfoData, SetupAPIDriver.SPDIT_COMPATDRIVER))
                            {
                                SetupAPIDriver.SP_DRVINFO_DATA _spdidDriver = new SetupAPIDriver.SP_DRVINFO_DATA();
                                _spdidDriver.cbSize = Marshal.SizeOf(_spdidDriver);

                                GlobalObjects.AppLogger.WriteLogVerbose("SetupDiBuildDriverInfoList succeeded\r\n");
                                bool success2 = false;
                                // Runs until SetupDiEnumDriverInfo returns false. Each candidate
                                // overwrites _spdidDriver, which the detail and install-param
                                // calls then receive by ref.
                                for (int index2 = 0; SetupAPIDriver.SetupDiEnumDriverInfo(_hDevInfo, ref _spDevInfoData, SetupAPIDriver.SPDIT_COMPATDRIVER, index2, ref _spdidDriver); index2++)
                                {
                                    // Records that at least one candidate was enumerated. This
                                    // gates the registry-only path that follows the loop.
                                    success2 = true;
                                    GlobalObjects.AppLogger.WriteLogVerbose("SetupDiEnumDriverInfo succeeded\r\n");

                                    SetupAPIDriver.SP_DRVINFO_DETAIL_DATA _spdidDriverDetail = new SetupAPIDriver.SP_DRVINFO_DETAIL_DATA();
                                    _spdidDriverDetail.cbSize = Marshal.SizeOf(_spdidDriverDetail);
                                    IntPtr _requiredSize = new IntPtr(0);

                                    // The detail structure has a fixed size and passes that size
                                    // as the buffer size. The required-size output is not
                                    // consulted.
                                    SetupAPIDriver.SetupDiGetDriverInfoDetail(_hDevInfo, ref _spDevInfoData, ref _spdidDriver, ref _spdidDriverDetail,
                                                              _spdidDriverDetail.cbSize, ref _requiredSize);
                                    string _drvDescription = _spdidDriverDetail.DrvDescription;
                                    string _infFileName = _spdidDriverDetail.InfFileName;
                                    string _sectionName = _spdidDriverDetail.SectionName;
                                    // An empty InfFileName is taken to mean the first layout was
                                    // not filled. The call is retried with the XP layout, and its
                                    // three fields replace the earlier values.
                                    if (_infFileName == string.Empty)
                                    {
                                        SetupAPIDriver.SP_DRVINFO_DETAIL_DATA_XP _spdidDriverDetailXP = new SetupAPIDriver.SP_DRVINFO_DETAIL_DATA_XP();
                                        _spdidDriverDetailXP.cbSize = Marshal.SizeOf(_spdidDriverDetailXP);

                                        SetupAPIDriver.SetupDiGetDriverInfoDetailXP(_hDevInfo, ref _spDevInfoData, ref _spdidDriver, ref _spdidDriverDetailXP,
                                                                  _spdidDriverDetailXP.cbSize, ref _requiredSize);
                                        _drvDescription = _spdidDriverDetailXP.DrvDescription;
                                        _infFileName = _spdidDriverDetailXP.InfFileName;
                                        _sectionName = _spdidDriverDetailXP.SectionName;
                                    }
                                    GlobalObjects.AppLogger.WriteLogVerbose("DrvDescription is '{0}'\r\n", _drvDescription);
                                    GlobalObjects.AppLogger.WriteLogVerbose("InfFileName is '{0}'\r\n", _infFileName);

                                    // The first candidate (index2 is 0) is always considered.
                                    // Later ones are considered only if their description equals
                                    // the device name, ignoring case; for example, "HID Keyboard
                                    // Device" matches "hid keyboard device".
                                    if ((index2 <= 0) || (string.Compare(_driverInformation.DriverName, _drvDescription, true) == 0))
                                    {
                                        // A candidate whose INF file does not exist on disk is
                                        // skipped entirely.
                                        if (File.Exists(_infFileName))
                                        {
                                            // This is the installed driver's key,
                                            // Control\Class\<DriverKey>. It is the same for every
                                            // candidate, so its registry values take precedence
                                            // over data from the individual candidate.
                                            string _tri_froredLocation = Path.Combine(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Class", _driverInformation.DriverKey);
                                            object _regKey = Registry.GetValue(
                                              _tri_froredLocation, "InfPath", null);
                                            if (_regKey != null)
                                            {
                                                string _infpath = _regKey.ToString();
                                                // If the candidate's INF path does not contain the
                                                // registry InfPath, the path is rebuilt as InfPath
                                                // under the folder from GetDirectoryPath(17). For
                                                // example, InfPath "oem12.inf" becomes <that
                                                // folder>\oem12.inf.
                                                if (!(_infFileName.Contains(_infpath)))
                                                    _infFileName = Path.Combine(oDriverHelper.GetDirectoryPath(17), _infpath);
                                            }

                                            DateTime _infDate;
                                            string _infVersion = string.Empty;

                                            // The date comes from the registry DriverDate when
                                            // that value exists. Otherwise it is parsed from the
                                            // INF file by InfFileParser.
                                            object regKey = Registry.GetValue(
                                                                                  _tri_froredLocation, "DriverDate", null);
                                            if (regKey != null)
                                            {
                                            
                                                DateTimeFormatInfo dataInfo = new DateTimeFormatInfo() {
                                                    ShortDatePattern = "MM/dd/yyyy"
                                                };

                                                // The registry date is read with a month-first short
                                                // pattern, so "05/03/2020" is taken as 3 May, not
                                                // 5 March.
                                                _infDate = Convert.ToDateTime(regKey, dataInfo);
                                            }
                                            else
                                            {
                                                _infDate = InfFileParser.GetInfDateVer(_infFileName, ref _infVersion);
                                            }

                                            // The version is the registry DriverVersion string
                                            // when present. Otherwise it is the candidate's packed
                                            // DriverVersion formatted by GetVersion.
                                            string _driverVersion = string.Empty;
                                            object regKeyDvr = Registry.GetValue(
                                              _tri_froredLocation, "DriverVersion", null);
                                            if (regKeyDvr != null)
                                            {
                                                _driverVersion = regKeyDvr.ToString();
                                            }
                                            else
                                            {
                                                _driverVersion = oDriverHelper.GetVersion(_spdidDriver.DriverVersion).ToString();
                                            }

                                            // Keeps the candidate with the newest date. Because
                                            // the test is <=, a later candidate with an equal date
                                            // replaces an earlier one.
                                            if (_driverInformation.InstalledDate <= _infDate)
                                            {
                                                _driverInformation.InstalledDate = _infDate;
                                                _driverInformation.InstalledVersion = _driverVersion;
                                                _driverInformation.InstalledInf = _infFileName;
                                                _driverInformation.InstalledInfSection = _sectionName;

                                                // The registry Provider value is preferred over the
                                                // candidate's ProviderName.
                                                object regKeyProvider = Registry.GetValue(
                                              _tri_froredLocation, "Provider", null);
                                                if (regKeyProvider != null)
                                                {
                                                    _driverInformation.InstalledPublisher = regKeyProvider.ToString();
                                                }
                                                else
                                                {
                                                    _driverInformation.InstalledPublisher = _spdidDriver.ProviderName;
                                                }
                                                // Both lists are cleared before reloading, so a
                                                // later winning candidate does not add to the IDs of
                                                // the one it replaces.
                                                _driverInformation.HardwareIds.Clear();
                                                _driverInformation.CompatibleIds.Clear();
                                                // Enum\<InstallId> holds the device's HardwareID and
                                                // CompatibleIDs values. The casts to string[] need
                                                // multi-string values; any other type throws
                                                // InvalidCastException, which the outer handler
                                                // catches.
                                                string _regDriverInstallKey = Path.Combine(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Enum", _driverInformation.InstallId);

                                                //Get the hardware id
                                                if (Registry.GetValue(_regDriverInstallKey, "HardwareID", null) != null)
                                                {
                                                    _driverInformation.HardwareIds.AddRange(
                                                        (string[])Registry.GetValue(_regDriverInstallKey, "HardwareID", null));
                                                }

                                                //Get the compatible id
                                                if (Registry.GetValue(_regDriverInstallKey, "CompatibleIDs", null) != null)
                                                {
                                                    _driverInformation.CompatibleIds.AddRange(
                                                        (string[])Registry.GetValue(_regDriverInstallKey, "CompatibleIDs", null));
                                                }

                                                SetupAPIDriver.SP_DRVINSTALL_PARAMS _spdidDriverInstallParams = new SetupAPIDriver.SP_DRVINSTALL_PARAMS();
                                                _spdidDriverInstallParams.cbSize = Marshal.SizeOf(_spdidDriverInstallParams);

                                                SetupAPIDriver.SetupDiGetDriverInstallParams(_hDevInfo, ref _spDevInfoData, ref _spdidDriver, ref _spdidDriverInstallParams);
                                                // Rank is formatted as a zero-padded decimal of at
                                                // least 8 digits, and only the last six digits are
                                                // kept. For example, 255 becomes "00000255" and then
                                                // "000255", and 123456789 becomes "456789".
                                                _driverInformation.InstalledRank = _spdidDriverInstallParams.Rank.ToString("D8");
                                                if (_driverInformation.InstalledRank.Length > 6)
                                                {
                                                    _driverInformation.InstalledRank = _driverInformation.InstalledRank.Substring(_driverInformation.InstalledRank.Length - 6);
                                                }

                                                GlobalObjects.AppLogger.WriteLogVerbose("SetupVerifyInf ({0})\r\n");

                                                // The driver counts as signed when
                                                // SetupVerifyInfFile succeeds and reports a
                                                // non-empty DigitalSigner. If the call fails, the
                                                // DNF_INF_IS_SIGNED bit in the install parameters
                                                // decides instead.
                                                if (SetupAPIDriver.SetupVerifyInfFile(_infFileName, ref _spAltPlatfrom, ref _spInfSigner))
                                                {
                                                    _driverInformation.IsInstalledSigned = !(string.IsNullOrEmpty(_spInfSigner.DigitalSigner));
                                                }
                                                else
                                                {
                                                    _driverInformation.IsInstalledSigned = ((_spdidDriverInstallParams.Flags) & DNF_INF_IS_SIGNED) != 0;
                                                }
                                                GlobalObjects.AppLogger.WriteLogVerbose("SetupVerifyInfFile({0}) returned: bSigned={1};{2}\r\n",
                                                    _infFileName, _driverInformation.IsInstalledSigned);

                                                foundDriver = true;
                                            }
                                        }
                                    }
                                }
                                // This registry-only path runs when the driver list was built but
                                // yielded no candidate, provided a driver key is known. It fills
                                // the install data straight from Control\Class\<DriverKey>.
                                if (!success2 && !(string.IsNullOrEmpty(_driverInformation.DriverKey)))
                                {
                                    GlobalObjects.AppLogger.WriteLogVerbose("SetupDiBuildDriverInfoList failed\r\n");
                                    GlobalObjects.AppLogger.WriteLogVerbose("Driver Key is:{0}\r\n", _driverInformation.DriverKey);

                                    //Get date and ver from registry key
                                    string _driverRegKeyPath = Path.Combine(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Class", _driverInformation.DriverKey);

                                    object key1 = Registry.GetValue(_driverRegKeyPath, "DriverDate", null);
                                    if (key1 != null)
                                    {

                                        DateTimeFormatInfo dataInfo1 = new DateTimeFormatInfo() {
                                            ShortDatePattern = "MM/dd/yyyy"
                                        };

                                        _driverInformation.InstalledDate = Convert.ToDateTime(key1, dataInfo1);
                                    }

                                    // InstalledVersion may be assigned up to three times. It ends
                                    // as DriverVersion when that value exists, otherwise as
                                    // InfSection.
                                    object key2 = Registry.GetValue(_driverRegKeyPath, "InfSection", null);
                                    if (key2 != null)
                                    {
                                        _driverInformation.InstalledVersion = key2.ToString();
                                    }

                                    object key3 = Registry.GetValue(_driverRegKeyPath, "InfPath", null);
                                    if (key3 != null)
                                    {
                                        // InstalledInf is set only from InfPath. If that value is
                                        // absent, it keeps whatever the DriverInformation already
                                        // held.
                                        _driverInformation.InstalledInf = Path.Combine(oDriverHelper.GetDirectoryPath(17), key3.ToString());
                                    }

                                    object key4 = Registry.GetValue(_driverRegKeyPath, "InfSection", null);
                                    if (key4 != null)
                                    {
                                        _driverInformation.InstalledVersion = key4.ToString();
                                    }

                                    object key5 = Registry.GetValue(_driverRegKeyPath, "DriverVersion", null);
                                    if (key5 != null)
                                    {
                                        _driverInformation.InstalledVersion = key5.ToString();
                                    }

                                    // Signing is judged only from the DigitalSigner text left in
                                    // _spInfSigner, whatever this call returns.
                                    SetupAPIDriver.SetupVerifyInfFile(_driverInformation.InstalledInf, ref _spAltPlatfrom, ref _spInfSigner);
                                    _driverInformation.IsInstalledSigned = !(string.IsNullOrEmpty(_spInfSigner.DigitalSigner));

                                    //Get the hardware id
                                    string _driverRegKeyInstallPath = Path.Combine(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Enum", _driverInformation.InstallId);
                                    // Uses the same clear-then-load pattern from the Enum key as
                                    // the candidate path.
                                    _driverInformation.HardwareIds.Clear();
                                    if (Registry.GetValue(_driverRegKeyInstallPath, "HardwareID", null) != null)
                                    {
                                        _driverInformation.HardwareIds.AddRange(
                                            (string[])Registry.GetValue(_driverRegKeyInstallPath, "HardwareID", null));
                                    }

                                    //Get the compatible id
                                    _driverInformation.CompatibleIds.Clear();
                                    if (Registry.GetValue(_driverRegKeyInstallPath, "CompatibleIDs", null) != null)
                                    {
                                        _driverInformation.CompatibleIds.AddRange(
                                            (string[])Registry.GetValue(_driverRegKeyInstallPath, "CompatibleIDs", null));
                                    }

                                    foundDriver = true;
                                }
                                GlobalObjects.AppLogger.WriteLogVerbose("SetupDiBuildDriverInfoList try BEST\r\n");
                            }
                            GlobalObjects.AppLogger.WriteLogVerbose("SetupDiBuildDriverInfoList try FAIL\r\n");

                            //Fall back to the device properties for the ids
                            if (_driverInformation.HardwareIds.Count == 0)
                            {
                                // Used when neither driver path produced hardware IDs. It adds the
                                // single string GetDeviceRegistryProperty returns, but only if
                                // that string is not empty.
                                string _hardwareId = GetDeviceRegistryProperty(_hDevInfo, ref _spDevInfoData,
                                                    SetupAPIDriver.RegPropertyType.SPDRP_HARDWAREID);
                                if (_hardwareId != string.Empty)
                                {
                                    _driverInformation.HardwareIds.Add(_hardwareId);
                                }
                            }
                            if (_driverInformation.CompatibleIds.Count == 0)
                            {
                                // The same fallback for compatible IDs, again adding one string
                                // only when it is non-empty.
                                string _compatibleId = GetDeviceRegistryProperty(_hDevInfo, ref _spDevInfoData,
                                                    SetupAPIDriver.RegPropertyType.SPDRP_COMPATIBLEIDS);
                                if (_compatibleId != string.Empty)
                                {
                                    _driverInformation.CompatibleIds.Add(_compatibleId);
                                }
                            }

                            // Applies when the category equals the localized
                            // "DefaultloaderDeviceClass" text and no driver data was found. It
                            // needs at least one hardware ID, and then appends, rather than
                            // replaces, IDs stored under UnknownDeviceConfig\<InstallId>.
                            if ((_driverInformation.CategoryName == StringLoader.GetString("DefaultloaderDeviceClass")) && (!foundDriver))
                            {
                                if (_driverInformation.HardwareIds.Count > 0)
                                {
                                    string _regSoftKeyPath = Path.Combine(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\UnknownDeviceConfig", _driverInformation.InstallId);

                                    if (Registry.GetValue(_regSoftKeyPath, "HardwareID", null) != null)
                                    {
                                        _driverInformation.HardwareIds.AddRange(
                                            (string[])Registry.GetValue(_regSoftKeyPath, "HardwareID", null));
                                    }
                                    if (Registry.GetValue(_regSoftKeyPath, "CompatibleIDs", null) != null)
                                    {
                                        _driverInformation.CompatibleIds.AddRange(
                                            (string[])Registry.GetValue(_regSoftKeyPath, "CompatibleIDs", null));
                                    }
                                    foundDriver = true;
                                }
                            }
                            // Ends the enumeration after the matched device, so later devices in
                            // the set are never read.
                            success = false;

                            // Releases the driver list built for this device. This runs whether or
                            // not the build succeeded.
                            SetupAPIDriver.SetupDiDestroyDriverInfoList(_hDevInfo, ref _spDevInfoData, SetupAPIDriver.SPDIT_COMPATDRIVER);
                        }
                    }
                    else
                    {
                        success = false;
                    }
                    index++;
                }
                // Releases the device information set opened above once the loop ends normally.
                SetupAPIDriver.SetupDiDestroyDeviceInfoList(_hDevInfo);
            }
            catch (Exception ex)
            {
                // Exceptions are logged, and the name recorded so far is returned. That name may
                // belong to an earlier, non-matching device.
                GlobalObjects.AppLogger.LogException("DriverClassLibrary::GetConnectDeviceInformation", ex);
            }

            return _DeviceName;
        }


        /// <summary>
        /// To get the iocn from system DLL.
        /// </summary>
        /// <param name="ClassGuid">Gets the class guid path.</param>
        /// <returns>Returns the saved icon file path.</returns>
        public string GetSystemIcon(Guid ClassGuid)
        {
            // Stays empty when the class icon cannot be loaded.
            string _filePath = string.Empty;
            try
            {
                IntPtr myIcon1;
                int iIndex;
                // A nonzero result means an icon handle was returned for the class GUID.
                uint resultValue = SetupAPIDriver.SetupDiLoadClassIcon(ref ClassGuid, out myIcon1, out iIndex);
                if (resultValue != 0)
                {
                    // The icon handle is converted to a bitmap and written as PNG to the path from
                    // GetPNPDevicePath("pnpIconPath"). If Save throws, the path has already been
                    // assigned, so it is still returned.
                    Bitmap image = Icon.FromHandle(myIcon1).ToBitmap();
                    _filePath = GlobalObjects.GetPNPDevicePath("pnpIconPath");
                    image.Save(_filePath, ImageFormat.Png);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("DriverClassLibrary::GetSystemIcon", ex);
            }

            return _filePath;
        }


        /// <summary>
        /// To check the device plug-in or device plug-out message comes send the information.
        /// </summary>
        /// <param name="windowHandle">Window handle value.</param>
        /// <param name="Device">Gets the device Guid value.</param>
        public void      RegisterUsbDeviceNotification(IntPtr windowHandle, Guid Device)
        {
            try
            {
                // Builds the filter that registers the window for the device-interface class given
                // by Device.
                SetupAPIDriver.DevBroadcastDeviceinterface _devBroadcastDeviceInterface = new SetupAPIDriver.DevBroadcastDeviceinterface()
                {
                    DeviceType = 5,
                    Reserved = 0,
                    ClassGuid = Device,
                    Name = 0
                };
                // Size can only be measured after the structure exists, so it is set after
                // construction.
                _devBroadcastDeviceInterface.Size = Marshal.SizeOf(_devBroadcastDeviceInterface);

                // RegisterDeviceNotification takes a pointer, so the filter is copied into
                // unmanaged memory of exactly Size bytes.
                IntPtr _devBroadcastDeviceInterfaceBuffer = Marshal.AllocHGlobal(_devBroadcastDeviceInterface.Size);
                Marshal.StructureToPtr(_devBroadcastDeviceInterface, _devBroadcastDeviceInterfaceBuffer, true);

                // Flags of 0 register windowHandle as a window recipient. The returned handle
                // overwrites the value in _deviceNotificationHandle.
                _deviceNotificationHandle = RegisterDeviceNotification(windowHandle, _devBroadcastDeviceInterfaceBuffer, 0);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("DriverClassLibrary::RegisterUsbDeviceNotification", ex);
            }
        }

        /// <summary>
        /// To Check the device plug value on device list cache.
        /// </summary>
        /// <param name="DeviceName">Gets the device name.</param>
        /// <param name="strIconPath">Gets the device iocn path.</param>
        /// <returns>Returns true if device avalable. otherwise false.</returns>
        public bool CheckPnpDeviceList(ref string DeviceName, ref string strIconPath)
        {
            try
            {

                // Checks the cache in priority order: connected, then unsigned, then a nonzero
                // nodeStatus, then TRI_Modified. The first group with any entry wins, and the last
                // entry in that group is reported.
                var result = _uSBDeviceInfo.Where(x => x.IsConnected == true).ToList();
                if (result.Count > 0)
                {
                    // DeviceName is assigned before the GUID is parsed. If ClassGuid is not a
                    // valid GUID, the constructor throws and the method returns false with
                    // DeviceName already changed.
                    DeviceName = result.LastOrDefault().DeviceName;
                    // If the icon cannot be loaded, strIconPath is empty, but the method still
                    // returns true.
                    strIconPath = GetSystemIcon(new Guid(result.LastOrDefault().ClassGuid));
                    return true;
                }

                // Reached only when no entry is connected. For example, with unsigned entries A
                // then B, B is reported.
                result = _uSBDeviceInfo.Where(x => x.IsInstalledSigned == false).ToList();
                if (result.Count > 0)
                {
                    var _installSignDevice = _uSBDeviceInfo.Where(x => x.IsInstalledSigned == false).ToList();
                    DeviceName = _installSignDevice.LastOrDefault().DeviceName;
                    strIconPath = GetSystemIcon(new Guid(_installSignDevice.LastOrDefault().ClassGuid));
                    return true;
                    
                }

                // Reached only when every entry is disconnected and signed. Any nonzero nodeStatus
                // qualifies.
                result = _uSBDeviceInfo.Where(x => x.nodeStatus != 0).ToList();
                if (result.Count > 0)
                {
                    var _nodeStatusDevice = _uSBDeviceInfo.Where(x => x.nodeStatus != 0).ToList();
                    DeviceName = _nodeStatusDevice.LastOrDefault().DeviceName;
                    strIconPath = GetSystemIcon(new Guid(_nodeStatusDevice.LastOrDefault().ClassGuid));
                    return true;
                }

                // This is the last group checked, used only when none of the earlier groups
                // matched.
                result = _uSBDeviceInfo.Where(x => x.TRI_Modified == true).ToList();
                if (result.Count > 0)
                {
                    var _tri_ModifyDevice = _uSBDeviceInfo.Where(x => x.TRI_Modified == true).ToList();
                    DeviceName = _tri_ModifyDevice.LastOrDefault().DeviceName;
                    strIconPath = GetSystemIcon(new Guid(_tri_ModifyDevice.LastOrDefault().ClassGuid));
                    return true;
                }

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("DriverClassLibrary::CheckPnpDeviceList", ex);
            }
            // Returns false when no entry falls into any group, or when an exception is thrown,
            // including when the cache itself is null.
            return false;
        }

        #endregion
    }
}
