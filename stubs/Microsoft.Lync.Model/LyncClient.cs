// Stand-in for the running Lync client and its SDK (Microsoft.Lync.Model), which is not served
// here. It keeps contacts in memory by URI and a search finds them by URI. Nothing publishes
// presence or photos to it, so GetContactInformation returns null.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.Lync.Model
{
    public enum ContactInformationType
    {
        AccountEnabled,
        ActivityId,
        CentralizedLoggingContext_Version,
        Availability,
        DisplayName,
        EulaAccepted,
        FirstName,
        GroupingDomain,
        LastName,
        Personal_Note,
        PhotoETag,
        PhotoUrl,
        Position,
        Photo,
        Year
    }

    public enum ContactAvailability
    {
        Free,
        Busy,
        DoNotDisturb,
        TemporarilyAway,
        Away,
        Offline
    }

    public enum ContactSubscriptionRefreshRate
    {
        High
    }

    public class LyncClient
    {
        private static readonly LyncClient client = new LyncClient();

        public ContactManager ContactManager { get; } = new ContactManager();

        /// <summary>
        /// Always gives the one in-memory client; the flag is not used by the stand-in.
        /// </summary>
        public static LyncClient GetClient(bool ignored)
        {
            return client;
        }
    }

    public class ContactManager
    {
        private readonly Dictionary<string, Contact> contacts = new Dictionary<string, Contact>();

        /// <summary>
        /// Gives the contact kept under this URI, adding it on first use.
        /// </summary>
        public Contact GetContactByUri(string uri)
        {
            lock (contacts)
            {
                Contact contact;
                if (!contacts.TryGetValue(uri, out contact))
                {
                    contact = new Contact(uri);
                    contacts.Add(uri, contact);
                }
                return contact;
            }
        }

        /// <summary>
        /// Finds the kept contacts whose URI contains the search text, on a worker thread.
        /// </summary>
        public IAsyncResult BeginSearch(string searchText, AsyncCallback callback, object state)
        {
            Task<SearchResults> search = Task.Factory.StartNew(s =>
            {
                lock (contacts)
                {
                    return new SearchResults(contacts.Values.Where(c => c.Uri.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0).ToList());
                }
            }, state);
            if (callback != null)
            {
                search.ContinueWith(t => callback(t));
            }
            return search;
        }

        public SearchResults EndSearch(IAsyncResult asyncResult)
        {
            return ((Task<SearchResults>)asyncResult).Result;
        }

        public ContactSubscription CreateSubscription()
        {
            return new ContactSubscription();
        }
    }

    public class Contact
    {
        public Contact(string uri)
        {
            Uri = uri;
        }

        public string Uri { get; private set; }

        public event EventHandler<ContactInformationChangedEventArgs> ContactInformationChanged;

        public object GetContactInformation(ContactInformationType type)
        {
            return null;
        }
    }

    public class SearchResults
    {
        public SearchResults(IList<Contact> contacts)
        {
            Contacts = contacts;
        }

        public IList<Contact> Contacts { get; private set; }
    }

    public class ContactSubscription
    {
        private readonly List<Contact> contacts = new List<Contact>();

        public void AddContact(Contact contact)
        {
            contacts.Add(contact);
        }

        public void Subscribe(ContactSubscriptionRefreshRate refreshRate, IEnumerable<ContactInformationType> types)
        {
        }

        public void Unsubscribe()
        {
            contacts.Clear();
        }
    }

    public class ContactInformationChangedEventArgs : EventArgs
    {
        public IList<ContactInformationType> ChangedContactInformation { get; private set; }
    }
}
