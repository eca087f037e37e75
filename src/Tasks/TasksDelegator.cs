/*
 * Exposes Google Tasks operations as string-in, string-out calls. Each method deserializes an XML
 * request with XmlUtil, builds a call on the TasksService, runs it with Fetch and serializes the
 * mapped response back to XML. The service is created only in Init, so Initialize must run before
 * any of these methods.
 */
namespace GoogleConnect.Tasks
{
    using Google.Apis.Tasks.v1;
    using Helper;
    using Authentication;
    using Data;
    
    public class TasksDelegator : GoogleDelegatorBase
    {
        #region Fields
        private TasksService _service;
        #endregion

        #region Methods
        /// <summary>
        /// An empty or whitespace request lists task lists with the API's default parameters.
        /// </summary>
        public string GetTaskLists(string request)
        {
            var taskListRequest = _service.Tasklists.List();
            if (!string.IsNullOrWhiteSpace(request))
            {
                var requestData = XmlUtil.XmlDeserialize<TasksRequest>(request);
                requestData.Fill(ref taskListRequest);
            }
            var taskLists = TaskListsMapping.Map(taskListRequest.Fetch());

            return XmlUtil.XmlSerialize(taskLists);
        }

        /// <summary>
        /// Unlike GetTaskLists, this method needs a request, because the request names the task
        /// list.
        /// </summary>
        public string GetTasks(string request)
        {
            var requestData = XmlUtil.XmlDeserialize<TasksRequest>(request);
            var taskRequest = _service.Tasks.List(requestData.TaskList);
            requestData.Fill(ref taskRequest);
            var tasks = TasksMapping.Map(taskRequest.Fetch());

            return XmlUtil.XmlSerialize(tasks);
        }

        public string CreateTask(string request)
        {
            var requestData = XmlUtil.XmlDeserialize<TasksRequest>(request);
            var task = new Google.Apis.Tasks.v1.Data.Task();
            // requestData.Task must be present, because its Fill builds the task body sent to the
            // API.
            requestData.Task.Fill(ref task);
            var taskRequest = _service.Tasks.Insert(task, requestData.TaskList);
            requestData.Fill(ref taskRequest);
            
            var result = TaskMapping.Map(taskRequest.Fetch());
            return XmlUtil.XmlSerialize(result);
        }

        public string UpdateTask(string request)
        {
            var requestData = XmlUtil.XmlDeserialize<TasksRequest>(request);
            var task = new Google.Apis.Tasks.v1.Data.Task();
            requestData.Task.Fill(ref task);
            // Sends a patch built from a fresh Task filled from the mapping, addressed by the
            // mapped task's Id within the given list. Unlike CreateTask, no request parameters are
            // copied onto it.
            var taskRequest = _service.Tasks.Patch(task, requestData.TaskList, requestData.Task.Id);

            var result = TaskMapping.Map(taskRequest.Fetch());
            return XmlUtil.XmlSerialize(result);
        }

        public string DeleteTask(string request)
        {
            var requestData = XmlUtil.XmlDeserialize<TasksRequest>(request);
            var taskRequest = _service.Tasks.Delete(requestData.TaskList, requestData.Task.Id);

            // Returns the string that Fetch yields for the delete call, not serialized XML.
            return taskRequest.Fetch();
        }
        #endregion

        #region GoogleDelegator
        protected override bool Init(AuthenticationManager authMgr)
        {
            _service = new TasksService(authMgr.CreateOauth2Authenticator());
            return _service != null;
        }
        #endregion
    }
}
