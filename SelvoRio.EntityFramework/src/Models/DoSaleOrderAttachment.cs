using System;

namespace SelvoRio.EntityFramework.Models
{
    // An attachment sent with a credit-note request (DoSaleOrderCreditNote.DoSaleOrderAttachments);
    // request data only, no table.
    public class DoSaleOrderAttachment
    {
        public Guid Id { get; set; }

        public string StorageUrl { get; set; }

        public int? Type { get; set; }
    }
}
