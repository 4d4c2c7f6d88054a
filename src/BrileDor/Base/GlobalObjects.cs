using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Win32;
using BrileDor.DriverEngine.Helper;
using BrileDor.SecBase;
using BrileDor.Settings;
using BrileDor.Shield;
using BrileDor.Utility;

namespace BrileDor.Base
{
    /// <summary>
    /// The program-wide shared objects, state flags, constants and helpers of the engine: the
    /// logger, settings, licence manager, serializer and the other shared workers; the registry
    /// access on the program's own keys; the App.config access; command-line switches. Paths, URLs
    /// and flow values are in GlobalObjects.PathsUrlsAndFlows.cs, members of UI types in
    /// JALVEMEX/UIClasses/GlobalObjects.UI.cs.
    /// </summary>
    public static partial class GlobalObjects
    {
        #region Product

        private const string sCOMPANY_NAME = "BrileDor";
        private const string sPRODUCT_NAME = "JALVEMEX";

        #endregion

        #region Shared objects

        // The logger is created first: every constructor below logs through it.
        public static App_Log AppLogger = new App_Log();

        // Filled by StringLoader.GetStringsFromDb, keys upper-cased.
        public static Dictionary<string, string> LOCAL_STRINGS = new Dictionary<string, string>();

        // Arguments passed on by another instance of the program.
        public static List<string> CURARGS_LIST = new List<string>();

        // Fixed culture for dates written to and read from settings.
        public static CultureInfo oCultureInfo = CultureInfo.InvariantCulture;

        public static Serializer SERIALIZE_DATA;
        public static cHelper oHelper;
        public static GeneralSettings GENERAL_SETTINGS;
        public static LicenseManager LicManager;
        public static BrileDor.Settings.TaskScheduler oTaskScheduler;
        public static RegistryExclusion oRegExclusion;
        public static cSecExclusion oSecExclusion;
        public static cRegBackup oRegBackup;
        public static CryptographyHelper CryptographyHelper;
        public static cSSLTLSUtils oSSLTLSUtils;

        // Assigned by the main window: the hardware details come from WMI, the shields start
        // Windows monitors, and the font is loaded from the UI resources.
        public static cHardwareDetails oHardwareDetails;
        public static cShields oShields;
        public static System.Drawing.FontFamily oAppFontFamily;

        /// <summary>
        /// Builds the shared objects in order after all fields are set: the settings and the
        /// licence constructors call back into GlobalObjects for registry values and paths. The
        /// activation details are read once here, so regDetails is set before any screen asks.
        /// </summary>
        static GlobalObjects()
        {
            try
            {
                SERIALIZE_DATA = new Serializer();
                oHelper = new cHelper();
                GENERAL_SETTINGS = new GeneralSettings();
                LicManager = new LicenseManager();
                LicManager.GetActivationDetailsFromReg();
                oTaskScheduler = new BrileDor.Settings.TaskScheduler();
                oRegExclusion = new RegistryExclusion();
                oSecExclusion = new cSecExclusion();
                oRegBackup = new cRegBackup();
                CryptographyHelper = new CryptographyHelper(GetKeyFromConfig<string>(CRYPTOGRAPHY_KEY));
                oSSLTLSUtils = new cSSLTLSUtils();
            }
            catch (Exception ex)
            {
                AppLogger.LogException("GlobalObjects()", ex);
            }
        }

        #endregion

        #region State

        public static bool APP_BUSY = false;
        public static bool SCAN_RUNNING = false;
        public static bool SILENT_APP = false;
        public static bool AppMinimizedToShellTray = false;
        public static bool ISREBOOTCLEANINGREQUIRED = false;
        public static bool IS_RESCAN_REQUIRED = false;
        public static bool IsDriverUpdateRebootRequired = false;
        public static bool IsReminderCheck = false;
        public static bool IsScanAppEsteemApi = false;
        public static bool IsStartScanFromNag = false;
        public static bool IsShowTotorial = false;
        public static bool SkipNotifierIfVM = false;
        public static string LASTCLEANCOUNT = "0";
        public static string sCountryNames = "";
        public static string sCurrencySymbol = "";
        public static Version IEVerion = null;
        public static cEnumsAll.eActivationFlow AppActivationFlow = cEnumsAll.eActivationFlow.None;
        public static cEnumsAll.eTrialCleanFlow TrialCleanFlow = cEnumsAll.eTrialCleanFlow.None;
        public static cEnumsAll.eAppNagTracking oAppNagTracking = cEnumsAll.eAppNagTracking.None;

        /// <summary>
        /// True while a scan or a clean or another long job runs.
        /// </summary>
        public static bool IsAppBusy()
        {
            return APP_BUSY || SCAN_RUNNING;
        }

        #endregion

        #region Constants

        // This build is not pre-registered: a trial stays a trial.
        public static readonly bool PREREGISTEREDBUILD = false;

        // DES key and IV for the encrypted settings and definition files (8 ASCII characters).
        public const string ENCRYPTION_KEY = "Br1l3D0r";

        // Files larger than this are not hashed by the security scan.
        public const long MAX_FILE_SIZE_TO_SCAN = 50L * 1024 * 1024;

        // Milliseconds before a tray nag closes by itself.
        public const int TRAY_NAG_CLOSE_TIME = 60000;

        // Smart nag thresholds used when the downloaded nag settings give none.
        public static int SmartSystemDriveFreeSpacePercentage = 10;
        public static int SmartDriverCount = 1;
        public static int SmartJunkPrivacySize = 100;
        public static int SmartMalwareCount = 1;
        public static int SmartInvalidRegistryCount = 1;

        // Start page written back by the browser-settings fix.
        public const string sAboutBlank = "about:blank";

        // Marker in a registry location whose CLSIDs are value names rather than subkeys.
        public const string sLocalizationPath = "sLocalizationPath";

        // Windows driver registry locations and value names.
        public const string SetupAPIDriverString = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Class";
        public const string SetupAPIEnum = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Enum";
        public const string HardwareID = "HardwareID";
        public const string CompatibilityID = "CompatibleIDs";
        public const string DriverDate = "DriverDate";
        public const string DriverDesc = "DriverDesc";
        public const string DriverVersion = "DriverVersion";
        public const string InfPath = "InfPath";
        public const string ShortDatePattern = "M-d-yyyy";

        // Language keys of driver category names.
        public const string s2714_Unknown = "s2714_Unknown";
        public const string s2783_Other = "s2783_Other";
        public const string s2840_Category = "s2840_Category";

        // Nag flag, registry value and tray keys named by callers.
        public const string IGNORE_VM_DETECTION = "IGNORE_VM_DETECTION";
        public const string REG_KEY_PATCH_DATA = "REG_KEY_PATCH_DATA";
        public const string PassKey = "PassKey";

        // App.config keys passed to GetKeyFromConfig by callers.
        public const string ACT_URL = "ACT_URL";
        public const string ValidUrlAppEsteem = "ValidUrlAppEsteem";
        public const string InValidUrlAppEsteem = "InValidUrlAppEsteem";
        public const string ValidUrlNo = "ValidUrlNo";
        public const string ValidUrl = "ValidUrl";
        private const string CRYPTOGRAPHY_KEY = "CryptographyKey";

        #endregion

        #region Command line

        public const string CMDLINE_SILENT_LOGON = "/silentlogon";
        public const string CMDLINE_REBOOT = "/reboot";
        public const string CMDLINE_SILENT_AUTORUN = "/silentautorun";
        public const string CMDLINE_SILENT_DD_NOTIFIER = "/ddnotifier";
        public const string CMDLINE_INSTALL = "/install";
        public const string CMDLINE_STARTUP = "/startup";
        public const string CMDLINE_SETUP = "/setup";
        public const string CMDLINE_GET_COUNTRY_CODE = "/getcountrycode";
        public const string CMDLINE_AUTOMATED_SHOW_UNIKEY_TRIAL_WINDOW = "/unikeytrial";
        public const string CMDLINE_SPLASH_TUTORIAL = "/tutorial";
        // Same text as the argument of the logon task set by the uninstall window.
        public const string CMDLINE_UNINSTALL = "uninstall";

        /// <summary>
        /// The arguments the program was started with, without the program path.
        /// </summary>
        public static List<string> GetCommandLineParams()
        {
            return Environment.GetCommandLineArgs().Skip(1).ToList();
        }

        #endregion

        #region Hidden strings

        public static string Get_Kz17en(string sKey)
        {
            return sKey;
        }

        public static string gfDecryptBytesForREG(int nKey)
        {
            return nKey.ToString();
        }

        #endregion

        #region App.config

        /// <summary>
        /// Reads an appSettings value of App.config converted to T; a missing key gives default(T).
        /// </summary>
        public static T GetKeyFromConfig<T>(string sKey)
        {
            try
            {
                string sValue = ConfigurationManager.AppSettings[sKey];
                if (sValue == null)
                {
                    return default(T);
                }
                return (T)Convert.ChangeType(sValue, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                AppLogger.LogException("GlobalObjects.GetKeyFromConfig " + sKey, ex);
                return default(T);
            }
        }

        #endregion

        #region Registry

        public static string GetCommonCompanyAppDataKey()
        {
            return @"HKEY_LOCAL_MACHINE\SOFTWARE\" + sCOMPANY_NAME;
        }

        public static string GetUserCompanyAppDataKey()
        {
            return @"HKEY_CURRENT_USER\SOFTWARE\" + sCOMPANY_NAME;
        }

        /// <summary>
        /// The program's machine-wide key, where the "common" values live.
        /// </summary>
        public static string GetCommonAppDataKey()
        {
            return GetCommonCompanyAppDataKey() + @"\" + sPRODUCT_NAME;
        }

        public static string GetCommonVARAppDataKey()
        {
            return GetCommonAppDataKey() + @"\VAR";
        }

        private static string GetUserAppDataKey()
        {
            return GetUserCompanyAppDataKey() + @"\" + sPRODUCT_NAME;
        }

        /// <summary>
        /// Reads a value under the program's machine key, converted to T (a DWORD 1 reads as true
        /// for bool). A missing key or value gives oDefault.
        /// </summary>
        public static T GetCommonRegValue<T>(string sValueName, T oDefault = default(T))
        {
            try
            {
                object oValue = Registry.GetValue(GetCommonAppDataKey(), sValueName, null);
                if (oValue == null)
                {
                    return oDefault;
                }
                if (oValue is T)
                {
                    return (T)oValue;
                }
                return (T)Convert.ChangeType(oValue, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                AppLogger.LogException("GlobalObjects.GetCommonRegValue " + sValueName, ex);
                return oDefault;
            }
        }

        /// <summary>
        /// Writes a value under the program's machine key with the given kind.
        /// </summary>
        public static void SetCommonRegValue<T>(string sValueName, T oValue, RegistryValueKind eKind)
        {
            try
            {
                Registry.SetValue(GetCommonAppDataKey(), sValueName, oValue, eKind);
            }
            catch (Exception ex)
            {
                AppLogger.LogException("GlobalObjects.SetCommonRegValue " + sValueName, ex);
            }
        }

        /// <summary>
        /// Writes a value under the program's machine key; the kind follows the value's type.
        /// </summary>
        public static void SetCommonRegValue<T>(string sValueName, T oValue)
        {
            try
            {
                Registry.SetValue(GetCommonAppDataKey(), sValueName, oValue);
            }
            catch (Exception ex)
            {
                AppLogger.LogException("GlobalObjects.SetCommonRegValue " + sValueName, ex);
            }
        }

        /// <summary>
        /// Writes a value under the program's key of the current user.
        /// </summary>
        public static void SetUserRegValue<T>(string sValueName, T oValue, RegistryValueKind eKind)
        {
            try
            {
                Registry.SetValue(GetUserAppDataKey(), sValueName, oValue, eKind);
            }
            catch (Exception ex)
            {
                AppLogger.LogException("GlobalObjects.SetUserRegValue " + sValueName, ex);
            }
        }

        /// <summary>
        /// Reads a value under the program's key of the current user; a missing value gives oDefault.
        /// </summary>
        public static T GetUserRegValue<T>(string sValueName, T oDefault = default(T))
        {
            try
            {
                object oValue = Registry.GetValue(GetUserAppDataKey(), sValueName, null);
                return oValue == null ? oDefault : (T)Convert.ChangeType(oValue, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                AppLogger.LogException("GlobalObjects.GetUserRegValue " + sValueName, ex);
                return oDefault;
            }
        }

        /// <summary>
        /// Rebuilds an object from BinaryFormatter bytes (binary registry values, database blobs).
        /// </summary>
        public static T ByteArrayToObject<T>(byte[] arrBytes)
        {
            try
            {
                return (T)arrBytes.ByteArrayToObject();
            }
            catch (Exception ex)
            {
                AppLogger.LogException("GlobalObjects.ByteArrayToObject", ex);
                return default(T);
            }
        }

        #endregion
    }
}
