/*
 * Loads one sale order by id together with its customer and its many child collections, then works
 * out the total paid before returning it. The single filtered query is reused for several Include
 * and Load batches, and each batch runs as its own database query. Entity Framework Core attaches
 * the rows each batch brings back to the tracked order, so the later First call gets the order
 * with every loaded collection in place. The total paid is taken from the loaded receipts, so it
 * must come after the batch that loads them.
 */
using System;
using System.Linq;
using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Common.Enums;
using SelvoRio.EntityFramework.Models;
using Microsoft.Extensions.Logging;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Common.Models;

namespace SelvoRio.Application.Bussiness
{
    public sealed partial class DoSaleOrderService : BaseApplicationService<DoSaleOrder>, IDoSaleOrderService
    {
        public override ResultModel<DoSaleOrder> GetById(Guid id)
        {
            // Only builds the filtered query here; nothing runs until a Load or First is called on
            // it.
            var data = _uow.Repository<DoSaleOrder>().Table.Where(x => x.Id == id);

            // Covers the direct collections only; receipts must be here because the total paid
            // below sums them.
            data.Include(x => x.Customer)
                .Include(x => x.DoSaleOrderServices)
                .Include(x => x.DoSaleOrderReceiptions)
                .Include(x => x.DoSaleOrderRequestInfoHistories)
                .Include(x => x.DoSaleOrderDetailLines)
                .Include(x => x.DoSaleOrderInvoices)
                .Include(x => x.DoSaleOrderInvoiceInformations)
                .Load();


            // ThenInclude only continues from the most recent Include, so the parent collection is
            // named again to reach a second child collection of the same parent.
            data.Include(x => x.DoSaleOrderReceivingShippingContainers)
                .ThenInclude(x => x.DoSaleOrderReceivingShippingContainerDetailColdContainers)
                .Include(x => x.DoSaleOrderReceivingShippingContainers)
                .ThenInclude(x => x.DoSaleOrderReceivingShippingContainerDetailDangerousOfGoods)
                .Load();
            data.Include(x => x.DoSaleOrderReceivingShippingContainers)
                .ThenInclude(x => x.DoSaleOrderReceivingShippingContainerDetailIsos)
                .Include(x => x.DoSaleOrderReceivingShippingContainers)
                .ThenInclude(x => x.DoSaleOrderReceivingShippingContainerDetailOutOfGauges)
                .Load();
            data.Include(x => x.DoSaleOrderReceivingEmptyContainers)
                .ThenInclude(x => x.DoSaleOrderReceivingEmptyContainerDetailIsos)
                .Load();
            data.Include(x => x.DoSaleOrderUnloadingEmptyContainers)
                .ThenInclude(x => x.DoSaleOrderUnloadingEmptyContainerDetailIsos)
                .Include(x => x.DoSaleOrderSealServiceRegistrations)
                .ThenInclude(x => x.DoSaleOrderSealServiceRegistrationDetailLines)
                .Load();
            data.Include(x => x.DoSaleOrderUnloadingShippingContainers)
                .ThenInclude(x => x.DoSaleOrderUnloadingShippingContainerDetailColdContainers)
                .Include(x => x.DoSaleOrderUnloadingShippingContainers)
                .ThenInclude(x => x.DoSaleOrderUnloadingShippingContainerDetailOutOfGauges)
                .Include(x => x.DoSaleOrderUnloadingShippingContainers)
                .ThenInclude(x => x.DoSaleOrderUnloadingShippingContainerDetailDangerousOfGoods)
                .Include(x => x.DoSaleOrderUnloadingShippingContainers)
                .ThenInclude(x => x.DoSaleOrderUnloadingShippingContainerDetailIsos)
                .Load();

            data.Include(x => x.DoSaleOrderGateServiceRegistrations)
                .ThenInclude(x => x.DoSaleOrderGateServiceRegistrationDetailLines)
                .Include(x => x.DoSaleOrderInspections)
                .ThenInclude(x => x.DoSaleOrderInspectionDetailIsos)
                .Load();

            data.Include(x => x.DoSaleOrderForkliftServiceRegistrations)
                .Include(x => x.DoSaleOrderCutAndPressSealServiceRegistrations)
                .ThenInclude(x => x.DoSaleOrderCutAndPressSealServiceRegistrationDetailLines)
                .Include(x => x.DoSaleOrderFumigationRegistrations)
                .ThenInclude(x => x.DoSaleOrderFumigationRegistrationDetailIsos)
                .Load();

            // Runs one more query and throws if no order has this id; an id with no match gets
            // past the batch loads without error.
            var value = data.First();
            // Summed in memory from the loaded receipts, so amounts of 100 and 250 give 350, and
            // no receipts gives 0.
            value.TotalPaidAmount = value.DoSaleOrderReceiptions.Sum(x => x.Amount);

            return ReturnResultModel(value);
        }
    }
}
