/*
 * Shows an attendee's barcode data as the page's binding context, along with an agenda of
 * sessions. Selecting a session or pressing back replaces the app's main page with a new
 * navigation page. The event id given to the constructor decides whether back leads to the login
 * page or the attendee list.
 */
using ZalreZa.Model;
using System;
using Xamarin.Forms;
using Plugin.Media;
using System.Runtime.Serialization.Json;

namespace ZalreZa
{
    public partial class AttendeePage : ContentPage
    {
        private Barcode BarcodeData;
        /// <summary>
        /// This stays Guid.Empty unless a non-empty event id is passed in.
        /// </summary>
        private Guid _eventId = Guid.Empty;

        public AttendeePage(Barcode attendeeBarcode, Guid eventId)
        {
            InitializeComponent();
            // Selecting an agenda item opens that session's details.
            agenda.ItemSelected += (sender, e) =>
            {
                ShowSessionDetails(sender, e, ((AttendeeSession)e.SelectedItem).Session);
            };
            try
            {
                if (eventId != Guid.Empty) 
                {
                    _eventId = eventId;
                }
                if (attendeeBarcode != null) 
                {
                    BarcodeData = attendeeBarcode;
                    // When the barcode is null, this is never set, and ShowSessionDetails passes
                    // null barcode data.
                    this.BindingContext = BarcodeData;
                }
            }
            catch(Exception e)
            {
                DisplayAlert("Alert", "A error occurred while contacting the server." + e.Message, "OK");
            }
            
            CrossMedia.Current.Initialize();
        }

        private void OnBackClicked(object sender, EventArgs e) 
        {
            // No event was supplied, so back goes to login instead of the attendee list.
            if (_eventId == Guid.Empty)
            {
                Application.Current.MainPage = new NavigationPage(new AttendeeLogin());
            }
            else 
            {
                Application.Current.MainPage = new NavigationPage(new AttendeeList());
            }
        }

        /// <summary>
        /// This replaces the main page instead of pushing onto it, so no back stack leads back to
        /// this page.
        /// </summary>
        private void ShowSessionDetails(object sender, EventArgs e, Session s) => Application.Current.MainPage = new NavigationPage(new SessionInformaton(s, BarcodeData));
    }
}
