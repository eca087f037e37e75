// Stand-in for the GData contacts library, Google.Contacts and Google.GData.Contacts (not served by NuGet here):
// the members GoogleConnect calls, on an in-process store that starts empty, as a new account's contacts and groups do.
using System;
using System.Collections.Generic;
using System.Linq;
using Google.GData.Client;
using Google.GData.Contacts;
using Google.GData.Extensions;

namespace Google.GData.Contacts
{
    public class ContactEntry
    {
        public string Birthday { get; set; }
    }

    public class GroupMembership
    {
        public string HRef { get; set; }
    }

    public class ContactsQuery
    {
        public ContactsQuery(string queryUri)
        {
            FeedUri = queryUri;
        }

        internal string FeedUri { get; private set; }
        public int NumberToRetrieve { get; set; }
        public int StartIndex { get; set; }
        public DateTime StartDate { get; set; }
        public bool ShowDeleted { get; set; }
        public string OrderBy { get; set; }
        public string SortOrder { get; set; }
        public string Group { get; set; }

        public static string CreateContactsUri(string user)
        {
            return "https://www.google.com/m8/feeds/contacts/" + user + "/full";
        }
    }

    public class GroupsQuery : ContactsQuery
    {
        public GroupsQuery(string queryUri)
            : base(queryUri)
        {
        }

        public static string CreateGroupsUri(string user)
        {
            return "https://www.google.com/m8/feeds/groups/" + user + "/full";
        }
    }
}

namespace Google.Contacts
{
    public class Contact : Entry
    {
        public Contact()
        {
            Name = new Name();
            ContactEntry = new ContactEntry();
            Emails = new ExtensionCollection<EMail>();
            Phonenumbers = new ExtensionCollection<PhoneNumber>();
            PostalAddresses = new ExtensionCollection<StructuredPostalAddress>();
            ExtendedProperties = new ExtensionCollection<ExtendedProperty>();
            GroupMembership = new ExtensionCollection<GroupMembership>();
        }

        public Name Name { get; private set; }
        public ContactEntry ContactEntry { get; private set; }
        public ExtensionCollection<EMail> Emails { get; private set; }
        public ExtensionCollection<PhoneNumber> Phonenumbers { get; private set; }
        public ExtensionCollection<StructuredPostalAddress> PostalAddresses { get; private set; }
        public ExtensionCollection<ExtendedProperty> ExtendedProperties { get; private set; }
        public ExtensionCollection<GroupMembership> GroupMembership { get; private set; }

        public EMail PrimaryEmail
        {
            get { return Emails.FirstOrDefault(e => e.Primary); }
        }

        public PhoneNumber PrimaryPhonenumber
        {
            get { return Phonenumbers.FirstOrDefault(p => p.Primary); }
        }

        public StructuredPostalAddress PrimaryPostalAddress
        {
            get { return PostalAddresses.FirstOrDefault(a => a.Primary); }
        }
    }

    public class Group : Entry
    {
        public string Title { get; set; }
    }

    public class ContactsRequest
    {
        private readonly RequestSettings _settings;
        /// <summary>
        /// The stored entries live in this ContactsRequest object, unlike Google's server-side
        /// data, so a new ContactsRequest, such as one built after ContactsDelegator.Init, starts
        /// empty again.
        /// </summary>
        private readonly Dictionary<string, List<Entry>> _feeds = new Dictionary<string, List<Entry>>
        {
            { ContactsQuery.CreateContactsUri("default"), new List<Entry>() },
            { GroupsQuery.CreateGroupsUri("default"), new List<Entry>() }
        };

        public ContactsRequest(RequestSettings settings)
        {
            _settings = settings;
        }

        public Feed<Contact> GetContacts(ContactsQuery query)
        {
            return Get<Contact>(query, c => string.IsNullOrEmpty(query.Group) || c.GroupMembership.Any(m => m.HRef == query.Group));
        }

        public Feed<Group> GetGroups(GroupsQuery query)
        {
            return Get<Group>(query, g => true);
        }

        public T Insert<T>(Uri feedUri, T entry) where T : Entry
        {
            var feed = Feed(feedUri.ToString());
            // This stub makes Self and Id itself from the feed address and a new GUID, whereas
            // with Google the server assigns them and returns the stored entry.
            entry.Self = feedUri + "/" + Guid.NewGuid().ToString("N");
            entry.Id = entry.Self.Replace("/full/", "/base/");
            entry.Updated = DateTime.UtcNow;
            feed.Add(entry);
            return entry;
        }

        public T Retrieve<T>(Uri entryUri) where T : Entry
        {
            return (T)Find(entryUri.ToString()).First(e => e.Self == entryUri.ToString());
        }

        public T Update<T>(T entry) where T : Entry
        {
            var feed = Find(entry.Self);
            feed[feed.FindIndex(e => e.Self == entry.Self)] = entry;
            entry.Updated = DateTime.UtcNow;
            return entry;
        }

        private Feed<T> Get<T>(ContactsQuery query, Func<T, bool> match) where T : Entry
        {
            var startDate = query.StartDate.ToUniversalTime();
            var entries = Feed(query.FeedUri).Cast<T>().Where(e => (query.ShowDeleted || !e.Deleted) && e.Updated >= startDate && match(e));
            if (string.Compare(query.OrderBy, "lastmodified", true) == 0)
                entries = string.Compare(query.SortOrder, "descending", true) == 0 ? entries.OrderByDescending(e => e.Updated) : entries.OrderBy(e => e.Updated);
            entries = entries.Skip(Math.Max(query.StartIndex, 1) - 1);
            if (query.NumberToRetrieve > 0)
                entries = entries.Take(query.NumberToRetrieve);
            return new Feed<T>(entries.ToList());
        }

        private List<Entry> Feed(string feedUri)
        {
            Authorize();
            List<Entry> feed;
            if (!_feeds.TryGetValue(feedUri, out feed))
                throw new GDataRequestException("Not Found: " + feedUri);
            return feed;
        }

        private List<Entry> Find(string self)
        {
            Authorize();
            var feed = _feeds.Values.FirstOrDefault(f => f.Any(e => e.Self == self));
            if (feed == null)
                throw new GDataRequestException("Not Found: " + self);
            return feed;
        }

        private void Authorize()
        {
            // Any non-empty access token passes in this stub; with Google the token is checked by
            // the server on each request.
            if (string.IsNullOrEmpty(_settings.OAuth2Parameters.AccessToken))
                throw new GDataRequestException("Unauthorized: Login Required");
        }
    }
}
