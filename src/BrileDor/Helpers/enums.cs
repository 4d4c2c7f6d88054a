namespace BrileDor.Helpers
{
    /// <summary>
    /// Log labels of the browser part of the file system scanner. The labels are hidden strings:
    /// each field holds its own name.
    /// </summary>
    public class enums
    {
        public static class aAppLoggerMessages
        {
            public const string CScannerManager_Aug2019_1 = "CScannerManager_Aug2019_1";
            public const string CScannerManager_Aug2019_16 = "CScannerManager_Aug2019_16";
            public const string CScannerManager_Aug2019_17 = "CScannerManager_Aug2019_17";
            public const string CScannerManager_Aug2019_20 = "CScannerManager_Aug2019_20";
            public const string CScannerManager_Aug2019_25 = "CScannerManager_Aug2019_25";
            public const string CScannerManager_Aug2019_26 = "CScannerManager_Aug2019_26";
            public const string CScannerManager_Aug2019_42 = "CScannerManager_Aug2019_42";
        }
    }
}
