/*
 * A place, described by building, room and a locationCode string.
 */
namespace ZalreZa.Model
{
    public class Location
    {
        public string building { get;set;}

        public string room { get; set; }

        public string locationCode { get; set; }
    }
}
