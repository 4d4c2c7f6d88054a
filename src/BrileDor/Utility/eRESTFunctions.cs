namespace BrileDor.Utility
{
    /// <summary>
    /// REST function names numbered 0 to 6 in declared order, starting with GetActivationStatus2.
    /// </summary>
    public enum eRESTFunctions
    {
        GetActivationStatus2,
        GetActivationStatus,
        InstallKey,
        InstallKey2,
        UserPlanInfo,
        SerialInstallNew,
        FindRegStatusNew

    }
}
