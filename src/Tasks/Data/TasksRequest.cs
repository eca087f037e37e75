/*
 * Carries request parameters read from XML and copies them onto Google Tasks API request objects.
 * Each Fill overload targets one request type. Listing task lists takes only paging. Listing tasks
 * adds the due, completed and updated filters and the show flags. Inserting a task takes Parent
 * and Previous.
 */
using System.Xml.Serialization;
using Google.Apis.Tasks.v1;

namespace GoogleConnect.Tasks.Data
{
    [XmlRoot("request")]
    public class TasksRequest
    {

        [XmlElement("maxresults")]
        public string MaxResults { get; set; }

        [XmlElement("pagetoken")]
        public string PageToken { get; set; }


        [XmlElement("tasklist")]
        public string TaskList { get; set; }

        [XmlElement("parent")]
        public string Parent { get; set; }

        [XmlElement("previous")]
        public string Previous { get; set; }

        // Optional parameters 
        [XmlElement("showhidden")]
        public bool? ShowHidden { get; set; }

        [XmlElement("duemax")]
        public string DueMax { get; set; }

        [XmlElement("duemin")]
        public string DueMin { get; set; }

        [XmlElement("completedmax")]
        public string CompletedMax { get; set; }

        [XmlElement("completedmin")]
        public string CompletedMin { get; set; }

        [XmlElement("showcompleted")]
        public bool? ShowCompleted { get; set; }

        [XmlElement("showdeleted")]
        public bool? ShowDeleted { get; set; }

        [XmlElement("updatedmin")]
        public string UpdatedMin { get; set; }

        [XmlElement("task")]
        public TaskMapping Task { get; set; }

        /// <summary>
        /// Copies only MaxResults and PageToken. None of the task filters are set on a task-list
        /// request.
        /// </summary>
        public void Fill(ref TasklistsResource.ListRequest request)
        {

            request.MaxResults = this.MaxResults;
            request.PageToken = this.PageToken;

        }

        public void Fill(ref TasksResource.ListRequest request)
        {
            request.MaxResults = this.MaxResults;
            request.PageToken = this.PageToken;

            request.DueMax = this.DueMax;
            request.DueMin = this.DueMin;
            // The three nullable show flags are copied as they are, so an omitted flag leaves the
            // request's property null as well.
            request.ShowHidden = this.ShowHidden;
            request.ShowCompleted = this.ShowCompleted;
            request.ShowDeleted = this.ShowDeleted;
            request.CompletedMax = this.CompletedMax;
            request.CompletedMin = this.CompletedMin;
            request.UpdatedMin = this.UpdatedMin;
        }

        /// <summary>
        /// Sets only Parent and Previous. The task list id and the task body are not set by this
        /// overload.
        /// </summary>
        public void Fill(ref TasksResource.InsertRequest request)
        {
            request.Parent = this.Parent;
            request.Previous = this.Previous;
        }
    }

}
