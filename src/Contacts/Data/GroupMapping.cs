/*
 * Converts GData groups to XML and back. GroupsMapping.Map wraps a feed's groups in a <groups>
 * root with one <group> per entry, in feed order, while GroupMapping holds one group's id and
 * title. Fill goes the other way and copies only the title onto a Group, so an id read from XML is
 * never written back.
 */
using System.Collections.Generic;

using System.Xml.Serialization;

using Google.Contacts;
using Google.GData.Client;

namespace GoogleConnect.Contacts.Data
{
    [XmlRoot("groups")]
    public class GroupsMapping
    {
        public GroupsMapping()
        {
            Groups = new List<GroupMapping>();
        }

        [XmlElement("group")]
        public List<GroupMapping> Groups { get; set; }

        public static GroupsMapping Map(Feed<Group> feed)
        {
            GroupsMapping groups = new GroupsMapping();

            foreach (Group entry in feed.Entries)
            {
                groups.Groups.Add(GroupMapping.Map(entry));
            }

            return groups;
        }
    }


    [XmlRoot("group")]
    public class GroupMapping
    {

        [XmlElement("id")]
        public string Id { get; set; }

        [XmlElement("title")]
        public string Title { get; set; }

        public static GroupMapping Map(Group group)
        {
            return new GroupMapping()
            {
                Id = group.Id,
                Title = group.Title,
            };
        }

        public void Fill(ref Group group)
        {
            group.Title = Title;
        }
    }
}
