/*
 * A schedule entry that also serves as a Xamarin.Forms binding source, because its ShowDetails
 * command opens a details page for that session. StartTime and EndTime are TimeSpan values kept
 * separate from SessionDate.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace ZalreZa.Model
{
    public class Session
    {
        /// <summary>
        /// Each instance builds its own Command bound to its own GoToDetailsPage, so tapping an
        /// item in a bound list opens that exact session.
        /// </summary>
        public Session()
        {
            ShowDetails = new Command(GoToDetailsPage);
        }

        public ICommand ShowDetails { get; set; }

        public Guid SessionId { get; set; }

        public Guid EventId { get; set; }

        public string ShortDescription { get; set; }

        public string LongDescription { get; set; }

        public DateTime SessionDate { get; set; }

        public TimeSpan StartTime { get; set; }

        public TimeSpan EndTime { get; set; }

        public float Cost { get; set; }

        public bool IsFeature { get; set; }

        public Guid VenueSpaceId { get; set; }

        public string Title { get; set; }

        public string BackgroundColor { get; set; }

        public string Style { get; set; }

        public int SortOrder { get; set; }

        public Guid SessionGroupId { get; set; }

        public string ZoomInfo { get; set; }

        public int EventSpaceId { get; set; }

        public Guid FormId { get; set; }

        public Guid SessionGroupID { get; set; }

        public bool IsDeleted { get; set; }

        /// <summary>
        /// Replaces MainPage outright with a new NavigationPage, so the previous page stack is
        /// dropped rather than pushed onto. null is passed as the second argument.
        /// </summary>
        public void GoToDetailsPage()
        {
            Application.Current.MainPage = new NavigationPage(new SessionInformaton(this, null));
        }
    }
}
