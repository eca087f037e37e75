/*
 * Drives the Tasks commands of an authenticated connector on the @default list: listing task
 * lists, creating tasks, paging them, updating a single field and deleting. Requests name the list
 * in tasklist and carry task fields inside task, and most answers are parsed with Host.Call.
 */
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace GoogleConnect.Tests
{
    public class TasksTests
    {
        private readonly GoogleConnector _connector = Host.Connect();

        private XElement CreateTask(string fields)
        {
            // fields holds task child elements; the answer is the created task with its new id.
            return _connector.Call("Tasks.CreateTask", "<request><tasklist>@default</tasklist><task>" + fields + "</task></request>");
        }

        [Fact]
        public void GetTaskListsListsTheDefaultList()
        {
            var list = _connector.Call("Tasks.GetTaskLists", "").Element("tasklist");

            Assert.Equal("@default", (string)list.Element("id"));
            Assert.Equal("My Tasks", (string)list.Element("title"));
        }

        [Fact]
        public void CreateTaskComesBackWithIdAndFields()
        {
            var task = CreateTask("<title>Buy milk</title><notes>2 litres</notes><due>2026-12-20T00:00:00Z</due>");

            Assert.False(string.IsNullOrEmpty((string)task.Element("id")));
            Assert.Equal("Buy milk", (string)task.Element("title"));
            Assert.Equal("2 litres", (string)task.Element("notes"));
            Assert.Equal("2026-12-20T00:00:00Z", (string)task.Element("due"));
        }

        [Fact]
        public void GetTasksPagesByMaxResults()
        {
            foreach (var title in new[] { "a", "b", "c" })
                CreateTask("<title>" + title + "</title>");

            // With the three tasks made here, maxresults 2 gives two tasks and a token; the same
            // size with that token gives the last task and no token.
            var first = _connector.Call("Tasks.GetTasks", "<request><tasklist>@default</tasklist><maxresults>2</maxresults></request>");
            var token = (string)first.Element("nextpagetoken");
            var second = _connector.Call("Tasks.GetTasks", "<request><tasklist>@default</tasklist><maxresults>2</maxresults><pagetoken>" + token + "</pagetoken></request>");

            Assert.Equal(2, first.Elements("task").Count());
            Assert.Single(second.Elements("task"));
            Assert.Null(second.Element("nextpagetoken"));
        }

        [Fact]
        public void UpdateTaskWithOnlyAStatusKeepsTheTitle()
        {
            var id = (string)CreateTask("<title>Call Bob</title>").Element("id");

            // Only id and status are sent; the title must survive, so fields that are left out are
            // not cleared.
            var task = _connector.Call("Tasks.UpdateTask", "<request><tasklist>@default</tasklist><task><id>" + id + "</id><status>completed</status></task></request>");

            Assert.Equal("completed", (string)task.Element("status"));
            Assert.Equal("Call Bob", (string)task.Element("title"));
        }

        [Fact]
        public void DeletedTaskLeavesTheListAndIsBackWithShowDeleted()
        {
            var id = (string)CreateTask("<title>Old</title>").Element("id");

            // DeleteTask answers with an empty string, and an emptied list comes back as a bare
            // tasks element with no task or nextpagetoken children, compared here as raw text.
            Assert.Equal("", _connector.InvokeGoogle("Tasks.DeleteTask", "<request><tasklist>@default</tasklist><task><id>" + id + "</id></task></request>"));
            Assert.Equal("<tasks />", _connector.InvokeGoogle("Tasks.GetTasks", "<request><tasklist>@default</tasklist></request>"));
            // With showdeleted the removed task returns, marked deleted true.
            var deleted = _connector.Call("Tasks.GetTasks", "<request><tasklist>@default</tasklist><showdeleted>true</showdeleted></request>").Element("task");
            Assert.Equal(id, (string)deleted.Element("id"));
            Assert.Equal("true", (string)deleted.Element("deleted"));
        }
    }
}
