namespace BrileDor.Upgrader
{
    /// <summary>
    /// Upgrade is set to 1, so the default value 0 has no name.
    /// </summary>
    public enum eUrlType
  {
        Upgrade = 1,
        BuyNow,
        Tracking
    }
}
