using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using BrileDor.Base;
using BrileDor.Utility;

namespace BrileDor.StartupManager
{
    /// <summary>
    /// Shared reader of the startup item classes: turns registry run values, startup-folder shortcuts
    /// and scheduled tasks into cStartupItem entries collected in listStartupItems, and holds the
    /// StartupApproved flag bytes written to enable or disable an entry.
    /// </summary>
    public class cStartupCommonFun
    {
        #region Public Variables

        /// <summary>
        /// Every item read by this instance, in the order found.
        /// </summary>
        public List<cStartupItem> listStartupItems = new List<cStartupItem>();

        /// <summary>
        /// StartupApproved value of an enabled entry: first byte 02, then an empty FILETIME.
        /// </summary>
        public byte[] EnableByte = new byte[] { 0x02, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        /// <summary>
        /// StartupApproved value of a disabled entry: first byte 03 (bit 0 set means disabled).
        /// </summary>
        public byte[] DisableByte = new byte[] { 0x03, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        #endregion

        #region Private Variables

        /// <summary>
        /// Key under which Windows keeps the enabled/disabled flag of each run value, one subkey per
        /// run key (Run, RunOnce, ...; Run32 for the 32-bit machine view).
        /// </summary>
        private const string sStartupApprovedKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\StartupApproved\";

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds one item for each value of the run key sRegLocation in the hive eRegType names
        /// (HKLMWOW6432 is the 32-bit view of HKEY_LOCAL_MACHINE). The startup folder entry has no key
        /// and adds nothing here.
        /// </summary>
        public void GetStatupItem(string sRegLocation, string sDisplayLocation, cEnumsAll.eRegistryType eRegType)
        {
            RegistryKey oRunKey = null;
            RegistryKey oApprovedRoot = null;
            cRegMainLight.ROOT_KEY eRoot = cRegMainLight.ROOT_KEY.NONE;
            eStartupType eType = eStartupType.RegistryDefault_64_32_view;
            // The last segment of the run key path names its StartupApproved subkey
            // (...\Run -> ...\StartupApproved\Run).
            string sApprovedLocation = sStartupApprovedKey + sRegLocation.Substring(sRegLocation.LastIndexOf('\\') + 1);
            try
            {
                switch (eRegType)
                {
                    case cEnumsAll.eRegistryType.HKLM:
                        eRoot = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE;
                        oRunKey = Registry.LocalMachine.OpenSubKey(sRegLocation, false);
                        oApprovedRoot = Registry.LocalMachine;
                        break;
                    case cEnumsAll.eRegistryType.HKLMWOW6432:
                        eRoot = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE;
                        eType = eStartupType.Registry32View;
                        sApprovedLocation += "32";
                        oRunKey = RegistryExtensions.OpenBaseKey(RegistryHive.LocalMachine, RegistryExtensions.RegistryHiveType.X86).OpenSubKey(sRegLocation, false);
                        oApprovedRoot = Registry.LocalMachine;
                        break;
                    case cEnumsAll.eRegistryType.HKCU:
                        eRoot = cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER;
                        oRunKey = Registry.CurrentUser.OpenSubKey(sRegLocation, false);
                        oApprovedRoot = Registry.CurrentUser;
                        break;
                    default:
                        return;
                }

                if (oRunKey == null)
                {
                    return;
                }

                foreach (string sValueName in oRunKey.GetValueNames())
                {
                    try
                    {
                        cStartupItem oItem = new cStartupItem();
                        oItem.Name = sValueName;
                        oItem.DisplayName = sValueName;
                        oItem.ValueName = sValueName;
                        // "ROOT:subkey", the form the enable, disable and delete methods split.
                        oItem.Location = string.Format("{0}:{1}", eRoot, sRegLocation);
                        oItem.StartupApprovedLocation = sApprovedLocation;
                        oItem.StartupType = eType;
                        oItem.ItemEnabled = GetApprovedStatus(oApprovedRoot, sApprovedLocation, sValueName);

                        SplitCommandLine(Convert.ToString(oRunKey.GetValue(sValueName)), out string sFilePath, out string sArgs);
                        oItem.Path = sFilePath;
                        oItem.Args = sArgs;
                        FillFileDetails(oItem, sFilePath, sFilePath);

                        listStartupItems.Add(oItem);
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("cStartupCommonFun.GetStatupItem " + sDisplayLocation, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupCommonFun.GetStatupItem", ex);
            }
            finally
            {
                if (oRunKey != null)
                {
                    oRunKey.Close();
                }
            }
        }

        /// <summary>
        /// Adds the shortcut sShortcutName of the startup folder sStartupFolderPath. Its flag is the
        /// value of the same name under sApprovedLocation in the hive eKeyRoot.
        /// </summary>
        public void GetStatupItemFromStartupFolder(cRegMainLight.ROOT_KEY eKeyRoot, string sApprovedLocation, string sShortcutName, string sTargetPath, string sIconPath, string sStartupFolderPath)
        {
            try
            {
                cStartupItem oItem = new cStartupItem();
                // The shortcut file name: Location and Name together give the file the enable,
                // disable and delete methods work on.
                oItem.Name = sShortcutName;
                oItem.DisplayName = Path.GetFileNameWithoutExtension(sShortcutName);
                oItem.ValueName = sShortcutName;
                oItem.Location = sStartupFolderPath;
                oItem.StartupApprovedLocation = sApprovedLocation;
                oItem.StartupType = eStartupType.StartupFolder;
                oItem.ItemEnabled = GetApprovedStatus(GlobalObjects.oHelper.GetRootRegKeyFromEnumROOT(eKeyRoot), sApprovedLocation, sShortcutName);
                oItem.Path = sTargetPath;
                FillFileDetails(oItem, sTargetPath, sIconPath);

                listStartupItems.Add(oItem);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupCommonFun.GetStatupItemFromStartupFolder", ex);
            }
        }

        /// <summary>
        /// Adds the scheduled task oTask, whose first action runs a program (the caller checks this).
        /// </summary>
        public void AddTaskDetailsStartupItem(Task oTask)
        {
            try
            {
                ExecAction oExecAction = (ExecAction)oTask.Definition.Actions[0];
                string sFilePath = Environment.ExpandEnvironmentVariables(oExecAction.Path.Trim('"'));

                cStartupItem oItem = new cStartupItem();
                oItem.Name = oTask.Name;
                oItem.DisplayName = oTask.Name;
                oItem.Location = oTask.Path;
                oItem.StartupType = eStartupType.TaskSchedule;
                oItem.IsTask = true;
                oItem.ItemEnabled = oTask.Enabled ? eStartupStatus.Enable : eStartupStatus.Disable;
                oItem.Path = sFilePath;
                oItem.Args = oExecAction.Arguments;
                FillFileDetails(oItem, sFilePath, sFilePath);

                listStartupItems.Add(oItem);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupCommonFun.AddTaskDetailsStartupItem", ex);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Disable when the flag value exists and its first byte has bit 0 set (03, 07), Enable
        /// otherwise, including when there is no flag at all.
        /// </summary>
        private eStartupStatus GetApprovedStatus(RegistryKey oRootKey, string sApprovedLocation, string sValueName)
        {
            eStartupStatus eStatus = eStartupStatus.Enable;
            try
            {
                using (RegistryKey oApprovedKey = oRootKey.OpenSubKey(sApprovedLocation, false))
                {
                    if (oApprovedKey != null && oApprovedKey.GetValue(sValueName) is byte[] bData && bData.Length > 0 && (bData[0] & 0x01) == 0x01)
                    {
                        eStatus = eStartupStatus.Disable;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupCommonFun.GetApprovedStatus", ex);
            }
            return eStatus;
        }

        /// <summary>
        /// Splits a run command such as "C:\Program Files\A\a.exe" /min into the program and its
        /// arguments, after expanding environment variables. Without quotes the program ends at
        /// ".exe", or at the first space when there is no ".exe".
        /// </summary>
        private void SplitCommandLine(string sCommandLine, out string sFilePath, out string sArgs)
        {
            string sCommand = Environment.ExpandEnvironmentVariables(sCommandLine).Trim();
            int nEnd;
            if (sCommand.StartsWith("\""))
            {
                nEnd = sCommand.IndexOf('"', 1);
                if (nEnd < 0)
                {
                    nEnd = sCommand.Length;
                }
                sFilePath = sCommand.Substring(1, nEnd - 1);
                sArgs = nEnd < sCommand.Length ? sCommand.Substring(nEnd + 1).Trim() : string.Empty;
                return;
            }

            nEnd = sCommand.IndexOf(".exe", StringComparison.OrdinalIgnoreCase);
            nEnd = nEnd >= 0 ? nEnd + 4 : sCommand.IndexOf(' ');
            if (nEnd < 0)
            {
                nEnd = sCommand.Length;
            }
            sFilePath = sCommand.Substring(0, nEnd).Trim();
            sArgs = sCommand.Substring(nEnd).Trim();
        }

        /// <summary>
        /// Folder, file name, description and company of the program sFilePath, and the icon of
        /// sIconPath. Items start as Clean; the security scans turn the ones they match to Infected.
        /// </summary>
        private void FillFileDetails(cStartupItem oItem, string sFilePath, string sIconPath)
        {
            try
            {
                oItem.ScanStatus = eScanStatus.Clean;
                oItem.DirPath = Path.GetDirectoryName(sFilePath);
                oItem.FileName = Path.GetFileName(sFilePath);
                oItem.DisplayIconPath = sIconPath;
                if (File.Exists(sFilePath))
                {
                    FileVersionInfo oVersionInfo = FileVersionInfo.GetVersionInfo(sFilePath);
                    oItem.Desc = oVersionInfo.FileDescription;
                    oItem.Company = oVersionInfo.CompanyName;
                    // The icon is saved as a PNG in the icon folder (cleared before each full read)
                    // and the item holds its file URI.
                    System.Drawing.Icon oIcon = cIconExtractor.GetIconFromFile(sIconPath);
                    if (oIcon != null)
                    {
                        oItem.IconBase64 = cIconExtractor.CreateIconFromImage(oIcon.ToBitmap());
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupCommonFun.FillFileDetails", ex);
            }
        }

        #endregion
    }
}
