/*
 * Root XML form of a parsed INF file, holding its path, lowercased file name and sections; the
 * constructor starts InfSections as an empty list rather than null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BrileDor.DriverEngine.Helper
{
    [XmlType("inf")]
    public class InfFile
    {
        [XmlAttribute(AttributeName = "path")]
        public string Path { get; set; }
        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }
        [XmlArray(ElementName = "sections")]
        public List<InfSection> InfSections { get; set; }
        public InfFile()
        {
            InfSections = new List<InfSection>();
        }
    }
}
