/*
 * Works out which manufacturer logo and system image to show, and maps device class GUIDs to
 * category icons. GetSetSystemImage first reads both values from the registry. It asks the server
 * only when the logo is empty or the image file is not on disk. A good reply is downloaded into
 * the user's app-data folder; on failure the image falls back to a name chosen by
 * SetDefaultAviPath. Either way the result is written back to the registry and the
 * image-download-complete event is raised.
 */
using System;
using System.IO;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Threading;
using BrileDor.Base;
using Microsoft.Win32;
using BrileDor.Upgrader;
using BrileDor.Utility;
using System.Web;
using System.Windows.Input;

using IO = Delimon.Win32.IO;
using System.Linq;

namespace BrileDor.DriverEngine
{
    public partial class DriverClassLibrary
    {
        public void GetSetSystemImage()
        {
            SystemManufacturerLogo = GlobalObjects.GetCommonRegValue<string>(Registry_Value_name.BOARD_MANUFACTURE_LOGO, string.Empty);
            SystemImage = GlobalObjects.GetCommonRegValue<string>(Registry_Value_name.BOARD_PRODUCT_ID_IMG, string.Empty);
            // The server is skipped only when the logo is non-empty, the image name is non-empty
            // and GetBoardManufactureAviPath finds that file. An empty image name or a missing
            // file always forces a request.
            bool isRequestServer = true;
            if (!string.IsNullOrEmpty(SystemImage))
            {
                if (File.Exists(GlobalObjects.GetBoardManufactureAviPath(SystemImage))) // Skip Server Call
                {
                    isRequestServer = false;
                }
            }
            if (string.IsNullOrEmpty(SystemManufacturerLogo) || isRequestServer)
            {                
                try
                {
                    // The request body is built from the hardware details already held in
                    // GlobalObjects.oHardwareDetails.
                    SystemInfoViewModel systeminfo = new SystemInfoViewModel
                    {
                        SystemType = GlobalObjects.oHardwareDetails.systemType,
                        BoardManufacturer = GlobalObjects.oHardwareDetails.motherboardDetails.BoardMaker,
                        BoardProductID = GlobalObjects.oHardwareDetails.motherboardDetails.BoardProductId,
                        BoardDetail = GlobalObjects.oHardwareDetails.motherboardDetails.BoardDetails
                    };
                    string tAssistAPI = GlobalObjects.GetKeyFromConfig<string>("IrisServerAPI") + "api/Systems/";
                    ServiceReturnCode returnCode;
                    NetHelper nth = new NetHelper();
                    GlobalObjects.AppLogger.WriteLogVerbose("Calling System Manufacturer Logo Image from IrisApp");
                    
                    SystemImageViewModel lstImageViewModels = nth.PostDataToWeb<SystemInfoViewModel, SystemImageViewModel>(tAssistAPI, systeminfo, out returnCode);

                    GlobalObjects.AppLogger.WriteLogVerbose("Return from System Manufacturer Logo Image from IrisApp");
                    if (returnCode == ServiceReturnCode.Success)
                    {
                        // A Success reply with a null body still counts as handled. The logo
                        // becomes a fixed local path and the image comes from SetDefaultAviPath,
                        // with no download.
                        SystemManufacturerLogo = lstImageViewModels != null ? lstImageViewModels.Logo.Replace("5005", "5678") : "./Images/Tullpatti.Wmv";
                        if (lstImageViewModels != null)
                        {
                            SystemImage = lstImageViewModels.Model;
                        }
                        else
                        {
                            SetDefaultAviPath();
                        }
                        if (lstImageViewModels != null) DownloadFile(GlobalObjects.GetKeyFromConfig<string>("IrisServerImagePath") + SystemImage);
                        GlobalObjects.SetCommonRegValue<string>(Registry_Value_name.BOARD_MANUFACTURE_LOGO, SystemManufacturerLogo);
                        GlobalObjects.SetCommonRegValue<string>(Registry_Value_name.BOARD_PRODUCT_ID_IMG, SystemImage);

                        // The early return keeps the fallback defaults below from overwriting the
                        // server's values.
                        RaiseImageDownloadeCompleteEvent();
                        return;
                    }
                    GlobalObjects.AppLogger.WriteLogVerbose("Can not process system Image", returnCode);
                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException("GetSetSystemImage", ex);
                }
                // The fallback values are written to the registry too. A later call skips the
                // server only if the default image file exists at GetBoardManufactureAviPath.
                SystemManufacturerLogo = "./Images/TullPatti.avi";
                SetDefaultAviPath();
                GlobalObjects.SetCommonRegValue<string>(Registry_Value_name.BOARD_MANUFACTURE_LOGO, SystemManufacturerLogo);
                GlobalObjects.SetCommonRegValue<string>(Registry_Value_name.BOARD_PRODUCT_ID_IMG, SystemImage);
            }
            RaiseImageDownloadeCompleteEvent();
        }
             

        /// <summary>
        /// Returns 0 or 1, counting one section when IsScanDriver is true. If reading IsScanDriver
        /// throws, the exception is logged and 0 is returned.
        /// </summary>
        public int GetScanSectionCount()
        {
            int ScanSectionCount = 0;
            try
            {
                if (IsScanDriver) ScanSectionCount++;

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GetScanSectionCount", ex);
            }
            return ScanSectionCount;
        }

        /// <summary>
        /// Saves the file named by SystemImage under the user's app-data folder. On success
        /// SystemImage becomes the saved path; if the path check or the download fails,
        /// SetDefaultAviPath replaces it with a bare default name.
        /// </summary>
        private void DownloadFile(string tempManualDownloadURL)
        {
            string appDataFolder = GlobalObjects.GetUserAppData();
            // If SystemImage is rooted, Path.Combine returns it unchanged, and a name with ".."
            // can point outside the folder. The check below rejects both cases.
            string localSavePath = Path.Combine(appDataFolder, SystemImage);
            if (!IsInsideFolder(appDataFolder, localSavePath))
            {
                SetDefaultAviPath();
                return;
            }
            cUpgrade mUpgrade = new cUpgrade
            {
                LocalSavePath = localSavePath,
                UpgradeUrl = tempManualDownloadURL
            };
            fileDownloader = new DownloadManager();
            // Only eDownloadStatus.Success keeps the downloaded name. Every other status resets to
            // the default image.
            if (fileDownloader.DownloadResumableFile(mUpgrade, false, false) != eDownloadStatus.Success)
            {
                SetDefaultAviPath();
                return;
            }
            SystemImage = mUpgrade.LocalSavePath;
        }

        /// <summary>
        /// Resolves both paths to full form and checks that the path starts with the base folder.
        /// The comparison ignores case, so "C:\Data\a.avi" is inside "c:\data".
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            // An empty or null base is treated as the current directory.
            string baseFull = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
            // The trailing separator stops a sibling from passing as inside. "C:\Data2\x" does not
            // start with "C:\Data\", though it does start with "C:\Data".
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseFull += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }
        
        /// <summary>
        /// Sets SystemImage to a bare file name chosen by system type. It overwrites whatever value
        /// was there.
        /// </summary>
        private void SetDefaultAviPath()
        {
            // String switch matching is exact and case-sensitive, so only the spellings listed
            // here match. Other casings, unknown types and null all reach default.
            switch (GlobalObjects.oHardwareDetails.systemType)
            {
                case "Asus":
                case "asus":
                case "Chuwi":
                case "chuwi":
                case "cube":
                case "CUBE":
                case "Irbis":
                case "irbis":
                case "iTab":
                case "itab":
                case "iTel":
                case "itel":
                case "Lenovo":
                case "lenovo":
                    SystemImage = "TullPatti.Avi";
                    break;
                case "Micromax":
                    SystemImage = "Micromax.Avi";
                    break;
                case "micromax":
                case "Motorola":
                    SystemImage = "Motorola.Avi";
                    break;
                case "motorola":
                    SystemImage = "Lenova.Avi";
                    break;
                case "Qumo":
                case "qumo":
                    SystemImage = "Qumo.Avi";
                    break;
                case "Sony":
                case "sony":
                    SystemImage = "Sony.avi";
                    break;
                default:
                    SystemImage = "TullPatti.Avi";
                    break;
            }
        }
        
        /// <summary>
        /// Returns a pack-style resource path for the given class GUID string, or the
        /// All_Software_Devices icon when no case matches.
        /// </summary>
        public string GetCategoryIconString(string strClassGuid)
        {
            string strImageUrl = "/DriverEngine;component/DeviceManager/Images/All_Software_Devices.png";
            // GUIDs are matched as exact strings, so letter case matters. The same GUID in another
            // case falls to the default or to a different entry.
            switch (strClassGuid)
            {
                case "{4D36E965-E325-11CE-BFC1-08002BE10318}":
                    strImageUrl = "/DriverEngine;component/DeviceManager/Images/PC_Disk.png"; break;
                case "{4D36E966-E325-11CE-BFC1-08002BE10318}":
                    strImageUrl = "/DriverEngine;component/DeviceManager/Images/Input_Devices.png"; break;
                case "{4d36e96c-e325-11ce-bfc1-08002be10318}":
                    strImageUrl = "/DriverEngine;component/DeviceManager/Images/KeyBoards.png"; break;
                case "{532C3DD4-9EA8-4919-9F44-A5EF49D515A5}":
                    strImageUrl = "/DriverEngine;component/DeviceManager/Images/Audio_Video_Devices.png"; break;
                case "{4d36e96b-e325-11ce-bfc1-08002be10318}":
                    strImageUrl = "/DriverEngine;component/DeviceManager/Images/Flash_Drivers.png"; break;
                case "{7FEBEFE3-6B19-4349-98D2-FFB09D4B49CA}":
                case "{4d36e96e-e325-11ce-bfc1-08002be10318}":
                    strImageUrl = "/DriverEngine;component/DeviceManager/Images/Display.png"; break;
                case "{50127dc3-0f36-415e-a6cc-4cb3be910b65}":
                case "{4D36E96D-E325-11CE-BFC1-08002BE10318}":
                    strImageUrl = "/DriverEngine;component/DeviceManager/Images/Mouse.png"; break;
                case "{67D52174-4CAF-42f6-AF8F-8A946A017DF6}":
                case "{80497758-63B7-4105-8767-961151F830AB}":
                case "{4d36e972-e325-11ce-bfc1-08002be10318}":
                    strImageUrl = "/DriverEngine;component/DeviceManager/Images/Network_Adapters.png"; break;
                case "{4d36e97d-e325-11ce-bfc1-08002be10318}":
                    strImageUrl = "/DriverEngine;component/DeviceManager/Images/Network_Printers.png"; break;
                case "{4D36E970-E325-11CE-BFC1-08002BE10318}":
                    strImageUrl = "/DriverEngine;component/DeviceManager/Images/MediaDevices.png"; break;
                case "{4d36e978-e325-11ce-bfc1-08002be10318}":
                    strImageUrl = "/DriverEngine;component/DeviceManager/Images/Printers.png"; break;
                case "{745a17a0-74d3-11d0-b6fe-00a0c90f57da}":
                    strImageUrl = "/DriverEngine;component/DeviceManager/Images/Processors.png"; break;
                case "{36FC9E60-C465-11CF-8056-444553540000}":
                    strImageUrl = "/DriverEngine;component/DeviceManager/Images/USB.png"; break;
                case "{4d36e97b-e325-11ce-bfc1-08002be10318}":
                    strImageUrl = "/DriverEngine;component/DeviceManager/Images/USB.png"; break;
                case "{36fc9e60-c465-11cf-8056-444553540000}":
                    strImageUrl = "/DriverEngine;component/DeviceManager/Images/Flash_Drivers.png"; break;
            }
            return strImageUrl;
        }        
    }
}
