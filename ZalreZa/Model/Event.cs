/*
 * An event as the server lists it: its Guid and name.
 */
using System;

namespace ZalreZa.Model
{
    public class Event
    {
        public Guid EventId { get; set; }

        public string Name { get; set; }
    }
}
