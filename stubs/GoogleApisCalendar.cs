// Stand-in for Google.Apis.Calendar.v3 (not served by NuGet here): the members GoogleConnect calls, on an
// in-process store that starts as a new account does, with the one calendar "primary".
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Apis.Authentication;
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Requests;
using static Google.Apis.Requests.RequestUtil;

namespace Google.Apis.Calendar.v3.Data
{
    public class CalendarList
    {
        public string NextPageToken { get; set; }
        public IList<CalendarListEntry> Items { get; set; }
    }

    public class CalendarListEntry
    {
        public string Id { get; set; }
        public string Summary { get; set; }
        public string TimeZone { get; set; }
        public string AccessRole { get; set; }
        public bool? Hidden { get; set; }
    }

    public class Events
    {
        public string Summary { get; set; }
        public string Description { get; set; }
        public string Updated { get; set; }
        public string TimeZone { get; set; }
        public string AccessRole { get; set; }
        public IList<EventReminder> DefaultReminders { get; set; }
        public string NextPageToken { get; set; }
        public IList<Event> Items { get; set; }
    }

    public class Event
    {
        public string Id { get; set; }
        public string Status { get; set; }
        public EventDateTime Start { get; set; }
        public EventDateTime End { get; set; }
        public string Summary { get; set; }
        public string Description { get; set; }
        public string Location { get; set; }
        public ExtendedPropertiesData ExtendedProperties { get; set; }
        public string Updated { get; set; }
        public string Created { get; set; }
        public IList<EventAttendee> Attendees { get; set; }
        public RemindersData Reminders { get; set; }

        public class ExtendedPropertiesData
        {
            public PrivateData Private { get; set; }

            public class PrivateData : Dictionary<string, string>
            {
            }
        }

        public class RemindersData
        {
            public bool? UseDefault { get; set; }
            public IList<EventReminder> Overrides { get; set; }
        }
    }

    public class EventDateTime
    {
        public string Date { get; set; }
        public string DateTime { get; set; }
        public string TimeZone { get; set; }
    }

    public class EventAttendee
    {
        public string Email { get; set; }
        public string DisplayName { get; set; }
        public bool? Organizer { get; set; }
        public bool? Optional { get; set; }
        public string ResponseStatus { get; set; }
    }

    public class EventReminder
    {
        public string Method { get; set; }
        public long? Minutes { get; set; }
    }
}

namespace Google.Apis.Calendar.v3
{
    public class CalendarService
    {
        internal readonly IAuthenticator Authenticator;
        internal readonly List<CalendarListEntry> Calendars = new List<CalendarListEntry>();
        private readonly Dictionary<string, List<Event>> _events = new Dictionary<string, List<Event>>();

        public CalendarService(IAuthenticator authenticator)
        {
            Authenticator = authenticator;
            // The one calendar is listed under Id "primary" with no Summary or TimeZone, so event
            // lists from it carry null for both unless a time zone is asked for. The real service
            // lists that calendar under the account's address, with its name and zone, and takes
            // "primary" only as an alias.
            Calendars.Add(new CalendarListEntry { Id = "primary", AccessRole = "owner" });
            _events.Add("primary", new List<Event>());
            CalendarList = new CalendarListResource(this);
            Events = new EventsResource(this);
        }

        public CalendarListResource CalendarList { get; private set; }
        public EventsResource Events { get; private set; }

        internal CalendarListEntry Calendar(string calendarId)
        {
            return Find(Calendars, c => c.Id == calendarId, "calendar", calendarId);
        }

        internal List<Event> EventsOf(string calendarId)
        {
            return _events[Calendar(calendarId).Id];
        }

        internal Event FindEvent(string calendarId, string eventId)
        {
            return Find(EventsOf(calendarId), e => e.Id == eventId, "event", eventId);
        }
    }

    public class CalendarListResource
    {
        private readonly CalendarService _service;

        internal CalendarListResource(CalendarService service)
        {
            _service = service;
        }

        public enum MinAccessRole
        {
            FreeBusyReader,
            Reader,
            Writer,
            Owner
        }

        public ListRequest List()
        {
            return new ListRequest(_service);
        }

        public class ListRequest : ClientServiceRequest<CalendarList>
        {
            private readonly CalendarService _service;

            internal ListRequest(CalendarService service)
                : base(service.Authenticator)
            {
                _service = service;
            }

            public long? MaxResults { get; set; }
            public string PageToken { get; set; }
            public MinAccessRole? MinAccessRole { get; set; }
            public bool? ShowHidden { get; set; }

            protected override CalendarList Execute()
            {
                var calendars = _service.Calendars.Where(c =>
                    (ShowHidden == true || c.Hidden != true) &&
                    (MinAccessRole == null || (CalendarListResource.MinAccessRole)Enum.Parse(typeof(CalendarListResource.MinAccessRole), c.AccessRole, true) >= MinAccessRole));
                string next;
                var items = Page(calendars, MaxResults, PageToken, out next);
                return new CalendarList { Items = items, NextPageToken = next };
            }
        }
    }

    public class EventsResource
    {
        private readonly CalendarService _service;

        internal EventsResource(CalendarService service)
        {
            _service = service;
        }

        public ListRequest List(string calendarId)
        {
            return new ListRequest(_service, calendarId);
        }

        public GetRequest Get(string calendarId, string eventId)
        {
            return new GetRequest(_service, calendarId, eventId);
        }

        public InsertRequest Insert(Event body, string calendarId)
        {
            return new InsertRequest(_service, body, calendarId);
        }

        public UpdateRequest Update(Event body, string calendarId, string eventId)
        {
            return new UpdateRequest(_service, body, calendarId, eventId);
        }

        public DeleteRequest Delete(string calendarId, string eventId)
        {
            return new DeleteRequest(_service, calendarId, eventId);
        }

        public class ListRequest : ClientServiceRequest<Events>
        {
            private readonly CalendarService _service;
            private readonly string _calendarId;

            internal ListRequest(CalendarService service, string calendarId)
                : base(service.Authenticator)
            {
                _service = service;
                _calendarId = calendarId;
            }

            public long? MaxResults { get; set; }
            public string PageToken { get; set; }
            public string TimeMax { get; set; }
            public string TimeMin { get; set; }
            public string TimeZone { get; set; }
            public string UpdatedMin { get; set; }
            public bool? ShowDeleted { get; set; }

            protected override Events Execute()
            {
                var calendar = _service.Calendar(_calendarId);
                var events = _service.EventsOf(_calendarId).Where(e =>
                    (ShowDeleted == true || e.Status != "cancelled") &&
                    (string.IsNullOrEmpty(TimeMin) || Time(When(e.End)) > Time(TimeMin)) &&
                    (string.IsNullOrEmpty(TimeMax) || Time(When(e.Start)) < Time(TimeMax)) &&
                    (string.IsNullOrEmpty(UpdatedMin) || Time(e.Updated) >= Time(UpdatedMin)));
                string next;
                var items = Page(events, MaxResults, PageToken, out next);
                return new Events
                {
                    Summary = calendar.Summary,
                    TimeZone = TimeZone ?? calendar.TimeZone,
                    AccessRole = calendar.AccessRole,
                    Items = items,
                    NextPageToken = next
                };
            }

            private static string When(EventDateTime time)
            {
                return time == null ? null : time.DateTime ?? time.Date;
            }
        }

        public class GetRequest : ClientServiceRequest<Event>
        {
            private readonly CalendarService _service;
            private readonly string _calendarId;
            private readonly string _eventId;

            internal GetRequest(CalendarService service, string calendarId, string eventId)
                : base(service.Authenticator)
            {
                _service = service;
                _calendarId = calendarId;
                _eventId = eventId;
            }

            protected override Event Execute()
            {
                return _service.FindEvent(_calendarId, _eventId);
            }
        }

        public class InsertRequest : ClientServiceRequest<Event>
        {
            private readonly CalendarService _service;
            private readonly Event _body;
            private readonly string _calendarId;

            internal InsertRequest(CalendarService service, Event body, string calendarId)
                : base(service.Authenticator)
            {
                _service = service;
                _body = body;
                _calendarId = calendarId;
            }

            public bool? SendNotifications { get; set; }

            /// <summary>
            /// The real service leaves the passed body untouched and returns a new object. This
            /// stub instead writes Id, Created, Updated and Status into the caller's Event, stores
            /// that same object and returns it, so later changes to it alter the store. No
            /// notifications are sent.
            /// </summary>
            protected override Event Execute()
            {
                var events = _service.EventsOf(_calendarId);
                _body.Id = Guid.NewGuid().ToString("N");
                _body.Created = _body.Updated = Now();
                if (string.IsNullOrEmpty(_body.Status))
                    _body.Status = "confirmed";
                events.Add(_body);
                return _body;
            }
        }

        public class UpdateRequest : ClientServiceRequest<Event>
        {
            private readonly CalendarService _service;
            private readonly Event _body;
            private readonly string _calendarId;
            private readonly string _eventId;

            internal UpdateRequest(CalendarService service, Event body, string calendarId, string eventId)
                : base(service.Authenticator)
            {
                _service = service;
                _body = body;
                _calendarId = calendarId;
                _eventId = eventId;
            }

            public bool? SendNotifications { get; set; }
            public bool? AlwaysIncludeEmail { get; set; }

            /// <summary>
            /// As with Insert, the caller's body itself replaces the stored event and is returned,
            /// not a separate copy as the real service returns. No notifications are sent here
            /// either.
            /// </summary>
            protected override Event Execute()
            {
                var events = _service.EventsOf(_calendarId);
                var stored = _service.FindEvent(_calendarId, _eventId);
                _body.Id = stored.Id;
                _body.Created = stored.Created;
                _body.Updated = Now();
                events[events.IndexOf(stored)] = _body;
                return _body;
            }
        }

        public class DeleteRequest : ClientServiceRequest<string>
        {
            private readonly CalendarService _service;
            private readonly string _calendarId;
            private readonly string _eventId;

            internal DeleteRequest(CalendarService service, string calendarId, string eventId)
                : base(service.Authenticator)
            {
                _service = service;
                _calendarId = calendarId;
                _eventId = eventId;
            }

            public bool? SendNotifications { get; set; }

            protected override string Execute()
            {
                var evt = _service.FindEvent(_calendarId, _eventId);
                evt.Status = "cancelled";
                evt.Updated = Now();
                return "";
            }
        }
    }
}
