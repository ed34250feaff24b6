/*
 * Maintains customer records that arrive from an external system by integration key, plus a
 * filtered, paged search. AddOrUpdate and DeleteByIntergrationKey both find the customer by that
 * key with an untracked query, then pass the entity to the base Insert, Update or Delete. Deletion
 * is refused while any sale order points at the customer.
 */
using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Application.Contracts.Bussiness.Dtos;
using SelvoRio.Authentication.Jwt;
using SelvoRio.Common.Constants;
using SelvoRio.Common.Extentions;
using SelvoRio.Common.Helpers;
using SelvoRio.Common.Models;
using SelvoRio.Domain.Uow;
using SelvoRio.EntityFramework.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;

namespace SelvoRio.Application.Bussiness;

public class DoCustomerService : BaseApplicationService<DoCustomer>, IDoCustomerService
{
    public DoCustomerService(IUnitOfWork uow, IUserManager userManager) : base(uow, userManager)
    {
    }

    /// <summary>
    /// Upserts the customer keyed by the integration key. On update, the new name, address, email
    /// and account are also copied into every invoice account sharing its tax code (none when the
    /// customer has no tax code).
    /// </summary>
    public ResultModel<DoCustomer> AddOrUpdate(string intergrationKey, CustomerDto model)
    {
        var result = new ResultModel<DoCustomer>();
        var entity = _uow.Repository<DoCustomer>().TableNoTracking.FirstOrDefault(x => x.IntegrationKey == intergrationKey);

        if(entity != null)
        {
            // The DTO writes onto the untracked entity found above, and audit fields are set
            // before the base Update saves it.
            model.UpdateToEntity(entity, intergrationKey);
            SetAuditFields(entity);
            result = Update(entity);

            // These rows are untracked, so each needs an explicit repository Update; the single
            // SaveChange after the loop writes them together.
            var invoiceAcctounts = _uow.Repository<DoCustomerInvoiceAccount>().TableNoTracking.Where(x=>x.TaxCode == entity.TaxExemptNumber && !string.IsNullOrEmpty(x.TaxCode)).ToList();

            foreach(var item in invoiceAcctounts)
            {
                item.CompanyName = entity.OrganizationName;
                item.Address = entity.FullPrimaryAddress;
                item.Email = entity.Email;
                item.CustomerAccount = entity.CustomerAccount;
                _uow.Repository<DoCustomerInvoiceAccount>().Update(item);

            }
            _uow.SaveChange();

        }
        else
        {
            // When no customer has this key, a new one is created from the DTO carrying the same
            // key.
            entity = new DoCustomer();
            model.UpdateToEntity(entity, intergrationKey);
            SetAuditFields(entity);
            result = Insert(entity);

        }

        return result;
    }

    public ResultModel DeleteByIntergrationKey(string intergrationKey)
    {
        // If no customer has the key, this default result is returned unchanged and nothing is
        // deleted.
        ResultModel result = new ResultModel();
        var entity = _uow.Repository<DoCustomer>().TableNoTracking.FirstOrDefault(x => x.IntegrationKey == intergrationKey);
        if (entity != null)
        {
            // Any sale order referencing the customer returns WARNING and leaves the record in
            // place.
            if(_uow.Repository<DoSaleOrder>().TableNoTracking.Any(x=>x.CustomerId == entity.Id))
            {
                return new ResultModel(Common.Enums.ResultStatus.WARNING, null, new string[] { "This data already using in SO, so we cannot delete this record!" });
            }

            result = Delete(entity);
        }
        return result;
    }

    public ResultModel<PagedList<DoCustomer>> Filter(CustomerFilter model)
    {
        var query = _uow.Repository<DoCustomer>().TableNoTracking;

        // Each non-empty keyword adds its own condition, so all given keywords must match
        // together.
        if (!string.IsNullOrEmpty(model.Keyword))
        {
            query = query.Where(x => x.OrganizationName.Contains(model.Keyword));
        }

        if(!string.IsNullOrEmpty(model.KeywordAccount))
        {
            query = query.Where(x => x.CustomerAccount.Contains(model.KeywordAccount));

        }

        if (!string.IsNullOrEmpty(model.KeywordTaxCode))
        {
            query = query.Where(x => x.TaxExemptNumber.Contains(model.KeywordTaxCode));

        }

        if (!string.IsNullOrEmpty(model.KeywordAddress))
        {
            query = query.Where(x => x.FullPrimaryAddress.Contains(model.KeywordAddress));

        }

        if (!string.IsNullOrEmpty(model.KeywordEmail))
        {
            query = query.Where(x => x.Email.Contains(model.KeywordEmail));

        }

        if (!string.IsNullOrEmpty(model.KeywordTel))
        {
            query = query.Where(x => x.PhoneNumber.Contains(model.KeywordTel));

        }

        // This one keyword matches either the tax code or the organization name.
        if (!string.IsNullOrEmpty(model.KeywordNameAndTaxCode))
        {
            query = query.Where(x => x.TaxExemptNumber.Contains(model.KeywordNameAndTaxCode)
            || x.OrganizationName.Contains(model.KeywordNameAndTaxCode));

        }

        // Ordering descending on a boolean puts matches first: with CustomerIdSelected 5, customer
        // 5 leads the first page if it passes the filters, and the rest follow newest first.
        query = query.OrderByDescending(o => o.Id == model.CustomerIdSelected )
            .ThenByDescending(o => o.CreatedDate);

        return ReturnResultModel( new PagedList<DoCustomer>(query, model.PageIndex, model.PageSize));
    }

  
}
