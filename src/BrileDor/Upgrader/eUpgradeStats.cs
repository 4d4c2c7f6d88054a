/*
 * Status codes numbered 0 to 7 in declared order, with None as the default value.
 */
namespace BrileDor.Upgrader
{
    public enum eUpgradeStats
    {
        None,
        AppAvailable,
        OfferNotificationAvailable,
        DBAvailable,
        UptoDate,
        ConnectionError,
        UnknownError,
        ServerError
    }
}
