/*
 * Builds the lists of locations that a scanner checks for privacy traces and system junk, covering
 * every user profile folder it can find on the machine. User folders are found once, by taking the
 * parent of the current USERPROFILE, and kept in SystemUsers. The Chrome and Firefox folders for
 * each of those users are then made by swapping the current profile folder name in this user's own
 * path for each other name. GetPrivacyPathsToScan and GetJunkPathsToScan rebuild their lists on
 * every call, store them in public static fields and return them; if an exception is thrown, it is
 * logged and the items added so far are returned. The remaining helpers list files recursively and
 * test whether paths exist through native calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.ServiceProcess;

using System.Net.NetworkInformation;
using Win32 = Microsoft.Win32;
using SystemIOPath = System.IO.Path;


using BrileDor.Base;
using BrileDor.Utility;
namespace BrileDor.JunkBase
{
    public static class JunkPrivacyLocs
    {
        #region Private Static CreaterOS

        /// <summary>
        /// Backing store for MozillaProfiles. While it is null, each read of the property runs
        /// GetMozillaProfiles again, and the getter never stores the result here.
        /// </summary>
        static List<string> myMozillaProfiles = null;
        /// <summary>
        /// Backing store for ChromeProfiles. While it is null, each read of the property runs
        /// GetChromeProfiles again without storing the result.
        /// </summary>
        static List<string> myChromeProfiles = null;
        /// <summary>
        /// Set to a new list by each call to GetPrivacyPathsToScan. If that call throws partway, it
        /// holds only the items added before the throw.
        /// </summary>
        public static List<cPrivacyScanItem> LsPrivacyPathList;
        /// <summary>
        /// Set to a new list by each call to GetJunkPathsToScan. If that call fails partway, it
        /// holds only the items added before the failure.
        /// </summary>
        public static List<cJunkScanItem> LsJunkPathList;
        /// <summary>
        /// Explicit override for userName. While it is null, the name is worked out from
        /// USERPROFILE on every read.
        /// </summary>
        static String myUserName;
        public static bool IsNewContent=false;
        /// <summary>
        /// Names of the folders found beside the current profile folder, filled by GetSystemUsers.
        /// It is null until that method succeeds, and a failed call leaves it as it was.
        /// </summary>
        private static List<String> mySystemUsers;

        #endregion

        #region Properties

        /// <summary>
        /// While no value is set, every read calls GetCurrentUserName, and assigning null brings
        /// that fallback back. This string is replaced inside paths to reach other users' folders,
        /// so it has to match the profile folder name as it appears in those paths.
        /// </summary>
        public static String userName
        {
            get
            {
                return myUserName == null ? GetCurrentUserName() : myUserName;
            }
            set
            {
                myUserName = value;
            }
        }


        /// <summary>
        /// The profile lookups call GetSystemUsers only when this is null. Assigning any list here,
        /// even an empty one, therefore replaces discovery completely.
        /// </summary>
        public static List<String> SystemUsers
        {
            get
            {
                return mySystemUsers;
            }
            set
            {
                mySystemUsers = value;
            }
        }

        /// <summary>
        /// Returns the stored list if one was assigned; otherwise it enumerates the Firefox
        /// profiles again on each read.
        /// </summary>
        public static List<String> MozillaProfiles
        {
            get
            {
                return myMozillaProfiles == null ? GetMozillaProfiles() : myMozillaProfiles;
            }
            set
            {
                myMozillaProfiles = value;
            }
        }

        /// <summary>
        /// Returns the stored list if one was assigned; otherwise it rebuilds the Chrome folder
        /// list on each read. That list can be null if the rebuild fails early.
        /// </summary>
        public static List<String> ChromeProfiles
        {
            get
            {
                return myChromeProfiles == null ? GetChromeProfiles() : myChromeProfiles;
            }
            set
            {
                myChromeProfiles = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Prefers the last segment of USERPROFILE, so C:\Users\alice gives alice, because the
        /// folder name can differ from the account name. If building the DirectoryInfo throws, for
        /// example because USERPROFILE is unset and the constructor gets null, the exception is
        /// logged and Environment.UserName is returned.
        /// </summary>
        public static string GetCurrentUserName()
        {
            string UserName = Environment.UserName;
            try
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(Environment.GetEnvironmentVariable("USERPROFILE"));
                UserName = directoryInfo.Name;
            }
            catch (Exception Ex)
            {
                GlobalObjects.AppLogger.LogException("GetCurrentUserName", Ex);
            }
            return UserName;
        }

        /// <summary>
        /// Finds the parent of the profile folders by cutting the current profile folder name out
        /// of USERPROFILE: C:\Users\alice with alice removed gives C:\Users\. It keeps every
        /// subdirectory name whose attributes do not include ReparsePoint, which leaves out
        /// junction-style entries. A failure is logged, and SystemUsers is then not assigned.
        /// </summary>
        public static void GetSystemUsers()
        {
            try
            {
                string usersdir = Environment.GetEnvironmentVariable("USERPROFILE");
                // Replace removes every occurrence of the name in the path, not only the last
                // segment.
                usersdir = usersdir.Replace(userName, "");
                // Each attribute check rebuilds the full path from usersdir and the bare folder
                // name. It then looks for the flag name ReparsePoint in the enum's string form,
                // which also catches values with several flags set.
                SystemUsers = Directory.GetDirectories(usersdir)
                .Select(x => System.IO.Path.GetFileName(x))
                .Where(x => ((File.GetAttributes(String.Format(@"{0}\{1}", usersdir, x)).ToString()).Contains("ReparsePoint") == false)).ToList();
            }
            catch (Exception Ex)
            {
                GlobalObjects.AppLogger.LogException("GetSystemUsers", Ex);
            }

        }

        /// <summary>
        /// Returns the Chrome User Data folder of each known user whose folder exists. If an
        /// exception is thrown before the list is created, the result is null; after that point, a
        /// failure returns the folders collected so far.
        /// </summary>
        public static List<String> GetChromeProfiles()
        {

            List<String> Profiles = null;
            try
            {
                // Discovery happens lazily, on first use. If GetSystemUsers fails and SystemUsers
                // stays null, the foreach below throws, and the outer catch logs it.
                if (SystemUsers == null)
                {
                    GetSystemUsers();
                }
                Profiles = new List<string>();
                // Read once, so every per-user replacement starts from the same source name.
                string user = userName; ;
                foreach (string appusers in SystemUsers)
                {
                    // The current user's path is rewritten for each other user by swapping the
                    // profile folder name. For example, alice with bob turns
                    // C:\Users\alice\AppData\Local\Google\Chrome\User Data into
                    // C:\Users\bob\AppData\Local\Google\Chrome\User Data. Replace affects every
                    // occurrence of the name in the path.
                    string myProfileLocalAppData = String.Format(@"{0}\{1}", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Google\Chrome\User Data").Replace(user, appusers);
                    // Only folders that exist are kept, so a user without Chrome data adds
                    // nothing.
                    if (Directory.Exists(myProfileLocalAppData))
                    {
                        Profiles.Add(myProfileLocalAppData);
                    }
                }
            }
            catch (Exception Ex)
            {
                GlobalObjects.AppLogger.LogException("GetChromeProfiles", Ex);
            }
            return Profiles;
        }

        /// <summary>
        /// Gathers every subfolder of each user's Firefox Profiles directory. The list starts empty
        /// rather than null, so callers always get a list. A failure while reading one user's
        /// folder is logged by the inner catch, and the loop moves on to the next user.
        /// </summary>
        public static List<String> GetMozillaProfiles()
        {
            List<String> Profiles = new List<string>();
            try
            {
                if (SystemUsers == null)
                {
                    GetSystemUsers();
                }
                foreach (string appusers in SystemUsers)
                {
                    List<string> directories = new List<string>();
                    try
                    {
                        // This swap uses userName, the profile folder name, as the Chrome
                        // lookup does.
                        string myprofile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Mozilla\Firefox\Profiles").Replace(userName, appusers);
                        // A missing Profiles folder leaves directories empty, so that user adds
                        // nothing.
                        if (Directory.Exists(myprofile))
                        {
                            directories = Directory.GetDirectories(myprofile).ToList();
                        }
                    }
                    catch (Exception Ex)
                    {
                        GlobalObjects.AppLogger.LogException("GetMozillaProfiles", Ex);
                    }


                    // Only users with at least one profile subfolder add entries. For example, two
                    // profiles under one user add two paths.
                    if (directories.Count > 0)
                    {
                        Profiles.AddRange(directories);
                    }
                    directories = null;
                }

            }
            catch (Exception Ex)
            {
                GlobalObjects.AppLogger.LogException("GetMozillaProfiles", Ex);
            }
            return Profiles;
        }

        /// <summary>
        /// Adds items in a fixed order: Internet Explorer folders and registry key, then seven
        /// items per Firefox profile, the Firefox install and crash folders, thirteen items per
        /// Chrome folder, and the Recycle Bin last. It calls GetMozillaProfiles and
        /// GetChromeProfiles directly, so any stored profile lists are bypassed and the folders are
        /// enumerated again. If GetChromeProfiles returns null, the ForEach throws, the exception
        /// is logged, and the list is returned without the Chrome and Recycle Bin items.
        /// </summary>
        public static List<cPrivacyScanItem> GetPrivacyPathsToScan(Boolean fillBrowserProfiles = false)  //return paths
        {
            // Cleared before the try, so a failure before the new list is created returns null
            // instead of the previous list.
            LsPrivacyPathList = null;
            try
            {
                LsPrivacyPathList = new List<cPrivacyScanItem>();

                //Temp path
                string UsersTemplates = Environment.GetEnvironmentVariable("USERTEMPLATE") + @"\AppData\Local\Temp\";
                
                #region Variablelist(Queue)
                // Shell folder paths are looked up once, by CSIDL, through the native helper. The
                // Internet Explorer entries use the cache, local application data, history and
                // cookies folders.
                string ShDesktopPath = BrileDor.Utility.NativeWin32Calls.GetShFolderPath(BrileDor.Base.cEnumsAll.CSIDL.CSIDL_COMMON_DESKTOPDIRECTORY);
                string ShFavoritespath = BrileDor.Utility.NativeWin32Calls.GetShFolderPath(BrileDor.Base.cEnumsAll.CSIDL.CSIDL_FAVORITES);
                string ShAllAppDatapath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                string ShCommonProgramspath = BrileDor.Utility.NativeWin32Calls.GetShFolderPath(BrileDor.Base.cEnumsAll.CSIDL.CSIDL_COMMON_PROGRAMS);
                string ShCommonStartUppath = BrileDor.Utility.NativeWin32Calls.GetShFolderPath(BrileDor.Base.cEnumsAll.CSIDL.CSIDL_COMMON_STARTUP);
                string ShProgramFilespath = BrileDor.Utility.NativeWin32Calls.GetShFolderPath(BrileDor.Base.cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES);
                string ShProgramFilesCommonpath = BrileDor.Utility.NativeWin32Calls.GetShFolderPath(BrileDor.Base.cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES_COMMON);
                string ShWindowspath = BrileDor.Utility.NativeWin32Calls.GetShFolderPath(BrileDor.Base.cEnumsAll.CSIDL.CSIDL_WINDOWS);
                string ShWindowsPf3264path = BrileDor.Utility.NativeWin32Calls.GetShFolderPath(BrileDor.Base.cEnumsAll.CSIDL.CSIDL_SYSTEM);
                string ShRoamingAppDatapath = BrileDor.Utility.NativeWin32Calls.GetShFolderPath(BrileDor.Base.cEnumsAll.CSIDL.CSIDL_APPDATA);
                string ShLocalAppDatapath = BrileDor.Utility.NativeWin32Calls.GetShFolderPath(BrileDor.Base.cEnumsAll.CSIDL.CSIDL_LOCAL_APPDATA);
                string ShInternetCache = BrileDor.Utility.NativeWin32Calls.GetShFolderPath(BrileDor.Base.cEnumsAll.CSIDL.CSIDL_INTERNET_CACHE);
                string ShHistorypath = BrileDor.Utility.NativeWin32Calls.GetShFolderPath(BrileDor.Base.cEnumsAll.CSIDL.CSIDL_HISTORY);
                string ShCookiespath = BrileDor.Utility.NativeWin32Calls.GetShFolderPath(BrileDor.Base.cEnumsAll.CSIDL.CSIDL_COOKIES);
                
                #endregion
                #region IE
                // Each Internet Explorer trace kind is listed twice: once at the shell folder
                // location and once under local application data.
                LsPrivacyPathList.Add(new cPrivacyScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_IETrace, TraceType = ePrivacyTraceType.IETrace, SubTraceType = eSubPrivacyTraceType.Temp_Internet_Files_Folder, PathToScan = ShInternetCache, ScanRecursive = true, PathType = ePathType.Folder });
                LsPrivacyPathList.Add(new cPrivacyScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_IETrace, TraceType = ePrivacyTraceType.IETrace, SubTraceType = eSubPrivacyTraceType.Temp_Internet_Files_Folder, PathToScan = SystemIOPath.Combine(ShLocalAppDatapath, @"Microsoft\Windows\INetCache"), ScanRecursive = true, PathType = ePathType.Folder });
                // Here PathToScan holds a registry key path with no hive named, not a file system
                // path. PathType Registry marks the item as such.
                LsPrivacyPathList.Add(new cPrivacyScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_IETrace, TraceType = ePrivacyTraceType.IETrace, SubTraceType = eSubPrivacyTraceType.Address_Bar_History, PathToScan = @"Software\Microsoft\Internet Explorer\TypedURLs", ScanRecursive = true, PathType = ePathType.Registry });
                LsPrivacyPathList.Add(new cPrivacyScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_IETrace, TraceType = ePrivacyTraceType.IETrace, SubTraceType = eSubPrivacyTraceType.Cookies, PathToScan = ShCookiespath, ScanRecursive = true, PathType = ePathType.Folder });
                LsPrivacyPathList.Add(new cPrivacyScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_IETrace, TraceType = ePrivacyTraceType.IETrace, SubTraceType = eSubPrivacyTraceType.Cookies, PathToScan = SystemIOPath.Combine(ShLocalAppDatapath, @"Microsoft\Internet Explorer"), ScanRecursive = true, PathType = ePathType.Folder });
                LsPrivacyPathList.Add(new cPrivacyScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_IETrace, TraceType = ePrivacyTraceType.IETrace, SubTraceType = eSubPrivacyTraceType.History, PathToScan = ShHistorypath, ScanRecursive = true, PathType = ePathType.Folder });
                LsPrivacyPathList.Add(new cPrivacyScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_IETrace, TraceType = ePrivacyTraceType.IETrace, SubTraceType = eSubPrivacyTraceType.History, PathToScan = SystemIOPath.Combine(ShLocalAppDatapath, @"Microsoft\Windows\History"), ScanRecursive = true, PathType = ePathType.Folder });
                #endregion
                #region Firefox
                // For each Firefox profile folder x, this adds items inside that profile. For
                // example, ...\Profiles\abc.default gives ...\abc.default\cookies.sqlite, scanned
                // as SQLite with table moz_cookies and column name.
                GetMozillaProfiles().ForEach(x =>
                {
                    LsPrivacyPathList.Add(new cPrivacyScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_FFTrace, TraceType = ePrivacyTraceType.FFTrace, SubTraceType = eSubPrivacyTraceType.Cookies, PathToScan = SystemIOPath.Combine(x, @"cookies.sqlite"), ScanRecursive = true, PathType = ePathType.Sqlite, SqliteTableNames = "moz_cookies", SqliteColumns = "name" });
                    LsPrivacyPathList.Add(new cPrivacyScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_FFTrace, TraceType = ePrivacyTraceType.FFTrace, SubTraceType = eSubPrivacyTraceType.Bookmark_Backup, PathToScan = SystemIOPath.Combine(x, @"bookmarkbackups"), ScanRecursive = true, PathType = ePathType.Folder });
                    // SqliteTableNames carries four table names in one comma-separated string.
                    // SqliteColumns carries two column names, separated by a comma and a space.
                    LsPrivacyPathList.Add(new cPrivacyScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_FFTrace, TraceType = ePrivacyTraceType.FFTrace, SubTraceType = eSubPrivacyTraceType.Browsing_History, PathToScan = SystemIOPath.Combine(x, @"places.sqlite"), ScanRecursive = true, PathType = ePathType.Sqlite, SqliteTableNames = "moz_historyvisits,moz_inputhistory,moz_bookmarks,moz_places", SqliteColumns = "visit_date, use_count" });
                    LsPrivacyPathList.Add(new cPrivacyScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_FFTrace, TraceType = ePrivacyTraceType.FFTrace, SubTraceType = eSubPrivacyTraceType.Cache, PathToScan = SystemIOPath.Combine(x, @"cache2"), ScanRecursive = true, PathType = ePathType.Folder });
                    LsPrivacyPathList.Add(new cPrivacyScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_FFTrace, TraceType = ePrivacyTraceType.FFTrace, SubTraceType = eSubPrivacyTraceType.Dump_Files, PathToScan = SystemIOPath.Combine(x, @"minidumps"), ScanRecursive = true, PathType = ePathType.Folder });
                    LsPrivacyPathList.Add(new cPrivacyScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_FFTrace, TraceType = ePrivacyTraceType.FFTrace, SubTraceType = eSubPrivacyTraceType.Session, PathToScan = SystemIOPath.Combine(x, @"sessionstore-backups"), ScanRecursive = true, PathType = ePathType.File });
                    LsPrivacyPathList.Add(new cPrivacyScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_FFTrace, TraceType = ePrivacyTraceType.FFTrace, SubTraceType = eSubPrivacyTraceType.Testpilo_Error_Log, PathToScan = SystemIOPath.Combine(x, @"extension-errors.log"), ScanRecursive = true, PathType = ePathType.File });
                });
                // The install log item points at the Firefox folder under the Program Files path
                // returned for CSIDL_PROGRAM_FILES.
                LsPrivacyPathList.Add(new cPrivacyScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_FFTrace, TraceType = ePrivacyTraceType.FFTrace, SubTraceType = eSubPrivacyTraceType.Install_log_FF, PathToScan = SystemIOPath.Combine(BrileDor.Utility.NativeWin32Calls.GetShFolderPath(BrileDor.Base.cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES), @"Mozilla Firefox"), ScanRecursive = true, PathType = ePathType.File });
                // Only on an AMD64 platform is a second install log item added, for the
                // CSIDL_PROGRAM_FILESX86 folder. On other platforms only the entry above exists.
                if (NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.AMD64)
                {
                    LsPrivacyPathList.Add(new cPrivacyScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_FFTrace, TraceType = ePrivacyTraceType.FFTrace, SubTraceType = eSubPrivacyTraceType.Install_log_FF, PathToScan = SystemIOPath.Combine(BrileDor.Utility.NativeWin32Calls.GetShFolderPath(BrileDor.Base.cEnumsAll.CSIDL.CSIDL_PROGRAM_FILESX86), @"Mozilla Firefox"), ScanRecursive = true, PathType = ePathType.File });
                }
                // ExtensionToScan limits this folder scan to .txt files in the submitted crash
                // reports folder under local application data.
                LsPrivacyPathList.Add(new cPrivacyScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_FFTrace, TraceType = ePrivacyTraceType.FFTrace, SubTraceType = eSubPrivacyTraceType.CrashReport_FF, PathToScan = SystemIOPath.Combine(ShLocalAppDatapath, @"Mozilla\Firefox\Crash Reports\submitted"), ScanRecursive = true, PathType = ePathType.Folder, ExtensionToScan = ".txt" });
                #endregion
                #region GC
                // Each Chrome User Data folder x gets thirteen items, all under its Default
                // subfolder. For example, C:\Users\bob\AppData\Local\Google\Chrome\User Data gives
                // ...\User Data\Default\Sessions.
                GetChromeProfiles().ForEach(x =>
                {
                    LsPrivacyPathList.Add(new cPrivacyScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_CGTrace, TraceType = ePrivacyTraceType.CGTrace, SubTraceType = eSubPrivacyTraceType.Cookies, PathToScan = SystemIOPath.Combine(x, @"Default\Cookies"), ScanRecursive = true, PathType = ePathType.Folder });
                    LsPrivacyPathList.Add(new cPrivacyScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_CGTrace, TraceType = ePrivacyTraceType.CGTrace, SubTraceType = eSubPrivacyTraceType.Cookies, PathToScan = SystemIOPath.Combine(x, @"Default\Cookies"), ScanRecursive = true, PathType = ePathType.Folder });
                    // The Web Data database is scanned as SQLite, using table token_explanations
                    // and two columns.
                    LsPrivacyPathList.Add(new cPrivacyScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_CGTrace, TraceType = ePrivacyTraceType.CGTrace, SubTraceType = eSubPrivacyTraceType.Cookies, PathToScan = SystemIOPath.Combine(x, @"Default\Web Data"), ScanRecursive = true, PathType = ePathType.Sqlite, SqliteTableNames = "token_explanations", SqliteColumns = "token,explanation" });
                    LsPrivacyPathList.Add(new cPrivacyScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_CGTrace, TraceType = ePrivacyTraceType.CGTrace, SubTraceType = eSubPrivacyTraceType.Cache, PathToScan = SystemIOPath.Combine(x, @"Default\Cache\Cache_Data"), ScanRecursive = true, PathType = ePathType.Folder });
                    LsPrivacyPathList.Add(new cPrivacyScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_CGTrace, TraceType = ePrivacyTraceType.CGTrace, SubTraceType = eSubPrivacyTraceType.Cache, PathToScan = SystemIOPath.Combine(x, @"Default\CacheStorage"), ScanRecursive = true, PathType = ePathType.Folder });
                    LsPrivacyPathList.Add(new cPrivacyScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_CGTrace, TraceType = ePrivacyTraceType.CGTrace, SubTraceType = eSubPrivacyTraceType.Cache, PathToScan = SystemIOPath.Combine(x, @"Default\Shared Dictionary\cache"), ScanRecursive = true, PathType = ePathType.Folder });
                    LsPrivacyPathList.Add(new cPrivacyScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_CGTrace, TraceType = ePrivacyTraceType.CGTrace, SubTraceType = eSubPrivacyTraceType.Visited_links, PathToScan = SystemIOPath.Combine(x, @"Default\Visited Links"), ScanRecursive = true, PathType = ePathType.Folder });
                    LsPrivacyPathList.Add(new cPrivacyScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_CGTrace, TraceType = ePrivacyTraceType.CGTrace, SubTraceType = eSubPrivacyTraceType.History, PathToScan = SystemIOPath.Combine(x, @"Default\Local Storage"), ScanRecursive = true, PathType = ePathType.Folder });
                    LsPrivacyPathList.Add(new cPrivacyScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_CGTrace, TraceType = ePrivacyTraceType.CGTrace, SubTraceType = eSubPrivacyTraceType.History, PathToScan = SystemIOPath.Combine(x, @"Default\Visited Links"), ScanRecursive = true, PathType = ePathType.Folder });
                    LsPrivacyPathList.Add(new cPrivacyScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_CGTrace, TraceType = ePrivacyTraceType.CGTrace, SubTraceType = eSubPrivacyTraceType.Session, PathToScan = SystemIOPath.Combine(x, @"Default\User StyleSheets"), ScanRecursive = true, PathType = ePathType.File });
                    LsPrivacyPathList.Add(new cPrivacyScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_CGTrace, TraceType = ePrivacyTraceType.CGTrace, SubTraceType = eSubPrivacyTraceType.Session, PathToScan = SystemIOPath.Combine(x, @"Default\User StyleSheets"), ScanRecursive = true, PathType = ePathType.File });
                    LsPrivacyPathList.Add(new cPrivacyScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_CGTrace, TraceType = ePrivacyTraceType.CGTrace, SubTraceType = eSubPrivacyTraceType.Session, PathToScan = SystemIOPath.Combine(x, @"Default\Sessions"), ScanRecursive = true, PathType = ePathType.Folder });
                    LsPrivacyPathList.Add(new cPrivacyScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_CGTrace, TraceType = ePrivacyTraceType.CGTrace, SubTraceType = eSubPrivacyTraceType.Session, PathToScan = SystemIOPath.Combine(x, @"Default\Session Storage"), ScanRecursive = true, PathType = ePathType.Folder });
                });
                #endregion
                // The Recycle Bin item has an empty PathToScan and is not recursive. PathType
                // ShellFolder is all that identifies where it points.
                LsPrivacyPathList.Add(new cPrivacyScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_System, TraceType = ePrivacyTraceType.System, SubTraceType = eSubPrivacyTraceType.System_RecycleBin, PathToScan = "", ScanRecursive = false, PathType = ePathType.ShellFolder });
            }
            catch (Exception Ex)
            {

                GlobalObjects.AppLogger.LogException("GetPrivacyPathsToScan", Ex);
            }
            return LsPrivacyPathList;
        }



        /// <summary>
        /// Adds junk items in this order: CBS logs, the user temp folder, Windows\Temp, the
        /// ServiceProfiles folder, one font cache folder per service account, and the thumbnail
        /// cache. If an exception is thrown, it is logged and the items added before it are
        /// returned.
        /// </summary>
        public static List<cJunkScanItem> GetJunkPathsToScan()  //return paths
        {
            // Cleared before the try, so a failure before the new list is created returns null
            // rather than the previous run's list.
            LsJunkPathList = null;
            try
            {
                // Supplies the service account names that the font cache entries below are built
                // from.
                BrileDor.Utility.cHardwareManager hardwareManager = new BrileDor.Utility.cHardwareManager();
                LsJunkPathList = new List<cJunkScanItem>();

                //Temp path
                string UsersTemplates = Environment.GetEnvironmentVariable("USERTEMPLATE") + @"\AppData\Local\Temp\";
                string ShWindowspath;
                #region Variablelist(Queue)
                string ShDesktopPath = BrileDor.Utility.NativeWin32Calls.GetShFolderPath(BrileDor.Base.cEnumsAll.CSIDL.CSIDL_COMMON_DESKTOPDIRECTORY);
                string ShFavoritespath = BrileDor.Utility.NativeWin32Calls.GetShFolderPath(BrileDor.Base.cEnumsAll.CSIDL.CSIDL_FAVORITES);
                string ShAllAppDatapath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                string ShCommonProgramspath = BrileDor.Utility.NativeWin32Calls.GetShFolderPath(BrileDor.Base.cEnumsAll.CSIDL.CSIDL_COMMON_PROGRAMS);
                string ShCommonStartUppath = BrileDor.Utility.NativeWin32Calls.GetShFolderPath(BrileDor.Base.cEnumsAll.CSIDL.CSIDL_COMMON_STARTUP);
                string ShProgramFilespath = BrileDor.Utility.NativeWin32Calls.GetShFolderPath(BrileDor.Base.cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES);
                string ShProgramFilesCommonpath = BrileDor.Utility.NativeWin32Calls.GetShFolderPath(BrileDor.Base.cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES_COMMON);
                // The Windows folder is the base for the CBS log, Windows\Temp and ServiceProfiles
                // entries.
                ShWindowspath = BrileDor.Utility.NativeWin32Calls.GetShFolderPath(BrileDor.Base.cEnumsAll.CSIDL.CSIDL_WINDOWS);
                string ShWindowsPf3264path = BrileDor.Utility.NativeWin32Calls.GetShFolderPath(BrileDor.Base.cEnumsAll.CSIDL.CSIDL_SYSTEM);
                string ShRoamingAppDatapath = BrileDor.Utility.NativeWin32Calls.GetShFolderPath(BrileDor.Base.cEnumsAll.CSIDL.CSIDL_APPDATA);
                string ShLocalAppDatapath = BrileDor.Utility.NativeWin32Calls.GetShFolderPath(BrileDor.Base.cEnumsAll.CSIDL.CSIDL_LOCAL_APPDATA);
                string tempPath = Environment.GetEnvironmentVariable("TMP");
                #endregion

                #region Junk
                // System
                string TempPath = SystemIOPath.GetTempPath();
                // for LogFileActivity
                LsJunkPathList.Add(new cJunkScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_LogFilesActivityTrace, TraceType = eJunkTraceType.LogFilesActivityTrace, PathToScan = SystemIOPath.Combine(ShWindowspath, @"Logs\CBS"), ScanRecursive = true, PathType = ePathType.Folder });
                // for TempFiles
                LsJunkPathList.Add(new cJunkScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_TempFiles, TraceType = eJunkTraceType.TempFiles, PathToScan = TempPath, ScanRecursive = true, PathType = ePathType.Folder });
                // Adds the machine-wide Windows\Temp folder as well as the per-user temp path from
                // GetTempPath.
                LsJunkPathList.Add(new cJunkScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_TempFiles, TraceType = eJunkTraceType.TempFiles, PathToScan = SystemIOPath.Combine(ShWindowspath, @"Temp"), ScanRecursive = true, PathType = ePathType.Folder});

                // WPF Font Cache
                LsJunkPathList.Add(new cJunkScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_WPFFont, TraceType = eJunkTraceType.WPFFont, PathToScan = SystemIOPath.Combine(ShWindowspath, @"ServiceProfiles"), ScanRecursive = true, PathType = ePathType.File });
                // Each service account name x gives a FontCache folder such as
                // Windows\ServiceProfiles\LocalService\AppData\Local\FontCache, matched with
                // FileStartsWith and extension .dat. If GetAllServiceUsers throws, the thumbnail
                // cache item after this loop is never added.
                hardwareManager.GetAllServiceUsers().ForEach(x =>
                {
                    LsJunkPathList.Add(new cJunkScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_WPFFont, TraceType = eJunkTraceType.WPFFont, PathToScan = SystemIOPath.Combine(String.Format(@"{0}\ServiceProfiles\{1}", ShWindowspath, x), @"AppData\Local\FontCache"), ExtensionToScan = ".dat", ScanRecursive = true, PathType = ePathType.FileStartsWith });
                });

                // Thumb cache
                LsJunkPathList.Add(new cJunkScanItem() { SubType = BrileDor.Base.eSubTypes.Disk_ThumbCache, TraceType = eJunkTraceType.ThumbnailCache, PathToScan = SystemIOPath.Combine(ShLocalAppDatapath, @"Microsoft\Windows\Explorer"), ExtensionToScan = "db", ScanRecursive = true, PathType = ePathType.Folder });

                #endregion
            }
            catch (Exception Ex)
            {

                GlobalObjects.AppLogger.LogException("GetJunkPathsToScan", Ex);
            }
            return LsJunkPathList;
        }

        /// <summary>
        /// Returns true only when both the write check and the read check pass. Otherwise it writes
        /// the filename to the verbose log and returns false.
        /// </summary>
        private static Boolean CheckAccessRights(string filename)
        {
            BrileDor.Utility.UserFileAccessRights oRw = new BrileDor.Utility.UserFileAccessRights(filename);
            if (oRw.canWrite() == true && oRw.canRead() == true)
            {
                return true;
            }
            else
            {
                BrileDor.Base.GlobalObjects.AppLogger.WriteLogVerbose(filename + "->  Has no permission", new object[0]);
                return false;
            }
        }

        /// <summary>
        /// Returns all subdirectories below startLocation. Each level first lists its immediate
        /// children, then appends every child's descendants in turn, so C:\a with children b and c
        /// gives b, c, then b's subtree, then c's subtree.
        /// </summary>
        private static List<string> GetAllDirectoriesRecursive(string startLocation)
        {
            List<string> dirs = new List<string>();
            // Each level has its own catch. An access failure deep in the tree is logged at that
            // level and returns what that level gathered, while the parent level carries on.
            try
            {
                foreach (var dir in Directory.GetDirectories(startLocation))
                {
                    dirs.Add(dir);
                }

                // The children are enumerated a second time for the recursion. If this call
                // throws, the children already added stay in the result.
                foreach (var dir in Directory.GetDirectories(startLocation))
                {
                    dirs.AddRange(GetAllDirectoriesRecursive(dir));
                }
            }
            catch (Exception Ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("Getting_all_unauthorized_directories_and_folders_recursively", Ex);
            }
            return dirs;
        }

        /// <summary>
        /// Adds every file at or below sDir to the caller's list and returns that same list. The
        /// folder's own files come first, then each subfolder's files in turn. A missing directory
        /// leaves the list as it was.
        /// </summary>
        public static List<string> GetFilesList(string sDir, ref List<string> files)
        {
            try
            {
                if (Directory.Exists(sDir))
                {
                    // A failure while listing this folder is logged. The rest of this folder is
                    // then skipped, but the caller's loop goes on with the sibling folders.
                    try
                    {
                        foreach (string f in System.IO.Directory.GetFiles(sDir))
                        {
                            try
                            {

                                files.Add(f);
                            }
                            catch (Exception Ex)
                            {
                                BrileDor.Base.GlobalObjects.AppLogger.LogException("GetFilesList", Ex);
                            }
                        }

                        foreach (string d in System.IO.Directory.GetDirectories(sDir))
                        {
                            try
                            {
                                // The recursion appends to the same list, so the files of deeper
                                // folders come after the parent's files.
                                GetFilesList(d, ref files);
                            }
                            catch (Exception Ex)
                            {
                                BrileDor.Base.GlobalObjects.AppLogger.LogException("GetFilesList", Ex);
                            }
                        }
                    }
                    catch (Exception Ex)
                    {
                        BrileDor.Base.GlobalObjects.AppLogger.LogException("GetFilesList", Ex);
                    }
                }
            }
            catch (Exception Ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("GetFilesList", Ex);
            }
            return files;
        }

        /// <summary>
        /// The native GetFileAttributes reports failure as INVALID_FILE_ATTRIBUTES, which is -1
        /// when read as a signed value. Any other result counts as existing, so an existing
        /// directory also returns true here.
        /// </summary>
        public static Boolean FileExists(string File)
        {
            return !(NativeWin32Calls.GetFileAttributes(File) == -1);
        }

        public static Boolean DirectoryExists(string path)
        {
            // PathFileExists returns nonzero for an existing file or folder. Only a result of
            // exactly 1 is treated as true here.
            return NativeWin32Calls.PathFileExists(path) == 1;
        }

        #endregion
    }
}
