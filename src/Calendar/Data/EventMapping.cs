/*
 * Converts Google Calendar events to and from an XML-serializable form. Map builds a full snapshot
 * of an API Event, and nested attendees and reminder overrides go through AttendeeMapping and
 * ReminderMapping. Fill works the other way, as a patch onto an existing Event: blank text fields
 * leave the target untouched, attendees are merged by email, and reminder overrides are replaced
 * as a whole. FutureId travels in the event's private extended properties under the key
 * "FutureId".
 */
namespace GoogleConnect.Calendar.Data
{
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using System;
    using Google.Apis.Calendar.v3.Data;

    [XmlRoot("event")]
    public class EventMapping
    {
        [XmlElement("id")]
        public string Id
        {
            get;
            set;
        }

        [XmlElement("status")]
        public string Status
        {
            get;
            set;
        }

        /// <summary>
        /// Holds either an all-day date or a date-time, and Fill tells the two apart by whether the
        /// text contains a "T".
        /// </summary>
        [XmlElement("start")]
        public string Start
        {
            get;
            set;
        }

        [XmlElement("starttimezone")]
        public string StartTimezone
        {
            get;
            set;
        }

        [XmlElement("end")]
        public string End
        {
            get;
            set;
        }

        [XmlElement("endtimezone")]
        public string EndTimezone
        {
            get;
            set;
        }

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

        [XmlElement("location")]
        public string Location
        {
            get;
            set;
        }

        /* Extended properties of the event. */
        [XmlElement("futureid")]
        public string FutureId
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

        [XmlElement("created")]
        public string Created
        {
            get;
            set;
        }

        /// <summary>
        /// A null value leaves the event's attendees untouched in Fill. A non-null but empty
        /// wrapper gives an event that has no attendee list an empty list, and changes nothing on
        /// an event that already has one.
        /// </summary>
        [XmlElement("attendees")]
        public AttendeesMapping Attendees
        {
            get;
            set;
        }

        /* A flag indicating whether the default reminders of the calendar apply to the event. */
        [XmlElement("usedefaultreminders")]
        public bool UseDefaultReminders
        {
            get;
            set;
        }

        /* If the event doesn't use the default reminders, this lists the reminders specific to the event. */
        [XmlElement("reminders")]
        public RemindersMapping Reminders
        {
            get;
            set;
        }

        #region Methods
        /// <summary>
        /// Scalars are copied as they are. Attendees and Reminders stay null when the API event has
        /// no attendees or no overrides, so those elements are left out of the XML.
        /// </summary>
        public static EventMapping Map(Event evt)
        {
            var result = new EventMapping();
            result.Id = evt.Id;
            result.Status = evt.Status;
            if (evt.Start != null)
            {
                if (evt.Start.Date != null)
                {
                    result.Start = evt.Start.Date;
                }
                // When the API value carries both Date and DateTime, DateTime is checked second
                // and wins.
                if (evt.Start.DateTime != null)
                {
                    result.Start = evt.Start.DateTime;
                }
                result.StartTimezone = evt.Start.TimeZone;
            }
            if (evt.End != null)
            {
                if (evt.End.Date != null)
                {
                    result.End = evt.End.Date;
                }
                if (evt.End.DateTime != null)
                {
                    result.End = evt.End.DateTime;
                }
                result.EndTimezone = evt.End.TimeZone;
            }
            result.Summary = evt.Summary;
            result.Description = evt.Description;
            result.Location = evt.Location;
            // Only the private extended properties are read, and a missing key leaves FutureId
            // null.
            if (evt.ExtendedProperties != null && evt.ExtendedProperties.Private != null)
            {
                if (evt.ExtendedProperties.Private.ContainsKey("FutureId"))
                {
                    result.FutureId = evt.ExtendedProperties.Private["FutureId"];
                }
            }
            result.Updated = evt.Updated;
            result.Created = evt.Created;
            if (evt.Attendees != null)
            {
                result.Attendees = new AttendeesMapping();
                foreach (var attendee in evt.Attendees)
                {
                    result.Attendees.Attendees.Add(AttendeeMapping.Map(attendee));
                }
            }

            if (evt.Reminders != null)
            {
                // A null UseDefault leaves the flag at false.
                if (evt.Reminders.UseDefault.HasValue)
                {
                    result.UseDefaultReminders = evt.Reminders.UseDefault.Value;
                }
                if (evt.Reminders.Overrides != null)
                {
                    result.Reminders = new RemindersMapping();
                    foreach (var reminder in evt.Reminders.Overrides)
                    {
                        result.Reminders.Reminders.Add(ReminderMapping.Map(reminder));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Id, Updated and Created are never written here, so the target event keeps its own
        /// identity and timestamps.
        /// </summary>
        public void Fill(ref Event evt)
        {
            if (!string.IsNullOrWhiteSpace(Status))
            {
                evt.Status = Status;
            }
            if (!string.IsNullOrWhiteSpace(Start))
            {
                if (evt.Start == null)
                {
                    evt.Start = new EventDateTime();
                }
                // For example, text shaped like yyyy-MM-dd goes to Date and text shaped like
                // yyyy-MM-ddTHH:mm:ss goes to DateTime. The other field is set to null so the pair
                // never holds both after this step.
                if (Start.Contains("T"))
                {
                    evt.Start.DateTime = Start;
                    evt.Start.Date = null;
                }
                else
                {
                    evt.Start.Date = Start;
                    evt.Start.DateTime = null;
                }
                // A blank timezone keeps whatever zone the event already had.
                if (!string.IsNullOrWhiteSpace(StartTimezone))
                {
                    evt.Start.TimeZone = StartTimezone;
                }
            }
            if (!string.IsNullOrWhiteSpace(End))
            {
                if (evt.End == null)
                {
                    evt.End = new EventDateTime();
                }
                // The end value uses the same "T" rule as the start.
                if (End.Contains("T"))
                {
                    evt.End.DateTime = End;
                    evt.End.Date = null;
                }
                else
                {
                    evt.End.Date = End;
                    evt.End.DateTime = null;
                }
                if (!string.IsNullOrWhiteSpace(EndTimezone))
                {
                    evt.End.TimeZone = EndTimezone;
                }
            }
            if (!string.IsNullOrWhiteSpace(Summary))
            {
                evt.Summary = Summary;
            }
            if (!string.IsNullOrWhiteSpace(Description))
            {
                evt.Description = Description;
            }
            if (!string.IsNullOrWhiteSpace(Location))
            {
                evt.Location = Location;
            }
            // The extended properties and the private dictionary are created on demand, so the key
            // can be set on events that had neither; other private keys are kept.
            if (!string.IsNullOrWhiteSpace(FutureId))
            {
                if (evt.ExtendedProperties == null)
                {
                    evt.ExtendedProperties = new Event.ExtendedPropertiesData();
                }
                if (evt.ExtendedProperties.Private == null)
                {
                    evt.ExtendedProperties.Private = new Event.ExtendedPropertiesData.PrivateData();
                }
                evt.ExtendedProperties.Private["FutureId"] = FutureId;
            }

            if (Attendees != null)
            {
                // When the event has no list yet, every mapped attendee is created new, with no
                // matching by email.
                if (evt.Attendees == null)
                {
                    evt.Attendees = new List<EventAttendee>();
                    foreach (var attendee in Attendees.Attendees)
                    {
                        var evtAttendee = new EventAttendee();
                        attendee.Fill(ref evtAttendee);
                        evt.Attendees.Add(evtAttendee);
                    }
                }
                else
                {
                    // New attendees are gathered here and added after the loop, so matching only
                    // compares against attendees present before this call. Two incoming entries
                    // with the same unknown email are therefore both added.
                    var attendeesToAdd = new List<EventAttendee>();
                    foreach (var attendee in Attendees.Attendees)
                    {
                        var found = false;
                        foreach (var evtAttendee in evt.Attendees)
                        {
                            // A foreach variable cannot be passed by ref, so the match is copied
                            // into this local first; Fill then changes that same EventAttendee
                            // object in the list.
                            EventAttendee evtAttendeeRef = null;
                            // string.Compare is case-sensitive here, so addresses that differ only
                            // in letter case count as different attendees. The first existing
                            // match is updated and the search stops. Existing attendees missing
                            // from the mapping are kept.
                            if (string.Compare(attendee.Email, evtAttendee.Email) == 0)
                            {
                                evtAttendeeRef = evtAttendee;
                                attendee.Fill(ref evtAttendeeRef);
                                found = true;
                                break;
                            }
                            
                        }
                        if (!found)
                        {
                            var evtAttendeeNew = new EventAttendee();
                            attendee.Fill(ref evtAttendeeNew);
                            attendeesToAdd.Add(evtAttendeeNew);
                        }
                    }

                    foreach (var evtAttendee in attendeesToAdd)
                    {
                        evt.Attendees.Add(evtAttendee);
                    }
                }
            }

            // Reminders are always written: UseDefault is set even when the mapping left it at its
            // default of false.
            if (evt.Reminders == null)
            {
                evt.Reminders = new Event.RemindersData();
                
            }
            evt.Reminders.UseDefault = UseDefaultReminders;
            if (Reminders != null)
            {
                if (evt.Reminders.Overrides == null)
                {
                    evt.Reminders.Overrides = new List<EventReminder>();
                }
                // Clearing before adding makes the mapped reminders replace the event's overrides
                // rather than add to them; a null Reminders keeps the existing overrides.
                evt.Reminders.Overrides.Clear();

                foreach (var reminder in Reminders.Reminders)
                {
                    var evtReminder = new EventReminder();
                    reminder.Fill(ref evtReminder);
                    evt.Reminders.Overrides.Add(evtReminder);
                }

            }
        }
        #endregion
    }
}
