/*
 * XML form of one INF section: its lowercased bracketed name, the cleaned Raw lines joined by
 * CRLF, and the parsed entries, which the constructor starts as an empty list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BrileDor.DriverEngine.Helper
{
    [XmlType("section")]
    public class InfSection
    {
        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }
        [XmlElement("raw")]
        public string Raw { get; set; }
        [XmlArray(ElementName = "entries")]
        public List<InfEntry> InfEntries { get; set; }
        public InfSection()
        {
            InfEntries = new List<InfEntry>();
        }
    }
}
