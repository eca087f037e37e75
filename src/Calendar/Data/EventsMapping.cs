/*
 * Converts one page of a Google Calendar event listing into an XML-serializable form. It carries
 * the calendar-level details, the default reminders, the next page token, and each event mapped
 * through EventMapping. It only reads from the API type and has no reverse Fill.
 */
namespace GoogleConnect.Calendar.Data
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using Google.Apis.Calendar.v3.Data;

    [XmlRoot("events")]
    public class EventsMapping
    {
        [XmlElement("summary")]
        public string Summary
        {
            get;
            set;
        }

        [XmlElement("description")]
        public string Description
        {
            get;
            set;
        }

        [XmlElement("updated")]
        public string Updated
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

        [XmlElement("accessrole")]
        public string AccessRole
        {
            get;
            set;
        }

        [XmlElement("defaultreminders")]
        public RemindersMapping DefaultReminders
        {
            get;
            set;
        }

        [XmlElement("nextpagetoken")]
        public string NextPageToken
        {
            get;
            set;
        }

        /// <summary>
        /// Items serialize as repeated event elements directly under the events root, without a
        /// wrapper element.
        /// </summary>
        [XmlElement("event")]
        public List<EventMapping> Evts
        {
            get;
            set;
        }

        #region Methods
        /// <summary>
        /// DefaultReminders and Evts are null, not empty, when the API gives none, so the XML then
        /// has no such elements. An empty API list still produces an empty DefaultReminders wrapper
        /// or an empty Evts list.
        /// </summary>
        public static EventsMapping Map(Events events)
        {
            var result = new EventsMapping();
            result.Summary = events.Summary;
            result.Description = events.Description;
            result.Updated = events.Updated;
            result.Timezone = events.TimeZone;
            result.AccessRole = events.AccessRole;
            if (events.DefaultReminders != null)
            {
                result.DefaultReminders = new RemindersMapping();
                foreach (var reminder in events.DefaultReminders)
                {
                    result.DefaultReminders.Reminders.Add(ReminderMapping.Map(reminder));
                }
            }
            // This value, given back as PageToken in a CalendarRequest, asks for the following
            // page.
            result.NextPageToken = events.NextPageToken;
            // Events
            if (events.Items != null)
            {
                result.Evts = new List<EventMapping>();
                foreach (var item in events.Items)
                {
                    result.Evts.Add(EventMapping.Map(item));
                }
            }
            return result;
        }
        #endregion
    }
}
