/*
 * Defines two XML-serializable holders. cCapping stores a flag, two URL strings, a string to
 * validate and an exact-match flag. cActCenterDetails wraps a list of cActCenterItem entries.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Management;
using System.Xml;
using Microsoft.Win32.TaskScheduler;
using System.Timers;
using Newtonsoft.Json;
using System.Dynamic;
using System.ServiceProcess;

namespace BrileDor.Upgrader
{
    [Serializable]
    [System.Xml.Serialization.XmlType("CAPING")]
    public class cCapping
    {
        bool _bIsCapping;
        string _sCappingURL;
        string _sCappingTXTURL;
        string _sStringToValidate;
        bool _bIsExactString;

        [System.Xml.Serialization.XmlElement("ISCAP")]
        public bool IsCapping { get { return _bIsCapping; } set { _bIsCapping = value; } }

        [System.Xml.Serialization.XmlElement("CAPPCHK")]
        public string CappingURL { get { return _sCappingURL; } set { _sCappingURL = value; } }

        [System.Xml.Serialization.XmlElement("CAPTXT")]
        public string CappingTXTURL { get { return _sCappingTXTURL; } set { _sCappingTXTURL = value; } }

        /// <summary>
        /// Nothing here compares StringToValidate with anything; IsExactString is only stored
        /// alongside it.
        /// </summary>
        [System.Xml.Serialization.XmlElement("CAPSTRVLDT")]
        public string StringToValidate { get { return _sStringToValidate; } set { _sStringToValidate = value; } }

        [System.Xml.Serialization.XmlElement("ISEXTSTR")]
        public bool IsExactString { get { return _bIsExactString; } set { _bIsExactString = value; } }
    }

    [Serializable]
    [System.Xml.Serialization.XmlType("ACTDetails")]
    public class cActCenterDetails
    {
        List<cActCenterItem> _bannerAdsList;

        /// <summary>
        /// With no XmlElement attribute, LsItems is written as a wrapper element named LsItems that
        /// contains one element per item.
        /// </summary>
        public List<cActCenterItem> LsItems { get { return _bannerAdsList; } set { _bannerAdsList = value; } }
    }
}
