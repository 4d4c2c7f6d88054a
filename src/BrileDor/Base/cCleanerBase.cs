using System;
using System.IO;
using System.Linq;

using BrileDor.Utility;

namespace BrileDor.Base
{
    public class cCleanerBase
    {
        private DateTime dtLastCleanComplete = DateTime.MinValue;
        public BrileDor.Settings.cLastScanSettings oLastScanResults;

        /// <summary>
        /// Initialize the common base for all cleaners, used only for recent scan cleaning.
        /// </summary>
        public void InitBaseForRecentScan()
        {
            try
            {
                oLastScanResults = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
                // If either read throws, the last clean time keeps its default of
                // DateTime.MinValue, so no item is treated as recently cleaned.
                dtLastCleanComplete = Convert.ToDateTime(GlobalObjects.GetCleanCompleteOnceStatus());
            }
            catch (Exception ex)
            {
                //log this exception
                GlobalObjects.AppLogger.LogException(common.GetQuiteString(988579493 << 4 ^ -1362176502), ex);
            }
        }

        /// <summary>
        /// Ignore the category or subcategory if its recent scan.
        /// Ignore only when cleaned in last 24 hours 
        /// AND the user is registered, otherwise dont ignore it.
        /// </summary>
        /// <returns>TRUE for recent scan result and if THE USER 
        /// IS REGISTERED clean in last 24 hrs., otherwise false.</returns>
        public bool IgnoreAddingIfRecentScan(bool bCheckforRegistered = true)
        {
            // With the registration check on, an unregistered user never skips items, however
            // recent the last clean was.
            if (bCheckforRegistered)
            {
                if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered)
                {
                    // Uses local time, so a clock change can widen or narrow the window; at 23.9
                    // hours elapsed this returns true, at 24.1 false.
                    if (DateTime.Now.Subtract(dtLastCleanComplete).TotalHours <= 24)
                    {
                        return true;
                    }
                }
            }
            else
            {
                if (DateTime.Now.Subtract(dtLastCleanComplete).TotalHours <= 24)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Delete a service by running an external process with the service name
        /// </summary>
        /// <param name="oData">Scan Result object to be deleted</param>
        /// <returns></returns>
        public bool DeleteService(ScanResult oData)
        {
            bool bDel = false;
            //delete the service if possible
            try
            {
                unchecked
                {
                    // Quotes are stripped because the name is inserted into a command-line
                    // argument string.
                    string sServiceName = (oData.Name ?? string.Empty).Replace("\"", string.Empty);
                    GlobalObjects.oHelper.RunProcess(common.GetQuiteString(1002634792 - 153244640 ^ 849745644), string.Format(common.GetQuiteString(unchecked(-1239071243 + -1590619217 ^ 1464919416)), sServiceName), true, true, true);
                }
                // True only means the process was launched without an exception; the service
                // itself may still exist.
                bDel = true;
            }
            catch (Exception ex)
            {
                //log the exc
                GlobalObjects.AppLogger.LogException(common.GetQuiteString(unchecked(-(418424767)) ^ -418782023) + oData.SubCategory.ToString(), ex);
            }
            return bDel;
        }

        /// <summary>
        /// Delete the main file or directory, this deletes 
        /// the file or directory depending on CanbeafolderAlso flag.
        /// NOTE:: If its a Folder delete all the files in it.
        /// </summary>
        /// <param name="oData"></param>
        public bool DeleteMainFile(ScanResult oData, bool CanbeafolderAlso = false)
        {
            bool bDel = false;
            try
            {
                //Delete folder also if its a folder before deleting the main file
                if (CanbeafolderAlso == true && cFileSystemHelper.DirectoryExists(oData.FullPath) == true)
                {
                    // A folder that fails to delete falls through to a file delete on the same
                    // path.
                    bDel = TryDeleteFolder(oData.FullPath);
                }

                if (bDel == false)
                {
                    //Delete the main file
                    bDel = TryDeleteFile(oData.Directory, oData.FileName);
                }
            }
            catch (Exception ex)
            {
                //log the exc
                GlobalObjects.AppLogger.LogException(common.GetQuiteString(~-1490770128 ^ 1490937221) + oData.SubCategory.ToString(), ex);
            }
            return bDel;
        }

        /// <summary>
        /// Try delete a file given the full path.
        /// </summary>
        /// <param name="sFullPath">The file full path</param>
        /// <returns>True if successfully deleted, false otherwise</returns>
        public bool TryDeleteFile(string sFullPath)
        {
            // Splits the path so the file name part can be used to stop a running process of that
            // name before deleting.
            return TryDeleteFile(System.IO.Path.GetDirectoryName(sFullPath), System.IO.Path.GetFileName(sFullPath));
        }

        /// <summary>
        /// Deletes the given file location
        /// NOTE:: It handles the exceptions internally
        /// </summary>
        /// <param name="sDirectory">Directory of the file to be deleted</param>
        /// <param name="FileName">File name to be deleted</param>
        /// <returns>True if successfully deleted, false otherwise</returns>
        public bool TryDeleteFile(string sDirectory, string FileName)
        {
            bool bDel = false;
            string sPath = string.Empty;
            try
            {
                sPath = System.IO.Path.Combine(sDirectory, FileName);

                if (cFileSystemHelper.FileExists(sPath) == true)
                {
                    // Stops a process named after the file first, so a running executable does not
                    // keep the file locked.
                    GlobalObjects.oHelper.KillProcess(FileName);
                    try
                    {
                        System.IO.File.Delete(sPath);
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        GlobalObjects.AppLogger.LogException(common.GetQuiteString(unchecked(527458904 + 585039250) ^ 1112138356) + sPath, ex);
                        // Read-only files throw UnauthorizedAccessException, so the attributes are
                        // cleared and the delete retried once.
                        System.IO.File.SetAttributes(sPath, System.IO.FileAttributes.Normal);
                        System.IO.File.Delete(sPath);
                    }
                }
                // Also true when the file did not exist, so a missing file counts as deleted.
                bDel = true;
            }
            catch (Exception ex)
            {
                //File Move to be used to delete the file on reboot
                NativeWin32Calls.MoveFileExForRebootClean(sPath);
                GlobalObjects.AppLogger.LogException(common.GetQuiteString(1436263669 << 4 ^ 1505554702) + sPath, ex);

                // Any failure, including a failed retry, queues the path for deletion at the next
                // reboot and returns false.
                GlobalObjects.ISREBOOTCLEANINGREQUIRED = true;
            }
            return bDel;
        }

        /// <summary>
        /// Try Delete a directory path.
        /// This method does not throw any exceptions
        /// </summary>
        /// <param name="sPath"></param>
        /// <returns>true if deleted else false</returns>
        public bool TryDeleteFolder(string sPath)
        {
            bool bDel = false;
            try
            {
                if (cFileSystemHelper.DirectoryExists(sPath) == true)
                {
                    try
                    {
                        System.IO.Directory.Delete(sPath, true);
                    }
                    catch (UnauthorizedAccessException)
                    {
                        // Clears the attributes on everything inside the folder and on the folder
                        // itself, then retries the recursive delete.
                        foreach (string sEntry in System.IO.Directory.GetFileSystemEntries(sPath, "*", System.IO.SearchOption.AllDirectories))
                        {
                            System.IO.File.SetAttributes(sEntry, System.IO.FileAttributes.Normal);
                        }
                        System.IO.File.SetAttributes(sPath, System.IO.FileAttributes.Normal);
                        System.IO.Directory.Delete(sPath, true);
                    }
                }
                // Also true when the folder did not exist.
                bDel = true;
            }
            catch (UnauthorizedAccessException ex)
            {
                //File Move to be used to delete the folder on reboot.
                NativeWin32Calls.MoveFileExForRebootClean(sPath);
                GlobalObjects.AppLogger.LogException(common.GetQuiteString(1162681528 ^ 1162584702) + sPath, ex);

                // Only access failures queue the folder for reboot; other errors, such as a locked
                // file, are just logged.
                GlobalObjects.ISREBOOTCLEANINGREQUIRED = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(common.GetQuiteString(1517665744 ^ 1517486762) + sPath, ex);
            }
            return bDel;
        }

        /// <summary>
        /// Delete the Folder given base object - that deletes the full path folder given
        /// </summary>
        /// <param name="oData">The ScanResult object to be deleted</param>
        /// <returns>True if deleted else false</returns>
        public bool DeleteMainFolder(ScanResult oData)
        {
            bool bDel = false;
            try
            {
                //Delete all the files in the directory
                Directory.GetFiles(oData.FullPath, common.GetQuiteString(2119296919 ^ 2119367097), SearchOption.AllDirectories).ToList().ForEach(x => TryDeleteFile(Path.GetDirectoryName(x), Path.GetFileName(x)));

                //remove all inner directories
                Directory.GetDirectories(oData.FullPath, common.GetQuiteString(1548248760 ^ 1548449942), SearchOption.AllDirectories).OrderByDescending(x => x.Length).ToList().ForEach(x => TryDeleteFolder(x));

                //Finally Delete the directory,
                //NOTE:: this will raise an exception if some exception arises 
                //_while deleting the subdirectory files.
                //Ignore the exception as we will try deleting the subdirs on reboot.
                bDel = TryDeleteFolder(oData.FullPath);
            }
            catch (UnauthorizedAccessException)
            {
                //File Move to be used to delete the folder on reboot.
                NativeWin32Calls.MoveFileExForRebootClean(oData.FullPath);

                // Reached when the listing itself is denied; the whole folder is queued for reboot
                // and the method returns false.
                GlobalObjects.ISREBOOTCLEANINGREQUIRED = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(common.GetQuiteString(unchecked(-(-952702796)) ^ 953133222), ex);
            }
            return bDel;
        }


    }
}
