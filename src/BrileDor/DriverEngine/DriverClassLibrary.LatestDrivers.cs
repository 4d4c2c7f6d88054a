/*
 * Asks a remote driver service which scanned devices have newer drivers, and copies each answer
 * onto the matching scanned driver record. GetLatestDrivers sends each record's primary hardware
 * and compatible IDs as encrypted XML to a primary endpoint, and to a backup endpoint if that
 * fails. It then decrypts and deserializes the reply and fills the record's Available* fields,
 * using GetScanCompatId to pick an ID from the response rank. When a worker is passed, progress
 * goes out through RaiseScanProgressEvent at stages 2, 3 and 4, or -1 when the first post finds no
 * internet. Smaller helpers check file names, find a duplicate driver record, write XML into user
 * app data and re-enumerate the device tree.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Win32;
using System.IO;
using Microsoft.Win32.SafeHandles;
using BrileDor.Utility;
using BrileDor.Base;
using BrileDor.Settings;
using System.Xml;
using System.Collections.Concurrent;
using static BrileDor.Base.Constants;


namespace BrileDor.DriverEngine
{
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public partial class DriverClassLibrary
    {

        #region Properties..
        /// <summary>
        /// Plain pass-through to its backing field, with no validation or change notification on
        /// set; the same holds for InstallUntrustedDrivers.
        /// </summary>
        public bool InstallUntrustedConfirmed
        {
            get
            {
                return _installUntrustedConfirmed;
            }
            set
            {
                _installUntrustedConfirmed = value;
            }
        }

        public bool InstallUntrustedDrivers
        {
            get
            {
                return _installUntrustedDrivers;
            }
            set
            {
                _installUntrustedDrivers = value;
            }
        }

        #endregion

        public bool IsValidFileName(String expression)
        {
            // The character class matches any single character other than ASCII letters, digits,
            // underscore, dot, '#', '$', hyphen or space.
            String strRegex = @"[^A-Za-z0-9_.#$\- ]";
            // Returns true when no disallowed character occurs. For example, "my driver-1.inf"
            // passes and "a/b.inf" fails on '/'. An empty string passes because nothing can match,
            // while a null expression makes Regex.IsMatch throw.
            return !System.Text.RegularExpressions.Regex.IsMatch(expression, strRegex, System.Text.RegularExpressions.RegexOptions.CultureInvariant);
        }


        /// <summary>
        /// Returns the DriverId of the first record in listB that equals obj on primary hardware
        /// ID, primary compatible ID and bEnumNone, and whose HardwareIds and CompatibleIds equal
        /// obj's position by position, ignoring case; returns -1 if there is none.
        /// </summary>
        int FindMatchingDriverId(List<BrileDor.DriverEngine.Helper.DriverInformation> listB, BrileDor.DriverEngine.Helper.DriverInformation obj)
        {

            var drivers = listB.Where(x => x.PrimaryHWCompatId == obj.PrimaryHWCompatId &&
             x.PrimaryHardwareId == obj.PrimaryHardwareId && x.bEnumNone == obj.bEnumNone);

            if (drivers.Count() > 0)
            {
                foreach (var driver in drivers)
                {
                    bool isDriverAlreadyAdded = true;

                    // The loop bound is the candidate's list length, so only that many leading
                    // entries of obj are compared, and extra trailing entries in obj do not
                    // prevent a match.
                    for (int i = 0; i < driver.HardwareIds.Count; i++)
                    {
                        if (string.Compare(driver.HardwareIds[i], obj.HardwareIds[i], true) != 0)
                        {
                            isDriverAlreadyAdded = false;
                            break;
                        }
                    }

                    if (isDriverAlreadyAdded)
                    {
                        for (int i = 0; i < driver.CompatibleIds.Count; i++)
                        {
                            if (string.Compare(driver.CompatibleIds[i], obj.CompatibleIds[i], true) != 0)
                            {
                                isDriverAlreadyAdded = false;
                                break;
                            }
                        }

                        if (isDriverAlreadyAdded)
                        {
                            return driver.DriverId;
                        }
                    }

                }
            }

            return -1;

        }

        /// <summary>
        /// Returns the final service code. On success with a reply, the records in drivers that
        /// match a response entry are updated in place; records with no match are left unchanged.
        /// </summary>
        ServiceReturnCode GetLatestDrivers(ref List<BrileDor.DriverEngine.Helper.DriverInformation> drivers,
            ref BackgroundWorker workerThread)
        {
            ServiceReturnCode rtnCode = ServiceReturnCode.Error;
            GlobalObjects.AppLogger.WriteLogVerbose("GetLatestDrivers Enter", new object[] { });
            try
            {

                string source = GlobalObjects.GetUTMSource();
                SystemDrivers driverList = new SystemDrivers();
                // The target is "Win" followed by the helper's OS version value.
                driverList.target = "Win" + oDriverHelper.GetTargetOSVersion;
                driverList.source = source;
                driverList.productID = 103;
                // Only the primary hardware ID and primary compatible ID of each record are sent,
                // one Driver entry per record, in list order.
                driverList.Drivers = drivers.Select(x => new Driver()
                {
                    HardWareId = x.PrimaryHardwareId,
                    CompatId = x.PrimaryHWCompatId,
                }).ToList();


                GlobalObjects.AppLogger.WriteLogVerbose("Required Drivers Target:{0}, Count{1}",
                    new object[] { driverList.target, driverList.Drivers.Count });

                string driversData = Helper.InfFileParser.XmlSerialize<SystemDrivers>(driverList);
                GlobalObjects.AppLogger.WriteLogVerbose("Data is about to encrypt", new object[] { });
                // The serialized XML is encrypted before posting, and the reply payload is
                // decrypted later with the same helper.
                string encryptedContent = GlobalObjects.CryptographyHelper.EncryptText(driversData);

                GlobalObjects.AppLogger.WriteLogVerbose("data encrypted", new object[] { });

                if (workerThread != null)
                {
                    RaiseScanProgressEvent(0, drivers.Count(), "", 2);
                }

                // The endpoint is the configured "getDriverV2" value with "GetCommonDrivers"
                // appended directly, so the configured value must already end with the path
                // separator.
                string postDriversApi = GlobalObjects.GetKeyFromConfig<string>("getDriverV2") + "GetCommonDrivers";

                DriversModel driversModel = new DriversModel() { Drivers = encryptedContent };

                NetHelper nHelper = new NetHelper();
                GlobalObjects.AppLogger.WriteLogVerbose("Drivers posting 1st try", new object[] { });
                DriversModel driversModelResponse = nHelper.PostDataToWeb<DriversModel, DriversModel>(postDriversApi, driversModel, out rtnCode);
                GlobalObjects.AppLogger.WriteLogVerbose("Drivers posting 1st completed", new object[] { });
                // The NO_INTERNET registry flag reflects only the first attempt; the backup
                // attempt below does not update it.
                if (rtnCode == ServiceReturnCode.NoInternet)
                {
                    GlobalObjects.SetCommonRegValue<int>(ConfigConstants.NO_INTERNET, 1, Microsoft.Win32.RegistryValueKind.DWord);
                    if (workerThread != null)
                    {
                        RaiseScanProgressEvent(0, drivers.Count(), "", -1);
                    }
                }
                else
                    GlobalObjects.SetCommonRegValue<int>(ConfigConstants.NO_INTERNET, 0, Microsoft.Win32.RegistryValueKind.DWord);

                // The backup service is tried on Error or NoInternet, and only when the backup
                // key is set. The second call overwrites both the response and rtnCode.
                if ((rtnCode == ServiceReturnCode.Error || rtnCode == ServiceReturnCode.NoInternet)
                    && GlobalObjects.GetKeyFromConfig<string>("getBackupDriverV2") != null)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("Getting Backup Drivers URL", new object[] { });
                    postDriversApi = GlobalObjects.GetKeyFromConfig<string>("getBackupDriverV2") + "GetCommonDrivers"; ;

                    GlobalObjects.AppLogger.WriteLogVerbose("Backup Drivers posting 2nd try", new object[] { });
                    driversModelResponse = nHelper.PostDataToWeb<DriversModel, DriversModel>(postDriversApi, driversModel, out rtnCode);
                    GlobalObjects.AppLogger.WriteLogVerbose("Backup Drivers posting 2nd completed", new object[] { });
                }


                if (workerThread != null)
                {
                    RaiseScanProgressEvent(0, drivers.Count(), "", 3);
                }

                ScanStatus scanStatus = GlobalObjects.GENERAL_SETTINGS.GetLastScanStaus();

                // If the last scan found no missing drivers and was updated within 48 hours (UTC),
                // the reply is discarded. For example, an update 30 hours ago passes the check,
                // rtnCode becomes Success and no record receives Available* values.
                if (scanStatus != null && scanStatus.OldMissingDrivers == 0
                    && scanStatus.UpdateDate.HasValue && scanStatus.UpdateDate.Value != DateTime.MinValue
                        && (DateTime.UtcNow - scanStatus.UpdateDate.Value).TotalHours <= 48)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("Cached scan results are used", new object[] { });
                    rtnCode = ServiceReturnCode.Success;
                    driversModelResponse.Drivers = null;
                }


                if (rtnCode == ServiceReturnCode.Success && driversModelResponse.Drivers != null)
                {
                    string Output = driversModelResponse.Drivers;

                    // An empty payload counts as success with nothing to update.
                    if (string.IsNullOrEmpty(Output))
                        rtnCode = ServiceReturnCode.Success;
                    else if (Output.Contains("Error returning results from QryDriverUpdate"))
                    {
                        rtnCode = ServiceReturnCode.Error;
                        GlobalObjects.AppLogger.WriteLogVerbose("Error returning results from QryDriverUpdate {0}", new object[] { Output });
                    }
                    else if (!string.IsNullOrEmpty(Output.ToString()))
                    {

                        // Surrounding double quotes are stripped so that only the encrypted text
                        // reaches DecryptText.
                        Output = Output.Trim(new char[] { '\"' });
                        Output = GlobalObjects.CryptographyHelper.DecryptText(Output);


                        GlobalObjects.AppLogger.WriteLogVerbose("Serailzing response", new object[] { });
                        XmlDocument newDoc = new XmlDocument();
                        // Malformed decrypted XML makes LoadXml throw, which the catch below turns
                        // into an Error result.
                        newDoc.LoadXml(Output);

                        // The decrypted root element is wrapped under a "di" element, the root
                        // SystemDriverResponse is read from.
                        XmlDocument xdoc2 = new XmlDocument();
                        xdoc2.LoadXml("<di></di>");
                        xdoc2.DocumentElement.AppendChild(xdoc2.ImportNode(newDoc.DocumentElement, true));

                        SystemDriverResponse serializedObject = Helper.InfFileParser.XmlUpdateDeSerialize<SystemDriverResponse>(xdoc2.InnerXml);

                        GlobalObjects.AppLogger.WriteLogVerbose("Serailzing response Completed Drivers count: {0} ", new object[] { serializedObject.DriversRes.Count });

                        BrileDor.DriverEngine.Helper.DriverInformation worker = null;

                        foreach (DriversResponse resDriver in serializedObject.DriversRes)
                        {
                            // A response entry goes to the first record whose primary hardware ID
                            // equals hwid and whose CompatibleIds contains CompatId, compared
                            // case-sensitively. Unmatched entries are ignored, and a later entry
                            // matching the same record overwrites the earlier values.
                            worker = drivers.FirstOrDefault(driver => driver.PrimaryHardwareId == resDriver.hwid
                              && driver.CompatibleIds.FirstOrDefault( comp=> comp.Equals(resDriver.CompatId))!=null );
                            
                            if (worker != null)
                            {
                                // Convert.ToDateTime uses the current culture; an unparsable date
                                // throws, ending the loop with an Error result and leaving earlier
                                // records already updated.
                                worker.AvailableDate = Convert.ToDateTime(resDriver.DrvDate);
                                worker.AvailableVersion = oDriverHelper.FormatVersionString(resDriver.Version, false);
                                worker.AvailablePublisher = resDriver.Provider;
                                worker.AvailableInf = resDriver.inf;
                                worker.AvailableCatFile = resDriver.CatalogFile;
                                worker.AvailableRank = resDriver.rank;
                                worker.AvailableHardwareId = GetScanCompatId(resDriver.rank, worker);
                                worker.Url = resDriver.url;
                                worker.Md5 = resDriver.md5;
                                // The difference is positive when the server's driver date is
                                // later than the installed date.
                                worker.AgeDifference = worker.AvailableDate - worker.InstalledDate;
                                // Every matched record is flagged as outdated regardless of the
                                // computed age difference.
                                worker.IsOutdated = true;
                                worker.bTrustedPublisher = resDriver.trustPub;
                            }
                        }


                        GlobalObjects.AppLogger.WriteLogVerbose("Decryption completed", new object[] { });
                    }

                }

                if (workerThread != null)
                {
                    RaiseScanProgressEvent(0, drivers.Count(), "", 4);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including ones from GetScanCompatId or deserialization, is logged
                // and reported as Error rather than thrown to the caller.
                GlobalObjects.AppLogger.LogException("GetLatestDrivers", ex);
                rtnCode = ServiceReturnCode.Error;
            }
            GlobalObjects.AppLogger.WriteLogVerbose("GetLatestDrivers response: {0},", new object[] { rtnCode });
            return rtnCode;
        }

        void CreateXMLfile(string xmlContent, string xmlFileName)
        {
            try
            {
                // The given name is resolved under the user's application data folder.
                xmlFileName = Path.Combine(GlobalObjects.GetUserAppData(), xmlFileName);

                // The existing file is deleted first so that AppendAllText writes only the new
                // content instead of adding to old content.
                if (File.Exists(xmlFileName))
                    File.Delete(xmlFileName);

                File.AppendAllText(xmlFileName, xmlContent);

            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so callers cannot tell whether the file was
                // written.
                GlobalObjects.AppLogger.LogException("CreateXMLfile", ex);
            }
        }
        private void Reinumerate_Device()
        {
            GlobalObjects.AppLogger.WriteLogVerbose("Reinumerate_Device Enter", new object[] { });
            try
            {
                int deviceInstanceHandle = 0;

                // A null device ID with the normal flag locates the root node of the device tree.
                int ret_getDevInstanceFromDevId = SetupAPIDriver.CM_Locate_DevNode(ref deviceInstanceHandle, null,
                                                          (int)SetupAPIDriver.CM_LOCATE_DEVNODE_FLAGS.CM_LOCATE_DEVNODE_NORMAL);
                // On failure the method returns early, so the completion log line is skipped.
                if (ret_getDevInstanceFromDevId != (int)SetupAPIDriver.CR_RESULTS.CR_SUCCESS)
                    return;

                // Re-enumerating from the root asks Plug and Play to rescan the whole device tree.
                SetupAPIDriver.CM_Reenumerate_DevNode(deviceInstanceHandle, 0);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Reinumerate_Device", ex);
            }
            GlobalObjects.AppLogger.WriteLogVerbose("Reinumerate_Device Completed", new object[] { });
        }

        /// <summary>
        /// Only the last four characters of the trimmed rank are parsed; a rank shorter than four
        /// characters makes Substring throw.
        /// </summary>
        private string GetScanCompatId(string rank, BrileDor.DriverEngine.Helper.DriverInformation drv)
        {
            int value=0;
            string trimmedRank = rank.Trim();
            if( int.TryParse(trimmedRank.Substring(trimmedRank.Length-4), out value))
            {
                // Below 2000, value modulo 1000 indexes HardwareIds; for example, "1002" gives
                // HardwareIds[2]. From 2000 up it indexes CompatibleIds, so "2001" gives
                // CompatibleIds[1].
                if (value < 2000)
                {
                    value %= 1000;
                    if (drv == null || drv.HardwareIds == null)
                        return null;
                    return drv.HardwareIds[value];
                }
                value %= 1000;
                if (drv == null || drv.CompatibleIds == null)
                    return null;
                return drv.CompatibleIds[value];
            }
            // A non-numeric tail falls back to the first hardware ID.
            if (drv == null || drv.HardwareIds == null)
                return null;
            return drv.HardwareIds[0];

        }
    }
}
