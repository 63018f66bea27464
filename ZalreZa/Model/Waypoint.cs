/*
 * Records a personId and a Location at a given timestamp.
 */
using System;
namespace ZalreZa.Model
{
    public class Waypoint
    {
        public string personId { get; set; }

        public DateTime timestamp { get; set; }

        public Location location { get; set; }

    }

}
