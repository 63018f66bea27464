/*
 * Groups an Event, an Offering and its OfferingPrice into one object.
 */
namespace ZalreZa.Model
{
    public class Activity
    {
        public Event Event { get; set; }

        public Offering Offering { get; set; }

        public OfferingPrice Price { get; set; }
    }
}
