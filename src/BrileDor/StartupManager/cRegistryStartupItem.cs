/*
 * Reads startup entries from the registry locations listed by cStartupLocation, and enables,
 * disables or removes one such entry. Each entry keeps its place in Location as "root:subkey". A
 * separate StartupApprovedLocation subkey holds a binary flag under the same value name. The write
 * methods parse Location, open both keys for writing, and touch the flag only when cRegMainLight
 * reports that it exists. GetROOT_KEY2 turns the opened root RegistryKey into the
 * cRegMainLight.ROOT_KEY that this check takes. Exceptions are logged and end in a false result
 * instead of propagating.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using BrileDor.Base;
using BrileDor.Utility;
namespace BrileDor.StartupManager
{
    public class cRegistryStartupItem
    {
        /// <summary>
        /// Supplies the item list that GetStatupItemsFromReg returns and the enable and disable
        /// byte values that the write methods store as flags.
        /// </summary>
        public cStartupCommonFun oStartupCommonFun;
        private cStartupLocation oStartupLocation;
        private cRegMainLight oRegMainLight;
        public cRegistryStartupItem()
        {
            oStartupCommonFun = new cStartupCommonFun();
            oStartupLocation = new cStartupLocation();
            oRegMainLight = new cRegMainLight();
        }
        public List<cStartupItem> GetStatupItemsFromReg()
        {
            // Locations typed STARTUPFOLDER are skipped here, because shortcuts in startup folders
            // are read by cStartupFolderStartupItem instead.
            foreach (cStartupLocationItems oItem in oStartupLocation.listStartupLocationItems.Where(x => x.regType != cEnumsAll.eRegistryType.STARTUPFOLDER).ToList())
            {
                oStartupCommonFun.GetStatupItem(oItem.regLocation, oItem.saRegLocation, oItem.regType);
            }
            // The items come back through oStartupCommonFun's list rather than from the loop, so
            // the GetStatupItem calls above must run before this list is read.
            return oStartupCommonFun.listStartupItems;
        }
        /// <summary>
        /// Returns true when the named value still exists under the entry's own key, whether or not
        /// a flag was found and written; ItemEnabled changes only when the flag is written.
        /// </summary>
        public bool EnableDisableRegistryStartupItem(cStartupItem oItem, bool isEnable)
        {
            bool isProcessed = false;
            RegistryKey regKey = null, regKey1 = null;
            int index = 0;
            RegistryKey hKLM;
            string regLocation = string.Empty;
            cRegMainLight.ROOT_KEY keyRoot = cRegMainLight.ROOT_KEY.NONE;
            try
            {
                if (!string.IsNullOrEmpty(oItem.Location))
                {
                    // Location is split at its first colon: for "R:A\B" the root text is "R" and
                    // the subkey path is "A\B". With no colon, IndexOf gives -1, Remove throws,
                    // and the catch returns false.
                    index = oItem.Location.IndexOf(":");
                    var keyRootString = oItem.Location.Remove(index);
                    regLocation = oItem.Location.Substring(index + 1);
                    hKLM = GlobalObjects.oHelper.GetRootKeyFromString(keyRootString);
                    // ValueExists takes the enum rather than a RegistryKey; a root that
                    // GetROOT_KEY2 does not recognise becomes NONE.
                    keyRoot = GetROOT_KEY2(hKLM);
                    // Registry32View entries are opened through the 32-bit view, while their flag
                    // key is opened under HKLM in the default view. keyRoot is forced to HKLM so
                    // that the existence check looks in the same hive as regKey1.
                    if (oItem.StartupType == eStartupType.Registry32View)
                    {
                        regKey = RegistryExtensions.OpenBaseKey(GlobalObjects.oHelper.GetRootHiveFromString(keyRootString), RegistryExtensions.RegistryHiveType.X86).OpenSubKey(regLocation, true);
                        regKey1 = Registry.LocalMachine.OpenSubKey(oItem.StartupApprovedLocation, true);
                        keyRoot = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE;
                    }
                    else
                    {
                        regKey = hKLM.OpenSubKey(regLocation, true);
                        regKey1 = hKLM.OpenSubKey(oItem.StartupApprovedLocation, true);
                    }
                    // If the entry was removed from its own key, nothing is written and false is
                    // returned.
                    if (regKey != null && regKey.GetValueNames().Contains(oItem.ValueName))
                    {
                        // The flag is only overwritten, never created, so an entry without an
                        // approved-key value gets no flag from this method.
                        if (oRegMainLight.ValueExists(keyRoot, oItem.StartupApprovedLocation, oItem.ValueName))
                        {
                            if (isEnable)
                            {
                                // ItemEnabled is set only after SetValue succeeds, so a failed
                                // write leaves the item's status unchanged.
                                regKey1.SetValue(oItem.ValueName, oStartupCommonFun.EnableByte, RegistryValueKind.Binary);
                                oItem.ItemEnabled = eStartupStatus.Enable;
                            }
                            else
                            {
                                regKey1.SetValue(oItem.ValueName, oStartupCommonFun.DisableByte, RegistryValueKind.Binary);
                                oItem.ItemEnabled = eStartupStatus.Disable;
                            }
                            regKey1.Close(); regKey1 = null;
                        }
                        isProcessed = true;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nameof(EnableDisableRegistryStartupItem), ex);
            }
            return isProcessed;
        }
        /// <summary>
        /// Deletes the startup value itself, then its approved flag if one exists; returns true
        /// once the value is deleted, even when there is no flag.
        /// </summary>
        public bool RemoveRegistryStartupItem(cStartupItem oItem)
        {
            bool isProcessed = false;
            RegistryKey regKey = null, regKey1 = null;
            int index = 0;
            RegistryKey hKLM;
            string regLocation = string.Empty;
            cRegMainLight.ROOT_KEY keyRoot = cRegMainLight.ROOT_KEY.NONE;
            try
            {
                if (!string.IsNullOrEmpty(oItem.Location))
                {
                    index = oItem.Location.IndexOf(":");
                    var keyRootString = oItem.Location.Remove(index);
                    regLocation = oItem.Location.Substring(index + 1);
                    hKLM = GlobalObjects.oHelper.GetRootKeyFromString(keyRootString);
                    keyRoot = GetROOT_KEY2(hKLM);
                    if (oItem.StartupType == eStartupType.Registry32View)
                    {
                        regKey = RegistryExtensions.OpenBaseKey(GlobalObjects.oHelper.GetRootHiveFromString(keyRootString), RegistryExtensions.RegistryHiveType.X86).OpenSubKey(regLocation, true);
                        regKey1 = Registry.LocalMachine.OpenSubKey(oItem.StartupApprovedLocation, true);
                        keyRoot = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE;
                    }
                    else
                    {
                        regKey = hKLM.OpenSubKey(regLocation, true);
                        regKey1 = hKLM.OpenSubKey(oItem.StartupApprovedLocation, true);
                    }
                    if (regKey != null && regKey.GetValueNames().Contains(oItem.ValueName))
                    {
                        // The value is deleted before the flag is checked, so if deleting the flag
                        // throws, the entry is already gone but the method returns false.
                        regKey.DeleteValue(oItem.ValueName);
                        regKey.Close(); regKey = null;
                        if (oRegMainLight.ValueExists(keyRoot, oItem.StartupApprovedLocation, oItem.ValueName))
                        {
                            regKey1.DeleteValue(oItem.ValueName);
                            regKey1.Close(); regKey1 = null;
                        }
                        isProcessed = true;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nameof(RemoveRegistryStartupItem), ex);
            }
            return isProcessed;
        }
        /// <summary>
        /// Compares by reference against the static Registry root fields, so only a key that is one
        /// of those exact instances maps to a named root; any other RegistryKey gives NONE.
        /// </summary>
        private cRegMainLight.ROOT_KEY GetROOT_KEY2(RegistryKey regKey)
        {

            cRegMainLight.ROOT_KEY keyRoot = cRegMainLight.ROOT_KEY.NONE;
            try
            {
                if (regKey == Microsoft.Win32.Registry.LocalMachine)
                {
                    keyRoot = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE;
                }
                else if (regKey == Microsoft.Win32.Registry.CurrentUser)
                {
                    keyRoot = cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER;
                }
                else if (regKey == Microsoft.Win32.Registry.ClassesRoot)
                {
                    keyRoot = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT;
                }
                else if (regKey == Microsoft.Win32.Registry.CurrentConfig)
                {
                    keyRoot = cRegMainLight.ROOT_KEY.HKEY_CURRENT_CONFIG;
                }
                else if (regKey == Microsoft.Win32.Registry.DynData)
                {
                    keyRoot = cRegMainLight.ROOT_KEY.HKEY_DYN_DATA;
                }
                else if (regKey == Microsoft.Win32.Registry.PerformanceData)
                {
                    keyRoot = cRegMainLight.ROOT_KEY.HKEY_PERFORMANCE_DATA;
                }
                else if (regKey == Microsoft.Win32.Registry.Users)
                {
                    keyRoot = cRegMainLight.ROOT_KEY.HKEY_USERS;
                }
                else
                {
                    keyRoot = cRegMainLight.ROOT_KEY.NONE;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nameof(GetROOT_KEY2), ex);
            }
            return keyRoot;
        }
    }
}
