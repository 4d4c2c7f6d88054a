namespace BrileDor.Utility
{
    /// <summary>
    /// Codes start at 1, so the default value 0 matches no member.
    /// </summary>
    public enum ServiceReturnCode : int
    {
        Success = 1,
        Error = 2,
        NoInternet = 3,
    }
}
