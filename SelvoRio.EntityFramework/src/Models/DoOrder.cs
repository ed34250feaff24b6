/*
 * Order header entity with a required customer key, an optional contact key, a total, a date and a
 * nullable status key. Its line items are reached through the DoOrderDetails collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelvoRio.EntityFramework.Models
{
    public partial class DoOrder
    {
        public DoOrder()
        {
            // Starting with an empty set means details can be added to a new order before it is
            // saved, without a null check.
            DoOrderDetails = new HashSet<DoOrderDetail>();
        }

        public Guid Id { get; set; }
        public string OrderNo { get; set; }
        public Guid CustomerId { get; set; }
        public Guid? ContactId { get; set; }
        public string Note { get; set; }
        public decimal TotalAmount { get; set; }
        public DateTime OrderDate { get; set; }
        /// <summary>
        /// Status is stored as a key, not as text; StatusName in the other partial is unmapped.
        /// </summary>
        public Guid? Status { get; set; }

        public virtual DoCustomer Customer { get; set; }
        public virtual ICollection<DoOrderDetail> DoOrderDetails { get; set; }
    }
}
