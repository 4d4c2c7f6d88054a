/*
 * Holds phone settings for XML serialization: a default phone string plus two lists of Phone
 * entries.
 */
using System;
using System.Collections.Generic;

namespace BrileDor.Upgrader
{
    [Serializable]
    [System.Xml.Serialization.XmlType("PHCONF")]
    public class cPhoneConfig
    {
        string _DefaultPhone;
        List<Phone> _CountryPhones;
        List<Phone> _SourcePhones;

        [System.Xml.Serialization.XmlElement("DefaultPhone")]
        public string DefaultPhone { get { return _DefaultPhone; } set { _DefaultPhone = value; } }

        /// <summary>
        /// XmlElement on a list writes each Phone as its own CPhones element directly under PHCONF,
        /// with no wrapping list element; SPhones works the same way.
        /// </summary>
        [System.Xml.Serialization.XmlElement("CPhones")]
        public List<Phone> CountryPhones { get { return _CountryPhones; } set { _CountryPhones = value; } }

        [System.Xml.Serialization.XmlElement("SPhones")]
        public List<Phone> SourcePhones { get { return _SourcePhones; } set { _SourcePhones = value; } }
    }
}
