// Stand-in for Google.Apis.Tasks.v1 (not served by NuGet here): the members GoogleConnect calls, on an
// in-process store that starts as a new account does, with the one task list "@default".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Google.Apis.Authentication;
using Google.Apis.Requests;
using Google.Apis.Tasks.v1.Data;
using static Google.Apis.Requests.RequestUtil;

namespace Google.Apis.Tasks.v1.Data
{
    public class TaskLists
    {
        public string NextPageToken { get; set; }
        public IList<TaskList> Items { get; set; }
    }

    public class TaskList
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string SelfLink { get; set; }
        public string Updated { get; set; }
    }

    public class Tasks
    {
        public string NextPageToken { get; set; }
        public IList<Task> Items { get; set; }
    }

    public class Task
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Notes { get; set; }
        public string Status { get; set; }
        public string Due { get; set; }
        public string Completed { get; set; }
        public string Parent { get; set; }
        public string Position { get; set; }
        public string Updated { get; set; }
        public string SelfLink { get; set; }
        public bool? Deleted { get; set; }
        public bool? Hidden { get; set; }
    }
}

namespace Google.Apis.Tasks.v1
{
    public class TasksService
    {
        internal readonly IAuthenticator Authenticator;
        internal readonly List<TaskList> Lists = new List<TaskList>();
        private readonly Dictionary<string, List<Task>> _tasks = new Dictionary<string, List<Task>>();

        public TasksService(IAuthenticator authenticator)
        {
            Authenticator = authenticator;
            // The default list is listed under Id "@default". The real service lists it under its
            // own generated id and takes "@default" only as an alias.
            Lists.Add(new TaskList
            {
                Id = "@default",
                Title = "My Tasks",
                SelfLink = "https://www.googleapis.com/tasks/v1/users/@me/lists/@default",
                Updated = Now()
            });
            _tasks.Add("@default", new List<Task>());
            Tasklists = new TasklistsResource(this);
            Tasks = new TasksResource(this);
        }

        public TasklistsResource Tasklists { get; private set; }
        public TasksResource Tasks { get; private set; }

        internal List<Task> TasksOf(string taskList)
        {
            Find(Lists, l => l.Id == taskList, "task list", taskList);
            return _tasks[taskList];
        }

        internal Task FindTask(string taskList, string id)
        {
            return Find(TasksOf(taskList), t => t.Id == id, "task", id);
        }
    }

    public class TasklistsResource
    {
        private readonly TasksService _service;

        internal TasklistsResource(TasksService service)
        {
            _service = service;
        }

        public ListRequest List()
        {
            return new ListRequest(_service);
        }

        public class ListRequest : ClientServiceRequest<TaskLists>
        {
            private readonly TasksService _service;

            internal ListRequest(TasksService service)
                : base(service.Authenticator)
            {
                _service = service;
            }

            public string MaxResults { get; set; }
            public string PageToken { get; set; }

            protected override TaskLists Execute()
            {
                string next;
                var items = Page(_service.Lists, TasksResource.ToLong(MaxResults), PageToken, out next);
                return new TaskLists { Items = items, NextPageToken = next };
            }
        }
    }

    public class TasksResource
    {
        private readonly TasksService _service;

        internal TasksResource(TasksService service)
        {
            _service = service;
        }

        internal static long? ToLong(string value)
        {
            return string.IsNullOrEmpty(value) ? (long?)null : long.Parse(value, CultureInfo.InvariantCulture);
        }

        public ListRequest List(string tasklist)
        {
            return new ListRequest(_service, tasklist);
        }

        public InsertRequest Insert(Task body, string tasklist)
        {
            return new InsertRequest(_service, body, tasklist);
        }

        public PatchRequest Patch(Task body, string tasklist, string task)
        {
            return new PatchRequest(_service, body, tasklist, task);
        }

        public DeleteRequest Delete(string tasklist, string task)
        {
            return new DeleteRequest(_service, tasklist, task);
        }

        public class ListRequest : ClientServiceRequest<Data.Tasks>
        {
            private readonly TasksService _service;
            private readonly string _taskList;

            internal ListRequest(TasksService service, string taskList)
                : base(service.Authenticator)
            {
                _service = service;
                _taskList = taskList;
            }

            public string MaxResults { get; set; }
            public string PageToken { get; set; }
            public string DueMax { get; set; }
            public string DueMin { get; set; }
            public bool? ShowHidden { get; set; }
            public bool? ShowCompleted { get; set; }
            public bool? ShowDeleted { get; set; }
            public string CompletedMax { get; set; }
            public string CompletedMin { get; set; }
            public string UpdatedMin { get; set; }

            protected override Data.Tasks Execute()
            {
                var tasks = _service.TasksOf(_taskList).Where(t =>
                    (ShowDeleted == true || t.Deleted != true) &&
                    (ShowHidden == true || t.Hidden != true) &&
                    (ShowCompleted != false || t.Status != "completed") &&
                    Within(t.Due, DueMin, DueMax) &&
                    Within(t.Completed, CompletedMin, CompletedMax) &&
                    Within(t.Updated, UpdatedMin, null));
                string next;
                var items = Page(tasks, ToLong(MaxResults), PageToken, out next);
                return new Data.Tasks { Items = items, NextPageToken = next };
            }

            private static bool Within(string value, string min, string max)
            {
                return (string.IsNullOrEmpty(min) || Time(value) >= Time(min)) &&
                    (string.IsNullOrEmpty(max) || Time(value) <= Time(max));
            }
        }

        public class InsertRequest : ClientServiceRequest<Task>
        {
            private readonly TasksService _service;
            private readonly Task _body;
            private readonly string _taskList;

            internal InsertRequest(TasksService service, Task body, string taskList)
                : base(service.Authenticator)
            {
                _service = service;
                _body = body;
                _taskList = taskList;
            }

            public string Parent { get; set; }
            public string Previous { get; set; }

            /// <summary>
            /// The caller's Task is filled in, stored and returned as the same object, where the
            /// real service returns a new one. Status is left as given, possibly null, whereas the
            /// real service sets "needsAction" on a new task.
            /// </summary>
            protected override Task Execute()
            {
                var tasks = _service.TasksOf(_taskList);
                var parent = string.IsNullOrEmpty(Parent) ? null : _service.FindTask(_taskList, Parent);
                var after = string.IsNullOrEmpty(Previous) ? parent : _service.FindTask(_taskList, Previous);
                _body.Id = Guid.NewGuid().ToString("N");
                _body.Parent = parent == null ? null : parent.Id;
                _body.SelfLink = "https://www.googleapis.com/tasks/v1/lists/" + _taskList + "/tasks/" + _body.Id;
                _body.Updated = Now();
                tasks.Insert(after == null ? 0 : tasks.IndexOf(after) + 1, _body);
                foreach (var siblings in tasks.GroupBy(t => t.Parent))
                {
                    var position = 0;
                    foreach (var task in siblings)
                        task.Position = (position++).ToString("D20", CultureInfo.InvariantCulture);
                }
                return _body;
            }
        }

        public class PatchRequest : ClientServiceRequest<Task>
        {
            private readonly TasksService _service;
            private readonly Task _body;
            private readonly string _taskList;
            private readonly string _taskId;

            internal PatchRequest(TasksService service, Task body, string taskList, string taskId)
                : base(service.Authenticator)
            {
                _service = service;
                _body = body;
                _taskList = taskList;
                _taskId = taskId;
            }

            /// <summary>
            /// Only the fields given in the body change, besides Updated. Setting Status to
            /// "completed" or back does not set or clear Completed here, as the real service does.
            /// </summary>
            protected override Task Execute()
            {
                var task = _service.FindTask(_taskList, _taskId);
                task.Title = _body.Title ?? task.Title;
                task.Notes = _body.Notes ?? task.Notes;
                task.Status = _body.Status ?? task.Status;
                task.Due = _body.Due ?? task.Due;
                task.Completed = _body.Completed ?? task.Completed;
                task.Deleted = _body.Deleted ?? task.Deleted;
                task.Hidden = _body.Hidden ?? task.Hidden;
                task.Updated = Now();
                return task;
            }
        }

        public class DeleteRequest : ClientServiceRequest<string>
        {
            private readonly TasksService _service;
            private readonly string _taskList;
            private readonly string _taskId;

            internal DeleteRequest(TasksService service, string taskList, string taskId)
                : base(service.Authenticator)
            {
                _service = service;
                _taskList = taskList;
                _taskId = taskId;
            }

            protected override string Execute()
            {
                var task = _service.FindTask(_taskList, _taskId);
                task.Deleted = true;
                task.Updated = Now();
                return "";
            }
        }
    }
}
