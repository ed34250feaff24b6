/*
 * Order data for XmlSerializer: the root element shops holds one shop element built from
 * OrderInfo, whose properties each become the child element named in their XmlElement attribute.
 * The constructor creates OrderInfo so the shop element exists by default. Reference properties
 * left null, including the nested customer, installment, recurring and card objects, are left out
 * of the output, while value-type fields are always written.
 */
using System.Xml.Serialization;

namespace SelvoRio.Common.Models.PaymentModels
{

    /// <summary>
    /// The root is named shops although the object holds a single shop element.
    /// </summary>
    [XmlRoot("shops")]
    public class OrderPayooRequestModel
    {
        public OrderPayooRequestModel()
        {
            this.OrderInfo = new OrderInfo();
        }

        [XmlElement("shop")]
        public OrderInfo OrderInfo { get; set; }
    }

    public class OrderInfo
    {
        [XmlElement("username")]
        public string Username { get; set; }

        /// <summary>
        /// A long value type, so it is written even when left at 0.
        /// </summary>
        [XmlElement("shop_id")]
        public long ShopId { get; set; }

        [XmlElement("shop_title")]
        public string ShopTitle { get; set; }

        [XmlElement("shop_domain")]
        public string ShopDomain { get; set; }

        [XmlElement("shop_back_url")]
        public string ShopBackUrl { get; set; }

        [XmlElement("order_no")]
        public string OrderNo { get; set; }

        /// <summary>
        /// XmlSerializer writes decimals in invariant form, so 150000.5 becomes 150000.5 with a dot
        /// regardless of the machine's culture.
        /// </summary>
        [XmlElement("order_cash_amount")]
        public decimal OrderCashAmount { get; set; }

        /// <summary>
        /// A string, so the date's text format is whatever the caller puts in.
        /// </summary>
        [XmlElement("order_ship_date")]
        public string OrderShipDate { get; set; }

        [XmlElement("order_ship_days")]
        public int OrderShipDays { get; set; }

        [XmlElement("order_description")]
        public string OrderDescription { get; set; }

        [XmlElement("notify_url")]
        public string NotifyUrl { get; set; }

        [XmlElement("validity_time")]
        public string ValidityTime { get; set; }

        /// <summary>
        /// This element keeps the name JsonResponse in its own casing, unlike the snake_case names
        /// around it.
        /// </summary>
        [XmlElement("JsonResponse")]
        public string JsonResponse { get; set; }

        [XmlElement("customer")]
        public CustomerInfo Customer { get; set; }

        [XmlElement("MDD1")]
        public string MDD1 { get; set; }

        [XmlElement("MDD2")]
        public string MDD2 { get; set; }

        [XmlElement("customer_identifier")]
        public string CustomerIdentifier { get; set; }

        [XmlElement("count_down")]
        public string CountDown { get; set; }

        [XmlElement("direct_return_time")]
        public string DirectReturnTime { get; set; }

        /// <summary>
        /// Installment, RecurringInfo and Card are nested objects that are only written when
        /// assigned.
        /// </summary>
        [XmlElement("installment")]
        public InstallmentInfo Installment { get; set; }

        [XmlElement("recurring_info")]
        public RecurringInfo RecurringInfo { get; set; }

        [XmlElement("card")]
        public PaymentToken Card { get; set; }
    }

    public class InstallmentInfo
    {
        /// <summary>
        /// A single string, so any set of tenors travels as one text value.
        /// </summary>
        [XmlElement("tenors")]
        public string Tenors { get; set; }
    }

    public class RecurringInfo
    {
        [XmlElement("contract_no")]
        public string ContractNo { get; set; }

        [XmlElement("init_date")]
        public string InitDate { get; set; }

        /// <summary>
        /// A string, unlike OrderCashAmount, so no number formatting is applied to it.
        /// </summary>
        [XmlElement("billing_amount")]
        public string BillingAmount { get; set; }

        [XmlElement("billing_cycle")]
        public string BillingCycle { get; set; }
    }

    public class PaymentToken
    {
        /// <summary>
        /// These element names are lowercase with no underscore: customerid and token.
        /// </summary>
        [XmlElement("customerid")]
        public string CustomerId { get; set; }

        [XmlElement("token")]
        public string Token { get; set; }
    }
}
