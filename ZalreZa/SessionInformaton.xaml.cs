/*
 * Shows one session's details by binding the page to it, and keeps the attendee's barcode so the
 * back button can rebuild the attendee page.
 */
using ZalreZa.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalreZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SessionInformaton : ContentPage
    {
        private Barcode _attendeeBarcode;

        private Session currentSession { get; set; }
        public SessionInformaton(Session selectedSession, Barcode attendeeBarcode)
        {
            
            InitializeComponent();
            _attendeeBarcode = attendeeBarcode;
            currentSession = selectedSession;
            // XAML bindings on this page resolve against the session object itself.
            BindingContext = selectedSession;
        }

        private void BackButtonClicked(System.Object sender, System.EventArgs e)
        {
            AttendeePage attendeePage = new AttendeePage(_attendeeBarcode, 
                                                         System.Guid.Empty);
            // Replaces the app's main page rather than popping, so the earlier navigation stack is
            // discarded.
            Application.Current.MainPage = new NavigationPage(attendeePage);
        }
    }
}
