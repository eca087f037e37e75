/*
 * Holds the optional parameters of a calendar call, read from XML, and copies them onto Google
 * Calendar API request objects. Each Fill overload copies only the fields that its request type
 * accepts. Nullable fields pass null through, so anything missing from the XML stays unset on the
 * request.
 */
namespace GoogleConnect.Calendar.Data
{
    using System;
    using System.Xml.Serialization;
    using Google.Apis.Calendar.v3;
    using Google.Apis.Calendar.v3.Data;

    [XmlRoot("request")]
    public class CalendarRequest
    {
        [XmlElement("maxresults")]
        public long? MaxResults
        {
            get;
            set;
        }

        [XmlElement("minaccessrole")]
        public string MinAccessRole
        {
            get;
            set;
        }

        [XmlElement("pagetoken")]
        public string PageToken
        {
            get;
            set;
        }

        [XmlElement("showhidden")]
        public bool? ShowHidden
        {
            get;
            set;
        }

        [XmlElement("showdeleted")]
        public bool? ShowDeleted
        {
            get;
            set;
        }

        [XmlElement("calendarid")]
        public string CalendarId
        {
            get;
            set;
        }

        [XmlElement("timemax")]
        public string TimeMax
        {
            get;
            set;
        }

        [XmlElement("timemin")]
        public string TimeMin
        {
            get;
            set;
        }

        [XmlElement("timezone")]
        public string Timezone
        {
            get;
            set;
        }

        [XmlElement("updatedmin")]
        public string UpdatedMin
        {
            get;
            set;
        }

        [XmlElement("sendnotifications")]
        public bool? SendNotifications
        {
            get;
            set;
        }

        [XmlElement("alwaysincludeemail")]
        public bool? AlwaysIncludeEmail
        {
            get;
            set;
        }

        [XmlElement("event")]
        public EventMapping Event
        {
            get;
            set;
        }

        #region Methods
        /// <summary>
        /// MinAccessRole arrives as text and is converted by MapMinAccessRole, so an unrecognised
        /// value gives no role filter rather than an error.
        /// </summary>
        public void Fill(ref CalendarListResource.ListRequest request)
        {
            request.MaxResults = MaxResults;
            request.PageToken = PageToken;
            request.MinAccessRole = MapMinAccessRole(MinAccessRole);
            request.ShowHidden = ShowHidden;
        }

        /// <summary>
        /// The time bounds and UpdatedMin are passed on exactly as the strings given in the XML,
        /// with no parsing here.
        /// </summary>
        public void Fill(ref EventsResource.ListRequest request)
        {
            request.MaxResults = MaxResults;
            request.PageToken = PageToken;
            request.TimeMax = TimeMax;
            request.TimeMin = TimeMin;
            request.TimeZone = Timezone;
            request.UpdatedMin = UpdatedMin;
            request.ShowDeleted = ShowDeleted;
        }

        public void Fill(ref EventsResource.InsertRequest request)
        {
            request.SendNotifications = SendNotifications;
        }

        /// <summary>
        /// Update is the only overload that also sets AlwaysIncludeEmail; insert and delete take
        /// only SendNotifications.
        /// </summary>
        public void Fill(ref EventsResource.UpdateRequest request)
        {
            request.SendNotifications = SendNotifications;
            request.AlwaysIncludeEmail = AlwaysIncludeEmail;
        }

        public void Fill(ref EventsResource.DeleteRequest request)
        {
            request.SendNotifications = SendNotifications;
        }

        /// <summary>
        /// The name is parsed ignoring case, so any casing of a member name gives the same role,
        /// and a null, empty or unmatched name returns null. Enum.TryParse also accepts numeric
        /// text and casts it to the enum even when no member has that value.
        /// </summary>
        private CalendarListResource.MinAccessRole? MapMinAccessRole(string minAccessRole)
        {
            CalendarListResource.MinAccessRole role;

            if (Enum.TryParse(minAccessRole, true, out role))
            {
                return role;
            }
            return null;
        }
        #endregion
    }
}
