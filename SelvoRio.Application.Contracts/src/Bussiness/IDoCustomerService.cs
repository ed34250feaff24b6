/*
 * Customer contract keyed by the intergrationKey string: another system can create or update a
 * customer from a CustomerDto and delete it by that key. Filter returns a paged list inside a
 * ResultModel.
 */
using SelvoRio.Application.Contracts.Base;
using SelvoRio.Application.Contracts.Bussiness.Dtos;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Application.Contracts.Bussiness;

public interface IDoCustomerService : IBaseApplicationService<DoCustomer>
{
    ResultModel<DoCustomer> AddOrUpdate(string intergrationKey, CustomerDto model);

    ResultModel DeleteByIntergrationKey(string intergrationKey);

    ResultModel<PagedList<DoCustomer>> Filter(CustomerFilter model);
}
