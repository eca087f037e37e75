/*
 * Turns a GData contacts feed into an XML-serializable <contacts> root holding one <contact>
 * element per feed entry, in feed order, each built by ContactMapping.Map; an empty feed gives an
 * empty root.
 */
using System.Collections.Generic;

using System.Xml.Serialization;

using Google.Contacts;
using Google.GData.Client;

namespace GoogleConnect.Contacts.Data
{
    [XmlRoot("contacts")]
    public class ContactsMapping
    {
        public ContactsMapping()
        {
            Contacts = new List<ContactMapping>();
        }

        [XmlElement("contact")]
        public List<ContactMapping> Contacts { get; set; }

        public static ContactsMapping Map(Feed<Contact> feed)
        {
            ContactsMapping contacts = new ContactsMapping();

            foreach (Contact entry in feed.Entries)
            {
                contacts.Contacts.Add(ContactMapping.Map(entry));
            }

            return contacts;
        }
    }
}
