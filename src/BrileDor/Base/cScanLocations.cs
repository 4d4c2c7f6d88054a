using System.Collections.Generic;

namespace BrileDor.Base
{
    /// <summary>
    /// Registry locations the security scanners probe with the entries of the definition
    /// tables (CLSIDs, software and product names, IE URLs, plug-ins, extensions and search
    /// scopes). A location that holds GlobalObjects.sLocalizationPath names a key whose value
    /// names are probed instead of its subkeys.
    /// </summary>
    public static class cScanLocations
    {
        #region CLSID locations

        public static readonly List<string> Ls_HKCU_GUID_Keys = new List<string>
        {
            @"Software\Classes\CLSID",
            @"Software\Microsoft\Windows\CurrentVersion\Ext\Settings",
            @"Software\Microsoft\Windows\CurrentVersion\Ext\Stats",
            @"Software\Microsoft\Internet Explorer\Toolbar\WebBrowser" + GlobalObjects.sLocalizationPath
        };

        public static readonly List<string> Ls_HKLM_GUID_Keys = new List<string>
        {
            @"Software\Classes\CLSID",
            @"Software\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects",
            @"Software\Microsoft\Windows\CurrentVersion\Explorer\ShellExecuteHooks" + GlobalObjects.sLocalizationPath,
            @"Software\Microsoft\Windows\CurrentVersion\Shell Extensions\Approved" + GlobalObjects.sLocalizationPath,
            @"Software\Microsoft\Internet Explorer\Toolbar" + GlobalObjects.sLocalizationPath
        };

        /// <summary>
        /// Probed in the 32-bit view of a 64-bit system.
        /// </summary>
        public static readonly List<string> Ls_HKLM64_GUID_Keys = new List<string>
        {
            @"Software\Classes\CLSID",
            @"Software\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects",
            @"Software\Microsoft\Windows\CurrentVersion\Shell Extensions\Approved" + GlobalObjects.sLocalizationPath,
            @"Software\Microsoft\Internet Explorer\Toolbar" + GlobalObjects.sLocalizationPath
        };

        #endregion

        #region Software and product locations

        public static readonly List<string> LS_HKCU_SoftwareKeys = new List<string>
        {
            @"Software",
            @"Software\Microsoft\Windows\CurrentVersion\Uninstall"
        };

        public static readonly List<string> Ls_HKLM_SoftwareKeys = new List<string>
        {
            @"Software",
            @"Software\Microsoft\Windows\CurrentVersion\Uninstall"
        };

        /// <summary>
        /// Probed in the 32-bit view of a 64-bit system.
        /// </summary>
        public static readonly List<string> Ls_HKLM64_SoftwareKeys = new List<string>
        {
            @"Software",
            @"Software\Microsoft\Windows\CurrentVersion\Uninstall"
        };

        public static readonly List<string> Ls_HKLM_ProductKeys = new List<string>
        {
            @"Software\Microsoft\Windows\CurrentVersion\Uninstall",
            @"Software\Classes\Installer\Products"
        };

        /// <summary>
        /// Probed in the 32-bit view of a 64-bit system.
        /// </summary>
        public static readonly List<string> Ls_HKLM64_ProductKeys = new List<string>
        {
            @"Software\Microsoft\Windows\CurrentVersion\Uninstall"
        };

        #endregion

        #region Internet Explorer locations

        public static readonly List<string> LS_HKCU_IEUrlLoc = new List<string>
        {
            @"Software\Microsoft\Internet Explorer\Main",
            @"Software\Microsoft\Internet Explorer\Search",
            @"Software\Microsoft\Internet Explorer\SearchURL"
        };

        public static readonly List<string> LS_HKLM_IEUrlLoc = new List<string>
        {
            @"Software\Microsoft\Internet Explorer\Main",
            @"Software\Microsoft\Internet Explorer\Search"
        };

        /// <summary>
        /// Probed in the 32-bit view of a 64-bit system.
        /// </summary>
        public static readonly List<string> LS_HKLM64_IEUrlLoc = new List<string>
        {
            @"Software\Microsoft\Internet Explorer\Main",
            @"Software\Microsoft\Internet Explorer\Search"
        };

        /// <summary>
        /// Keys whose subkeys are browser helper objects (one CLSID per subkey).
        /// </summary>
        public static readonly List<string> PluginsRegistry = new List<string>
        {
            @"Software\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects"
        };

        /// <summary>
        /// Keys whose subkeys and value names are IE extensions and toolbars.
        /// </summary>
        public static readonly List<string> IE_ExtensionRegistry = new List<string>
        {
            @"Software\Microsoft\Internet Explorer\Extensions",
            @"Software\Microsoft\Internet Explorer\Toolbar"
        };

        /// <summary>
        /// Keys whose subkeys are IE search providers.
        /// </summary>
        public static readonly List<string> IESearchRegistry = new List<string>
        {
            @"Software\Microsoft\Internet Explorer\SearchScopes"
        };

        #endregion
    }
}
