/*
 * Writes the outcome reported for a payment order onto its transaction row. It uses the row
 * version for optimistic concurrency, so a conflicting write returns null instead of overwriting
 * the row.
 */
using System.Linq;
using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Authentication.Jwt;
using SelvoRio.Common.Constants;
using SelvoRio.Common.Enums;
using SelvoRio.Common.Extentions;
using SelvoRio.Common.Helpers;
using SelvoRio.Common.Models;
using SelvoRio.Domain.Uow;
using SelvoRio.EntityFramework.Models;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SelvoRio.Application.Bussiness;

public sealed class DoPaymentTransactionService : BaseApplicationService<DoPaymentTransaction>, IDoPaymentTransactionService
{
    public DoPaymentTransactionService(IUnitOfWork uow, IUserManager userManager) : base(uow, userManager)
    {
    }

    public DoPaymentTransaction? GetPaymentTransactionByOrderNo(string orderNo, int status, string responseData)
    {
        var repo = _uow.Repository<DoPaymentTransaction>();
        try
        {
            // An incoming Success status sets the stored transaction, whatever its current status,
            // to Timeout and saves it.
            if (status == (int)PaymentStatusEnum.Success)
            {
                var entity = repo.Table.FirstOrDefault(x => x.OrderNo == orderNo);
                if(entity != null )
                {
                    entity.Status = (int)PaymentStatusEnum.Timeout;
                    entity.StatusName = PaymentStatusEnum.Timeout.ToString();
                    repo.Update(entity);
                    // Pinning the original RowVersion to the value just read makes the save check
                    // that version; a row changed meanwhile raises DbUpdateConcurrencyException,
                    // which is caught below.
                    _uow.DbContext.Entry(entity).OriginalValues["RowVersion"] = entity.RowVersion;
                    _uow.SaveChange();
                    return entity;
                }
                return null;
            }    

            // Otherwise only an InProgress row matches, or a Timeout row when the incoming status
            // is InProgress; for example, incoming InProgress with stored Timeout becomes Success
            // with the response data.
            var result = repo.Table.FirstOrDefault(x => x.OrderNo == orderNo && (x.Status == (int)PaymentStatusEnum.InProgress || (status == (int)PaymentStatusEnum.InProgress && x.Status == (int)PaymentStatusEnum.Timeout)));

            if (result != null)
            {
                result.Status = (int)PaymentStatusEnum.Success;
                result.StatusName = PaymentStatusEnum.Success.ToString();
                result.ResponseData = responseData;
                repo.Update(result);
                _uow.DbContext.Entry(result).OriginalValues["RowVersion"] = result.RowVersion;
                _uow.SaveChange();
                return result;
            }
        }
        catch (DbUpdateConcurrencyException)
        {
            // A concurrency conflict yields null, the same as finding no row.
            return null;
            
        }

        return null;
    }

    
}
