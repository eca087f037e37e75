/*
 * Drives the Calendar commands of an authenticated connector end to end on the primary calendar:
 * listing calendars, creating events, paging and time-filtering them, updating and deleting.
 * Requests are XML strings with calendarid beside an event element or query parameters, and
 * answers are parsed into XElement through Host.Call.
 */
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace GoogleConnect.Tests
{
    public class CalendarTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own freshly
        /// authenticated connector.
        /// </summary>
        private readonly GoogleConnector _connector = Host.Connect();

        /// <summary>
        /// fields holds event child elements; the answer is the event that comes back, with its new
        /// id.
        /// </summary>
        private XElement CreateEvent(string fields)
        {
            return _connector.Call("Calendar.CreateEvent", "<request><calendarid>primary</calendarid><event>" + fields + "</event></request>");
        }

        /// <summary>
        /// parameters are written beside calendarid, for example timemin, timemax, maxresults,
        /// pagetoken or showdeleted.
        /// </summary>
        private XElement GetEvents(string parameters)
        {
            return _connector.Call("Calendar.GetEvents", "<request><calendarid>primary</calendarid>" + parameters + "</request>");
        }

        [Fact]
        public void GetCalendarsListsThePrimaryCalendar()
        {
            var calendar = _connector.Call("Calendar.GetCalendars", "").Element("calendar");

            Assert.Equal("primary", (string)calendar.Element("id"));
            Assert.Equal("owner", (string)calendar.Element("accessrole"));
        }

        [Fact]
        public void CreateEventComesBackWithIdTimesAttendeesRemindersAndFutureId()
        {
            // UTC times with a Z suffix are expected back in exactly this text form, and futureid
            // travels with the event.
            var evt = CreateEvent("<start>2026-12-14T09:00:00Z</start><end>2026-12-14T10:00:00Z</end><summary>Review</summary>" +
                "<futureid>F-1</futureid><attendees><attendee><email>ann@example.com</email></attendee></attendees>" +
                "<reminders><reminder><method>popup</method><minutes>15</minutes></reminder></reminders>");

            Assert.False(string.IsNullOrEmpty((string)evt.Element("id")));
            Assert.Equal("2026-12-14T09:00:00Z", (string)evt.Element("start"));
            Assert.Equal("2026-12-14T10:00:00Z", (string)evt.Element("end"));
            Assert.Equal("F-1", (string)evt.Element("futureid"));
            Assert.Equal("ann@example.com", (string)evt.Element("attendees").Element("attendee").Element("email"));
            Assert.Equal("15", (string)evt.Element("reminders").Element("reminder").Element("minutes"));
        }

        [Fact]
        public void GetEventsPagesByMaxResultsAndLeavesOutEventsOutsideTheTimes()
        {
            foreach (var day in new[] { "14", "15", "16", "20" })
                CreateEvent("<summary>" + day + "</summary><start>2026-12-" + day + "T09:00:00Z</start><end>2026-12-" + day + "T10:00:00Z</end>");

            // Each event runs from 09:00 to 10:00. The one on the 14th ends exactly at timemin and
            // the one on the 20th starts exactly at timemax, so both are left out and only the
            // 15th and 16th remain.
            var range = "<timemin>2026-12-14T10:00:00Z</timemin><timemax>2026-12-20T09:00:00Z</timemax>";
            var first = GetEvents(range + "<maxresults>1</maxresults>");
            // The token from the one-event first page is sent without maxresults, so the second
            // page holds the rest, the 16th, and carries no further token.
            var rest = GetEvents(range + "<pagetoken>" + (string)first.Element("nextpagetoken") + "</pagetoken>");

            Assert.Equal(new[] { "15" }, first.Elements("event").Select(e => (string)e.Element("summary")));
            Assert.Equal(new[] { "16" }, rest.Elements("event").Select(e => (string)e.Element("summary")));
            Assert.Null(rest.Element("nextpagetoken"));
        }

        [Fact]
        public void UpdateEventKeepsTheAttendeesAddsTheNewOneAndReplacesTheReminders()
        {
            // All-day dates without a time; the update below sends no start, so this date must
            // survive unchanged.
            var id = (string)CreateEvent("<start>2026-12-14</start><end>2026-12-15</end><attendees><attendee><email>ann@example.com</email></attendee></attendees>" +
                "<reminders><reminder><method>popup</method><minutes>15</minutes></reminder></reminders>").Element("id");

            var evt = _connector.Call("Calendar.UpdateEvent", "<request><calendarid>primary</calendarid><event><id>" + id + "</id>" +
                "<summary>Moved</summary><attendees><attendee><email>bob@example.com</email></attendee></attendees>" +
                "<reminders><reminder><method>email</method><minutes>30</minutes></reminder></reminders></event></request>");

            Assert.Equal("Moved", (string)evt.Element("summary"));
            Assert.Equal("2026-12-14", (string)evt.Element("start"));
            // Attendees are merged, with ann kept and bob added, while the reminder list is
            // replaced, so only the email reminder is left.
            Assert.Equal(new[] { "ann@example.com", "bob@example.com" }, evt.Element("attendees").Elements("attendee").Select(a => (string)a.Element("email")));
            Assert.Equal(new[] { "email" }, evt.Element("reminders").Elements("reminder").Select(r => (string)r.Element("method")));
        }

        [Fact]
        public void DeletedEventLeavesTheListAndIsBackCancelledWithShowDeleted()
        {
            var id = (string)CreateEvent("<start>2026-12-14</start><end>2026-12-15</end>").Element("id");

            // DeleteEvent answers with an empty string, which is not XML, so the answer is
            // compared raw rather than parsed through Call.
            Assert.Equal("", _connector.InvokeGoogle("Calendar.DeleteEvent", "<request><calendarid>primary</calendarid><event><id>" + id + "</id></event></request>"));
            Assert.Empty(GetEvents("").Elements("event"));
            // With showdeleted the removed event is listed again, now with status cancelled.
            var deleted = GetEvents("<showdeleted>true</showdeleted>").Element("event");
            Assert.Equal(id, (string)deleted.Element("id"));
            Assert.Equal("cancelled", (string)deleted.Element("status"));
        }
    }
}
