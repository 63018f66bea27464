/*
 * Host dashboard page that shows the logged-in user's full name and moves to barcode scanning, the
 * attendee list, the event list or home. Each handler replaces the app's MainPage with a new
 * NavigationPage instead of pushing, so no back stack is kept.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalreZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HostPage : ContentPage
    {
        public string hostName { get; private set; } = "";
        string eventName = "";

        public HostPage()
        {
            InitializeComponent();

            // App.Current must be the App type and a user must be logged in before this page is
            // constructed.
            hostName = ((App)App.Current).logedInUser.firstName + " " + ((App)App.Current).logedInUser.lastName;
            // With no current event, eventName stays empty.
            if (((App)App.Current).currentActivity.Event != null)
            {
                eventName = ((App)App.Current).currentActivity.Event.Name;
            }
            // Binding to the page itself lets the XAML read hostName.
            BindingContext = this;
        }

        void OnBarcodeButtonClicked(object sender, EventArgs e)
        {
            Application.Current.MainPage = new NavigationPage(new ScanBarcode("host"));
        }

        void OnUsersButtonClicked(object sender, EventArgs e)
        {
            Application.Current.MainPage = new NavigationPage(new AttendeeList());
        }
        void OnLogout(object sender, EventArgs e)
        {
            Application.Current.MainPage = new NavigationPage(new Home());
        }

        void OnEventClicked(object sender, EventArgs e)
        {
            Application.Current.MainPage = new NavigationPage(new EventList());
        }

    }
}
