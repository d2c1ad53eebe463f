/*
 * Shows a Lync contact's photo and colours its background by presence, both driven by ContactUri.
 * Each change of ContactUri runs getContactPicture, which looks the contact up through LyncClient,
 * attaches a presence handler to it and loads its photo. When the contact's own sip URI differs,
 * it first rewrites ContactUri, which starts the load over with that URI. If the lookup or photo
 * fails, the placeholder is shown and the photo is sought through a contact search, then through a
 * temporary subscription that waits for a photo change. _contact holds the watched contact, and
 * Loaded and Unloaded attach and detach its handler.
 */
namespace Welsarex.ExtendedControls
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using Interfaces;
    using Microsoft.Lync.Model;

    public class PresenceIndicator : ContentControl
    {
        /// <summary>
        /// The default image is the placeholder from this assembly's resources, created once and
        /// shared as the default by every indicator; SetEmptyImage loads the same resource again.
        /// </summary>
        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register("Image", typeof(ImageSource), typeof(PresenceIndicator), new PropertyMetadata(new BitmapImage(new Uri(@"pack://application:,,,/Welsarex.ExtendedControls;component/Images/PictureEmpty.png"))));
        public static readonly DependencyProperty ContactUriProperty = DependencyProperty.Register("ContactUri", typeof(string), typeof(PresenceIndicator), new PropertyMetadata(onContactUriChangedCallback));
        public static readonly DependencyProperty IsPictureAvailableProperty = DependencyProperty.Register("IsPictureAvailable", typeof(bool), typeof(PresenceIndicator), new PropertyMetadata(null));
        /// <summary>
        /// Set by changePresence: 2 for DoNotDisturb and 0 for every other state.
        /// </summary>
        public static readonly DependencyProperty PresenceDisturbLineProperty = DependencyProperty.Register("PresenceDisturbLine", typeof(double), typeof(PresenceIndicator), new PropertyMetadata(null));

        /// <summary>
        /// The contact whose ContactInformationChanged handler drives the presence colours. It is
        /// replaced on each load in getContactPicture, after the handler has been detached from the
        /// previous one.
        /// </summary>
        private Contact _contact = null;
        /// <summary>
        /// Held so that at most one photo subscription is alive: GetImageViaSubscription ends the
        /// previous one before creating a new one.
        /// </summary>
        private ContactSubscription contactSubscription = null;
        
        public ImageSource Image
        {
            get
            {
                return (ImageSource)GetValue(ImageProperty);
            }

            set
            {
                SetValue(ImageProperty, value);
            }
        }

        public string ContactUri
        {
            get
            {
                return (string)GetValue(ContactUriProperty);
            }

            set
            {
                // The reset makes onContactUriChangedCallback reload after a code assignment. It
                // runs only through this setter, because bindings and XAML call SetValue directly.
                IsPictureAvailable = false;
                SetValue(ContactUriProperty, value);
            }
        }

        public bool IsPictureAvailable
        {
            get
            {
                return (bool)GetValue(IsPictureAvailableProperty);
            }

            set
            {
                SetValue(IsPictureAvailableProperty, value);
            }
        }

        public double PresenceDisturbLine
        {
            get
            {
                return (double)GetValue(PresenceDisturbLineProperty);
            }

            set
            {
                SetValue(PresenceDisturbLineProperty, value);
            }
        }

        /// <summary>
        /// The presence handler is detached on Unloaded and attached again on Loaded.
        /// </summary>
        public PresenceIndicator()
        {
            Loaded += new RoutedEventHandler(PresenceIndicator_Loaded);
            Unloaded += new RoutedEventHandler(PresenceIndicator_Unloaded);
        }

        private void PresenceIndicator_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded again after Unloaded (for example on a tab switch): the presence handler is
            // attached again, once, and the colours catch up on changes missed meanwhile.
            if (_contact != null)
            {
                UnhookContact();
                _contact.ContactInformationChanged += new EventHandler<ContactInformationChangedEventArgs>(contact_ContactInformationChanged);
                changePresence(_contact);
            }
        }

        private void PresenceIndicator_Unloaded(object sender, RoutedEventArgs e)
        {
            UnhookContact();
        }

        /// <summary>
        /// Removal works with a new delegate instance because delegates compare by target and
        /// method; if no handler is attached, nothing happens.
        /// </summary>
        private void UnhookContact()
        {
            if (_contact != null)
            {
                _contact.ContactInformationChanged -= new EventHandler<ContactInformationChangedEventArgs>(contact_ContactInformationChanged);
            }
        }

        static PresenceIndicator()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PresenceIndicator), new FrameworkPropertyMetadata(typeof(PresenceIndicator)));
            // Each indicator defaults to 50 by 50 unless Width or Height is set.
            WidthProperty.OverrideMetadata(typeof(PresenceIndicator), new FrameworkPropertyMetadata(50.0));
            HeightProperty.OverrideMetadata(typeof(PresenceIndicator), new FrameworkPropertyMetadata(50.0));
        }

        private static void onContactUriChangedCallback(DependencyObject dobj, DependencyPropertyChangedEventArgs args)
        {
            PresenceIndicator piIndicator = dobj as PresenceIndicator;
            if (piIndicator == null)
            {
                return;
            }

            // Through the ContactUri setter, IsPictureAvailable is already false here, so this
            // early return cannot apply on that path. Otherwise it keeps a picture that is already
            // shown when the URI text matches the old value.
            if (piIndicator.IsPictureAvailable && piIndicator.ContactUri == args.OldValue.ToString())
            {
                return;
            }

            piIndicator.getContactPicture();
        }

        public void getContactPicture()
        {
            // With an empty or null URI, only the placeholder is shown; _contact and the presence
            // colours stay as they were.
            if (string.IsNullOrEmpty(ContactUri))
            {
                SetEmptyImage();

                return;
            }

            ContactManager cManager = null;
            try
            {
                // Each missing piece throws, so the single catch below handles all of them with
                // the fallback path.
                LyncClient client = LyncClient.GetClient(false);
                if (client == null)
                {
                    throw new Exception("Lync client is not available !");
                }

                cManager = client.ContactManager;
                if (cManager == null)
                {
                    throw new Exception("Lync contact manager is not available !");
                }

                // Detaching before _contact is replaced keeps the old contact from driving this
                // control's colours.
                UnhookContact();
                _contact = cManager.GetContactByUri(ContactUri);
                if (_contact == null)
                {
                    throw new Exception("Lync contact not found !");
                }

                // When the contact's own URI is a different form of ContactUri and begins with
                // sip, assigning it goes through the setter and the changed-callback, which call
                // this method again with the contact's URI. On that pass the URIs match and the
                // handler is attached. Returning here avoids loading twice. A differing URI
                // without the sip prefix is kept and loaded as given.
                if ((_contact.Uri != ContactUri) && _contact.Uri.StartsWith("sip"))
                {
                    ContactUri = _contact.Uri;

                    return;
                }
                else
                {
                    _contact.ContactInformationChanged += new EventHandler<ContactInformationChangedEventArgs>(contact_ContactInformationChanged);
                }

                // Presence is set before the photo, so a contact without a photo still gets its
                // colours when SetImageFromContact throws into the catch.
                changePresence(_contact);
                SetImageFromContact(_contact);
            }
            catch (Exception exc)
            {
                // Presence colours are left as they were; the picture falls back to the
                // placeholder, then a search through the contact manager, when there is one,
                // tries to load the photo.
                exc.Log("getContactPicture");

                SetEmptyImage();
                // cManager is null when the client or the manager was missing, and then no search
                // is started.
                GetImageFromSearch(cManager);
            }
        }

        /// <summary>
        /// Searches by ContactUri and uses only the first result; when there are no results, the
        /// placeholder stays.
        /// </summary>
        private void GetImageFromSearch(ContactManager cManager)
        {
            if (cManager != null)
            {
                try
                {
                    // The callback may run outside the UI thread, so the URI check and the image
                    // are done through Utils.Queue. A different sip URI restarts loading through
                    // the ContactUri setter, as in getContactPicture.
                    cManager.BeginSearch(ContactUri, (ar) => 
                    {
                        SearchResults res = cManager.EndSearch(ar);
                       
                        if (res.Contacts.Count > 0)
                        {
                            Contact contact = res.Contacts[0];

                            Utils.Queue(this, () => 
                            { 
                                if ((contact.Uri != ContactUri) && contact.Uri.StartsWith("sip"))
                                {
                                    ContactUri = contact.Uri;

                                    return;
                                }

                                try
                                {
                                    SetImageFromContact(contact);
                                }
                                catch (Exception exc)
                                {
                                    exc.Log("GetImageFromSearch");
                                    
                                    // When the found contact gives no photo yet, a subscription is
                                    // used to wait for one.
                                    GetImageViaSubscription(contact);
                                }
                            });   
                        }
                    }, null);
                }
                catch (Exception exc)
                {
                    exc.Log("GetImageFromSearch");
                }
            }
        }

        /// <summary>
        /// Subscribes the contact for the listed information types and attaches a handler that
        /// loads the photo once it arrives.
        /// </summary>
        private void GetImageViaSubscription(Contact contact)
        {
            List<ContactInformationType> types = new List<ContactInformationType>();
            types.Add(ContactInformationType.AccountEnabled);
            types.Add(ContactInformationType.ActivityId);
            types.Add(ContactInformationType.CentralizedLoggingContext_Version);
            types.Add(ContactInformationType.Availability);
            types.Add(ContactInformationType.DisplayName);
            types.Add(ContactInformationType.EulaAccepted);
            types.Add(ContactInformationType.FirstName);
            types.Add(ContactInformationType.GroupingDomain);
            types.Add(ContactInformationType.LastName);
            types.Add(ContactInformationType.Personal_Note);
            types.Add(ContactInformationType.PhotoETag);
            types.Add(ContactInformationType.PhotoUrl);
            types.Add(ContactInformationType.Position);
            types.Add(ContactInformationType.Photo);
            types.Add(ContactInformationType.Year);

            // Ending the previous subscription first keeps contactSubscription the only live one.
            if (contactSubscription != null)
            {
                contactSubscription.Unsubscribe();
            }

            contactSubscription = LyncClient.GetClient(false).ContactManager.CreateSubscription();
            contactSubscription.AddContact(contact);
            // Refreshes at the high rate for the listed types. The photo change arrives through
            // subscribedContact_ContactInformationChanged.
            contactSubscription.Subscribe(Microsoft.Lync.Model.ContactSubscriptionRefreshRate.High, types);
            // Each call adds this handler to the contact; the handler removes itself after the
            // first photo change.
            contact.ContactInformationChanged += new EventHandler<Microsoft.Lync.Model.ContactInformationChangedEventArgs>(subscribedContact_ContactInformationChanged);
        }

        /// <summary>
        /// Reacts only when Photo is among the changed types.
        /// </summary>
        void subscribedContact_ContactInformationChanged(object sender, Microsoft.Lync.Model.ContactInformationChangedEventArgs e)
        {
            Contact contact = sender as Contact;
            if (contact == null)
            {
                return;
            }

            if (e.ChangedContactInformation.Contains(ContactInformationType.Photo))
            {
                Utils.Queue(this, () =>
                {
                    try
                    {
                        SetImageFromContact(contact);
                        // Unsubscribe is reached only after the image is set; if setting it
                        // throws, the error is logged and the subscription stays.
                        contactSubscription.Unsubscribe();
                    }
                    catch (Exception exc)
                    {
                        exc.Log("GetImageViaSubscription");
                    }
                });

                // The handler is detached right after the first photo change, even before the
                // queued image work has run, so the photo is loaded once.
                contact.ContactInformationChanged -= new EventHandler<ContactInformationChangedEventArgs>(subscribedContact_ContactInformationChanged);
            }
        }

        private void SetImageFromContact(Contact contact)
        {
            // With a blank URI, nothing is changed and IsPictureAvailable is not set.
            if (string.IsNullOrWhiteSpace(ContactUri))
            {
                return;
            }

            using (Stream ms = contact.GetContactInformation(Microsoft.Lync.Model.ContactInformationType.Photo) as Stream)
            {
                // Callers use this throw as the signal to fall back to the placeholder, the search
                // or the subscription.
                if (ms == null)
                {
                    throw new Exception("Lync contact picture not found !");
                }
                
                BitmapImage bi = new BitmapImage();
                bi.BeginInit();
                bi.StreamSource = ms;
                // OnLoad makes EndInit read the whole stream, so the bitmap stays usable after the
                // using block disposes the stream.
                bi.CacheOption = BitmapCacheOption.OnLoad;
                bi.EndInit();
                Image = bi;

                // Set only after Image holds the contact's photo.
                IsPictureAvailable = true;
            }
        }

        private void SetEmptyImage()
        {
            Image = new BitmapImage(new Uri(@"pack://application:,,,/Welsarex.ExtendedControls;component/Images/PictureEmpty.png"));
        }

        private void contact_ContactInformationChanged(object sender, ContactInformationChangedEventArgs e)
        {
            // Any change of contact information recomputes presence, and the handler reads
            // _contact rather than the sender.
            changePresence(_contact);
        }

        private void changePresence(Contact contact)
        {
            try
            {
                if (contact == null)
                {
                    return;
                }

                // Availability is read on the calling thread; only the UI changes are queued.
                object availability = contact.GetContactInformation(ContactInformationType.Availability);
                // When there is no availability, the colours stay as they were.
                if (availability == null)
                    return;

                Utils.Queue(this, () =>
                {
                    switch ((ContactAvailability)availability)
                    {
                        case ContactAvailability.Free:
                            Background = Brushes.GreenYellow;
                            PresenceDisturbLine = 0;
                            break;

                        case ContactAvailability.Busy:
                            Background = Brushes.Red;
                            PresenceDisturbLine = 0;
                            break;

                        case ContactAvailability.DoNotDisturb:
                            // DoNotDisturb shares Busy's red and is told apart only by
                            // PresenceDisturbLine 2.
                            Background = Brushes.Red;
                            PresenceDisturbLine = 2;
                            break;

                        case ContactAvailability.TemporarilyAway:
                        case ContactAvailability.Away:
                            Background = Brushes.Gold;
                            PresenceDisturbLine = 0;
                            break;

                        case ContactAvailability.Offline:
                            Background = Brushes.LightGray;
                            PresenceDisturbLine = 0;
                            break;

                        // Any other availability value falls back to white with no line.
                        default:
                            Background = Brushes.White;
                            PresenceDisturbLine = 0;
                            break;
                    }
                });
            }
            catch
            {
                // If reading availability throws, the indicator shows white with no line, the same
                // as the default case.
                Utils.Queue(this, () =>
                {
                    Background = Brushes.White;
                    PresenceDisturbLine = 0;
                });
            }
        }
    }
}
