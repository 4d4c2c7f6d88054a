namespace BrileDor.Base
{
    /// <summary>
    /// App.config key of the "get all device status" switch of the driver engine.
    /// </summary>
    public static class Literals
    {
        public const string IGET_ALL_DEVICE_STATUS = "IGET_ALL_DEVICE_STATUS";
    }
}
