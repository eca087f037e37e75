using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Google.Apis.Calendar.v3.Data;

namespace GoogleConnect.Calendar.Data
{
    /// <summary>
    /// The calendar list mapping.
    /// </summary>
    [XmlRoot("calendars")]
    public class CalendarListMapping
    {
        /// <summary>
        /// Gets or sets the next page token.
        /// </summary>
        [XmlElement("nextpagetoken")]
        public String NextPageToken { get; set; }

        /// <summary>
        /// Gets or sets the cals.
        /// </summary>
        [XmlElement("calendar")]
        public List<CalendarMapping> Cals { get; set; }

        /// <summary>
        /// The map.
        /// </summary>
        /// <param name="calendarlist">The calendarlist.</param>
        /// <returns>
        /// </returns>
        public static CalendarListMapping Map(CalendarList calendarlist)
        {
            var calendarListMapping = new CalendarListMapping();
            calendarListMapping.NextPageToken = calendarlist.NextPageToken;
            // Items must be non-null. Entries are appended in page order to the list the
            // constructor created.
            foreach (var calendar in calendarlist.Items)
                calendarListMapping.Cals.Add(CalendarMapping.Map(calendar));
            return calendarListMapping;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarListMapping"/> class.
        /// </summary>
        public CalendarListMapping()
        {
            // The list is created here so that Map and the XML serializer can append to it without
            // a null check.
            Cals = new List<CalendarMapping>();
        }
    }

    /// <summary>
    /// The calendar mapping.
    /// </summary>
    [XmlRoot("calendar")]
    public class CalendarMapping
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [XmlElement("id")]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the summary.
        /// </summary>
        [XmlElement("summary")]
        public string Summary { get; set; }

        /// <summary>
        /// Gets or sets the timezone.
        /// </summary>
        [XmlElement("timezone")]
        public string Timezone { get; set; }

        /// <summary>
        /// Gets or sets the access role.
        /// </summary>
        [XmlElement("accessrole")]
        public string AccessRole { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="CalendarMapping"/> is hidden.
        /// </summary>
        [XmlElement("hidden")]
        public bool Hidden { get; set; }

        /// <summary>
        /// The map.
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <returns>
        /// </returns>
        public static CalendarMapping Map(CalendarListEntry entry)
        {
            // Only these five fields are copied from the entry.
            var calendarMapping = new CalendarMapping();
            calendarMapping.Id = entry.Id;
            calendarMapping.Summary = entry.Summary;
            calendarMapping.Timezone = entry.TimeZone;
            calendarMapping.AccessRole = entry.AccessRole;
            // An unset Hidden leaves the property false, because the XML field is a plain bool and
            // cannot be absent.
            if (entry.Hidden.HasValue)
                calendarMapping.Hidden = entry.Hidden.Value;
            return calendarMapping;
        }

    }
}
