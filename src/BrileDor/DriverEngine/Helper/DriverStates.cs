namespace BrileDor.DriverEngine.Helper
{
    /// <summary>
    /// How a found driver package fits the device it was matched to.
    /// </summary>
    public enum eCompatibleType
    {
        Compatible,
        Incompatible
    }

    /// <summary>
    /// Device problem codes as DriverInformation.nodeStatus keeps them (the problem number
    /// CM_Get_DevNode_Status returns, cfg.h CM_PROB_*).
    /// </summary>
    public static class NODE_STATUS
    {
        /// <summary>CM_PROB_FAILED_INSTALL: the drivers for this device are not installed.</summary>
        public const int DriverMissing = 28;
    }
}
