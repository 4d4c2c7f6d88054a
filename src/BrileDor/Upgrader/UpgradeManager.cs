using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Security;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml.Serialization;
using TAFactory.IconPack;
using BrileDor.Base;
using BrileDor.ZipUtils;
using BrileDor.Utility;
using static BrileDor.Utility.RegistryExtensions;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
namespace BrileDor.Upgrader
{
    public class UpgradeManager
    {
        public delegate void delCheckUpgradeInitiated(bool bResult);
        public event delCheckUpgradeInitiated CheckUpgradeInitiated;

        public List<cUpgrade> LsUpdatesToDownload = new List<cUpgrade>();
        public DownloadManager fileDownloader = new DownloadManager();
        public cNotifyInfo oNotifyConfig;
        public delegate void delCheckUpdateCompleted(bool bResult);
        public event delCheckUpdateCompleted CheckUpgradeCompleted;
        public delegate void delTotalUpdatedDownloadInitiated(int updateCount);
        public event delTotalUpdatedDownloadInitiated TotalDownloadInitiated;
        public delegate void delTotalUpdatedDownloadProgress(cProgressArgs CurrProgress);
        public event delTotalUpdatedDownloadProgress TotalDownloadProgress;
        public delegate void delTotalUpdatedDownloadCompleted(bool bSuccess);
        public event delTotalUpdatedDownloadCompleted TotalDownloadComplete;
        public event DownloadManager.delDownloadInitiated DownloadInitiated;
        public event DownloadManager.delDownloadProgress DownloadProgress;
        public event DownloadManager.delDownloadCompleted DownloadCompleted;
        public delegate void delUpdateInstallInitated();
        public event delUpdateInstallInitated InstallInitiated;
        public delegate void delUpdateInstallComplete(bool bSucess);
        public event delUpdateInstallComplete InstallComplete;
        private bool bStopDownload = false;
        private bool bPauseDownload = false;
        public bool StopDownload
        {
            get
            {
                return bStopDownload;
            }
            set
            {
                bStopDownload = value;
                fileDownloader.StopDownload = value;
            }
        }
        public bool PauseDownload
        {
            get
            {
                return bPauseDownload;
            }
            set
            {
                bPauseDownload = value;
                fileDownloader.PauseDownload = value;
            }
        }
        public UpgradeManager()
        {
            fileDownloader.DownloadInitiated += new DownloadManager.delDownloadInitiated(OnDownloadInitiated);
            fileDownloader.DownloadProgress += new DownloadManager.delDownloadProgress(OnDownloadProgress);
            fileDownloader.DownloadCompleted += new DownloadManager.delDownloadCompleted(OnDownloadCompleted);
        }
        private void OnDownloadCompleted(cUpgrade oUpgrade, eDownloadStatus status)
        {
            if (DownloadCompleted != null)
            {
                DownloadCompleted(oUpgrade, status);
            }
        }
        private void OnDownloadProgress(long received, long total)
        {
            if (DownloadProgress != null)
            {
                DownloadProgress(received, total);
            }
        }
        private void OnDownloadInitiated(cUpgrade oUpgrade)
        {
            if (DownloadInitiated != null)
            {
                DownloadInitiated(oUpgrade);
            }
        }
        public List<string> GetUpdateUrlList()
        {
            List<string> lst = null;
            try
            {
                lst = new List<string>();
                if (GlobalObjects.IsReadAppEsteemUpdateUrl())
                {
                    lst.Add(GlobalObjects.GetKeyFromConfig<string>(GlobalObjects.ValidUrlAppEsteem));
                    lst.Add(GlobalObjects.GetKeyFromConfig<string>(GlobalObjects.InValidUrlAppEsteem));
                }
                else if (ConfigurationManager.AppSettings.HasKeys())
                {
                    int NoOfProperties = Convert.ToInt32(GlobalObjects.GetKeyFromConfig<int>(GlobalObjects.ValidUrlNo));

                    for (int i = 1; i <= NoOfProperties; i++)
                    {
                        lst.Add(GlobalObjects.GetKeyFromConfig<string>(GlobalObjects.ValidUrl + i.ToString()));
                    }
                }

            }
            catch (Exception ex)
            {
                
                GlobalObjects.AppLogger.LogException(computil_h.utilexceptheader, ex);
                
            }
            return lst;
        }
        public eUpgradeStats CheckForUpdates(bool bRaiseEvents = true,bool checkforActAlso=true)
        {
            eUpgradeStats returnValue = eUpgradeStats.UptoDate;

            try
            {
                LsUpdatesToDownload.Clear();
                StopDownload = PauseDownload = false;
                List<string> lstUrl = GetUpdateUrlList();
                string result = string.Empty;
                foreach (string sUrl in lstUrl)
                {
                    if (fileDownloader.DownloadWebPage(sUrl, out result))
                        break;
                }
                if (string.IsNullOrEmpty(result))
                    return returnValue;
                result = GlobalObjects.oHelper.ContentParser(result);
                GlobalObjects.AppLogger.WriteToFile(result, GlobalObjects.GetUpdateXMlPath(), false);
                //Get Application exe info..
                cUpgradeDetails oDetails = null;
                List<cUpgrade> lstAllUpdates = null;
                if (!GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML<cUpgradeDetails>(ref oDetails, GlobalObjects.GetUpdateXMlPath()))
                    return eUpgradeStats.ServerError;
                lstAllUpdates = oDetails.LsUpdates;
                oNotifyConfig = oDetails.NotifyConfig;
                #region AppUpdate

                cUpgrade oApplicationUpdate = lstAllUpdates.FirstOrDefault(x => x.UpdateType == eUpgradeType.ApplicationUpdate || x.UpdateType==eUpgradeType.AppMandatoryUpdate || x.UpdateType==eUpgradeType.AppOpenInUrl);
                if (oApplicationUpdate != null)//exe updates available..
                {
                    Version oVersion = new Version(GlobalObjects.GetApplicationVersion());
                    if (new Version(string.IsNullOrEmpty(oApplicationUpdate.UpdateVersion) ? ConfigurationSettings.DefaultSettings.DEFAULT_VERSION :
                       oApplicationUpdate.UpdateVersion) > oVersion && CheckForValidity(oApplicationUpdate))
                    {
                        oApplicationUpdate.LocalSavePath = Path.Combine(GlobalObjects.GetUpdateSavePath(), oApplicationUpdate.Key);
                        LsUpdatesToDownload.Add(oApplicationUpdate);
                        returnValue = eUpgradeStats.AppAvailable;
                        return returnValue;
                    }
                }
                cUpgrade oDBUpdate = lstAllUpdates.FirstOrDefault(x => x.UpdateType == eUpgradeType.DataBaseUpdate);
                if (oDBUpdate != null)//DB updates available..
                {
                    GlobalObjects.IsScanAppEsteemApi = oDBUpdate.IsScanAppEsteemApi;

                    cDataLoader oDataLoader = new cDataLoader();
                    int DBversion = oDataLoader.GetDatabaseVersion();
                    if (Convert.ToInt32(oDBUpdate.UpdateVersion) > DBversion && CheckForValidity(oDBUpdate))
                    {
                        oDBUpdate.LocalSavePath = Path.Combine(GlobalObjects.GetUpdateSavePath(), oDBUpdate.Key);
                        LsUpdatesToDownload.Add(oDBUpdate);
                        returnValue = eUpgradeStats.DBAvailable;
                    }
                }

                cNotifyInfo oNotification = oDetails.NotifyConfig;
                if (oNotification != null)
                {
                    GlobalObjects.SERIALIZE_DATA.SerializeObjToXML<cNotifyInfo>(oNotification, GlobalObjects.GetAppPathNotificationPath(), true);
                }

                #endregion

                if (checkforActAlso)
                {
                    GetActionCenterDetailsfromWeb();
                }
            }
            catch (Exception ex)
            {

                GlobalObjects.AppLogger.LogException("Upgrade:CheckForUpdates()", ex);

            }

            return returnValue;
        }

        /// <summary>
        /// Check for valid application update based on campaign criteria..
        /// </summary>
        /// <param name="oUpgrade"></param>
        /// <returns></returns>
        private bool CheckForValidity(cUpgrade oUpgrade)
        {
            bool bisvalid = true;
            try
            {
                bisvalid = IsValidPromotion(oUpgrade);
                if (bisvalid)
                    bisvalid = IsValidCapping(oUpgrade);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Upgrade:CheckForValidity()", ex);

            }

            return bisvalid;
        }
        private bool IsValidPromotion(cUpgrade b)
        {
            bool result = true;
            try
            {
                if (b.lstUpdateCountryList != null && b.lstUpdateCountryList.Count > 0)
                {
                    string sCountrycode = GlobalObjects.GetCountryCode(false);
                    if (String.IsNullOrEmpty(sCountrycode))
                        sCountrycode = GlobalObjects.GetCountryCodeForPrice(true);
                    result = b.lstUpdateCountryList.Count(X => String.Equals(X, sCountrycode, StringComparison.OrdinalIgnoreCase)) > 0;
                    
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UpgradeManager:IsValidPromotion()", ex);
            }

            return result;
        }

        private bool IsValidCapping(cUpgrade b)
        {
            bool result = true;
            try
            {
                if (b.oCapping != null && b.oCapping.IsCapping)
                {
                    DownloadManager dl = null;
                    try
                    {
                        dl = new DownloadManager();
                        Boolean isSuccess = false;

                        if (String.IsNullOrEmpty(b.oCapping.CappingTXTURL))
                        {
                            result = false;
                        }
                        else
                        {
                            string CurDateTest = String.Format("{0}{1}{2}", DateTime.Now.Year, DateTime.Now.Month.ToString("00"), DateTime.Now.Day.ToString("00"));
                            String updateurl = String.Format(b.oCapping.CappingTXTURL, CurDateTest);
                            isSuccess = dl.GetHttpStatusCode(updateurl) == HttpStatusCode.OK;
                        }

                        if (!isSuccess)
                        {
                            if (String.IsNullOrEmpty(b.oCapping.CappingURL) || String.IsNullOrEmpty(b.oCapping.StringToValidate))
                                result = false;
                            else
                            {
                                string outPage = "";
                                dl.DownloadWebPage(b.oCapping.CappingURL, out outPage);
                                if (String.IsNullOrEmpty(outPage))
                                {
                                    result = false;
                                }
                                else
                                {
                                    string strippedHTML = GlobalObjects.StripHTML(outPage);
                                    if (b.oCapping.IsExactString)
                                    {
                                        result = String.Equals(strippedHTML, b.oCapping.StringToValidate, StringComparison.OrdinalIgnoreCase);
                                    }
                                    else
                                    {
                                        result = strippedHTML.ToLower().Contains(b.oCapping.StringToValidate.ToLower());
                                    }
                                }
                            }
                        }
                        else
                            result = false;
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("UpgradeManager:IsValidCapping inner", ex);
                    }
                    finally
                    {
                        dl = null;
                    }
                }
            }   
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UpgradeManager:IsValidCapping()", ex);
            }
            return result;
        }

        public eUpgradeStats CheckForDatabaseUpdates()
        {
            eUpgradeStats returnValue = eUpgradeStats.UptoDate;

            try
            {
                StopDownload = PauseDownload = false;
                List<string> lstUrl = GetUpdateUrlList();
                string result = string.Empty;
                foreach (string sUrl in lstUrl)
                {
                    if (fileDownloader.DownloadWebPage(sUrl, out result))
                        break;
                }
                if (string.IsNullOrEmpty(result))
                    return returnValue;
                result = GlobalObjects.oHelper.ContentParser(result);
                GlobalObjects.AppLogger.WriteToFile(result, GlobalObjects.GetUpdateXMlPath(), false);
                //Get Application exe info..
                cUpgradeDetails oDetails = null;
                List<cUpgrade> lstAllUpdates = null;
                if (!GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML<cUpgradeDetails>(ref oDetails, GlobalObjects.GetUpdateXMlPath()))
                    return eUpgradeStats.ServerError;
                lstAllUpdates = oDetails.LsUpdates;
                oNotifyConfig = oDetails.NotifyConfig;
                cUpgrade oDBUpdate = lstAllUpdates.FirstOrDefault(x => x.UpdateType == eUpgradeType.CompleteDataBaseUpdate);
                if (oDBUpdate != null)//DB updates available..
                {
                    cUpgrade currDBUpdate = null;
                    try
                    {
                        if (oDBUpdate.IsDBUpdate)
                            currDBUpdate = lstAllUpdates.FirstOrDefault(x => x.UpdateType == eUpgradeType.DataBaseUpdate);

                        cUpgrade appDBUpdate = currDBUpdate == null ? oDBUpdate : currDBUpdate;
                        cDataLoader oDataLoader = new cDataLoader();
                        int DBversion = oDataLoader.GetDatabaseVersion();
                        if (Convert.ToInt32(appDBUpdate.UpdateVersion) > DBversion)
                        {
                            appDBUpdate.LocalSavePath = Path.Combine(GlobalObjects.GetUpdateSavePath(), appDBUpdate.Key);
                            LsUpdatesToDownload.Add(appDBUpdate);
                            returnValue = eUpgradeStats.DBAvailable;
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("Upgrade:CheckForDatabaseUpdates()", ex);
                    }
                    finally
                    {
                        oDBUpdate = null;
                        currDBUpdate = null;
                    }
                }
            }
            catch (Exception ex)
            {

                GlobalObjects.AppLogger.LogException("Upgrade:CheckForDatabaseUpdates()", ex);

            }

            return returnValue;
        }
        public eDownloadStatus DownloadUpdates(bool verifyHash = false)
        {
            StopDownload = PauseDownload = false;
            if (LsUpdatesToDownload == null || LsUpdatesToDownload.Count == 0)
                return eDownloadStatus.Failed;
            if (TotalDownloadInitiated != null)
            {
                TotalDownloadInitiated(LsUpdatesToDownload.Count);
            }
            LsUpdatesToDownload.ForEach(oUpdate =>
            {
                try
                {
                    fileDownloader.DownloadResumableFile(oUpdate, true,verifyHash);
                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException("Upgrade:DownloadUpdates()", ex);
                }
            });

            return eDownloadStatus.Failed;
        }

        public eDownloadStatus DownloadUpdates(cUpgrade oUpgrade, bool verifyHash = false)
        {
            eDownloadStatus returnVal = eDownloadStatus.Failed;
            try
            {
                if (oUpgrade != null)
                    returnVal = fileDownloader.DownloadResumableFile(oUpgrade, false, verifyHash);


            }
            catch (Exception ex)
            {

                GlobalObjects.AppLogger.LogException("Upgrade:DownloadUpdates(oUpgrade)", ex);
            }
            return returnVal;
        }
        public bool InstallUpdates()
        {
            bool returnResult = false;
            try
            {
                if (InstallInitiated != null)
                {
                    InstallInitiated();
                }
                LsUpdatesToDownload.ForEach(x =>
                {
                    switch (x.UpdateType)
                    {

                        case eUpgradeType.ApplicationUpdate:
                        case eUpgradeType.AppMandatoryUpdate:
                        case eUpgradeType.AppOfferUpdate:
                            InstallApplicationUpdate(x);
                            break;
                        case eUpgradeType.AppOpenInUrl:
                            System.Diagnostics.Process.Start(x.UpgradeUrl);
                            returnResult = true;
                            break;
                        case eUpgradeType.DataBaseUpdate:
                            returnResult = InstallDBUpdate(x);
                            break;
                        case eUpgradeType.OfferNotification:
                            returnResult = true;
                            break;
                        case eUpgradeType.Phone:
                            returnResult = true;
                            break;

                    }

                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Upgrade:InstallUpdates()", ex);
                returnResult = false;
            }
            finally
            {
                if (InstallComplete != null)
                {
                    InstallComplete(returnResult);
                }
            }
            return returnResult;

        }
        public bool InstallUpdates(cUpgrade oUpgrade = null)
        {
            bool returnResult = false;
            try
            {
                if (InstallInitiated != null)
                {
                    InstallInitiated();
                }
                LsUpdatesToDownload.ForEach(x =>
                {
                    switch (x.UpdateType)
                    {

                        case eUpgradeType.ApplicationUpdate:
                        case eUpgradeType.AppMandatoryUpdate:
                        case eUpgradeType.AppOfferUpdate:
                            InstallApplicationUpdate(x);
                            break;
                        case eUpgradeType.AppOpenInUrl:                            
                            System.Diagnostics.Process.Start(x.UpgradeUrl);
                            returnResult = true;
                            break;
                        case eUpgradeType.DataBaseUpdate:
                            returnResult = InstallDBUpdate(x);
                            break;
                        case eUpgradeType.OfferNotification:
                            returnResult = true;
                            break;
                        case eUpgradeType.Phone:
                            returnResult = true;
                            break;


                    }

                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Upgrade:InstallUpdates()", ex);
                returnResult = false;
            }
            finally
            {
                if (InstallComplete != null)
                {
                    InstallComplete(returnResult);
                }
            }
            return returnResult;

        }
        public bool InstallDBUpdate(cUpgrade oUpdate)
        {
            bool returnValue = false;
            try
            {

                cFileSystemHelper.DeleteDirectoryRecursive(GlobalObjects.GetDatabasePath());
                if (oUpdate.IsCompressed)
                {
                    string ExtractedPath = Path.Combine(Path.GetDirectoryName(oUpdate.LocalSavePath), GlobalObjects.GetSecurityDBName());

                    returnValue = cZipUtils.Decompress(oUpdate.LocalSavePath, Path.GetDirectoryName(oUpdate.LocalSavePath), string.Empty);
                    if (returnValue && cFileSystemHelper.FileExistsManaged(ExtractedPath))
                    {

                        oUpdate.LocalSavePath = ExtractedPath;
                        File.Copy(oUpdate.LocalSavePath, GlobalObjects.GetSecurityDBPath(), true);
                        returnValue = true;

                    }
                }
                else
                {
                    File.Copy(oUpdate.LocalSavePath, GlobalObjects.GetSecurityDBPath(), true);
                    returnValue = true;

                }

            }
            catch (Exception ex)
            {

                GlobalObjects.AppLogger.LogException("Upgrade:InstallDBUpdate()", ex);

            }
            return returnValue;

        }

        public void InstallApplicationUpdate(cUpgrade oUpdate)
        {
            try
            {
                System.Diagnostics.Process process = new System.Diagnostics.Process();
                process.StartInfo.FileName = oUpdate.LocalSavePath;
                process.StartInfo.Arguments = GlobalObjects.PrepaireExeParam(oUpdate.ExeParams);
                if (Environment.OSVersion.Version.Major > 5)
                {
                    process.StartInfo.Verb = "runas";
                }
                process.Start();
                if (oUpdate.UpdateType != eUpgradeType.AppOfferUpdate)
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
            catch (Exception ex)
            {

                GlobalObjects.AppLogger.LogException("Upgrade:InstallApplicationUpdate()", ex);
            }
        }

        /// <summary>
        /// Check if Phone no to be changed..
        /// </summary>
        /// <returns></returns>
        public string CheckPhoneNo(out bool bShowPhone)
        {
            string sPhoneNo = string.Empty;
            bShowPhone = false;
            try
            {

                cUpgradeDetails oDetails = null;
                cPhoneConfig oPhoneConfig=null;

                if (!GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML<cUpgradeDetails>(ref oDetails, GlobalObjects.GetUpdateXMlPath()))
                    return sPhoneNo;
                if (oDetails != null)
                {
                    oPhoneConfig = oDetails.PhoneConfig;
                    if (oPhoneConfig == null)
                        return sPhoneNo;
                    string sApppPhone = GlobalObjects.GetPhoneNo();
                    string sDefaultPhone = oPhoneConfig.DefaultPhone;
                    string source = GlobalObjects.GetUTMSource().ToLower();
                    if (!String.IsNullOrEmpty(sDefaultPhone) && sApppPhone != sDefaultPhone)
                    {
                        sPhoneNo = sDefaultPhone;
                    }

                    string country = GlobalObjects.GetCountryCodeForPrice(false);
                    Boolean bChanged = false;
                    if (oPhoneConfig.SourcePhones != null && oPhoneConfig.SourcePhones.Count > 0)
                    {
                        Phone p1 = oPhoneConfig.SourcePhones.FirstOrDefault(x => x.sType.ToLower() == source);
                        if (p1 != null)
                        {
                            bShowPhone = p1.EnablePhone;
                            if (p1.phone != sApppPhone)
                            {
                                sPhoneNo = p1.phone;
                                bChanged = true;
                            }
                        }
                    }
                    if (!bChanged && oPhoneConfig.CountryPhones != null && oPhoneConfig.CountryPhones.Count > 0)
                    {
                        Phone p1 = oPhoneConfig.CountryPhones.FirstOrDefault(x => x.sType.ToLower() == country);
                        if (p1 != null)
                        {
                            bShowPhone = p1.EnablePhone;
                            if (p1.phone != sApppPhone)
                            {
                                sPhoneNo = p1.phone;
                                bChanged = true;
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Upgrade:CheckPhoneNo()", ex);
            }
            return sPhoneNo;
        }

        public eDownloadStatus GetActionCenterDetailsfromWeb()
        {
            try
            {
                string ACTURL = GlobalObjects.GetKeyFromConfig<string>(GlobalObjects.ACT_URL);
                string result = string.Empty;
                if (!fileDownloader.DownloadWebPage(ACTURL, out result))
                    return eDownloadStatus.Failed;
                if (string.IsNullOrEmpty(result))
                    return eDownloadStatus.Failed;
                result = GlobalObjects.oHelper.ContentParser(result);
                GlobalObjects.AppLogger.WriteToFile(result, GlobalObjects.GetACTXMlPath(), false);
                return eDownloadStatus.Success;
            }
            catch (Exception ex)
            {

                GlobalObjects.AppLogger.LogException("Upgrade:GetActionCenterDetailsfromWeb()", ex);

            }
            return eDownloadStatus.Failed;


        }
        public cActCenterDetails GetDownloadedActData()
        {
            cActCenterDetails oDetails = null;
            try
            {
                if (File.Exists(GlobalObjects.GetACTXMlPath()))
                {

                    if (GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML<cActCenterDetails>(ref oDetails, GlobalObjects.GetACTXMlPath()))
                        return oDetails;

                }
                if (NativeWin32Calls.IsConnectionAvailable())
                {
                    eDownloadStatus retVal = GetActionCenterDetailsfromWeb();
                    if (retVal == eDownloadStatus.Success)
                    {
                        GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML<cActCenterDetails>(ref oDetails, GlobalObjects.GetACTXMlPath());
                    }
                    else
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose("GetDownloadedActData() - Act Details downlaod failed!!");
                    }
                }
                else
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("GetDownloadedActData() - No  internet connection!!");

                }

            }
            catch (Exception ex)
            {

                GlobalObjects.AppLogger.LogException("Upgrade:GetDownloadedActData()", ex);

            }
            return oDetails;
        }


        public void PatchApplication()
        {
           
            cUpgradeDetails oDetails = null;

            try
            {

                if (!GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML<cUpgradeDetails>(ref oDetails, GlobalObjects.GetUpdateXMlPath()))
                    return;
                if (oDetails.PatchConfig != null)
                {
                    cPatching oAppPatch = oDetails.PatchConfig;
                    if (oAppPatch.LSRegPatch != null && oAppPatch.LSRegPatch.Count() > 0)
                    {
                        oAppPatch.LSRegPatch.All(x => (ApplyPatch(x)));
                    }

                }

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Upgrade:PatchApplication()", ex);
            }
            finally { oDetails = null; }
        }

        public void UpdateAppRegistry(cRegPatch oRegPatch)
        {
            RegistryKey oRegistryKey = null;
            try
            {
                RegistryHiveType oHive =oRegPatch.Is32BitView ? RegistryHiveType.X86 : RegistryHiveType.X64;

                oRegistryKey = OpenBaseKey(GlobalObjects.oHelper.GetRootHiveFromString(oRegPatch.sRegHive), oHive).OpenSubKey(oRegPatch.sRegKey,true);
                
                  
                if (oRegistryKey != null)
                {
                    object oRegValueExisting = oRegistryKey.GetValue(oRegPatch.sRegValueName);
                    if (oRegValueExisting == null)
                    {
                        if(oRegPatch.IsCreateNew)
                            oRegistryKey.SetValue(oRegPatch.sRegValueName, oRegPatch.oRegValueData, oRegPatch.oRegistryValueKind);
                    }
                    else
                       if(oRegValueExisting != oRegPatch.oRegValueData)
                            oRegistryKey.SetValue(oRegPatch.sRegValueName, oRegPatch.oRegValueData, oRegPatch.oRegistryValueKind);

                        oRegistryKey.Close();
                    
                }


            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Upgrade:UpdateAppRegistry()", ex);
            }
            finally { oRegistryKey = null; }
        }

        private Boolean IsValidPatch(cRegPatch oRegPatch)
        {
            Boolean bIsValid = true;
            List<RegistryPatched> oLstRegistryPatch = null;
            try
            {
                byte[] oRegValueExisting = GlobalObjects.GetCommonRegValue<byte[]>(GlobalObjects.REG_KEY_PATCH_DATA);
                
                if (oRegValueExisting != null)
                {
                    try
                    {
                        oLstRegistryPatch = (List<RegistryPatched>)oRegValueExisting.ByteArrayToObject();
                    }
                    catch(Exception)
                    {
                        oLstRegistryPatch=new List<RegistryPatched>();
                    }
                            
                }
                else
                {
                    oLstRegistryPatch = new List<RegistryPatched>();
                }

                RegistryPatched patch = oLstRegistryPatch.FirstOrDefault(X => X.RegId == oRegPatch.nRegId);
                if (patch == null)
                {
                    patch = new RegistryPatched() { RegId = oRegPatch.nRegId, RegPatchTimes = 1 };
                    oLstRegistryPatch.Add(patch);
                }
                else if (patch.RegPatchTimes >= oRegPatch.NoOfPatchTimes)
                    bIsValid = false;
                else
                    patch.RegPatchTimes++;

                GlobalObjects.SetCommonRegValue<byte[]>(GlobalObjects.REG_KEY_PATCH_DATA, oLstRegistryPatch.ObjectToByteArray(), RegistryValueKind.Binary);

                return bIsValid;





            }
            catch (Exception ex)
            {

                GlobalObjects.AppLogger.LogException("Upgrade:IsValidPatch()", ex);
                return bIsValid;
            }
            finally
            {
                oLstRegistryPatch = null;
            }

        }

        private Boolean ApplyPatch(cRegPatch oRegPatch)
        {
            try
            {
                if (IsValidPatch(oRegPatch))
                    UpdateAppRegistry(oRegPatch);


            }
            catch (Exception ex)
            {

                GlobalObjects.AppLogger.LogException("Upgrade:ApplyPatch()", ex);
            }

            return true;
        }
    }
}
