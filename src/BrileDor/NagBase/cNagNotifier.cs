/*
 * Defines the XML-serialized settings for nag prompts, mapping short element names to readable
 * properties through XmlSerializer attributes. cNagNotifier is the root and holds repeated
 * cAPPDiscount and cNagDayRange items, and each cNagDayRange holds its own list of cNagDetails
 * entries. IsActive is the only computed member and is kept out of the XML.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BrileDor.NagBase
{
    [Serializable()]
    [XmlType("NAGCONF")]
    public class cNagNotifier
    {
        [XmlElement("NGTMENBL")]
        public bool IsNagTimerEnable { get; set; }

        [XmlElement("NGTHDY")]
        public int TimerThresholdDay { get; set; }

        [XmlElement("NGSDFSP")]
        public int SystemDriveFreeSpacePercentage { get; set; }

        [XmlElement("NGDRVCNT")]
        public int NagDriverCount { get; set; }

        [XmlElement("NGJNKPVSSZ")]
        public int NagJunkPrivacySize { get; set; }

        [XmlElement("NGMC")]
        public int NagMalwareCount { get; set; }

        [XmlElement("NGIRC")]
        public int NagInvalidRegistryCount { get; set; }

        [XmlElement("TSTRTTM")]
        public int TimerStartTime { get; set; }

        [XmlElement("TNXTTM")]
        public int TimerNextTime { get; set; }

        /// <summary>
        /// XmlElement on a list makes each item a repeated sibling element with no wrapping
        /// element; the day-range list below works the same way.
        /// </summary>
        [XmlElement("APPSRCDIS")]
        public List<cAPPDiscount> lstAPPDiscount { get; set; }

        [XmlElement("NGDTRNG")]
        public List<cNagDayRange> lstNagDateRange { get; set; }
    }

    [Serializable()]
    [XmlType("NGDTRNG")]
    public class cNagDayRange
    {
        [XmlElement("TSTRTTM")]
        public int TimerStartTime { get; set; }

        [XmlElement("TNXTTM")]
        public int TimerNextTime { get; set; }

        [XmlElement("DSTRT")]
        public int DayStart { get; set; }

        [XmlElement("DEND")]
        public int DayEnd { get; set; }

        [XmlElement("NCONF")]
        public List<cNagDetails> lstNagDetails { get; set; }

        /// <summary>
        /// True while the install age lies in DayStart..DayEnd (both ends count). Computed, so it
        /// is not in the XML.
        /// </summary>
        [XmlIgnore]
        public bool IsActive
        {
            // Passes this entry's DayStart and DayEnd to GlobalObjects on every read, so the
            // result follows the current install age without any reserializing.
            get { return BrileDor.Base.GlobalObjects.IsAppInstallDayInRange(DayStart, DayEnd); }
        }
    }

    [Serializable()]
    [XmlType("SRCDIS")]
    public class cAPPDiscount
    {
        /// <summary>
        /// XmlSerializer writes enum values as their member names.
        /// </summary>
        [XmlElement("TYP")]
        public eStatusType Type { get; set; }

        [XmlElement("DSTRT")]
        public int DayStart { get; set; }

        [XmlElement("DEND")]
        public int DayEnd { get; set; }

        [XmlElement("SRC")]
        public string APPSource { get; set; }

        [XmlElement("SRSDIS")]
        public eAppDiscount AppDiscount { get; set; }

        [XmlElement("SRSDISCP")]
        public string AppDiscountCoupon { get; set; }
    }

    [Serializable()]
    [XmlType("NGDTLS")]
    public class cNagDetails
    {
        /// <summary>
        /// Same fields as cNagTimerTag, minus the runtime ShownOccurrence counter.
        /// </summary>
        [XmlElement("NGORDER")]
        public int NagOrder { get; set; }

        [XmlElement("NGTYPE")]
        public eNagType NagType { get; set; }

        [XmlElement("DOCRNC")]
        public int Occurrence { get; set; }

        [XmlElement("NDVLDT")]
        public bool IsValidateCount { get; set; }
    }
}
