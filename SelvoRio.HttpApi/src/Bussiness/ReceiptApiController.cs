/*
 * Serves sale order receipts through the generic controller. The single-record read is guarded by
 * a per-record check from the receipt service, and the inherited listing is replaced by an empty
 * response.
 */
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;
using SelvoRio.HttpApi.Base;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;

namespace SelvoRio.HttpApi.Bussiness
{
    public class ReceiptApiController : ModuleApiControllerBase<DoSaleOrderReceiption>
    {
        private readonly IDoReceiptService _service;
        public ReceiptApiController(ILogger<ModuleApiControllerBase<DoSaleOrderReceiption>> logger,IDoReceiptService service) : base(logger, service)
        {
            _service = service;
        }

        [HttpGet]
        public override ResultModel<DoSaleOrderReceiption> GetById(Guid id)
        {
            // When this check returns true, the caller gets a NoPermission status and the base
            // read is never reached.
            if (_service.VerifyReceiptDataPermissionOfExternalUser(id))
            {
                return new ResultModel<DoSaleOrderReceiption>
                {
                    Status = Common.Enums.ResultStatus.NoPermission
                };
            }
            return base.GetById(id);
        }
        [HttpGet]
        public override ResultModel<IList<DoSaleOrderReceiption>> GetAll()
        {
            // Returns a new result model with default values and does not call the base listing,
            // so no receipts come back here.
            return new ResultModel<IList<DoSaleOrderReceiption>>();
        }
    }
}
