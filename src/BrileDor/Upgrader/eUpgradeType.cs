namespace BrileDor.Upgrader
{
    /// <summary>
    /// Upgrade kinds numbered 0 to 8 by position, so inserting a member renumbers every later one.
    /// </summary>
    public enum eUpgradeType
    {
        None,
        ApplicationUpdate,
        AppMandatoryUpdate,
        AppOpenInUrl,
        DataBaseUpdate,
        OfferNotification,
        Phone,
        AppOfferUpdate,
        CompleteDataBaseUpdate
    }
}
