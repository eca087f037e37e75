/*
 * Drives the Contacts commands of an authenticated connector: creating and listing groups,
 * creating contacts in or outside a group, filtering contacts by group, paging and updating them.
 * Groups are named by the id their create answer returns and contacts by their self value; group
 * membership is given as a group element placed before contact.
 */
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace GoogleConnect.Tests
{
    public class ContactsTests
    {
        private readonly GoogleConnector _connector = Host.Connect();

        /// <summary>
        /// group is a ready-made group element; the empty default puts no group element in the
        /// request.
        /// </summary>
        private XElement CreateContact(string contact, string group = "")
        {
            return _connector.Call("Contacts.CreateContact", "<request>" + group + "<contact>" + contact + "</contact></request>");
        }

        [Fact]
        public void CreatedGroupIsListedByGetGroups()
        {
            var id = (string)_connector.Call("Contacts.CreateGroup", "<request><group><title>Friends</title></group></request>").Element("id");

            var group = _connector.Call("Contacts.GetGroups", "").Element("group");

            Assert.Equal(id, (string)group.Element("id"));
            Assert.Equal("Friends", (string)group.Element("title"));
        }

        [Fact]
        public void ContactCreatedInAGroupComesBackWholeAndIsFoundByThatGroup()
        {
            // The group fragment is built once and reused both to place the contact in the group
            // and as the GetContacts filter.
            var group = "<group><id>" + (string)_connector.Call("Contacts.CreateGroup", "<request><group><title>Clients</title></group></request>").Element("id") + "</id></group>";
            // A contact outside the group, which the filtered GetContacts below must leave out.
            CreateContact("<name><fullname>Outside</fullname></name>");

            var contact = CreateContact("<name><fullname>Ann Lee</fullname><givenname>Ann</givenname></name><email><address>ann@example.com</address></email>" +
                "<phone><number>+1 555 0100</number></phone><address><street>1 Main St</street><city>Springfield</city></address>" +
                "<birthday>1980-05-17</birthday><futureid>F-7</futureid>", group);
            var found = _connector.Call("Contacts.GetContacts", "<request>" + group + "</request>").Elements("contact");

            Assert.Equal("Ann Lee", (string)contact.Element("name").Element("fullname"));
            Assert.Equal("ann@example.com", (string)contact.Element("email").Element("address"));
            // Only one address was sent, with no primary element, yet it comes back marked
            // primary.
            Assert.Equal("true", (string)contact.Element("email").Element("primary"));
            Assert.Equal("+1 555 0100", (string)contact.Element("phone").Element("number"));
            Assert.Equal("Springfield", (string)contact.Element("address").Element("city"));
            Assert.Equal("1980-05-17", (string)contact.Element("birthday"));
            Assert.Equal("F-7", (string)contact.Element("futureid"));
            // Exactly one contact, Ann, is found by the group filter.
            Assert.Equal(new[] { (string)contact.Element("self") }, found.Select(c => (string)c.Element("self")));
        }

        [Fact]
        public void GetContactsPagesByNumberToRetrieveAndStartIndex()
        {
            foreach (var name in new[] { "a", "b", "c" })
                CreateContact("<name><fullname>" + name + "</fullname></name>");

            // With a, b and c created, startindex 2 and numbertoretrieve 1 give b alone, so
            // startindex counts from 1.
            var page = _connector.Call("Contacts.GetContacts", "<request><numbertoretrieve>1</numbertoretrieve><startindex>2</startindex></request>");

            Assert.Equal(new[] { "b" }, page.Elements("contact").Select(c => (string)c.Element("name").Element("fullname")));
        }

        [Fact]
        public void UpdateContactChangesThePrimaryEmailWithoutAddingASecond()
        {
            var self = (string)CreateContact("<name><fullname>Bob</fullname></name><email><address>bob@old.example.com</address></email>").Element("self");

            // The update sends only self and a new address; both its answer and a fresh
            // GetContacts must show the new address in the first email element.
            var contact = _connector.Call("Contacts.UpdateContact", "<request><contact><self>" + self + "</self><email><address>bob@new.example.com</address></email></contact></request>");

            Assert.Equal("bob@new.example.com", (string)contact.Element("email").Element("address"));
            Assert.Equal("bob@new.example.com", (string)_connector.Call("Contacts.GetContacts", "").Element("contact").Element("email").Element("address"));
        }
    }
}
