/*
 * Serves customer invoice accounts through the generic module controller for
 * DoCustomerInvoiceAccount. It adds two lookups that hand their query string straight to the
 * service: one by tax code and one by free search text.
 */
using SelvoRio.Application.Contracts.Bussiness;
using Microsoft.Extensions.Logging;
using SelvoRio.HttpApi.Base;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Common.Models;
using SelvoRio.Application.Contracts.Bussiness.Dtos;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authorization;


namespace SelvoRio.HttpApi.Bussiness
{
    public class CustomerInvoiceAccountApiController: ModuleApiControllerBase<DoCustomerInvoiceAccount>
    {
        private readonly IDoCustomerInvoiceAccountService _service;
        public CustomerInvoiceAccountApiController(ILogger<ModuleApiControllerBase<DoCustomerInvoiceAccount>> logger,IDoCustomerInvoiceAccountService service) : base(logger, service) 
        {
            _service = service;
        }
        /// <summary>
        /// Neither lookup carries an Authorize attribute of its own, unlike the policy-guarded
        /// actions in the sibling controllers. Null or empty input is passed to the service without
        /// any check here.
        /// </summary>
        [HttpGet]
        public ResultModel<DoCustomerInvoiceAccount> GetInvoiceAccountByTaxCode(string taxCode)
        {
            return _service.GetInvoiceAccountByTaxCode(taxCode);
        }
        [HttpGet]
        public ResultModel<List<DoCustomerInvoiceAccount>> SearchInvoiceAccount(string input)
        {
            return _service.SearchInvoiceAccount(input);
        }

    }
}
