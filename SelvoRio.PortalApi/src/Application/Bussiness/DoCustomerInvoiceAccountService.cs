/*
 * Manages the invoice accounts a logged-in customer keeps for billing, keyed to
 * CurrentUser.CustomerId. Insert rejects duplicates within that customer. The two lookup methods
 * read customer records by tax code or name and turn them into unsaved invoice-account drafts
 * prefilled from the customer, leaving out any tax code the current customer already holds. All
 * reads use untracked queries.
 */
using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Authentication.Jwt;
using SelvoRio.Common.Enums;
using SelvoRio.Common.Models;
using SelvoRio.Domain.Uow;
using SelvoRio.EntityFramework.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvoRio.Application.Bussiness;

public class DoCustomerInvoiceAccountService : BaseApplicationService<DoCustomerInvoiceAccount>, IDoCustomerInvoiceAccountService
{
    public DoCustomerInvoiceAccountService(IUnitOfWork uow, IUserManager userManager) : base(uow, userManager)
    {
    }

    public override ResultModel<DoCustomerInvoiceAccount> Insert(DoCustomerInvoiceAccount entity)
    {
        // A duplicate is any existing account of the same customer with the same tax code or the
        // same company name; either match alone blocks the insert.
        if (_uow.Repository<DoCustomerInvoiceAccount>().TableNoTracking.Any(x =>x.CustomerId == CurrentUser.CustomerId
            && (x.TaxCode == entity.TaxCode || x.CompanyName == entity.CompanyName)))

        {
            // Returns INVALID with no data and skips the base insert, so nothing is written.
            return ReturnResultModel<DoCustomerInvoiceAccount>(ResultStatus.INVALID, null, "Data already exists!");
        }
        return base.Insert(entity);
    }

    public ResultModel<DoCustomerInvoiceAccount?> GetInvoiceAccountByTaxCode(string taxCode)
    {
        // Only the first customer whose tax exempt number equals the code is used; the result
        // carries null data when no customer matches, the user has no customer id, or the code is
        // already saved for that customer.
        var customer = _uow.Repository<DoCustomer>().TableNoTracking.FirstOrDefault(x => x.TaxExemptNumber == taxCode);
        if(customer != null)
        {
            if(CurrentUser.CustomerId.HasValue)
            {
                if(_uow.Repository<DoCustomerInvoiceAccount>().TableNoTracking.Any(x=>x.CustomerId == CurrentUser.CustomerId && x.TaxCode == taxCode))
                {
                    return ReturnResultModel<DoCustomerInvoiceAccount?>(null);

                }

                // Built but not saved; the caller gets a draft copied from the matched customer.
                DoCustomerInvoiceAccount invoiceAccount = new DoCustomerInvoiceAccount
                {
                    CustomerId = CurrentUser.CustomerId.Value,
                    CompanyName = customer.OrganizationName,
                    Address = customer.FullPrimaryAddress,
                    Email = customer.Email,
                    CustomerAccount = customer.CustomerAccount,
                    TaxCode = customer.TaxExemptNumber


                };

                return ReturnResultModel<DoCustomerInvoiceAccount?>(invoiceAccount);

            }
        }
        return ReturnResultModel<DoCustomerInvoiceAccount?>(null);

    }

    public ResultModel<List<DoCustomerInvoiceAccount>> SearchInvoiceAccount(string input)
    {
        List<DoCustomerInvoiceAccount> invoiceAccounts = new List<DoCustomerInvoiceAccount>();

        // Inputs shorter than three characters, such as "ab", return an empty list without
        // querying.
        if(input.Length < 3)
        {
            return ReturnResultModel<List<DoCustomerInvoiceAccount>>(invoiceAccounts);

        }
        var customers = _uow.Repository<DoCustomer>().TableNoTracking.Where(x => (x.TaxExemptNumber !=null && x.TaxExemptNumber.Contains(input))
        || (x.OrganizationName != null && x.OrganizationName.Contains(input))).ToList();

        foreach (var customer in customers)
        {
            if (CurrentUser.CustomerId.HasValue)
            {
                // One existence query runs per matched customer; customers whose tax code is
                // already saved for this user are left out.
                if (!_uow.Repository<DoCustomerInvoiceAccount>().TableNoTracking.Any(x => x.CustomerId == CurrentUser.CustomerId && x.TaxCode == customer.TaxExemptNumber))
                {
                    DoCustomerInvoiceAccount invoiceAccount = new DoCustomerInvoiceAccount
                    {
                        CustomerId = CurrentUser.CustomerId.Value,
                        CompanyName = customer.OrganizationName,
                        Address = customer.FullPrimaryAddress,
                        Email = customer.Email,
                        CustomerAccount = customer.CustomerAccount,
                        TaxCode = customer.TaxExemptNumber


                    };

                    invoiceAccounts.Add(invoiceAccount);

                }

            }
        }
        return ReturnResultModel<List<DoCustomerInvoiceAccount>>(invoiceAccounts);
    }
}
