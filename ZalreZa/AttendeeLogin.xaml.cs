using System;
using System.Net;
using ZalreZa.Controller;
using ZalreZa.Model;
using Newtonsoft.Json.Linq;        
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.SimpleAudioPlayer;
using Newtonsoft.Json;

namespace ZalreZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttendeeLogin : ContentPage
    {
        public AttendeeLogin()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Click event handler for login button.  This is used when an attendee wants to checkin for 
        /// an event.
        /// 
        /// This uses the confirmation code to access information about the attendee. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnLoginButtonClicked(object sender, EventArgs e)
        {
            try
            {
                // The code becomes a path segment, so encoding keeps characters such as '/' or '?'
                // from changing the route.
                string parameter = WebUtility.UrlEncode(Confirmation.Text);
                // The route takes the confirmation code followed by a GUID; Guid.Empty is sent
                // here, and the same value is passed to AttendeePage.
                ApiResponse response = RegistrationAPI.getReqest("/Checkin/" + parameter  + "/"+ Guid.Empty.ToString(),"");
                if (response != null && response.success)
                {
                    // A successful response whose message is not a JSON object leaves the screen
                    // unchanged.
                    if (response.message is JObject)
                    {
                        Barcode code = ((JObject)response.message).ToObject<Barcode>();

                        // An unauthorized result is read as an earlier check-in; the alert is
                        // raised, then the attendee page still opens.
                        if (!response.authorization.authorized)
                        {
                            if (!response.authorization.authorized)
                            {
                                DisplayAlert("Alert", code.FirstName + " " + code.LastName + " has already checed in.", "OK");
                            }
                            // Replacing MainPage discards the navigation stack, so this screen is
                            // reached again only through explicit buttons.
                            Application.Current.MainPage = new NavigationPage(new AttendeePage(code,Guid.Empty));
                        }
                        else
                        {
                            Application.Current.MainPage = new NavigationPage(new AttendeePage(code,Guid.Empty));
                        }
                    }

                }
                else
                {
                    DisplayAlert("Alert", (string)response.message, "OK");
                }
            }
            catch (Exception error)
            {
                // Any failure, including the request itself, ends in this one alert with the
                // exception text appended.
                DisplayAlert("Alert", "A error occurred while contacting the server." + error.Message, "OK");
            }
            
            return;
        }

        /// <summary>
        /// Click event handler for the scan barcode button.  This has the barcode reader popup so the 
        /// attendee can scan their ticket for checkin.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnScanBarcodeButtonClicked(object sender, EventArgs e)
        {
            Application.Current.MainPage = new NavigationPage(new ScanBarcode("client"));
        }

        /// <summary>
        /// Click event handler for the back button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnBackClicked(object sender, EventArgs e)
        {
            Application.Current.MainPage = new NavigationPage(new Home());
        }

    }


}
