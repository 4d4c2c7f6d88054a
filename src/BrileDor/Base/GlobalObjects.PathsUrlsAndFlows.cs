using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using JOVeF9ieGdOoZdieyk5M;
using BrileDor.Settings;

namespace BrileDor.Base
{
    /// <summary>
    /// Second part of GlobalObjects: the paths under the program's data folder, the web addresses
    /// from App.config and the URL builder, program and system details, the campaign, country and
    /// phone values written at install time, the trial and activation flow values, and the scan
    /// result filters.
    /// </summary>
    public static partial class GlobalObjects
    {
        #region Data folders

        /// <summary>
        /// The program's data folder (ProgramData\BrileDor\JALVEMEX); every data file lives below
        /// it. Created when missing.
        /// </summary>
        public static string GetCommonAppData()
        {
            return CreateDir(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), sCOMPANY_NAME, sPRODUCT_NAME));
        }

        /// <summary>
        /// The current user's folder of the program (AppData\Roaming\BrileDor\JALVEMEX), where the
        /// board images are kept. Created when missing.
        /// </summary>
        public static string GetUserAppData()
        {
            return CreateDir(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), sCOMPANY_NAME, sPRODUCT_NAME));
        }

        private static string CreateDir(string sDir)
        {
            Directory.CreateDirectory(sDir);
            return sDir;
        }

        private static string GetDataDir(string sName)
        {
            return CreateDir(Path.Combine(GetCommonAppData(), sName));
        }

        private static string GetDataFile(string sName)
        {
            return Path.Combine(GetCommonAppData(), sName);
        }

        #endregion

        #region Data files

        public static string GetErrorLogPath() { return Path.Combine(GetDataDir("Logs"), "Error.log"); }
        public static string GetDriverErrorLogPath() { return Path.Combine(GetDataDir("Logs"), "DriverError.log"); }
        public static string GetInstallLogPath() { return Path.Combine(GetDataDir("Logs"), "DriverInstall.log"); }
        public static string GetInstallRestoreLogPath() { return Path.Combine(GetDataDir("Logs"), "InstallRestore.log"); }
        public static string GetJunkLogPath() { return GetDataDir("JunkLogs"); }

        public static string GetAppPathSettingsPath() { return GetDataFile("ScanSettings.xml"); }
        public static string GetAppPathNotificationPath() { return GetDataFile("Notification.xml"); }
        public static string GetUpdateXMlPath() { return GetDataFile("Update.xml"); }
        public static string GetACTXMlPath() { return GetDataFile("ActionCenter.xml"); }
        public static string GetRegNotifiationXMlPath() { return GetDataFile("RegNotification.xml"); }
        public static string GetAppEsteemJsonPath() { return GetDataFile("AppEsteem.json"); }
        public static string GetAppEsteemDecepterJsonPath() { return GetDataFile("AppEsteemDeceptor.json"); }
        public static string GetParamSaveFile() { return GetDataFile("Params.ini"); }
        public static string GetLastScanResultPath() { return GetDataFile("LastScanResult.xml"); }
        public static string GetDriverScanResultPath() { return GetDataFile("DriverScanResult.dat"); }
        public static string GetExlcusionListPath() { return GetDataFile("RegExclusion.dat"); }
        public static string GetSecExlcusionListPath() { return GetDataFile("SecExclusion.dat"); }
        /// <summary>
        /// The language database ships with the program, next to it.
        /// </summary>
        public static string GetLangDB() { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Lang.db"); }

        public static string GetDatabasePath() { return GetDataDir("Database"); }
        public static string GetSecurityDBName() { return "Security.db"; }
        public static string GetSecurityDBPath() { return Path.Combine(GetDatabasePath(), GetSecurityDBName()); }

        public static string GetBackupStoreDir() { return GetDataDir("Backup"); }
        public static string GetBackupListFile() { return Path.Combine(GetBackupStoreDir(), "BackupList.xml"); }
        public static string GetLastScanRegBackupPath() { return Path.Combine(GetBackupStoreDir(), "LastScan.reg"); }
        public static string GetLastActRegBackupPath() { return Path.Combine(GetBackupStoreDir(), "LastAct.reg"); }

        public static string GetDriverBackupStoreDir() { return GetDataDir("DriverBackup"); }
        public static string GetDriverDownloadFolderDir() { return GetDataDir("DriverDownload"); }
        public static string GetInstallTempPath() { return GetDataDir("DriverInstall"); }
        public static string GetInstallTempExtractPath() { return CreateDir(Path.Combine(GetInstallTempPath(), "Extract")); }
        public static string GetUpdateSavePath() { return GetDataDir("Updates"); }
        public static string GetOffSavePath() { return GetDataDir("Offers"); }
        public static string GetIconSavePath() { return GetDataDir("Icons"); }

        /// <summary>
        /// File the icon of a detected device is saved to, named by sName.
        /// </summary>
        public static string GetPNPDevicePath(string sName) { return GetDataFile(sName + ".png"); }

        /// <summary>
        /// Downloaded board picture sImage, kept in the user's folder of the program.
        /// </summary>
        public static string GetBoardManufactureAviPath(string sImage) { return Path.Combine(GetUserAppData(), sImage); }

        #endregion

        #region Driver installer

        private const string sDPINST_EXE = "DPInst.exe";

        /// <summary>
        /// DPInst as installed with the program.
        /// </summary>
        public static string GetDPInstallationPath()
        {
            return Path.Combine(GetApplicationStartupPath(), sDPINST_EXE);
        }

        /// <summary>
        /// Where DPInst is run from: in sFolder when bInFolder, otherwise in the driver install
        /// folder.
        /// </summary>
        public static string GetDPDestinationPath(bool bInFolder, string sFolder)
        {
            return Path.Combine(bInFolder ? sFolder : GetInstallTempPath(), sDPINST_EXE);
        }

        /// <summary>
        /// Name of the log DPInst writes in the Windows folder.
        /// </summary>
        public static string GetDevoInstallLogFile()
        {
            return "DPINST.LOG";
        }

        #endregion

        #region Program and system

        public static string GetProductName() { return sPRODUCT_NAME; }
        public static string GetProductNameDesc() { return sPRODUCT_NAME; }
        public static string GetCompanyName() { return sCOMPANY_NAME; }

        public static string GetApplicationVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        public static string GetExecutablePath() { return System.Windows.Forms.Application.ExecutablePath; }
        public static string GetApplicationStartupPath() { return System.Windows.Forms.Application.StartupPath; }
        public static string GetExeName() { return Path.GetFileName(GetExecutablePath()); }

        /// <summary>
        /// The program itself is started at logon and by the scheduled scan.
        /// </summary>
        public static string GetMonitorExePath() { return GetExecutablePath(); }

        public static string GetScheduleName() { return sPRODUCT_NAME + " Scheduled Scan"; }
        public static string GetLogonScheduleName() { return sPRODUCT_NAME + " Logon"; }
        public static string GetLogonRebbotScheduleName() { return sPRODUCT_NAME + " Logon Reboot"; }
        public static string GetAppRestorePointName() { return sPRODUCT_NAME + " Restore Point"; }

        public static string GetUserProfilePath() { return Environment.GetFolderPath(Environment.SpecialFolder.UserProfile); }

        public static string GetGoogleUserDataPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Google", "Chrome", "User Data");
        }

        public static string GetInternetExplorerExe()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Internet Explorer", "iexplore.exe");
        }

        public static string GetOSVersion() { return Environment.OSVersion.Version.ToString(); }

        /// <summary>
        /// The Windows product name from the registry, or the framework's description of the OS.
        /// </summary>
        public static string GetOSFriendlyName()
        {
            string sName = null;
            try
            {
                sName = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductName", null) as string;
            }
            catch (Exception ex)
            {
                AppLogger.LogException("GlobalObjects.GetOSFriendlyName", ex);
            }
            return string.IsNullOrEmpty(sName) ? Environment.OSVersion.VersionString : sName;
        }

        /// <summary>
        /// Regular expression of the executable file names the security scan hashes.
        /// </summary>
        public static string GetPEFilePattern()
        {
            return @"\.(exe|dll|sys|scr|com|cpl|ocx|drv|efi)$";
        }

        /// <summary>
        /// Program details as nested values: GlobalObjects.AppInfo.AppPath.
        /// </summary>
        public static class AppInfo
        {
            public static string AppPath { get { return GetApplicationStartupPath(); } }
        }

        /// <summary>
        /// Program settings as nested values: GlobalObjects.AppSetting.AppName.
        /// </summary>
        public static class AppSetting
        {
            public static string AppName { get { return GetProductNameDesc(); } }
        }

        #endregion

        #region Web addresses

        // Each address is the App.config appSettings value under the getter's name without "Get".
        public static string GetURLBuyNow() { return GetKeyFromConfig<string>("URLBuyNow"); }
        public static string GetURLRenewNow() { return GetKeyFromConfig<string>("URLRenewNow"); }
        public static string GetRecommendedBuyNow() { return GetKeyFromConfig<string>("RecommendedBuyNow"); }
        public static string GetURLSupport() { return GetKeyFromConfig<string>("URLSupport"); }
        public static string GetURLWeb() { return GetKeyFromConfig<string>("URLWeb"); }
        public static string GetURLEmail() { return GetKeyFromConfig<string>("URLEmail"); }
        public static string GetFAQURL() { return GetKeyFromConfig<string>("FAQURL"); }
        public static string GetMoneyBackURL() { return GetKeyFromConfig<string>("MoneyBackURL"); }
        public static string GetCheckMarkSealURL() { return GetKeyFromConfig<string>("CheckMarkSealURL"); }
        public static string GetPrivacyPolicyURL() { return GetKeyFromConfig<string>("PrivacyPolicyURL"); }
        public static string GetLicenseAggrementURL() { return GetKeyFromConfig<string>("LicenseAggrementURL"); }
        public static string GetUninstallInstructionUrl() { return GetKeyFromConfig<string>("UninstallInstructionUrl"); }
        public static string GetManualDriverInstallURL() { return GetKeyFromConfig<string>("ManualDriverInstallURL"); }
        // A format with {0} (machine id) and {1} (product number).
        public static string GetOneTimeFreeKeyURL() { return GetKeyFromConfig<string>("OneTimeFreeKeyURL"); }
        public static string GetCountryCodeUrl() { return GetKeyFromConfig<string>("CountryCodeUrl"); }
        public static string GetIpAddressFinderUrl() { return GetKeyFromConfig<string>("IpAddressFinderUrl"); }
        public static string GetParamFinderUrl() { return GetKeyFromConfig<string>("ParamFinderUrl"); }
        public static string GetRegNotifiationFilePath() { return GetKeyFromConfig<string>("RegNotifiationFilePath"); }

        /// <summary>
        /// Adds the campaign values and the page's own values to sUrl as a query:
        /// utm_source, utm_campaign (sCampaign, or the stored campaign when empty), utm_medium,
        /// source=sSource, coupon=sCoupon when bAddCoupon, lang and ver when bAddAppDetails, and
        /// plan=sPlan when given.
        /// </summary>
        public static string BuildUrl(string sUrl, bool bAddCoupon, string sCoupon, string sSource, string sCampaign, bool bAddAppDetails, string sPlan)
        {
            StringBuilder sbUrl = new StringBuilder(sUrl);
            try
            {
                sbUrl.Append(sUrl.Contains("?") ? "&" : "?");
                sbUrl.Append("utm_source=").Append(Uri.EscapeDataString(GetUTMSource()));
                sbUrl.Append("&utm_campaign=").Append(Uri.EscapeDataString(string.IsNullOrEmpty(sCampaign) ? GetUTMCAM() : sCampaign));
                sbUrl.Append("&utm_medium=").Append(Uri.EscapeDataString(GetUTMMedium()));
                sbUrl.Append("&source=").Append(Uri.EscapeDataString(sSource ?? ""));
                if (bAddCoupon && !string.IsNullOrEmpty(sCoupon))
                {
                    sbUrl.Append("&coupon=").Append(Uri.EscapeDataString(sCoupon));
                }
                if (bAddAppDetails)
                {
                    sbUrl.Append("&lang=").Append(Uri.EscapeDataString(GetLangCode() ?? ""));
                    sbUrl.Append("&ver=").Append(Uri.EscapeDataString(GetApplicationVersion()));
                }
                if (!string.IsNullOrEmpty(sPlan))
                {
                    sbUrl.Append("&plan=").Append(Uri.EscapeDataString(sPlan));
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogException("GlobalObjects.BuildUrl", ex);
            }
            return sbUrl.ToString();
        }

        /// <summary>
        /// Fills the install-time keywords of exe parameters (UTM_SOURCE, VERSION, ...).
        /// </summary>
        public static string PrepaireExeParam(string sExeParams)
        {
            return string.IsNullOrEmpty(sExeParams) ? "" : oHelper.ContentParser(sExeParams);
        }

        /// <summary>
        /// The text of an HTML page: tags removed, entities decoded, whitespace trimmed.
        /// </summary>
        public static string StripHTML(string sHtml)
        {
            try
            {
                return System.Net.WebUtility.HtmlDecode(Regex.Replace(sHtml, "<.*?>", string.Empty, RegexOptions.Singleline)).Trim();
            }
            catch (Exception ex)
            {
                AppLogger.LogException("GlobalObjects.StripHTML", ex);
                return sHtml;
            }
        }

        #endregion

        #region Install-time values

        // The values below are written by cParamManager (runtime parameters, country and phone)
        // under the same value names; they are read here from the program's machine key.
        private static string GetStoredString(int nName)
        {
            return GetCommonRegValue<string>(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(nName), string.Empty);
        }

        public static string GetUTMSource() { return GetStoredString(243448); }
        public static string GetUTMCAM() { return GetStoredString(243472); }
        public static string GetUTMPUBLISHER() { return GetStoredString(243500); }
        public static string GetUTMMedium() { return GetStoredString(243522); }
        public static string GetUTMXAT() { return GetStoredString(243546); }
        public static string GetUTMXCONTEXT() { return GetStoredString(243554); }
        public static string GetPIXEL() { return GetStoredString(7928); }
        public static string GetPhoneNo() { return GetStoredString(147166); }

        /// <summary>
        /// The phone number is shown when its flag is 1 and a number is stored.
        /// </summary>
        public static bool GetPhoneDisplayStatus()
        {
            return GetCommonRegValue<int>(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(147178), 0) == 1 && !string.IsNullOrEmpty(GetPhoneNo());
        }

        /// <summary>
        /// The country code found by the web lookup; when none is stored and bUseRegion is set,
        /// the region of Windows.
        /// </summary>
        public static string GetCountryCode(bool bUseRegion)
        {
            string sCode = GetStoredString(242534);
            if (string.IsNullOrEmpty(sCode) && bUseRegion)
            {
                sCode = RegionInfo.CurrentRegion.TwoLetterISORegionName;
            }
            return sCode;
        }

        /// <summary>
        /// The country the phone number and prices were stored for, else as GetCountryCode.
        /// </summary>
        public static string GetCountryCodeForPrice(bool bUseRegion)
        {
            string sCode = GetStoredString(243050);
            return string.IsNullOrEmpty(sCode) ? GetCountryCode(bUseRegion) : sCode;
        }

        public static string GetCurrencySymbol()
        {
            try
            {
                return new RegionInfo(GetCountryCodeForPrice(true)).CurrencySymbol;
            }
            catch (Exception ex)
            {
                AppLogger.LogException("GlobalObjects.GetCurrencySymbol", ex);
                return RegionInfo.CurrentRegion.CurrencySymbol;
            }
        }

        public static string GetLangCode()
        {
            return GENERAL_SETTINGS.LangAbv;
        }

        public static bool IsHideAfterInstallPage()
        {
            return GetCommonRegValue<int>(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(243716), 0) == 1;
        }

        public static bool IsShowDetectedFolderFiles()
        {
            return GetCommonRegValue<int>(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(243758), 0) > 0;
        }

        #endregion

        #region Flows and flags

        /// <summary>
        /// The purchase flow chosen at install time (runtime parameter).
        /// </summary>
        public static cEnumsAll.eActivationFlow GetActivationFlow()
        {
            return (cEnumsAll.eActivationFlow)GetCommonRegValue<int>(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(243584), 0);
        }

        /// <summary>
        /// What a trial user sees at the clean limit (runtime parameter).
        /// </summary>
        public static cEnumsAll.eTrialCleanFlow GetTrialCleanFlow()
        {
            return (cEnumsAll.eTrialCleanFlow)GetCommonRegValue<int>(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(243642), 0);
        }

        public static cEnumsAll.ePPINagType GetShowPPINagType()
        {
            return (cEnumsAll.ePPINagType)GetCommonRegValue<int>(RegistrySettings.REG_SHOW_PPINAG, 0);
        }

        /// <summary>
        /// Sections that may be cleaned: all of them for a registered licence, none for a trial.
        /// </summary>
        public static cEnumsAll.eFreeCleanSection GetFreeCleanSection()
        {
            return LicManager.regDetails.RegStatus == eRegStats.Registered ? cEnumsAll.eFreeCleanSection.All : cEnumsAll.eFreeCleanSection.None;
        }

        /// <summary>
        /// Number of found items a trial may clean without buying: none.
        /// </summary>
        public static int GetFreeCleanCount()
        {
            return 0;
        }

        /// <summary>
        /// Trial screens show the manual-clean (not registered) content.
        /// </summary>
        public static bool IsShowManualCleanContent()
        {
            return LicManager.regDetails.RegStatus != eRegStats.Registered;
        }

        /// <summary>
        /// True when the days since install lie between nDayStart and nDayEnd, both included.
        /// </summary>
        public static bool IsAppInstallDayInRange(int nDayStart, int nDayEnd)
        {
            int nDays = LicManager.regDetails.DaysInstalled;
            return nDays >= nDayStart && nDays <= nDayEnd;
        }

        private static bool IsFlagSet(string sValueName, int nDefault = 0)
        {
            return GetCommonRegValue<int>(sValueName, nDefault) == 1;
        }

        public static bool IsAppEsteemFlow() { return IsFlagSet(RegistrySettings.REG_IS_APP_ESTEEM); }
        public static bool IsReadAppEsteemUpdateUrl() { return IsFlagSet(RegistrySettings.REG_READ_APPESTEEM_UPDATEURL); }
        public static bool IsInstallDriverManually() { return IsFlagSet(RegistrySettings.REG_INSTALL_DRIVER_MANUALLY); }
        public static bool IsManualFixAutoSelected() { return IsFlagSet(RegistrySettings.REG_MANUAL_FIX_AUTO_SELECTED); }
        public static bool IsShowLinkButtonInTrialNag() { return IsFlagSet(RegistrySettings.REG_SHOW_LINK_BUTTON_TRIAL_NAG); }
        public static bool IsOpenBuyNowWithTrialNag() { return IsFlagSet(RegistrySettings.REG_OPEN_BUY_NOW_WITH_TRIAL_NAG); }
        public static bool IsFullSystemScan() { return IsFlagSet(RegistrySettings.REG_FULL_SYSTEM_SCAN); }
        // Set to 1 by the settings screen when the user removes the scheduled scan.
        public static bool IsScheduleDeletByUser() { return IsFlagSet(KeyNameConstants.StrRegValueScheduled); }
        public static bool GetCTAStatus() { return IsFlagSet(RegistrySettings.REG_CTA); }
        // Balloon tips are shown unless switched off.
        public static bool IsShowBallonTip() { return IsFlagSet(RegistrySettings.REG_SHOW_BALLOON_TIP, 1); }

        /// <summary>
        /// Milliseconds to wait between two reads of a driver download.
        /// </summary>
        public static int GetDriverDownloadTime()
        {
            return GetCommonRegValue<int>(RegistrySettings.REG_DRIVER_DOWNLOAD_TIME, 0);
        }

        public static void SetAppRegStatus(bool bRegistered)
        {
            SetCommonRegValue<int>(RegistrySettings.REG_IS_APP_REGISTER, bRegistered ? 1 : 0, RegistryValueKind.DWord);
        }

        /// <summary>
        /// Date of the first completed clean, DateTime.MinValue when none.
        /// </summary>
        public static DateTime GetCleanCompleteOnceStatus()
        {
            string sDate = GetCommonRegValue<string>(RegistrySettings.REG_IS_CLEAN_COMPLETED_ONCE, string.Empty);
            DateTime dtDate;
            return DateTime.TryParse(sDate, oCultureInfo, DateTimeStyles.None, out dtDate) ? dtDate : DateTime.MinValue;
        }

        public static void SetCleanCompleteOnceStatus(DateTime? dtCleanDate)
        {
            if (dtCleanDate.HasValue)
            {
                SetCommonRegValue<string>(RegistrySettings.REG_IS_CLEAN_COMPLETED_ONCE, dtCleanDate.Value.ToString(oCultureInfo), RegistryValueKind.String);
            }
        }

        #endregion

        #region Offer exclusions

        private const int OFFER_EXCLUSION_DAYS = 30;

        /// <summary>
        /// Products the user asked not to be offered again, for 30 days from that day. Stored as
        /// "id|yyyyMMdd" entries separated by ';'.
        /// </summary>
        public static List<int> GetOfferExcuionProducts()
        {
            List<int> lsProducts = new List<int>();
            try
            {
                foreach (KeyValuePair<int, DateTime> oEntry in ReadOfferExclusions())
                {
                    if (DateTime.Today.Subtract(oEntry.Value).TotalDays < OFFER_EXCLUSION_DAYS)
                    {
                        lsProducts.Add(oEntry.Key);
                    }
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogException("GlobalObjects.GetOfferExcuionProducts", ex);
            }
            return lsProducts;
        }

        public static void UpdateOfferExclusionProduct(int nProductId)
        {
            try
            {
                Dictionary<int, DateTime> dicExclusions = ReadOfferExclusions();
                dicExclusions[nProductId] = DateTime.Today;
                string sValue = string.Join(";", dicExclusions.Select(X => X.Key + "|" + X.Value.ToString("yyyyMMdd", CultureInfo.InvariantCulture)));
                SetCommonRegValue<string>(RegistrySettings.REG_ACTION_OFFER_EXCLUTION, sValue, RegistryValueKind.String);
            }
            catch (Exception ex)
            {
                AppLogger.LogException("GlobalObjects.UpdateOfferExclusionProduct", ex);
            }
        }

        private static Dictionary<int, DateTime> ReadOfferExclusions()
        {
            Dictionary<int, DateTime> dicExclusions = new Dictionary<int, DateTime>();
            string sValue = GetCommonRegValue<string>(RegistrySettings.REG_ACTION_OFFER_EXCLUTION, string.Empty);
            foreach (string sEntry in sValue.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] arrParts = sEntry.Split('|');
                dicExclusions[int.Parse(arrParts[0], CultureInfo.InvariantCulture)] = DateTime.ParseExact(arrParts[1], "yyyyMMdd", CultureInfo.InvariantCulture);
            }
            return dicExclusions;
        }

        #endregion

        #region Scan results

        // Filters over the found items, by the kind of finding each item carries.
        public static readonly Func<ScanResult, bool> ScanResultsFilterPredicateRegistry =
            r => r.oSecurityScanResult == null && r.DriverFoundItem == null && r.JunkFoundItem == null && r.PrivacyFoundItem == null;
        public static readonly Func<ScanResult, bool> ScanResultsFilterPredicateSecurity =
            r => r.oSecurityScanResult != null;
        public static readonly Func<ScanResult, bool> ScanResultsFilterPredicateJunk =
            r => r.DriverFoundItem == null && r.JunkFoundItem != null;
        public static readonly Func<ScanResult, bool> ScanResultsFilterPredicatePrivacy =
            r => r.DriverFoundItem == null && r.PrivacyFoundItem != null;

        /// <summary>
        /// True for a malware category of a potentially unwanted application or program.
        /// </summary>
        public static bool IsPUAPUPTraceFound(string sMalwareCategory)
        {
            return !string.IsNullOrEmpty(sMalwareCategory)
                   && (sMalwareCategory.IndexOf("PUA", StringComparison.OrdinalIgnoreCase) >= 0
                       || sMalwareCategory.IndexOf("PUP", StringComparison.OrdinalIgnoreCase) >= 0);
        }

        /// <summary>
        /// True when any security finding in the list is a PUA/PUP.
        /// </summary>
        public static bool IsPUAPUPTraceFound(List<ScanResult> lsResults)
        {
            return lsResults != null && lsResults.Any(IsPUAItem);
        }

        /// <summary>
        /// Marks each result as PUA/PUP item or not, by its malware category.
        /// </summary>
        public static void SetOnlyPUAItems(List<ScanResult> lsResults)
        {
            try
            {
                if (lsResults != null)
                {
                    lsResults.ForEach(r => r.IsPUAItem = IsPUAItem(r));
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogException("GlobalObjects.SetOnlyPUAItems", ex);
            }
        }

        private static bool IsPUAItem(ScanResult oResult)
        {
            return oResult.oSecurityScanResult != null && IsPUAPUPTraceFound(oResult.oSecurityScanResult.sMalwareCategory);
        }

        #endregion

        #region Files and names

        /// <summary>
        /// The folder path with one trailing separator, so two spellings of a folder compare equal.
        /// </summary>
        public static string CreatePath(string sPath)
        {
            return sPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// True for a non-empty path without characters a path may not hold.
        /// </summary>
        public static bool IsValidPath(string sPath)
        {
            return !string.IsNullOrWhiteSpace(sPath) && sPath.IndexOfAny(Path.GetInvalidPathChars()) < 0;
        }

        /// <summary>
        /// A browser extension folder is reported when it holds at least one file.
        /// </summary>
        public static bool IsFolderHashFile(string sFolder)
        {
            try
            {
                return Directory.Exists(sFolder) && Directory.EnumerateFiles(sFolder, "*", SearchOption.AllDirectories).Any();
            }
            catch (Exception ex)
            {
                AppLogger.LogException("GlobalObjects.IsFolderHashFile", ex);
                return false;
            }
        }

        /// <summary>
        /// The program's own logon entry.
        /// </summary>
        public static bool IsSelfLogonStartupItem(string sName)
        {
            return string.Equals(sName, GetLogonScheduleName(), StringComparison.OrdinalIgnoreCase)
                   || string.Equals(sName, GetProductNameDesc(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The Windows Defender entry, told by its program folder.
        /// </summary>
        public static bool IsDefenderStartupItem(string sPath)
        {
            return !string.IsNullOrEmpty(sPath) && sPath.IndexOf("Windows Defender", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// The Windows Security notification entry.
        /// </summary>
        public static bool IsSecurityHealthStartupItem(string sName)
        {
            return string.Equals(sName, "SecurityHealth", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Malware names and categories are stored XOR-ed with ENCRYPTION_KEY in the definition
        /// database; the same call turns them back.
        /// </summary>
        public static string EncryptDecryptString(string sText)
        {
            StringBuilder sbText = new StringBuilder(sText.Length);
            for (int i = 0; i < sText.Length; i++)
            {
                sbText.Append((char)(sText[i] ^ ENCRYPTION_KEY[i % ENCRYPTION_KEY.Length]));
            }
            return sbText.ToString();
        }

        #endregion
    }

    /// <summary>
    /// Internet Explorer's TLS state: pages are opened in Internet Explorer when its
    /// SecureProtocols setting has TLS 1.2 switched on, otherwise in the default browser.
    /// </summary>
    public class cSSLTLSUtils
    {
        private const int TLS12 = 0x800;

        public bool IsTLS12Enabled()
        {
            try
            {
                object oValue = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Internet Settings", RegistrySettings.REG_SECUREPROTOCOLS, null);
                return oValue is int && ((int)oValue & TLS12) != 0;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cSSLTLSUtils.p5kGbIRjQi", ex);
                return false;
            }
        }
    }
}
