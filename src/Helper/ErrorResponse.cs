/*
 * Describes an error as XML. The method name becomes an attribute, while the received request, a
 * message and exception text become elements.
 */
using System;

using System.Xml.Serialization;

namespace GoogleConnect.Helper
{
    [XmlRoot("error")]
    public class ErrorResponse
    {

        [XmlAttribute("method")]
        public String Name { get; set; }

        /// <summary>
        /// Not serialized itself. Reading returns null when no RawRequest exists, and writing
        /// creates the RawString on first use before storing the value.
        /// </summary>
        [XmlIgnore()]
        public String Request
        {
            get
            {
                if (RawRequest == null)
                {
                    return null;
                }

                return RawRequest.Value;
            }
            set
            {
                if (RawRequest == null)
                {
                    RawRequest = new RawString();
                }

                RawRequest.Value = value;
            }
        }

        [XmlElement("received")]
        public RawString RawRequest;

        [XmlElement("message")]
        public String Message { get; set; }

        [XmlElement("exception")]
        public string Exception { get; set; }

    }
}
