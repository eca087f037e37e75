/*
 * Converts one page of a Tasks API result into a tasks element for XmlSerializer: Map copies the
 * page token and turns each item into a task element through TaskMapping.Map.
 */
using System;
using System.Collections.Generic;

using System.Xml.Serialization;

using Google.Apis.Tasks.v1.Data;

namespace GoogleConnect.Tasks.Data
{
    [XmlRoot("tasks")]
    public class TasksMapping
    {
        public TasksMapping()
        {
            Tasks = new List<TaskMapping>();
        }

        [XmlElement("nextpagetoken")]
        public String NextPageToken { get; set; }

        [XmlElement("task")]
        public List<TaskMapping> Tasks { get; set; }

        public static TasksMapping Map(Google.Apis.Tasks.v1.Data.Tasks tasks)
        {
            TasksMapping newTasks = new TasksMapping();

            newTasks.NextPageToken = tasks.NextPageToken;

            // Items may be null, as on an empty page; the list then stays empty, and a null token
            // writes no nextpagetoken element.
            if (tasks.Items != null)
            {
                foreach (Task entry in tasks.Items)
                {
                    newTasks.Tasks.Add(TaskMapping.Map(entry));
                }
            }

            return newTasks;
        }

    }
}
