using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace BrileDor.Base
{
    /// <summary>
    /// The registry engine of the scanners and cleaners: reads, enumerates, tests and deletes keys
    /// and values under a ROOT_KEY, written over Microsoft.Win32.Registry. It also opens regedit at
    /// a key and opens files or folders through the shell.
    /// </summary>
    public partial class cRegMainLight
    {
        #region Constants

        /// <summary>
        /// The key under HKEY_LOCAL_MACHINE that HKLM_Wow6432Node stands for.
        /// </summary>
        private const string WOW6432NODE_KEYPATH = @"SOFTWARE\Wow6432Node";

        /// <summary>
        /// Where regedit keeps the key it shows when it starts.
        /// </summary>
        private const string REGEDIT_APPLET_KEYPATH = @"Software\Microsoft\Windows\CurrentVersion\Applets\Regedit";
        private const string REGEDIT_LASTKEY_VALUE = "LastKey";

        #endregion

        #region Windows calls

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr ShellExecute(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, int nShowCmd);

        #endregion

        #region Keys

        /// <summary>
        /// The predefined key of a root, with the path made relative to it: leading separators are
        /// dropped (a path built as "\Name" from the root names the key "Name") and HKLM_Wow6432Node
        /// puts "SOFTWARE\Wow6432Node" in front. Null for a root .NET has no key for.
        /// </summary>
        private static RegistryKey GetBaseKey(ROOT_KEY eRoot, ref string sPath)
        {
            sPath = (sPath ?? string.Empty).TrimStart('\\');

            if (eRoot == ROOT_KEY.HKLM_Wow6432Node)
            {
                sPath = sPath.Length == 0 ? WOW6432NODE_KEYPATH : WOW6432NODE_KEYPATH + "\\" + sPath;
                return Registry.LocalMachine;
            }
            return GlobalObjects.oHelper.GetRootRegKeyFromEnumROOT(eRoot);
        }

        /// <summary>
        /// Opens a key below the root, read-only or writable. Returns null when the key does not
        /// exist. An empty path opens the root itself.
        /// </summary>
        private RegistryKey OpenKey(ROOT_KEY eRoot, string sSubKey, bool bWritable)
        {
            string sPath = sSubKey;
            RegistryKey oBase = GetBaseKey(eRoot, ref sPath);

            if (oBase == null)
            {
                return null;
            }

            return sPath.Length == 0 ? oBase : oBase.OpenSubKey(sPath, bWritable);
        }

        /// <summary>
        /// True when the key can be opened for reading.
        /// </summary>
        public bool KeyExists(ROOT_KEY eRoot, string sSubKey)
        {
            bool bExists = false;
            try
            {
                using (RegistryKey oKey = OpenKey(eRoot, sSubKey, false))
                {
                    bExists = oKey != null;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cRegMainLight.KeyExists", ex);
            }
            return bExists;
        }

        /// <summary>
        /// True when the key exists and holds neither subkeys nor values (the default value counts
        /// as a value once it is set).
        /// </summary>
        public bool KeyIsEmpty(ROOT_KEY eRoot, string sSubKey)
        {
            bool bEmpty = false;
            try
            {
                using (RegistryKey oKey = OpenKey(eRoot, sSubKey, false))
                {
                    if (oKey != null)
                    {
                        bEmpty = oKey.SubKeyCount == 0 && oKey.ValueCount == 0;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cRegMainLight.KeyIsEmpty", ex);
            }
            return bEmpty;
        }

        /// <summary>
        /// True when the key exists and has at least one subkey.
        /// </summary>
        public bool KeyHasSubKeys(ROOT_KEY eRoot, string sSubKey)
        {
            bool bHasSubKeys = false;
            try
            {
                using (RegistryKey oKey = OpenKey(eRoot, sSubKey, false))
                {
                    if (oKey != null)
                    {
                        bHasSubKeys = oKey.SubKeyCount > 0;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cRegMainLight.KeyHasSubKeys", ex);
            }
            return bHasSubKeys;
        }

        /// <summary>
        /// Names of the direct subkeys. Empty when the key does not exist or cannot be read.
        /// </summary>
        public ArrayList EnumKeys(ROOT_KEY eRoot, string sSubKey)
        {
            ArrayList lsKeys = new ArrayList();
            try
            {
                using (RegistryKey oKey = OpenKey(eRoot, sSubKey, false))
                {
                    if (oKey != null)
                    {
                        lsKeys.AddRange(oKey.GetSubKeyNames());
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cRegMainLight.EnumKeys", ex);
            }
            return lsKeys;
        }

        /// <summary>
        /// Deletes the key with everything below it. True when the key is gone afterwards.
        /// </summary>
        public bool DeleteKey(ROOT_KEY eRoot, string sSubKey)
        {
            bool bDeleted = false;
            try
            {
                string sPath = (sSubKey ?? string.Empty).TrimStart('\\').TrimEnd('\\');
                int nSep = sPath.LastIndexOf('\\');
                string sParent = nSep < 0 ? string.Empty : sPath.Substring(0, nSep);
                string sName = sPath.Substring(nSep + 1);

                // A root itself is never deleted.
                if (sName.Length > 0)
                {
                    using (RegistryKey oParent = OpenKey(eRoot, sParent, true))
                    {
                        if (oParent != null)
                        {
                            oParent.DeleteSubKeyTree(sName);
                            bDeleted = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cRegMainLight.DeleteKey", ex);
            }
            return bDeleted;
        }

        #endregion

        #region Values

        /// <summary>
        /// Names of the values of the key; the default value, once set, is the empty name.
        /// </summary>
        public ArrayList EnumValues(ROOT_KEY eRoot, string sSubKey)
        {
            ArrayList lsValues = new ArrayList();
            try
            {
                using (RegistryKey oKey = OpenKey(eRoot, sSubKey, false))
                {
                    if (oKey != null)
                    {
                        lsValues.AddRange(oKey.GetValueNames());
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cRegMainLight.EnumValues", ex);
            }
            return lsValues;
        }

        /// <summary>
        /// True when the key holds a value of that name ("" is the default value).
        /// </summary>
        public bool ValueExists(ROOT_KEY eRoot, string sSubKey, string sValueName)
        {
            bool bExists = false;
            try
            {
                using (RegistryKey oKey = OpenKey(eRoot, sSubKey, false))
                {
                    if (oKey != null)
                    {
                        bExists = oKey.GetValue(sValueName) != null;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cRegMainLight.ValueExists", ex);
            }
            return bExists;
        }

        /// <summary>
        /// The value as text ("" is the default value). A multi-string is joined with spaces and
        /// numbers are written in decimal. Returns "" when the key or value is missing.
        /// </summary>
        public string ReadString(ROOT_KEY eRoot, string sSubKey, string sValueName)
        {
            string sData = string.Empty;
            try
            {
                using (RegistryKey oKey = OpenKey(eRoot, sSubKey, false))
                {
                    if (oKey != null)
                    {
                        object oValue = oKey.GetValue(sValueName);
                        if (oValue is string[])
                        {
                            sData = string.Join(" ", (string[])oValue);
                        }
                        else if (oValue != null && !(oValue is byte[]))
                        {
                            sData = Convert.ToString(oValue);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cRegMainLight.ReadString", ex);
            }
            return sData;
        }

        /// <summary>
        /// Deletes one value ("" is the default value). True only when the value existed and was
        /// removed.
        /// </summary>
        public bool DeleteValue(ROOT_KEY eRoot, string sSubKey, string sValueName)
        {
            bool bDeleted = false;
            try
            {
                using (RegistryKey oKey = OpenKey(eRoot, sSubKey, true))
                {
                    if (oKey != null && oKey.GetValue(sValueName) != null)
                    {
                        oKey.DeleteValue(sValueName);
                        bDeleted = true;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cRegMainLight.DeleteValue", ex);
            }
            return bDeleted;
        }

        /// <summary>
        /// Writes a multi-string value holding the one string given, creating the key if needed.
        /// </summary>
        public bool WriteMulti(ROOT_KEY eRoot, string sSubKey, string sValueName, string sData)
        {
            bool bWritten = false;
            try
            {
                string sPath = sSubKey;
                RegistryKey oBase = GetBaseKey(eRoot, ref sPath);
                using (RegistryKey oKey = oBase.CreateSubKey(sPath))
                {
                    oKey.SetValue(sValueName, new string[] { sData }, RegistryValueKind.MultiString);
                    bWritten = true;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cRegMainLight.WriteMulti", ex);
            }
            return bWritten;
        }

        #endregion

        #region Static helpers

        /// <summary>
        /// Maps a hive name, long ("HKEY_LOCAL_MACHINE") or short ("HKLM"), in any case, to its
        /// ROOT_KEY. An unknown name gives NONE.
        /// </summary>
        public static ROOT_KEY GetRootKeyFromString(string sRoot)
        {
            ROOT_KEY eRoot = ROOT_KEY.NONE;
            try
            {
                switch ((sRoot ?? string.Empty).Trim().TrimEnd('\\').ToUpper())
                {
                    case "HKEY_CLASSES_ROOT":
                    case "HKCR":
                        eRoot = ROOT_KEY.HKEY_CLASSES_ROOT;
                        break;
                    case "HKEY_CURRENT_USER":
                    case "HKCU":
                        eRoot = ROOT_KEY.HKEY_CURRENT_USER;
                        break;
                    case "HKEY_LOCAL_MACHINE":
                    case "HKLM":
                        eRoot = ROOT_KEY.HKEY_LOCAL_MACHINE;
                        break;
                    case "HKEY_USERS":
                    case "HKU":
                        eRoot = ROOT_KEY.HKEY_USERS;
                        break;
                    case "HKEY_PERFORMANCE_DATA":
                        eRoot = ROOT_KEY.HKEY_PERFORMANCE_DATA;
                        break;
                    case "HKEY_CURRENT_CONFIG":
                    case "HKCC":
                        eRoot = ROOT_KEY.HKEY_CURRENT_CONFIG;
                        break;
                    case "HKEY_DYN_DATA":
                        eRoot = ROOT_KEY.HKEY_DYN_DATA;
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cRegMainLight.GetRootKeyFromString", ex);
            }
            return eRoot;
        }

        /// <summary>
        /// Makes regedit open at the given key the next time it starts, by writing its LastKey
        /// value. True when the value was written.
        /// </summary>
        public static bool SetJumpKey(string sKeyPath)
        {
            bool bSet = false;
            try
            {
                using (RegistryKey oKey = Registry.CurrentUser.CreateSubKey(REGEDIT_APPLET_KEYPATH))
                {
                    oKey.SetValue(REGEDIT_LASTKEY_VALUE, sKeyPath, RegistryValueKind.String);
                    bSet = true;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cRegMainLight.SetJumpKey", ex);
            }
            return bSet;
        }

        /// <summary>
        /// Opens a program, file or folder through the Windows shell.
        /// </summary>
        public static void ShellOpen(string sPath, SHOW_COMMANDS eShow)
        {
            try
            {
                ShellExecute(IntPtr.Zero, "open", sPath, null, null, (int)eShow);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cRegMainLight.ShellOpen", ex);
            }
        }

        /// <summary>
        /// Opens a folder in the shell's file browser.
        /// </summary>
        public static void OpenFolder(string sFolder)
        {
            ShellOpen(sFolder, SHOW_COMMANDS.SW_SHOWNORMAL);
        }

        #endregion
    }
}
