/*
 * Match rules on key, value name or value data, and outcomes of adding an exclusion.
 */
namespace BrileDor.Settings
{
    /// <summary>
    /// Values start at 1, so a default 0 is no member.
    /// </summary>
    public enum eExclusionType
    {
        KeyExact = 1,
        KeyContains = 2,
        ValueNameExact = 3,
        ValueNameContains = 4,
        ValueDataExact = 5,
        ValueDataContains = 6,
        OnlyValueDataExtact = 7,
        OnlyValueDataContains = 8
    }
    public enum ExlusionStatus
    {
        ItemAdded,
        ItemAlreadyExists,
        Error
    }


}
