using System;
using System.Collections.Generic;
using System.ServiceProcess;
using Microsoft.Win32;
using BrileDor.Base;

namespace BrileDor.Utility
{
    /// <summary>
    /// One installed Windows service as the security scanners match it: its names and the path of
    /// its program file. As a cServiceItem it carries the same name and path for the scan results.
    /// </summary>
    public class cServiceController : BrileDor.Base.SecScanner.cServiceItem
    {
        #region Properties

        public string ServiceName { get; set; }

        public string DisplayName { get; set; }

        /// <summary>
        /// Program file of the service (the ImagePath of its registry key, with environment
        /// variables expanded and without quotes or command-line arguments).
        /// </summary>
        public string ImagePath { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// The services installed on this computer (ServiceController.GetServices).
        /// </summary>
        public static List<cServiceController> GetServices()
        {
            List<cServiceController> lsServices = new List<cServiceController>();
            try
            {
                foreach (ServiceController oService in ServiceController.GetServices())
                {
                    string sImagePath = GetImagePath(oService.ServiceName);
                    lsServices.Add(new cServiceController
                    {
                        ServiceName = oService.ServiceName,
                        DisplayName = oService.DisplayName,
                        ImagePath = sImagePath,
                        sServiceName = oService.ServiceName,
                        sServiceFilePath = sImagePath
                    });
                    oService.Dispose();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cServiceController.GetServices", ex);
            }
            return lsServices;
        }

        /// <summary>
        /// For example "\"C:\Program Files\X\svc.exe\" -k run" gives "C:\Program Files\X\svc.exe",
        /// and "%SystemRoot%\system32\svchost.exe -k netsvcs" gives "C:\Windows\system32\svchost.exe".
        /// </summary>
        private static string GetImagePath(string sServiceName)
        {
            string sImagePath = string.Empty;
            using (RegistryKey oKey = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\" + sServiceName, false))
            {
                if (oKey != null)
                {
                    sImagePath = Environment.ExpandEnvironmentVariables(Convert.ToString(oKey.GetValue("ImagePath", string.Empty))).Trim();
                }
            }
            if (sImagePath.StartsWith("\""))
            {
                int iEndQuote = sImagePath.IndexOf('"', 1);
                sImagePath = iEndQuote > 0 ? sImagePath.Substring(1, iEndQuote - 1) : sImagePath.Trim('"');
            }
            else
            {
                int iExe = sImagePath.IndexOf(".exe", StringComparison.OrdinalIgnoreCase);
                if (iExe > 0)
                {
                    sImagePath = sImagePath.Substring(0, iExe + 4);
                }
            }
            return sImagePath;
        }

        #endregion
    }
}
