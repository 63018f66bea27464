/*
 * One cart line for an attendee, tied to an OfferingPriceId, with name, cost, quantity, a Multiple
 * flag and an optional DiscountCode with its Discount amount. As in Attendee, only [DataMember]
 * members serialize, and TableName and Key are fixed read-only strings.
 */
using System;
using System.Runtime.Serialization;

namespace ZalreZa.Model
{
    [DataContract]
    public class Cart
    {
        [DataMember]
        public string TableName 
        { 
            get
            {
                return "Cart";
            }
        }

        [DataMember]
        public string Key 
        {
            get
            {
                return "CartId";
            }
        }

        [DataMember]
        public Guid CartId { get; set; }

        [DataMember]
        public Guid OfferingPriceId { get; set; }

        [DataMember]
        public Guid AttendeeId { get; set; }

        [DataMember]
        public string Name { get; set; }
         
        [DataMember]
        public decimal Cost { get; set; }

        [DataMember]
        public int Quantity { get; set; }

        [DataMember]
        public bool Multiple { get; set; }

        [DataMember]
        public string DiscountCode { get; set; }

        [DataMember]
        public decimal Discount { get; set; }

    }
}
