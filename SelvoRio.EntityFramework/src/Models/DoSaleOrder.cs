/*
 * Maps a sale order, the hub entity of this model. It belongs to one DoCustomer through CustomerId
 * and is the principal for many child sets, from detail lines and invoices to container and
 * service registrations. Each child set pairs with a SaleOrder navigation on the child through
 * InverseProperty. Columns hold decimal(18, 2) amounts, audit ids and datetimes, status ids, flags
 * and external reference numbers, while TotalPaidAmount is NotMapped and lives only on the loaded
 * object.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;

namespace SelvoRio.EntityFramework.Models;

    /// <summary>
    /// Composite index on CustomerId then StatusId suits queries that filter a customer's orders,
    /// optionally by status. A query on StatusId alone can't seek on it.
    /// </summary>
    [Index("CustomerId", "StatusId", Name = "NonClusteredIndex-20230803-215139")]
    public class DoSaleOrder:IEntity<Guid>
    {
        /// <summary>
        /// Creates every collection navigation as an empty HashSet. A new order can then receive
        /// child rows, such as detail lines, before saving, and enumeration never meets null.
        /// </summary>
        public DoSaleOrder()
        {
            DoRefundRequestDetails = new HashSet<DoRefundRequestDetail>();
            DoSaleOrderCreditNotes = new HashSet<DoSaleOrderCreditNote>();
            DoSaleOrderCutAndPressSealServiceRegistrations = new HashSet<DoSaleOrderCutAndPressSealServiceRegistration>();
            DoSaleOrderDetailLines = new HashSet<DoSaleOrderDetailLine>();
            DoSaleOrderForkliftServiceRegistrations = new HashSet<DoSaleOrderForkliftServiceRegistration>();
            DoSaleOrderFumigationRegistrations = new HashSet<DoSaleOrderFumigationRegistration>();
            DoSaleOrderGateServiceRegistrations = new HashSet<DoSaleOrderGateServiceRegistration>();
            DoSaleOrderInspections = new HashSet<DoSaleOrderInspection>();
            DoSaleOrderInvoiceInformations = new HashSet<DoSaleOrderInvoiceInformation>();
            DoSaleOrderInvoices = new HashSet<DoSaleOrderInvoice>();
            DoSaleOrderReceiptions = new HashSet<DoSaleOrderReceiption>();
            DoSaleOrderReceivingEmptyContainers = new HashSet<DoSaleOrderReceivingEmptyContainer>();
            DoSaleOrderReceivingShippingContainers = new HashSet<DoSaleOrderReceivingShippingContainer>();
            DoSaleOrderRequestInfoHistories = new HashSet<DoSaleOrderRequestInfoHistory>();
            DoSaleOrderSealServiceRegistrations = new HashSet<DoSaleOrderSealServiceRegistration>();
            DoSaleOrderServices = new HashSet<DoSaleOrderService>();
            DoSaleOrderUnloadingEmptyContainers = new HashSet<DoSaleOrderUnloadingEmptyContainer>();
            DoSaleOrderUnloadingShippingContainers = new HashSet<DoSaleOrderUnloadingShippingContainer>();
        }

        [Key]
        public Guid Id { get; set; }

        [StringLength(500)]
        public string Name { get; set; }

        /// <summary>
        /// Non-nullable, so every order must reference a customer; the Customer navigation below is
        /// tied to this column.
        /// </summary>
        public Guid CustomerId { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string Code { get; set; }

        /// <summary>
        /// StatusId is required while PreviousStatusId is nullable, so an order can carry a current
        /// status with no earlier one recorded.
        /// </summary>
        public Guid StatusId { get; set; }

        /// <summary>
        /// decimal(18, 2) keeps 16 digits before the point and 2 after, so the largest storable
        /// amount is 9999999999999999.99. The same holds for each amount column typed this way.
        /// </summary>
        [Column(TypeName = "decimal(18, 2)")]
        public decimal? TotalAmount { get; set; }

        public Guid? CreatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? CreatedDate { get; set; }

        public Guid? UpdatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? UpdatedDate { get; set; }

        [StringLength(500)]
        public string RejectReason { get; set; }

        [StringLength(500)]
        public string RequestCancelReason { get; set; }

        /// <summary>
        /// Non-nullable, so it is never null and starts false on a new order, unlike the nullable
        /// refund flags below.
        /// </summary>
        public bool IsCreatedOnD365 { get; set; }

        public Guid? PreviousStatusId { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string IntegrationKey { get; set; }

        /// <summary>
        /// Nullable bools have three states, so code reading them has to handle null as well as
        /// true and false.
        /// </summary>
        public bool? IsCreatedRefundRequest { get; set; }

        public bool? IsNeedCreateRefundRequest { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string SaleId { get; set; }

        /// <summary>
        /// Nullable int with no meaning fixed in this class; a null Type is distinct from 0.
        /// </summary>
        public int? Type { get; set; }

        [Column(TypeName = "decimal(18, 2)")]
        public decimal? RefundRequestAmount { get; set; }

        public bool IsDraft { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? EstimatedStartDate { get; set; }

        public int? TotalQuantity { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string OrgSalesId { get; set; }

        [Column(TypeName = "decimal(18, 2)")]
        public decimal? TaxAmount { get; set; }

        [Column(TypeName = "decimal(18, 2)")]
        public decimal? TotalAmountIncTax { get; set; }

        /// <summary>
        /// Allows 500 characters here, while DoSaleOrderForkliftServiceRegistration limits its
        /// BillOfLadingNumber and BookingNumber to 50. A value copied between them may not fit.
        /// </summary>
        [StringLength(500)]
        [Unicode(false)]
        public string BillOfLadingNumber { get; set; }

        [StringLength(500)]
        [Unicode(false)]
        public string BookingNumber { get; set; }

        /// <summary>
        /// NotMapped and non-nullable, so it is 0 on every order read from the database until code
        /// sets it.
        /// </summary>
        [NotMapped]
        public decimal TotalPaidAmount { get; set; }

        [ForeignKey("CustomerId")]
        [InverseProperty("DoSaleOrders")]
        public virtual DoCustomer Customer { get; set; }

        /// <summary>
        /// Virtual navigations let EF Core lazy-loading or change-tracking proxies override them
        /// when those are enabled. Otherwise they hold only what was loaded or added.
        /// </summary>
        [InverseProperty("SaleOrder")]
        public virtual ICollection<DoRefundRequestDetail> DoRefundRequestDetails { get; set; }

        [InverseProperty("SaleOrder")]
        public virtual ICollection<DoSaleOrderCreditNote> DoSaleOrderCreditNotes { get; set; }

        [InverseProperty("SaleOrder")]
        public virtual ICollection<DoSaleOrderCutAndPressSealServiceRegistration> DoSaleOrderCutAndPressSealServiceRegistrations { get; set; }

        [InverseProperty("SaleOrder")]
        public virtual ICollection<DoSaleOrderDetailLine> DoSaleOrderDetailLines { get; set; }

        [InverseProperty("SaleOrder")]
        public virtual ICollection<DoSaleOrderForkliftServiceRegistration> DoSaleOrderForkliftServiceRegistrations { get; set; }

        [InverseProperty("SaleOrder")]
        public virtual ICollection<DoSaleOrderFumigationRegistration> DoSaleOrderFumigationRegistrations { get; set; }

        [InverseProperty("SaleOrder")]
        public virtual ICollection<DoSaleOrderGateServiceRegistration> DoSaleOrderGateServiceRegistrations { get; set; }

        [InverseProperty("SaleOrder")]
        public virtual ICollection<DoSaleOrderInspection> DoSaleOrderInspections { get; set; }

        [InverseProperty("SaleOrder")]
        public virtual ICollection<DoSaleOrderInvoiceInformation> DoSaleOrderInvoiceInformations { get; set; }

        [InverseProperty("SaleOrder")]
        public virtual ICollection<DoSaleOrderInvoice> DoSaleOrderInvoices { get; set; }

        [InverseProperty("SaleOrder")]
        public virtual ICollection<DoSaleOrderReceiption> DoSaleOrderReceiptions { get; set; }

        [InverseProperty("SaleOrder")]
        public virtual ICollection<DoSaleOrderReceivingEmptyContainer> DoSaleOrderReceivingEmptyContainers { get; set; }

        [InverseProperty("SaleOrder")]
        public virtual ICollection<DoSaleOrderReceivingShippingContainer> DoSaleOrderReceivingShippingContainers { get; set; }

        [InverseProperty("SaleOrder")]
        public virtual ICollection<DoSaleOrderRequestInfoHistory> DoSaleOrderRequestInfoHistories { get; set; }

        [InverseProperty("SaleOrder")]
        public virtual ICollection<DoSaleOrderSealServiceRegistration> DoSaleOrderSealServiceRegistrations { get; set; }

        [InverseProperty("SaleOrder")]
        public virtual ICollection<DoSaleOrderService> DoSaleOrderServices { get; set; }

        [InverseProperty("SaleOrder")]
        public virtual ICollection<DoSaleOrderUnloadingEmptyContainer> DoSaleOrderUnloadingEmptyContainers { get; set; }

        [InverseProperty("SaleOrder")]
        public virtual ICollection<DoSaleOrderUnloadingShippingContainer> DoSaleOrderUnloadingShippingContainers { get; set; }
    }
