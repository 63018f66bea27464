/*
 * Shows the attendee list for the current event, fetched from the server, and opens an attendee's
 * page when one is selected. The constructor reads the event id from the app, attaches the
 * selection handler, then calls LoadAttendees, which fills the list view from the
 * "/Attendees/{eventId}" response. Selecting an entry sends a "/Checkin/{code}/{eventId}" request
 * and, if the reply carries an object, turns it into a Barcode and replaces the main page with an
 * AttendeePage. Failures are reported through alerts rather than thrown.
 */
using System;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;
using ZalreZa.Controller;
using ZalreZa.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalreZa
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttendeeList : ContentPage
    {

        /// <summary>
        /// Event whose attendees are listed; it goes into both the list request and every check-in
        /// request, and is passed on to AttendeePage.
        /// </summary>
        private Guid _eventId;
        public AttendeeList()
        {
            InitializeComponent();
            // Taken from the application's currentActivity when the page is built, so that
            // activity and its Event must already be set or construction throws.
            _eventId = ((App)Application.Current).currentActivity.Event.EventId;
            // Select an item.
            attendees.ItemSelected += (sender, e) =>
            {
                // The list holds AttendeeSummaryView objects, which LoadAttendees deserializes
                // from the server array.
                AttendeeSummaryView item = (AttendeeSummaryView)e.SelectedItem;
                // URL-encoding keeps a code such as "A/1" as the single path segment "A%2F1", not
                // two segments.
                try
                {
                    //get url param
                    string regCode = System.Net.WebUtility.UrlEncode(item.AttendeeRegistrationCode);
                    //request resource
                    ApiResponse apiResponse = RegistrationAPI.getReqest("/Checkin/" + regCode + "/" + _eventId, "");

                    //if not API message error
                    if (apiResponse != null && apiResponse.success)
                    {
                        // A successful reply whose message is not a JSON object changes nothing
                        // and shows no alert.
                        if (apiResponse.message is JObject)
                        {

                            // The check-in reply message is mapped onto Barcode, whose names fill
                            // the alert and which seeds AttendeePage.
                            Barcode barcode = ((JObject)apiResponse.message).ToObject<Barcode>();

                            // Whether or not the reply is authorized, the attendee page opens; the
                            // unauthorized case first shows the already-checked-in alert.
                            if (apiResponse.authorization.authorized == false)
                            { //if not authorized
                                // DisplayAlert is not awaited, so the main page is replaced right
                                // after the alert is requested.
                                if (apiResponse.authorization.authorized == false)
                                {
                                    //already checked in alert
                                    DisplayAlert("Alert", barcode.FirstName + " " + barcode.LastName +
                                                          " has already checed in.", "OK");
                                }

                                //start attendee page
                                Application.Current.MainPage = new NavigationPage(new AttendeePage(barcode, _eventId));

                            }
                            else
                            {
                                //start attendee page
                                Application.Current.MainPage = new NavigationPage(new AttendeePage(barcode, _eventId));
                            }

                        }
                    }
                    else
                    {
                        //alert error
                        DisplayAlert("Alert", (string)apiResponse.message, "OK");
                    }
                }
                //alert general error
                catch (Exception exception)
                {
                    // Any exception from the request, the casts or page creation ends here, and
                    // its message is appended to the alert text.
                    DisplayAlert("Alert", "A error occurred while contacting the server." +
                                                  exception.Message, "OK");

                }
            };
            // Runs after the handler is attached, so the list is requested each time this page is
            // constructed.
            LoadAttendees();
        }

        /// <summary>
        /// Back button event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnBackButtonClicked(object sender, EventArgs e)
        {
            //start host page
            Application.Current.MainPage = new NavigationPage(new HostPage());
        }

        /// <summary>
        /// Method to load attendee list
        /// </summary>
        private void LoadAttendees()
        {
            // Network and null-response failures reach the outer catch; parsing failures are
            // alerted by the inner one.
            try
            {
                //request attendee list from server
                ApiResponse apiResponse = RegistrationAPI.getReqest("/Attendees/" + _eventId, "");


                //if not API message error
                if (apiResponse != null && apiResponse.success)
                {
                    //authorized
                    if (apiResponse.authorization.authorized == true)
                    {
                        // Any failure casting or converting the message leaves the list empty
                        // and is alerted.
                        try
                        {
                            //parse list
                            JArray jArray = (JArray)apiResponse.message;
                            //fill list view
                            attendees.ItemsSource = jArray.ToObject<ObservableCollection<AttendeeSummaryView>>();
                            // Set only after ItemsSource is assigned, so a failed parse leaves
                            // these defaults in place.
                            attendees.HorizontalScrollBarVisibility = ScrollBarVisibility.Always;
                            // Single selection means ItemSelected delivers one AttendeeSummaryView
                            // at a time.
                            attendees.SelectionMode = ListViewSelectionMode.Single;
                            // Walks the same objects now held by the list view, so changes made
                            // here apply to the displayed items.
                            foreach (AttendeeSummaryView attendeeSummary in attendees.ItemsSource)
                            {
                                // Only entries with a negative Status are recolored; all others
                                // keep their existing color.
                                if (attendeeSummary.Status < 0)
                                {
                                    attendeeSummary.color = Color.Green;
                                }
                   
                            }
                        }
                        catch (Exception exception)
                        {
                            // Reached when the message is not a JArray or its items cannot be
                            // converted.
                            DisplayAlert("Alert", "A error occurred while contacting the server." +
                                                  exception.Message, "OK");
                        }
                    }
                    else
                        DisplayAlert("Alert", apiResponse.message.ToString(), "OK");
                }
            }
            //alert general error
            catch (Exception exception)
            {
                // Catches exceptions thrown by the list request itself.
                DisplayAlert("Alert", "A error occurred while contacting the server." +
                                      exception.Message, "OK");

            }
        }
    }

}
