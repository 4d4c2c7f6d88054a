/*
 * Creates, lists, restores and deletes registry backups that are kept as gzip files in the backup
 * store directory. A serialized list of RegBackupDetails entries serves as the catalogue. Taking a
 * backup exports two registry keys with reg.exe, joins the two exports into one .dat file with a
 * cmd copy, compresses that file to .gz, appends an entry and rewrites the list. Restoring first
 * exports the scan and activation keys to their own files, then extracts and imports the chosen
 * backup, then imports those saved keys again so their current values are kept. Uncompressed .dat
 * files in the store directory are removed after each take or restore, and reading the list drops
 * entries whose .gz file is gone.
 */
namespace BrileDor.Base
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using BrileDor.Utility;

    /// <summary>
    /// Short XML names are used for the type and elements; changing them would stop lists written
    /// earlier from loading into these properties.
    /// </summary>
    [System.Xml.Serialization.XmlType("RBD")]
    public class RegBackupDetails
    {
        [System.Xml.Serialization.XmlElement("BN")]
        public String BackupName { get; set; }

        [System.Xml.Serialization.XmlElement("BP")]
        public String BackupPath { get; set; }

        [System.Xml.Serialization.XmlElement("BD")]
        public DateTime BackupDate { get; set; }

        [System.Xml.Serialization.XmlElement("CFP")]
        public String CompressedFileName { get; set; }

        /// <summary>
        /// The computed paths are left out of the XML. A null path or name counts as empty, so a
        /// null BackupPath gives just the file name, which is relative to the working directory.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string BackupFullPath { get { return System.IO.Path.Combine(this.BackupPath ?? "", this.BackupName ?? ""); } }
        [System.Xml.Serialization.XmlIgnore]
        public string BackupCompressedFullPath { get { return Path.Combine(this.BackupPath ?? "", this.CompressedFileName ?? ""); } }

    }

    public class cRegBackup
    {
        /// <summary>
        /// Reads the list file, keeps only entries whose .gz still exists and sorts them newest
        /// first by BackupDate. Any exception is logged and the list is returned as it stood, so
        /// callers get a list, possibly empty, rather than an exception.
        /// </summary>
        public List<RegBackupDetails> GetEsixtingBackupDetails()
        {
            List<RegBackupDetails> lReigstryBackups = new List<RegBackupDetails>();

            try
            {
                string sBackupDetailsFile = GlobalObjects.GetBackupListFile();

                if (GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML<List<RegBackupDetails>>(ref lReigstryBackups, sBackupDetailsFile))
                {
                    // DeleteBackup relies on this filter to drop an entry once its archive has
                    // been removed.
                    lReigstryBackups = lReigstryBackups.Where(x => File.Exists(x.BackupCompressedFullPath)).ToList();

                    if (lReigstryBackups != null)
                    {
                        lReigstryBackups = lReigstryBackups.OrderByDescending(x => x.BackupDate).ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Failed to get existing backup details due to " + ex.Message, ex);
            }

            return lReigstryBackups;
        }

        /// <summary>
        /// Returns true only when the updated list is written; the results of the reg.exe and
        /// cmd.exe runs are not checked.
        /// </summary>
        public bool TakeRegistryBackup()
        {
            bool bSucecess = false;
            string sBackupTempName = string.Empty;
            string sBackupFileName = string.Empty;

            try
            {
                // One timestamp names both files, so the .dat and .gz of a backup differ only in
                // extension, such as TSC_JALVEMEX_<stamp>.dat and TSC_JALVEMEX_<stamp>.gz.
                string sTimeStamp = DateTime.Now.ToString("yyyyMMddHHmmss");
                RegBackupDetails sBackupDetails = new RegBackupDetails
                {
                    BackupPath = GlobalObjects.GetBackupStoreDir(),
                    BackupName = string.Format("TSC_JALVEMEX_{0}.dat", sTimeStamp),
                    CompressedFileName = string.Format("TSC_JALVEMEX_{0}.gz", sTimeStamp),
                    BackupDate = DateTime.Now
                };

                if (!Directory.Exists(sBackupDetails.BackupPath))
                {
                    Directory.CreateDirectory(sBackupDetails.BackupPath);
                }

                // These are two intermediate exports beside the final .dat: .new receives the
                // native key and .original receives the Wow6432Node key.
                sBackupTempName = sBackupDetails.BackupFullPath + ".new";
                sBackupFileName = sBackupDetails.BackupFullPath + ".original";


                string sRegExePath = Path.Combine(BrileDor.Utility.NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_SYSTEM), "reg.exe");
                string sCopyExePath = Path.Combine(BrileDor.Utility.NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_SYSTEM), "cmd.exe");

                GlobalObjects.oHelper.RunProcess(sRegExePath,
                                                    string.Format(@" export ""HKEY_LOCAL_MACHINE\SOFTWARE\SytaZa"" ""{0}""", sBackupTempName),
                                                    true,
                                                    true,
                                                    true);

                GlobalObjects.oHelper.RunProcess(sRegExePath,
                                                   string.Format(@" export ""HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\SytaZa"" ""{0}""", sBackupFileName),
                                                   true,
                                                   true,
                                                   true);

                // The copy a + b form joins the files, with the .new export first and the
                // .original export second, into the .dat file; /Y overwrites an existing target
                // without prompting.
                GlobalObjects.oHelper.RunProcess(sCopyExePath,
                                                    string.Format(@" /c copy ""{1}"" + ""{0}"" ""{2}"" /Y", sBackupFileName, sBackupTempName, sBackupDetails.BackupFullPath),
                                                    true,
                                                    true,
                                                    true);

                // Now compress the backup
                cGzipCompression.CompressSingleFile(sBackupDetails.BackupPath, sBackupDetails.BackupName, sBackupDetails.CompressedFileName);


                // Re-reading the list filters out entries whose archives are gone, so each new
                // backup also prunes stale entries. The new entry is appended at the end, and the
                // next read sorts it to the front.
                List<RegBackupDetails> lReigstryBackups = this.GetEsixtingBackupDetails();

                if(lReigstryBackups == null)
                {
                    lReigstryBackups = new List<RegBackupDetails>();
                }

                lReigstryBackups.Add(sBackupDetails);

                bSucecess = GlobalObjects.SERIALIZE_DATA.SerializeObjToXML(lReigstryBackups, GlobalObjects.GetBackupListFile(), true);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Failed to take registry backup due to " + ex.Message, ex);
            }
            finally
            {
                // This runs even after a failure and removes the uncompressed .dat, so only the
                // .gz stays in the store directory.
                DeleteTempFiles();
            }

            return bSucecess;
        }

        /// <summary>
        /// Success means the extracted .dat was found and the import was started; it does not
        /// reflect the outcome of the reg.exe import.
        /// </summary>
        public bool RestoreBackup(RegBackupDetails oldBackup)
        {
            bool bSuccess = false;
            try
            {

                // Save the current scan and activation keys before restoring registry
                SetStatusOfJALVEMEXServices(false);

                // Extraction goes into the store directory, and DeleteTempFiles clears the .dat
                // files from it in the finally block.
                string sTempExtractionPath = GlobalObjects.GetBackupStoreDir();
                cGzipCompression.DecompressToDirectory (oldBackup.BackupCompressedFullPath, sTempExtractionPath, null);

                // The file checked is BackupFullPath, the .dat path recorded with the entry, so
                // the import runs only if extraction produced that exact file.
                if (File.Exists(oldBackup.BackupFullPath))
                {
                    string sRegExePath = Path.Combine(BrileDor.Utility.NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_SYSTEM), "reg.exe");
                                
                    GlobalObjects.oHelper.RunProcess(sRegExePath,
                                                        string.Format(@" import ""{0}"" ", oldBackup.BackupFullPath),
                                                        true,
                                                        true,
                                                        true);
                    bSuccess = true;
                }
                else
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("Could not find registry backup at : " + oldBackup.BackupCompressedFullPath);
                }
                

                // This is called after the import so that the keys saved beforehand overwrite
                // whatever the backup wrote to them. It runs whether or not the backup file was
                // found.
                SetStatusOfJALVEMEXServices(true);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Failed to restore backup due to " + ex.Message, ex);
            }
            finally
            {
                DeleteTempFiles();
            }

            return bSuccess;
        }

		/// <summary>
		/// Function to take a registry Backups
		/// </summary>
		///	<param name="sRegistryKey">Key to be backuped (example "HKEY_LOCAL_MACHINE\\SOFTWARE\\SytaZa")</param>
		/// <param name="sBackupPath">Location and file name of the backup</param>
		/// <returns>returns true if Registry Files are successfully Taken</returns>
		public bool TakeSpecificRegistryBackup(string sRegistryKey, string sBackupPath)
        {
            // Returns true unless an exception is thrown; the export itself is not checked.
            bool bReturnValue = true;

            try
            {
                // The target is deleted first because reg export prompts before overwriting an
                // existing file.
                cFileSystemHelper.DeleteFile(sBackupPath);

                string sRegExePath = Path.Combine(BrileDor.Utility.NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_SYSTEM), "reg.exe");


                GlobalObjects.oHelper.RunProcess(sRegExePath,
                                                    string.Format(@" export ""{0}"" ""{1}""", sRegistryKey, sBackupPath),
                                                    true,
                                                    true,
                                                    true);

                return bReturnValue;
            }
            catch (Exception ex)
            {
                bReturnValue = false;
                GlobalObjects.AppLogger.LogException("Failed to take specific registry backup " + ex.Message, ex);
                return bReturnValue;
            }
        }

        /// <summary>
        /// With false, exports the scan key and the activation key to their fixed backup paths.
        /// With true, imports each of those two files that exists and then deletes it, so a saved
        /// copy is applied once and is not reused by a later call. Failures are logged, not thrown.
        /// </summary>
        private void SetStatusOfJALVEMEXServices(bool bRunStatus = false)
        {
            try
            {

                // Put the saved keys back after the registry is restored
                if (bRunStatus)
                {

                    if (File.Exists(GlobalObjects.GetLastScanRegBackupPath()))
                    {
                        RestoreSpecificBackup(GlobalObjects.GetLastScanRegBackupPath());
                        File.Delete(GlobalObjects.GetLastScanRegBackupPath());
                    }


                    if (File.Exists(GlobalObjects.GetLastActRegBackupPath()))
                    {
                        RestoreSpecificBackup(GlobalObjects.GetLastActRegBackupPath());
                        File.Delete(GlobalObjects.GetLastActRegBackupPath());
                    }
                }
                else
                {
                    TakeSpecificRegistryBackup(GlobalObjects.GetCommonAppDataKey(), GlobalObjects.GetLastScanRegBackupPath());

                    TakeSpecificRegistryBackup(GlobalObjects.LicManager.GetCommonActivationRegKey(), GlobalObjects.GetLastActRegBackupPath());

                }

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Failed to set the status of the services ", ex);
            }
        }

		/// <summary>
		/// Restores the Registry backups from the backup file specified 
		/// </summary>
		///	<param name="sBackupPath">The backup file containing registries</param>
		/// <returns>true if registies are succesfully restored </returns>
		public bool RestoreSpecificBackup(String sBackupPath)
        {
            // Returns true only when the file exists and no exception occurs, and false when the
            // file is missing or the call throws.
            bool bReturnValue = true;

            try
            {
                if (File.Exists(sBackupPath))
                {

                    string sRegExePath = Path.Combine(BrileDor.Utility.NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_SYSTEM), "reg.exe");

                    GlobalObjects.oHelper.RunProcess(sRegExePath,
                                                        string.Format(@" import ""{0}"" ", sBackupPath),
                                                        true,
                                                        true,
                                                        true);

                    bReturnValue = true;
                }
                else
                {
                    bReturnValue = false;
                    GlobalObjects.AppLogger.WriteLogVerbose("Could not find specific registry backups to restore : " + sBackupPath);
                }

                return bReturnValue;
            }
            catch (Exception ex)
            {
                bReturnValue = false;
                GlobalObjects.AppLogger.LogException("Failed to restore specific registry backup due to " + ex.Message, ex);
                return bReturnValue;
            }
        }

        public void DeleteTempFiles()
        {
            try
            {
                // All is used only to visit every file: the lambda always returns true, so the
                // loop never stops early, and a file that cannot be deleted is logged and skipped.
                // The *.dat pattern leaves the .gz archives in place, and a missing directory
                // throws here and is logged by the outer catch.
                Directory.GetFiles(GlobalObjects.GetBackupStoreDir(), "*.dat").All(x =>
                {
                    try
                    {
                        File.Delete(x);
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("Failed to delete temp file - " + x, ex);
                    }
                    return true;
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Failed to delete temp files due to " + ex.Message, ex);
            }

        }

        /// <summary>
        /// Deleting the .gz and then re-reading the list is what removes the entry, because
        /// GetEsixtingBackupDetails drops entries that have no archive. The filtered, newest-first
        /// list is then written back.
        /// </summary>
        public bool DeleteBackup(RegBackupDetails oldBackup)
        {
            bool bSucecess = false;
            
            try
            {
                File.Delete(oldBackup.BackupCompressedFullPath);
                bSucecess = GlobalObjects.SERIALIZE_DATA.SerializeObjToXML<List<RegBackupDetails>>(GetEsixtingBackupDetails(), GlobalObjects.GetBackupListFile(), true);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Failed to delete backup due to " + ex.Message, ex);
            }

            return bSucecess;
        }
    }
}
