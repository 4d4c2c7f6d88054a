/*
 * Maps a compact XML document of driver download entries. It has a root "di" element that holds a
 * "ds" array of "d" elements, and each entry stores its fields in short attributes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BrileDor.DriverEngine
{
    [System.Serializable]
    [System.Xml.Serialization.XmlRoot(ElementName = "di")]
    public class DriverUrlsViewModel
    {
        /// <summary>
        /// Creating the list here means that deserializing a document with no "ds" element, or
        /// building a fresh instance, gives an empty list rather than null.
        /// </summary>
        public DriverUrlsViewModel()
        {
            DriverUrls = new List<DriverUrl>();
        }


        [XmlArray(ElementName = "ds")]
        public List<DriverUrl> DriverUrls { get; set; }
    }

    [Serializable]
    [XmlType("d")]
    public class DriverUrl
    {
        /// <summary>
        /// These short attribute names must match the incoming XML exactly.
        /// </summary>
        [XmlAttribute("i")]
        public int DrvId { get; set; }

        [XmlAttribute("u")]
        public string Url { get; set; }

        [XmlAttribute("dn")]
        public string DriverName { get; set; }

        [XmlAttribute("v")]
        public string DriverVersion { get; set; }

        [XmlAttribute("fn")]
        public string DriverFileName { get; set; }
    }
}
