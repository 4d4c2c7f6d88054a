namespace BrileDor.Base
{
    /// <summary>
    /// Value name the main window reads and writes for the cloud cart and language switch.
    /// </summary>
    public static class CommonRegKeys
    {
        public const string IsCloudActive = "IsCloudActive";
        public const string IsCloudCartActive = "IsCloudCartActive";
        public const string IsCloudCartActiveALM = "IsCloudCartActiveALM";
        public const string IsAppLanguageChanged = "IsAppLanguageChanged";
    }

    /// <summary>
    /// Value name of the "show tutorial" flag. cParamManager writes it under the hidden id 159606
    /// (its key text), so it is read under the same text.
    /// </summary>
    public static class cRegConstants
    {
        public const string SHOW_TOTORIAL = "159606";
    }

    /// <summary>
    /// Hidden value name of the close-dialog choice (read through Encrypter.Decrypt).
    /// </summary>
    public static class cSysConstants
    {
        public const string TrialcloseProductEnableHidden = "TrialcloseProductEnableHidden";
    }

    /// <summary>
    /// Value name under which a second instance leaves its command line for the first one.
    /// </summary>
    public static class AppConstants
    {
        public const string CONST_STARTDATA_STRING = "StartData";
    }

    /// <summary>
    /// Value name of the driver engine's "no internet" flag.
    /// </summary>
    public static class ConfigConstants
    {
        public const string NO_INTERNET = "NoInternet";
    }

    /// <summary>
    /// Value names of the board logo and product image the driver engine caches.
    /// </summary>
    public static class Registry_Value_name
    {
        public const string BOARD_MANUFACTURE_LOGO = "BoardManufactureLogo";
        public const string BOARD_PRODUCT_ID_IMG = "BoardProductIdImg";
    }

    /// <summary>
    /// Value name set to 1 when the user deletes the scheduled scan (read by
    /// GlobalObjects.IsScheduleDeletByUser).
    /// </summary>
    public static class KeyNameConstants
    {
        public const string StrRegValueScheduled = "Scheduled";
    }

    /// <summary>
    /// Value names of the installation ids the keyword manager puts into URLs.
    /// </summary>
    public static class RalriRenRegKeys
    {
        public const string SYSTEMID = "SYSTEMID";
        public const string RALRIRENSYSTEMID = "RALRIRENSYSTEMID";
        public const string APPINSTALLSEQID = "APPINSTALLSEQID";
        public const string APPLICATIONID = "APPLICATIONID";
        public const string BUILDNO = "BUILDNO";
    }

    /// <summary>
    /// Value name of the "show the free-clean limit popup" flag.
    /// </summary>
    public static class cAnalyticsKeys
    {
        public const string DN_SHOW_APP_LIMIT = "DN_SHOW_APP_LIMIT";
    }

    /// <summary>
    /// Value name of the "open the activation screen" flag.
    /// </summary>
    public static class DisplayStatusConstants
    {
        public const string RunActivate = "RunActivate";
    }
}
