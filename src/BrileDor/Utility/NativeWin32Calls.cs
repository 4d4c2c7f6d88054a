using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;
using BrileDor.Base;

namespace BrileDor.Utility
{
    /// <summary>
    /// The Windows API functions the engine calls (declared as on Windows) and the small managed
    /// helpers around them: sizes, special folders, platform, network and tray housekeeping.
    /// </summary>
    public static class NativeWin32Calls
    {
        #region Constants

        /// <summary>
        /// IsPromoted value of a notification area icon that is shown on the taskbar.
        /// </summary>
        public const int ICON_Show = 1;

        private const int WM_MOUSEMOVE = 0x0200;
        private const int MOVEFILE_DELAY_UNTIL_REBOOT = 0x4;

        /// <summary>
        /// Registered (system-wide unique) message that asks the running copy to show its main window.
        /// </summary>
        public static int WM_MAININSTANCESHOW
        {
            get { return RegisterWindowMessage("WM_MAININSTANCESHOW_JALVEMEX"); }
        }

        #endregion

        #region Structures

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        #endregion

        #region kernel32

        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool CloseHandle(IntPtr hObject);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetDiskFreeSpaceEx(string lpDirectoryName, out ulong lpFreeBytesAvailable, out ulong lpTotalNumberOfBytes, out ulong lpTotalNumberOfFreeBytes);

        /// <summary>
        /// Returns INVALID_FILE_ATTRIBUTES (-1) when the path does not exist.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int GetFileAttributes(string lpFileName);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern uint GetShortPathName(string lpszLongPath, StringBuilder lpszShortPath, int cchBuffer);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr OpenProcess(uint dwDesiredAccess, int bInheritHandle, uint dwProcessId);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern uint QueryDosDevice(string lpDeviceName, StringBuilder lpTargetPath, int ucchMax);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool QueryFullProcessImageName(IntPtr hProcess, int dwFlags, StringBuilder lpExeName, ref int lpdwSize);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool MoveFileEx(string lpExistingFileName, string lpNewFileName, int dwFlags);

        #endregion

        #region psapi

        [DllImport("psapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern uint GetModuleFileNameEx(IntPtr hProcess, IntPtr hModule, StringBuilder lpBaseName, int nSize);

        [DllImport("psapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern uint GetProcessImageFileName(IntPtr hProcess, StringBuilder lpImageFileName, int nSize);

        #endregion

        #region shlwapi

        /// <summary>
        /// Returns 1 when the file or folder exists, 0 otherwise.
        /// </summary>
        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
        public static extern int PathFileExists(string pszPath);

        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool PathIsNetworkPath(string pszPath);

        #endregion

        #region srclient

        /// <summary>
        /// Deletes the system restore point with the given sequence number; returns 0 on success.
        /// </summary>
        [DllImport("srclient.dll")]
        public static extern int SRRemoveRestorePoint(int dwRPNum);

        #endregion

        #region user32

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool IsIconic(IntPtr hWnd);

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool PostMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int RegisterWindowMessage(string lpString);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetClientRect(IntPtr hWnd, out RECT lpRect);

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        #endregion

        #region Size and File Helpers

        /// <summary>
        /// Formats a byte count in the largest unit (up to TB) in which it is at least 1, with at
        /// most two decimals: 1536 gives "1.5 KB", 4194304 gives "4 MB".
        /// </summary>
        public static string GetFormattedSize(this long lSize)
        {
            string[] arrUnits = { "Bytes", "KB", "MB", "GB", "TB" };
            double dSize = lSize;
            int iUnit = 0;
            while (dSize >= 1024 && iUnit < arrUnits.Length - 1)
            {
                dSize /= 1024;
                iUnit++;
            }
            return string.Format("{0:0.##} {1}", dSize, arrUnits[iUnit]);
        }

        /// <summary>
        /// Size of the file in bytes, or 0 when it cannot be read.
        /// </summary>
        public static long GetFileSize(string sFilePath)
        {
            long lSize = 0;
            try
            {
                lSize = new FileInfo(sFilePath).Length;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GetFileSize", ex);
            }
            return lSize;
        }

        /// <summary>
        /// True when the drive holding sDriveRoot has at least nSizeMb megabytes free for this user.
        /// </summary>
        public static bool IsMinDiskAvalaible(string sDriveRoot, ulong nSizeMb)
        {
            bool bAvailable = false;
            try
            {
                ulong nFreeBytes = (ulong)new DriveInfo(sDriveRoot).AvailableFreeSpace;
                bAvailable = nFreeBytes >= nSizeMb * 1024 * 1024;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("IsMinDiskAvalaible", ex);
            }
            return bAvailable;
        }

        /// <summary>
        /// Queues the file for deletion when Windows next starts (used when it is locked now).
        /// </summary>
        public static void MoveFileExForRebootClean(string sFilePath)
        {
            try
            {
                MoveFileEx(sFilePath, null, MOVEFILE_DELAY_UNTIL_REBOOT);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MoveFileExForRebootClean", ex);
            }
        }

        #endregion

        #region System Helpers

        /// <summary>
        /// Path of a shell special folder. The CSIDL numbers are the values of
        /// Environment.SpecialFolder, which asks the shell for the same folder.
        /// </summary>
        public static string GetShFolderPath(cEnumsAll.CSIDL eFolder)
        {
            string sPath = string.Empty;
            try
            {
                sPath = Environment.GetFolderPath((Environment.SpecialFolder)(int)eFolder);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GetShFolderPath", ex);
            }
            return sPath;
        }

        /// <summary>
        /// AMD64 on a 64-bit Windows (whatever the bitness of this process), X86 otherwise.
        /// </summary>
        public static cEnumsAll.PROC_ARCHITECTURE GetPlatform()
        {
            return Environment.Is64BitOperatingSystem ? cEnumsAll.PROC_ARCHITECTURE.AMD64 : cEnumsAll.PROC_ARCHITECTURE.X86;
        }

        /// <summary>
        /// True when a network connection other than loopback is up.
        /// </summary>
        public static bool IsConnectionAvailable()
        {
            bool bAvailable = false;
            try
            {
                bAvailable = NetworkInterface.GetIsNetworkAvailable();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("IsConnectionAvailable", ex);
            }
            return bAvailable;
        }

        /// <summary>
        /// Hardware address of the first active, non-loopback adapter as 12 hex digits without
        /// separators (for example "001A2B3C4D5E"), or an empty string when there is none.
        /// </summary>
        public static string GetMACAddress()
        {
            string sMACAddress = string.Empty;
            try
            {
                NetworkInterface oAdapter = NetworkInterface.GetAllNetworkInterfaces()
                    .FirstOrDefault(x => x.OperationalStatus == OperationalStatus.Up
                                      && x.NetworkInterfaceType != NetworkInterfaceType.Loopback
                                      && x.GetPhysicalAddress().GetAddressBytes().Length > 0);
                if (oAdapter != null)
                {
                    sMACAddress = oAdapter.GetPhysicalAddress().ToString();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GetMACAddress", ex);
            }
            return sMACAddress;
        }

        #endregion

        #region Notification Area

        /// <summary>
        /// Removes icons of programs that ended without deleting them from the notification area
        /// (visible area and overflow): moving the mouse over a dead icon makes Explorer drop it.
        /// </summary>
        public static void RefreshTaskbarArea()
        {
            try
            {
                IntPtr hTrayWnd = FindWindow("Shell_TrayWnd", null);
                IntPtr hNotifyWnd = FindWindowEx(hTrayWnd, IntPtr.Zero, "TrayNotifyWnd", null);
                IntPtr hSysPager = FindWindowEx(hNotifyWnd, IntPtr.Zero, "SysPager", null);
                RefreshToolbarIcons(FindWindowEx(hSysPager, IntPtr.Zero, "ToolbarWindow32", null));

                IntPtr hOverflowWnd = FindWindow("NotifyIconOverflowWindow", null);
                RefreshToolbarIcons(FindWindowEx(hOverflowWnd, IntPtr.Zero, "ToolbarWindow32", null));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("RefreshTaskbarArea", ex);
            }
        }

        private static void RefreshToolbarIcons(IntPtr hToolbar)
        {
            if (hToolbar == IntPtr.Zero)
            {
                return;
            }
            RECT oRect;
            GetClientRect(hToolbar, out oRect);
            for (int x = 0; x < oRect.Right; x += 5)
            {
                for (int y = 0; y < oRect.Bottom; y += 5)
                {
                    SendMessage(hToolbar, WM_MOUSEMOVE, IntPtr.Zero, (IntPtr)((y << 16) + x));
                }
            }
        }

        /// <summary>
        /// Sets whether the notification icon of the given program is shown on the taskbar (1) or
        /// kept in the overflow (0). Windows keeps this per program under
        /// HKCU\Control Panel\NotifyIconSettings\{id} as IsPromoted next to ExecutablePath.
        /// </summary>
        public static void SetSysTrayIconState(string sExeName, int nState)
        {
            try
            {
                string sFileName = Path.GetFileName(sExeName);
                using (RegistryKey oSettingsKey = Registry.CurrentUser.OpenSubKey(@"Control Panel\NotifyIconSettings", false))
                {
                    if (oSettingsKey == null)
                    {
                        return;
                    }
                    foreach (string sIconId in oSettingsKey.GetSubKeyNames())
                    {
                        using (RegistryKey oIconKey = oSettingsKey.OpenSubKey(sIconId, true))
                        {
                            string sExecutablePath = oIconKey == null ? null : oIconKey.GetValue("ExecutablePath") as string;
                            if (!string.IsNullOrEmpty(sExecutablePath)
                                && string.Equals(Path.GetFileName(sExecutablePath), sFileName, StringComparison.OrdinalIgnoreCase))
                            {
                                oIconKey.SetValue("IsPromoted", nState, RegistryValueKind.DWord);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("SetSysTrayIconState", ex);
            }
        }

        #endregion
    }
}
