/*
 * Defines three XML-serializable settings classes: Phone, cDateRangeConfig and cNotifyInfo.
 * cNotifyInfo gathers two start-day counts, a list of cDateRangeConfig entries and a list of
 * Notifier entries. Each public property is mapped to a short element name. The classes hold data
 * only and make no checks between values.
 */
using System;
using System.Collections.Generic;

namespace BrileDor.Upgrader
{
    [Serializable]
    [System.Xml.Serialization.XmlType("PH")]
    public class Phone
    {
        string _sType;
        string _phone;
        bool _EnablePhone;

        [System.Xml.Serialization.XmlElement("sType")]
        public string sType { get { return _sType; } set { _sType = value; } }

        [System.Xml.Serialization.XmlElement("Phone")]
        public string phone { get { return _phone; } set { _phone = value; } }

        /// <summary>
        /// When this element is missing from the XML, the value stays false, so a Phone entry is
        /// off unless its document turns it on.
        /// </summary>
        [System.Xml.Serialization.XmlElement("EnablePhone")]
        public bool EnablePhone { get { return _EnablePhone; } set { _EnablePhone = value; } }
    }

    [Serializable]
    [System.Xml.Serialization.XmlType("DTCONF")]
    public class cDateRangeConfig
    {
        /// <summary>
        /// No code here relates the start and end values or limits them to any range; any int read
        /// from the XML is kept as it is.
        /// </summary>
        int _StartDayRange;
        int _EndDayRange;
        int _Impressions;
        int _FirstShowTime;
        int _NextShowTime;
        

        [System.Xml.Serialization.XmlElement("SDR")]
        public int StartDayRange { get { return _StartDayRange; } set { _StartDayRange = value; } }

        [System.Xml.Serialization.XmlElement("EDR")]
        public int EndDayRange { get { return _EndDayRange; } set { _EndDayRange = value; } }


        [System.Xml.Serialization.XmlElement("IMP")]
        public int Impressions { get { return _Impressions; } set { _Impressions = value; } }


        [System.Xml.Serialization.XmlElement("FST")]
        public int FirstShowTime { get { return _FirstShowTime; } set { _FirstShowTime = value; } }


        [System.Xml.Serialization.XmlElement("NXST")]
        public int NextShowTime { get { return _NextShowTime; } set { _NextShowTime = value; } }
        

    }

    [Serializable]
    [System.Xml.Serialization.XmlType("NCCONF")]
    public class cNotifyInfo
    {
        int _InitStartDays;
        int _InitRegUserStartDays;
        List<cDateRangeConfig> _CDateRange;
        List<BrileDor.Upgrader.Notifier> _LsNotifications;

        [System.Xml.Serialization.XmlElement("ISD")]
        public int  InitStartDays { get { return _InitStartDays; } set { _InitStartDays = value; } }


        [System.Xml.Serialization.XmlElement("IRSD")]
        public int InitRegUserStartDays { get { return _InitRegUserStartDays; } set { _InitRegUserStartDays = value; } }

        /// <summary>
        /// Each cDateRangeConfig is written as a repeated LSDTR element with no wrapper. Changing
        /// an element string here stops existing documents from filling the property.
        /// </summary>
        [System.Xml.Serialization.XmlElement("LSDTR")]
        public List<cDateRangeConfig> DateRangeConfig { get { return _CDateRange; } set { _CDateRange = value; } }

        [System.Xml.Serialization.XmlElement("LSNOTI")]
        public List<BrileDor.Upgrader.Notifier> LsNotifications { get { return _LsNotifications; } set { _LsNotifications = value; } }
    }
}
