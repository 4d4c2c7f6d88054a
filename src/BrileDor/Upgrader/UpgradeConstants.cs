namespace BrileDor.Upgrader
{
    /// <summary>
    /// Constants of the upgrader; GeneralConstants.eUpgradeLocationType says how a notifier's
    /// install location (cPathItem) is checked.
    /// </summary>
    public static class UpgradeConstants
    {
        /// <summary>
        /// General upgrader constants.
        /// </summary>
        public static class GeneralConstants
        {
            /// <summary>
            /// Kind of install location in the update manifest.
            /// </summary>
            public enum eUpgradeLocationType
            {
                ChildDirectory,
                RegistrySubKeyCount,
                Registry,
                RegistryKey
            }
        }
    }
}
