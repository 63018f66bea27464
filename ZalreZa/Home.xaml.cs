/*
 * Home page whose button handlers each replace the app's main page with a new navigation stack
 * rooted at the chosen page, discarding the old stack instead of pushing onto it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalreZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Home : ContentPage
    {
        public Home()
        {
            InitializeComponent();
        }

        void OnSettingsClicked(object sender, EventArgs e)
        {
            // Setting MainPage rather than pushing leaves no back entry to Home in the new stack.
            Application.Current.MainPage = new NavigationPage(new Settings());
        }

        void OnHostLogin(object sender, EventArgs e)
        {
            Application.Current.MainPage = new NavigationPage(new HostLogin());
        }

        void OnAttendeeLogin(object sender, EventArgs e)
        {
            Application.Current.MainPage = new NavigationPage(new AttendeeLogin());
        }

        void QuickScan(object sender, EventArgs e)
        {
            // The "home" argument goes to the ScanBarcode constructor.
            Application.Current.MainPage = new NavigationPage(new ScanBarcode("home"));
        }
    }
}
