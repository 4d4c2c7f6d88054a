namespace BrileDor.Base
{
    /// <summary>
    /// Shell folder ids (CSIDL) the startup monitor watches.
    /// </summary>
    public static class JALVEMEXExtensions
    {
        public static class SpecialFolder
        {
            /// <summary>CSIDL_STARTUP: the user's Startup folder.</summary>
            public const int Startup = 7;

            /// <summary>CSIDL_COMMON_STARTUP: the all-users Startup folder.</summary>
            public const int CommonStartup = 24;
        }
    }

    /// <summary>
    /// Platform value NativeWin32Calls.GetPlatform returns on 64-bit Windows.
    /// </summary>
    public static class OS_Bit
    {
        public const cEnumsAll.PROC_ARCHITECTURE x64 = cEnumsAll.PROC_ARCHITECTURE.AMD64;
    }
}

namespace BrileDor.Base.SecScanner
{
    /// <summary>
    /// Machine whose processes the file system scanner lists: "." is the local computer.
    /// </summary>
    public static class Information
    {
        public const string Content = ".";
    }
}

namespace BrileDor
{
    /// <summary>
    /// Defaults of the upgrader.
    /// </summary>
    public static class ConfigurationSettings
    {
        public static class DefaultSettings
        {
            /// <summary>Version assumed for an application update that states none; never newer than the installed one.</summary>
            public const string DEFAULT_VERSION = "0.0.0.0";
        }
    }
}
