/*
 * Holds state shared across pages (the logged-in user, the current activity and its events) and
 * chooses the API base address; the constructor opens Home inside a NavigationPage.
 */
using ZalreZa.Model;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZalreZa {
    public partial class App : Application {
        public AuthRequest logedInUser { get; set; }
        public Model.Activity currentActivity { get; set; }
        public List<Event> currentEvents { get; set; }

        public bool testMode { get; set; }
        /// <summary>
        /// Test mode always wins; otherwise the ZALREZA_API environment variable overrides the
        /// default address, which is used when the variable is unset.
        /// </summary>
        public string apiEndpoint {
            get {
                if (testMode) {
                    return "https://apit.events-signup.example/api/Mobile";
                }
                return System.Environment.GetEnvironmentVariable("ZALREZA_API") ?? "https://api.events-signup.example/api/Mobile";
            }
        }

        public App () {
            InitializeComponent ();

            MainPage = new NavigationPage ( new Home () );
            // currentActivity starts non-null, while logedInUser and currentEvents stay null until
            // assigned.
            currentActivity = new Model.Activity ();
        }

        protected override void OnStart () {
            // Handle when your app starts
        }

        protected override void OnSleep () {
            // Handle when your app sleeps
        }

        protected override void OnResume () {
            // Handle when your app resumes
        }
    }
}
