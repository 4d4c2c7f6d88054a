/*
 * Copies the files of one installed driver into a per-driver subfolder of a backup root, choosing
 * its source in one of two ways. On major version 6 and later it tries to find the driver's
 * package folder, either from the repository INF path passed in or by matching folders in the
 * system's DriverStore\FileRepository, using registry values or an INF date and version comparison
 * when several folders match. When that yields a folder that exists, the files under it are copied
 * with their relative layout kept. Otherwise, and on older versions, PopulateDirectories is given
 * the installed INF and its section to collect the files. A keep-awake timer runs for the whole
 * call, and progress events are raised while candidate folders are checked.
 */
using System;
using System.IO;
using System.Linq;
using System.Security;
using System.Management;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Windows.Threading;
using System.ServiceProcess;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;

using BrileDor.Base;
using BrileDor.DriverEngine.Helper;

namespace BrileDor.DriverEngine
{
    public partial class DriverClassLibrary
    {
        /// <summary>
        /// Backup device drivers to given path
        /// </summary>
        /// <param name="driverInformation">
        /// A DriverInformation object contains device and driver information
        /// </param>
        /// <param name="driverBackUpPath">
        /// The root path to backup driver
        /// </param>
        /// <param name="drivercount">
        /// The number of drivers being backed up
        /// </param>
        /// <param name="drvRepositoryPathINFFile">
        /// The original driver INF file path in driver repository
        /// </param> 
        /// <returns></returns>
        private string BackupDriver(DriverInformation driverInformation, string driverBackUpPath, int drivercount, string drvRepositoryPathINFFile)
        {
            // Backs up one driver into its own subfolder of driverBackUpPath. Returns that
            // subfolder path, or null when no source files can be found, the device was found
            // unplugged or an exception stopped the backup part way through (it is logged).
            try
            {
                GlobalObjects.AppLogger.WriteLogVerbose("[Start][Driver information] Id: {0}; Name: {1}", driverInformation.DriverId, driverInformation.DriverName);
                // The timer is stopped in the finally block, so every exit below turns it off
                // again, including the early null returns and exceptions.
                StartKeepAwakeTimer();
                // True selects the installed-INF route through PopulateDirectories; false selects
                // copying the whole package folder held in fileDirectory.
                bool copyDriverRepository = true;
                // Set when the installed OEM INF must be copied on its own; files whose names
                // contain "oem" are then skipped in the folder copy.
                bool backupInstalledInfFile = false;
                // Package folder whose whole tree is copied; while it stays null the final check
                // falls back to the installed-INF route.
                string fileDirectory = null;

                // The backup subfolder is named "name (id)"; the driver keeps its own name.
                string sDriverFolder = RetrieveDriverNameWithDevID(driverInformation.DriverName, driverInformation.DriverId.ToString());

                driverBackUpPath = Path.Combine(driverBackUpPath,
                                                 sDriverFolder.Replace("[", "_"));
                // "#" is replaced across the whole combined path, including the caller's root,
                // while "[" was replaced only in the folder name: "D:\Bk#1" plus "Audio [A] (3)"
                // gives "D:\Bk_1\Audio _A] (3)".
                driverBackUpPath = driverBackUpPath.Replace("#", "_");

                // Created up front so both copy routes can write into it; a later null return
                // leaves the folder in place.
                if (!Directory.Exists(driverBackUpPath))
                {
                    Directory.CreateDirectory(driverBackUpPath);
                }

                #region [Windows Vista and higher OS] Get driver files
                GlobalObjects.AppLogger.WriteLogVerbose("[OS Version] Version: {0}; Minor: {1}", System.Environment.OSVersion.Version.Major, System.Environment.OSVersion.Version.Minor);

                //Windows Vista and higher OS 
                if (System.Environment.OSVersion.Version.Major >= 6)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("[Driver INF]: {0}", Path.GetFileName(driverInformation.InstalledInf));

                    //DriverRepositoryFile param available
                    if (!String.IsNullOrEmpty(drvRepositoryPathINFFile))
                    {
                        copyDriverRepository = false;
                        // The package folder is the INF's parent: "C:\R\pkg\a.inf" gives
                        // "C:\R\pkg". A path with no backslash makes LastIndexOf return -1 and
                        // Substring throw, which ends in the catch block and a null result.
                        fileDirectory = drvRepositoryPathINFFile.Substring(0, drvRepositoryPathINFFile.LastIndexOf("\\"));
                        GlobalObjects.AppLogger.WriteLogVerbose("[Driver Repository]: {0}", fileDirectory);

                        // StartsWith is case-sensitive, so "OEM12.inf" does not match here; a
                        // matching OEM INF is copied separately before the folder copy.
                        if (Path.GetFileName(driverInformation.InstalledInf).StartsWith("oem"))
                        {
                            backupInstalledInfFile = true;
                        }
                    }
                    else
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose("[DriverRepositoryFile is not available.]");

                        // The repository is built under the folder returned by
                        // oDriverHelper.GetDirectoryPath(11); its subfolders are the candidates
                        // scanned below.
                        String drvRepository = Path.Combine(oDriverHelper.GetDirectoryPath(11), @"DriverStore\FileRepository");

                        //For non "oem" installed inf, file might have been updated in inf repository store, delete oldest files  
                        if (!Path.GetFileName(driverInformation.InstalledInf).StartsWith("oem"))
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose("[Non OEM inf] Inf: {0}", driverInformation.InstalledInf);

                            if (Directory.Exists(drvRepository))
                            {
                                var drvDirs = new DirectoryInfo(drvRepository).GetDirectories().Where(d => Path.GetFileName(driverInformation.InstalledInf.Split('.')[0]) == d.Name);

                                if (drvDirs != null)
                                {
                                    GlobalObjects.AppLogger.WriteLogVerbose("[Driver Repository Count] Count: {0}", drvDirs.Count());

                                    // Several folders share that name, so the right one is taken
                                    // from the registry where the version check allows, or else
                                    // from the date and version loop.
                                    if (drvDirs.Count() > 1)
                                    {
                                        bool infqueue = false;

                                        // The major and minor numbers are tested separately, so
                                        // 6.2 and 6.3 take the registry path, while 6.0, 6.1 and a
                                        // reported 10.0 (minor 0) go straight to the loop.
                                        if (System.Environment.OSVersion.Version.Major >= 6 &&
                                            System.Environment.OSVersion.Version.Minor > 1) //Get driver directory path from reg
                                        {
                                            // The INF file name is appended as a subkey, and a
                                            // "Service" value found there is joined to the
                                            // repository path as a package folder name.
                                            string regKey = Path.Combine(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\services\i8042prt\Enum", Path.GetFileName(driverInformation.InstalledInf));
                                            GlobalObjects.AppLogger.WriteLogVerbose("[Registry Key] Key: {0}", regKey);

                                            object srv = Registry.GetValue(regKey, "Service", null);
                                            GlobalObjects.AppLogger.WriteLogVerbose("[Service] Service: {0}", (srv != null ? srv.ToString() : "Not Found"));

                                            if (srv != null)
                                            {
                                                fileDirectory = Path.Combine(drvRepository, srv.ToString());
                                                GlobalObjects.AppLogger.WriteLogVerbose("[File Directory] Dir: {0}", fileDirectory);
                                            }
                                            else
                                            {
                                                // In this second lookup a "Driver" value under the
                                                // Enum subkey is used as a full directory path as it
                                                // stands, not joined to the repository.
                                                regKey = Path.Combine(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Enum", Path.GetFileName(driverInformation.InstalledInf));
                                                GlobalObjects.AppLogger.WriteLogVerbose("[Registry Key] Key: {0}", regKey);

                                                srv = Registry.GetValue(regKey, "Driver", null);
                                                GlobalObjects.AppLogger.WriteLogVerbose("[Service] Service: {0}", (srv != null ? srv.ToString() : "Not Found"));

                                                if (srv != null)
                                                {
                                                    fileDirectory = srv.ToString();
                                                    GlobalObjects.AppLogger.WriteLogVerbose("[File Directory] Dir: {0}", fileDirectory);
                                                }
                                                else
                                                {
                                                    infqueue = true;
                                                }
                                            }

                                            // A registry value that names a folder that does not
                                            // exist is replaced by the first matching repository
                                            // folder.
                                            if (!String.IsNullOrEmpty(fileDirectory) && !Directory.Exists(fileDirectory))
                                            {
                                                if (drvDirs.FirstOrDefault() != null)
                                                {
                                                    fileDirectory = drvDirs.FirstOrDefault().FullName;
                                                    GlobalObjects.AppLogger.WriteLogVerbose("[File Directory Select by First Dir] Dir: {0}", fileDirectory);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            infqueue = true;
                                        }

                                        if (infqueue)
                                        {
                                            GlobalObjects.AppLogger.WriteLogVerbose("[Find Correct Driver Directory With Loop...]");
                                            int q = 0;
                                            // Each candidate's copy of the INF is parsed. The
                                            // first folder whose INF date equals InstalledDate and
                                            // whose version equals InstalledVersion, ignoring
                                            // case, wins and ends the loop.
                                            foreach (var d in drvDirs)
                                            {
                                                string f = Path.Combine(d.FullName, Path.GetFileName(driverInformation.InstalledInf));
                                                if (File.Exists(f))
                                                {
                                                    string ver = string.Empty;
                                                    // ver is filled through the ref parameter alongside
                                                    // the returned date.
                                                    DateTime dt = InfFileParser.GetInfDateVer(f, ref ver);
                                                    GlobalObjects.AppLogger.WriteLogVerbose("[File] File: {0}; date: {1}; ver: {2}", f, dt.ToShortDateString(), ver);

                                                    // Progress per folder is reported only for a
                                                    // one-driver backup, with q counting the folders
                                                    // that hold the INF: 0, 1, 2 and so on.
                                                    if (drivercount <= 1)
                                                    {
                                                        RaiseBackupProgressEvent(q++, drivercount, driverInformation.DriverName);
                                                    }

                                                    if (dt == driverInformation.InstalledDate && string.Compare(ver, driverInformation.InstalledVersion, true) == 0)
                                                    {
                                                        fileDirectory = d.FullName;
                                                        break;
                                                    }
                                                }
                                            }

                                            if (fileDirectory == string.Empty)
                                            {
                                                fileDirectory = drvDirs.FirstOrDefault().FullName;
                                            }
                                        }

                                    }
                                    else
                                    {
                                        // With one match that folder is taken; with none,
                                        // fileDirectory stays null.
                                        if (drvDirs.FirstOrDefault() != null)
                                        {
                                            fileDirectory = drvDirs.FirstOrDefault().FullName;
                                        }
                                    }
                                    // This is cleared even when no folder was chosen; the
                                    // existence check after this block sets it back to true in
                                    // that case.
                                    copyDriverRepository = false;
                                }
                            }
                        }
                        else if (System.Environment.OSVersion.Version.Major >= 6 &&
                                 System.Environment.OSVersion.Version.Minor > 1)
                        {
                            // For an OEM INF on versions whose minor number is above 1, "Driver"
                            // under the i8042prt Enum subkey is read first, then "Service" under
                            // the Enum subkey. Whichever is found is joined to the repository
                            // path.
                            object key = Registry.GetValue(Path.Combine(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\services\i8042prt\Enum",
                                         Path.GetFileName(driverInformation.InstalledInf)), "Driver", null);
                            string dir = string.Empty;
                            if (key != null)
                                dir = key.ToString();
                            else
                            {
                                key = Registry.GetValue(Path.Combine(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Enum",
                                      Path.GetFileName(driverInformation.InstalledInf)), "Service", null);
                                dir = string.Empty;

                                if (key != null)
                                    dir = key.ToString();
                            }

                            fileDirectory = Path.Combine(drvRepository, dir);
                            // The OEM INF is copied separately below, so files whose names contain
                            // "oem" are skipped in the folder copy.
                            backupInstalledInfFile = true;
                            copyDriverRepository = false;
                            if (drivercount <= 1)
                            {
                                // A single progress step is reported here, again only for a
                                // one-driver backup.
                                RaiseBackupProgressEvent(1, drivercount, driverInformation.DriverName);
                            }
                        }
                    }

                    // This is the final guard for every branch above: a null, empty or missing
                    // package folder sends the backup to the installed-INF route.
                    if (String.IsNullOrEmpty(fileDirectory) || !Directory.Exists(fileDirectory))
                    {
                        copyDriverRepository = true;
                    }
                }
                #endregion

                #region [Before Windows Vista or] Get installed driver files

                if (copyDriverRepository)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("[Get Driver From Installed Inf] Get from Installed INF");

                    if (File.Exists(driverInformation.InstalledInf))
                    {
                        // The field is cleared before the call so a value left by an earlier
                        // driver cannot cause the unplugged return below; only what this call
                        // leaves in it is tested.
                        isConfigSetupError = false;
                        this.PopulateDirectories(driverInformation.InstalledInf, driverInformation.InstalledInfSection, driverBackUpPath, true);
                        GlobalObjects.AppLogger.WriteLogVerbose("[Called Get_DBITS_Data] dbitsUtils2 called");

                        // Only a device whose nodeStatus is non-zero counts as unplugged; an error
                        // on a device with nodeStatus 0 still returns the backup path.
                        if (isConfigSetupError && driverInformation.nodeStatus != 0)
                        {
                            //Specified device has been unplugged
                            return null;
                        }

                    }
                    else
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose("[INF file not found!] File: {0}", driverInformation.InstalledInf);
                        GlobalObjects.AppLogger.WriteLogVerbose("[Driver is not able to be backed up.]");

                        //Specified driver file is not exist
                        return null;
                    }

                    GlobalObjects.AppLogger.WriteLogVerbose("[Got Driver From INF]");
                }

                else
                {
                    // The OEM INF goes to the backup root under its installed name. If it is gone,
                    // the repository INF is copied under that same name, and with neither present
                    // the backup ends with null.
                    if (backupInstalledInfFile)
                    {
                        if (File.Exists(driverInformation.InstalledInf))
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose("[Before File.Copy InstalledInf]");
                            Copy(driverInformation.InstalledInf,
                                 Path.Combine(driverBackUpPath, Path.GetFileName(driverInformation.InstalledInf)));
                        }
                        else
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose("[File not found for copy: {0}]", driverInformation.InstalledInf);
                            if (File.Exists(drvRepositoryPathINFFile))
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose("[Before File.Copy DriverRepositoryINFFile]");
                                Copy(drvRepositoryPathINFFile,
                                     Path.Combine(driverBackUpPath, Path.GetFileName(driverInformation.InstalledInf)));
                            }
                            else
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose("[File not found for copy]");

                                GlobalObjects.AppLogger.WriteLogVerbose("[Driver is not able to be backed up.]");

                                //Specified driver file is not exist
                                return null;
                            }
                        }
                    }
                    else if (!String.IsNullOrEmpty(drvRepositoryPathINFFile) && !File.Exists(drvRepositoryPathINFFile))
                    {
                        // This is reached when a repository INF path was given but the file is
                        // missing. The installed INF is copied instead, and with neither file
                        // present the backup ends with null.
                        GlobalObjects.AppLogger.WriteLogVerbose("[Inf File not found in Driver Repository] File: {0}", drvRepositoryPathINFFile);
                        if (File.Exists(driverInformation.InstalledInf))
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose("[Driver Installed File Copy] File: {0}", driverInformation.InstalledInf);
                            Copy(driverInformation.InstalledInf,
                                 Path.Combine(driverBackUpPath, Path.GetFileName(driverInformation.InstalledInf)));
                        }
                        else
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose("[File not found for copy]");
                            GlobalObjects.AppLogger.WriteLogVerbose("[Driver is not able to be backed up.]");

                            //Specified driver file is not exist
                            return null;
                        }
                    }

                    // This offset strips the package folder and the backslash after it from each
                    // file path; for example, "C:\R\pkg" gives 9.
                    int totalLength = fileDirectory.Length + 1; //length of the root dir for the drivers

                    foreach (string file in Directory.GetFiles(fileDirectory, "*", SearchOption.AllDirectories))
                    {
                        // This check ignores case, unlike the StartsWith checks above, so any name
                        // containing "oem", such as OEM12.inf or oem12.PNF, is left out.
                        if (backupInstalledInfFile && Path.GetFileName(file).ToLowerInvariant().Contains("oem"))
                        {
                            continue;
                        }

                        string folder = driverBackUpPath;

                        // With totalLength 9, "C:\R\pkg\amd64\a.sys" gives "amd64\a.sys", trimmed
                        // to "amd64", so the file goes to a created amd64 subfolder.
                        // "C:\R\pkg\a.sys" gives "a.sys", which has no backslash, so it lands in
                        // the backup root.
                        string pathrem = file.Substring(totalLength);
                        pathrem = pathrem.LastIndexOf('\\') == -1 ? null : pathrem.Remove(pathrem.LastIndexOf('\\'));
                        if (!String.IsNullOrEmpty(pathrem))
                        {
                            folder = Path.Combine(driverBackUpPath, pathrem);

                            if (!Directory.Exists(folder))
                            {
                                Directory.CreateDirectory(folder);
                            }
                        }

                        // Only the destination name can change here. When the repository INF path
                        // was given but is missing, a file whose name contains that INF's name is
                        // saved under the repository INF name, while the data is still read from
                        // the original file.
                        string srcFile = file;
                        if (!String.IsNullOrEmpty(drvRepositoryPathINFFile) && !File.Exists(drvRepositoryPathINFFile) &&
                            Path.GetFileName(srcFile).Contains(Path.GetFileName(drvRepositoryPathINFFile)))
                        {
                            srcFile = Path.Combine(Path.GetDirectoryName(srcFile),
                                Path.GetFileName(drvRepositoryPathINFFile));
                        }

                        Copy(file, Path.Combine(folder, Path.GetFileName(srcFile)));
                        GlobalObjects.AppLogger.WriteLogVerbose("[Copied file] File: {0}", file);
                    }
                }
                #endregion

                GlobalObjects.AppLogger.WriteLogVerbose("[Complete] Id: {0}; Name: {1}]", driverInformation.DriverId, driverInformation.DriverName);
            }
            catch (Exception ex)
            {
                // Any exception, including one thrown partway through the copy loop, is logged and
                // makes the result null; files already copied stay in the backup folder.
                GlobalObjects.AppLogger.LogException(string.Format("Error on BackUpDriver method. Id: {0}; Name: {1}", driverInformation.DriverId, driverInformation.DriverName), ex);
                driverBackUpPath = null;
            }
            finally
            {
                StopKeepAwakeTimer();
            }

            // Holds the per-driver folder on success, or null after an exception.
            return driverBackUpPath;
        }
    }
}
