/*
 * Carries out calendar operations on XML requests: each public method deserializes a
 * CalendarRequest, builds the matching Calendar API request, lets the request data fill in the
 * request's parameters, runs it with Fetch and serializes the mapped result back to XML. Init must
 * run first, because it creates the CalendarService from the authenticator that
 * AuthenticationManager supplies; until then _service is null and the methods fail.
 */
namespace GoogleConnect.Calendar
{
    using Google.Apis.Calendar.v3;
    using Google.Apis.Calendar.v3.Data;
    using Helper;
    using Authentication;
    using Data;

    public class CalendarDelegator : GoogleDelegatorBase
    {
        #region Fields
        private CalendarService _service;
        #endregion

        #region Methods
        public string GetCalendars(string request)
        {
            var calendarListRequest = _service.CalendarList.List();
            // An empty or whitespace request lists the calendars with no extra parameters; any
            // other request must be valid CalendarRequest XML.
            if (!string.IsNullOrWhiteSpace(request))
            {
                var requestData = XmlUtil.XmlDeserialize<CalendarRequest>(request);
                requestData.Fill(ref calendarListRequest);
            }
            var calendars = CalendarListMapping.Map(calendarListRequest.Fetch());

            return XmlUtil.XmlSerialize(calendars);
        }

        public string GetEvents(string request)
        {
            // Unlike GetCalendars, a request is required here, since its CalendarId picks the
            // calendar whose events are listed.
            var requestData = XmlUtil.XmlDeserialize<CalendarRequest>(request);
            var eventsRequest = _service.Events.List(requestData.CalendarId);
            requestData.Fill(ref eventsRequest);
            var events = EventsMapping.Map(eventsRequest.Fetch());

            return XmlUtil.XmlSerialize(events);
        }

        public string CreateEvent(string request)
        {
            var requestData = XmlUtil.XmlDeserialize<CalendarRequest>(request);
            // The new event starts empty and gets only what the request's Event fills in.
            var evt = new Event();
            requestData.Event.Fill(ref evt);
            var eventRequest = _service.Events.Insert(evt, requestData.CalendarId);
            requestData.Fill(ref eventRequest);

            var result = EventMapping.Map(eventRequest.Fetch());
            return XmlUtil.XmlSerialize(result);
        }

        public string UpdateEvent(string request)
        {
            var requestData = XmlUtil.XmlDeserialize<CalendarRequest>(request);
            // The stored event is fetched first and changed in place, so the update starts from
            // the current event rather than an empty one; this costs one extra call per update.
            var evt = _service.Events.Get(requestData.CalendarId, requestData.Event.Id).Fetch();
            requestData.Event.Fill(ref evt);
            var eventRequest = _service.Events.Update(evt, requestData.CalendarId, requestData.Event.Id);
            requestData.Fill(ref eventRequest);

            var result = EventMapping.Map(eventRequest.Fetch());
            return XmlUtil.XmlSerialize(result);
        }

        public string DeleteEvent(string request)
        {
            var requestData = XmlUtil.XmlDeserialize<CalendarRequest>(request);
            var eventRequest = _service.Events.Delete(requestData.CalendarId, requestData.Event.Id);
            requestData.Fill(ref eventRequest);

            // Returns the Delete request's Fetch result as it is, with no mapping or XML
            // serialization.
            return eventRequest.Fetch();
        }
        #endregion

        #region GoogleDelegator
        protected override bool Init(AuthenticationManager authMgr)
        {
            _service = new CalendarService(authMgr.CreateOauth2Authenticator());
            return _service != null;
        }
        #endregion
    }
}
