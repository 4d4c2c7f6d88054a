using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using Microsoft.Win32;

namespace BrileDor.Base
{
    /// <summary>
    /// Windows System Restore through the WMI class SystemRestore (root\default): the restore
    /// points this program made (named GlobalObjects.GetAppRestorePointName()), making one,
    /// returning to one, and the System Protection settings.
    /// </summary>
    public static class SysRestore
    {
        #region Constants

        private const string sWMI_SCOPE = @"\\.\root\default";
        private const string sWMI_CLASS = "SystemRestore";
        private const string sSR_REG_KEY = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion\SystemRestore";
        private const string sSR_FREQUENCY_VALUE = "SystemRestorePointCreationFrequency";

        /// <summary>
        /// RestorePointType MODIFY_SETTINGS and EventType BEGIN_SYSTEM_CHANGE of CreateRestorePoint.
        /// </summary>
        private const int MODIFY_SETTINGS = 12;
        private const int BEGIN_SYSTEM_CHANGE = 100;

        #endregion

        #region Methods

        /// <summary>
        /// True when a restore point made by this program exists.
        /// </summary>
        public static bool IsAppCreatedSystemRestorePoint()
        {
            return GetAppCreatedSystenRestorePoint().Count > 0;
        }

        /// <summary>
        /// Lifts the Windows limit of one restore point in 24 hours, so a new point can be made
        /// at once.
        /// </summary>
        public static void EnableSystemResoreProtectionTime()
        {
            try
            {
                Registry.SetValue(sSR_REG_KEY, sSR_FREQUENCY_VALUE, 0, RegistryValueKind.DWord);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("SysRestore.EnableSystemResoreProtectionTime", ex);
            }
        }

        /// <summary>
        /// Makes a restore point named sName. A failure reaches the caller as an exception, as
        /// its callers (RestorePointCreation, CreateSystemRestorePoint of the main window) expect.
        /// </summary>
        public static bool CreateSystemRestorePoint(string sName)
        {
            bool bCreated = false;
            using (ManagementClass oClass = new ManagementClass(new ManagementScope(sWMI_SCOPE), new ManagementPath(sWMI_CLASS), null))
            using (ManagementBaseObject oParams = oClass.GetMethodParameters("CreateRestorePoint"))
            {
                oParams["Description"] = sName;
                oParams["RestorePointType"] = MODIFY_SETTINGS;
                oParams["EventType"] = BEGIN_SYSTEM_CHANGE;
                using (ManagementBaseObject oResult = oClass.InvokeMethod("CreateRestorePoint", oParams, null))
                {
                    bCreated = Convert.ToUInt32(oResult["ReturnValue"]) == 0;
                }
            }
            GlobalObjects.AppLogger.WriteLogVerbose("CreateSystemRestorePoint {0}: {1}", sName, bCreated);
            if (!bCreated)
            {
                throw new InvalidOperationException("CreateRestorePoint failed: " + sName);
            }
            return bCreated;
        }

        /// <summary>
        /// The restore points whose description is this program's restore point name.
        /// </summary>
        public static List<SystemRestoreInfo> GetAppCreatedSystenRestorePoint()
        {
            List<SystemRestoreInfo> lsPoints = new List<SystemRestoreInfo>();
            try
            {
                using (ManagementObjectSearcher oSearcher = new ManagementObjectSearcher(new ManagementScope(sWMI_SCOPE), new ObjectQuery("SELECT * FROM " + sWMI_CLASS)))
                {
                    foreach (ManagementObject oPoint in oSearcher.Get())
                    {
                        string sDescription = Convert.ToString(oPoint["Description"]);
                        if (string.Compare(sDescription, GlobalObjects.GetAppRestorePointName(), true) == 0)
                        {
                            DateTime dtCreated = ManagementDateTimeConverter.ToDateTime(Convert.ToString(oPoint["CreationTime"]));
                            lsPoints.Add(new SystemRestoreInfo
                            {
                                SequenceNumber = Convert.ToUInt32(oPoint["SequenceNumber"]),
                                sRestorePointName = sDescription,
                                Description = sDescription,
                                Date = dtCreated.ToString(),
                                dtRestorePointCreatedOn = dtCreated,
                                Type = Convert.ToString(oPoint["RestorePointType"])
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("SysRestore.GetAppCreatedSystenRestorePoint", ex);
            }
            return lsPoints;
        }

        /// <summary>
        /// Asks Windows to return to restore point nSequenceNumber (done at the next start); true
        /// when Windows accepted it.
        /// </summary>
        public static bool RestoreSystem(uint nSequenceNumber)
        {
            bool bStarted = false;
            try
            {
                using (ManagementClass oClass = new ManagementClass(new ManagementScope(sWMI_SCOPE), new ManagementPath(sWMI_CLASS), null))
                using (ManagementBaseObject oParams = oClass.GetMethodParameters("Restore"))
                {
                    oParams["SequenceNumber"] = nSequenceNumber;
                    using (ManagementBaseObject oResult = oClass.InvokeMethod("Restore", oParams, null))
                    {
                        bStarted = Convert.ToUInt32(oResult["ReturnValue"]) == 0;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("SysRestore.RestoreSystem", ex);
            }
            return bStarted;
        }

        /// <summary>
        /// Opens the System Protection page of the Windows system properties.
        /// </summary>
        public static void OpenMSSetting()
        {
            try
            {
                Process.Start("SystemPropertiesProtection.exe");
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("SysRestore.OpenMSSetting", ex);
            }
        }

        #endregion
    }
}
