/*
 * Wraps a list of attendees so that each one serializes as a repeated attendee element under an
 * attendees root.
 */
namespace GoogleConnect.Calendar.Data
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using Google.Apis.Calendar.v3.Data;

    [XmlRoot("attendees")]
    public class AttendeesMapping
    {
        [XmlElement("attendee")]
        public List<AttendeeMapping> Attendees
        {
            get;
            set;
        }

        #region Methods
        /// <summary>
        /// Starting with an empty list lets mapping code add entries without a null check.
        /// </summary>
        public AttendeesMapping()
        {
            Attendees = new List<AttendeeMapping>();
        }
        #endregion
    }
}
