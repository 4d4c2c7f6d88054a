/*
 * Resolves the logo and the system picture shown for this machine, then reports both through
 * ImgDownloadComplete. GetSetSystemImage first reads both values from the common registry. When
 * the logo is empty or the picture file is missing, it posts the hardware details as a
 * SystemInfoViewModel to the branding web service and reads a SystemImageViewModel back. A usable
 * reply leads to DownloadImage, which saves the picture under the user app-data folder; any
 * failure falls back to SetDefaultImage, which picks a bundled picture name from the system type.
 * The fields _logo and _systemImage carry the state between these methods, and the final values
 * are written back to the registry before the event fires.
 */
using System;
using BrileDor.Base;
using System.IO;
using BrileDor.Upgrader;
using System.Windows;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using Microsoft.Win32;

namespace BrileDor.Utility
{
    public class cGetSystemImage
    {
        #region Delegates and Events

        /// <summary>
        /// A delegate of the callback function which will be invoked when the branding images are resolved
        /// </summary>
        public delegate void ImageDownloadComplete(string sSystemManufacturerLogo, string sSystemImage);

        /// <summary>
        /// Event will be fetched to the GUI when the branding images are resolved
        /// </summary>
        public event ImageDownloadComplete ImgDownloadComplete;
        #endregion
        #region Declarations

        private string _logo;
        /// <summary>
        /// Holds a bare picture file name (from the registry, the service reply or a default), or
        /// the full local path after a successful download.
        /// </summary>
        private string _systemImage;
        /// <summary>
        /// Replaced by a new DownloadManager on each DownloadImage call.
        /// </summary>
        private DownloadManager _downloadMgr;
        #endregion

        #region Public and Protected Functions

        /// <summary>
        /// Runs synchronously and raises the event inside the call, so subscribers must be attached
        /// first; an exception caught by the outer catch means the event is never raised.
        /// </summary>
        public void GetSetSystemImage()
        {
            try
            {
                // string.Empty is the fallback when a registry value is absent, and the checks
                // below treat it the same as a bad entry.
                _logo = GlobalObjects.GetCommonRegValue<string>(SystemBrandingSupport.SystemLogoFile, string.Empty);
                _systemImage = GlobalObjects.GetCommonRegValue<string>(SystemBrandingSupport.SystemImageFile, string.Empty);
                // Starts true so an empty picture name counts as missing without any File.Exists
                // call.
                bool bImageNotExists = true;
                // Check if the image exists.
                if (!string.IsNullOrEmpty(_systemImage))
                {
                    if (File.Exists(GlobalObjects.GetBoardManufactureAviPath(_systemImage)))
                        bImageNotExists = false;
                }

                // Either fault refreshes both values: a stored logo with a missing picture file
                // still goes through the service call.
                if ((string.IsNullOrEmpty(_logo)) || (bImageNotExists))
                // both or any of the Registry entries is having problem.so clean up and do the services call
                {
                    try
                    {
                        // The request body is built from hardware details already collected in
                        // GlobalObjects.oHardwareDetails.
                        SystemInfoViewModel objPostInfo = new SystemInfoViewModel();
                        objPostInfo.SystemType = GlobalObjects.oHardwareDetails.systemType;
                        objPostInfo.BoardManufacturer = GlobalObjects.oHardwareDetails.BoardMaker;
                        objPostInfo.BoardProductID = GlobalObjects.oHardwareDetails.motherboardDetails.BoardProductId;
                        objPostInfo.BoardDetail = GlobalObjects.oHardwareDetails.BoardDetails;
                        // The service path is appended directly, so the configured base value must
                        // end with its own separator.
                        string sURL = GlobalObjects.GetKeyFromConfig<string>("WebServicesUrl") + "JALVEMEXServices/GetImageLogo";
                        ServiceReturnCode enumReturnCode;
                        NetHelper oHelper = new NetHelper();
                        GlobalObjects.AppLogger.WriteLogVerbose("Began Web Operation for Branding");
                        // enumReturnCode carries the call outcome, and objImageInfo can still be
                        // null on Success, which the branches below handle.
                        SystemImageViewModel objImageInfo = oHelper.PostDataToWeb<BrileDor.Utility.SystemInfoViewModel, BrileDor.Utility.SystemImageViewModel>(sURL, objPostInfo, out enumReturnCode);
                        GlobalObjects.AppLogger.WriteLogVerbose("Ended Web Operation for Branding");
                        // Any non-success code skips to the default values after the catch block.
                        if (enumReturnCode == ServiceReturnCode.Success)
                        {
                            // A null reply on a Success code still yields the same built-in
                            // default logo used after failures.
                            _logo = objImageInfo != null
                                        ? objImageInfo.Logo
                                        : "https://static.example/branding/OEM_Name_Model_Logo.png";

                            if (objImageInfo != null)
                            {
                                _systemImage = objImageInfo.Model;
                            }
                            else
                            {
                                // With no reply there is no model to download, so the picture
                                // falls back to the bundled default for the system type.
                                SetDefaultImage();
                            }

                            if (objImageInfo != null)
                            {
                                // The download URL is the configured blob base plus the model
                                // name; DownloadImage may then replace _systemImage with the saved
                                // path or with a default name.
                                DownloadImage(GlobalObjects.GetKeyFromConfig<string>("BrandingBlobUrl") + _systemImage);
                            }

                            // Whatever DownloadImage left in _systemImage, path or default name,
                            // is what gets persisted here.
                            GlobalObjects.SetCommonRegValue<string>(SystemBrandingSupport.SystemLogoFile, _logo,
                                                     RegistryValueKind.String);
                            GlobalObjects.SetCommonRegValue<string>(SystemBrandingSupport.SystemImageFile, _systemImage,
                                                     RegistryValueKind.String);
                            if (ImgDownloadComplete != null)
                                ImgDownloadComplete(_logo, _systemImage);
                            // Returning here keeps the event raise at the end of the method from
                            // firing a second time.
                            return;
                        }
                        else
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose("Web operation failed and return code is:{0}",
                                                                    enumReturnCode);
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception from the request leads to the same defaults as a failed
                        // return code.
                        GlobalObjects.AppLogger.LogException("Exception while getting Branding info", ex);
                    }
                    //----------------------------
                    // WEB OPERATION is FAILED so creating the Defaults
                    //----------------------------
                    _logo =
                            "https://static.example/branding/" +
                            "OEM_Name_Model_Logo.png";
                    // Only the side effect on _systemImage is used; the return value is discarded.
                    SetDefaultImage();

                    // The defaults are stored just like a service result.
                    GlobalObjects.SetCommonRegValue<string>(SystemBrandingSupport.SystemLogoFile, _logo,
                                             RegistryValueKind.String);
                    GlobalObjects.SetCommonRegValue<string>(SystemBrandingSupport.SystemImageFile, _systemImage,
                                             RegistryValueKind.String);
                }
                // Reached when the registry values were already usable, or after the defaults were
                // applied.
                if (ImgDownloadComplete != null)
                    ImgDownloadComplete(_logo, _systemImage);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Exception while getting Branding info", ex);
            }
        }

        /// <summary>
        /// sLogo receives the full picture URL built by the caller. The file is saved under
        /// app-data using the current _systemImage name, so that field must hold the model name
        /// before the call.
        /// </summary>
        private void DownloadImage(string sLogo)
        {
            try
            {
                cUpgrade oCUpgrade = new cUpgrade
                                     {
                                         LocalSavePath =
                                             Path.Combine(GlobalObjects.GetUserAppData(), _systemImage)
                                             ,
                                         UpgradeUrl = sLogo
                                     };
                _downloadMgr = new DownloadManager();
                // Any status other than Success swaps in the bundled default name for the system
                // type.
                if (_downloadMgr.DownloadResumableFile(oCUpgrade, false, false) != eDownloadStatus.Success)
                {
                    SetDefaultImage();
                }
                else
                {
                    // On success _systemImage becomes the full local path (the app-data folder
                    // combined with the model name), and that path is what the caller stores in
                    // the registry.
                    _systemImage = oCUpgrade.LocalSavePath;
                }
            }
            catch (Exception ex)
            {
                // An exception is only logged, which can leave _systemImage at the model name.
                GlobalObjects.AppLogger.LogException("Exception while downloading the branding image", ex);
            }
        }

        #endregion

        #region Private helper functions

        /// <summary>
        /// Picks a bundled picture file name by matching the detected system type against
        /// SystemBrandingSupport constants and stores it in _systemImage. Unmatched types share
        /// sSupport with two of the cases. It returns sSupport whichever case matched, so callers
        /// read _systemImage for the chosen name.
        /// </summary>
        internal string SetDefaultImage()
        {
            const string sSupport = "Military_hp_polaris.jpg";
            try
            {
                string sSystemType = GlobalObjects.oHardwareDetails.systemType;


                // A switch on a string compares ordinally and is case-sensitive, so a null value
                // or one that differs only in case goes to default.
                switch (sSystemType)
                {
                    case SystemBrandingSupport.Acer:
                        _systemImage = "acer_aspire_one.jpg";
                        break;

                    case SystemBrandingSupport.Alienware:
                        _systemImage = "Military_alienware_m14x.jpg";
                        break;

                    case SystemBrandingSupport.AsusTek:
                        _systemImage = "Military_asus_u30jc.jpg";
                        break;

                    case SystemBrandingSupport.Compal:
                        _systemImage = "Military_compal_la_5811.jpg";
                        break;

                    case SystemBrandingSupport.Dell:
                        _systemImage = "Military_dell_latitude_d630.jpg";
                        break;

                    case SystemBrandingSupport.Dell2:
                        _systemImage = "Military_dell_latitude_d630.jpg";
                        break;

                    case SystemBrandingSupport.Fujitsu:
                        _systemImage = "Military_fujitsu_siemens_esprimo.jpg";
                        break;

                    case SystemBrandingSupport.Gateway:
                        _systemImage = "Military_gateway_lt3103u.jpg";
                        break;

                    case SystemBrandingSupport.Handheld:
                        _systemImage = "Military_sony_vaio_p9125e.jpg";
                        break;

                    case SystemBrandingSupport.HP:
                    case SystemBrandingSupport.HP2:
                        _systemImage = sSupport;
                        break;

                    case SystemBrandingSupport.Lenovo:
                        _systemImage = "Military_lenovo_g570.jpg";
                        break;

                    case SystemBrandingSupport.LG:
                        _systemImage = "Military_lg_lgs347.jpg";
                        break;

                    case SystemBrandingSupport.MSI:
                        _systemImage = "Military_msi_ge600.jpg";
                        break;

                    case SystemBrandingSupport.Pavilion:
                        _systemImage = "Military_hp_mini_5102.jpg";
                        break;

                    case SystemBrandingSupport.Razor:
                        _systemImage = "Military_razor_c_series_2.jpg";
                        break;

                    case SystemBrandingSupport.Sony:
                        _systemImage = "Military_sony_vaio_p9125e.jpg";
                        break;

                    default:
                        _systemImage = sSupport;
                        break;
                }
            }
            catch (Exception ex)
            {
                // If reading the hardware details throws, _systemImage keeps its previous value.
                GlobalObjects.AppLogger.LogException("Exception while setting the default system image", ex);
            }
            return sSupport;
        }
        #endregion
    }

    /// <summary>
    /// Common View model Post Data into the Webservice URL
    /// </summary>
    [DataContract]
    [Serializable]
    public class SystemInfoViewModel
    {
        /// <summary>
        /// The DataMember properties form the contract body posted to the branding service; the
        /// backing fields are plain storage.
        /// </summary>
        private string _SystemType;
        [DataMember]
        public string SystemType
        {
            get { return _SystemType; }
            set { _SystemType = value; }
        }

        private string _boardManufacturer;
        [DataMember]
        public string BoardManufacturer
        {
            get { return _boardManufacturer; }
            set { _boardManufacturer = value; }
        }

        private string _boardProductID;
        [DataMember]
        public string BoardProductID
        {
            get { return _boardProductID; }
            set { _boardProductID = value; }
        }

        private string _boardDetail;
        [DataMember]
        public string BoardDetail
        {
            get { return _boardDetail; }
            set { _boardDetail = value; }
        }

    }

    /// <summary>
    /// To Fetch Data From the WebService
    /// </summary>
    [DataContract]
    [Serializable]
    public class SystemImageViewModel
    {
        /// <summary>
        /// The service reply: Logo is stored as the logo value, and Model becomes the picture file
        /// name appended to the blob URL.
        /// </summary>
        private string _logo;
        [DataMember]
        public string Logo
        {
            get
            {
                return _logo;
            }
            set
            {
                _logo = value;
            }
        }

        private string _model;
        [DataMember]
        public string Model
        {
            get
            {
                return _model;
            }
            set
            {
                _model = value;
            }


        }
    }
}
