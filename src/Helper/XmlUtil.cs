/*
 * String-based XML helpers shared by the delegators: requests arrive as XML text and are
 * deserialized into data classes, and results, error reports included, are serialized back to XML
 * text.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace GoogleConnect.Helper
{
    public static class XmlUtil
    {
        #region Methods
        public static T XmlDeserialize<T>(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }

        public static string XmlSerialize(object value)
        {
            var namespaces = new XmlSerializerNamespaces();
            // The empty prefix mapping stops the serializer from adding its default xsi and xsd
            // namespace declarations to the root element.
            namespaces.Add("", "");
            var writer = new StringWriter();
            using (var xmlWriter = XmlWriter.Create(writer, new XmlWriterSettings { OmitXmlDeclaration = true, Indent = true }))
            {
                new XmlSerializer(value.GetType()).Serialize(xmlWriter, value, namespaces);
            }
            // Read only after the using block, when the XmlWriter has been disposed and has
            // flushed everything into the StringWriter.
            return writer.ToString();
        }

        public static string ErrorResponse(string name, Exception exception, string request)
        {
            return XmlSerialize(new ErrorResponse
            {
                Name = name,
                Message = exception.Message,
                Exception = exception.GetType().FullName,
                Request = request
            });
        }
        #endregion
    }
}
