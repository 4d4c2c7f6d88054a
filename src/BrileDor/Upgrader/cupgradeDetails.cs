/*
 * Defines the root settings record cUpgradeDetails, which ties together notify settings, the
 * update list, phone settings, URL settings, registry patches and a cNagNotifier, each under its
 * own element. Also defines cUrlConfig, which holds a URL type, a URL and a list of source
 * strings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;

namespace BrileDor.Upgrader
{
    [Serializable]
    [System.Xml.Serialization.XmlType("URLCONF")]
    public class cUrlConfig
    {
        eUrlType _eUrlType;
        string _url;
        List<string> _sources;

        /// <summary>
        /// These properties carry no XmlElement attributes, so their elements use the property
        /// names UrlType, url and Sources, and Sources is wrapped in its own element.
        /// </summary>
        public eUrlType UrlType { get { return _eUrlType; } set { _eUrlType = value; } }
        public string url { get { return _url; } set { _url = value; } }
        public List<string> Sources { get { return _sources; } set { _sources = value; } }
        
    }

    [Serializable]
    [System.Xml.Serialization.XmlType("UDETAILS")]
    public class cUpgradeDetails
    {
        cNotifyInfo _NotifyInfo;
        List<cUpgrade> _LstUpdates;
        cPhoneConfig _Phoneconfig;
        cUrlConfig _urlConfig;
        cPatching _PatchConfig;
        BrileDor.NagBase.cNagNotifier _oNag;

        [System.Xml.Serialization.XmlElement("NCONFIG")]
        public cNotifyInfo NotifyConfig { get { return _NotifyInfo; } set { _NotifyInfo = value; } }
        
        /// <summary>
        /// Each cUpgrade is written as a repeated NCONF element directly under UDETAILS. NCONF and
        /// NCONFIG are separate names, so the two properties must keep them distinct.
        /// </summary>
        [System.Xml.Serialization.XmlElement("NCONF")]
        public List<cUpgrade> LsUpdates { get { return _LstUpdates; } set { _LstUpdates = value; } }

        [System.Xml.Serialization.XmlElement("PHCONFIG")]
        public cPhoneConfig PhoneConfig { get { return _Phoneconfig; } set { _Phoneconfig = value; } }

        [System.Xml.Serialization.XmlElement("URLCONF")]
        public cUrlConfig UrlConfig { get { return _urlConfig; } set { _urlConfig = value; } }
        
        [System.Xml.Serialization.XmlElement("PTCHNG")]
        public cPatching PatchConfig { get { return _PatchConfig; } set { _PatchConfig = value; } }

        [System.Xml.Serialization.XmlElement("TNGCONF")]
        public BrileDor.NagBase.cNagNotifier NagNotifier { get { return _oNag; } set { _oNag = value; } }
   
    }
}
