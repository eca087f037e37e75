/*
 * Wraps a list of reminders as repeated reminder elements, and the constructor starts the list
 * empty so mapping code can add to it directly.
 */
namespace GoogleConnect.Calendar.Data
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [XmlRoot("reminders")]
    public class RemindersMapping
    {
        [XmlElement("reminder")]
        public List<ReminderMapping> Reminders
        {
            get;
            set;
        }

        #region Methods
        public RemindersMapping()
        {
            Reminders = new List<ReminderMapping>();
        }
        #endregion
    }
}
