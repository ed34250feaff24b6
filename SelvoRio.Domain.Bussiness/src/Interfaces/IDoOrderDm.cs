/*
 * Order service contract: adding an order yields an AddOrderResult rather than a count, and orders
 * are found by order number or listed per customer id.
 */
using SelvoRio.Common.Models;
using SelvoRio.Domain.Base;
using SelvoRio.EntityFramework.Models;
using System;
using System.Collections.Generic;
using SelvoRio.EntityFramework.ViewModels;

namespace SelvoRio.Domain.Bussiness.Interfaces
{
    public interface IDoOrderDm : IBaseDomain<DoOrder>
    {
        AddOrderResult AddOrder(DoOrder model);

        DoOrder GetByNo(string orderNo);

        IList<DoOrder> GetOrders(Guid customerId);
    }
}
