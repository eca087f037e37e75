/*
 * Copies one calendar attendee between the Google API EventAttendee type and an XML-serializable
 * form with lowercase element names. Map reads an API attendee into a new mapping, and Fill writes
 * the mapping's values back onto an existing API attendee.
 */
namespace GoogleConnect.Calendar.Data
{
    using System.Xml.Serialization;
    using Google.Apis.Calendar.v3.Data;

    public class AttendeeMapping
    {
        #region Members
        [XmlElement("email")]
        public string Email
        {
            get;
            set;
        }

        [XmlElement("displayname")]
        public string DisplayName
        {
            get;
            set;
        }

        [XmlElement("organizer")]
        public bool Organizer
        {
            get;
            set;
        }

        [XmlElement("optional")]
        public bool Optional
        {
            get;
            set;
        }

        [XmlElement("responsestatus")]
        public string ResponseStatus
        {
            get;
            set;
        }

        #endregion

        #region Methods
        /// <summary>
        /// A null Organizer or Optional on the API attendee leaves the bool at false, so an absent
        /// flag and a false flag look the same after mapping.
        /// </summary>
        public static AttendeeMapping Map(EventAttendee attendee)
        {
            var result = new AttendeeMapping();
            result.Email = attendee.Email;
            result.DisplayName = attendee.DisplayName;
            if (attendee.Organizer.HasValue)
            {
                result.Organizer = attendee.Organizer.Value;
            }
            if (attendee.Optional.HasValue)
            {
                result.Optional = attendee.Optional.Value;
            }
            result.ResponseStatus = attendee.ResponseStatus;
            return result;
        }

        /// <summary>
        /// Organizer and Optional are always written as concrete values, so a mapping built without
        /// them sets both to false instead of leaving them unset.
        /// </summary>
        public void Fill(ref EventAttendee attendee)
        {
            attendee.Email = Email;
            attendee.DisplayName = DisplayName;
            attendee.Organizer = Organizer;
            attendee.Optional = Optional;
            attendee.ResponseStatus = ResponseStatus;
        }

        #endregion
    }
}
