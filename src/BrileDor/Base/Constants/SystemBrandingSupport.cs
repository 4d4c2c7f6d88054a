namespace BrileDor.Base
{
    /// <summary>
    /// System types cGetSystemImage picks a default picture for, and the value names where the
    /// chosen logo and system image are cached.
    /// </summary>
    public static class SystemBrandingSupport
    {
        #region Value names

        public const string SystemLogoFile = "SystemLogoFile";
        public const string SystemImageFile = "SystemImageFile";

        #endregion

        #region System types

        public const string Acer = "Acer";
        public const string Alienware = "Alienware";
        public const string AsusTek = "ASUSTeK";
        public const string Compal = "Compal";
        public const string Dell = "Dell";
        public const string Dell2 = "Dell Inc.";
        public const string Fujitsu = "Fujitsu";
        public const string Gateway = "Gateway";
        public const string Handheld = "Handheld";
        public const string HP = "HP";
        public const string HP2 = "Hewlett-Packard";
        public const string Lenovo = "Lenovo";
        public const string LG = "LG";
        public const string MSI = "MSI";
        public const string Pavilion = "Pavilion";
        public const string Razor = "Razer";
        public const string Sony = "Sony";

        #endregion
    }
}
