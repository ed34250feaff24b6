/*
 * Adds to the generic order operations an AddOrder call that reports through a ResultModel, a
 * lookup by order number string, and the list of orders for one customer id.
 */
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Base;
using System;
using System.Collections.Generic;

namespace SelvoRio.Service.Bussiness.Interfaces
{
    public interface IDoOrderService : IBaseService<DoOrder>
    {
        ResultModel AddOrder(DoOrder model);
        DoOrder GetByNo(string orderNo);
        IList<DoOrder> GetOrders(Guid customerId);
    }
}
