using System;
using System.Drawing;
using Microsoft.Win32;
using BrileDor.Base;

namespace BrileDor.Utility
{
    /// <summary>
    /// Small shell and registry helpers of the startup manager, the startup monitor, the icon
    /// extractor and the offer notifier: special folders, shortcuts, file icons and registry reads.
    /// </summary>
    public static class Utils
    {
        #region Shell

        /// <summary>
        /// Path of the special folder with the given CSIDL number (for example 7 = the user's
        /// Startup folder, 24 = the common Startup folder); empty when it cannot be resolved.
        /// </summary>
        public static string GetSpecialFolderPath(int nCsidl)
        {
            return NativeWin32Calls.GetShFolderPath((cEnumsAll.CSIDL)nCsidl);
        }

        /// <summary>
        /// Reads a shortcut (.lnk). The icon path given back is the target itself, whose icon the
        /// shortcut shows. Returns false when the shortcut has no file target.
        /// </summary>
        public static bool ResolveShortcut(string sShortcutPath, out string sTargetPath, out string sIconPath)
        {
            sTargetPath = GlobalObjects.oHelper.GetShortcutTargetFile(sShortcutPath);
            sIconPath = sTargetPath;
            return !string.IsNullOrEmpty(sTargetPath);
        }

        /// <summary>
        /// The icon the shell shows for the file; null when the file cannot be read.
        /// </summary>
        public static Icon ExtractIcon(string sFileName)
        {
            Icon oIcon = null;
            try
            {
                oIcon = Icon.ExtractAssociatedIcon(sFileName);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ExtractIcon", ex);
            }
            return oIcon;
        }

        #endregion

        #region Registry

        /// <summary>
        /// Value sValueName of key sPath in hive eHive, or default(T) when the key or value is
        /// missing or the value is not a T.
        /// </summary>
        public static T GetRegistry<T>(string sPath, string sValueName, RegistryHive eHive)
        {
            T oValue = default(T);
            try
            {
                using (RegistryKey oKey = RegistryExtensions.OpenBaseKey(eHive, RegistryExtensions.RegistryHiveType.Default).OpenSubKey(sPath, false))
                {
                    if (oKey != null && oKey.GetValue(sValueName) is T oData)
                    {
                        oValue = oData;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GetRegistry", ex);
            }
            return oValue;
        }

        /// <summary>
        /// True when key sPath in hive eHive has at least one subkey. Only the default view is
        /// looked at, unless bCheckAllViews is set: then both the 64-bit and the 32-bit view are.
        /// </summary>
        public static bool IsChildRegistryKeyExists(string sPath, RegistryHive eHive, bool bCheckAllViews)
        {
            bool bExists = false;
            try
            {
                RegistryExtensions.RegistryHiveType[] arrViews = bCheckAllViews
                    ? new[] { RegistryExtensions.RegistryHiveType.X64, RegistryExtensions.RegistryHiveType.X86 }
                    : new[] { RegistryExtensions.RegistryHiveType.Default };
                foreach (RegistryExtensions.RegistryHiveType eView in arrViews)
                {
                    using (RegistryKey oKey = RegistryExtensions.OpenBaseKey(eHive, eView).OpenSubKey(sPath, false))
                    {
                        if (oKey != null && oKey.SubKeyCount > 0)
                        {
                            bExists = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("IsChildRegistryKeyExists", ex);
            }
            return bExists;
        }

        #endregion
    }
}
