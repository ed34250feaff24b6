/*
 * Product item contract keyed by the intergrationKey string for outside create, update and delete,
 * plus an asynchronous sale-price query.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SelvoRio.Application.Contracts.Base;
using SelvoRio.Application.Contracts.Bussiness.Dtos;
using SelvoRio.Common.Models;
using SelvoRio.Common.Models.D365Model;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Application.Contracts.Bussiness;

public interface IDoProductItemService : IBaseApplicationService<DoProductItem>
{
    ResultModel<DoProductItem> AddOrUpdate(string intergrationKey, ProductItemDto model);

    ResultModel DeleteByIntergrationKey(string intergrationKey);

    /// <summary>
    /// Takes a batch of request models and returns a plain list of response models, not a
    /// ResultModel.
    /// </summary>
    Task<List<ProductItemReponseModel>> GetSalePrices(IEnumerable<GetProductItemRequestModel> request);
}
