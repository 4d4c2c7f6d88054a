namespace JALVEMEX.ViewModel.NG
{
    /// <summary>
    /// Log label of the clean, trial and driver detail windows.
    /// </summary>
    public static class STRSystemCleaner
    {
        public const string Status_WindowRegistryCleanerView_RegistryData_CriticalError = "Critical error in the cleaner window";
    }
}
