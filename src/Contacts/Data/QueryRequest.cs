using System;
using System.Xml.Serialization;
using Google.Contacts;
using Google.GData.Client;
using Google.GData.Contacts;

namespace GoogleConnect.Contacts.Data
{
    /// <summary>
    /// The query request mapping.
    /// </summary>
    [XmlRoot("request")]
    public class QueryRequest
    {
        /// <summary>
        /// Gets or sets the number to retrieve.
        /// </summary>
        /// <value>
        /// The number to retrieve.
        /// </value>
        [XmlElement("numbertoretrieve")]
        public int? NumberToRetrieve { get; set; }

        /// <summary>
        /// Gets or sets the index of the start.
        /// </summary>
        /// <value>
        /// The index of the start.
        /// </value>
        [XmlElement("startindex")]
        public int? StartIndex { get; set; }

        /// <summary>
        /// Gets or sets the start date.
        /// </summary>
        /// <value>
        /// The start date.
        /// </value>
        [XmlElement("startdate")]
        public string StartDate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [show deleted].
        /// </summary>
        /// <value>
        /// <c>null</c> if [show deleted] contains no value, <c>true</c> if [show deleted]; otherwise, <c>false</c>.
        /// </value>
        [XmlElement("showdeleted")]
        public bool? ShowDeleted { get; set; }

        /// <summary>
        /// Gets or sets the order by.
        /// </summary>
        /// <value>
        /// The order by.
        /// </value>
        [XmlElement("orderby")]
        public string OrderBy { get; set; }

        /// <summary>
        /// Gets or sets the sortorder.
        /// </summary>
        /// <value>
        /// The sortorder.
        /// </value>
        [XmlElement("sortorder")]
        public string SortOrder { get; set; }

        /// <summary>
        /// Gets or sets the group.
        /// </summary>
        /// <value>
        /// The group.
        /// </value>
        [XmlElement("group")]
        public GroupMapping Group { get; set; }

        /// <summary>
        /// Gets or sets the contact.
        /// </summary>
        /// <value>
        /// The contact.
        /// </value>
        [XmlElement("contact")]
        public ContactMapping Contact { get; set; }

        /// <summary>
        /// Fills the specified query.
        /// </summary>
        /// <param name="query">The query.</param>
        public void Fill(ref ContactsQuery query)
        {
            // Only values the request carries are copied. Absent or blank fields leave the query's
            // existing settings in place.
            if (NumberToRetrieve != null)
                query.NumberToRetrieve = NumberToRetrieve.Value;
            if (StartIndex != null)
                query.StartIndex = StartIndex.Value;
            // DateTime.Parse uses the current culture and throws FormatException on an unparsable
            // date, so the fill stops partway through.
            if (!String.IsNullOrWhiteSpace(StartDate))
                query.StartDate = DateTime.Parse(StartDate);
            if (ShowDeleted != null)
                query.ShowDeleted = ShowDeleted.Value;
            if (!String.IsNullOrWhiteSpace(OrderBy))
                query.OrderBy = OrderBy;
            if (!String.IsNullOrWhiteSpace(SortOrder))
                query.SortOrder = SortOrder;
            // A group with a blank Id does not restrict the query.
            if (Group != null && !String.IsNullOrWhiteSpace(Group.Id))
                query.Group = Group.Id;
        }

        /// <summary>
        /// Fills the specified query.
        /// </summary>
        /// <param name="query">The query.</param>
        public void Fill(ref GroupsQuery query)
        {
            // Groups queries take only the start date. The other fields apply to contact queries
            // alone.
            if (!String.IsNullOrWhiteSpace(StartDate))
                query.StartDate = DateTime.Parse(StartDate);
        }

        /// <summary>
        /// Fills the specified group.
        /// </summary>
        /// <param name="group">The group.</param>
        public void Fill(ref Group group)
        {
            // The group is left unchanged when the request carries no group.
            if (Group != null)
                Group.Fill(ref group);
        }

        /// <summary>
        /// Fills the new.
        /// </summary>
        /// <param name="contact">The contact.</param>
        public void FillNew(ref Contact contact)
        {
            if(Contact != null)
            {
                Contact.FillNew(ref contact);
                // The membership is added after the contact fields are filled, and only when a
                // contact was supplied. Group.Id is used as the membership href.
                if(Group != null)
                    contact.GroupMembership.Add(new GroupMembership { HRef = Group.Id });
            }
        }

        /// <summary>
        /// Fills the update.
        /// </summary>
        /// <param name="contact">The contact.</param>
        public void FillUpdate(ref Contact contact)
        {
            if (Contact != null)
            {
                Contact.FillUpdate(ref contact);
                // This adds to the memberships already on the contact and removes none.
                if (Group != null)
                    contact.GroupMembership.Add(new GroupMembership { HRef = Group.Id });
            }
        }
    }
}
