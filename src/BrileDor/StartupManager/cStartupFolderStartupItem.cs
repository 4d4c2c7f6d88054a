/*
 * Lists shortcuts found in two special startup folders, and enables, delays, disables or removes
 * one of them. Folder items are gathered through cStartupCommonFun, the same way as registry
 * items, with cStartupLocation.sHKSF as their location key. The write methods then look for a flag
 * value of the same name under sHKSF, first in HKCU and then in HKLM, and change only the first
 * hive where they find it. A write method reports success only if the shortcut file exists.
 * Exceptions are logged and turned into false.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using BrileDor.Base;
using BrileDor.Utility;

namespace BrileDor.StartupManager
{
    public class cStartupFolderStartupItem
    {
        /// <summary>
        /// Holds the items found here and the byte values that are written as flags.
        /// </summary>
        public cStartupCommonFun oStartupCommonFun;
        private cStartupLocation oStartupLocation;
        public cStartupFolderStartupItem()
        {
            oStartupCommonFun = new cStartupCommonFun();
            oStartupLocation = new cStartupLocation();
        }
        /// <summary>
        /// Each call scans both folders again before returning the common list.
        /// </summary>
        public List<cStartupItem> GetStatupItemsFromStartupFolder()
        {
            GetSatrtupFolderStartupApps();
            return oStartupCommonFun.listStartupItems;
        }
        private void GetSatrtupFolderStartupApps()
        {
            try
            {
                // Each folder gets its own try, so a failure on the first still lets the second be
                // scanned; both log under the same " Common" suffix.
                try
                {
                    // Items from the first folder are tagged HKEY_CURRENT_USER and those from the
                    // second HKEY_LOCAL_MACHINE; the tag is passed with each item into
                    // cStartupCommonFun.
                    GetSatrtupFolderStartupAppsFromPath(Utils.GetSpecialFolderPath(7),
                                                                    cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER);
                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException(nameof(GetSatrtupFolderStartupApps) + " Common", ex);
                }
                try
                {
                    GetSatrtupFolderStartupAppsFromPath(Utils.GetSpecialFolderPath(24),
                                                                    cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE);
                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException(nameof(GetSatrtupFolderStartupApps) + " Common", ex);
                }

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nameof(GetSatrtupFolderStartupApps), ex);
            }
        }
        private void GetSatrtupFolderStartupAppsFromPath(string sStartupFolderPath, cRegMainLight.ROOT_KEY keyRoot)
        {
            try
            {
                // A null or empty path, or a folder that does not exist, is skipped without
                // logging.
                if (string.IsNullOrEmpty(sStartupFolderPath))
                {
                    return;
                }
                if (!Directory.Exists(sStartupFolderPath))
                {
                    return;
                }
                // GetFiles lists only the top level of the folder, so shortcuts in subfolders are
                // not read.
                foreach (string file in Directory.GetFiles(sStartupFolderPath))
                {
                    var fileName = Path.GetFileName(file);
                    // The test is exact and case-sensitive: "App.lnk" is read, but "App.LNK" and
                    // every other extension are skipped.
                    if (Path.GetExtension(file) == ".lnk")
                    {
                        // Shortcuts that ResolveShortcut cannot resolve are dropped. The write
                        // methods rebuild the file path as Location plus Name, so those fields
                        // must end up holding the folder path and file name passed here.
                        if (Utils.ResolveShortcut(file, out string stargetPath, out string icoPath))
                        {
                            oStartupCommonFun.GetStatupItemFromStartupFolder(keyRoot, cStartupLocation.sHKSF, fileName, stargetPath, icoPath, sStartupFolderPath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nameof(GetSatrtupFolderStartupAppsFromPath), ex);
            }
        }
        /// <summary>
        /// The shortcut stays where it is; only its flag is written, for both enable and disable.
        /// Returns true whenever the file existed, even if no flag value was found in either hive.
        /// </summary>
        public bool EnableDisableStartupFolderItem(cStartupItem oItem, bool isEnable)
        {
            bool isProcessed = false;
            RegistryKey regKey = null;
            try
            {
                // If the file was deleted since the scan, nothing is written and false is
                // returned.
                string filePath = Path.Combine(oItem.Location, oItem.Name);
                if (File.Exists(filePath))
                {
                    // Registry.GetValue returns null when either the key or the value is missing,
                    // so this one call tests both. The key name starts with the enum member's
                    // name, for example HKEY_CURRENT_USER followed by a backslash and sHKSF.
                    if (Registry.GetValue(@$"{cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER}\{cStartupLocation.sHKSF}", oItem.ValueName, null) != null)
                    {
                        regKey = Registry.CurrentUser.OpenSubKey(cStartupLocation.sHKSF, true);
                        if (isEnable)
                        {
                            regKey.SetValue(oItem.ValueName, oStartupCommonFun.EnableByte, RegistryValueKind.Binary);
                            oItem.ItemEnabled = eStartupStatus.Enable;
                        }
                        else
                        {
                            regKey.SetValue(oItem.ValueName, oStartupCommonFun.DisableByte, RegistryValueKind.Binary);
                            oItem.ItemEnabled = eStartupStatus.Disable;
                        }
                        regKey.Close(); regKey = null;
                    }
                    else if (Registry.GetValue(@$"{cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE}\{cStartupLocation.sHKSF}", oItem.ValueName, null) != null)
                    {
                        regKey = Registry.LocalMachine.OpenSubKey(cStartupLocation.sHKSF, true);
                        if (isEnable)
                        {
                            regKey.SetValue(oItem.ValueName, oStartupCommonFun.EnableByte, RegistryValueKind.Binary);
                            oItem.ItemEnabled = eStartupStatus.Enable;
                        }
                        else
                        {
                            regKey.SetValue(oItem.ValueName, oStartupCommonFun.DisableByte, RegistryValueKind.Binary);
                            oItem.ItemEnabled = eStartupStatus.Disable;
                        }
                        regKey.Close(); regKey = null;
                    }
                    // When neither hive holds the flag, this still reports success while
                    // ItemEnabled keeps its old value.
                    isProcessed = true;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nameof(EnableDisableStartupFolderItem), ex);
            }
            return isProcessed;
        }
        /// <summary>
        /// A delay keeps the shortcut and writes the disable flag, but records the status as
        /// Delay rather than Disable. HKCU again takes priority over HKLM.
        /// </summary>
        public bool DelayStartupFolderItem(cStartupItem oItem)
        {
            bool isProcessed = false;
            try
            {
                string filePath = Path.Combine(oItem.Location, oItem.Name);
                if (File.Exists(filePath))
                {
                    if (Registry.GetValue(@$"{cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER}\{cStartupLocation.sHKSF}", oItem.ValueName, null) != null)
                    {
                        RegistryKey regKey = Registry.CurrentUser.OpenSubKey(cStartupLocation.sHKSF, true);
                        // Only the disable bytes reach the registry; in this method a delay
                        // differs from a disable solely in the ItemEnabled value set on this
                        // object.
                        regKey.SetValue(oItem.ValueName, oStartupCommonFun.DisableByte, RegistryValueKind.Binary);
                        oItem.ItemEnabled = eStartupStatus.Delay;
                        regKey.Close();
                    }
                    else if (Registry.GetValue(@$"{cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE}\{cStartupLocation.sHKSF}", oItem.ValueName, null) != null)
                    {
                        RegistryKey regKey = Registry.LocalMachine.OpenSubKey(cStartupLocation.sHKSF, true);
                        regKey.SetValue(oItem.ValueName, oStartupCommonFun.DisableByte, RegistryValueKind.Binary);
                        oItem.ItemEnabled = eStartupStatus.Delay;
                        regKey.Close();
                    }
                    isProcessed = true;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nameof(DelayStartupFolderItem), ex);
            }
            return isProcessed;
        }

        /// <summary>
        /// Deletes the shortcut, then its flag from the first hive that holds one; returns true
        /// once the file is deleted, even when there is no flag.
        /// </summary>
        public bool RemoveStartupFolderItem(cStartupItem oItem)
        {
            bool isProcessed = false;
            try
            {
                string filePath = Path.Combine(oItem.Location, oItem.Name);
                if (File.Exists(filePath))
                {
                    // The file is deleted first, so if deleting the flag throws, the shortcut is
                    // already gone while the method returns false.
                    File.Delete(filePath);
                    if (Registry.GetValue(@$"{cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER}\{cStartupLocation.sHKSF}", oItem.ValueName, null) != null)
                    {
                        RegistryKey regKey = Registry.CurrentUser.OpenSubKey(cStartupLocation.sHKSF, true);
                        regKey.DeleteValue(oItem.ValueName);
                        regKey.Close();
                    }
                    else if (Registry.GetValue(@$"{cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE}\{cStartupLocation.sHKSF}", oItem.ValueName, null) != null)
                    {
                        RegistryKey regKey = Registry.LocalMachine.OpenSubKey(cStartupLocation.sHKSF, true);
                        regKey.DeleteValue(oItem.ValueName);
                        regKey.Close();
                    }
                    isProcessed = true;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nameof(RemoveStartupFolderItem), ex);
            }
            return isProcessed;
        }
    }
}
