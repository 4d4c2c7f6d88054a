namespace BrileDor.Base.AppEstmApi
{
    /// <summary>
    /// App.config keys of the AppEsteem definition downloads and the log labels of cAppEsteemAPI.
    /// </summary>
    public static class cAppEsteemAPI_Constants
    {
        #region App.config keys

        public const string AppEsteemDefnUrl = "AppEsteemDefnUrl";
        public const string AppEsteemDecepterUrl = "AppEsteemDecepterUrl";

        #endregion

        #region Text

        public const string BackSlash = "\\";
        public const string DownloadDef_Status = "AppEsteem definition download status: {0}";

        #endregion

        #region Log labels

        public const string BaseClassName = "cAppEsteemAPI";
        public const string GetAppEsteemJsonObjectMethod = "cAppEsteemAPI.GetAppEsteemJsonObject";
        public const string GetAppEsteemDecepterMethod = "cAppEsteemAPI.GetAppEsteemDecepter";
        public const string ProcessJsonMethod = "cAppEsteemAPI.ProcessJson";
        public const string ProcessDepterJSONMethod = "cAppEsteemAPI.ProcessDepterJSON";
        public const string CheckDefnFileDate = "cAppEsteemAPI.CheckDefnFileDate";
        public const string CheckDecepterFileDate = "cAppEsteemAPI.CheckDecepterFileDate";
        public const string AppEsteemCancelMethod = "cAppEsteemAPI.Cancel";

        #endregion
    }
}
