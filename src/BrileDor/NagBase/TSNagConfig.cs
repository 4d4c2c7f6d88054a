/*
 * Declares the nag kinds, conditional triggers, discount levels and license statuses. XmlEnum sets
 * the text that XmlSerializer writes and reads for each member instead of its name.
 */
using System.Xml.Serialization;

namespace BrileDor.NagBase
{
    public enum eNagType
    {
        [XmlEnum(Name = "0")]
        None = 0,

        [XmlEnum(Name = "1")]
        TrayNotifier = 1,

        [XmlEnum(Name = "2")]
        Discount,

        [XmlEnum(Name = "3")]
        Center,

        /// <summary>
        /// AppConditional is 7 as an integer but serializes as "4", so its XML text and its numeric
        /// value do not match.
        /// </summary>
        [XmlEnum("4")]
        AppConditional = 7
    }

    /// <summary>
    /// Without XmlEnum attributes, XmlSerializer uses these member names as the XML text.
    /// </summary>
    public enum eNagTypeConditional
    {
        None,
        Malware,
        JunkPrivacy,
        InvalidRegistry,
        OutdatedDriver
    }

    /// <summary>
    /// Each discount's value is its percentage, while its XML text is its position. For example,
    /// Discount_25 is 25 in code and "3" in XML.
    /// </summary>
    public enum eAppDiscount
    {
        [XmlEnum("0")]
        None = 0,

        [XmlEnum("1")]
        Discount_10 = 10,

        [XmlEnum("2")]
        Discount_20 = 20,

        [XmlEnum("3")]
        Discount_25 = 25,

        [XmlEnum("4")]
        Discount_40 = 40,

        [XmlEnum("5")]
        Discount_50 = 50,

        [XmlEnum("6")]
        Discount_60 = 60,

        [XmlEnum("7")]
        Discount_75 = 75,

        [XmlEnum("8")]
        Discount_80 = 80,

        [XmlEnum("9")]
        Discount_90 = 90
    }

    public enum eStatusType
    {

        [XmlEnum(Name = "0")]
        None,

        [XmlEnum(Name = "1")]
        Trial,

        [XmlEnum(Name = "2")]
        Registered,

        [XmlEnum(Name = "3")]
        Expired
    }
}
