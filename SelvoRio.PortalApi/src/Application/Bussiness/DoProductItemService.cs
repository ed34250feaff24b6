/*
 * Keeps local product item records in step with an external integration key, and fetches sale
 * prices from the D365 product service. AddOrUpdate and DeleteByIntergrationKey look the record up
 * by that key with a no-tracking query. They then hand the entity to the inherited Update, Insert
 * or Delete, which builds the result. Deletion is refused while a sale order detail line still
 * refers to the product.
 */
using AutoMapper;
using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Application.Contracts.Bussiness.Dtos;
using SelvoRio.Authentication.Jwt;
using SelvoRio.Common.Enums;
using SelvoRio.Common.Models;
using SelvoRio.Common.Models.D365Model;
using SelvoRio.D365Client.Interfaces;
using SelvoRio.Domain.Uow;
using SelvoRio.EntityFramework.Models;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SelvoRio.Application.Bussiness
{
    public class DoProductItemService : BaseApplicationService<DoProductItem>, IDoProductItemService
    {
        private IProductItemsD365Service _productItemsD365Service;
        public DoProductItemService(
            IUnitOfWork uow, IUserManager userManager,
            IProductItemsD365Service productItemsD365Service
            ) : base(uow, userManager)
        {
            _productItemsD365Service = productItemsD365Service;
        }
        public ResultModel<DoProductItem> AddOrUpdate(string intergrationKey, ProductItemDto model)
        {
            var result = new ResultModel<DoProductItem>();
            // A key that matches no record leads to an insert, so the integration key is what ties
            // repeated calls to a single record.
            var data = _uow.Repository<DoProductItem>().TableNoTracking.FirstOrDefault(x => x.IntegrationKey == intergrationKey);
            if (data != null)
            {
                // In both branches the DTO is mapped onto the entity together with the key, and
                // audit fields are set before the base method saves it.
                model.UpdateToEntity(data, intergrationKey);
                SetAuditFields(data);
                result = Update(data);
            }
            else
            {
                data = new DoProductItem();
                model.UpdateToEntity(data, intergrationKey);
                SetAuditFields(data);
                result = Insert(data);
            }
            return result;           
        }

        public ResultModel DeleteByIntergrationKey(string intergrationKey)
        {
            var result = new ResultModel();
            // When no record has this key, the freshly built ResultModel above is returned
            // unchanged and Delete is never called.
            var entity = _uow.Repository<DoProductItem>().TableNoTracking.FirstOrDefault(x => (x.IntegrationKey == intergrationKey));
            if (entity != null)
            {
                #region Check if used strong SO then can't delete
                // Matches on the product's Id, not its integration key; one matching sale order
                // detail line is enough to block the delete.
                var usedInSO = _uow.Repository<DoSaleOrderDetailLine>()
                                                    .TableNoTracking
                                                    .Any(x => (x.ProductId == entity.Id));
                if (usedInSO)
                {
                    return new ResultModel(ResultStatus.Error, null, new string[] { "This data already using in SO, so we cannot delete this record!" });
                }
                #endregion
                result = Delete(entity);
            }
            return result;
        }

        public async Task<List<ProductItemReponseModel>> GetSalePrices(IEnumerable<GetProductItemRequestModel> request)
        {            
            // The request is materialised to a list before it is handed over.
            return await _productItemsD365Service.GetSalePrices(request.ToList());
        }


    }
}
