/*
 * Carries out contacts and group operations on XML requests through the GData contacts client.
 * Each method deserializes a QueryRequest, lets it fill a query or an entry, calls the
 * ContactsRequest and serializes the mapped result. The ContactsRequest is built lazily on first
 * use, because building it runs CreateRequestSettings, which may refresh a token or prompt the
 * user. Init only stores the AuthenticationManager and drops any earlier ContactsRequest, so the
 * next call authorizes afresh.
 */
namespace GoogleConnect.Contacts
{
    using System;
    using Google.Contacts;
    using Google.GData.Contacts;
    using Helper;
    using Authentication;
    using Data;

    public class ContactsDelegator : GoogleDelegatorBase
    {
        #region Fields
        private AuthenticationManager _authMgr;
        private ContactsRequest _request;
        #endregion

        #region Properties
        private ContactsRequest Request
        {
            get
            {
                // Built once, then reused by every call until Init clears it.
                if (_request == null)
                    _request = new ContactsRequest(_authMgr.CreateRequestSettings());
                return _request;
            }
        }
        #endregion

        #region Methods
        public string GetContacts(string request)
        {
            // "default" addresses the signed-in user's feed; an empty or whitespace request
            // returns that feed with no query options.
            var query = new ContactsQuery(ContactsQuery.CreateContactsUri("default"));
            if (!string.IsNullOrWhiteSpace(request))
            {
                var requestData = XmlUtil.XmlDeserialize<QueryRequest>(request);
                requestData.Fill(ref query);
            }
            var contacts = ContactsMapping.Map(Request.GetContacts(query));

            return XmlUtil.XmlSerialize(contacts);
        }

        public string GetGroups(string request)
        {
            var query = new GroupsQuery(GroupsQuery.CreateGroupsUri("default"));
            if (!string.IsNullOrWhiteSpace(request))
            {
                var requestData = XmlUtil.XmlDeserialize<QueryRequest>(request);
                requestData.Fill(ref query);
            }
            var groups = GroupsMapping.Map(Request.GetGroups(query));

            return XmlUtil.XmlSerialize(groups);
        }

        public string CreateGroup(string request)
        {
            var requestData = XmlUtil.XmlDeserialize<QueryRequest>(request);
            var group = new Group();
            requestData.Fill(ref group);

            // The result is mapped from the entry that Insert returns, not from the group object
            // that was sent.
            var result = GroupMapping.Map(Request.Insert(new Uri(GroupsQuery.CreateGroupsUri("default")), group));
            return XmlUtil.XmlSerialize(result);
        }

        public string CreateContact(string request)
        {
            var requestData = XmlUtil.XmlDeserialize<QueryRequest>(request);
            var contact = new Contact();
            requestData.FillNew(ref contact);

            var result = ContactMapping.Map(Request.Insert(new Uri(ContactsQuery.CreateContactsUri("default")), contact));
            return XmlUtil.XmlSerialize(result);
        }

        public string UpdateContact(string request)
        {
            var requestData = XmlUtil.XmlDeserialize<QueryRequest>(request);
            // The request's Contact.Self is the entry's own address; the current contact is
            // retrieved from it and changed in place before Update sends it back.
            var contact = Request.Retrieve<Contact>(new Uri(requestData.Contact.Self));
            requestData.FillUpdate(ref contact);

            var result = ContactMapping.Map(Request.Update(contact));
            return XmlUtil.XmlSerialize(result);
        }
        #endregion

        #region GoogleDelegator
        protected override bool Init(AuthenticationManager authMgr)
        {
            _authMgr = authMgr;
            _request = null;
            return _authMgr != null;
        }
        #endregion
    }
}
