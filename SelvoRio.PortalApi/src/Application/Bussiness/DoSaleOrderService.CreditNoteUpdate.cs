/*
 * Creates or edits a sale-order credit note through the shared unit of work. A model without Id
 * becomes a new credit note that takes its status from the sale order, its organization from the
 * order's customer, and child rows from the model's details, attachments and receipts. A model
 * with Id only gets its detail lines replaced, and only when the stored note is not rejected. One
 * SaveChanges at the end commits either path.
 */
using Autofac.Core;
using AutoMapper.Internal;
using SelvoRio.Application.Base;
using SelvoRio.Application.Bussiness.MappingProfile;
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Application.Contracts.Bussiness.Dtos;
using SelvoRio.Application.Contracts.Bussiness.Request;
using SelvoRio.Authentication.Jwt;
using SelvoRio.Common.Constants;
using SelvoRio.Common.Enums;
using SelvoRio.Common.Extentions;
using SelvoRio.Common.Helpers;
using SelvoRio.Common.Models;
using SelvoRio.D365Client;
using SelvoRio.Domain.Uow;
using SelvoRio.EntityFramework.Common.Constants;
using SelvoRio.EntityFramework.Models;
using SelvoRio.PaymentOnlineClient;
using SelvoRio.SignalR.Models;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using MimeKit;
using Newtonsoft.Json;
using QRCoder;
using System;
using System.Linq;
using System.Net.Mail;
using System.Threading.Tasks;

namespace SelvoRio.Application.Bussiness
{
    public sealed partial class DoSaleOrderService : BaseApplicationService<DoSaleOrder>, IDoSaleOrderService
    {
        /// <summary>
        /// Fields other than detail lines are never written on the edit path, so Reason, Code and
        /// attachments keep their stored values.
        /// </summary>
        public async Task<ResultModel<DoSaleOrderCreditNote>> Update(DoSaleOrderCreditNote model)
        {
            // Falls back to an empty order so a missing DoSaleOrder is not itself dereferenced;
            // Customer is still forced with ! below.
            var saleOrder = model.DoSaleOrder ?? new DoSaleOrder();

            var rejectedStatus = DoSaleOrderConstants.Status.Rejected;
            DoSaleOrderCreditNote? entity = new();
            if (model.Id == null)
            {
                // StatusId comes from the sale order matching SaleOrderId, which must exist or the
                // ! dereference throws. Details are optional, since a null list yields null, but
                // attachments and receipts are forced with ! and must be supplied. Each receipt
                // gets a fresh Guid.
                entity = new DoSaleOrderCreditNote
                {
                    SaleOrderId = model.SaleOrderId,
                    InvoiceId = model.InvoiceId,
                    Code = model.Code,
                    StatusId = _uow.Repository<DoSaleOrder>().FirstOrDefault(x => x.Id == model.SaleOrderId)!.StatusId,
                    OrganizationId = saleOrder.Customer!.Id,
                    Reason = model.Reason,
                    DoSaleOrderCreditNoteDetails = model.DoSaleOrderDetail?.Select(x => new DoSaleOrderCreditNoteDetail
                    {
                        CreditNoteId = x.Id,
                        CurrencyId = x.CurrencyId,
                        ItemNumber = x.ItemNumber,
                        NetAmount = x.NetAmount,
                        ProductId = x.ProductId,
                        Quantity = x.Quantity,
                        TotalAmount = x.TotalAmount,
                        UnitPrice = x.UnitPrice
                    }).ToList(),
                    DoSaleOrderCreditNoteAttachments = model.DoSaleOrderAttachments!.Select(x => new DoSaleOrderCreditNoteAttachment
                    {
                        CreditNoteId = x.Id,
                        StorageUrl = x.StorageUrl,
                        Type = x.Type,
                    }).ToList(),
                    DoSaleOrderCreditNoteReceiptions = model.DoSaleOrderReceiptions!.Select(x => new DoSaleOrderCreditNoteReceiption
                    {
                        Id = Guid.NewGuid(),
                        Amount = x.Amount,
                        PaymentMethod = x.PaymentMethod,
                        Attachment = x.Attachment,
                        AmountBeforTax = x.AmountBeforTax,
                        AmountOfTax = x.AmountOfTax,
                        BankId = x.BankId
                    }).ToList()
                };
                // Add only stages the entity; nothing is written until SaveChanges.
                _uow.Repository<DoSaleOrderCreditNote>().Add(entity);
            }
            else
            {
                // An Id matching no row leaves entity null, and the next line throws.
                entity = _uow.Repository<DoSaleOrderCreditNote>().FirstOrDefault(x => x.Id == model.Id);
                // When Status.Code equals Rejected, both the delete and the replacement are
                // skipped, and the stored entity is returned unchanged.
                if (rejectedStatus != entity!.Status!.Code)
                {
                    // Deletes the stored detail rows by id before new ones are attached, so old
                    // and new lines do not both remain.
                    _uow.Repository<DoSaleOrderCreditNoteDetail>().Delete(x => entity.DoSaleOrderCreditNoteDetails!.Select(x => x.Id).Contains(x.Id));
                    // New details point back to model.Id. Unlike the create path,
                    // DoSaleOrderDetail is forced with ! here, so a null list throws.
                    entity.DoSaleOrderCreditNoteDetails = model.DoSaleOrderDetail!.Select(x => new DoSaleOrderCreditNoteDetail
                    {
                        CreditNoteId = model.Id,
                        CurrencyId = x.CurrencyId,
                        ItemNumber = x.ItemNumber,
                        NetAmount = x.NetAmount,
                        ProductId = x.ProductId,
                        Quantity = x.Quantity,
                        TotalAmount = x.TotalAmount,
                        UnitPrice = x.UnitPrice
                    }).ToList();
                }
            }

            // A single save commits the add, or the delete together with its replacement.
            _uow.SaveChanges();
            return ResultModel<DoSaleOrderCreditNote>.Create(entity!);
        }
    }
}
