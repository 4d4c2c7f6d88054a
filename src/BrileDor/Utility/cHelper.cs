/*
 * Collects Windows-side helpers for the application: closing, focusing and launching processes,
 * mapping registry root names to keys and hives, reading shortcut targets, checking disk space,
 * shutting down, moving and reading files, replacing keywords in text, and detecting whether
 * software is installed. The install checks form the deepest path: CheckPathInstalled(cPathItem)
 * sends file paths and plain key checks to the string overload, and sends value checks to
 * RegGetValues, which uses ParseSplitValues for list matches. Both overloads invert their answer
 * when CheckPathAsExists is set. Many methods log exceptions through GlobalObjects.AppLogger and
 * return a default value instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Management;
using System.Security;
using System.Security.Principal;
using System.ServiceProcess;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Xml;
using IWshRuntimeLibrary;
using Microsoft.Win32;
using MessageBox = System.Windows.Forms.MessageBox;
using Microsoft.VisualBasic;
using BrileDor;
using BrileDor.Base;
using BrileDor.Upgrader;
using static BrileDor.Base.cRegMainLight;

namespace BrileDor.Utility
{
    /// <summary>
    /// Has no fields, so its methods share no state and can be called in any order on any instance.
    /// </summary>
    public class cHelper
    {
        /// <summary>
        /// This method is used to close all instances of a process
        /// </summary>
        /// <param name="sProcessName">Process to be closed</param>
        public void KillProcess(string sProcessName)
        {
            // The name is passed without the ".exe" extension; each matching process is collected
            // at this moment, and processes started later are not affected.
            Process[] prs = Process.GetProcessesByName(sProcessName.ToLower());
            // All() is used only to visit every process, since the lambda always returns true;
            // each Kill failure (for example access denied or an already exited process) is
            // swallowed so the remaining processes are still tried.
            _= prs.All(x => { try { x.Kill(); } catch (System.Exception) { /* No log */ } return true; });
        }

        /// <summary>
        /// Bring a process to front
        /// </summary>
        /// <param name="sProcName">Process Name</param>
        public bool BringProcessToFront(string sProcName)
        {
            Process[] foundProcess = Process.GetProcessesByName(sProcName);
            // Only the first process with this name is used when several share it.
            if (foundProcess.Length > 0)
            {
                IntPtr pointer = foundProcess[0].MainWindowHandle;

                // A minimized window is restored first, because bringing an iconic window to the
                // foreground alone would leave it minimized.
                if (NativeWin32Calls.IsIconic(pointer))
                {
                    NativeWin32Calls.ShowWindowAsync(pointer, (int)SHOW_WINDOW.SW_RESTORE);
                }
                NativeWin32Calls.SetForegroundWindow(pointer);
                // Returns true whenever a matching process exists, whatever the window calls did,
                // including when the process has no main window handle.
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Provides the Key name from string
        /// </summary>
        public RegistryKey GetRootKeyFromString(string sHive)
        {
            // Lowercasing makes the match case-insensitive: "HKLM" and "HKEY_Local_Machine" both
            // select LocalMachine; a null argument throws here.
            sHive = sHive.ToLower();
            RegistryKey oRs = null;

            switch (sHive)
            {
                case "hkey_classes_root":
                    oRs = Registry.ClassesRoot;
                    break;
                case "hkey_current_user":
                    oRs = Registry.CurrentUser;
                    break;
                case "hkey_local_machine":
                    oRs = Registry.LocalMachine;
                    break;
                case "hkey_users":
                    oRs = Registry.Users;
                    break;

                // Short aliases map to the same roots as the full names; any other text leaves the
                // result null, so callers must check before opening subkeys.
                case "hkcr":
                    oRs = Registry.ClassesRoot;
                    break;
                case "hkcu":
                    oRs = Registry.CurrentUser;
                    break;
                case "hklm":
                    oRs = Registry.LocalMachine;
                    break;
                case "hku":
                    oRs = Registry.Users;
                    break;
            }
            return oRs;
        }

        /// <summary>
        /// Provides the Key name from string
        /// </summary>
        public RegistryHive GetRootHiveFromString(string sHive)
        {
            sHive = sHive.ToLower();
            // Unlike GetRootKeyFromString, an unrecognised name falls back to LocalMachine rather
            // than null, e.g. "hkcc" yields RegistryHive.LocalMachine.
            RegistryHive oRs = RegistryHive.LocalMachine;

            switch (sHive)
            {
                case "hkey_classes_root":
                    oRs = RegistryHive.ClassesRoot;
                    break;
                case "hkey_current_user":
                    oRs = RegistryHive.CurrentUser;
                    break;
                case "hkey_local_machine":
                    oRs = RegistryHive.LocalMachine;
                    break;
                case "hkey_users":
                    oRs = RegistryHive.Users;
                    break;

                case "hkcr":
                    oRs = RegistryHive.ClassesRoot;
                    break;
                case "hkcu":
                    oRs = RegistryHive.CurrentUser;
                    break;
                case "hklm":
                    oRs = RegistryHive.LocalMachine;
                    break;
                case "hku":
                    oRs = RegistryHive.Users;
                    break;
            }
            return oRs;
        }

        /// <summary>
        /// Provides the Key object from ROOT_KEY enum
        /// </summary>
        public RegistryKey GetRootRegKeyFromEnumROOT(cRegMainLight.ROOT_KEY eHive)
        {
            // Any enum value without a case below returns null.
            RegistryKey oRs = null;

            switch (eHive)
            {
                case cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT:
                    oRs = Registry.ClassesRoot;
                    break;
                case cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER:
                    oRs = Registry.CurrentUser;
                    break;
                case cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE:
                    oRs = Registry.LocalMachine;
                    break;
                case cRegMainLight.ROOT_KEY.HKEY_USERS:
                    oRs = Registry.Users;
                    break;
                case cRegMainLight.ROOT_KEY.HKEY_PERFORMANCE_DATA:
                    oRs = Registry.PerformanceData;
                    break;
                case cRegMainLight.ROOT_KEY.HKEY_CURRENT_CONFIG:
                    oRs = Registry.CurrentConfig;
                    break;
                case cRegMainLight.ROOT_KEY.HKEY_DYN_DATA:
                    oRs = Registry.DynData;
                    break;
            }
            return oRs;
        }

        /// <summary>
        /// Provides the Hive object from ROOT_KEY enum
        /// </summary>
        public RegistryHive GetRootRegHiveFromEnumROOT(cRegMainLight.ROOT_KEY eHive)
        {
            // An enum value without a case below yields LocalMachine, matching the string
            // overload's default.
            RegistryHive oRs = RegistryHive.LocalMachine;

            switch (eHive)
            {
                case cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT:
                    oRs = RegistryHive.ClassesRoot;
                    break;
                case cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER:
                    oRs = RegistryHive.CurrentUser;
                    break;
                case cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE:
                    oRs = RegistryHive.LocalMachine;
                    break;
                case cRegMainLight.ROOT_KEY.HKEY_USERS:
                    oRs = RegistryHive.Users;
                    break;
                case cRegMainLight.ROOT_KEY.HKEY_PERFORMANCE_DATA:
                    oRs = RegistryHive.PerformanceData;
                    break;
                case cRegMainLight.ROOT_KEY.HKEY_CURRENT_CONFIG:
                    oRs = RegistryHive.CurrentConfig;
                    break;
                case cRegMainLight.ROOT_KEY.HKEY_DYN_DATA:
                    oRs = RegistryHive.DynData;
                    break;
            }
            return oRs;
        }

        /// <summary>
        /// Function to convert shortcut file to target path of application.
        /// </summary>
        /// <param name="shortcutFilename">Shourtcut file path</param>
        /// <returns>Target file path</returns>
        public string GetShortcutTargetFile(string shortcutFilename)
        {
            string targetFilename = string.Empty;
            try
            {
                // CreateShortcut on an existing .lnk path loads that shortcut, so TargetPath reads
                // its stored target; an empty string is returned if the COM call fails.
                WshShell shell = new WshShell();
                IWshShortcut link = (IWshShortcut)shell.CreateShortcut(shortcutFilename);
                targetFilename = link.TargetPath;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GetShortcutTargetFile", ex);
            }
            return targetFilename;
        }

        /// <summary>
        /// This method returns the URL from URL Shortcut Files
        /// </summary>
        /// <param name="filePath">Shortcut Path</param>
        /// <returns>URL</returns>
        public string GetInternetShortcut(string filePath)
        {
            string URL = "";
            // Opening the file is outside any try block, so a missing or locked file throws to the
            // caller.
            using (TextReader reader = new StreamReader(filePath))
            {
                string fileContent = "";
                while ((fileContent = reader.ReadLine()) != null)
                {
                    // The match is case-sensitive and stops at the first line starting with
                    // "URL="; with no such line the result is an empty string.
                    if (fileContent.StartsWith("URL="))
                    {
                        // Splitting into at most two parts keeps any '=' inside the URL: "URL=a=b"
                        // gives "a=b".
                        string[] strSplit = fileContent.Split(new char[] { '=' }, 2);
                        if (strSplit.Length > 0)
                        {
                            URL = strSplit[1];
                            break;
                        }
                    }
                }
            }
            return URL;
        }

        private Capture[] GetValueCaptures(string input)
        {
            string pattern = @"(?'value'(?'variable_expanded'(?:\{?\b(?(?=(\w+%\s)+\w+%\b))([\w ]++(?=%)))+%?)|(?'variable'\b(?(?=(\w+\s)+\w+\b)([\w ]++))))\}?";
            Match m = Regex.Match(input, pattern);
// Merges the captures of groups 1 and 2 into one array ordered by where each capture starts in the
// input.
var result =            
                m.Groups[1].Captures
                      .Cast<Capture>()
                      .Concat(m.Groups[2].Captures.Cast<Capture>())
                      .OrderBy(capture => capture.Index)
                      .ToArray();
return result;
        }

        #region Method to find Min Disk Space Avalaible

        /// <summary>
        /// Checks Disk Space
        /// </summary>
        /// <param name="bCloseMain">Exit the application when there is not enough space</param>
        /// <param name="SizeMb">>Size In Mega Bytes</param>   
        public bool FetchMinDiskSpace(bool bCloseMain, ulong SizeMb = 0) // in MB
        {
            // Zero, the default, means a 600 MB requirement.
            if (SizeMb == 0)
            {
                SizeMb = 600;
            }
            // The check is made on the root of the drive holding the user's application data
            // folder, not on the system drive.
            bool bReturn = NativeWin32Calls.IsMinDiskAvalaible(Directory.GetDirectoryRoot(GlobalObjects.GetUserAppData()), SizeMb);

            if (!bReturn)
            {
                try
                {
                    // With bCloseMain the process exits right after the message, so the return
                    // below is reached only on the other path or if showing the message throws.
                    if (bCloseMain)
                    {
                        MessageBox.Show(string.Format(StringLoader.GetString("strNoSpaceInDisk"), SizeMb.ToString()), GlobalObjects.GetProductNameDesc(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Environment.Exit(0);
                    }
                    else
                    {
                        MessageBox.Show(string.Format(StringLoader.GetString("strMinDownloadOpt"), SizeMb.ToString()), GlobalObjects.GetProductNameDesc(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException("FetchMinDiskSpace", ex);
                }
                // Returns false on low space even when the message itself failed and was logged.
                return false;
            }
            return true;
        }

        #endregion Method to find Min Disk Space Avalaible

        #region Method to Get System Drive Space Details

        public cSystemDriveSpaces GetSystedDriveSpaces()
        {
            cSystemDriveSpaces oSystemDrive = null;
            try
            {
                // The result object is created before the native call, so if a later step throws,
                // the caller gets a partly filled object; it is null only if construction itself
                // fails.
                oSystemDrive = new cSystemDriveSpaces();
                ulong freeBytesAvailable;
                ulong totalNumberOfBytes;
                ulong totalNumberOfFreeBytes;

                // Measures the drive that holds the Windows system directory, e.g. "C:\".
                NativeWin32Calls.GetDiskFreeSpaceEx(System.IO.Path.GetPathRoot(Environment.SystemDirectory), out freeBytesAvailable, out totalNumberOfBytes, out totalNumberOfFreeBytes);

                oSystemDrive.nCapacity = totalNumberOfBytes;
                // Used space is derived: a 500 GB drive with 120 GB free reports 380 GB used, all
                // in bytes.
                oSystemDrive.nUsedSpace = totalNumberOfBytes - totalNumberOfFreeBytes;
                oSystemDrive.nFreeSpace = totalNumberOfFreeBytes;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GetSystedDriveSpaces", ex);
            }
            return oSystemDrive;
        }

        #endregion Method to Get System Drive Space Details

        #region Process Execute Methods

        public int RunProcess(string FileName, string Args, bool waitforexit = true, bool ShellExecute = true, bool createNoWindow = true)
        {
            // Stays 0 when waitforexit is false, so 0 then does not mean success.
            int exitCode = 0;
            Process processtoRun = new Process();
            processtoRun.StartInfo.FileName = FileName;
            processtoRun.StartInfo.Arguments = Args;
            processtoRun.StartInfo.UseShellExecute = ShellExecute;
            processtoRun.StartInfo.CreateNoWindow = createNoWindow;

            // A hidden window style is only set when no window is requested.
            if (createNoWindow)
                processtoRun.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

            processtoRun.Start();

            if (waitforexit)
            {
                processtoRun.WaitForExit();
                exitCode = processtoRun.ExitCode;
            }
            return exitCode;
        }

        /// <summary>
        /// Returns only standard output; the whole stream is read before the optional wait.
        /// </summary>
        public string RunProcessStd(string FileName, string Args, bool waitforexit = true, bool ShellExecute = false, bool createNoWindow = true)
        {
            StringBuilder strbuilder = new StringBuilder();
            Process processtoRun = new Process();
            processtoRun.StartInfo.FileName = FileName;
            processtoRun.StartInfo.Arguments = Args;
            // Redirecting output requires ShellExecute to stay false; passing true makes Start
            // throw InvalidOperationException.
            processtoRun.StartInfo.UseShellExecute = ShellExecute;

            processtoRun.StartInfo.RedirectStandardOutput = true;
            processtoRun.StartInfo.RedirectStandardError = true;            

            processtoRun.Start();
            // Standard error is drained asynchronously and discarded, so a child writing a lot to
            // stderr cannot fill that pipe and stall while stdout is being read to the end.
            processtoRun.BeginErrorReadLine();


            var outstream = processtoRun.StandardOutput;
            // ReadToEnd blocks until the child closes its output, normally at exit, so even with
            // waitforexit false the call waits for the output to finish.
            strbuilder.Append(outstream.ReadToEnd());
            if (waitforexit)
                processtoRun.WaitForExit();

            return strbuilder.ToString();
        }

        #endregion Process Execute Methods

        #region Shut Down same as windows key shut down
        
        public void Shutdown(BrileDor.Base.cEnumsAll.eShutDownType oType)
        {
            try
            {
                ManagementClass win32Shutdown = new ManagementClass("Win32_OperatingSystem");
                win32Shutdown.Get();
                // Shutting down through WMI needs the shutdown privilege enabled on the
                // connection.
                win32Shutdown.Scope.Options.EnablePrivileges = true;
                ManagementBaseObject paramsForMethod = win32Shutdown.GetMethodParameters("Win32Shutdown");

                //http://msdn.microsoft.com/en-us/library/windows/desktop/aa394058(v=vs.85).aspx
                // Flag: Value:
                // Shutdown 1
                // Power Off 8
                // Reboot  2
                paramsForMethod["Flags"] = ((int)oType).ToString();
                // The flag value sent is the integer value of oType, so the enum values must match
                // Win32Shutdown's flag codes.
                paramsForMethod["Reserved"] = "0";

                // ManagementObjectCollection - Represents the resulting collection of management objects// 
                //Gets the ManagementObjectCollection that is the result of the enumeration.//
                foreach (ManagementObject manObj in win32Shutdown.GetInstances())
                {
                    manObj.InvokeMethod("Win32Shutdown", paramsForMethod, null);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Shutdown", ex);
                GlobalObjects.AppLogger.WriteLogVerbose("Switch to WinMgmt Proces Call for Shutdown");
                // The fallback always requests an immediate power-down shutdown, whatever oType
                // asked for.
                WinMgmtShutdown();
            }
        }

        internal void WinMgmtShutdown()
        {
            try
            {
                // "/s /t 0" shuts down with zero seconds delay; the process is started and not
                // waited on.
                ProcessStartInfo start = new ProcessStartInfo("shutdown", "/s /t 0");
                start.CreateNoWindow = true;
                start.UseShellExecute = false;
                Process.Start(start);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WinMgmtShutdown", ex);
            }
        }

        #endregion Shut Down same as windows key shut down

        #region Method to Return respective OS Object

        /// <summary>
        /// Method return's false if operating system is more than xp
        /// </summary>        
        public bool IsWindowsXp()
        {
            var vers = Environment.OSVersion.Version;

            // Any version with major number 5 or lower counts, e.g. 5.1 gives true and 6.1 gives
            // false.
            return vers.Major <= 5;// xp
        }

        public bool IsWindowsXpOrAbove()
        {
            var vers = Environment.OSVersion.Version;
            // Major 5 or higher: 5.1 and 10.0 both give true.
            return (vers.Major >= 5);
        }

        public bool IsWindows8Above()
        {
            OperatingSystem os = Environment.OSVersion;
            // Windows 8 is version 6.2, so 6.1 gives false, 6.2 and 6.3 give true, and any major
            // above 6 gives true.
            return os.Platform == PlatformID.Win32NT && (os.Version.Major > 6 || (os.Version.Major == 6 && os.Version.Minor >= 2));
        }

        #endregion Method to Return respective OS Object

        #region Move File

        public void MoveFile(string source, string destination)
        {
            try
            {
                // Empty or null arguments, or a missing source, make the call do nothing and
                // report nothing.
                if (!string.IsNullOrEmpty(source) && !string.IsNullOrEmpty(destination))
                {
                    if (System.IO.File.Exists(source))
                    {
                        // File.Move fails when the destination exists, so an existing target is
                        // removed first; clearing its attributes allows deleting a read-only or
                        // hidden file.
                        if (System.IO.File.Exists(destination))
                        {
                            System.IO.File.SetAttributes(destination, System.IO.FileAttributes.Normal);
                            System.IO.File.Delete(destination);
                        }

                        // The source's attributes are cleared before moving, so the moved file
                        // arrives with Normal attributes.
                        System.IO.File.SetAttributes(source, System.IO.FileAttributes.Normal);
                        System.IO.File.Move(source, destination);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MoveFile", ex);
            }
        }

        internal bool IsFinanceAppExist()
        {
            try
            {
                

                return true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("IsFinanceAppExist", ex);
            }

            return false;
        }

        #endregion Move File

        #region Mobile Tab Status

        public cEnumsAll.ePhoneTabStatus GetPhoneTabStatus(bool TopTab = false)
        {
            // The caller gets one of four states: unregistered top tab uses the phone display
            // setting first, then IsFinanceAppExist to choose Recommended or Activate Now.
            if (GlobalObjects.LicManager.regDetails.RegStatus != eRegStats.Registered)
            {
                if (TopTab)
                {
                    if (GlobalObjects.GetPhoneDisplayStatus())
                    {
                        return cEnumsAll.ePhoneTabStatus.ShowPhoneTab; //"Mobile";
                    }
                    else
                    {
                        //If its a finance we show the Buy now label(Downgrade)
                        if (!IsFinanceAppExist())
                        {
                            return cEnumsAll.ePhoneTabStatus.ShowRecommended; //"Buy Now";
                        }
                        else
                        {
                            return cEnumsAll.ePhoneTabStatus.ShowActivateNow;// "Activate Now";
                        }
                    }
                }
                else
                {
                    // For the non-top tab an unregistered user gets either Activate Now or the
                    // phone tab, decided only by the phone display setting.
                    if (!GlobalObjects.GetPhoneDisplayStatus())
                    {
                        return cEnumsAll.ePhoneTabStatus.ShowActivateNow; //"Activate Now";
                    }
                    else
                    {
                        return cEnumsAll.ePhoneTabStatus.ShowPhoneTab; //"Mobile";
                    }
                }
            }
            else
            {
                // Registered users never see the phone tab; IsFinanceAppExist chooses Recommended
                // or the registered status.
                if (!IsFinanceAppExist())
                {
                    return cEnumsAll.ePhoneTabStatus.ShowRecommended;// "Buy Now";
                }
                else
                {
                    return cEnumsAll.ePhoneTabStatus.ShowRegisteredStatus;
                }
            }
        }

        #endregion Mobile Tab Status

        #region Udpate Start Menu

        public void UpdateStartMenuBuyNow(bool bFromActivation = false)
        {
            try
            {
                // The shortcut lives in the all-users Start Menu programs folder under a subfolder
                // named for the product.
                string strProductPath = System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_COMMON_PROGRAMS), GlobalObjects.GetProductNameDesc());
                string strLnk = System.IO.Path.Combine(strProductPath, GlobalObjects.GetProductNameDesc() + ".lnk");
                if (bFromActivation)
                {
                    // After activation the shortcut handled is the one named after the trimmed Buy
                    // Now label, not the product shortcut.
                    strLnk = System.IO.Path.Combine(strProductPath, StringLoader.GetString("strBuyNowLbl").Trim() + ".lnk");
                }

                GlobalObjects.AppLogger.WriteLogVerbose(strLnk);

                // The hidden copy is kept in the application's startup folder under the same file
                // name, so it can be moved back into the Start Menu later.
                string strLnkHideSrc = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, System.IO.Path.GetFileName(strLnk));
                if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered)
                {
                    GlobalObjects.SetAppRegStatus(true);
                    //Reg Case
                    if (System.IO.File.Exists(strLnk))
                    {
                        // A registered user has the shortcut removed from the Start Menu: moved to
                        // the hidden location, or deleted when a hidden copy is already there.
                        if (!System.IO.File.Exists(strLnkHideSrc))
                        {
                            System.IO.File.Move(strLnk, strLnkHideSrc);
                        }
                        else
                        {
                            System.IO.File.Delete(strLnk);
                        }
                    }
                }
                else
                {
                    GlobalObjects.SetAppRegStatus(false);
                    //UnReg->Reg case
                    if (System.IO.File.Exists(strLnkHideSrc) && System.IO.Directory.Exists(strProductPath) && !System.IO.File.Exists(strLnk))
                    {
                        System.IO.File.Move(strLnkHideSrc, strLnk);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UpdateStartMenuBuyNow", ex);
            }
        }

        #endregion Udpate Start Menu

        #region Device Manager Related
        /// <summary>
        /// Clear Saved Icons
        /// </summary>
        public void ClearSavedIcons()
        {
            try
            {
                // Only files directly in the icon folder are deleted; subfolders stay, and the
                // first file that fails to delete stops the rest.
                System.IO.Directory.GetFiles(GlobalObjects.GetIconSavePath()).ToList().ForEach(x => System.IO.File.Delete(x));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ClearSavedIcons", ex);
            }
        }
        #endregion

        #region File Read Helpers

        /// <summary>
        /// Checks that the path holds no invalid characters
        /// </summary>
        public bool IsValidFile(string sPth)
        {
            bool bValid = false;
            try
            {
                // Only checks for characters that can never appear in a path; it does not check
                // that the file exists, and a null path is logged and gives false.
                bValid = sPth.IndexOfAny(System.IO.Path.GetInvalidPathChars()) == -1;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("IsValidFile", ex);
            }
            return bValid;
        }

        /// <summary>
        /// Reads all bytes of a file, allowing other writers
        /// </summary>
        public byte[] FleReadAllByte(string sFle)
        {
            byte[] fileBytes = null;
            try
            {
                // An invalid path returns null without trying to open the file, so callers must
                // treat null as a failed read.
                if (IsValidFile(sFle))
                {
                    // FileShare.ReadWrite lets the file be read while another process has it open
                    // for writing.
                    using (System.IO.FileStream fs = new System.IO.FileStream(sFle, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                    {
                        fileBytes = new byte[fs.Length];
                        fs.Read(fileBytes, 0, (int)fs.Length);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("FleReadAllByte", ex);
            }
            return fileBytes;
        }

        #endregion File Read Helpers
                
        #region Helper Method to Process List Content - For Caption, ToolTip, HyperLink, and Hyperlink Description
        /// <summary>
        /// ToolTip Helper
        /// </summary>
        /// <param name="sInputContent"></param>
        /// <returns>String</returns>
        public string ContentParser(string sInputContent)
        {
            KeywordManager mgr = null;
            var result = string.Empty;
            try
            {                
                mgr = new KeywordManager();
                // The keyword keys are joined as regex alternatives, e.g. keys K1 and K2 become
                // "K1|K2"; where two keys match at the same position the earlier one in the list
                // wins.
                var reg = new Regex(string.Join("|", mgr.KeywordList.Keys.ToArray()));
                // Each match is looked up by its matched text, so the replacement is that
                // keyword's current value.
                result = reg.Replace(sInputContent, m => mgr.KeywordList[m.Value].ToString());
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ContentParser ", ex);
            }
            finally
            {
                mgr = null;
            }
            // On any error the result is an empty string, not the original text.
            return result;
        }

        /// <summary>
        /// Used in CommonService related to Registered Status
        /// </summary>
        /// <param name="sInputURL"></param>
        /// <param name="oSmartAppNag"></param>
        public string URLContentParser(string sInputURL, cEnumsAll.eSmartAppNag oSmartAppNag = cEnumsAll.eSmartAppNag.None)
        {
            KeywordManager mgr = null;
            var result = string.Empty;
            try
            {
                mgr = new KeywordManager();
                // URL keywords are loaded for the given nag type before the pattern is built, so
                // the replaced values depend on oSmartAppNag.
                mgr.FillURLKeywordList(oSmartAppNag);
                var reg = new Regex(string.Join("|", mgr.KeywordList.Keys.ToArray()));
                result = reg.Replace(sInputURL, m => mgr.KeywordList[m.Value].ToString());
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ContentParser ", ex);
            }
            finally
            {
                mgr = null;
            }
            return result;
        }

        #endregion Helper Method to Process List Content - For Caption, ToolTip, HyperLink, and Hyperlink Description

        #region Helper Method for Check Path Installed -> To be used for Software Checking 

        public bool CheckPathInstalled(string sPath, int isReg, bool CheckPathAsExists)
        {
            bool blnIsInstalled = false;

            try
            {
                BrileDor.Base.cRegMainLight reg = new BrileDor.Base.cRegMainLight();
                bool bCheckPathAsExists = CheckPathAsExists;
                // Only isReg equal to 1 means a registry path; any other value treats sPath as a
                // file path.
                if (isReg == 1)
                {
                    // The path is split at the first backslash: "HKLM\Software\X" gives root
                    // "HKLM" and subkey "Software\X"; a path without a backslash throws and the
                    // method returns false.
                    var strRootKey = sPath.Substring(0, sPath.IndexOf("\\"));
                    var strSubKey = sPath.Substring(sPath.IndexOf("\\") + 1);

                    blnIsInstalled = reg.KeyExists(BrileDor.Base.cRegMainLight.GetRootKeyFromString(strRootKey), strSubKey);

                    // On 64-bit Windows a missing key is looked for again in the 32-bit registry
                    // view.
                    if (!blnIsInstalled && NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.AMD64)
                    {
                        blnIsInstalled = RegistryExtensions.OpenBaseKey(BrileDor.Base.GlobalObjects.oHelper.GetRootHiveFromString(strRootKey), RegistryExtensions.RegistryHiveType.X86).OpenSubKey(strSubKey, false) != null;
                    }

                    //Invert code
                    if (!bCheckPathAsExists)
                    {
                        // When CheckPathAsExists is set the result is inverted, so true then means
                        // the key was not found.
                        return blnIsInstalled;
                    }
                    else
                    {
                        return !blnIsInstalled;
                    }
                }

                // File paths are split at the last backslash into folder and file name.
                if (sPath.LastIndexOf("\\") > -1)
                {
                    var strPath = sPath.Substring(0, sPath.LastIndexOf("\\") + 1);
                    var strFilePath = sPath.Substring(sPath.LastIndexOf("\\") + 1);

                    //Let's add x64 special handling
                    if (strPath.ToLower().Contains("program files"))
                    {
                        var strAppPath = strFilePath;
                        var strFullExeX64 = System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILESX86), strAppPath);
                        var strFullExe = System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES), strAppPath);

                        blnIsInstalled = cFileSystemHelper.FileExists(strFullExeX64);

                        if (!blnIsInstalled)
                        {
                            blnIsInstalled = cFileSystemHelper.FileExists(strFullExe);
                        }
                    }
                    else if (strPath.ToLower().Contains("program data"))
                    {
                        // The path is first used as a format string with the OS folder name from
                        // the 32-bit lookup.
                        blnIsInstalled = CheckFormattedPathExists(sPath, false);
                        if (!(blnIsInstalled))
                        {
                            if (sPath.Contains(".exe"))
                            {
                                // For executables a "{0}" folder is inserted after the drive, e.g.
                                // "C:\Program Data\a.exe" becomes "C:\{0}\Program Data\a.exe",
                                // then filled with the 64-bit OS folder name.
                                sPath = sPath.Replace(":\\", ":\\{0}\\");                                
                                blnIsInstalled = CheckFormattedPathExists(sPath, true);
                            }
                        }
                    }
                }

                if (!(blnIsInstalled))
                {
                    // Last attempt for every file path: expand environment variables such as
                    // %ProgramFiles% and check the file.
                    blnIsInstalled = cFileSystemHelper.FileExists(Environment.ExpandEnvironmentVariables(sPath));
                }

                //Invert code
                if (!bCheckPathAsExists)
                {
                    return blnIsInstalled;
                }
                else
                {
                    return !blnIsInstalled;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CheckPathInstalled", ex);
                // An exception returns false even when the inverted (absence) check was requested.
                return false;
            }
        }

        private bool CheckFormattedPathExists(string sPath, bool bX64)
        {
            bool blnIsInstalled = false;
            try
            {
                string strOS = string.Empty;
                strOS = OSFolderHelper.GetOSFolderName(bX64);                
                // sPath is a format string, so braces other than {0} make Format throw; that is
                // logged and counted as not found.
                var strFullExeNew = Environment.ExpandEnvironmentVariables(string.Format(sPath, strOS));
                GlobalObjects.AppLogger.WriteLogVerbose("CheckPathInstalled", new object[] { strFullExeNew });
                blnIsInstalled = cFileSystemHelper.FileExists(strFullExeNew);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CheckPathInstalledEx", ex);
            }
            return blnIsInstalled;
        }

        public bool CheckPathInstalled(cPathItem oPathItem)
        {
            bool blnIsInstalled = false;
            try
            {
                bool bCheckPathAsExists = oPathItem.CheckPathAsExists;
                // File paths and key-only registry checks go to the string overload, which already
                // handles inversion, so its result is returned unchanged.
                if (oPathItem.IsReg == 0 || oPathItem.ValidationType == BrileDor.Upgrader.eRegistryValidationType.Key)
                {
                    blnIsInstalled = CheckPathInstalled(oPathItem.Path, oPathItem.IsReg, oPathItem.CheckPathAsExists);
                    return blnIsInstalled;
                }

                //For Reg as like before
                try
                {
                    RegistryExtensions.RegistryHiveType eRegHiveType = RegistryExtensions.RegistryHiveType.Default;
                    // On a 32-bit platform the 32-bit view is read; otherwise the default view is
                    // read first.
                    if (NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.X86)
                    {
                        eRegHiveType = RegistryExtensions.RegistryHiveType.X86;
                    }
                    var strRootKey = oPathItem.Path.Substring(0, oPathItem.Path.IndexOf("\\"));
                    var strSubKey = oPathItem.Path.Substring(oPathItem.Path.IndexOf("\\") + 1);
                    blnIsInstalled = RegGetValues(strRootKey, strSubKey, eRegHiveType, oPathItem);

                    //Not found
                    if (!blnIsInstalled && NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.AMD64)
                    {
                        eRegHiveType = RegistryExtensions.RegistryHiveType.X86;

                        blnIsInstalled = RegGetValues(strRootKey, strSubKey, eRegHiveType, oPathItem);
                    }
                }
                catch (Exception ex)
                {
                    // A failure here is logged and the lookup counts as not found, but the
                    // inversion below still applies.
                    GlobalObjects.AppLogger.LogException("S",ex);
                }
                //Invert code
                if (!bCheckPathAsExists)
                {
                    return blnIsInstalled;
                }

                return !(blnIsInstalled);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CheckPathInstalledEx", ex);
                blnIsInstalled = false;
            }
            return blnIsInstalled;
        }

        private bool RegGetValues(string strRootKey, string strSubKey, RegistryExtensions.RegistryHiveType eRegHiveType, cPathItem oPathItem)
        {
            bool blnIsInstalled = false;
            Microsoft.Win32.RegistryKey oRegKey = null;
            List<string> lstValues = null;            
            try
            {
                // The key is opened read-only; a missing key leaves the result false for every
                // validation type.
                oRegKey = RegistryExtensions.OpenBaseKey(GetRootHiveFromString(strRootKey), eRegHiveType).OpenSubKey(strSubKey, false);

                if (oRegKey != null)
                {
                    switch (oPathItem.ValidationType)
                    {
                        case eRegistryValidationType.Key:
                            blnIsInstalled = true;
                            break;
                        case eRegistryValidationType.ValueName:
                            lstValues = new List<string>(oRegKey.GetValueNames());
                            if ((lstValues != null) && (lstValues.Count > 0))
                            {
                                // Value names are compared without regard to case.
                                blnIsInstalled = lstValues.Count(X => X.ToLower() == oPathItem.ValueName.ToLower()) > 0;
                            }
                            break;
                        case eRegistryValidationType.ExactValueData:
                            object oData = oRegKey.GetValue(oPathItem.ValueName);
                            // A value that does not exist counts as not found.
                            if (oData != null)
                            {
                                if (oPathItem.RegType == eRegistryType.DWORD)
                                {
                                    // DWORD data is compared as integers, so a stored 1 matches
                                    // expected "1".
                                    var iOldVal = Convert.ToInt32(oData);
                                    var iCurVal = Convert.ToInt32(oPathItem.ValueData);
                                    blnIsInstalled = iOldVal == iCurVal;
                                }
                                else
                                {                                    
                                    string sOldData = Convert.ToString(oData) ?? "";
                                    string sCurVal = Convert.ToString(oPathItem.ValueData) ?? "";
                                    // Non-DWORD data is compared as text without regard to case.
                                    blnIsInstalled = sOldData.ToLower() == sCurVal.ToLower();
                                }
                            }
                            break;
                        case eRegistryValidationType.ContainValueData:
                            // Here a missing value is not rejected: Convert.ToInt32(null) gives 0
                            // and Convert.ToString(null) gives "", so expected 0 or empty text
                            // still counts as found.
                            object oContainData = oRegKey.GetValue(oPathItem.ValueName);
                            if (oPathItem.RegType == eRegistryType.DWORD)
                            {
                                var oldContVal = Convert.ToInt32(oContainData);
                                var currContVal = Convert.ToInt32(oPathItem.ValueData);
                                blnIsInstalled = oldContVal == currContVal;
                            }
                            else
                            {
                                string sOldContData = Convert.ToString(oContainData) ?? "";
                                string sCurVal = Convert.ToString(oPathItem.ValueData) ?? "";
                                // Text data passes when the stored string contains the expected
                                // text, e.g. stored "ABC 2.1" contains "abc".
                                blnIsInstalled = sOldContData.ToLower().Contains(sCurVal.ToLower());
                            }
                            break;
                        case eRegistryValidationType.ContainValueDataInArray:
                            object oContainInArrayData = oRegKey.GetValue(oPathItem.ValueName);
                            if (oPathItem.RegType == eRegistryType.DWORD)
                            {
                                var oldContVal = Convert.ToInt32(oContainInArrayData);
                                // DWORD data passes when it equals any integer in the '|' list,
                                // e.g. stored 2 against "1|2|5" is found.
                                blnIsInstalled = ParseSplitValues<int>(oPathItem.ValueData).Count(X=>X == oldContVal) > 0;
                            }
                            else
                            {
                                string sOldContData = Convert.ToString(oContainInArrayData) ?? "";
                                // Text data passes when it equals any list entry without regard to
                                // case; a substring is not enough here.
                                blnIsInstalled = ParseSplitValues<string>(oPathItem.ValueData).Count(X => X.ToLower() == sOldContData.ToLower()) > 0;
                            }
                            break;
                    }
                    oRegKey.Close();
                }
                return blnIsInstalled;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("RegGetValues", ex);
                return blnIsInstalled;
            }
            finally
            {
                oRegKey = null; lstValues = null;
            }
        }

        private List<T> ParseSplitValues<T>(object Data)
        {
            List<T> lstParsedItemValues = null;
            try
            {
                string[] separator = new string[] { "|" };
                lstParsedItemValues = new List<T>();
                string strValues = Convert.ToString(Data);

                if (string.IsNullOrEmpty(strValues))
                {
                    // Null or empty data gives an empty list, so list checks then never match.
                    lstParsedItemValues = new List<T>();
                }
                else
                {
                    // Empty entries are dropped, so "a||b" gives "a" and "b"; each entry is
                    // converted with ChangeType, and if any conversion fails the logged error
                    // leaves the empty list created above rather than a partial one.
                    lstParsedItemValues = new List<T>(strValues.Split(separator, StringSplitOptions.RemoveEmptyEntries).Select(X => (T)Convert.ChangeType(X, typeof(T))).ToList());
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GetSplitChar", ex);
            }
            return lstParsedItemValues;
        }

        #endregion Helper Method for Check Path Installed -> To be used for Software Checking 

        /// <summary>
        /// Key/value pair whose equality depends only on Key, so collections that deduplicate by
        /// equality keep one entry per key whatever the values.
        /// </summary>
        public class cKeyVal<TKey, TValue>
        {
            public TKey Key { get; set; }

            public TValue Value { get; set; }

            public override bool Equals(object obj)
            {
                if (!(obj is cKeyVal<TKey, TValue>))
                {
                    return false;
                }
                // Value is ignored: (1, "a") equals (1, "b"); a null Key throws here.
                return Key.Equals((obj as cKeyVal<TKey, TValue>).Key);
            }

            public override int GetHashCode()
            {
                // The hash comes from Key alone, keeping it consistent with Equals; a null Key
                // throws.
                return Key.GetHashCode();
            }
        }
    }
}
