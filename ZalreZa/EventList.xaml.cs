/*
 * Shows the app-wide list of current events, stores the chosen one on the shared current activity
 * and moves on to the host page, or returns to host login.
 */
using System;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalreZa
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EventList : ContentPage
	{
		public EventList()
		{
            InitializeComponent();
            currentEvents.SelectedIndexChanged += CurrentEvents_SelectedIndexChanged;
            currentEvents.ItemsSource = ((App)Application.Current).currentEvents;
        }

        private void CurrentEvents_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        public void OnBackButtonClicked(object sender, EventArgs e)
        {
            // Assigning MainPage replaces the root page instead of pushing, so the new navigation
            // stack does not include this page.
            Application.Current.MainPage = new NavigationPage(new HostLogin());
        }

        /// <summary>
        /// With no selection, SelectedItem is null and the cast passes null through, so the
        /// activity's Event becomes null.
        /// </summary>
        public void OnNextButtonClicked(object sender, EventArgs e)
        {
            ((App)Application.Current).currentActivity.Event = (Model.Event) currentEvents.SelectedItem;
            Application.Current.MainPage = new NavigationPage(new HostPage());
        }
    }
}
