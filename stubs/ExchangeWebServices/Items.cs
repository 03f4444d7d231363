// Stand-in for the EWS managed API: items (messages, appointments, contacts) of the in-memory mailboxes.
using System;
using System.Collections.Generic;

namespace Microsoft.Exchange.WebServices.Data
{
    public class ItemId
    {
        public ItemId(string uniqueId)
        {
            UniqueId = uniqueId;
        }

        public string UniqueId { get; }

        public static implicit operator ItemId(string uniqueId) => new ItemId(uniqueId);
    }

    public class Item
    {
        internal ExchangeService m_service;
        internal StoredFolder m_folder;
        internal long m_changeNumber;
        private ExtendedPropertyCollection m_extendedProperties = new ExtendedPropertyCollection();

        internal Item(ExchangeService service)
        {
            m_service = service ?? throw new ArgumentNullException(nameof(service));
        }

        public ItemId Id { get; internal set; }
        public string Subject { get; set; }
        public string Body { get; set; }

        public void SetExtendedProperty(ExtendedPropertyDefinition extendedPropertyDefinition, object value)
        {
            m_extendedProperties.Set(extendedPropertyDefinition, value);
        }

        public void Save(FolderId parentFolderId)
        {
            if (Id != null)
            {
                throw new InvalidOperationException("The item has already been saved; use Update.");
            }
            Validate();
            StoredFolder folder = MailStore.Folder(parentFolderId);
            Id = new ItemId(MailStore.NewId());
            Store(folder);
            m_service.Trace("CreateItem", $"{GetType().Name} '{Subject}' in {folder.Name}");
        }

        /// <summary>
        /// conflictResolutionMode is ignored in this stub, which always replaces the stored copy.
        /// In EWS, NeverOverwrite makes the update fail when the item changed on the server after
        /// it was loaded.
        /// </summary>
        public virtual void Update(ConflictResolutionMode conflictResolutionMode)
        {
            Validate();
            Store(MailStore.Item(Id).m_folder);
            m_service.Trace("UpdateItem", $"'{Subject}'");
        }

        /// <summary>
        /// deleteMode is ignored in this stub, which removes the item outright; in EWS,
        /// MoveToDeletedItems moves it into the Deleted Items folder instead.
        /// </summary>
        public virtual void Delete(DeleteMode deleteMode)
        {
            MailStore.Item(Id);
            MailStore.Items.Remove(Id.UniqueId);
            m_service.Trace("DeleteItem", $"'{Subject}'");
        }

        internal virtual void Validate()
        {
        }

        /// <summary>
        /// Stores a copy of the item under its id in the folder, as its newest change.
        /// </summary>
        internal void Store(StoredFolder folder)
        {
            Item stored = Copy(m_service);
            stored.m_folder = folder;
            stored.m_changeNumber = MailStore.NextChangeNumber();
            MailStore.Items[Id.UniqueId] = stored;
        }

        internal virtual Item Copy(ExchangeService service)
        {
            Item copy = (Item)MemberwiseClone();
            copy.m_service = service;
            copy.m_extendedProperties = m_extendedProperties.Copy();
            return copy;
        }
    }

    public class EmailMessage : Item
    {
        public EmailMessage(ExchangeService service) : base(service)
        {
        }

        public List<string> ToRecipients { get; private set; } = new List<string>();

        /// <summary>
        /// Delivers a copy to the Inbox of each recipient and keeps one in the sender's Sent Items.
        /// </summary>
        public void SendAndSaveCopy()
        {
            if (ToRecipients.Count == 0)
            {
                throw new InvalidOperationException("At least one recipient is required.");
            }
            foreach (string recipient in ToRecipients)
            {
                Id = new ItemId(MailStore.NewId());
                Store(MailStore.WellKnownFolder(recipient, WellKnownFolderName.Inbox));
            }
            Id = new ItemId(MailStore.NewId());
            Store(m_service.WellKnownFolder(WellKnownFolderName.SentItems));
            m_service.Trace("SendItem", $"'{Subject}' to {string.Join(", ", ToRecipients)}");
        }

        internal override Item Copy(ExchangeService service)
        {
            EmailMessage copy = (EmailMessage)base.Copy(service);
            copy.ToRecipients = new List<string>(ToRecipients);
            return copy;
        }
    }

    public class Contact : Item
    {
        public Contact(ExchangeService service) : base(service)
        {
        }

        public string GivenName { get; set; }
        public string Surname { get; set; }
        public string CompanyName { get; set; }
        public Dictionary<PhoneNumberKey, string> PhoneNumbers { get; private set; } = new Dictionary<PhoneNumberKey, string>();
        public Dictionary<EmailAddressKey, string> EmailAddresses { get; private set; } = new Dictionary<EmailAddressKey, string>();

        /// <summary>
        /// Saves into the Contacts folder.
        /// </summary>
        public void Save()
        {
            Subject = Subject ?? $"{GivenName} {Surname}".Trim();
            Save(new FolderId(m_service.WellKnownFolder(WellKnownFolderName.Contacts).Id));
        }

        internal override Item Copy(ExchangeService service)
        {
            Contact copy = (Contact)base.Copy(service);
            copy.PhoneNumbers = new Dictionary<PhoneNumberKey, string>(PhoneNumbers);
            copy.EmailAddresses = new Dictionary<EmailAddressKey, string>(EmailAddresses);
            return copy;
        }
    }
}
