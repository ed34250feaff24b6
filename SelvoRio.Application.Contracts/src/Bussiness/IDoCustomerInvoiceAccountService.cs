/*
 * Invoice account contract that adds two lookups to the shared operations: one account found by
 * tax code, and a list of accounts matched by a free input string.
 */
using System.Collections.Generic;
using SelvoRio.Application.Contracts.Base;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Application.Contracts.Bussiness;

public interface IDoCustomerInvoiceAccountService : IBaseApplicationService<DoCustomerInvoiceAccount>
{
    ResultModel<DoCustomerInvoiceAccount> GetInvoiceAccountByTaxCode(string taxCode);

    ResultModel<List<DoCustomerInvoiceAccount>> SearchInvoiceAccount(string input);
}
