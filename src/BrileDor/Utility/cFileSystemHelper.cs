using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrileDor.Base;
using BrileDor.JunkBase;

namespace BrileDor.Utility
{
    /// <summary>
    /// File and folder helpers of the scanners and cleaners: existence checks, deleting (now or at
    /// the next reboot), the folders a security scan searches, and the browser profile folders.
    /// </summary>
    public static class cFileSystemHelper
    {
        #region Browser Profiles

        /// <summary>
        /// Chrome "User Data" folders of every user profile (see JunkPrivacyLocs.ChromeProfiles).
        /// </summary>
        public static List<string> ChromeProfiles
        {
            get { return JunkPrivacyLocs.ChromeProfiles; }
        }

        /// <summary>
        /// Firefox profile folders of every user profile (see JunkPrivacyLocs.MozillaProfiles).
        /// </summary>
        public static List<string> MozillaProfiles
        {
            get { return JunkPrivacyLocs.MozillaProfiles; }
        }

        public static List<string> GetChromeProfiles()
        {
            return JunkPrivacyLocs.GetChromeProfiles();
        }

        public static List<string> GetMozillaProfiles()
        {
            return JunkPrivacyLocs.GetMozillaProfiles();
        }

        #endregion

        #region Exists

        /// <summary>
        /// Windows check (GetFileAttributes); also true for a folder.
        /// </summary>
        public static bool FileExists(string sPath)
        {
            return JunkPrivacyLocs.FileExists(sPath);
        }

        /// <summary>
        /// Windows check (PathFileExists).
        /// </summary>
        public static bool DirectoryExists(string sPath)
        {
            return JunkPrivacyLocs.DirectoryExists(sPath);
        }

        public static bool FileExistsManaged(string sPath)
        {
            return File.Exists(sPath);
        }

        public static bool DirectoryExistsManaged(string sPath)
        {
            return Directory.Exists(sPath);
        }

        /// <summary>
        /// Adds every file under sDir, recursively, to lsFiles and returns it.
        /// </summary>
        public static List<string> GetFilesList(string sDir, ref List<string> lsFiles)
        {
            return JunkPrivacyLocs.GetFilesList(sDir, ref lsFiles);
        }

        #endregion

        #region Delete

        /// <summary>
        /// Deletes the file if it is there; a missing file is not an error.
        /// </summary>
        public static void DeleteFile(string sFilePath)
        {
            try
            {
                RemoveFile(sFilePath);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("DeleteFile", ex);
            }
        }

        /// <summary>
        /// Deletes the file now, or, when that fails (file in use), queues it for deletion at the
        /// next reboot.
        /// </summary>
        public static void DeleteFileWithReboot(string sFilePath)
        {
            try
            {
                RemoveFile(sFilePath);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("DeleteFileWithReboot", ex);
                NativeWin32Calls.MoveFileExForRebootClean(sFilePath);
                GlobalObjects.ISREBOOTCLEANINGREQUIRED = true;
            }
        }

        /// <summary>
        /// Clears the file's attributes (a read-only file cannot be deleted) and deletes it; a
        /// missing file is left alone. Failures are thrown.
        /// </summary>
        private static void RemoveFile(string sFilePath)
        {
            if (File.Exists(sFilePath))
            {
                File.SetAttributes(sFilePath, FileAttributes.Normal);
                File.Delete(sFilePath);
            }
        }

        /// <summary>
        /// Deletes the folder with all its files and subfolders, if it is there.
        /// </summary>
        public static void DeleteDirectoryRecursive(string sDirPath)
        {
            try
            {
                if (Directory.Exists(sDirPath))
                {
                    Directory.Delete(sDirPath, true);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("DeleteDirectoryRecursive", ex);
            }
        }

        #endregion

        #region Search Directories

        /// <summary>
        /// Folders in which the security scan looks for the file and folder names of its
        /// definitions: the system drive, Windows, the program folders, the shared and per-user
        /// application data, the startup folders and the temporary folder. With
        /// bIncludeSubFolders the first-level subfolders of each are added after them. Empty
        /// entries (folders this system has not) are left out, and each folder appears once.
        /// </summary>
        public static List<string> GetSearchDirectoryList(bool bIncludeSubFolders)
        {
            List<string> lsDirectories = new List<string>();
            try
            {
                string sWindows = NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_WINDOWS);
                if (!string.IsNullOrEmpty(sWindows))
                {
                    lsDirectories.Add(Path.GetPathRoot(sWindows));
                }
                lsDirectories.Add(sWindows);
                lsDirectories.Add(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_SYSTEM));
                lsDirectories.Add(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_SYSTEMX86));
                lsDirectories.Add(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES));
                lsDirectories.Add(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILESX86));
                lsDirectories.Add(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES_COMMON));
                lsDirectories.Add(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_COMMON_APPDATA));
                lsDirectories.Add(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_APPDATA));
                lsDirectories.Add(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_LOCAL_APPDATA));
                lsDirectories.Add(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_STARTUP));
                lsDirectories.Add(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_COMMON_STARTUP));
                lsDirectories.Add(Path.GetTempPath().TrimEnd(Path.DirectorySeparatorChar));

                lsDirectories = lsDirectories.Where(x => !string.IsNullOrEmpty(x))
                                             .Distinct(StringComparer.OrdinalIgnoreCase)
                                             .ToList();

                if (bIncludeSubFolders)
                {
                    foreach (string sDirectory in lsDirectories.ToList())
                    {
                        try
                        {
                            lsDirectories.AddRange(Directory.GetDirectories(sDirectory));
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException("GetSearchDirectoryList: " + sDirectory, ex);
                        }
                    }
                    lsDirectories = lsDirectories.Distinct(StringComparer.OrdinalIgnoreCase).ToList();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GetSearchDirectoryList", ex);
            }
            return lsDirectories;
        }

        #endregion
    }
}
