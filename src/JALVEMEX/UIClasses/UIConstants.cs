namespace JALVEMEX.UIClasses
{
    /// <summary>
    /// Value names the tray alerts save their "don't show again" flag under.
    /// </summary>
    public static class UIConstants
    {
        /// <summary>Same value as JALVEMEXConstants.StartupShowRegValue, which GeneralSettings reads.</summary>
        public const string NAG_USER_SETTINGS_KEY_STARTUP_EVENT_MONITOR = "StartupShow";
    }
}
