/*
 * Converts contacts from the Google Contacts client library into XML-serializable mapping objects,
 * and writes such objects back onto library contacts. ContactMapping.Map flattens a contact to one
 * name, one email, one phone and one address. For each of these it prefers the primary entry, then
 * one with the work rel. The per-item classes copy a single email, phone or address, and the
 * plural classes wrap whole collections. FillNew appends fresh primary work entries to a contact,
 * while FillUpdate edits an existing contact in place and reuses its current primary entries where
 * it can. Both fill methods change only the contact passed to them.
 */
using System;
using System.Collections.Generic;

using System.Xml.Serialization;

using Google.Contacts;
using Google.GData.Extensions;
using Google.GData.Client;

namespace GoogleConnect.Contacts.Data
{
    /// <summary>
    /// XML root of one contact. Nested mappings are written under the element name given on each
    /// property here, such as name or email, not under their own XmlRoot.
    /// </summary>
    [XmlRoot("contact")]
    public class ContactMapping
    {

        /// <summary>
        /// Id and Self are filled by Map, but neither fill method writes them back, so they travel
        /// only from contact to XML.
        /// </summary>
        [XmlElement("id")]
        public string Id { get; set; }

        [XmlElement("self")]
        public string Self { get; set; }

        [XmlElement("name")]
        public NameMapping Name { get; set; }

        [XmlElement("email")]
        public EmailAddressMapping Email { get; set; }

        [XmlElement("phone")]
        public PhoneMapping Phone { get; set; }

        [XmlElement("address")]
        public AddressMapping Address { get; set; }

        /// <summary>
        /// Kept as the library's birthday string, without parsing. Both fill methods assign it
        /// unconditionally, so a null here is written to the contact as null.
        /// </summary>
        [XmlElement("birthday")]
        public string BirthDay { get; set; }

        /// <summary>
        /// Taken from, and written to, an extended property whose name equals FutureId when case is
        /// ignored.
        /// </summary>
        [XmlElement("futureid")]
        public string FutureId { get; set; }

        /// <summary>
        /// Updated and Deleted are set by Map only. The fill methods never read them.
        /// </summary>
        [XmlElement("updated")]
        public DateTime Updated { get; set; }

        [XmlElement("deleted")]
        public bool Deleted { get; set; }

        /// <summary>
        /// Builds the flat view. For email, phone and address, a non-null primary entry wins.
        /// Without one, the first entry with the work rel wins, and failing that the entry at index
        /// 0. For example, emails [home a, work b] with no primary yield b, and [home a, other c]
        /// yield a. A null or empty collection leaves the property null.
        /// </summary>
        public static ContactMapping Map(Contact contact)
        {
            ContactMapping contactMapping = new ContactMapping();

            contactMapping.Id = contact.Id;
            contactMapping.Self = contact.Self;

            if (contact.Name != null)
            {
                contactMapping.Name = NameMapping.Map(contact.Name);
            }

            if (contact.PrimaryEmail != null)
            {
                contactMapping.Email = EmailAddressMapping.Map(contact.PrimaryEmail);
            }
            else if (contact.Emails != null && contact.Emails.Count > 0)
            {
                // we get the business mail if the user has multiple email addresses
                EMail emailAddress = contact.Emails[0];
                foreach (EMail email in contact.Emails)
                {
                    // The two-argument String.Compare is case-sensitive, so only an exact rel
                    // match counts as work. The break keeps the first work entry and ignores any
                    // later ones.
                    if (String.Compare(email.Rel, "http://schemas.google.com/g/2005#work") == 0)
                    {
                        emailAddress = email;
                        break;
                    }
                }
                contactMapping.Email = EmailAddressMapping.Map(emailAddress);
            }

            if (contact.PrimaryPhonenumber != null)
            {
                contactMapping.Phone = PhoneMapping.Map(contact.PrimaryPhonenumber);
            }
            else if (contact.Phonenumbers != null && contact.Phonenumbers.Count > 0)
            {
                // we get the business phone if the user has multiple phones
                PhoneNumber phoneNumber = contact.Phonenumbers[0];
                // Same selection as for emails: the first work-rel phone, otherwise the phone at
                // index 0 picked above.
                foreach (PhoneNumber phone in contact.Phonenumbers)
                {
                    if (String.Compare(phone.Rel, "http://schemas.google.com/g/2005#work") == 0)
                    {
                        phoneNumber = phone;
                        break;
                    }

                }
                contactMapping.Phone = PhoneMapping.Map(phoneNumber);
            }

            if (contact.PrimaryPostalAddress != null)
            {
                contactMapping.Address = AddressMapping.Map(contact.PrimaryPostalAddress);
            }
            else if (contact.PostalAddresses != null && contact.PostalAddresses.Count > 0)
            {
                // we get the business address if the user has multiple addresses
                StructuredPostalAddress address = contact.PostalAddresses[0];
                // Same selection again for postal addresses.
                foreach (StructuredPostalAddress addr in contact.PostalAddresses)
                {
                    if (String.Compare(addr.Rel, "http://schemas.google.com/g/2005#work") == 0)
                    {
                        address = addr;
                        break;
                    }
                }
                contactMapping.Address = AddressMapping.Map(address);
            }

            contactMapping.BirthDay = contact.ContactEntry.Birthday;

            if (contact.ExtendedProperties != null)
            {
                // Only the first property whose name matches is used. The third argument of
                // String.Compare makes the match ignore case, so a property named futureid also
                // counts.
                foreach (ExtendedProperty item in contact.ExtendedProperties)
                {
                    if (String.Compare(item.Name, "FutureId", true) == 0)
                    {
                        contactMapping.FutureId = item.Value;
                        break;
                    }
                }
            }

            contactMapping.Updated = contact.Updated;
            contactMapping.Deleted = contact.Deleted;

            return contactMapping;
        }

        /// <summary>
        /// Fills a newly built contact. Name fields are copied onto the existing contact.Name
        /// object. Each mapped email, phone and address is appended as a new entry marked primary
        /// with the work rel; nothing already in the collections is removed or demoted. The Primary
        /// and Rel values stored in the mappings are not used, and neither are the address Label
        /// and Region.
        /// </summary>
        public void FillNew(ref Contact contact)
        {
            if (this.Name != null)
            {
                contact.Name.FullName = this.Name.FullName;
                contact.Name.FamilyName = this.Name.FamilyName;
                contact.Name.GivenName = this.Name.GivenName;
                contact.Name.NameSuffix = this.Name.NameSuffix;
                contact.Name.NamePrefix = this.Name.NamePrefix;
                contact.Name.AdditionalName = this.Name.AdditionalName;
            }

            if (this.Email != null)
            {
                EMail email = new EMail();
                email.Address = this.Email.Address;
                email.Primary = true;
                email.Rel = "http://schemas.google.com/g/2005#work";
                contact.Emails.Add(email);
            }

            if (this.Phone != null)
            {
                PhoneNumber number = new PhoneNumber();
                number.Value = this.Phone.Number;
                number.Primary = true;
                number.Rel = "http://schemas.google.com/g/2005#work";
                contact.Phonenumbers.Add(number);
            }

            if (this.Address != null)
            {
                StructuredPostalAddress address = new StructuredPostalAddress();
                address.Street = this.Address.Street;
                address.Postcode = this.Address.Postcode;
                address.City = this.Address.City;
                address.Country = this.Address.Country;
                address.Primary = true;
                address.Rel = "http://schemas.google.com/g/2005#work";
                contact.PostalAddresses.Add(address);
            }

            contact.ContactEntry.Birthday = this.BirthDay;

            // A null or whitespace-only FutureId adds no property at all.
            if (!String.IsNullOrWhiteSpace(this.FutureId))
            {
                contact.ExtendedProperties.Add(new ExtendedProperty() { Name = "FutureId", Value = this.FutureId });
            }

        }

        /// <summary>
        /// Merges into an existing contact. Name and birthday are overwritten as in FillNew. For
        /// email, phone and address, the incoming value either promotes a matching entry to primary
        /// or overwrites the current primary entry, and only when neither happens is a new primary
        /// work entry appended. FutureId updates the matching property or adds one.
        /// </summary>
        public void FillUpdate(ref Contact contact)
        {

            if (this.Name != null)
            {
                contact.Name.FullName = this.Name.FullName;
                contact.Name.FamilyName = this.Name.FamilyName;
                contact.Name.GivenName = this.Name.GivenName;
                contact.Name.NameSuffix = this.Name.NameSuffix;
                contact.Name.NamePrefix = this.Name.NamePrefix;
                contact.Name.AdditionalName = this.Name.AdditionalName;
            }

            if (this.Email != null)
            {
                // The loop stops at the first entry that either matches an incoming primary
                // address or is itself primary. For example, with [a (primary), b] and an incoming
                // primary b, entry a is reached first and its address becomes b. When the incoming
                // email is not primary, no match is tried and the first primary entry is
                // rewritten.
                bool founded = false;
                foreach (EMail email in contact.Emails)
                {
                    // Promotion path: every entry is demoted, including this one, and then this
                    // one is re-marked, so exactly one email ends up primary.
                    if (this.Email.Primary && String.Compare(this.Email.Address, email.Address) == 0)
                    {
                        foreach (EMail other in contact.Emails)
                        {
                            other.Primary = false;
                        }
                        email.Primary = true;
                        founded = true;
                        break;
                    }
                    else if (email.Primary)
                    {
                        email.Address = this.Email.Address;
                        email.Rel = "http://schemas.google.com/g/2005#work";
                        founded = true;
                        break;
                    }
                }

                // Reached only when the loop found no match and no primary entry, so the appended
                // entry becomes the single primary email.
                if (!founded)
                {
                    contact.Emails.Add(new EMail()
                    {
                        Address = this.Email.Address,
                        Primary = true,
                        Rel = "http://schemas.google.com/g/2005#work"
                    });
                }
            }

            if (this.Phone != null)
            {
                bool founded = false;
                // Same rules as the email branch, comparing the mapping's Number with each entry's
                // Value.
                foreach (PhoneNumber phone in contact.Phonenumbers)
                {
                    if (this.Phone.Primary && String.Compare(this.Phone.Number, phone.Value) == 0)
                    {
                        foreach (PhoneNumber other in contact.Phonenumbers)
                        {
                            other.Primary = false;
                        }
                        phone.Primary = true;
                        founded = true;
                        break;
                    }
                    else if (phone.Primary)
                    {
                        phone.Value = this.Phone.Number;
                        phone.Rel = "http://schemas.google.com/g/2005#work";
                        founded = true;
                        break;
                    }
                }
                
                if (!founded)
                {
                    contact.Phonenumbers.Add(new PhoneNumber()
                    {
                        Value = this.Phone.Number,
                        Primary = true,
                        Rel = "http://schemas.google.com/g/2005#work"
                    });
                }
            }

            if (this.Address != null)
            {
                bool founded = false;
                foreach (StructuredPostalAddress address in contact.PostalAddresses)
                {
                    // An address matches only when street, postcode, city and country are all
                    // equal, each compared case-sensitively. Label and Region are neither compared
                    // nor copied.
                    if (this.Address.Primary &&
                        String.Compare(this.Address.Street, address.Street) == 0 &&
                        String.Compare(this.Address.Postcode, address.Postcode) == 0 &&
                        String.Compare(this.Address.City, address.City) == 0 &&
                        String.Compare(this.Address.Country, address.Country) == 0)
                    {
                        foreach (StructuredPostalAddress other in contact.PostalAddresses)
                        {
                            other.Primary = false;
                        }
                        address.Primary = true;
                        founded = true;
                        break;
                    }
                    else if (address.Primary)
                    {
                        // Overwrites the four compared fields of the current primary address. Its
                        // Label and Region stay as they were.
                        address.Street = this.Address.Street;
                        address.Postcode = this.Address.Postcode;
                        address.City = this.Address.City;
                        address.Country = this.Address.Country;
                        address.Primary = true;
                        address.Rel = "http://schemas.google.com/g/2005#work";
                        founded = true;
                        break;
                    }
                }

                if (!founded)
                {
                    contact.PostalAddresses.Add(new StructuredPostalAddress()
                    {
                        Street = this.Address.Street,
                        Postcode = this.Address.Postcode,
                        City = this.Address.City,
                        Country = this.Address.Country,
                        Primary = true,
                        Rel = "http://schemas.google.com/g/2005#work"
                    });
                }
            }

            // Assigned even when null, as in FillNew.
            contact.ContactEntry.Birthday = this.BirthDay;

            if (!String.IsNullOrWhiteSpace(this.FutureId))
            {
                bool founded = false;
                // Updates the value of the first property whose name matches FutureId with case
                // ignored, keeping its stored name; otherwise adds a new property. A blank
                // FutureId skips this block, leaving any existing property untouched.
                foreach (ExtendedProperty item in contact.ExtendedProperties)
                {
                    if (String.Compare(item.Name, "FutureId", true) == 0)
                    {
                        item.Value = this.FutureId;
                        founded = true;
                        break;
                    }
                }

                if (!founded)
                {
                    contact.ExtendedProperties.Add(new ExtendedProperty()
                    {
                        Name = "FutureId",
                        Value = this.FutureId
                    });
                }
            }

        }

    }


    /// <summary>
    /// Holds the six name parts. Map reads them one to one from the library Name, and both
    /// ContactMapping fill methods write the same six back.
    /// </summary>
    [XmlRoot("name")]
    public class NameMapping
    {
        [XmlElement("fullname")]
        public string FullName { get; set; }

        [XmlElement("familyname")]
        public string FamilyName { get; set; }

        [XmlElement("givenname")]
        public string GivenName { get; set; }

        [XmlElement("nameprefix")]
        public string NamePrefix { get; set; }

        [XmlElement("namesuffix")]
        public string NameSuffix { get; set; }

        [XmlElement("additionalname")]
        public string AdditionalName { get; set; }

        public static NameMapping Map(Google.GData.Extensions.Name name)
        {
            return new NameMapping()
            {
                FullName = name.FullName,
                FamilyName = name.FamilyName,
                GivenName = name.GivenName,
                NamePrefix = name.NamePrefix,
                NameSuffix = name.NameSuffix,
                AdditionalName = name.AdditionalName
            };
        }
    }

    /// <summary>
    /// Wraps a whole address collection. Because the list field carries XmlElement, its items
    /// serialize as repeated address elements directly under addresses, in collection order, with
    /// no extra wrapper.
    /// </summary>
    [XmlRoot("addresses")]
    public class AddressesMapping
    {
        [XmlElement("address")]
        public List<AddressMapping> Adrs;

        public static AddressesMapping Map(ExtensionCollection<StructuredPostalAddress> addresses)
        {
            AddressesMapping addressesData = new AddressesMapping();
            addressesData.Adrs = new List<AddressMapping>();

            foreach (StructuredPostalAddress address in addresses)
            {
                addressesData.Adrs.Add(AddressMapping.Map(address));
            }

            return addressesData;
        }
    }

    /// <summary>
    /// One address. Map copies every field shown, including Label, Region and Rel, although
    /// ContactMapping's fill methods write back only street, postcode, city and country.
    /// </summary>
    [XmlRoot("address")]
    public class AddressMapping
    {
        [XmlElement("primary")]
        public bool Primary { get; set; }

        [XmlElement("label")]
        public string Label { get; set; }

        [XmlElement("street")]
        public string Street { get; set; }

        [XmlElement("postcode")]
        public string Postcode { get; set; }

        [XmlElement("city")]
        public string City { get; set; }

        [XmlElement("country")]
        public string Country { get; set; }

        [XmlElement("region")]
        public string Region { get; set; }


        [XmlElement("rel")]
        public string Rel { get; set; }

        public static AddressMapping Map(StructuredPostalAddress address)
        {
            return new AddressMapping()
            {
                Primary = address.Primary,
                Label = address.Label,
                Street = address.Street,
                Postcode = address.Postcode,
                City = address.City,
                Region = address.Region,
                Country = address.Country,
                Rel = address.Rel
            };
        }

    }

    /// <summary>
    /// Email counterpart of AddressesMapping: each email in the collection is mapped in order and
    /// written as a repeated email element.
    /// </summary>
    [XmlRoot("emails")]
    public class EmailAddressesMapping
    {
        [XmlElement("email")]
        public List<EmailAddressMapping> Adresses;

        public static EmailAddressesMapping Map(ExtensionCollection<EMail> emails)
        {
            EmailAddressesMapping addressesData = new EmailAddressesMapping();
            addressesData.Adresses = new List<EmailAddressMapping>();

            foreach (EMail email in emails)
            {
                addressesData.Adresses.Add(EmailAddressMapping.Map(email));
            }

            return addressesData;
        }
    }

    /// <summary>
    /// One email. ContactMapping.FillUpdate reads Primary from here to decide whether to promote a
    /// matching entry.
    /// </summary>
    [XmlRoot("email")]
    public class EmailAddressMapping
    {
        [XmlElement("primary")]
        public bool Primary { get; set; }

        [XmlElement("label")]
        public string Label { get; set; }

        [XmlElement("address")]
        public string Address { get; set; }

        [XmlElement("rel")]
        public string Rel { get; set; }

        public static EmailAddressMapping Map(EMail email)
        {
            return new EmailAddressMapping()
            {
                Primary = email.Primary,
                Label = email.Label,
                Address = email.Address,
                Rel = email.Rel
            };
        }
    }

    /// <summary>
    /// Phone counterpart of AddressesMapping, mapping each number in collection order.
    /// </summary>
    [XmlRoot("phones")]
    public class PhonesMapping
    {
        [XmlElement("phone")]
        public List<PhoneMapping> Tels;

        public static PhonesMapping Map(ExtensionCollection<PhoneNumber> phones)
        {
            PhonesMapping phonesData = new PhonesMapping();
            phonesData.Tels = new List<PhoneMapping>();

            foreach (PhoneNumber phone in phones)
            {
                phonesData.Tels.Add(PhoneMapping.Map(phone));
            }

            return phonesData;
        }
    }

    /// <summary>
    /// One phone. Number holds the library's Value, and FillUpdate compares it against each entry's
    /// Value.
    /// </summary>
    [XmlRoot("phone")]
    public class PhoneMapping
    {
        [XmlElement("primary")]
        public bool Primary { get; set; }

        [XmlElement("label")]
        public string Label { get; set; }

        [XmlElement("number")]
        public string Number { get; set; }

        [XmlElement("rel")]
        public string Rel { get; set; }

        public static PhoneMapping Map(PhoneNumber phone)
        {
            return new PhoneMapping()
            {
                Primary = phone.Primary,
                Label = phone.Label,
                Number = phone.Value,
                Rel = phone.Rel
            };
        }
    }



}
