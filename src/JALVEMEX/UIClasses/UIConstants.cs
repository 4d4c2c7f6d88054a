namespace JALVEMEX.UIClasses
{
    /// <summary>
    /// Value names the tray alerts save their "don't show again" flag under.
    /// </summary>
    public static class UIConstants
    {
        /// <summary>The value GeneralSettings reads as StartupShow.</summary>
        public const string NAG_USER_SETTINGS_KEY_STARTUP_EVENT_MONITOR = BrileDor.Base.JALVEMEXConstants.StartupShowRegValue;
    }
}
