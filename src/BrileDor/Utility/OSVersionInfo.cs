using System;
using Microsoft.Win32;
using BrileDor.Base;

namespace BrileDor.Utility
{
    /// <summary>
    /// Edition and version number of the running Windows, read from
    /// HKLM\SOFTWARE\Microsoft\Windows NT\CurrentVersion, for the system details page.
    /// </summary>
    public static class OSVersionInfo
    {
        #region Fields

        private const string CURRENT_VERSION_KEY = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion";

        #endregion

        #region Properties

        /// <summary>
        /// Edition id, e.g. "Professional" or "Core"; empty when the value is missing.
        /// </summary>
        public static string Edition
        {
            get
            {
                string sEdition = string.Empty;
                try
                {
                    sEdition = Convert.ToString(Registry.GetValue(CURRENT_VERSION_KEY, "EditionID", string.Empty));
                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException("OSVersionInfo.Edition", ex);
                }
                return sEdition;
            }
        }

        /// <summary>
        /// Version as major.minor.build, e.g. "10.0.19045" (Windows 10 keeps its major and minor
        /// number in CurrentMajorVersionNumber/CurrentMinorVersionNumber, older systems in
        /// CurrentVersion, e.g. "6.1"). Without a CurrentBuild value it is the version the
        /// runtime reports.
        /// </summary>
        public static string VersionString
        {
            get
            {
                string sVersion = Environment.OSVersion.Version.ToString();
                try
                {
                    object oBuild = Registry.GetValue(CURRENT_VERSION_KEY, "CurrentBuild", null);
                    if (oBuild != null)
                    {
                        object oMajor = Registry.GetValue(CURRENT_VERSION_KEY, "CurrentMajorVersionNumber", null);
                        object oMinor = Registry.GetValue(CURRENT_VERSION_KEY, "CurrentMinorVersionNumber", null);
                        string sMajorMinor = oMajor != null && oMinor != null
                            ? oMajor + "." + oMinor
                            : Convert.ToString(Registry.GetValue(CURRENT_VERSION_KEY, "CurrentVersion", string.Empty));
                        sVersion = sMajorMinor + "." + oBuild;
                    }
                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException("OSVersionInfo.VersionString", ex);
                }
                return sVersion;
            }
        }

        #endregion
    }
}
