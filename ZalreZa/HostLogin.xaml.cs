/*
 * Handles host login: the password passes through Security.EncryptStringAES and Base64, then goes
 * with the username to the registration API. An authorized, successful reply is stored on the App,
 * events are loaded into App.currentEvents, and only then does the main page become EventList.
 * Failures show alerts, and the back button returns to Home.
 */
using ZalreZa.Controller;
using ZalreZa.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZalreZa.Utils;
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace ZalreZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HostLogin : ContentPage
    {
        public HostLogin()
        {
            InitializeComponent();
        }

        private void OnHostLogin(object sender, EventArgs e)
        {
            // This stays false unless the reply passes all three checks, so a null, unauthorized
            // or unsuccessful reply ends in the not-found alert.
            bool success = false;
            string encodedPassword = Convert.ToBase64String(Security.EncryptStringAES(Password.Text));
            try
            {
                ApiResponse response = RegistrationAPI.getReqest("/Login/" + Username.Text, encodedPassword);
                
                if (response != null && response.authorization.authorized && response.success)
                {
                    success = true;
                    ((App)Application.Current).logedInUser = response.authorization;
                    // This runs before the page switch, so currentEvents is already filled, or
                    // left unchanged on failure, when EventList is built.
                    LoadEvents();
                    Application.Current.MainPage = new NavigationPage(new EventList());
                }
            }
            catch (Exception ex)
            {
                // After an exception, both this alert and the not-found alert below appear.
                success = false;
                DisplayAlert("Alert", "A error occurred while contacting the server." + ex.Message, "OK");
            }
            if (!success)
            {
                DisplayAlert("Alert", "Unable to locate the user provided: (" + Username.Text + ")", "OK");
            }

           
        }
        void BackClicked(System.Object sender, System.EventArgs e)
        {
            Application.Current.MainPage = new NavigationPage(new Home());
        }
        void LoadEvents()
        {
            try
            {
                ApiResponse response = RegistrationAPI.getReqest("/Events", "");
                if (response != null && response.success)
                {
                    if (response.authorization.authorized)
                    {
                        try
                        {
                            // The cast throws if message is not a JSON array, and the inner catch
                            // shows that as an alert; a null or unsuccessful reply shows nothing.
                            JArray json = (JArray)response.message;
                            ((App)Application.Current).currentEvents = json.ToObject<List<Event>>();
                        }
                        catch (Exception ex)
                        {
                            DisplayAlert("Alert", "A error occurred while contacting the server." + ex.Message, "OK");
                        }
                    }
                    else
                    {
                        DisplayAlert("Alert", response.message.ToString(), "OK");
                    }
                }
            }
            catch(Exception ex)
            {
                DisplayAlert("Alert", "A error occurred while contacting the server." + ex.Message, "OK");
            }
        }
    }
}
