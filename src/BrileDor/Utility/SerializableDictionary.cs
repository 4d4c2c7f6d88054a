using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BrileDor.Utility
{
    /// <summary>
    /// Dictionary that XmlSerializer can write and read (Serializer.SerializeToXML /
    /// DeserializeFromXML). Each entry is written as
    /// &lt;item&gt;&lt;key&gt;...&lt;/key&gt;&lt;value&gt;...&lt;/value&gt;&lt;/item&gt;, with the key and the
    /// value serialized by XmlSerializer for their own types. Errors are left to the Serializer
    /// methods, which catch and log them.
    /// </summary>
    [XmlRoot("dictionary")]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        #region Constructors

        public SerializableDictionary()
        {
        }

        public SerializableDictionary(IDictionary<TKey, TValue> oDictionary) : base(oDictionary)
        {
        }

        #endregion

        #region IXmlSerializable

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader oReader)
        {
            XmlSerializer oKeySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer oValueSerializer = new XmlSerializer(typeof(TValue));

            bool bWasEmpty = oReader.IsEmptyElement;
            oReader.Read();
            if (bWasEmpty)
                return;

            oReader.MoveToContent();
            while (oReader.NodeType != XmlNodeType.EndElement)
            {
                oReader.ReadStartElement("item");

                oReader.ReadStartElement("key");
                TKey oKey = (TKey)oKeySerializer.Deserialize(oReader);
                oReader.ReadEndElement();

                oReader.ReadStartElement("value");
                TValue oValue = (TValue)oValueSerializer.Deserialize(oReader);
                oReader.ReadEndElement();

                this.Add(oKey, oValue);

                oReader.ReadEndElement();
                oReader.MoveToContent();
            }
            oReader.ReadEndElement();
        }

        public void WriteXml(XmlWriter oWriter)
        {
            XmlSerializer oKeySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer oValueSerializer = new XmlSerializer(typeof(TValue));

            foreach (KeyValuePair<TKey, TValue> oEntry in this)
            {
                oWriter.WriteStartElement("item");

                oWriter.WriteStartElement("key");
                oKeySerializer.Serialize(oWriter, oEntry.Key);
                oWriter.WriteEndElement();

                oWriter.WriteStartElement("value");
                oValueSerializer.Serialize(oWriter, oEntry.Value);
                oWriter.WriteEndElement();

                oWriter.WriteEndElement();
            }
        }

        #endregion
    }
}
