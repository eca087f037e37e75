/*
 * Copies one event reminder, made of its method and its lead time in minutes, between the Google
 * API EventReminder type and XML.
 */
namespace GoogleConnect.Calendar.Data
{
    using System.Xml.Serialization;
    using Google.Apis.Calendar.v3.Data;

    [XmlRoot("reminder")]
    public class ReminderMapping
    {
        [XmlElement("method")]
        public string Method
        {
            get;
            set;
        }

        [XmlElement("minutes")]
        public long Minutes
        {
            get;
            set;
        }

        #region Methods
        /// <summary>
        /// A null Minutes becomes 0, and Fill writes that 0 back, so a reminder without minutes
        /// round-trips as a zero-minute reminder.
        /// </summary>
        public static ReminderMapping Map(EventReminder reminder)
        {
            var result = new ReminderMapping();
            result.Method = reminder.Method;
            if (reminder.Minutes.HasValue)
            {
                result.Minutes = reminder.Minutes.Value;
            }
            return result;
        }

        public void Fill(ref EventReminder reminder)
        {
            reminder.Method = Method;
            reminder.Minutes = Minutes;
        }
        #endregion
    }
}
