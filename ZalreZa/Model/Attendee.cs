/*
 * Holds an attendee's registration record. Newtonsoft honors the [DataContract] attribute, so only
 * [DataMember] members are read and written. fromJson turns a JSON object string into an instance.
 * TableName and Key give a table name and its key column as fixed strings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZalreZa.Model
{
    [DataContract]
    public class Attendee
    {
        public Attendee(string attendeeJson)
        {

        }

        /// <summary>
        /// Returns null instead of throwing on any failure: malformed JSON, a top-level array, or a
        /// value that cannot convert to a member's type, such as a non-Guid string in AttendeeId.
        /// </summary>
        public static Attendee fromJson(string attendeeJson)
        {
            try
            {
                JObject attendeeObject = JObject.Parse(attendeeJson);

                var attendeeToken = attendeeObject.ToObject(typeof(Attendee));

                if (attendeeToken is Attendee)
                {
                    return (Attendee)attendeeToken;
                }

                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// This property has no setter, so deserialization cannot change it, while serialization
        /// still emits the constant; Key works the same way.
        /// </summary>
        [DataMember]
        public string TableName
        {
            get
            {
                return "Attendee";
            }
        }

        [DataMember]
        public string Key 
        { 
            get
            {
                return "AttendeeId";
            }
        }

        [DataMember]
        public Guid AttendeeId { get; set; }

        [DataMember]
        public Guid RegistrationId { get; set; }

        [DataMember]
        public string RegistrationCode { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        /// <summary>
        /// Newtonsoft writes and reads a byte[] as a base64 string in JSON.
        /// </summary>
        [DataMember]
        public byte[] Barcode { get; set; }

        [DataMember]
        public string EMailAddress { get; set; }

        [DataMember]
        public string Phone { get; set; }

        [DataMember]
        public int Status { get; set; }

        [DataMember]
        public bool Deleted { get; set; }

        [DataMember]
        public List<AttendeeSession> Sessions { get; set; }

        [DataMember]
        public DateTime DateRegistered { get; set; }

        [DataMember]
        public Guid PaymentTypeId { get; set; }

        [DataMember]
        public List<Cart> Cart { get; set; }
    }
}
