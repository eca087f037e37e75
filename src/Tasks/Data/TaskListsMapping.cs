/*
 * Converts a page of task lists from the Google Tasks API into XML-serializable objects. It keeps
 * the next-page token so the following page can be requested, and passes each list entry through
 * TaskListMapping.Map in order.
 */
using System;
using System.Collections.Generic;

using System.Xml.Serialization;

using Google.Apis.Tasks.v1.Data;

namespace GoogleConnect.Tasks.Data
{
    [XmlRoot("tasklists")]
    public class TaskListsMapping
    {
        /// <summary>
        /// Starting with an empty list lets Map append entries without checking for null.
        /// </summary>
        public TaskListsMapping()
        {
            TaskLists = new List<TaskListMapping>();
        }

        [XmlElement("nextpagetoken")]
        public String NextPageToken { get; set; }

        [XmlElement("tasklist")]
        public List<TaskListMapping> TaskLists { get; set; }

        public static TaskListsMapping Map(TaskLists tasklists)
        {
            TaskListsMapping newTasklists = new TaskListsMapping();

            newTasklists.NextPageToken = tasklists.NextPageToken;

            foreach (TaskList entry in tasklists.Items)
            {
                newTasklists.TaskLists.Add(TaskListMapping.Map(entry));
            }

            return newTasklists;
        }

    }


    [XmlRoot("tasklist")]
    public class TaskListMapping
    {

        [XmlElement("id")]
        public String Id { get; set; }

        [XmlElement("title")]
        public string Title { get; set; }

        [XmlElement("selflink")]
        public string SelfLink { get; set; }

        /// <summary>
        /// Kept as the API's string, without parsing.
        /// </summary>
        [XmlElement("updated")]
        public string Updated { get; set; }

        public static TaskListMapping Map(TaskList entry)
        {
            return new TaskListMapping()
            {
                Id = entry.Id,
                Title = entry.Title,
                SelfLink = entry.SelfLink,
                Updated = entry.Updated,
            };
        }
    }

}
