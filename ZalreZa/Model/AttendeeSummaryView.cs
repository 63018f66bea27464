/*
 * One attendee row: registration code, names, status as number and text, and a Xamarin.Forms
 * color.
 */
using Xamarin.Forms;

namespace ZalreZa.Model
{
    public class AttendeeSummaryView
    {
        public string AttendeeRegistrationCode { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string StatusText { get; set; }

        public int Status { get; set; }

        public Color color { get; set; }
    }
}
