/*
 * Installs driver packages for Plug and Play devices through SetupAPI, writes diagnostic details
 * about a driver package to an error log, posts the install log to a web service, and reads a
 * device's current driver details from SetupAPI and the registry. UpdateDriver works on a device
 * information set that its caller opens and owns. GetDriverInformation opens its own set and frees
 * it before returning. All the methods report through GlobalObjects.AppLogger, and the two public
 * ones read their settings through GlobalObjects.GetKeyFromConfig. The public methods catch and
 * log their exceptions instead of rethrowing them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Text;
using System.Windows.Threading;
using BrileDor.Base;
using BrileDor.DriverEngine.Helper;
using BrileDor.Utility;

namespace BrileDor.DriverEngine
{
    public partial class DriverClassLibrary
    {
        #region public methods
        #region update-driver

        /// <summary>
        /// Installs the INF at infPath for devices matching hardwareID in the caller's
        /// hDeviceInfoSet. It tries UpdateDriverForPlugAndPlayDevices first. Only when that call
        /// does not return 1 does it fall back to a driver-package install. The status starts at 1
        /// and drops to 0 only when the fallback returns a nonzero value.
        /// </summary>
        private int UpdateDriver(IntPtr hDeviceInfoSet, string infPath, string hardwareID, ref bool rebootRequired, bool forcedUpgrade, bool installFromWU)
        {
            bool flag = false;
            int num = 0x1;
            if (File.Exists(infPath))
            {
                // Forced install is always set. installFromWU ORs the 0x4 bit into the same flags
                // word.
                int installFlags = SetupAPIDriver.INSTALLFLAG_FORCE;
                if (installFromWU)
                {
                    installFlags |= 0x4;
                }

                GlobalObjects.AppLogger.WriteLogVerbose("Updating driver- forcedDriverUpgrade: '{0}' using SetupAPIDriver.UpdateDriverForPlugAndPlayDevices and filePath : {1}", hardwareID, infPath);
                // The native result is converted to an int, and 1 counts as success. The reboot
                // flag comes back through flag by reference.
                int returnValue = Convert.ToInt32(SetupAPIDriver.UpdateDriverForPlugAndPlayDevices(hDeviceInfoSet, hardwareID,
                                                 infPath, installFlags, ref flag));
                GlobalObjects.AppLogger.WriteLogVerbose("SetupAPIDriver.UpdateDriverForPlugAndPlayDevices returned: {0}", returnValue);
                if (returnValue != 1)
                {
                    // The flags word is reused for the fallback and replaced outright with
                    // DEVICE_DISBALE_ERROR_CODE, so the bits set for the first attempt do not
                    // carry over.
                    installFlags = DEVICE_DISBALE_ERROR_CODE;
                    // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one, so this picks
                    // the package-install entry point that matches the process bitness.
                    if (IntPtr.Size == 4)
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose("Updating driver using SetupAPIDriver.DriverPackageInstall32 and file path : {0}", infPath);
                        returnValue = SetupAPIDriver.DriverPackageInstall32(infPath, installFlags, IntPtr.Zero, out flag);
                        GlobalObjects.AppLogger.WriteLogVerbose("SetupAPIDriver.DriverPackageInstall32 returned: {0}", returnValue);
                    }
                    else
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose("Updating driver using SetupAPIDriver.DriverPackageInstall64 and file path : {0}", infPath);
                        returnValue = SetupAPIDriver.DriverPackageInstall64(infPath, installFlags, IntPtr.Zero, out flag);
                        GlobalObjects.AppLogger.WriteLogVerbose("SetupAPIDriver.DriverPackageInstall64 returned: {0}", returnValue);
                    }
                    // For the package install, 0 is success, unlike the first call where 1 is
                    // success. Any other value makes the method report 0.
                    if (returnValue != 0)
                    {
                        num = 0x0;
                    }
                }
            }
            // flag holds whatever the last native call that ran wrote into it, or false if neither
            // call ran.
            rebootRequired = flag;
            GlobalObjects.AppLogger.WriteLogVerbose("UpdateDriver( returning status={0}, rebootRequired={1} )", num.ToString(), rebootRequired.ToString());
            return num;
        }

        /// <summary>
        /// Appends one block of diagnostics about a driver package to the driver error log. The
        /// block holds the caller's details, the first INF line that mentions the hardware ID, and
        /// signer data from SetupVerifyInfFile. Any exception, such as an unreadable file, is
        /// logged and swallowed, and then nothing is written for this call.
        /// </summary>
        private void LogDriverInstallError(string driverPackageFullPath, string logFileDirectory, string driverDateAndVersion,string driverInformation, string hardwareId)
        {
            try
            {
                string textToWrite = "";
                // The leading pair of line breaks separates this block from entries already in the
                // log.
                textToWrite = "\r\n\r\nDriver Version Specified: " + driverDateAndVersion + "\r\n";
                textToWrite += "Driver Folder Path: " + logFileDirectory + "\r\n";
                textToWrite += "Signer Info: " + driverInformation + "\r\n";
                textToWrite += "Driver File Path: " + driverPackageFullPath + "\r\n";
                textToWrite += "Hardware Id: " + hardwareId + "\r\n"; 

                using (var fileStream = File.Open(driverPackageFullPath, FileMode.Open, FileAccess.Read))
                using (var bufferedStream = new BufferedStream(fileStream))
                using (var streamReader = new StreamReader(bufferedStream))
                {
                    string signerLine;

                    // The empty-bodied loop does its search in its condition. It reads lines until
                    // one contains hardwareId, ignoring case, or until the end of the file. For
                    // example, with hardwareId "Root\Xyz", the line "%Dev% = Inst, ROOT\XYZ" stops
                    // the loop. A null hardwareId throws here once a line has been read, and the
                    // catch handles it.
                    while ((signerLine = streamReader.ReadLine()) != null && !signerLine.TrimStart().ToLowerInvariant().Contains(hardwareId.ToLowerInvariant())) { }

                    // signerLine is null only when the scan reached the end of the file without a
                    // match. In that case only a spacer line is added.
                    if (signerLine != null)
                    {
                        textToWrite += "\r\n";
                        textToWrite += "Signer Line: " + signerLine + "\r\n";
                    }
                    else
                    {
                        textToWrite += "\r\n";
                    }
                }

                // Each structure's cbSize must be set to its own marshalled size before the call,
                // because SetupAPI uses it to check which layout it was given.
                SetupAPIDriver.SP_ALTPLATFORM_INFO_V2 altPlatformInfo = new SetupAPIDriver.SP_ALTPLATFORM_INFO_V2();
                altPlatformInfo.cbSize = Marshal.SizeOf(altPlatformInfo);

                SetupAPIDriver.SP_INF_SIGNER_INFO signerInfo = new SetupAPIDriver.SP_INF_SIGNER_INFO();
                signerInfo.cbSize = Marshal.SizeOf(signerInfo);

                // The signer fields are read only when verification returns true. Otherwise the
                // block gets just a spacer line. The OS version is recorded as major.minor, for
                // example "10.0".
                if (SetupAPIDriver.SetupVerifyInfFile(driverPackageFullPath, ref altPlatformInfo, ref signerInfo))
                {
                    textToWrite += "\r\n";
                    textToWrite += "Digital Signer: " + signerInfo.DigitalSigner + "\r\n";
                    textToWrite += "Digital Signer Version: " + signerInfo.DigitalSignerVersion + "\r\n";
                    textToWrite += "OS Version: " + Environment.OSVersion.Version.Major.ToString() + "." + Environment.OSVersion.Version.Minor.ToString() + "\r\n";
                }
                else
                {
                    textToWrite += "\r\n";
                }

                // The whole block goes to the log in one write, at the path from
                // GetDriverErrorLogPath.
                GlobalObjects.AppLogger.WriteToFile(textToWrite, GlobalObjects.GetDriverErrorLogPath(), true);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Ngayao", ex);
            }
        }

        #endregion update-driver

        /// <summary>
        /// Posts the install log file to the DeviceLog/PostDevice endpoint and logs the code the
        /// service returns. The endpoint is appended to the ApiUrl config value as plain text, so
        /// ApiUrl must already end with a path separator. Failures in the config lookup or in the
        /// post are logged and not rethrown.
        /// </summary>
        public void UploadDriverLogs()
        {
            try
            {
                GlobalObjects.AppLogger.WriteLogVerbose("Uploading Driver logs :");
                String serviceUrl = GlobalObjects.GetKeyFromConfig<String>("ApiUrl") + "DeviceLog/PostDevice";
                NetHelper helper = new NetHelper();
                ServiceReturnCode code;
                DriversModel driversModel = helper.PostFileToWeb<DriversModel>(serviceUrl, GlobalObjects.GetInstallLogPath(), out code);
                // driversModel.Drivers is read only when code is Success. Any other code logs an
                // empty string in its place.
                GlobalObjects.AppLogger.WriteLogVerbose("Web Service returned value : {0}, with content {1} ", code.ToString(), 
                    code == ServiceReturnCode.Success?driversModel.Drivers:"");
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error occurred in serivice", ex);
            }
        }

        #endregion public methods

        /// <summary><br/>
        /// Get the information about the given driver for matching device<br/>
        /// </summary>
        /// <param name="strGUID"><br/>
        /// Key to device</param>
        /// <param name="order"><br/>
        /// Index to the device</param>
        /// <param name="connect"><br/>
        /// True if the driver is connected, false if the driver is disconnected.</param>
        /// <returns><br/>
        /// The information about the driver, or null if the device information set could not be retrieved.</returns>
        public DriverInformation GetDriverInformation(string strGUID, int order, bool connect)
        {
            // Reads the device at a given index in a SetupAPI device set. It fills a
            // DriverInformation with the device's name, hardware and compatible IDs, and installed
            // driver's INF, section, date, version and publisher. Values come from walking the
            // compatible drivers and from the driver's Control\Class registry key, with a
            // registry-only path when no driver qualifies. It returns null only when the device
            // set cannot be opened. Any later exception is logged, and the partly filled object is
            // returned.
            GlobalObjects.AppLogger.WriteLogVerbose("GetDriverInformation(... ENTER");
            GlobalObjects.AppLogger.WriteLogVerbose("GetDriverInformation( GUID: '{0}', order: '{1}'", strGUID, order.ToString());
            DriverInformation driverInformation = new DriverInformation();

            driverInformation.ClassGUID = strGUID;
            driverInformation.IsConnected = connect;

            IntPtr hDeviceInfoSet = IntPtr.Zero;
            try
            {
                // An IsPresent value of 0 narrows the set to devices present now in the current
                // hardware profile. Any other value keeps only DIGCF_ALLCLASSES.
                int IsPresentOn = GlobalObjects.GetKeyFromConfig<Int32>("IsPresent");
                SetupAPIDriver.ClassDevsFlags devFlags = SetupAPIDriver.ClassDevsFlags.DIGCF_ALLCLASSES;
                if (IsPresentOn == 0)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("Including IsPresent check");
                    devFlags = devFlags | SetupAPIDriver.ClassDevsFlags.DIGCF_PRESENT | SetupAPIDriver.ClassDevsFlags.DIGCF_PROFILE;
                }
                // A strGUID that is not a valid GUID string throws here. The catch then returns an
                // object holding only ClassGUID and IsConnected.
                Guid guid = new Guid(strGUID);
                hDeviceInfoSet = SetupAPIDriver.SetupDiGetClassDevs(ref guid, IntPtr.Zero, IntPtr.Zero, devFlags);
                // -1 is INVALID_HANDLE_VALUE, SetupAPI's failure result. The finally block skips
                // destroying that value.
                if (hDeviceInfoSet.ToInt64() == -1L)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("Setup api returned: -1");
                    return null;
                }

                SetupAPIDriver.SP_DEVINFO_DATA spDevInfoData = new SetupAPIDriver.SP_DEVINFO_DATA();
                // cbSize must hold the structure's marshalled size before SetupAPI will fill the
                // structure.
                spDevInfoData.cbSize = (uint)Marshal.SizeOf(spDevInfoData);

                SetupAPIDriver.SP_ALTPLATFORM_INFO_V2 altPlatformInfo = new SetupAPIDriver.SP_ALTPLATFORM_INFO_V2();
                altPlatformInfo.cbSize = Marshal.SizeOf(altPlatformInfo);

                SetupAPIDriver.SP_INF_SIGNER_INFO signerInfo = new SetupAPIDriver.SP_INF_SIGNER_INFO();
                signerInfo.cbSize = Marshal.SizeOf(signerInfo);


                // order is a zero-based index into the set. For an index past the last device, the
                // result is not 1, and the method returns an object without any device data.
                IntPtr enuDevInfo = SetupAPIDriver.SetupDiEnumDeviceInfo(hDeviceInfoSet, order, ref spDevInfoData);

                if (enuDevInfo.ToInt32() == 1)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("Found matching device");
                    String friendlyName = GetDeviceRegistryProperty(hDeviceInfoSet, ref spDevInfoData, SetupAPIDriver.RegPropertyType.SPDRP_FRIENDLYNAME);
                    String deviceDescription = GetDeviceRegistryProperty(hDeviceInfoSet, ref spDevInfoData, SetupAPIDriver.RegPropertyType.SPDRP_DEVICEDESC);

                    // When the friendly name comes back empty, the device description is used
                    // instead, so DriverName still gets a label.
                    if (friendlyName == String.Empty)
                    {
                        friendlyName = deviceDescription;
                    }
                    GlobalObjects.AppLogger.WriteLogVerbose("GetDriverInformation( FriendlyName: '{0}'", friendlyName);
                    // driverKey names the device's subkey under Control\Class, and every registry
                    // read about the installed driver below is built from it.
                    String driverKey = GetDeviceRegistryProperty(hDeviceInfoSet, ref spDevInfoData, SetupAPIDriver.RegPropertyType.SPDRP_DRIVER);
                    GlobalObjects.AppLogger.WriteLogVerbose("GetDriverInformation( driverKey: '{0}'", driverKey);
                    // Builds the compatible-driver list on the device so that
                    // SetupDiEnumDriverInfo can walk it. If building fails, control goes straight
                    // to the hardware-ID and compatible-ID fallbacks.
                    if (SetupAPIDriver.SetupDiBuildDriverInfoList(hDeviceInfoSet, ref spDevInfoData, (Int32)SetupAPIDriver.SPDIT_COMPATDRIVER))
                    {
                        SetupAPIDriver.SP_DRVINFO_DATA driverInfoData = new SetupAPIDriver.SP_DRVINFO_DATA();
                        driverInfoData.cbSize = Marshal.SizeOf(driverInfoData);
                        bool found = false;
                        int maxDevIdCharLength = 256;
                        int requiredSize=0;
                        StringBuilder devId = new StringBuilder(maxDevIdCharLength);
                        // The instance ID is read into a 256-character buffer and becomes
                        // InstallId. It also names the device's key under Enum, which the lines
                        // below read from.
                        SetupAPIDriver.SetupDiGetDeviceInstanceId(hDeviceInfoSet, ref spDevInfoData, devId,maxDevIdCharLength, out requiredSize);
                        driverInformation.InstallId = devId.ToString();
                        string devPath = System.IO.Path.Combine(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Enum", driverInformation.InstallId);
                        // HardwareID and CompatibleIDs are multi-string values that come back as
                        // string[]. Each one is read once to test that it exists and again to copy
                        // it.
                        if(Microsoft.Win32.Registry.GetValue(devPath, "HardwareID", null) != null)
                        {
                            driverInformation.HardwareIds.AddRange((string[])Microsoft.Win32.Registry.GetValue(devPath, "HardwareID", null));
                        }
                        if (Microsoft.Win32.Registry.GetValue(devPath, "CompatibleIDs", null) != null)
                        {
                            driverInformation.CompatibleIds.AddRange((string[])Microsoft.Win32.Registry.GetValue(devPath, "CompatibleIDs", null));
                        }

                        // Walks the compatible drivers by index 0, 1, 2 and so on until
                        // SetupDiEnumDriverInfo returns false. The loop has no break, so each
                        // qualifying driver overwrites the Installed fields, and the last
                        // qualifying one in enumeration order decides their final values.
                        for (Int32 driverIndex = 0; SetupAPIDriver.SetupDiEnumDriverInfo(hDeviceInfoSet, ref spDevInfoData,
                                                                            SetupAPIDriver.SPDIT_COMPATDRIVER, driverIndex,
                                                                            ref driverInfoData); driverIndex++)
                        {
                            IntPtr reqBufferSize = new System.IntPtr(0);

                            SetupAPIDriver.SP_DRVINFO_DETAIL_DATA driverInfoDetail = new SetupAPIDriver.SP_DRVINFO_DETAIL_DATA();
                            driverInfoDetail.cbSize = Marshal.SizeOf(driverInfoDetail);
                            SetupAPIDriver.SP_DRVINFO_DETAIL_DATA_XP driverInfoDetailXP = new SetupAPIDriver.SP_DRVINFO_DETAIL_DATA_XP();
                            driverInfoDetailXP.cbSize = Marshal.SizeOf(driverInfoDetailXP);
                            String driverDescription = string.Empty;
                            String infFilePath = string.Empty;
                            String infSection = string.Empty;

                            // The return value is not checked. An empty InfFileName is taken as
                            // the sign that this layout did not work, and the XP layout is then
                            // tried for the same driver.
                            SetupAPIDriver.SetupDiGetDriverInfoDetail(hDeviceInfoSet, ref spDevInfoData, ref driverInfoData,
                                                                       ref driverInfoDetail, driverInfoDetail.cbSize, ref reqBufferSize);
                            driverDescription = driverInfoDetail.DrvDescription;
                            infFilePath = driverInfoDetail.InfFileName;
                            infSection = driverInfoDetail.SectionName;
                            if (infFilePath == string.Empty)
                            {
                                SetupAPIDriver.SetupDiGetDriverInfoDetailXP(hDeviceInfoSet, ref spDevInfoData, ref driverInfoData,
                                                                            ref driverInfoDetailXP, driverInfoDetailXP.cbSize, ref reqBufferSize);

                                driverDescription = driverInfoDetailXP.DrvDescription;
                                infFilePath = driverInfoDetailXP.InfFileName;
                                infSection = driverInfoDetailXP.SectionName;
                            }
                            string currDriverDescription = driverDescription;

                            // For example, driverKey "X\0002" gives
                            // HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Class\X\0002,
                            // the key that the reads below use.
                            string driverClassesPath = System.IO.Path.Combine(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Class", driverKey); 
                            driverInformation.DriverKey = driverKey;

                            // For a disconnected device, the installed section is taken from the
                            // class key before any matching, so it is set even when no driver
                            // qualifies.
                            if (!driverInformation.IsConnected)
                            {
                                object infObj = Microsoft.Win32.Registry.GetValue(driverClassesPath, "InfSectionInstalled", null);
                                if (infObj != null)
                                {
                                    driverInformation.InstalledInfSection = infObj.ToString();
                                }
                            }

                            // Both descriptions are trimmed and lower-cased so the comparison
                            // below ignores case and surrounding spaces. Repeating this on later
                            // passes leaves deviceDescription unchanged.
                            deviceDescription = deviceDescription.Trim(); deviceDescription = deviceDescription.ToLower();
                            currDriverDescription = currDriverDescription.Trim();
                            currDriverDescription = currDriverDescription.ToLower();
                            // The driver at index 0 always qualifies. A later driver qualifies
                            // only when its normalized description equals the device's. For
                            // example, with device "USB Hub", a driver described " usb hub " at
                            // index 2 qualifies, while one described "Generic Hub" does not.
                            bool flag = true;
                            if (driverIndex > 0 && (deviceDescription != currDriverDescription))
                            {
                                flag = false;
                            }


                            // A qualifying driver must also have an INF file that exists on disk.
                            // Otherwise this pass sets nothing.
                            if (flag && File.Exists(infFilePath))
                            {
                                string infPath = (String)Microsoft.Win32.Registry.GetValue(driverClassesPath, "InfPath", null);
                                if (infPath != null)
                                {
                                    string installedDriverInf = infPath.ToString();
                                    // When the candidate's INF file name differs, ignoring case,
                                    // from the InfPath registered for the device, the registered
                                    // INF in the oDriverHelper.GetDirectoryPath(17) directory is
                                    // reported instead. For example, candidate "a.inf" with
                                    // InfPath "b.inf" yields that directory joined with "b.inf".
                                    if (string.Compare(System.IO.Path.GetFileName(infFilePath), installedDriverInf, true) != 0)
                                        infFilePath = System.IO.Path.Combine(oDriverHelper.GetDirectoryPath(17), installedDriverInf);
                                }

                                string installedDriverVersion = string.Empty;
                                object verValue = Microsoft.Win32.Registry.GetValue(driverClassesPath, "DriverDateData", null);
                                DateTime installedDate;
                                if (verValue != null)
                                {
                                    // DriverDateData is a binary FILETIME, read as a UTC date; a
                                    // text value is read with an M/d/yyyy short-date pattern, and
                                    // one that cannot be parsed throws, so the catch below then
                                    // returns the partly filled object.
                                    installedDate = verValue is byte[] ? DateTime.FromFileTimeUtc(BitConverter.ToInt64((byte[])verValue, 0)) : Convert.ToDateTime(verValue, new System.Globalization.DateTimeFormatInfo { ShortDatePattern = @"M/d/yyyy" });
                                }
                                else
                                {
                                    // Without DriverDateData, the date is parsed from the INF at
                                    // infFilePath, which by this point may be the registered INF
                                    // chosen above.
                                    installedDate = InfFileParser.GetInfDateVer(infFilePath, ref installedDriverVersion);
                                }
                                string installedVersion = string.Empty;
                                // The registry DriverVersion string is preferred. When it is
                                // absent, the version is derived from the enumerated driver's data
                                // through oDriverHelper.GetVersion.
                                object installedVer = Microsoft.Win32.Registry.GetValue(driverClassesPath, "DriverVersion", null);
                                if (installedVer != null)
                                {
                                    installedVersion = installedVer.ToString();
                                }
                                else
                                {
                                    installedVersion = (oDriverHelper.GetVersion(driverInfoData.DriverVersion)).ToString();
                                }

                                // The section here, and the publisher below, follow the same
                                // pattern: the class-key value comes first, and the enumerated
                                // driver's own detail or data fills in when the value is absent.
                                object installedInfSection = Microsoft.Win32.Registry.GetValue(driverClassesPath, "InfSectionInstalled", null);
                                if (installedInfSection != null)
                                {
                                    driverInformation.InstalledInfSection = installedInfSection.ToString();
                                }
                                else
                                {
                                    driverInformation.InstalledInfSection = infSection;
                                }

                                driverInformation.InstalledDate = installedDate;
                                driverInformation.InstalledVersion = installedVersion;

                                driverInformation.InstalledInf = infFilePath;

                                object installedPublisher = Microsoft.Win32.Registry.GetValue(driverClassesPath, "InstallerPublisher", null);
                                if (installedPublisher != null)
                                {
                                    driverInformation.InstalledPublisher = installedPublisher.ToString();
                                }
                                else
                                {
                                    driverInformation.InstalledPublisher = driverInfoData.ProviderName;
                                }


                                // Once any driver qualifies, found stays true, which stops the
                                // registry-only lookup from running.
                                found = true;
                            }

                        }

                        // This registry-only path reads the same class-key values directly. Each
                        // field stays at its prior value when its registry value is absent, except
                        // the version, which becomes an empty string. The date is parsed the same
                        // way as above, so unparsable text throws into the catch.
                        if (!found)
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose("Looking up driver with old structure");
                            GlobalObjects.AppLogger.WriteLogVerbose("Driver key {0}", driverKey);
                            String drvKey = System.IO.Path.Combine(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Class", driverKey);
                            object infPathObj = Microsoft.Win32.Registry.GetValue(drvKey, "InfPath", null);
                            if (infPathObj != null)
                            {
                                String infPath = infPathObj.ToString();
                                // InfPath holds only a file name, so it is joined to the same
                                // GetDirectoryPath(17) directory used above.
                                driverInformation.InstalledInf = System.IO.Path.Combine(oDriverHelper.GetDirectoryPath(17), infPath);
                            }
                            GlobalObjects.AppLogger.WriteLogVerbose("Found driverinfpath {0}", driverInformation.InstalledInf);

                            object installedDate = Microsoft.Win32.Registry.GetValue(drvKey, "DriverDateData", null);
                            if (installedDate != null)
                            {
                                DateTime idate = installedDate is byte[] ? DateTime.FromFileTimeUtc(BitConverter.ToInt64((byte[])installedDate, 0)) : Convert.ToDateTime(installedDate, new System.Globalization.DateTimeFormatInfo { ShortDatePattern = @"M/d/yyyy" });

                                driverInformation.InstalledDate = idate;
                            }

                            String driverVersion = string.Empty;
                            object installedVersion = Microsoft.Win32.Registry.GetValue(drvKey, "DriverVersion", null);
                            if (installedVersion != null)
                            {
                                driverVersion = installedVersion.ToString();
                            }
                            driverInformation.InstalledVersion = driverVersion;

                            Object installedInfSection = Microsoft.Win32.Registry.GetValue(drvKey, "InfSectionInstalled", null);
                            if (installedInfSection != null)
                            {
                                driverInformation.InstalledInfSection = installedInfSection.ToString();
                            }
                            Object publisher = Microsoft.Win32.Registry.GetValue(drvKey, "InstallerPublisher", null);
                            if (publisher != null)
                            {
                                driverInformation.InstalledPublisher = publisher.ToString();
                            }
                        }
                    }

                    // These fallbacks cover the case where the Enum key had no values or the
                    // driver list could not be built. GetDeviceRegistryProperty returns a single
                    // string, so each property is added as one list entry.
                    if (driverInformation.HardwareIds.Count == 0)
                    {
                        string hardwareIds = GetDeviceRegistryProperty(hDeviceInfoSet, ref spDevInfoData, SetupAPIDriver.RegPropertyType.SPDRP_HARDWAREID);
                        if (hardwareIds != string.Empty)
                            driverInformation.HardwareIds.Add(hardwareIds);
                    }
                    if (driverInformation.CompatibleIds.Count == 0)
                    {
                        string compIds = GetDeviceRegistryProperty(hDeviceInfoSet, ref spDevInfoData, SetupAPIDriver.RegPropertyType.SPDRP_COMPATIBLEIDS);
                        if (compIds != string.Empty)
                            driverInformation.CompatibleIds.Add(compIds);
                    }

                    // The name is set last, so an exception earlier in the method leaves
                    // DriverName unset in the returned object.
                    driverInformation.DriverName = friendlyName;


                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GetDriverInformation( catching..", ex);
            }
            finally
            {
                // Only a real handle is freed. Zero means the set was never opened, for example
                // because the GUID failed to parse, and -1 means opening it failed.
                if (hDeviceInfoSet != IntPtr.Zero && hDeviceInfoSet.ToInt64() != -1L)
                {
                    SetupAPIDriver.SetupDiDestroyDeviceInfoList(hDeviceInfoSet);
                }
            }
            GlobalObjects.AppLogger.WriteLogVerbose("GetDriverInformation( leaving..");
            // This return is reached both on normal completion and after a caught exception, so
            // callers may get a partly filled object.
            return driverInformation;
        }
    }
}
