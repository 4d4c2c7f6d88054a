/*
 * XML form of one INF key: a name attribute plus a values list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BrileDor.DriverEngine.Helper
{
    [XmlType("entry")]
    public class InfEntry
    {
        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }
        [XmlArray(ElementName = "values")]
        public List<string> Values { get; set; }
    }
}
