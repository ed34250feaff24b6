/*
 * Holds a customer's name, phone, address, city and email, each read and written by XmlSerializer
 * as an XML element with a lowercase name.
 */
using System.Xml.Serialization;

namespace SelvoRio.Common.Models.PaymentModels
{
    public class CustomerInfo
    {
        [XmlElement("name")]
        public string Name { get; set; }

        [XmlElement("phone")]
        public string Phone { get; set; }

        [XmlElement("address")]
        public string Address { get; set; }

        [XmlElement("city")]
        public string City { get; set; }

        [XmlElement("email")]
        public string Email { get; set; }
    }
}
