/*
 * A flattened record of what a barcode refers to: attendee, price option, ticket number, seat and
 * registration code. It also carries the event, offering, option and status as plain strings
 * rather than model types, plus the attendee's sessions and cart. Only [DataMember] members
 * serialize.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZalreZa.Model
{
    [DataContract]
    public class Barcode
    {
        /// <summary>
        /// Follows the same parse-and-convert path as Attendee.fromJson, returning null on any
        /// failure. Despite the parameter name, it accepts any JSON object that maps to Barcode.
        /// </summary>
        public static Barcode fromJson(string attendeeJson)
        {
            try
            {
                JObject attendeeObject = JObject.Parse(attendeeJson);

                var attendeeToken = attendeeObject.ToObject(typeof(Barcode));

                if (attendeeToken is Barcode)
                {
                    return (Barcode)attendeeToken;
                }

                return null;
            }
            catch
            {
                return null;
            }
        }

        [DataMember]
        public int Type { get; set; }

        [DataMember]
        public Guid AttendeeId { get; set; }

        [DataMember]
        public Guid OfferingPriceId { get; set; }

        /// <summary>
        /// For this value to bind, the JSON key must be spelled TicketNmber, since the member name
        /// is used as the key.
        /// </summary>
        [DataMember]
        public int TicketNmber { get; set; }

        [DataMember]
        public string Seat { get; set; }

        [DataMember]
        public string RegistrationCode { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string Event { get; set; }

        [DataMember]
        public string Offering { get; set; }

        [DataMember]
        public string Option { get; set; }

        [DataMember]
        public string Status { get; set; }

        [DataMember]
        public List<AttendeeSession> Sessions { get; set; }

        [DataMember]
        public List<Cart> Cart { get; set; }
    }
}
