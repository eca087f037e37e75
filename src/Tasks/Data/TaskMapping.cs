/*
 * Maps a Tasks API task to a <task> XML element and back. Map copies every field, including
 * read-only ones such as id, position, updated and self link. Fill copies only the editable
 * fields, and only those the mapping actually holds, so a TaskMapping read from XML can patch an
 * existing Task without erasing the fields it leaves out.
 */
using System;

using System.Xml.Serialization;

using Google.Apis.Tasks.v1.Data;

namespace GoogleConnect.Tasks.Data
{
    [XmlRoot("task")]
    public class TaskMapping
    {

        [XmlElement("id")]
        public String Id { get; set; }

        [XmlElement("title")]
        public string Title { get; set; }

        [XmlElement("notes")]
        public string Notes { get; set; }

        [XmlElement("status")]
        public string Status { get; set; }

        [XmlElement("due")]
        public string Due { get; set; }

        [XmlElement("completed")]
        public string Completed { get; set; }

        [XmlElement("parent")]
        public string Parent { get; set; }

        [XmlElement("position")]
        public string Position { get; set; }

        [XmlElement("updated")]
        public string Updated { get; set; }

        [XmlElement("selflink")]
        public string SelfLink { get; set; }

        /// <summary>
        /// Nullable, so an absent element stays null and Fill can tell a value that was not given
        /// from false.
        /// </summary>
        [XmlElement("deleted")]
        public bool? Deleted { get; set; }

        [XmlElement("hidden")]
        public bool? Hidden { get; set; }

        public static TaskMapping Map(Task entry)
        {
            return new TaskMapping()
            {
                Id = entry.Id,
                Title = entry.Title,
                Notes = entry.Notes,
                Status = entry.Status,
                Due = entry.Due,
                Completed = entry.Completed,
                Parent = entry.Parent,
                Position = entry.Position,
                Updated = entry.Updated,
                SelfLink = entry.SelfLink,
                Deleted = entry.Deleted,
                Hidden = entry.Hidden,
            };
        }

        public void Fill(ref Task task)
        {
            // Blank or whitespace strings count as not given, so Fill cannot clear a field to
            // empty: for example, Notes of "  " leaves task.Notes unchanged.
            if (!String.IsNullOrWhiteSpace(Title))
                task.Title = Title;
            if (!String.IsNullOrWhiteSpace(Notes))
                task.Notes = Notes;
            if (!String.IsNullOrWhiteSpace(Status))
                task.Status = Status;
            if (!String.IsNullOrWhiteSpace(Due))
                task.Due = Due;
            if (!String.IsNullOrWhiteSpace(Completed))
                task.Completed = Completed;
            if (Deleted.HasValue)
                task.Deleted = Deleted;
            if (Hidden.HasValue)
                task.Hidden = Hidden;
        }
    }
}
