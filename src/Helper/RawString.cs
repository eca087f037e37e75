/*
 * Wraps a string so the XML serializer writes it as a CDATA section, leaving markup inside it
 * unescaped, and reads it back as the element's text content.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace GoogleConnect.Helper
{
    public class RawString : IXmlSerializable
    {
        public string Value { get; set; }

        #region IXmlSerializable members
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            Value = reader.ReadElementContentAsString();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteCData(Value);
        }
        #endregion
    }
}
