using Microsoft.Win32;
using System;
using System.Configuration;
using System.Security;
using System.Security.Cryptography;

namespace BrileDor.Settings
{
    /// <summary>
    /// Every member is a const string naming a registry value, so the text is what gets persisted.
    /// Changing a string leaves values already written under the old name unread. Because C# copies
    /// const values into the assemblies that use them, a change only takes effect after those
    /// assemblies are rebuilt.
    /// </summary>
    public class RegistrySettings
    {
        /// <summary>
        /// Registry value names are case-insensitive in Windows. Two constants whose strings differ
        /// only by case would address the same stored value.
        /// </summary>
        public const string REG_PHONE_NO = "PhNo"; //used for AI update popup number
        public const string REG_X_CCODE = "cd";
        public const string REG_DELAY = "delay";
        public const string REG_AFINSTALL = "afterInstallUrl";
        public const string REG_SILENT = "issilent";
        public const string REG_AFINSTALLFIRED = "affired";              //  host /registry key  
        public const string REG_SHOWBKPOFFER = "cbkpoff";
        public const string REG_CTA = "cta";
        public const string REG_SHOWUNINS = "showunins";
        public const string REG_ISPHONEENABLED = "IsPhnEnb"; //finder software
        public const string REG_AUTOLAUNCH = "autolaunch";
        public const string REG_AUTOSCAN = "autoscan";
        public const string REG_STARTUPSHOW = "startupshow";        //This needs to be kept. When PC starts, about 4 scans were happeing and we want to prevent that on startup        //show trial offer on startup or not
        public const string REG_RECYCLEBINSHOW = "recyclebinshow";//show recycle bin detections in trial 
        public const string REG_APPCRASHSHOW = "appcrashshow";//for application closed unexpectedly
        public const string REG_DEVICE_DETECTED_SHOW = "appdevdctshow";//for device detected
        public const string REG_CLOSEONEXIT = "closeonexit";
        public const string REG_PLAYSOUND = "playsound"; 
        public const string REG_COMPRESS = "scncomprs"; //option to reduce detection graphics quality for quick scan, shutdown with notify popup, super fast shredding
        public const string REG_UNKNOWN_FILE_TYPE_ = "unkfiletype"; //this setting is for updation item which file/reg type was not recognized. true = show, false = dont show

        public const string REG_SYSTEM_CARE = "syscare";    //USB Protection settings (JALVEMEX only)
        public const string REG_TURN_OFF_NOTIFY = "offnotify";   //USB Protection settings (JALVEMEX only)

        public const string REG_LSTREG_SCANCOUNT = "lstregscancount"; //last scan/clean count

        public const string REG_LSTSEC_SCANCOUNT = "lstsecscancount"; //last scan/clean count

        /// <summary>
        /// The stored name is "lstscanstat" even though the constant speaks of clean. Keep the
        /// string as it is so existing values stay readable.
        /// </summary>
        public const string REG_LSTCLEANSTAT = "lstscanstat";  //last scan/clean count

        /// <summary>
        /// Distinct from REG_LASTSCANDATE ("lastscandate") further down. The two strings differ, so
        /// they are separate values; do not merge them.
        /// </summary>
        public const string REG_LSTSCANDATE = "lstscandate";
        public const string REG_LSTCLEANDATE = "lstcleandate";

        public const string REG_COUNTRYCODE = "country"; //pass country name for App anlytics.

        public const string REG_PREREG = "prereg";   //IsRegWithEmailID is jalvemex

        //Trial Confirmation enchancement
        public const string REG_OVERRIDEOFF_DISABLE = "ovoffdis";
        #region T_Nag Testing 
        /*        
        * ShowTrialNag value (true/false)
        * "true" - T_nag will shows always
        * "false" - T_nag will never show
        * Dont write 'showtn' value in registry
        * It will show as per decided conditions.  
        */
        public const string REG_SHOWTRIALNAG = "showtn";
        #endregion
        public const string REG_LANGCODE = "langcode";
        //Display Language functionality
        public const string REG_LANGID = "langid";

        //Tracking server keys
        public const string REG_ACT_DATA = "data";
        public const string REG_HARDWARE_DETAILS = "hdata";
        public const string REG_OFFER_HISTORY = "ofdata";
        public const string REG_PATCH_HISTORY = "rpdata";
        
        /// <summary>
        /// "reg" is a different value name from REG_IS_APP_REGISTER ("isreg"). Each reads its own
        /// stored value.
        /// </summary>
        public const string REG_ISREG = "reg";
        public const string REG_ISEXPIRED = "expired";
        //Web Urls Configuration
        public const string REG_SUPPURL = "supporturl";
        public const string REG_URLWEB = "weburl";
        /// <summary>
        /// Mixed case here does not make a separate value from a lower-case spelling, because
        /// registry names ignore case.
        /// </summary>
        public const string REG_BUYNOW = "PurchaseURL";
        public const string REG_RENEWNOW = "RenewURL";  //Reg/renew Link
        public const string REG_EMAIL = "emailurl";
        public const string REG_IPADDRURL = "ipaddrurl";
        public const string REG_COUNTRYURL = "countryurl";
        public const string REG_PARAMURL = "paramurl";
        public const string REG_RECBUYNOW = "RecURL";   //rainbow app
        //Web Atributes (utm primary values)
        public const string REG_UTMSOURCE = "utm_source";
        public const string REG_UTMCAM = "utm_campaign";
        public const string REG_UTMMEDIUM = "utm_medium";
        public const string REG_UTMPUBLISHER = "utm_pubid";
        public const string REG_UTMAFFID = "affid";
        /// <summary>
        /// One-letter and two-letter strings such as "p", "at", "va", "vb", "vc" and "bs" must stay
        /// unique across this class. Two constants sharing a string would overwrite each other's
        /// value.
        /// </summary>
        public const string REG_PIXEL = "p";
        public const string REG_UTMXAT = "at";
        public const string REG_UTMXCONTEXT = "ctx";
        public const string REG_UTMXPLT = "plt";
        public const string REG_UTMXVAR1 = "va";
        public const string REG_UTMXBASE = "bs";
        public const string REG_UTMXLPID = "lpid";
        public const string REG_UTMXBTNID = "btnid";
        public const string REG_UTMXVAR2 = "vb";
        public const string REG_UTMXVAR3 = "vc";
        public const string REG_UTMXREFERURL = "referurl"; //refer url
        //Run (Launch)time parameter 
        public const string REG_RUNCAM = "runcam";
        public const string REG_RUNSOURCE = "runsrc";
        public const string REG_RUNPUBID = "runpub";
        public const string REG_RUNPIXEL = "runpixel";
        //Show MS logo in Trial Notification Nag
        public const string REG_MSLOGO = "msl";
        /* Deactivate Endpoint Protection Settings for Bundle Clients
         * Key the value is dimissed date of temporal offer screen */
        public const string REG_TEMPOFFSHOW = "tempoff";
        //key to identify max out the Systme Detection offer stats
        public const string REG_MAXSTDIS = "stdismax";

        /// <summary>
        /// This value name holds asset parameter data, not a single flag. Readers should expect
        /// whatever format the writer used.
        /// </summary>
        public const string REG_UPDATE_SETTINGS = "updtsett";//to store asset param value in registry
        public const string REG_SCAN_SETTINGS = "scnsett";

        //WanTo 
        public const string REG_POSTREGNIFIERSEEN = "postregngseen";
        public const string REG_AROVIEW = "aroview";

        //Board Vendor
        public const string REG_BOARD_VENDOR_LOGO_IMAGE = "vendorLogo";
        public const string REG_BOARD_VENDOR_ANIMATED_PC = "vendorMachineAvi";
        public const string REG_LAST_SCAN_SETTINGS = "lstscnsett"; //last scan setting in registry
        public const string REG_IGNORE_LIST = "ignorelst"; //for ignore list 
        public const string REG_SHIELD_SETTINGS = "shieldsett";

        public const string REG_NXTTOASTER = "nxttoastrep";
        //registry keys for C# web page 
        public const string regnotificationkey = "regnotification";
        /// <summary>
        /// The short names "xdt", "xip" and "ftc" share the same case-insensitive namespace as
        /// every other name in this class. Check for collisions before adding another short name.
        /// </summary>
        public const string REG_X_DATETIME = "xdt";
        public const string REG_X_IPADDRESS = "xip";
        public const string REG_X_FETCH = "ftc";
        public const string REG_IP_COUNTRY_FETCH = "ipccftc";

        /// <summary>
        /// Separate from REG_IS_CLEAN_COMPLETED_ONCE_CLOSE_NAG, which carries the suffix "cng".
        /// Both exist side by side as different values.
        /// </summary>
        public const string REG_IS_CLEAN_COMPLETED_ONCE = "isclcomponce"; // suppress the CloseNag, if the clean compleded once.
        public const string REG_IS_CLEAN_COMPLETED_ONCE_CLOSE_NAG = "isclcomponcecng";
        public const string REG_SHOW_BALLOON_TIP = "showballoontip";
        public const string REG_SHOW_PRICE_PLAN = "showpriceplan";  //price plan enhancement

        public const string REG_SHOW_TUTORIAL = "shwtutrl";

        public const string REG_ISPPI = "isppi";

        //For installing Pro+ in JALVEMEX case 
        public const string REG_INSTALL_BITDRIVER_UPDATER_APP = "instbitdup";

        public const string REG_SHOW_PPINAG = "ppinag";

        //Plan Product ID
        public const string REG_PLAN_PRODUCT_ID = "ppid";

        //keys for the  bundle install
        public const string REG_BUNDLE_INSTALL = "bdInst";
        public const string REG_SCH_DEL_BY_USR = "schdel";

        public const string REG_BUNDLE_INSTALL_TIME = "bdlinstm";

        public const string REG_TRIAL_CLEAN_FLOW = "tcfl";

        //Open page with TLS 1.2 secure protocol
        public const string REG_SECUREPROTOCOLS = "SecureProtocols";

        //Open page with TLS 1.0 and TLS 1.1 secure protocols version for legacy OS
        public const string REG_SAVEDLEGACYSETTINGS = "SavedLegacySettings";
      
        //reg key for performing full system scan if initiated for Windows XP
        public const string REG_FULL_SYSTEM_SCAN = "isfullscan";

        /// <summary>
        /// The 30-day period is not encoded here. Only the value name is fixed by this constant.
        /// </summary>
        public const string REG_ACTION_OFFER_EXCLUTION = "offexc"; //exclude upgrade offer for 30 days, when clicked on "My PC is Working Properly"
      
        #region RainbowNewOffer


        /// <summary>
        /// "msclkid" and "gclid" keep the exact ad click parameter spellings so stored values line
        /// up with the incoming query parameters.
        /// </summary>
        public const string REG_MSCLKID = "msclkid";
        public const string REG_GCLID = "gclid";

        public const string REG_CampaignId = "campaignid";
        public const string REG_AdgroupId = "adgroupid";
        public const string REG_Keyword = "keyword";
        public const string REG_MatchType = "matchtype";
        public const string REG_Network = "network";
        public const string REG_Device = "device";
        public const string REG_DeviceModel = "devicemodel";

        public const string REG_HIDE_AFTER_INSTALL_PAGE = "hdinstpg";
        public const string REG_HIDE_AFTER_UNINSTALL_PAGE = "hdunistpg";
        #endregion


        /// <summary>
        /// Not the same value as REG_ISREG ("reg"). A registration check must read the one its
        /// writer set.
        /// </summary>
        public const string REG_IS_APP_REGISTER = "isreg"; //key used for checking if the app is registered or not.

        public const string REG_TRIAL_CLEAN_STATS = "rtcs";//Registration Related Offer: trial clean stats

        public const string REG_ISCHROMEEXTINSTALL = "ischrmextins";
       
        public const string REG_SHOW_DETECTED_FOLDER_FILES = "shfldfl"; //user can avail both Esteem and Driver Updater offers in a day, if he removes both detected temp and log files
       
        public const string REG_READ_APPESTEEM_UPDATEURL = "bkupdtpurl";

        public const string REG_IS_APP_ESTEEM = "shsmlrcl";

        public const string REG_INSTALL_DRIVER_MANUALLY = "drvmnly";
        public const string REG_MANUAL_FIX_AUTO_SELECTED = "mfautos";
      
        #region RainbowTNag
        public const string REG_SHOW_LINK_BUTTON_TRIAL_NAG = "tnlnkbtn";
        public const string REG_OPEN_BUY_NOW_WITH_TRIAL_NAG = "ngwtby";
        #endregion
        public const string REG_APP_ID_FOR_WHITE_LIST_IP = "wlipid";

        public const string REG_WHITE_LIST_IP = "wlip";

        //To send App Version as additional details for JALVEMEX Bundle Install
        public const string REG_APP_VERSION = "apver";

        #region DriverUpdater_Reports

        /// <summary>
        /// The driver report counters use full-word names, unlike the abbreviated names elsewhere.
        /// Keep the spelling exact so existing reports remain readable.
        /// </summary>
        public const string REG_OLDMISSINGDRIVERCOUNT = "oldmissingdrivercount";
        public const string REG_IGNOREDDRIVERCOUNT = "ignoreddrivercount";
        public const string REG_UPTODATEDRIVERCOUNT = "uptodatedrivercount";
        public const string REG_DEVICESSCANNED = "devicesscanned";

        /// <summary>
        /// "lastscandate" is the driver scan date and is separate from "lstscandate"
        /// (REG_LSTSCANDATE) used for the cleanup scan.
        /// </summary>
        public const string REG_LASTSCANDATE = "lastscandate";
        public const string REG_LASTSCANSTATUS = "lastscanstatus";

        public const string REG_LASTUPDATEDATE = "lastupdatedate";
        public const string REG_RESCAN = "rescan";  //added for driver update with out internet connection

        public const string REG_NO_INTERNET_DRIVERUPDATE = "nointernetdrvrslt"; //added to driver update the results when there is no internet

        public const string REG_DRIVER_SETTINGS = "drivesettings";

        //for Driver download time
        public const string REG_DRIVER_DOWNLOAD_TIME = "ddtime";

        #endregion

        /// <summary>
        /// The constant is named for malware but the stored name is "secsettings". The string, not
        /// the constant name, is what must stay unchanged.
        /// </summary>
        public const string REG_MALWARE_SETTINGS = "secsettings"; //last security setting in registry

        /// <summary>
        /// The class carries no instance state. All members are const and are reached through the
        /// type, so an instance adds nothing.
        /// </summary>
        public RegistrySettings() { }
    }
}
