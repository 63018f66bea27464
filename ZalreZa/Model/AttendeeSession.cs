/*
 * Links an attendee to a session by their ids, with a Selected flag and an optional embedded
 * Session.
 */
using System;
namespace ZalreZa.Model
{
    public class AttendeeSession
    {
        public Guid AttendeeSessionId { get; set; }

        public Guid AttendeeId { get; set; }

        public Guid SessionId { get; set; }

        public bool Selected { get; set; }

        public Session Session { get; set; }

    }
}
